/*
 * Builds the list of sale packs from 0 to Terminator, keeps those IsOwned reports as not owned,
 * and returns one of them uniformly at random. Ownership is read from PlayerPrefs: ship flags
 * through UpgradeWP.GetSpaceShipPrefs and two x2 flags. Packs without a case in IsOwned are always
 * candidates, so the list is never empty.
 */
using System.Collections.Generic;
using UnityEngine;

// Picks the sale pack to offer: one at random among those whose ships or x2 bonus the player does not have yet.
public class SalePackRecommender : Singleton<SalePackRecommender>
{
    public SalePackType GetRecommendSalePack()
    {
        List<SalePackType> packs = new List<SalePackType>();
        // The bound is inclusive and relies on Terminator being the last value of SalePackType.
        for (int i = 0; i <= (int)SalePackType.Terminator; i++)
        {
            if (!IsOwned((SalePackType)i))
            {
                packs.Add((SalePackType)i);
            }
        }
        // The integer Random.Range excludes its maximum, so with 3 candidates the index is 0, 1 or
        // 2.
        return packs[Random.Range(0, packs.Count)];
    }

    static bool IsOwned(SalePackType pack)
    {
        switch (pack)
        {
            case SalePackType.SpaceshipPack:
                // This pack counts as owned only when all four ships are owned; owning just one of
                // them still lets it be offered.
                return HasShip(4) && HasShip(5) && HasShip(6) && HasShip(7);
            case SalePackType.UltraPack:
                return HasShip(7);
            case SalePackType.ThunderBlade:
                return HasShip(4);
            case SalePackType.LightPhantom:
                return HasShip(5);
            case SalePackType.SoundBreaker:
                return HasShip(6);
            case SalePackType.PhantomAssassin:
                return HasShip(7);
            case SalePackType.X2InappGold:
                return PlayerPrefs.GetInt("x2Inapp1", 0) == 1;
            case SalePackType.X2InappCrystal:
                return PlayerPrefs.GetInt("x2Crystal", 0) == 1;
            case SalePackType.PirateKing:
                return HasShip(8);
            case SalePackType.BattlecruiserPack:
                return HasShip(8) && HasShip(9);
            case SalePackType.Terminator:
                return HasShip(9);
            default:
                return false;
        }
    }

    static bool HasShip(int ship)
    {
        // A flag of 1 means owned; a missing key reads as 0.
        return PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(ship), 0) == 1;
    }
}
