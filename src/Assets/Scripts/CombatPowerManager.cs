/*
 * Derives a player's combat power (CP) from values stored in PlayerPrefs: owned ships with their
 * upgrade and skin levels, mini ships, card levels and one wing flag. CalculateTotalCP builds
 * per-ship and per-mini-ship arrays, adds the card total and wing bonus, and both
 * GetPvPRangeByCombat and GetDevideCPRange call it to place the player against PvP thresholds. No
 * call changes the tables, so each call rereads PlayerPrefs afresh; a CheatCP key, when present,
 * overrides the computed total.
 */
using UnityEngine;

public class CombatPowerManager
{
	/// <summary>
	/// Base CP per ship, indexed by ship index 0 to 9; upgrade and skin bonuses are computed as
	/// fractions of this value.
	/// </summary>
	public int[] unlockedShipCPs = new int[] {
		10000,10000,10000,
		20000,30000,40000,50000,70000,100000,130000
	};
	public int[] unlockedMiniCPs = new int[] {
		2000,4000,6000,8000,10000,12000,14000
	};
	/// <summary>
	/// Percent bonus per ship for each owned skin tier, indexed like unlockedShipCPs; skins2 and
	/// skins3 differ only in their first entry.
	/// </summary>
	public float[] skins1 = { 100, 60,50,50,40,30,25,20,15, 0};
	public float[] skins2 = { 170, 110,100,100,70,60,50,40,30, 0};
	public float[] skins3 = { 350, 110,100,100,70,60,50,40,30, 0};

	/// <summary>
	/// PlayerPrefs keys whose stored integer is a card level; CalculateAllCardCP walks all ten in
	/// this order.
	/// </summary>
	string[] cardListPref = new string[] {
		"CardSheildTime",
		"CardTimeSuper",
		"CardDamage",
		"CardPower",
		"CardSnowBullet",
		"CardSnowEnemy",
		"CardBombDamage",
		"CardDroneTime",
		"CardQuestDrop",
		"CardLuckyShip"
	};
	/// <summary>
	/// CP per card level 0 to 4; a stored level above 4 would index past the end of this array.
	/// </summary>
	float[] cardLevelCP = {
		0,2000,4000,6000,8000
	};
    private float  wingCP = 2000;
    public const int MAX_SHIP = 10;
	public const int MAX_MINISHIP = 7;
	public const int MAX_CARD = 10;

	public const int DEFAULL_CP = 10000;
	/// <summary>
	/// Four ascending thresholds that split CP into five PvP ranges, used when a caller passes no
	/// ranges of its own.
	/// </summary>
	public float[] combatPowerPvPRanges = { 90000, 127000, 147000, 161000 };

	public int CalculateTotalCP()
	{
		float total = 0;

		float[] shipCP = CalculateAllShipCP();
		float[] miniShipCP = CalculateAllMiniShipCP();

		// Ship 0 is added on its own, again through the max if it is the strongest, and once more
		// inside the tenth-of-sum term; unowned ships still feed 10000 each into the max and the
		// sum.
		total = shipCP[0] + GetMaxShipCP(shipCP) + SumAverageAllCP(shipCP) + TotalAllCardCP() + SumAverageAllMiniCP(miniShipCP) + GetWingCP();
		// A CheatCP key replaces the whole computed total, discarding every term above.
		if (PlayerPrefs.HasKey("CheatCP"))
			total = PlayerPrefs.GetInt("CheatCP");
		return (int)total;
	}
    /// <summary>
    /// Adds the flat wingCP only when ItemManager's GetSuperWing(2) returns 1.
    /// </summary>
    float GetWingCP()
    {
        float cp = 0;
        if (Singleton<ItemManager>.Instance.GetSuperWing(2) == 1)
        {
            cp += wingCP;
        }
        return cp;
    }
	/// <summary>
	/// Returns a 1-based range: one more than the index of the first threshold the total CP is
	/// below. With the default table, 130000 is not below 90000 or 127000 but is below 147000,
	/// giving 3; 161000 or more gives 5.
	/// </summary>
	public int GetPvPRangeByCombat(float[] CPRanges = null)
	{
		int totalCP = CalculateTotalCP();
		if (CPRanges == null || (CPRanges != null && CPRanges.Length == 0))
			CPRanges = combatPowerPvPRanges;

		for (int i = 0; i < CPRanges.Length; i++)
		{
			if (totalCP < CPRanges[i])
				return i + 1;
		}
		return CPRanges.Length + 1;
	}

