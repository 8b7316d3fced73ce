namespace BraroTo.Data
{
    // Which platform's copy a saved game is; the same values as DeviceType.
    public enum SyncType
    {
        ANDROID,
        IOS
    }
}
