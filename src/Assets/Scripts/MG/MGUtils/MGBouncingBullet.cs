/*
 * Makes a bullet bounce off matching 2D colliders. It remembers the last hit point ahead of the
 * bullet and reflects the bullet's up direction once it is close enough or starts moving away.
 * Each frame Update runs down a short cooldown, and CastRay casts a 1-unit ray along transform.up.
 * CheckBounce stores the hit and its reflected direction, then compares distances across frames.
 * Bounce rotates the bullet and resets the tracked state through Init, which also runs on enable.
 */
using UnityEngine;

public class MGBouncingBullet : MonoBehaviour
{
    public LayerMask layer;
    public string nameFilter = "BoxReflect";

    //scan ray length
    float rayLength = 1f;
    float bounceCooldown = 0.1f;
    float curBounceCooldown = -1f;

    //below variables dont need to change
    float lastDistance = 0;
    Vector2 lastHitPoint = Vector2.zero;

    float bounceDistance = 0.1f;

    Vector2 lastResult;

    private void OnEnable()
    {
        Init();	
    }

    void Update()
    {
        if (curBounceCooldown > 0f)
        {
            curBounceCooldown -= Time.deltaTime;
        }

        CastRay();
    }

    public void Init()
    {
        lastHitPoint = Vector2.zero;
        lastDistance = 0f;
        curBounceCooldown = -1f;
        lastResult = Vector2.zero;
    }

    public void CastRay()
    {
        if (curBounceCooldown > 0f)
        {
            return;
        }
        
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, rayLength, layer);

        CheckBounce(hit);
    }

    void CheckBounce(RaycastHit2D hit)
    {
        if (hit.collider != null)
        {
            if (string.IsNullOrEmpty(nameFilter) || hit.collider.name == nameFilter)
            {
                lastHitPoint = hit.point;
                // The hit object's right axis is used as the surface normal for the reflection.
                lastResult = Vector2.Reflect(transform.up, hit.transform.right);
            }
        }

        if (lastHitPoint != Vector2.zero)
        {
            float distance = (lastHitPoint - (Vector2)transform.position).magnitude;

            // Bounces when within 0.1 units, or when the distance has grown since the last frame,
            // meaning the point was passed; e.g. 0.3 followed by 0.35 triggers a bounce.
            if (distance <= bounceDistance || (lastDistance > 0f && lastDistance < distance))
            {
                Bounce(lastResult);
            }
            else
            {
                lastDistance = distance;
            }
        }
    }

    void Bounce(Vector2 direction)
    {
        transform.rotation = Quaternion.LookRotation(transform.forward, direction);

        Init();
        curBounceCooldown = bounceCooldown;
    }
}
