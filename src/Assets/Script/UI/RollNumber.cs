using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The tournament's best wave on the end dialog: rolls its text up to the new best.
public class RollNumber : MonoBehaviour
{
    public float duration = 1f;

    public void UpdateHighWave()
    {
        StartCoroutine(Roll(PlayerPrefs.GetInt("HighWaveCurrentTournament", 0)));
    }

    IEnumerator Roll(int target)
    {
        Text text = GetComponent<Text>();
        int from;
        int.TryParse(text.text.Replace(",", ""), out from);
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            text.text = ((int)Mathf.Lerp(from, target, t / duration)).ToString("n0");
            yield return null;
        }
        text.text = target.ToString("n0");
    }
}
