// Stand-in for the game's server: listens on 127.0.0.1, reads the MsgPack map that the game posts (its `type`
// names the request), and answers with a map whose keys are the response class's member names, computed from
// what it holds and what it was sent. It keeps everything in memory and does not reference the game.
// Each area of the game adds its request types in its own file, in a method named Register<Area>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServerStandIn
{
    public sealed partial class GameServer : IDisposable
    {
        static readonly MessagePackSerializerOptions wire = ContractlessStandardResolver.Options;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<Call, Dictionary<string, object>>> handlers = new Dictionary<string, Func<Call, Dictionary<string, object>>>();
        readonly List<Action> resets = new List<Action>();
        readonly object gate = new object();

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port;
        /// Every request handled, by type, for tests.
        public readonly List<string> Handled = new List<string>();

        GameServer(int port)
        {
            Port = port == 0 ? FreePort() : port;
            foreach (MethodInfo register in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                         .Where(m => m.Name.StartsWith("Register") && m.GetParameters().Length == 0))
                register.Invoke(this, null);
            listener.Prefixes.Add(Url + "/");
        }

        /// Starts the server on this port (0: a free one) and answers on a background thread.
        public static GameServer Start(int port = 0)
        {
            var server = new GameServer(port);
            server.listener.Start();
            new Thread(server.Serve) { IsBackground = true }.Start();
            return server;
        }

        public static int Main(string[] args)
        {
            using GameServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine("game server stand-in on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// Forgets everything it holds.
        public void Reset() { lock (gate) { foreach (Action r in resets) r(); Handled.Clear(); } }

        void On(string type, Func<Call, Dictionary<string, object>> handler) => handlers[type] = handler;
        void OnReset(Action reset) => resets.Add(reset);

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            try
            {
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                if (body.Length == 0)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                var map = MessagePackSerializer.Deserialize<Dictionary<object, object>>(body.ToArray(), wire);
                var call = new Call(context.Request.Url.AbsolutePath, map);
                Dictionary<string, object> answer;
                lock (gate)
                {
                    Handled.Add(call.Type);
                    answer = handlers.TryGetValue(call.Type, out var handle) ? handle(call) : null;
                }
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] bytes = MessagePackSerializer.Serialize(answer, wire);
                    context.Response.ContentType = "application/x-msgpack";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("game server stand-in: " + e.Message);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        public void Dispose() => listener.Close();

        static Dictionary<string, object> Reply(int status, params (string key, object value)[] values)
        {
            var map = new Dictionary<string, object> { ["status"] = status };
            foreach (var (key, value) in values) map[key] = value;
            return map;
        }
    }

    /// One request: its path, its type and its members.
    public sealed class Call
    {
        public readonly string Path;
        public readonly IDictionary<object, object> Map;
        public Call(string path, IDictionary<object, object> map) { Path = path; Map = map; }

        public string Type => Str("type");
        public object this[string key] => Map.TryGetValue(key, out object v) ? v : null;
        public string Str(string key) => this[key]?.ToString();
        public long Long(string key) => this[key] == null ? 0 : Convert.ToInt64(this[key]);
        public int Int(string key) => (int)Long(key);
        public bool Bool(string key) => this[key] is bool b && b;
        public Call Sub(string key) => this[key] is IDictionary<object, object> m ? new Call(Path, m) : null;
        public IEnumerable<object> List(string key) => this[key] as IEnumerable<object> ?? new object[0];
    }
}
