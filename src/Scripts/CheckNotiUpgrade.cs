/*
 * When the scene starts, decides whether to light a badge for a ship unlock or a ship upgrade the
 * player can afford. The unlock badge takes priority: if any ship from 4 to 10 is still locked,
 * above its level threshold, affordable and not yet seen, only that badge is shown. Otherwise,
 * every ship with a nonzero unlock pref has its next power level and next limit level checked
 * against parallel level and cost tables. The upgrade badge then appears once per context, home or
 * in-game, as tracked by static ItemManager flags. Prices are checked in gold, crystal or pieces
 * depending on the ship and the step.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckNotiUpgrade : MonoBehaviour
{
    /// <summary>
    /// Selects which of the two ItemManager flags limits the upgrade badge.
    /// </summary>
    public bool isHome;
    public GameObject notiUnlock;
    public GameObject notiUpgrade;

    /// <summary>
    /// Indexed by ship number minus one. A ship can be unlocked once the saved level is strictly
    /// above its entry, so ship 4 needs level 5 or more.
    /// </summary>
    int[] levelUnlock = new int[]
    {
            0, 0, 0, 4, 12, 20, 28, 35, 47, 60
    };

    /// <summary>
    /// Unlock prices indexed by ship number minus one: gold for ships 4 to 7 and crystal for ships
    /// 8 and 9. Ship 10 is checked against SyncDataUtil.PIECE_UNLOCK_GUN10 instead of its entry
    /// here.
    /// </summary>
    int[] costUnlock = new int[]
    {
            0, 0, 0, 10000, 20000, 40000, 60000, 200, 300, 50
    };

    //Lock, lv2, lv3 
    int[] conditionLimit = new int[]
    {
        1, 6, 11,
        2, 7, 12,
        3, 8, 13,
        5, 10, 15,
        14, 19, 24,
        23, 29, 35,
        30, 37, 44,
        38, 45, 52,
        48, 58, 68,
        65, 80, 95
    };
    /// <summary>
    /// Three prices per ship, read at (ship - 1) * 3 + limit in step with conditionLimit. For
    /// example, ship 2 at limit 1 reads index 4, which needs a level above 7 and 10000 gold. The
    /// last row belongs to ship 10 and is paid in pieces.
    /// </summary>
    int[] costLimit = new int[]
    {
        1000, 20000, 50000,
        2000, 10000, 30000,
        3000, 15000, 35000,
        4000, 20000, 40000,
        5000, 25000, 50000,
        6000, 30000, 60000,
        7000, 40000, 80000,
        10000, 50000, 100000,
        20000, 60000, 150000,
        5, 10, 20
    };

    /// <summary>
    /// Ten required levels per ship, read at (ship - 1) * 10 + power. For example, ship 3 at power
    /// 2 reads index 22, so the saved level must exceed 8.
    /// </summary>
    int[] conditionPower = new int[]
    {
        0, 4, 8, 12, 16, 20, 24, 28, 32, 36,

        1, 4, 7, 10, 13, 16, 19, 22, 25, 28,

        2, 5, 8, 11, 14, 17, 20, 23, 26, 29,

        5, 9, 13, 17, 21, 25, 29, 33, 37, 41,

        13, 17, 21, 25, 29, 33, 37, 41, 45, 49,

        22, 27, 32, 37, 42, 47, 52, 57, 62, 67,

        29, 34, 39, 44, 49, 54, 59, 64, 69, 74,

        36, 41, 46, 51, 56, 61, 66, 71, 76, 81,

        49, 54, 59, 64, 69, 74, 79, 84, 89, 94,

        62, 67, 72, 77, 82, 87, 92, 97, 102, 107
    };
    /// <summary>
    /// Read with the same index as conditionPower, but the rows do not follow the line breaks.
    /// Entries 7 to 9 (20, 25, 30) are ship 1's crystal prices, 80 to 86 are ship 9's gold prices,
    /// 87 to 89 (40, 50, 60) are ship 9's crystal prices, and the last ten are ship 10's piece
    /// prices. For example, ship 3 at power 2 reads index 22 and costs 6000 gold.
    /// </summary>
    int[] costPower = new int[]
    {
        1000, 3000, 8000, 12000, 16000, 20000, 24000, 20, 25, 30,

        2000, 3000, 5000, 7000, 9000, 11000, 13000, 15000, 17000, 19000,

        3000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000,

        4000, 6000, 9000, 12000, 15000, 18000, 21000, 24000, 27000, 30000,

        5000, 8000, 12000, 16000, 20000, 24000, 28000, 32000, 36000, 40000,

        6000, 10000, 15000, 20000, 25000, 30000, 35000, 40000, 45000, 50000,

        7000, 12000, 18000, 24000, 30000, 36000, 42000, 48000, 54000, 60000,

        8000, 14000, 21000, 28000, 35000, 42000, 49000, 56000, 63000, 70000,

        10000, 20000, 30000, 40000, 60000, 80000, 100000,

        40, 50, 60, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20
    };

    void Start()
    {

        // Showing the unlock badge ends Start, so the upgrade badge is never shown in the same
        // pass.
        if (CheckNotiUnlock())
        {
            notiUnlock.SetActive(true);
            return;
        }

        if (CheckNotiUpgradeLv())
        {
            // Each static flag is set on first display, so later instances in the same context
            // keep the badge hidden while the flag stays set.
            if (isHome && !ItemManager.isShowNotiUpgradeHome)
            {
                notiUpgrade.SetActive(true);
                ItemManager.isShowNotiUpgradeHome = true;
            }
            else if (!isHome && !ItemManager.isShowNotiUpgradeGame)
            {
                notiUpgrade.SetActive(true);
                ItemManager.isShowNotiUpgradeGame = true;
            }
        }
    }

    private bool CheckNotiUnlock()
    {

        // Ships 1 to 3 are skipped, and the loop returns at the first ship that qualifies. The
        // "Level" read here defaults to 0, while the upgrade check uses a default of 1.
        for (int i = 4; i <= 10; i++)
        {
            // A prefs value of zero is treated as a ship that is still locked.
            if (PlayerPrefs.GetInt("Level") > levelUnlock[i - 1] && PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i)) == 0)
            {
                if (i >= 4 && i <= 7)//gold
                {
                    if (Singleton<GoldInapp>.Instance.CheckGold(costUnlock[i - 1]) && Singleton<ItemManager>.Instance.GetSeenNewShip(i) == 0)
                    {
                        return true;
                    }
                }
                else if (i == 8 || i == 9)//Crystal
                {
                    if (Singleton<GoldInapp>.Instance.CheckCrystal(costUnlock[i - 1]) && Singleton<ItemManager>.Instance.GetSeenNewShip(i) == 0)
                    {
                        return true;
                    }
                }
                else if (i == 10)//Piece
                {
                    if (Singleton<ItemManager>.Instance.GetPiece() >= SyncDataUtil.PIECE_UNLOCK_GUN10 && Singleton<ItemManager>.Instance.GetSeenNewShip(i) == 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool CheckNotiUpgradeLv()
    {
        int power = 0;
        int limit = 0;
        // Returns true at the first affordable step; for each ship the power step is checked
        // before the limit step.
        for (int i = 1; i <= 10; i++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i)) != 0)
            {
                // Below the power read, power < 10 keeps the index inside the ship's ten-entry
                // row; at power 10 the power step is skipped.
                power = PlayerPrefs.GetInt("PowerUpShip" + i, 0);
                //POWER
                if (power < 10 && PlayerPrefs.GetInt("Level", 1) > conditionPower[(i - 1) * 10 + power])
                {
                    //ship10
                    if (i == 10)//piece
                    {
                        if (Singleton<ItemManager>.Instance.GetPiece() >= costPower[(i - 1) * 10 + power])
                        {
                            return true;
                        }
                    }
                    //ship 1 and ship 9
                    else if (i == 1 || i == 9)
                    {
                        // Ships 1 and 9 switch from gold to crystal prices at power 7.
                        if (power >= 7)
                        {
                            if (Singleton<GoldInapp>.Instance.CheckCrystal(costPower[(i - 1) * 10 + power]))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (Singleton<GoldInapp>.Instance.CheckGold(costPower[(i - 1) * 10 + power]))
                            {
                                return true;
                            }

                        }
                    }
                    else//gold
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(costPower[(i - 1) * 10 + power]))
                        {
                            return true;
                        }
                    }
                }

                //LIMIT
                limit = PlayerPrefs.GetInt("LimitPower" + i, 0);
                // limit < 3 keeps the index inside the ship's three entries. Ship 10 pays in
                // pieces and the other ships pay in gold.
                if (limit < 3 && PlayerPrefs.GetInt("Level", 1) > conditionLimit[(i - 1) * 3 + limit])
                {
                    if (i == 10)
                    {
                        if (Singleton<ItemManager>.Instance.GetPiece() >= costLimit[(i - 1) * 3 + limit])
                        {
                            return true;

                        }
                    }
                    else
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(costLimit[(i - 1) * 3 + limit]))
                        {
                            return true;

                        }
                        continue;
                    }
                }
            }
        }
        return false;
    }
}
