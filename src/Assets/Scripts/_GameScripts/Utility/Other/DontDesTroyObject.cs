using UnityEngine;

public class DontDesTroyObject : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        // Keeps this object across scene loads. Unity applies this only to root objects.
        DontDestroyOnLoad(gameObject);
    }
}
