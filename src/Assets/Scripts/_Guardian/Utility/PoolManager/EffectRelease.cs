/*
 * Returns its object to the pool time seconds after every enable.
 */
using System.Collections;
using UnityEngine;

public class EffectRelease : MonoBehaviour
{
    public float time = 1f;
    private Transform mTransform;
    private WaitForSeconds waitHide;

    private void Awake()
    {
        // The wait is built only once here, so changing time after Awake has no effect on later
        // delays.
        waitHide = new WaitForSeconds(time);
        mTransform = transform;
    }

    private void OnEnable()
    {
        StartCoroutine(DestroyAfferDelay());
    }

    private IEnumerator DestroyAfferDelay()
    {
        yield return waitHide;
        PoolUtils.Despawn(mTransform, false);
    }
}
