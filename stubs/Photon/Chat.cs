// Stand-in for Photon Chat (ExitGames.Client.Photon.Chat): the chat clients of this process talk through one
// in-memory chat server. What a client sends takes effect on the server at once; each client's callbacks wait
// for its Service() call, as the real client's do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// Only four states exist here: Connect goes straight to ConnectingToFrontEnd and skips the
    /// name-server and authentication states that the real Photon Chat client passes through.
    /// </summary>
    public enum ChatState { Uninitialized, ConnectingToFrontEnd, ConnectedToFrontEnd, Disconnected }

    public class AuthenticationValues
    {
        public string UserId { get; set; }
        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    public class ChatClient
    {
        readonly IChatClientListener listener;
        readonly List<Action> pending = new List<Action>();
        internal readonly HashSet<string> channels = new HashSet<string>(), friends = new HashSet<string>();
        int status;
        // The status values the server knows (the game names them in its own ChatUserStatus).
        const int Offline = 0, Invisible = 1, Online = 2;

        public ChatClient(IChatClientListener listener) { this.listener = listener; }

        public string UserId { get; private set; }
        public ChatState State { get; private set; }
        bool On => State == ChatState.ConnectedToFrontEnd;
        // The status others see: invisible is offline.
        int Seen => status == Invisible ? Offline : status;

        /// <summary>
        /// The appId and appVersion arguments are ignored and no server is contacted, so a connect
        /// never fails for a wrong app id as it does with the real service.
        /// </summary>
        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State == ChatState.ConnectingToFrontEnd || On) return false;
            UserId = authValues?.UserId ?? Guid.NewGuid().ToString();
            State = ChatState.ConnectingToFrontEnd;
            Later(l => l.OnChatStateChange(ChatState.ConnectingToFrontEnd));
            Later(l =>
            {
                if (State != ChatState.ConnectingToFrontEnd) return;
                foreach (ChatClient old in ChatServer.clients.Where(c => c.UserId == UserId).ToArray()) old.Disconnect();
                ChatServer.clients.Add(this);
                State = ChatState.ConnectedToFrontEnd;
                SetStatus(Online);
                l.OnChatStateChange(State);
                l.OnConnected();
            });
            return true;
        }

        // Delivers the callbacks that have arrived; what a callback sends arrives at a later call.
        public void Service()
        {
            for (int n = pending.Count; n > 0 && pending.Count > 0; n--)
            {
                Action a = pending[0];
                pending.RemoveAt(0);
                a();
            }
        }

        public void Disconnect()
        {
            if (State == ChatState.Uninitialized || State == ChatState.Disconnected) return;
            if (On) SetStatus(Offline);
            ChatServer.clients.Remove(this);
            channels.Clear();
            State = ChatState.Disconnected;
            Later(l => { l.OnChatStateChange(ChatState.Disconnected); l.OnDisconnected(); });
        }

        public bool Subscribe(string[] channels, int messagesFromHistory)
        {
            if (!On || channels == null) return Fail("Subscribe");
            var history = channels.ToDictionary(c => c, c => ChatServer.History(c).ToArray());
            foreach (string c in channels) this.channels.Add(c);
            Later(l =>
            {
                // Every channel is reported as subscribed, so each result is true, whereas the
                // real server's results can hold false for a channel it refuses.
                l.OnSubscribed(channels, channels.Select(c => true).ToArray());
                foreach (var h in history)
                {
                    var last = h.Value.Skip(messagesFromHistory < 0 ? 0 : Math.Max(0, h.Value.Length - messagesFromHistory)).ToArray();
                    if (last.Length > 0) l.OnGetMessages(h.Key, last.Select(m => m.Key).ToArray(), last.Select(m => m.Value).ToArray());
                }
            });
            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!On || channels == null) return Fail("Unsubscribe");
            foreach (string c in channels) this.channels.Remove(c);
            Later(l => l.OnUnsubscribed(channels));
            return true;
        }

        // Reaches every subscriber of the channel, the sender too, and stays in the channel's history.
        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook)
        {
            // The forwardAsWebhook flag is ignored, so no webhook is ever called, unlike Photon
            // Chat, which forwards the message to the app's configured webhook when the flag is
            // true.
            if (!On || !channels.Contains(channelName)) return Fail("PublishMessage to " + channelName);
            string from = UserId;
            ChatServer.History(channelName).Add(new KeyValuePair<string, object>(from, message));
            foreach (ChatClient c in ChatServer.clients.Where(c => c.channels.Contains(channelName)).ToArray())
                c.Later(l => l.OnGetMessages(channelName, new[] { from }, new[] { message }));
            return true;
        }

        // Reaches the target user if connected, and the sender; the channel name is "<own id>:<other party>".
        public bool SendPrivateMessage(string target, object message)
        {
            if (!On || string.IsNullOrEmpty(target)) return Fail("SendPrivateMessage");
            string from = UserId;
            Later(l => l.OnPrivateMessage(from, message, from + ":" + target));
            foreach (ChatClient c in ChatServer.clients.Where(c => c.UserId == target && c != this).ToArray())
                c.Later(l => l.OnPrivateMessage(from, message, target + ":" + from));
            return true;
        }

        // Friends that are online answer with their status.
        public bool AddFriends(string[] friends)
        {
            if (!On || friends == null) return Fail("AddFriends");
            foreach (string f in friends)
            {
                if (!this.friends.Add(f)) continue;
                ChatClient c = ChatServer.clients.FirstOrDefault(x => x.UserId == f);
                int seen = c == null ? Offline : c.Seen;
                if (seen != Offline) Later(l => l.OnStatusUpdate(f, seen, false, null));
            }
            return true;
        }

        public bool RemoveFriends(string[] friends)
        {
            if (!On || friends == null) return Fail("RemoveFriends");
            foreach (string f in friends) this.friends.Remove(f);
            return true;
        }

        // Reaches every connected user who has this user as a friend.
        public bool SetOnlineStatus(int status)
        {
            if (!On) return Fail("SetOnlineStatus");
            SetStatus(status);
            return true;
        }

        void SetStatus(int value)
        {
            status = value;
            string me = UserId;
            int seen = Seen;
            foreach (ChatClient c in ChatServer.clients.Where(c => c != this && c.friends.Contains(me)).ToArray())
                c.Later(l => l.OnStatusUpdate(me, seen, false, null));
        }

        void Later(Action<IChatClientListener> callback) => pending.Add(() => callback(listener));

        bool Fail(string operation)
        {
            Later(l => l.DebugReturn(DebugLevel.ERROR, operation + " failed: " + (On ? "not subscribed" : "not connected")));
            return false;
        }
    }

    // The one chat server of the process: the connected clients and each channel's messages.
    static class ChatServer
    {
        internal static readonly List<ChatClient> clients = new List<ChatClient>();
        static readonly Dictionary<string, List<KeyValuePair<string, object>>> history = new Dictionary<string, List<KeyValuePair<string, object>>>();

        internal static List<KeyValuePair<string, object>> History(string channel)
        {
            if (!history.TryGetValue(channel, out var list)) history[channel] = list = new List<KeyValuePair<string, object>>();
            return list;
        }

        internal static void Reset() { clients.Clear(); history.Clear(); }
    }
}
