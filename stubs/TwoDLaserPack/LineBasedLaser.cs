// Stand-in for 2D Laser Pack's LineBasedLaser: no renderer here; it keeps how many sub-beams are on and their arc.
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        public int activeSubCount { get; private set; }
        public float arcMinY { get; private set; }
        public float arcMaxY { get; private set; }

        public void ActiveSubList(int count) => activeSubCount = count;
        public void SetArcY(float minY, float maxY) { arcMinY = minY; arcMaxY = maxY; }
    }
}
