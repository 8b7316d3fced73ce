// Stand-in for Google Play Games services (namespace GooglePlayGames): the game only imports the namespace.
namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform { }
}
