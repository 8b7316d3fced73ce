using BraroTo.Data;

// What the session knows across scenes.
public class GameContext : TSingleton<GameContext>
{
    public bool isTutorial { get; set; }
    public bool usingAbiServerForGlobalLeaderboard = true;
    public PvPUserScore lastPvPUserScore;
    public float lastSpawShipTime;
}
