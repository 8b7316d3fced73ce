/*
 * Serializable record of one stone spawn: its position and delay, plus the type, hp, drop,
 * percent, point and speed values that Stone.SetInfo takes.
 */
using UnityEngine;

[System.Serializable]
public class StoneObject 
{
    public float x { get; set; }
    public float y { get; set; }
    public float delayTime { get; set; }
    public int type { get; set; }
    public float hp { get; set; }
    public bool isDrop { get; set; }
    public int percentDrop { get; set; }
    public int point { get; set; }
    public float speed { get; set; }

    void ToJson()
    {
        
    }
}
