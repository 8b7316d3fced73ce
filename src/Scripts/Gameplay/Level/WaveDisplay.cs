using System.Collections;
using Localization;
using UnityEngine;
using UnityEngine.UI;

// The wave banner of the gameplay scenes: the loading cover while the waves load, then "Wave n/total" (or "Wave n"
// in endless modes) before each wave.
public class WaveDisplay : SingletonGame<WaveDisplay>
{
    public GameObject objLoading;

    public GameObject objWave;

    public Text txtWave;

    public float showWaveDuration = 1.5f;

    public void ShowLoading()
    {
        if (objLoading != null)
        {
            objLoading.SetActive(true);
        }
    }

    public void HideLoading()
    {
        if (objLoading != null)
        {
            objLoading.SetActive(false);
        }
    }

    public void ShowWave(bool endless, int waveIndex, int waveLength)
    {
        string title = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_wave);
        if (txtWave != null)
        {
            txtWave.text = endless ? title + " " + (waveIndex + 1) : title + " " + (waveIndex + 1) + "/" + waveLength;
        }
        if (objWave != null)
        {
            StopAllCoroutines();
            objWave.SetActive(true);
            StartCoroutine(HideWave());
        }
    }

    private IEnumerator HideWave()
    {
        yield return new WaitForSeconds(showWaveDuration);
        objWave.SetActive(false);
    }
}
