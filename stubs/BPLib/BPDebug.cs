// Stand-in for the maker's BPLib debug logger: BPDebug.LogMessage writes to the Unity log. The game names it both
// as BPLib.BPDebug and, in files without `using BPLib`, as a global BPDebug: the global one forwards to the first.
using UnityEngine;

namespace BPLib
{
    public class BPDebug
    {
        public static void LogMessage(string message, bool isWarning = false)
        {
            if (isWarning) Debug.LogWarning(message); else Debug.Log(message);
        }
    }
}

public class BPDebug : BPLib.BPDebug { }
