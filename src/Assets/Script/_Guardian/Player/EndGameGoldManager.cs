/*
 * Computes gold rewards from level, boss and wave numbers using integer arithmetic.
 * LevelToGoldReward and LevelBossToGoldReward hold the piecewise tables. The endless and campaign
 * methods combine them: endless gold uses the level reward for wave minus one at divisor 100, and
 * boss gold is added for each passed boss or on every fourth campaign level.
 */
using System.Collections;

public class EndGameGoldManager
{
    public int EndlessWaveGoldReward(int wave)
    {
        var res = 0;
        if (wave > 1) res = LevelToGoldReward(wave - 1, 0, 100);
        // Evaluated left to right in integers: wave 11 gets level reward 2000/100 = 20, then
        // (10+20)/2 = 15, times 10 waves = 150, and /10*10 keeps 150. Wave 1 yields 0.
        res = (10 + res) / 2 * (wave - 1) / 10 * 10;
        return res;
    }

    public int TotalEndlessGoldReward(int wave, ArrayList passedBosses)
    {
        var res = 0;
        if (wave > 1) res = LevelToGoldReward(wave - 1, 0, 100);

        res = (10 + res) / 2 * (wave - 1) / 10 * 10;
        res += EndlessGoldBossReward(passedBosses);
        return res;
    }

    public int EndlessGoldBossReward(ArrayList passedBosses)
    {
        var res = 0;
        for (var i = 0; i < passedBosses.Count; i++)
        {
            var b = (EndlessWave)passedBosses[i];
            // Each entry must be an EndlessWave. Its level divided by 4 gives the boss tier, and
            // the boss gold is divided by 10.
            res += LevelBossToGoldReward(b.level / 4, 10);
        }

        return res;
    }


    public int TotalCampainGoldReward(int levelScene, int difficultLevelCampaign, int divideRatio, int vip)
    {
        var res = LevelToGoldReward(levelScene, difficultLevelCampaign, divideRatio);
        if (levelScene % 4 == 0)
        {
            var s = CampainGoldBossReward(levelScene, difficultLevelCampaign, divideRatio, vip);            
            res += s;

        }

        return res;
    }

    public int CampainGoldBossReward(int levelScene, int difficultLevelCampaign, int divideRatio, int vip)
    {
        var res = 0;
        if (levelScene % 4 == 0)
        {
            // A VIP above 3 doubles boss gold. Campaign difficulty is not passed, so the boss
            // table uses difficulty 0: level 8, ratio 1 and vip 4 give tier 2, which is 400,
            // doubled to 800.
            var s = (vip > 3 ? 2 : 1) * LevelBossToGoldReward(levelScene / 4, divideRatio);
            res += s;

        }

        return res;
    }

    public int LevelToGoldReward(int level, int difficultLevel, int divideRatio)
    {
        var res = 0;
        if (level == 0)
        {
            res = 1000;
        }
        else if (level <= 20)
        {
            res = 1000;
            res += 100 * level;
        }
        else if (level <= 60)
        {
            res = 3000;
            res += 100 * ((level - 20) / 2);
        }
        else if (level <= 100)
        {
            res = 5000;
            res += 100 * ((level - 60) / 3);
        }
        else
        {
            res = 5800;
            res += 100 * ((level - 100) / 4);
        }

        // Example: level 25, difficulty 2 and ratio 10 give 3000 + 100*(5/2) = 3200, times 1.5 =
        // 4800, divided by 10 = 480. Ratio 1 rounds down to whole hundreds instead.
        res = (int)(res * (1f + difficultLevel * 0.25f));
        if (divideRatio != 0) res /= divideRatio;
        if (divideRatio == 10) res = res / 10 * 10;
        if (divideRatio == 1) res = res / 100 * 100;
        return res;
    }

    public int LevelBossToGoldReward(int levelBoss, int divideRatio, int difficultLevel = 0)
    {
        var res = 0;

        if (levelBoss == 0)
        {
            res = 0;
        }
        else if (levelBoss <= 10)
        {
            res = 200;
            res += 100 * levelBoss;
        }
        else
        {
            res = 1200;
            res += 100 * ((levelBoss - 10) / 2);
        }

        res = (int)(res * (1f + difficultLevel * 0.25f));
        if (divideRatio != 0) res /= divideRatio;
        return res;
    }
}
