/*
 * Lazy singleton for Photon PunBehaviour types. The first access looks for an existing T in the
 * scene. If none exists, it creates a GameObject named after the type, keeps it across scene loads
 * and adds T. Later accesses return the cached reference.
 */
using UnityEngine;

public class PvPSington<T> : Photon.PunBehaviour where T : Photon.PunBehaviour
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed object as null, so a destroyed instance
            // triggers a fresh search.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject();
                    singleton.name = "[" + typeof(T).Name + "]";
                    DontDestroyOnLoad(singleton);
                    _instance = singleton.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
