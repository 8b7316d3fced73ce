using UnityEngine;

// One of ship 10's guard balls (tag "protect10"): an enemy that touches it takes its damage.
public class BallProtectShip10 : MonoBehaviour
{
	/// <summary>
	/// The damage dealt on touch; 10 unless the prefab sets it.
	/// </summary>
	public float dmg = 10f;
}
