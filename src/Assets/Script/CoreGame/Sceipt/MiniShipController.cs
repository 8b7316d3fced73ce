using UnityEngine;

// A drone beside the player's ship: its place in the formation and how many seconds it stays.
public class MiniShipController : MonoBehaviour
{
    public int posOrder;

    public float timeLife;

    private void Update()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        timeLife -= Time.deltaTime;
        if (timeLife <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
