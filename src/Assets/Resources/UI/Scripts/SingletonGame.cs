/*
 * Provides a lazily found static Instance for a MonoBehaviour type. It searches the scene once and
 * creates a new GameObject named "(singleton)" plus the type name if none is found.
 */
using UnityEngine;

public class SingletonGame<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unlike Singleton, the lookup runs only when the cached instance is null or
            // destroyed. An inactive cached instance is still returned.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                if (FindObjectsOfType(typeof(T)).Length > 1) // kiểm tra xem có bị nhiều instance ko nhân vật
                {
                    // When several instances exist, the first one found is kept as it is, and no
                    // preference is given to an active one.
                    return _instance;
                }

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
