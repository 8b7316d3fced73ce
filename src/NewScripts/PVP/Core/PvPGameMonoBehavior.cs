/*
 * Registers itself as PvPGameFlowHandler's game callback while enabled and clears that slot when
 * disabled, so the last enabled instance gets game events. Every hook is a virtual default meant
 * to be overridden: the comparison checks return fixed answers, and the event handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PvPGameMonoBehaviour : MonoBehaviour, IGameCallback
{
    public virtual void OnEnable()
    {
        PvPGameFlowHandler.Instance.gameCallback = this;
    }

    public virtual void OnDisable()
    {
        // Clears the slot unconditionally, even if another instance registered after this one.
        PvPGameFlowHandler.Instance.gameCallback = null;
    }

    /// <summary>
    /// By default the local player is never reported as behind the leader.
    /// </summary>
    public virtual bool IsLoseSoFarCompareWithLeader(PvPPlayerData localPlayer , PvPPlayerData leader)
    {
        return false;
    }

    /// <summary>
    /// By default every opponent win is accepted.
    /// </summary>
    public virtual bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer)
    {
        return true;
    }

    public virtual void OnCountDownTickEvent(string remainTimeInSeconds) { }

    public virtual void OnCountDownEndMatchTickEvent(string remainTimeInSeconds)
    {

    }

    public virtual void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds)
    {

    }

    /// <summary>
    /// By default the first player always ranks higher.
    /// </summary>
    public virtual bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second)
    {
        return true;
    }

    public virtual void OnGameFlowEvent(PvPGameFlowEvent eventType) { }

    public virtual void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace) { }

    public virtual void OnSubOrAddBetEvent(int betAmount, BetType betType) { }

    public virtual void OnChangeLeaderEvent(int positionIndex) { }

}