	public int[] GetDevideCPRange(float[] CPRanges, int range)
	{
        if(ItemManager.isPvpFullSkill)
            return new int[DEFAULL_CP];
		// Callers pass a 1-based range that must be 1 to CPRanges.Length + 1, or CPRanges[range]
		// below reads out of bounds; after this decrement range is 0-based, while s keeps the
		// original value times ten, so range 1 gives s = 10.
		range--;
		int totalCP = CalculateTotalCP();

		int s = (range + 1) * 10;

		float offset = 0;
		int count = 5;
		float minBound = 30000;
		// Each range is cut into five equal bands. Range 0 starts at a fixed 30000: with default
		// thresholds the offset is (90000 - 30000) / 5 = 12000, giving bounds 30000, 42000, 54000,
		// 66000, 78000. The top range starts at the last threshold with fixed 10000-wide bands.
		if (range == 0)
		{
			count = 5;
			minBound = 30000;
			offset = (CPRanges[0] - minBound) / count;
		}
		else if (range == CPRanges.Length)
		{
			count = 5;

			minBound = CPRanges[range - 1];
			offset = 10000;
		}
		else
		{
			count = 5;

			minBound = CPRanges[range - 1];
			offset = (CPRanges[range] - minBound) / count;
		}

		float[] boundaries = new float[count];

		for (int i = 0; i < count; i++)
		{
			boundaries[i] = minBound + (i * offset);
		}

		if (count == 3)
		{
			if (totalCP >= boundaries[0] && totalCP < boundaries[1])
			{
				return new int[] { range, s + 1, s + 2 };
			}
			else if (totalCP >= boundaries[1] && totalCP < boundaries[2])
			{
				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					return new int[] { s + 1, s + 2, range };
				}
				else
				{
					return new int[] { s + 1, range, s + 2 };
				}
			}
			else
			{
				return new int[] { s + 2, s + 1, range };
			}
		}
		else if (count == 5)
		{
			if (totalCP >= boundaries[0] && totalCP < boundaries[1])
			{

				return new int[] { range, s + 1, s + 2, s + 3, s + 4 };
			}
			else if (totalCP >= boundaries[1] && totalCP < boundaries[2])
			{

				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					return new int[] { s + 1, range, s + 2, s + 3, s + 4 };
				}
				else
				{
					return new int[] { s + 1, s + 2, range, s + 3, s + 4 };

				}
			}
			else if (totalCP >= boundaries[2] && totalCP < boundaries[3])
			{
				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					if (UnityEngine.Random.Range(0, 2) == 1)
					{
						return new int[] { s + 2, s + 1, s + 3, range, s + 4 };
					}
					else
					{
						return new int[] { s + 2, s + 1, s + 3, s + 4, range };
					}

				}
				else
				{
					if (UnityEngine.Random.Range(0, 2) == 1)
					{
						return new int[] { s + 2, s + 3, s + 1, range, s + 4 };
					}
					else
					{
						return new int[] { s + 2, s + 3, s + 1, s + 4, range };
					}
				}
			}
			else if (totalCP >= boundaries[3] && totalCP < boundaries[4])
			{
				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					return new int[] { s + 3, s + 2, s + 4, s + 1, range };
				}
				else
				{
					return new int[] { s + 3, s + 4, s + 2, s + 1, range };
				}
			}
			else
			{
				return new int[] { s + 4, s + 3, s + 2, s + 1, range };
			}
		}

		return new int[] { range, s + 1, s + 2 };
	}
	/// <summary>
	/// Calculates all spaceship CP.
	/// </summary>
	/// <returns>The all spaceship CP.</returns>
	float[] CalculateAllShipCP()
	{
		float[] listShipCP = new float[MAX_SHIP];
		int[] owneds1 = GetOwnedSkins(1);
		int[] owneds2 = GetOwnedSkins(2);
		int[] owneds3 = GetOwnedSkins(3);
		int j = 0;
		// Ship pref keys are 1-based while array slots are 0-based; a ship whose owned pref is not
		// 1 still gets a flat 10000.
		for (int i = 1; i <= MAX_SHIP; i++)
		{
			j = i - 1;
			int ownedShip = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0);
			if (ownedShip == 1)
			{
				listShipCP[j] = CalculateShipCP(j, owneds1[j], owneds2[j], owneds3[j]);
			}
			else
			{
				listShipCP[j] = 10000;
			}
		}
		return listShipCP;
	}

	float CalculateShipCP(int shipIndex,
					int ownedSkin1Index = 0,
					int ownedSkin2Index = 0,
					int ownedSkin3Index = 0)
	{
		// Example: index 3 (base 20000) with 5 upgrades gives 20000 + 20000 * 5 * 0.1 = 30000;
		// owning skin tier 1 then adds 20000 * 50 / 100 = 10000, for 40000.
		float total = unlockedShipCPs[shipIndex];
		int maxUpgrade = GetMaxUpgrade(shipIndex);
		total += unlockedShipCPs[shipIndex] * maxUpgrade * 0.1f;
		// A skin counts when its stored value is nonzero, whatever that value is.
		if (ownedSkin1Index != 0)
			total += unlockedShipCPs[shipIndex] * skins1[shipIndex] / 100;
		if (ownedSkin2Index != 0)
			total += unlockedShipCPs[shipIndex] * skins2[shipIndex] / 100;
		if (ownedSkin3Index != 0)
			total += unlockedShipCPs[shipIndex] * skins3[shipIndex] / 100;
		return total;
	}

	/// <summary>
	/// Calculates all mini spaceship CP.
	/// </summary>
	/// <returns>The all mini spaceship CP.</returns>
	float[] CalculateAllMiniShipCP()
	{
		float[] listMiniShipCP = new float[MAX_MINISHIP];
		int j = 0;
		for (int i = 1; i <= MAX_MINISHIP; i++)
		{
			j = i - 1;
			int ownedShip = PlayerPrefs.GetInt("MiniShip" + i, 0);
			if (ownedShip == 1)
			{
				listMiniShipCP[j] = CalculateMiniShipCP(j);
			}
			else
			{
				listMiniShipCP[j] = 0;
			}
		}
		return listMiniShipCP;
	}

	float CalculateMiniShipCP(int miniShipIndex)
	{
		float total = unlockedMiniCPs[miniShipIndex];
		int maxUpgrade = GetMaxUpgradeMini(miniShipIndex);
		total += unlockedMiniCPs[miniShipIndex] * maxUpgrade * 0.1f;
		return total;
	}

	/// <summary>
	/// Allows up to 10 normal plus 3 extra levels, so upgrades can add at most 130% of a ship's
	/// base CP.
	/// </summary>
	int GetMaxUpgrade(int shipIndex)
	{
		int index = shipIndex + 1;
		int power = PlayerPrefs.GetInt(string.Format("PowerUpShip{0}", index), 0);
		int limitPower = PlayerPrefs.GetInt(string.Format("LimitPower{0}", index), 0);
		//Default maxLevel
		if (power > 10) power = 10;
		//maxUpgradeVip
		if (limitPower > 3) limitPower = 3;
		return power + limitPower;
	}

	int GetMaxUpgradeMini(int miniShipIndex)
	{
		int index = miniShipIndex + 1;
		int power = PlayerPrefs.GetInt(string.Format("PowerMiniShip{0}", index), 0);
		if (power > 10) power = 10;
		return power;
	}

	/// <summary>
	/// Reads one skin tier for all ten ships; the key joins ship number then tier, so ship 10 tier
	/// 2 reads Skin102.
	/// </summary>
	int[] GetOwnedSkins(int skin)
	{
		int[] owneds = new int[10];
		for (int i = 1; i <= 10; i++)
		{
			owneds[i - 1] = PlayerPrefs.GetInt("Skin" + i + skin, 0);
		}
		return owneds;
	}

	float GetMaxShipCP(float[] listShipCP)
	{
		float max = 0;
		for (int i = 0; i < listShipCP.Length; i++)
		{
			if (max < listShipCP[i])
				max = listShipCP[i];
		}
		return max;
	}

	float SumAverageAllCP(float[] listShipCPs)
	{
		float total = 0;
		for (int i = 0; i < listShipCPs.Length; i++)
		{
			total += listShipCPs[i];
		}
		// Divides by a fixed 10 rather than by the array length.
		return total / 10;
	}
	/// <summary>
	/// Returns the plain sum without dividing; unowned mini ships contribute 0.
	/// </summary>
	float SumAverageAllMiniCP(float[] listShipCPs)
	{
		float total = 0;
		for (int i = 0; i < listShipCPs.Length; i++)
		{
			total += listShipCPs[i];
		}
		return total;
	}

	float[] CalculateAllCardCP()
	{
		float[] listCardCPs = new float[10];
		for (int i = 0; i < listCardCPs.Length; i++)
		{
			int ownedShip = PlayerPrefs.GetInt(cardListPref[i], 0);
			listCardCPs[i] = cardLevelCP[ownedShip];
		}
		return listCardCPs;
	}
	float TotalAllCardCP()
	{
		float[] listCardCPs = CalculateAllCardCP();
		float total = 0;
		for (int i = 0; i < listCardCPs.Length; i++)
		{
			total += listCardCPs[i];
		}
		return total;
	}
}
