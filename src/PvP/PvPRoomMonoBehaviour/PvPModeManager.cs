/*
 * Handles flow events in the PvP mode selection scene and hides floating cross ads on Start. On
 * LoadingWaitingRoom it opens the arena room or a waiting room matched to the player count. When a
 * replay fails because someone left, it leaves the room and returns to arena home or Home; every
 * other event is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;
using Localization;
using ABIPlugins;
using BraroTo;
using BraroTo.Data;
using BraroTo.PlayerData;



public class PvPModeManager : PvPRoomMonoBehaviour
{
    void Start()
    {
        ABIPlugins.CrossAdsManager.Instance.HideFloatAds();
    }
    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString());

        switch (eventType)
        {
            case PvPGameFlowEvent.LoadingWaitingRoom:
                if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
                {
                    WaitScene.Instance.LoadScene("RoomArena");
                }
                else
                {
                    // A player count other than 2 or 4 loads no scene.
                    if (ItemManager.maxPlayer == 2)
                    {
                        WaitScene.Instance.LoadScene("FindMatchMulti");
                    }
                    else if (ItemManager.maxPlayer == 4)
                    {
                        WaitScene.Instance.LoadScene("RoomPvP");
                    }
                }
                break;
            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:
                // The scene loads only in the callback, after leaving the room has finished.
                PvPGameFlowHandler.Instance.LeaveRoom(() =>
                {
                    if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
                    {
                        WaitScene.Instance.LoadScene("ArenaHome");
                    }
                    else
                    {
                        WaitScene.Instance.LoadScene("Home");
                    }
                });
                break;
        }
    }
}
