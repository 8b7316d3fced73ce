using UnityEngine;

// A group of animated boss guns; the boss's animation speed stretches the delay between their shots.
public class MGAnimGroup : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, the neutral factor for the delay between the group's shots.
    /// </summary>
    public float shotDelayMult = 1f;
}
