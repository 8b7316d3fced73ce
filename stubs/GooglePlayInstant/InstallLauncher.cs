// Stand-in for the Google Play Instant plugin: this is an installed app, never launched from an instant app, so
// there is no post-install intent extra.
namespace GooglePlayInstant
{
    public static class InstallLauncher
    {
        public static string GetPostInstallIntentStringExtra(string name) => null;
    }
}
