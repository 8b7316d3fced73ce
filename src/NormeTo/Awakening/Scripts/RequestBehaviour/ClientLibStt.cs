// The server's answer status.
public enum ClientLibStt
{
    ACTION_OK = 0
}
