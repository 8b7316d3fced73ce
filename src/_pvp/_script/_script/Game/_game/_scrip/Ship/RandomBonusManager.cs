using ABIPlugins;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks a bonus ship by weighted random choice over the owned ships, leaving out the current one.
/// Weights come from randomShipPercentages.
/// </summary>
public class RandomBonusManager
{





    public List<int> mUnlockedShips = new List<int>();
    private float mTotalPercent = 0;
    private List<BonusShipInfo> mSortedShipList = new List<BonusShipInfo>();
    private List<BonusShipInfo> mOwnedShipList = new List<BonusShipInfo>();



    /// <summary>
    /// The list is kept by reference and indexed 0-9 by ship id minus 1. A value of 1 means the
    /// ship is owned.
    /// </summary>
    public RandomBonusManager(List<int> unlockedShips)
    {
        this.mUnlockedShips = unlockedShips;
    }




    /// <summary>
    /// Order matters. The sorted list must exist before not-owned weights are summed,
    /// redistribution runs before the top ship is re-added, and mTotalPercent is only valid after
    /// RemoveCurrentShipPercent.
    /// </summary>
    public ShipType GetRandomShip(int currentShip)
    {
        mOwnedShipList.Clear();
        mTotalPercent = 0;
        mSortedShipList = GetSortedOwnedShipList();
        float totalNotOwnedShipPercent = GetTotalNotOwnedShipPercent(ref mOwnedShipList);
        RecalculateOwnedShipsPercentage(ref mOwnedShipList, totalNotOwnedShipPercent, currentShip);
        RemoveCurrentShipPercent(ref mOwnedShipList, currentShip);
        int randomPercentageShip = RandomShip();
        return CheckTwoTimeDropSpaceShip(randomPercentageShip);
    }


    /// <summary>
    /// RandomShip returns -1 when nothing is picked, which gives NoThing. A ship already dropped at
    /// least _max times also gives NoThing.
    /// </summary>
    private ShipType CheckTwoTimeDropSpaceShip(int _index)
    {
        int _max = CrossAdsManager.Instance.Config.bonusShipLimitMax;
        // The limit never goes below 2, whatever the config says.
        if (_max < 2) _max = 2;
        if (_index < 1) return ShipType.NoThing;
        if (GAMESTATE.turnDropSpaceShip[_index - 1] >= _max)
        {
            return ShipType.NoThing;
        }
        else return (ShipType)_index;


    }

    // Hàm get về sortedOwnedShipList, tức lấy ra danh sách các space ship đã unlock, đồng thời sort các space ship ra theo thứ tự rarity giảm dần.
    // Chú ý logic ở đây: Nếu ship owned mà có rarity cao nhất thì luôn để ở array 0 và có % bonus như thường. Ngoài ra ship nào owned thì cũng luôn có % Bonus như thường.
    private List<BonusShipInfo> GetSortedOwnedShipList()
    {
        List<BonusShipInfo> result = new List<BonusShipInfo>();
        bool firstShipOwned = false;
        // Walks ids from 10 down to 1. Ships above the highest owned one are left out entirely.
        for (int shipIndex = 10; shipIndex >= 1; shipIndex--)
        {
            if (firstShipOwned)
            {
                BonusShipInfo bonusShipInfo = new BonusShipInfo();
                bonusShipInfo.id = shipIndex;
                bonusShipInfo.percentBonus = GetShipPercentConfig(shipIndex - 1);
                bonusShipInfo.isOwned = mUnlockedShips[shipIndex - 1] == 1;
                result.Add(bonusShipInfo);
            }
            else
            {
                if (mUnlockedShips[shipIndex - 1] == 1)
                {
                    BonusShipInfo bonusShipInfo = new BonusShipInfo();
                    bonusShipInfo.id = shipIndex;
                    // Only the highest owned ship is scaled by percentLuckyShip, truncated to int.
                    // Example: id 5 with a multiplier of 1.5 gives 120 * 1.5 = 180.
                    bonusShipInfo.percentBonus = (int)(GetShipPercentConfig(shipIndex - 1) * GAMESTATE.percentLuckyShip);
                    bonusShipInfo.isOwned = true;
                    result.Add(bonusShipInfo);
                    firstShipOwned = true;
                }
            }
        }
        return result;
    }


