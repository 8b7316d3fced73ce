/*
 * Runs a repeating countdown driven by unscaled real time. CreateClockInstance makes a host
 * GameObject, kept across scene loads when asked, and adds this component. StartCount arms it.
 * Each Update then fires the callback once per tick interval while the started flag is set. Pause,
 * Resume and Stop only toggle that flag.
 */
using UnityEngine;


public class CountDownNumber : MonoBehaviour
{
    
    float tick;
    /// <summary>
    /// Starts at 0 and is never reset by StartCount or ResumeCount, so the first tick can fire on
    /// the very next frame.
    /// </summary>
    float lastTimeTick = 0f;
    private bool isStarted = false;
    private int seconds;

    public CountDownEvent callbackEvent;

    public static CountDownNumber CreateClockInstance(bool dontDestroy)
    {
        GameObject go = new GameObject("[CountDownNumber]");
        if (dontDestroy)
        {
            GameObject.DontDestroyOnLoad(go);
        }

        return go.AddComponent<CountDownNumber>();
    }

    /// <summary>
    /// Start count down
    /// </summary>
    /// <param name="tick">Second(s) a tick will run</param>
    /// <param name="seconds">Number of second(s) you want to countdown</param>
    /// <param name="callback">Callback when counting down</param>
    public void StartCount(float tick, int seconds, CountDownEvent callback)
    {
        this.tick = tick;
        this.callbackEvent = callback;
        this.seconds = seconds;
        isStarted = true;
    }

    void Update()
    {
        if (!isStarted)
        {
            return;
        }

        if (isStarted && Time.realtimeSinceStartup - lastTimeTick >= tick)
        {
            lastTimeTick = Time.realtimeSinceStartup;
            if (callbackEvent != null)
            {
                callbackEvent(seconds);
            }

            // The countdown stops only below -1, so seconds = 3 fires the callback with 3, 2, 1, 0
            // and then -1.
            seconds--;
            if (seconds < -1)
            {
                isStarted = false;
            }
        }
    }

    public void PauseCount()
    {
        isStarted = false;
    }

    public void ResumeCount()
    {
        isStarted = true;
    }

    public bool IsCounting
    {
        get { return isStarted; }
    }

    public void StopCount()
    {
        isStarted = false;
    }

}
