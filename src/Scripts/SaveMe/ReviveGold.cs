// The gold a revive costs: in campaign by level and difficulty, in endless by the stage reached.
public class ReviveGold
{
    public int CampainReviveGold(int level, int difficult)
    {
        int res = 500 + 50 * level;
        res = (int)(res * (1f + 0.5f * difficult));
        return res / 100 * 100;
    }

    public int EndlessReviveGold(int mileStone)
    {
        return 1000 * (mileStone < 1 ? 1 : mileStone);
    }
}
