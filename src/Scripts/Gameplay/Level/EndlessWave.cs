// One wave of an endless run: the wave prefab's Resources path, and for a boss wave the campaign level of its boss.
public class EndlessWave
{
    public string LevelName;

    public bool IsBossWave;

    public int level;

    public EndlessWave(string levelName, bool isBossWave, int level)
    {
        LevelName = levelName;
        IsBossWave = isBossWave;
        this.level = level;
    }
}
