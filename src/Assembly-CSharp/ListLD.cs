/*
 * Plain container for one leaderboard entry's score, stats, identifier and profile.
 */
using Newtonsoft.Json;
using UnityEngine;

public class ListLD
{
    public int score;
    public string username;
    public int sumstart;
    public int highwave;
    public string id;
    public int level;
    public gamstate profile;
}
