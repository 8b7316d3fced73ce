/*
 * Plain record for one daily quest entry, parsed from JSON by LoadDataJson.
 */
using UnityEngine;

public class DailyQuest {
    public int id { get; set; }
    public string name { get; set; }
    public int reward { get; set; }
    public int require { get; set; }
    public int go { get; set; }
}
