// Stand-in for PUN classic's PhotonNetwork and the Photon cloud behind it. The cloud is a game server and is not
// rebuilt: rooms live in this process. A call is answered a frame later, as the network would answer: the callbacks
// go out from the engine loop by name to every live MonoBehaviour, as PUN sends them. Remote players come from PhotonStandIn.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);
    public static EventCallback OnEventCall;
    public static readonly ServerSettings PhotonServerSettings = new ServerSettings();
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer();

    enum State { Disconnected, Connecting, OnMaster, Joining, Joined, Leaving }
    static State state;
    static readonly List<Room> rooms = new List<Room>();
    static List<Action> queue = new List<Action>();

    static PhotonNetwork() { EngineLoop.BeforeUpdate += Pump; EngineLoop.Resetting += PhotonStandIn.Reset; }

    public static bool connected => state >= State.OnMaster;
    public static bool connectedAndReady => state == State.OnMaster || state == State.Joined;
    public static Room room => player.room;
    public static bool isMasterClient => room != null && room.master == player;
    public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.players.ToArray();
    public static PhotonPlayer[] otherPlayers => room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray();

    /// <summary>
    /// The gameVersion argument is ignored, so clients with different versions share the same
    /// rooms; in PUN the version keeps them apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != State.Disconnected) return false;
        state = State.Connecting;
        Later(() =>
        {
            if (state != State.Connecting) return;
            if (Application.internetReachability == NetworkReachability.NotReachable) { Drop(DisconnectCause.ExceptionOnConnect); return; }
            if (string.IsNullOrEmpty(player.UserId)) player.UserId = Guid.NewGuid().ToString();
            state = State.OnMaster;
            Send("OnConnectedToPhoton");
            Send("OnConnectedToMaster");
            Send("OnJoinedLobby");
        });
        return true;
    }

    public static void Disconnect() { if (state != State.Disconnected) Later(() => Drop(null)); }

    /// <summary>
    /// The typedLobby argument is ignored, and every room goes into the one in-process list that
    /// JoinRoom and JoinRandomRoom search.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (state != State.OnMaster) return false;
        state = State.Joining;
        Later(() =>
        {
            if (state != State.Joining) return;
            Room r = OpenRoom(roomName, roomOptions);
            if (r == null) { Failed("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist."); return; }
            Enter(r, player);
            state = State.Joined;
            Send("OnCreatedRoom");
            Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (state != State.OnMaster) return false;
        state = State.Joining;
        Later(() =>
        {
            if (state != State.Joining) return;
            Room r = rooms.FirstOrDefault(x => x.Name == roomName);
            if (r == null) Failed("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
            else if (!r.IsOpen) Failed("OnPhotonJoinRoomFailed", 32764, "Game closed");
            else if (r.Full) Failed("OnPhotonJoinRoomFailed", 32765, "Game full");
            else Joined(r);
        });
        return true;
    }

    // Matches the oldest open room with a free place whose lobby-listed properties hold the expected values.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (state != State.OnMaster) return false;
        state = State.Joining;
        Hashtable expected = Hashtable.Copy(expectedCustomRoomProperties) ?? new Hashtable();
        Later(() =>
        {
            if (state != State.Joining) return;
            Room r = rooms.FirstOrDefault(x => x.IsOpen && !x.Full && (expectedMaxPlayers == 0 || x.MaxPlayers == expectedMaxPlayers)
                && expected.All(kv => x.lobbyProps.Contains(kv.Key as string) && Equals(x.CustomProperties[kv.Key], kv.Value)));
            if (r == null) Failed("OnPhotonRandomJoinFailed", 32760, "No match found");
            else Joined(r);
        });
        return true;
    }

    /// <summary>
    /// The becomeInactive argument is ignored: the player always leaves for good, whereas PUN can
    /// keep an inactive player in the room for a later rejoin when the room has a player time to
    /// live.
    /// </summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (state != State.Joined) return false;
        state = State.Leaving;
        Later(() =>
        {
            if (state != State.Leaving) return;
            Leave(player);
            state = State.OnMaster;
            Send("OnLeftRoom");
            Send("OnConnectedToMaster");
            Send("OnJoinedLobby");
        });
        return true;
    }

    // The master client removes a player from the room.
    public static bool CloseConnection(PhotonPlayer kickPlayer)
    {
        if (!isMasterClient || kickPlayer == null || kickPlayer == player || kickPlayer.room != room) return false;
        Later(() => Leave(kickPlayer));
        return true;
    }

    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        Room r = room;
        if (r == null || masterClientPlayer == null || masterClientPlayer.room != r) return false;
        Later(() =>
        {
            if (masterClientPlayer.room != r || r.master == masterClientPlayer) return;
            r.master = masterClientPlayer;
            if (r == room) Send("OnMasterClientSwitched", masterClientPlayer);
        });
        return true;
    }

    // ---- the cloud
    static void Pump()
    {
        if (queue.Count == 0) return;
        List<Action> now = queue;
        queue = new List<Action>();
        foreach (Action a in now) Guard(a);
    }

    internal static void Later(Action a) => queue.Add(a);

    static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e) { EngineLoop.Exceptions.Add(e); Debug.LogException(e); }
    }

    // PUN's callbacks: a message to every live MonoBehaviour that has a method of that name.
    internal static void Send(string method, object arg = null)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Select(b => b.gameObject).Distinct().ToArray())
            if (go) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }

    static void Failed(string callback, short code, string message)
    {
        state = State.OnMaster;
        Send(callback, new object[] { code, message });
    }

    static void Joined(Room r)
    {
        Enter(r, player);
        state = State.Joined;
        Send("OnJoinedRoom");
    }

    internal static Room OpenRoom(string name, RoomOptions options)
    {
        if (name != null && rooms.Any(x => x.Name == name)) return null;
        var r = new Room(name ?? Guid.NewGuid().ToString(), options ?? new RoomOptions());
        rooms.Add(r);
        return r;
    }

    internal static void Enter(Room r, PhotonPlayer p)
    {
        p.ID = ++r.lastId;
        p.room = r;
        r.players.Add(p);
        if (r.master == null) r.master = p;
    }

    // A player leaves its room; the local player sees it if it is still there. The first left becomes master.
    internal static void Leave(PhotonPlayer p)
    {
        Room r = p.room;
        if (r == null) return;
        r.players.Remove(p);
        p.room = null;
        bool seen = r == room;
        if (seen) Send("OnPhotonPlayerDisconnected", p);
        if (r.players.Count == 0) rooms.Remove(r);
        else if (r.master == p)
        {
            r.master = r.players[0];
            if (seen) Send("OnMasterClientSwitched", r.master);
        }
    }

    internal static void Drop(DisconnectCause? cause)
    {
        if (state == State.Disconnected) return;
        bool wasConnecting = state == State.Connecting, wasInRoom = room != null;
        Leave(player);
        state = State.Disconnected;
        if (cause == DisconnectCause.MaxCcuReached) Send("OnPhotonMaxCccuReached");
        if (cause.HasValue) Send(wasConnecting ? "OnFailedToConnectToPhoton" : "OnConnectionFail", cause.Value);
        if (wasInRoom) Send("OnLeftRoom");
        Send("OnDisconnectedFromPhoton");
    }

    // An event goes to the room's players of the receiver group; the local player's listeners get it a frame later.
    internal static bool Raise(PhotonPlayer sender, byte code, object content, RaiseEventOptions options)
    {
        Room r = sender.room;
        if (r == null || sender == player && state != State.Joined) return false;
        ReceiverGroup group = (options ?? RaiseEventOptions.Default).Receivers;
        object data = Hashtable.Copy(content);
        int from = sender.ID;
        foreach (PhotonPlayer to in r.players.ToArray())
        {
            if (group == ReceiverGroup.Others ? to == sender : group == ReceiverGroup.MasterClient && to != r.master) continue;
            Later(() =>
            {
                if (to.room != r) return;
                if (to == player) OnEventCall?.Invoke(code, data, from);
                else PhotonStandIn.OnRemoteEvent?.Invoke(to, code, data, from);
            });
        }
        return true;
    }

    internal static void Reset()
    {
        state = State.Disconnected;
        rooms.Clear();
        queue.Clear();
        player = new PhotonPlayer();
        OnEventCall = null;
    }
}

public class ServerSettings
{
    public string ChatAppID = "";
}

public class NetworkingPeer
{
    /// <summary>
    /// The sendReliable flag is ignored, because delivery inside the process is never lost or
    /// reordered.
    /// </summary>
    public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions) =>
        PhotonNetwork.Raise(PhotonNetwork.player, eventCode, customEventContent, raiseEventOptions);
}

public enum ReceiverGroup : byte { Others = 0, All = 1, MasterClient = 2 }

public class RaiseEventOptions
{
    public static readonly RaiseEventOptions Default = new RaiseEventOptions();
    public ReceiverGroup Receivers;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool PublishUserId;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

/// <summary>
/// Only these four causes exist here, while PUN's DisconnectCause has more values.
/// </summary>
public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByClientTimeout, MaxCcuReached }
