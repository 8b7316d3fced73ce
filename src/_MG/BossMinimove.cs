using UnityEngine;

// The boss's idle turn: it faces the player, or turns back straight when asked; rotSpeed eases the turn and
// nonLerpDegPerSec bounds it.
public class BossMinimove : MonoBehaviour
{
    public bool keepStraight;

    public float rotSpeed = 2f;

    public float nonLerpDegPerSec = 30f;

    private void Update()
    {
        float target = 0f;
        if (!keepStraight && PlayerController.Instance != null)
        {
            Vector3 dir = PlayerController.Instance.transform.position - transform.position;
            target = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90f;
        }
        float current = transform.eulerAngles.z;
        float eased = Mathf.LerpAngle(current, target, rotSpeed * Time.deltaTime);
        float z = Mathf.MoveTowardsAngle(current, eased, nonLerpDegPerSec * Time.deltaTime);
        transform.eulerAngles = new Vector3(0f, 0f, z);
    }
}
