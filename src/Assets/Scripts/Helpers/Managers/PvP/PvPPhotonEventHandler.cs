/*
 * Drives one client's Photon session for PvP: connecting, finding or creating a room, leaving it,
 * and passing network traffic on to the game-flow and player-event singletons. Each join entry
 * point marks a join as in progress, re-subscribes the level-data event handler and starts a
 * coroutine. That coroutine connects if needed, polls every frame until the client is connected
 * and ready, then issues the Photon join or create call. The join, failure and connection
 * callbacks clear the in-progress flag, and LeaveRoom waits on that flag before leaving. Random
 * matchmaking steps through config.roomFilters one entry per failure and finally creates its own
 * room, while player property changes go to PvPPlayerEventHandler.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections;
using System;
using Firebase.Analytics;

public class PvPPhotonEventHandler : PvPSington<PvPPhotonEventHandler>
{
    /// <summary>
    /// Stored by LeaveRoom and invoked from ILeaveRoom when the leave request fails or the client
    /// is not connected, and from OnLeftRoom otherwise.
    /// </summary>
    private Action leaveRoomCallback;
    /// <summary>
    /// True from a join request until OnJoinedRoom, a create or join failure, or a connection
    /// failure clears it; ILeaveRoom waits while it is true, so a leave is not sent in the middle
    /// of a join.
    /// </summary>
    private bool isJoiningRoom = false;
    /// <summary>
    /// Set true in OnLeftRoom and false in OnJoinedRoom; read through IsLeftRoom.
    /// </summary>
    private bool isLeftRoom = false;
    private bool isJoiningRoomWithCode = false;
    /// <summary>
    /// Handles of running coroutines, kept so each entry point can stop an earlier run of the same
    /// coroutine before starting another.
    /// </summary>
    private Coroutine mILeaveRoom;
    private Coroutine mIConnect;
    private Coroutine mIJoinRandomRoom;
    private Coroutine mICreateRoomWithCode;
    private Coroutine mIJoinRoomWithCode;

    #region MonoPhoton Callbacks
    public void JoinRandomRoom(PvPGameConfig config)
    {
        isJoiningRoom = true;                        

        // Removing before adding keeps a single subscription even when a join is requested
        // repeatedly; removing a handler that is not subscribed has no effect.
        PhotonNetwork.OnEventCall -= OnEventCall;
        // subscribe to receive photon event
        PhotonNetwork.OnEventCall += OnEventCall;

        // Stops an earlier join that is still waiting for a connection, so two coroutines do not
        // both issue a join.
        CheckStopCorountine(ref mIJoinRandomRoom);
        mIJoinRandomRoom = StartCoroutine(IJoinRandomRoom(config));
    }

    public void CreateRoomWithCode(PvPGameConfig config)
    {
        isJoiningRoom = true;

        PhotonNetwork.OnEventCall -= OnEventCall;
        // subscribe to receive photon event
        PhotonNetwork.OnEventCall += OnEventCall;


        CheckStopCorountine(ref mICreateRoomWithCode);
        mICreateRoomWithCode = StartCoroutine(ICreateRoomWithCode(config));
    }

    public void JoinRoomWithCode(PvPGameConfig config)
    {
        isJoiningRoom = true;

        PhotonNetwork.OnEventCall -= OnEventCall;
        // subscribe to receive photon event
        PhotonNetwork.OnEventCall += OnEventCall;

        CheckStopCorountine(ref mIJoinRoomWithCode);
        mIJoinRoomWithCode = StartCoroutine(IJoinRoomWithCode(config));
    }

    public void Connect()
    {
        var gameVersion = PvPConst.version;
        // send game version to check compatible between 2 clients
        PhotonNetwork.ConnectUsingSettings(gameVersion);
    }

    public void LeaveRoom(Action leaveRoomCallback = null)
    {
        // When offline, the callback runs at once and no leave is attempted; otherwise the
        // callback is stored for ILeaveRoom or OnLeftRoom.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (leaveRoomCallback != null)
                leaveRoomCallback();
        }
        else
        {
            this.leaveRoomCallback = leaveRoomCallback;
            CheckStopCorountine(ref mILeaveRoom);
            mILeaveRoom = StartCoroutine(ILeaveRoom());
        }
    }

    IEnumerator ILeaveRoom()
    {
        // Polls once per frame until a join callback or a connection failure clears isJoiningRoom.
        while (isJoiningRoom)
        {
            yield return new WaitForEndOfFrame();
        }

        // LeaveRoom(true) returns false when the request is not sent; this path then runs the
        // callback itself instead of waiting for OnLeftRoom.
        if (!PhotonNetwork.LeaveRoom(true))
        {
            if (leaveRoomCallback != null)
                leaveRoomCallback();
            yield break;
        }

        // If the request was accepted but the client is not connected, the callback also runs
        // here; while connected, it runs from OnLeftRoom.
        if (!PhotonNetwork.connected)
        {
            if (leaveRoomCallback != null)
                leaveRoomCallback();
            yield return null;
        }
    }

    public void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public void KickPlayer(PhotonPlayer player)
    {
        PhotonNetwork.CloseConnection(player);
    }

    /// <summary>
    /// Closes the current room to new joins and overwrites its lobby filter value (key "a" plus
    /// maxPlayer) with privateKey, so random joins that expect a roomFilters value stop matching it
    /// unless privateKey equals one. Does nothing outside a room.
    /// </summary>
    public void UnpublishRoom(int privateKey, int maxPlayer)
    {
        var room = PhotonNetwork.room;

        if (room != null)
        {
            var props = room.CustomProperties;

            room.IsOpen = false;

            TrySetValue(ref props, MakeRoomFilterKeyByMaxPlayer(maxPlayer), privateKey);

            room.SetCustomProperties(props);
        }
    }
    #endregion

    #region Others
    /// <summary>
    /// Check if the user has left the game room
    /// </summary>
    /// <value><c>true</c> if this instance is left room; otherwise, <c>false</c>.</value>
    public bool IsLeftRoom { get { return isLeftRoom; } }

    /// <summary>
    /// Subscribed by the join entry points and removed in OnLeftRoom and OnDisconnectedFromPhoton.
    /// It acts only on LevelData events, and only on non-master clients: it parses the level
    /// content, raises AllPlayerJoinedRoomDone and starts loading with 3f.
    /// </summary>
    public void OnEventCall(byte eventCode, object content, int senderId)
    {
        PvPSyncDataCode code = (PvPSyncDataCode)eventCode;
        if (code != PvPSyncDataCode.LevelData)
            return;

        if (PhotonNetwork.isMasterClient)
            return;

        PvPGameFlowHandler gameHandler = PvPGameFlowHandler.Instance;
        gameHandler.OnParseJsonLevelData(content);
        gameHandler.DispatchGameFlowEvent(PvPGameFlowEvent.AllPlayerJoinedRoomDone);
        gameHandler.StartLoadingGame(3f);
    }
    #endregion

    #region Photon Event Handler Callbacks
    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        BPDebug.LogMessage("OnPhotonPlayerConnected");

        // Only the master client asks the game flow whether to start the game.
        if (PhotonNetwork.isMasterClient)
        {
            PvPGameFlowHandler gameHandler = PvPGameFlowHandler.Instance;
            gameHandler.CheckStartGame();
        }
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        BPDebug.LogMessage("OnMasterClientSwitched");

        // Acts only when this client has just become master and the game flow's
        // ForceChangeMasterClient flag is set.
        if (PhotonNetwork.isMasterClient && PvPGameFlowHandler.Instance.ForceChangeMasterClient)
        {
            PvPGameFlowHandler.Instance.KickAllPlayer();
        }
    }

    public override void OnPhotonMaxCccuReached()
    {
        BPDebug.LogMessage("OnPhotonMaxCccuReached");
        FirebaseAnalytics.LogEvent("PhotonMaxCCUReach");
    }

    /// <summary>
    /// Handles a failed random join by moving to the next config.roomFilters entry and retrying;
    /// after the last entry it creates a room. Example: with three filters starting at index 0, the
    /// first two failures retry with index 1 and then 2, and the third failure creates a room.
    /// </summary>
    public virtual void OnPhotonRandomJoinFailed()
    {
        BPDebug.LogMessage("OnPhotonRandomJoinFailed");

        var config = PvPGameFlowHandler.Instance.Config;

        if (config.roomFilterIndex < config.roomFilters.Length - 1)
        {
            // The index is written back into the game flow's shared config object, so later reads
            // of config.roomFilterIndex see the advanced value.
            ++config.roomFilterIndex;

            PhotonNetwork.JoinRandomRoom(CreateRoomProps(config, config.roomFilterIndex), (byte)config.maxPlayer);
        }
        else
        {
            BPDebug.LogMessage("Creating romm.....................................");
            var roomProps = new RoomOptions();
            // Listing the filter key for the lobby lets other clients' filtered random joins match
            // this room. The room advertises roomFilters[0], not the last filter tried, and the
            // match event records roomFilters[0] together with the final index.
            roomProps.CustomRoomPropertiesForLobby = new string[] { MakeRoomFilterKeyByMaxPlayer(config.maxPlayer) };
            roomProps.PublishUserId = true;
            roomProps.MaxPlayers = (byte)config.maxPlayer;
            roomProps.CustomRoomProperties = CreateRoomProps(config, 0);
            PhotonNetwork.CreateRoom(null, roomProps, TypedLobby.Default);
            AnalysticManager.Instance.PVPRoomMatchEvent(config.maxPlayer == 2 ? "PVPMatchTwoPlayer" : "PVPMatchFourPlayer", config.roomFilters[0], config.roomFilterIndex);
        }
    }

    public override void OnDisconnectedFromPhoton()
    {
        AnalysticManager.Instance.TrackingEventMyPvPDissconected(PhotonNetwork.player.userId);
        Debug.LogError("OnDisconnectedFromPhoton");
        PvPGameFlowHandler.Instance.OnDisconnectFromPhoton();
        PhotonNetwork.OnEventCall -= OnEventCall;
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        Debug.LogError("OnConnectionFail " + cause.ToString());
        AnalysticManager.Instance.TrackingEventPvPConnectionFaid(cause.ToString());
    }

    public override void OnConnectedToPhoton()
    {
        Debug.LogError("OnConnectedToPhoton");
    }

    /// <summary>
    /// Completes a leave: it records the leave, stops handling level-data events, notifies the game
    /// flow, then runs the callback stored by LeaveRoom.
    /// </summary>
    public override void OnLeftRoom()
    {
        BPDebug.LogMessage("OnLeftRoom");

        isLeftRoom = true;

        PhotonNetwork.OnEventCall -= OnEventCall;

        PvPGameFlowHandler.Instance.OnLeftRoom();

        if (leaveRoomCallback != null)
            leaveRoomCallback();
    }

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.isMasterClient)
        {
            BPDebug.LogMessage("MasterClient");
        }

        isLeftRoom = false;
        // Clearing the flag releases any ILeaveRoom that is waiting on this join.
        isJoiningRoom = false;

        BPDebug.LogMessage("OnJoinedRoom");

        // Move the flow logic to GameFlow
        isJoiningRoomWithCode = true;

        PvPGameFlowHandler.Instance.PublishLocalPlayerData(false);
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        BPDebug.LogMessage("OnPhotonCreateRoomFailed");

        isJoiningRoom = false;
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        PvPGameFlowHandler.Instance.JoinRoomFaild();

        isJoiningRoom = false;
        isJoiningRoomWithCode = false;
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        BPDebug.LogMessage("OnFailedToConnectToPhoton" + cause.ToString());

        // The join coroutines poll for a ready connection; stopping them ends those loops, and
        // clearing the flag lets a pending ILeaveRoom continue.
        CheckStopCorountine(ref mIJoinRandomRoom);
        CheckStopCorountine(ref mICreateRoomWithCode);
        CheckStopCorountine(ref mIJoinRoomWithCode);
        isJoiningRoom = false;
    }

    public override void OnCreatedRoom()
    {
        BPDebug.LogMessage("OnCreatedRoom");
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Singleton<AnalysticManager>.Instance.TrackingEventOpponentPvPDissconected();
        PvPGameFlowHandler.Instance.OnOpponentDisconnected(otherPlayer);
    }

    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        // Index 0 holds the changed player and index 1 the updated properties; the sync event code
        // travels inside those properties under "c".
        var player = playerAndUpdatedProps[0] as PhotonPlayer;
        var props = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;

        PvPSyncDataCode eventCode = ParseEventCode(props);
        PvPPlayerEventHandler.Instance.OnReceivedSyncData(player, eventCode, props);
    }
    #endregion

    #region Coroutines
    IEnumerator IJoinRoomWithCode(PvPGameConfig config)
    {
        if (!PhotonNetwork.connectedAndReady)
        {
            Connect();
        }

        while (!PhotonNetwork.connectedAndReady)
        {
            yield return new WaitForEndOfFrame();
        }

        BPDebug.LogMessage("Joining Room with code ...");
        // The room code is used as the room name, which matches ICreateRoomWithCode creating its
        // room under config.password.
        PhotonNetwork.JoinRoom(config.password);
    }

    /// <summary>
    /// Returns defaulValue both when the key is missing and when it maps to null.
    /// </summary>
    object TryGetValue(ref ExitGames.Client.Photon.Hashtable hashtable, string key, object defaulValue)
    {
        object value = null;
        hashtable.TryGetValue(key, out value);

        if (value != null)
            return value;

        return defaulValue;
    }

    void PublishRoom(PvPGameConfig config)
    {
        var room = PhotonNetwork.room;

        if (room != null)
        {
            // Republishes the filter value at the current roomFilterIndex. Because it uses the
            // same key, it also replaces a privateKey written by UnpublishRoom.
            var props = CreateRoomProps(config, config.roomFilterIndex);
            
            room.SetCustomProperties(props);
        }
    }

    /// <summary>
    /// A missing "c" gives code 0. The stored value must be a boxed byte, as SendSyncData writes
    /// it, because unboxing any other numeric type throws InvalidCastException.
    /// </summary>
    PvPSyncDataCode ParseEventCode(ExitGames.Client.Photon.Hashtable props)
    {
        byte code = 0;
        if (props.ContainsKey("c"))
            code = (byte)props["c"];

        return (PvPSyncDataCode)code;
    }

    IEnumerator IJoinRandomRoom(PvPGameConfig config)
    {
        if (!PhotonNetwork.connectedAndReady)
        {
            Connect();
        }

        while (!PhotonNetwork.connectedAndReady)
        {
            yield return new WaitForEndOfFrame();
        }

        BPDebug.LogMessage("Joining Random Room ...");
        // Asks for a room whose filter property equals roomFilters[roomFilterIndex] and whose
        // maximum player count is config.maxPlayer.
        PhotonNetwork.JoinRandomRoom(CreateRoomProps(config, config.roomFilterIndex), (byte)config.maxPlayer);
    }

    IEnumerator ICreateRoomWithCode(PvPGameConfig config)
    {
        if (!PhotonNetwork.connectedAndReady)
        {
            Connect();
        }

        while (!PhotonNetwork.connectedAndReady)
        {
            yield return new WaitForEndOfFrame();
        }

        BPDebug.LogMessage("Creating Room with code ...");
        RoomOptions ro = new RoomOptions();
        
        ro.MaxPlayers = (byte)config.maxPlayer;

        // The code-created room gets no filter properties, so random joins that expect a filter
        // value do not match it.
        PhotonNetwork.CreateRoom(config.password, ro, TypedLobby.Default);
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Takes the field by ref, so the stored handle is set to null as well as stopped.
    /// </summary>
    void CheckStopCorountine(ref Coroutine coroutine)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    string MakeRoomFilterKeyByMaxPlayer(int maxPlayer)
    {
        // Builds the filter key shared by room creation, random joins and UnpublishRoom; for
        // example, maxPlayer 4 gives "a4", so 2-player and 4-player rooms filter independently.
        return string.Format("{0}{1}", "a", maxPlayer);
    }

    /// <summary>
    /// Returns a one-entry table that maps the filter key to roomFilters[roomFilterIndex]; an index
    /// outside roomFilters throws.
    /// </summary>
    ExitGames.Client.Photon.Hashtable CreateRoomProps(PvPGameConfig config, int roomFilterIndex)
    {
        var props = new ExitGames.Client.Photon.Hashtable();
        BPDebug.LogMessage("roomFilterIndex = " + roomFilterIndex);
        BPDebug.LogMessage("config.roomFilters[roomFilterIndex] = " + config.roomFilters[roomFilterIndex]);
        TrySetValue(ref props, MakeRoomFilterKeyByMaxPlayer(config.maxPlayer), config.roomFilters[roomFilterIndex]);
        return props;
    }

    void TrySetValue(ref ExitGames.Client.Photon.Hashtable hashtable, string key, object value)
    {
        if (hashtable.ContainsKey(key))
            hashtable[key] = value;
        else
            hashtable.Add(key, value);
    }
    #endregion
}
