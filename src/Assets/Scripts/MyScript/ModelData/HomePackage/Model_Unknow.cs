/*
 * Plain data classes. Set1 is a flat set of integer counts for currencies, levels, chests, items
 * and numbered drones. Set2 and Set3 each wrap one integer, and Check wraps one id string.
 */
using UnityEngine;

public class Set1
{
    public int eventCoin;
    public int Vip;
    public int VipPoint;
    public int level;
    public int pice;
    public int normalChest;
    public int epicChest;
    public int coin;
    public int B;
    public int DanB;
    public int DanP;
    public int Heart;
    public int Bomb;
    public int Shield;
    public int SungDo;
    public int SungXanh;
    public int SungVang;
    public int SungDuoi;
    public int SungLaser;
    public int SungLan;
    public int SungXuyen;
    public int SungHaiTac;
    public int SungHuyDiet;
    public int Sung10;
    public int Drone1;
    public int Drone2;
    public int Drone3;
    public int Drone4;
    public int Drone5;
    public int Drone6;
    public int Drone7;
}

public class Set2
{
    public int Data;
}

public class Set3
{
    public int Data;
}

public class Check
{
    public string id;
    /// <summary>
    /// The parameterless constructor leaves id null.
    /// </summary>
    public Check()
    {

    }

    public Check(string id)
    {
        this.id = id;
    }
}
