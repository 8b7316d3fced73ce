/*
 * Empty MonoBehaviour component that adds no fields or behavior to its GameObject.
 */
using UnityEngine;

public class EShoot : MonoBehaviour
{
}
