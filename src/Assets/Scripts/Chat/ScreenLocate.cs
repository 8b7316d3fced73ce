// The screen that holds the chat panel: the multiplayer menu or the clan home (which opens the clan tab).
public enum ScreenLocate
{
    Multiplayer,
    Clan
}
