// Stand-in for PUN classic's Room and PhotonPlayer: a room in the in-process cloud, its players and the custom
// properties they keep. Setting properties fires the changed callbacks for the local player a frame later.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly string[] lobbyProps;
    internal PhotonPlayer master;
    internal int lastId;

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        MaxPlayers = options.MaxPlayers;
        lobbyProps = options.CustomRoomPropertiesForLobby ?? new string[0];
        Props.Merge(CustomProperties, Hashtable.Copy(options.CustomRoomProperties));
    }

    public string Name { get; }
    public byte MaxPlayers { get; set; }
    public bool IsOpen { get; set; } = true;
    public int PlayerCount => players.Count;
    public Hashtable CustomProperties { get; } = new Hashtable();
    internal bool Full => MaxPlayers > 0 && players.Count >= MaxPlayers;

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        Hashtable changed = Props.Set(CustomProperties, propertiesToSet, expectedValues);
        if (changed != null && this == PhotonNetwork.room)
            PhotonNetwork.Later(() => { if (this == PhotonNetwork.room) PhotonNetwork.Send("OnPhotonCustomRoomPropertiesChanged", changed); });
    }
}

public class PhotonPlayer
{
    internal Room room;
    public int ID { get; internal set; } = -1;
    public string UserId { get; internal set; }
    public string userId => UserId;
    public bool IsMasterClient => room != null && room.master == this;
    public Hashtable CustomProperties { get; } = new Hashtable();

    // Any client may set any player's properties; the stand-in acts for remote players this way too.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        Hashtable changed = Props.Set(CustomProperties, propertiesToSet, expectedValues);
        Room r = room;
        if (changed != null && r != null && r == PhotonNetwork.room)
            PhotonNetwork.Later(() => { if (room == r && r == PhotonNetwork.room) PhotonNetwork.Send("OnPhotonPlayerPropertiesChanged", new object[] { this, changed }); });
    }
}

static class Props
{
    // Sets the values unless an expected value differs; a null value removes its key. Returns what was sent, or null.
    internal static Hashtable Set(Hashtable props, Hashtable toSet, Hashtable expected)
    {
        if (toSet == null || expected != null && expected.Any(kv => !Equals(props[kv.Key], kv.Value))) return null;
        Hashtable changed = Hashtable.Copy(toSet);
        Merge(props, changed);
        return changed;
    }

    internal static void Merge(Hashtable props, Hashtable changes)
    {
        if (changes == null) return;
        foreach (KeyValuePair<object, object> kv in changes)
            if (kv.Value == null) props.Remove(kv.Key); else props[kv.Key] = Hashtable.Copy(kv.Value);
    }
}
