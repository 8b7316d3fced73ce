/*
 * Fills an end-of-tournament result panel when it is enabled. It plays the defeat music, shows the
 * wave reached from LevelManager and the time bonus from the linked TimeController, darkens the
 * background, and compares the wave with a stored tournament best. Disabling the object removes
 * the dark background, hides the ui object and hides floating ads.
 */
using System.Collections;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class DialogEndTour : MonoBehaviour
{
    public Text txtTime;
    public Text txtWave;
    public Text txtHighWave;
    public GameObject ui;

    private bool checkUi;
    public TimeController time;
    int highWave;
    int wave;
    public GameObject obHighWave;

    private void OnEnable()
    {
        Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT, false);
        wave = SingletonGame<LevelManager>.Instance.GetWave();
        txtWave.text = wave + "";
        txtTime.text = time.timebonus + "";
        UIGameplay.instance.bgDark.SetActive(true);
        ShowHighScore();
        ShowUI();
    }

    void ShowHighScore()
    {
        // A new record is saved at once, but the RollNumber update on obHighWave runs only after a
        // one second delay.
        highWave = PlayerPrefs.GetInt("HighWaveCurrentTournament", 0);
        if (highWave < wave)
        {
            highWave = wave;
            PlayerPrefs.SetInt("HighWaveCurrentTournament", highWave);
            StartCoroutine(UpdateHighScore());
        }
        txtHighWave.text = highWave.ToString("n0");
    }
    IEnumerator UpdateHighScore()
    {
        yield return new WaitForSeconds(1.0f);
        obHighWave.GetComponent<RollNumber>().UpdateHighWave();
    }

    private void OnDisable()
    {
        DeactiveAll();
    }

    void DeactiveAll()
    {
        UIGameplay.instance.bgDark.SetActive(false);
        ui.SetActive(false);
        ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
    }

    void ShowUI()
    {
        Singleton<EventBackButton>.Instance.endGameSuccess = true;
        // Floating cross ads appear only once the saved Level is above 3.
        if (PlayerPrefs.GetInt("Level") > 3)
        {
            ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.ShowFloatAds();
        }
    }
}
