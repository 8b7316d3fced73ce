using UnityEngine;

// An animated boss gun; the boss's animation speed stretches the delay between its shots.
public class MGAnimFire : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, the neutral factor for the delay between this gun's shots.
    /// </summary>
    public float shotDelayMult = 1f;
}
