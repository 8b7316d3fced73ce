using System;
using BraroTo.Data;
using UnityEngine;

// The clock of the time-limited event (GAMESTATE.eventInfo): status 0 no event, 1 before it opens, 2 running,
// 3 award time after play ended; seconds left of that status. Reads the event's info when it starts.
public class TimeEvent : Singleton<TimeEvent>
{
    public static int status;
    public static int seconds;

    // The server's time of the last info, in unix milliseconds, and the game time it was read at.
    private long baseNow;
    private float baseTime;

    void Start()
    {
        if (GAMESTATE.eventInfo == null)
            DungRequestBehaviour.mGetInforEvent.RequestEventInfoRequest(result => { });
        else
            HandleEvent();
    }

    public void HandleEvent()
    {
        baseNow = new DateTimeOffset(AsynDateTime.Instance.now).ToUnixTimeMilliseconds();
        baseTime = Time.time;
        EventInfo info = GAMESTATE.eventInfo;
        if (info != null && !string.IsNullOrEmpty(info.name))
        {
            GAMESTATE.nameEvent = info.name;
        }
        UpdateStatus();
    }

    void Update()
    {
        if (GAMESTATE.eventInfo != null)
        {
            UpdateStatus();
        }
    }

    void UpdateStatus()
    {
        EventInfo info = GAMESTATE.eventInfo;
        long now = baseNow + (long)((Time.time - baseTime) * 1000f);
        if (info == null || now >= info.closeTime)
        {
            status = 0;
            seconds = 0;
        }
        else if (now < info.beginTime)
        {
            status = 1;
            seconds = (int)((info.beginTime - now) / 1000);
        }
        else if (now < info.endTime)
        {
            status = 2;
            seconds = (int)((info.endTime - now) / 1000);
        }
        else
        {
            status = 3;
            seconds = (int)((info.closeTime - now) / 1000);
        }
    }
}
