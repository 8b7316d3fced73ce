// Where player data changed: in the waiting room or in the match.
public enum DataIn
{
    Game,
    Room
}
