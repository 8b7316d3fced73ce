using UnityEngine;
using PathologicalGames;

public class BaseSpawner : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Does nothing here; subclasses override it to begin spawning.
    /// </summary>
    public virtual void StartSpawn()
    {

    }
}
