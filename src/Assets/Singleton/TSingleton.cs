/*
 * Lazy accessor that returns an existing T found in the scene, or creates a persistent GameObject
 * named [T] holding a new one.
 */
using UnityEngine;

public class TSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();

				if (_instance == null)
				{
					GameObject obj = new GameObject();
					obj.name = "[" + typeof(T).Name + "]";
					DontDestroyOnLoad(obj);
					_instance = obj.AddComponent<T>();
				}
			}

			return _instance;
		}
	}
}
