// The Photon stand-in's own entry (no part of PUN): lets a test or the host play the other side of a room, as a
// remote player in the in-process cloud, and reset the cloud and the chat server.
using System;
using ExitGames.Client.Photon;

public static class PhotonStandIn
{
    // An event reached a remote player: (receiver, eventCode, content, senderId).
    public static Action<PhotonPlayer, byte, object, int> OnRemoteEvent;

    // A remote player joins the local player's room; OnPhotonPlayerConnected fires a frame later.
    // Null when the local player is in no room, or it is full or closed.
    public static PhotonPlayer AddRemotePlayer(string userId = null, Hashtable customProperties = null)
    {
        Room r = PhotonNetwork.room;
        if (r == null || !r.IsOpen || r.Full) return null;
        PhotonPlayer p = Remote(userId, customProperties);
        PhotonNetwork.Enter(r, p);
        PhotonNetwork.Later(() => { if (p.room == r && r == PhotonNetwork.room) PhotonNetwork.Send("OnPhotonPlayerConnected", p); });
        return p;
    }

    // A remote player opens a room and waits in it as master, for the local player to join by name or at random.
    // Null when the name is taken.
    public static PhotonPlayer CreateRemoteRoom(string roomName, RoomOptions options, string userId = null, Hashtable customProperties = null)
    {
        Room r = PhotonNetwork.OpenRoom(roomName, options);
        if (r == null) return null;
        PhotonPlayer p = Remote(userId, customProperties);
        PhotonNetwork.Enter(r, p);
        return p;
    }

    public static void SetCustomProperties(PhotonPlayer remote, Hashtable properties) => remote.SetCustomProperties(properties);

    public static bool RaiseEvent(PhotonPlayer remote, byte eventCode, object content, RaiseEventOptions options) =>
        PhotonNetwork.Raise(remote, eventCode, content, options);

    // The remote player leaves its room: OnPhotonPlayerDisconnected (and OnMasterClientSwitched) a frame later.
    public static void Leave(PhotonPlayer remote) => PhotonNetwork.Later(() => PhotonNetwork.Leave(remote));

    // The connection drops a frame later: OnConnectionFail (OnFailedToConnectToPhoton while connecting),
    // OnLeftRoom when in a room, OnDisconnectedFromPhoton.
    public static void DropConnection(DisconnectCause cause) => PhotonNetwork.Later(() => PhotonNetwork.Drop(cause));

    // Forgets the connection, every room and player, and the chat server: a new start.
    public static void Reset()
    {
        PhotonNetwork.Reset();
        ExitGames.Client.Photon.Chat.ChatServer.Reset();
        OnRemoteEvent = null;
    }

    static PhotonPlayer Remote(string userId, Hashtable customProperties)
    {
        var p = new PhotonPlayer { UserId = userId ?? Guid.NewGuid().ToString() };
        Props.Merge(p.CustomProperties, Hashtable.Copy(customProperties));
        return p;
    }
}
