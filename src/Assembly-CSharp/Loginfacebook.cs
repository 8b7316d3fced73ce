/*
 * Clicking this object starts a Facebook login. Every frame it checks whether both the login and
 * Firebase report success. When they do, it swaps the login panel for the leaderboard manager and
 * opens the global tab, and checkFirst keeps that swap from repeating.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loginfacebook : MonoBehaviour
{
    public GameObject parent;
    public GameObject manager;

    private bool checkFirst;

    private void Start()
    {
    }

    private void Update()
    {
        check();
    }

    private void OnMouseDown()
    {
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }
        SingletonGame<FBManager>.Instance.OnLoginClick(null);
    }

    private void check()
    {
        if (SingletonGame<FBManager>.Instance.isLogin && !checkFirst && TSingleton<FirebaseManager>.Instance.success)
        {
            manager.SetActive(true);
            parent.SetActive(false);
            checkFirst = true;
            Singleton<LeaderBoardManager>.Instance.ClickGlobal();
        }
    }
}
