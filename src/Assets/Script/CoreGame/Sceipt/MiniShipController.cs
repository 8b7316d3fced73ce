using UnityEngine;

// A drone that flies with the player's ship (a child of it): in slot posOrder beside the ship, for timeLife
// seconds, then it leaves.
public class MiniShipController : MonoBehaviour
{
    public int posOrder;
    public float timeLife;

    void Update()
    {
        timeLife -= Time.deltaTime;
        if (timeLife <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
