using UnityEngine;

// The fire trail that ship 5's nightmare bullet carries; pooled as "fireball" and despawned with its bullet.
public class FireBallParticle : MonoBehaviour
{
}