    /// <summary>
    /// Takes shipIndex as ship id minus 1.
    /// </summary>
    private float GetShipPercentConfig(int shipIndex)
    {
        return randomShipPercentages[shipIndex];
    }

    // Hàm get totalNotOwnedShipPercent, tức là lấy ra tổng % của những ship không được owned.
    // Đồng thời, loại bỏ ra khỏi mảng, những ship không được owned.
    private float GetTotalNotOwnedShipPercent(ref List<BonusShipInfo> ownedShipList)
    {
        float totalNotOwnedShipPercent = 0;

        // Sử dụng số lượng item trong mảng ship list để check thay vì total count ship
        
        int shipListCount = mSortedShipList.Count;
        for (int shipIndex = 1; shipIndex <= shipListCount; shipIndex++)
        {
            if (!mSortedShipList[shipIndex - 1].isOwned)
            {
                totalNotOwnedShipPercent += mSortedShipList[shipIndex - 1].percentBonus;
            }
            else
            {
                // The first entry (the highest owned ship) is held back here and added again
                // unchanged in RecalculateOwnedShipsPercentage.
                if (shipIndex != 1)
                {
                    ownedShipList.Add(mSortedShipList[shipIndex - 1]);
                }
            }
        }
        return totalNotOwnedShipPercent;
    }

    // Hàm này chia đều cho các ship đã owned, sau khi đã bỏ đi % của các ship chưa owned.
    // Đồng thời add option quick change trong array, đồng thời bỏ luôn option quickchange ra khỏi mảng.
    private void RecalculateOwnedShipsPercentage(ref List<BonusShipInfo> ownedShipList, float totalNotOwnedShipPercent, int currentShip)
    {
        for (int i = 0; i < ownedShipList.Count; i++)
        {
            // Example: owned ids 5, 3 and 1 with ids 4 and 2 not owned. Then 110 + 100 = 210 is
            // split, so ids 3 and 1 become 205 each. With no lower owned ship the loop does not
            // run and the not-owned weight is dropped.
            ownedShipList[i].percentBonus += totalNotOwnedShipPercent / ownedShipList.Count;
        }
        // Appended last, so the top ship takes the final slice of the cumulative range.
        ownedShipList.Add(mSortedShipList[0]);
    }

    /// <summary>
    /// Leaves the current ship out of both the list and mTotalPercent, so it can never be picked.
    /// </summary>
    private void RemoveCurrentShipPercent(ref List<BonusShipInfo> ownedShipList, int currentShip)
    {
        int index = -1;

        for (int i = 0; i < ownedShipList.Count; i++)
        {
            if (ownedShipList[i].id == currentShip)
            {
                index = i;
            }
            else
            {
                mTotalPercent += ownedShipList[i].percentBonus;
            }
        }

        if (index != -1)
        {
            ownedShipList.RemoveAt(index);
        }
    }

    // Hàm get về tổng % từ đầu cho đến index của mảng.
    private float GetTotalPercentFromStartToIndex(int index)
    {
        float totalPercent = 0;
        if (index != 0)
        {
            for (int shipIndex = 0; shipIndex < index; shipIndex++)
            {
                totalPercent += mOwnedShipList[shipIndex].percentBonus;
            }
        }

        return totalPercent;
    }

    // Hàm Random ra được Index của loại ship.
    private int RandomShip()
    {
        int shipIndex = -1;
        // Float Range includes both ends, so the roll covers 1 to mTotalPercent - 1.
        float randomPercentageShip = Random.Range(1, mTotalPercent - 1);

        for (int i = 1; i <= mOwnedShipList.Count; i++)
        {
            // Slices are [sum before i, sum through i], so neighbouring slices share a boundary.
            // The loop does not break, so a roll exactly on a boundary goes to the later ship.
            if( randomPercentageShip >= GetTotalPercentFromStartToIndex(i-1) && randomPercentageShip <= GetTotalPercentFromStartToIndex(i))
            {
                shipIndex = mOwnedShipList[i - 1].id;
            }    
        }
        

        return shipIndex;
    }

    /// <summary>
    /// Phần trăm xuất hiện từng tàu
    /// </summary>
    private static float[] randomShipPercentages = new float[10]
    {
        100,
        100,
        100,
        110,
        120,
        130,
        140,
        150,
        160,
        170
    };
}
