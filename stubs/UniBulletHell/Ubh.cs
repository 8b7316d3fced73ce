// Stand-in for Uni Bullet Hell: the shots fire nothing visible here; they keep the state the game gives them.
// UbhTimer is the scene's one timer that pauses and resumes the shots.
using UnityEngine;

public class UbhTimer : MonoBehaviour
{
    static UbhTimer instance;
    public static UbhTimer Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UbhTimer>() ?? new GameObject("UbhTimer").AddComponent<UbhTimer>();
            return instance;
        }
    }

    public bool paused { get; private set; }
    public void Pause() => paused = true;
    public void Resume() => paused = false;
}

public class UbhShotCtrl : MonoBehaviour
{
    public float shotDelayMult = 1f;
    public bool shooting { get; private set; }

    public void StartShotRoutine() => shooting = true;
    void OnDisable() => shooting = false;
}

public class UbhBaseShot : MonoBehaviour
{
    public float speedMult { get; private set; } = 1f;
    public void SetSpeedMult(float mult) => speedMult = mult;
}

public class UbhSpaceship : MonoBehaviour
{
    public GameObject explosionPrefab;

    public void Explosion()
    {
        if (explosionPrefab != null) Instantiate(explosionPrefab, transform.position, transform.rotation);
    }
}
