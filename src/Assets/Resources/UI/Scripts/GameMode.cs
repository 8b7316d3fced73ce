/// <summary>
/// Two modes of play: cast to int, Normal is 0 and Hard is 1.
/// </summary>
public enum GameMode
{
    Normal,
    Hard
}
