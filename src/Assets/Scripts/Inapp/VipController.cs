using UnityEngine;

// The Vip scene: the claim buttons' looks (0 locked, 1 ready, 2 claimed) and the log of each level's reward claimed.
public class VipController : MonoBehaviour
{
    public static VipController instance;
    public Sprite[] sprClaim;

    void Awake()
    {
        instance = this;
    }

    public void CheckCollectVip(int vipIndex)
    {
        Debug.Log("Vip " + vipIndex + " reward claimed");
    }
}
