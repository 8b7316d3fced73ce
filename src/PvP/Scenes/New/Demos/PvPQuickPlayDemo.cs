/*
 * Scene script that starts a two-player quick match with a fixed crystal bet as soon as it loads,
 * then moves to the next scene when the game flow reports events.
 */
using System;
using UnityEngine;

public class PvPQuickPlayDemo : PvPRoomMonoBehaviour
{
    static Action arf;
    void Start()
    {
        this.OnClickQuickPlay();
    }

    public void OnClickQuickPlay()
    {
        var gameConfig = new PvPGameConfig();
        gameConfig.roomFilters = new[] {4};
        gameConfig.maxPlayer = 2;
        gameConfig.bet = 100;
        gameConfig.betType = BetType.Crystal;
        PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
    }

    /// <summary>
    /// Only the two cases below act; every other event is just logged.
    /// </summary>
    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString(), false);
        switch (eventType)
        {
            case PvPGameFlowEvent.LoadingWaitingRoom:
                Singleton<WaitScene>.Instance.LoadScene("Upgrade");
                break;

            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:
                // The Home scene is loaded inside the callback, so the scene changes only after
                // LeaveRoom has finished.
                PvPGameFlowHandler.Instance.LeaveRoom(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("Home");
                });
                break;
        }
    }
}
