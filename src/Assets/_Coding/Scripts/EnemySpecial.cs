using UnityEngine;

// Marks an enemy of the special missions.
public class EnemySpecial : MonoBehaviour
{
}
