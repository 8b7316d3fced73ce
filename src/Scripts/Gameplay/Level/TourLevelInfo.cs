// One wave of a tournament run: the wave prefab's Resources path and the HP its enemies or its boss get.
public class TourLevelInfo
{
    public string levelName;

    public float bossHP;

    public float enemyHP;
}
