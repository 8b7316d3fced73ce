// The status of an answer from the game's server (/api1/as/pack).
public enum ClientLibStt
{
    /// <summary>
    /// Only status 0 counts as success; any other status is a failure.
    /// </summary>
    ACTION_OK = 0
}
