/*
 * Turns a gift award into rewards in two steps. Handle parses the award's three JSON strings with
 * JsonUtility, builds the static ID_Set1 display list, stores the Set2 and Set3 indices and the
 * title, and writes the level, VIP, drone and event-coin grants to PlayerPrefs at once. The gift
 * screen then reads those statics and calls HandleSet1Final, which grants currency, items and
 * weapons from the static set1 that Handle kept, so Handle must run first. Because the statics
 * outlive any instance, the gift screen shows whichever award was handled last.
 */
using DG.Tweening;
using Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;


public class HandleAward : Singleton<HandleAward>
{
    /// <summary>
    /// Display entries for nonzero Set1 fields. Handle clears the list at its start, so awards do
    /// not accumulate.
    /// </summary>
    public static List<Infor1> ID_Set1 = new List<Infor1>();
    public static int ID_Set2;
    public static int ID_Set3;
    /// <summary>
    /// Parsed Set1 kept for HandleSet1Final, which grants what ID_Set1 only lists.
    /// </summary>
    public static Set1 set1;
    public static string Tit;
    public HandleAward() { }
    public void OK_Start()
    {
        // Handles the award currently held in GAMESTATE.award.
        Debug.Log("++===1"+GAMESTATE.award.Set1);
       
            Handle(GAMESTATE.award);
    }
    public void Handle(Award _Award)
    {
        ID_Set1.Clear();
       Set1 _Set1 =JsonUtility.FromJson<Set1>(_Award.Set1);
        set1 = _Set1;
        Debug.Log("++===2"+set1);
        HandleSet1(_Set1);

        Set2 _Set2 = JsonUtility.FromJson<Set2>(_Award.Set2);
        Debug.Log("++===3"+_Set2);
        HandleSet2(_Set2);

        Set3 _Set3 = JsonUtility.FromJson<Set3>(_Award.Set3);
        Debug.Log("++===4"+_Set3);
        HandleSet3(_Set3);
        Tit = _Award.Tit;
    }
    /// <summary>
    /// Appends one entry per nonzero field, in a fixed order with ids 1 to 20; the gift screen uses
    /// each id to choose a sprite. An award with coin 500 and Heart 2 yields the entries (1, 500)
    /// and (5, 2) and nothing else. The listed amounts are granted later by HandleSet1Final, not
    /// here.
    /// </summary>
    public  void HandleSet1(Set1 _Set1)
    {
        if (_Set1.coin != 0)
        {
            Infor1 _zero = new Infor1();
            _zero.id = 1;
            _zero.data = _Set1.coin;
            ID_Set1.Add(_zero);
        }
        if (_Set1.B != 0)
        {
            Infor1 _one = new Infor1();
            _one.id = 2;
            _one.data = _Set1.B;
            ID_Set1.Add(_one);
        }
        if (_Set1.DanB != 0)
        {
            Infor1 _two = new Infor1();
           
            _two.id = 3;
            _two.data = _Set1.DanB;
            ID_Set1.Add(_two);
        }
        if (_Set1.DanP != 0)
        {
            Infor1 _three = new Infor1();
            _three.id = 4;
            _three.data = _Set1.DanP;
            ID_Set1.Add(_three);
        }
        if (_Set1.Heart != 0)
        {
            Infor1 _four = new Infor1();
            _four.id = 5;
            _four.data = _Set1.Heart;
            ID_Set1.Add(_four);
        }
        if (_Set1.Bomb != 0)
        {
            Infor1 _five = new Infor1();
            _five.id = 6;
            _five.data = _Set1.Bomb;
            ID_Set1.Add(_five);
        }
        if (_Set1.Shield != 0)
        {
            Infor1 _six = new Infor1();
            _six.id = 7;
            _six.data = _Set1.Shield;
            ID_Set1.Add(_six);
        }
        if (_Set1.SungDo != 0)
        {
            Infor1 _seven = new Infor1();
            _seven.id = 8;
            _seven.data = _Set1.SungDo;
            ID_Set1.Add(_seven);
        }
        if (_Set1.SungXanh != 0)
        {
            Infor1 _eight = new Infor1();
            _eight.id = 9;
            _eight.data = _Set1.SungXanh;
            ID_Set1.Add(_eight);
        }
        if (_Set1.SungVang != 0)
        {
            Infor1 _nine = new Infor1();
            _nine.id = 10;
            _nine.data = _Set1.SungVang;
            ID_Set1.Add(_nine);
        }
        if (_Set1.SungDuoi != 0)
        {
            Infor1 _ten = new Infor1();
            _ten.id = 11;
            _ten.data = _Set1.SungDuoi;
            ID_Set1.Add(_ten);
        }
        if (_Set1.SungLaser != 0)
        {
            Infor1 _eleven = new Infor1();
            _eleven.id = 12;
            _eleven.data = _Set1.SungLaser;
            ID_Set1.Add(_eleven);
        }
        if (_Set1.SungLan != 0)
        {
            Infor1 _twelve = new Infor1();
            _twelve.id = 13;
            _twelve.data = _Set1.SungLan;
            ID_Set1.Add(_twelve);
        }
        if (_Set1.SungXuyen != 0)
        {
            Infor1 _thirteen = new Infor1();
            _thirteen.id = 14;
            _thirteen.data = _Set1.SungXuyen;
            ID_Set1.Add(_thirteen);
        }
        if (_Set1.SungHaiTac != 0)
        {
            Infor1 _fourteen = new Infor1();
            _fourteen.id = 15;
            _fourteen.data = _Set1.SungHaiTac;
            ID_Set1.Add(_fourteen);
        }
        if (_Set1.SungHuyDiet != 0)
        {
            Infor1 _fifteen = new Infor1();
            _fifteen.id = 16;
            _fifteen.data = _Set1.SungHuyDiet;
            ID_Set1.Add(_fifteen);
        }
        if (_Set1.Sung10 != 0)
        {
            Infor1 _sixteen = new Infor1();
            _sixteen.id = 17;
            _sixteen.data = _Set1.Sung10;
            ID_Set1.Add(_sixteen);
        }        
        if(_Set1.pice != 0)
        {
            Infor1 _nine_teen = new Infor1();
            _nine_teen.id = 18;
            _nine_teen.data = _Set1.pice;
            ID_Set1.Add(_nine_teen);
        }
        if(_Set1.normalChest != 0)
        {
            Infor1 _twenty = new Infor1();
            _twenty.id = 19;
            _twenty.data = _Set1.normalChest;
            ID_Set1.Add(_twenty);
        }
        if(_Set1.epicChest != 0)
        {
            Infor1 _twenty_one = new Infor1();
            _twenty_one.id = 20;
            _twenty_one.data = _Set1.epicChest;
            ID_Set1.Add(_twenty_one);
        }
        // Unlike the listed fields, level is applied here. It overwrites Level and LevelBossSee
        // and marks every campaign level up to it as passed, so level 3 sets PassCampaign1,
        // PassCampaign2 and PassCampaign3.
        if(_Set1.level!=0)
        {
            int level = _Set1.level;
            PlayerPrefs.SetInt("Level",level);
            PlayerPrefs.SetInt("LevelBossSee",level);
            for (int i=1;i<=level;i++)
            {
                PlayerPrefs.SetInt("PassCampaign" + i.ToString(), 1);
            }
        }
        // VipPoint gates both writes, so a Vip value sent with a VipPoint of zero is not saved.
        if(_Set1.VipPoint!=0)
        {
            PlayerPrefs.SetInt("Vip", _Set1.Vip);
            PlayerPrefs.SetInt("PointVip", _Set1.VipPoint);
        }
		// Each nonzero drone field unlocks its MiniShip key by writing 1; the amount itself is not
		// used.
		if(_Set1.Drone1 != 0)
        {
            PlayerPrefs.SetInt("MiniShip1", 1);
        }
        if(_Set1.Drone2 != 0)
        {
            PlayerPrefs.SetInt("MiniShip2", 1);
        }
        if(_Set1.Drone3 != 0)
        {
            PlayerPrefs.SetInt("MiniShip3", 1);
        }
        if(_Set1.Drone4 != 0)
        {
            PlayerPrefs.SetInt("MiniShip4", 1);
        }
        if(_Set1.Drone5 != 0)
        {
            PlayerPrefs.SetInt("MiniShip5", 1);
        }
        if(_Set1.Drone6 != 0)
        {
            PlayerPrefs.SetInt("MiniShip6", 1);
        }
        if (_Set1.Drone7 != 0)
        {
            PlayerPrefs.SetInt("MiniShip7", 1);
        }

        // Event coins add to the saved total under the current event's key, starting from 0 if
        // none is saved.
        if (_Set1.eventCoin != 0)
        {
            PlayerPrefs.SetInt("coin"+GAMESTATE.nameEvent, PlayerPrefs.GetInt("coin"+GAMESTATE.nameEvent,0)+ _Set1.eventCoin);
        }
    }
    /// <summary>
    /// Set2 and Set3 carry only an index, which the gift screen reads as 1-based, with 0 meaning
    /// none.
    /// </summary>
    public void HandleSet2(Set2 _Set2)
    {
        ID_Set2 = _Set2.Data;
    }
    public void HandleSet3(Set3 _Set3)
    {
        ID_Set3 = _Set3.Data;
    }
    /// <summary>
    /// Grants the Set1 amounts parsed by the latest Handle. Nothing here clears set1, so calling
    /// this twice for one award grants the amounts twice.
    /// </summary>
    public void HandleSet1Final()
    {
        // Set1
         
        if(set1.coin !=0)
        {
            GoldInapp.Instance.UpdateGold(set1.coin, CollectGold.GilfCode);
        }
       
        if(set1.B != 0)
        {
            // Item counts are raised in ItemManager's static fields before the matching Update
            // call runs.
            ItemManager.numPower += set1.B;
            ItemManager.Instance.UpdateNumPower(false);
        }
       
        if (set1.DanB != 0)
        {
            
            GoldInapp.Instance.UpdateCrystal(set1.DanB,CollectCrystal.GiftCode);
        }
       
        if(set1.DanP != 0)
        {
            ItemManager.numSuper += set1.DanP;
            ItemManager.Instance.UpdateNumSuper(false);
        }
       
        if(set1.Heart != 0)
        {
            ItemManager.numLife+= set1.Heart;
            ItemManager.Instance.UpdateNumLife(false);
        }
        if(set1.Bomb != 0)
        {
            ItemManager.numBoom +=set1.Bomb;
            ItemManager.Instance.UpdateNumBoom(false);
        }
        if(set1.Shield != 0)
        {
            ItemManager.numShield+=set1.Shield;
            ItemManager.Instance.UpdateNumShield(false);
        }
        // The weapon fields SungDo through Sung10 map in order to ship numbers 1 to 10. Each one
        // is unlocked by writing 1 to its UpgradeWP key; the amount is not used.
        if(set1.SungDo !=0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(1),1);
        }
        if (set1.SungXanh != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(2), 1);
        }
        if (set1.SungVang != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(3), 1);
        }
        if (set1.SungDuoi != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
        }
        if (set1.SungLaser != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
        }
        if (set1.SungLan != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
        }
        if (set1.SungXuyen != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
        }
        if (set1.SungHaiTac != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
        }
        if (set1.SungHuyDiet != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
        }
        if (set1.Sung10 != 0)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(10), 1);
        }
        if (set1.pice != 0)
        {
           ItemManager.Instance.AddPiece(set1.pice);
        }
        if (set1.normalChest != 0)
        {
            ItemManager.Instance.AddNormalChest(set1.normalChest);
        }
        if (set1.epicChest != 0)
        {
            ItemManager.Instance.AddEpicChest(set1.epicChest);
        }
    }
}
