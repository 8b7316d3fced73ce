// The kinds of hit and death effects, each capped per frame by MGEffectManager.
public enum ImpactType
{
    /// <summary>
    /// Capped at 10 per frame.
    /// </summary>
    BulletImpact,
    /// <summary>
    /// Capped at 6 per frame.
    /// </summary>
    DeadExplosion
}
