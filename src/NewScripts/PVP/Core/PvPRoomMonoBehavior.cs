/*
 * Uses the same enable and disable registration as the game behaviour, but on PvPGameFlowHandler's
 * room callback slot. Defaults return null player data and an empty level string, and the event
 * hooks are no-ops.
 */
using UnityEngine;

public class PvPRoomMonoBehaviour : MonoBehaviour, IRoomCallback
{
    public virtual void OnEnable()
    {
        PvPGameFlowHandler.Instance.roomCallback = this;
    }

    public virtual void OnDisable()
    {
        // Clears the slot whether or not this instance still owns it.
        PvPGameFlowHandler.Instance.roomCallback = null;
    }

    public virtual PvPPlayerData InitLocalPlayerData()
    {
        return null;
    }

    public virtual void OnGameFlowEvent(PvPGameFlowEvent eventType) { }

    public virtual void OnReceivedSyncLevelDataEvent(string jsonLevelData) { }

    public virtual void OnSubOrAddBetEvent(int betAmount, BetType betType) { }

    public virtual void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace) { }

    /// <summary>
    /// An empty string means no level data until a subclass supplies some.
    /// </summary>
    public virtual string CreateLevelData()
    {
        return string.Empty;
    }
}
