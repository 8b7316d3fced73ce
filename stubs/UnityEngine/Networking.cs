// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP with HttpClient. The setting GAME_SERVER
// (for example http://127.0.0.1:5080) points every request at this machine: its scheme, host and port
// replace the URL's, the path stays.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
        Task task;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => task != null && task.IsCompleted;
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        readonly System.Collections.Generic.Dictionary<string, string> responseHeaders = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public string GetResponseHeader(string name) => responseHeaders.TryGetValue(name, out string v) ? v : null;

        /// The URL this request really goes to, after the GAME_SERVER setting.
        public static string Route(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
            var target = new Uri(server);
            return new UriBuilder(u) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri.ToString();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.done = () => isDone;
            EngineLoop.inFlight++;
            task = Task.Run(async () =>
            {
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), Route(url));
                    if (uploadHandler?.data != null) msg.Content = new ByteArrayContent(uploadHandler.data);
                    foreach (var h in headers)
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    // A timeout of 0 or less waits at most 30 seconds here; in Unity, 0 means the
                    // request never times out.
                    using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
                    HttpResponseMessage res = await client.SendAsync(msg, cts.Token);
                    responseCode = (long)res.StatusCode;
                    foreach (var h in res.Headers) responseHeaders[h.Key] = string.Join(",", h.Value);
                    byte[] body = await res.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null) downloadHandler.data = body;
                    if (!res.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    // Every failure but a cancellation, which includes the timeout, reports the
                    // same host-resolution message whatever the real cause; Unity reports the
                    // actual error.
                    error = e is TaskCanceledException ? "Request timeout" : "Cannot resolve destination host";
                }
                finally { EngineLoop.inFlight--; }
            });
            return op;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    // A form's fields and files, kept as given (FB.API takes it as a POST's body).
    public class WWWForm
    {
        public readonly System.Collections.Generic.Dictionary<string, byte[]> fields = new System.Collections.Generic.Dictionary<string, byte[]>();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => fields[fieldName] = contents;
    }
}
