/*
 * Moves a projectile down along its own axis each frame. It is taken out of play when its parent
 * leaves a box of ±8 by ±14 in local space, when it touches the player or a "destroyall", "flore"
 * or "shield" collider, or when it meets certain player bullets. Every removal goes through
 * HitFlore, which deactivates zero-speed instances and returns moving ones to the pool.
 */
using System.Collections;
using UnityEngine;

public class EBull : MonoBehaviour
{
    public float floorDestroyDelay;
    public Sprite[] sprites;
    public float speed;

    private Transform mTransform;
    private float x;
    private float y;

    protected virtual void Awake()
    {
        mTransform = transform;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        mTransform.Translate(Vector3.down * Time.deltaTime * speed);
        // The bounds are read from the parent's local position, so this object needs a parent
        // transform.
        y = mTransform.parent.localPosition.y;
        x = mTransform.parent.localPosition.x;
        if (speed == 0f)
        {
            if (y <= -14f || y >= 14f || x <= -8f || x >= 8f)
                HitFlore();
        }
        else
        {
            if (y <= -14f || y >= 14f || x <= -8f || x >= 8f)
                HitFlore();
        }
    }

    private IEnumerator DelayFloorDestroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        HitFlore();
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Player"))
        {
            HitFlore();
        }
        else if (c.CompareTag("destroyall"))
        {
            HitFlore();
        }
        else if (c.CompareTag("flore"))
        {
            // A zero delay removes the projectile at once; otherwise a coroutine waits
            // floorDestroyDelay seconds and then removes it.
            if (floorDestroyDelay == 0f)
                HitFlore();
            else
                StartCoroutine(DelayFloorDestroy(floorDestroyDelay));
        }
        else if (c.CompareTag("shield"))
        {
            HitFlore();
            PoolUtils.Spawn("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
        }
        else if (c.CompareTag("bull"))
        {
            // Only specific bullet types cancel this projectile, depending on the player's
            // typeBull: bullet type 31 under typeBull 8, which also spawns the hit effect, and
            // type 56 under typeBull 9, which spawns none.
            var play = PlayerController.Instance;
            if (play != null)
                if (play.typeBull == 8)
                {
                    var bull = c.GetComponent<BulletController>();
                    if (bull.GetTypeBullet() == 31)
                    {
                        HitFlore();
                        PoolUtils.Spawn("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
                    }
                }

            if (play != null)
                if (play.typeBull == 9)
                {
                    var bull = c.GetComponent<BulletController>();
                    if (bull.GetTypeBullet() == 56)
                    {
                        HitFlore();
                    }
                }
        }
    }

    public void HitFlore()
    {
        // A zero-speed instance is only deactivated; any other speed hands the Transform back to
        // the pool.
        if (speed == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            PoolUtils.Despawn(mTransform, false);
        }
    }

    private void Des()
    {
    }
}
