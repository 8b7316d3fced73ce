/*
 * Serializable sale record whose constructor starts totalDaySale at 1 rather than 0.
 */
using UnityEngine;

[System.Serializable]
public class DataBestSale
{
    public string outOfDate;
    public int type;
    public int typeDevice;
    public int totalDaySale;

    public DataBestSale()
    {
        totalDaySale = 1;
    }
}
