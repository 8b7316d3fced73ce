using System;
using System.Collections;
using UnityEngine;

// A clock that counts down by the second, telling the time left as "hh:mm:ss", then that the time is out.
// Made on its own object: with the scene (the room's wait) or kept across scenes (the match clock).
public class CountDownClock : MonoBehaviour
{
    Coroutine counting;

    public static CountDownClock CreateClockInstance(bool destroyOnLoad = true)
    {
        GameObject go = new GameObject("[CountDownClock]");
        if (!destroyOnLoad)
        {
            DontDestroyOnLoad(go);
        }
        return go.AddComponent<CountDownClock>();
    }

    public void StartCountdown(int hours, int minutes, int seconds, Action<string> onTick, Action onTimeOut)
    {
        Begin(hours * 3600 + minutes * 60 + seconds, onTick, onTimeOut);
    }

    public void StartCountDown(DateTime endTime, Action<string> onTick, Action onTimeOut)
    {
        Begin((int)Math.Ceiling((endTime - AsynDateTime.Instance.now).TotalSeconds), onTick, onTimeOut);
    }

    public void StopCount()
    {
        if (counting != null)
        {
            StopCoroutine(counting);
            counting = null;
        }
    }

    void Begin(int totalSeconds, Action<string> onTick, Action onTimeOut)
    {
        StopCount();
        counting = StartCoroutine(Count(Math.Max(0, totalSeconds), onTick, onTimeOut));
    }

    IEnumerator Count(int remain, Action<string> onTick, Action onTimeOut)
    {
        while (remain > 0)
        {
            onTick?.Invoke(string.Format("{0:00}:{1:00}:{2:00}", remain / 3600, remain % 3600 / 60, remain % 60));
            yield return new WaitForSeconds(1f);
            remain--;
        }
        onTick?.Invoke("00:00:00");
        counting = null;
        onTimeOut?.Invoke();
    }
}
