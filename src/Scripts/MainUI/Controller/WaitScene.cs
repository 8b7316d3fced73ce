using UnityEngine;
using UnityEngine.SceneManagement;

// Shows the loading cover and loads a scene; "Loading" and its kin run LoadingController for the scene behind them.
public class WaitScene : Singleton<WaitScene>
{
    public GameObject contentLoading;

    public void LoadScene(string sceneName)
    {
        ShowLoading();
        SceneManager.LoadScene(sceneName);
    }

    public void ShowLoading()
    {
        if (contentLoading != null) contentLoading.SetActive(true);
    }

    public void HideLoading()
    {
        if (contentLoading != null) contentLoading.SetActive(false);
    }
}
