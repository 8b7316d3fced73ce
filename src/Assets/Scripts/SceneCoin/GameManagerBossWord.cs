using UnityEngine;

// The world boss scene's manager, as far as the back key needs it: the reward list it closes first.
public class GameManagerBossWord : MonoBehaviour
{
    public static GameManagerBossWord instance;

    public GameObject listReward;

    private void Awake()
    {
        instance = this;
    }
}
