using System.Collections.Generic;
using UnityEngine;

// Caps the hit and death effects spawned in one frame, per kind, so that a burst of hits does not flood the pools.
public static class MGEffectManager
{
    /// <summary>
    /// Every ImpactType needs an entry here, or isMaxImpactCount throws KeyNotFoundException for
    /// it.
    /// </summary>
    private static readonly Dictionary<ImpactType, int> maxPerFrame = new Dictionary<ImpactType, int>
    {
        { ImpactType.BulletImpact, 10 },
        { ImpactType.DeadExplosion, 6 }
    };

    private static readonly Dictionary<ImpactType, int> countInFrame = new Dictionary<ImpactType, int>();

    private static int frame = -1;

    public static void Init()
    {
        countInFrame.Clear();
        // -1 never equals Time.frameCount, so the next check starts a fresh count.
        frame = -1;
    }

    // True when this frame already spawned as many effects of this kind as allowed; otherwise counts one more.
    public static bool isMaxImpactCount(ImpactType type)
    {
        // The first check in a new frame resets all counts, so no per-frame clearing is needed.
        if (frame != Time.frameCount)
        {
            frame = Time.frameCount;
            countInFrame.Clear();
        }
        int count;
        countInFrame.TryGetValue(type, out count);
        if (count >= maxPerFrame[type])
        {
            return true;
        }
        countInFrame[type] = count + 1;
        return false;
    }
}
