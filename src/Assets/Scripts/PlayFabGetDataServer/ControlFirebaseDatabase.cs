/*
 * Serializable group of integer switches that all default to 0, except isClan, which starts at 1.
 */
using UnityEngine;

[System.Serializable]
public class ControlFirebaseDatabase
{
    public int isEvent;
    public int isListGive;
    public int isMessage;
    public int isGiveForAllUser;
    public int isGiveByCheck;
    public int isLiveOps;
    public int isBossMode;
    public int isBestSale;
    public int isClan = 1;
}
