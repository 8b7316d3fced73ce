// The gold price of a second life: half the gold the run is worth, a campaign level at its difficulty or the
// endless milestone reached, in hundreds.
public class ReviveGold
{
    public int CampainReviveGold(int level, int difficulty)
    {
        return new EndGameGoldManager().LevelToGoldReward(level, difficulty, 1) / 2 / 100 * 100;
    }

    public int EndlessReviveGold(int milestone)
    {
        return new EndGameGoldManager().LevelToGoldReward(milestone, 0, 1) / 2 / 100 * 100;
    }
}
