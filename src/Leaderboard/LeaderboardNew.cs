/*
 * Opens the NewLeaderBoard scene when a Facebook user is logged in, and otherwise shows NewBotton.
 */
using Facebook.Unity;
using UnityEngine;

public class LeaderboardNew : MonoBehaviour
{
    public GameObject NewBotton;
    // Start is called before the first frame update
    void Start()
    {
    }

    void OnMouseUpAsButton()
    {
        // Plays the click sound only when a SoundClick object exists in the scene.
        if (GameObject.Find("SoundClick") != null)
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        if (FB.IsLoggedIn)
        {
            Singleton<WaitScene>.Instance.LoadScene("NewLeaderBoard");
        }
        else
        {
            NewBotton.SetActive(true);
        }
    }
}
