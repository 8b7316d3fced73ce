using UnityEngine;

// Receives the boss animation's events for its boss.
public class MGAnimEvent : MonoBehaviour
{
    /// <summary>
    /// Set this to the boss whose animation raises these events.
    /// </summary>
    public MGBossController owner;
}
