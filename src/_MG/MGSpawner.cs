using UnityEngine;

// A boss part that spawns minions; their health follows the boss's health multiplier.
public class MGSpawner : MonoBehaviour
{
    public MGBossController owner;

    /// <summary>
    /// Starts at 1, the neutral factor applied to the minions' health.
    /// </summary>
    public float healthMult = 1f;
}
