using UnityEngine;

/// <summary>
/// Scene-found singleton that also replaces a cached instance once it goes inactive.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Re-resolving on an inactive instance lets an active copy take over.
            if (_instance == null || !_instance.gameObject.activeInHierarchy)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                // With several copies, the first active one wins. If none is active, the
                // FindObjectOfType result stays.
                if (FindObjectsOfType(typeof(T)).Length > 1) // kiểm tra xem có bị nhiều instance ko nhân vật
                {
                    Object[] objs = FindObjectsOfType(typeof(T));
                    for (int i = 0; i < objs.Length; i++)
                    {
                        T obj = objs[i] as T;
                        if (obj != null && obj.gameObject.activeInHierarchy)
                        {
                            _instance = obj;
                            return _instance;
                        }
                    }
                }

                // When nothing exists, a new GameObject named "(singleton)" plus the type name
                // hosts the component.
                if (_instance == null)
                {                                                             // nếu đem component này gắn vào 1 obj nào đó trong scene thì biến _instance != null từ đầu
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<T>();

                    obj.name = "(singleton)" + typeof(T).ToString();            // _instance chưa có gán thì bắt buộc phải có obj mới gán được. _instance = FindObjectOfType(typeof(T)) as T; khi gán thành công biến này nếu k có thì tạo 1 object mới
                }
            }
            return _instance;
        }
    }
}
