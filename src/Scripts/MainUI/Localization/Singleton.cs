/*
 * Gives T one shared instance: Instance returns the cached one, else finds one in the scene, else
 * creates a GameObject kept across scene loads and adds T. Awake overwrites the cache, so the last
 * copy awakened wins.
 */
namespace Localization {
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        protected static T _instance;

        public static T Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null) {
                        GameObject go = new GameObject();
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }

        }

        protected virtual void Awake() {
            _instance = this as T;
        }
    }
}
