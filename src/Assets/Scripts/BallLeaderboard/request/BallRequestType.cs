namespace BallClient
{
    // The request types of the ball leaderboard server (/api1/ball/pack).
    public enum BallRequestType
    {
        PUSH_LEADERBOARD,
        READ_LEADERBOARD
    }
}
