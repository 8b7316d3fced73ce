/*
 * Gives Photon.MonoBehaviour types a lazily found static Instance. It searches the scene once and
 * creates a new "(singleton)" GameObject when none exists.
 */
using UnityEngine;

public class SingletonPhoton<T> : Photon.MonoBehaviour where T : Photon.MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // No check is made for duplicates or inactive objects, so the first instance found
            // stays cached until it is destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<T>();
                    obj.name = "(singleton)" + typeof(T).ToString();
                }
            }
            return _instance;
        }
    }  
}
