/*
 * BonusShipInfo holds a ship id, a bonus percent and an ownership flag. Message holds a type, plus
 * content and URL strings that start empty rather than null.
 */
using UnityEngine;

[System.Serializable]
public class BonusShipInfo
{
    public int id;
    public float percentBonus;
    public bool isOwned;
}

[System.Serializable]
public class Message
{
    public int type;
    public string Content = string.Empty;
    public string Url = string.Empty;
}
