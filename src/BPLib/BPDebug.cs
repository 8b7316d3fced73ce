namespace BPLib
{
    // The game's log under the library's name, as PvPGameManager calls it: hands on to BPDebug.
    public static class BPDebug
    {
        public static void LogMessage(string message, bool isError = false)
        {
            // global:: selects the top-level BPDebug; without it, this method would call itself.
            global::BPDebug.LogMessage(message, isError);
        }
    }
}
