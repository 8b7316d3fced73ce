/*
 * Rate-limits outgoing chat to at most 5 sends per 60-second window, 20 per 600-second window and
 * one send per 5 seconds, measured with Time.realtimeSinceStartup. IsCanSendNextMsg checks the
 * ten-minute window, then the one-minute window, then the gap, and stops at the first failure.
 * That failure stores the seconds to wait in WaitingTimeForNextMsg.
 */
using UnityEngine;

public class ChatTimeValidator
{
    const int oneMinuteMsgLimit = 5;
    const int tenMinutesMsgLimit = 20;
    const int twoMsgsTimeLimit = 5;

    int oneMinuteSendCount = 0;
    float oneMinuteLastTime = 0;

    int tenMinutesSendCount = 0;
    float tenMinutesLastTime = 0;

    float twoTimeLastSend = 0;

    int waitingTimeForNextMsg = 0;


    public void Reset()
    {
        oneMinuteSendCount = 0;
        tenMinutesSendCount = 0;
        twoTimeLastSend = 0;
        oneMinuteLastTime = 0;
        tenMinutesLastTime = 0;
    }

    public bool IsCanSendNextMsg()
    {
        // Only the gap check records a send, so counts rise only when all three checks pass.
        if (ValideTenMinutesRound() && ValideOneMinuteRound() && ValideTwoMsgRound())
        {
            return true;
        }

        return false;
    }

    public int WaitingTimeForNextMsg { get { return waitingTimeForNextMsg; } }

    public bool ValideTwoMsgRound()
    {
        if (Time.realtimeSinceStartup - this.twoTimeLastSend >= twoMsgsTimeLimit)
        {
            twoTimeLastSend = Time.realtimeSinceStartup;
        }
        else
        {
            waitingTimeForNextMsg = (int)(twoMsgsTimeLimit - (Time.realtimeSinceStartup - this.twoTimeLastSend));
            return false;
        }

        this.oneMinuteSendCount++;
        this.tenMinutesSendCount++;

        return true;

    }

    public bool ValideOneMinuteRound()
    {
        // Example: a window opened at t=100 with sends at 100, 105, 110, 115 and 120 reaches count
        // 5; at t=125 this returns false with wait (int)(60 - 25) = 35.
        if (Time.realtimeSinceStartup - oneMinuteLastTime >= 60)
        {
            oneMinuteSendCount = 0;
            oneMinuteLastTime = Time.realtimeSinceStartup;
        }
        else if (oneMinuteSendCount >= oneMinuteMsgLimit)
        {
            waitingTimeForNextMsg = (int)(60 - (Time.realtimeSinceStartup - oneMinuteLastTime));
            return false;
        }

        return true;
    }

    public bool ValideTenMinutesRound()
    {
        if (Time.realtimeSinceStartup - tenMinutesLastTime >= 600)
        {
            tenMinutesSendCount = 0;
            tenMinutesLastTime = Time.realtimeSinceStartup;
        }
        else if (tenMinutesSendCount >= tenMinutesMsgLimit)
        {
            waitingTimeForNextMsg = (int)(600 - (Time.realtimeSinceStartup - tenMinutesLastTime));
            return false;
        }

        return true;
    }
}
