using UnityEngine;

// The game's log: a message, as an error when asked.
public static class BPDebug
{
    public static void LogMessage(string message, bool isError = false)
    {
        if (isError) Debug.LogError(message);
        else Debug.Log(message);
    }
}
