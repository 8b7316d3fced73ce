/*
 * Holds an inspector-set array of path points with an original-position field and flag, and caches
 * its Transform in Awake.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class EMove : MonoBehaviour
    {
        public Vector3[] paths;
        private Vector3 originalPosition;
        public bool originalPositionSet;

        private Transform mTransform;

        // Use this for initialization
        private void Awake()
        {
            mTransform = transform;
        }

        private void OnDrawGizmos()
        {
        }
    }
}
