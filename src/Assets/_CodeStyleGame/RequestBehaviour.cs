/*
 * Generic Unity component that sends a typed request to the game server and returns a typed reply.
 * PostRequest chooses the live or test endpoint and starts the IPostRequest coroutine. That
 * coroutine MessagePack-serializes the request, posts it, and deserializes the body into Res.
 * Subclasses override Process to receive the reply, which is null when the body is empty, and
 * OnError to handle network or HTTP failures. The loading flag is cleared before either callback
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using GameDevWare.Serialization;
using BraroTo.Message;
using BraroTo.Message.Impl;
using BraroTo.Data;
using System.IO;
/// <summary>
/// Req and Res are fixed per subclass, so one component handles one request/response pair.
/// </summary>
public class RequestBehaviour<Req, Res> : MonoBehaviour
    where Req : BaseRequest
    where Res : BaseResponse
{
    bool loading = false;
    /// <summary>
    /// The default handler only logs; override it to react to failed sends.
    /// </summary>
    public virtual void OnError(string error)
    {
        Debug.LogError("OnError " + error);
    }
    public virtual void Process(Res data) { }

    public void PostRequest(Req request, int timeout = 10)
    {
        // Returns without sending anything while loading is true.
        if (loading) return;
        string url = "https://api.example/api1/as/pack";
        // The test endpoint is used only when the ServerTest key exists and holds 1.
        if (PlayerPrefs.HasKey("ServerTest") && PlayerPrefs.GetInt("ServerTest", 1) == 1)
        {
            url = "https://test-server.example/api1/as/pack";
        }
        StartCoroutine(IPostRequest(url, request,timeout));
    }

    /// <summary>
    /// This is an iterator, so the caller must run it with StartCoroutine for the request to be
    /// sent.
    /// </summary>
    public IEnumerator GetRequest(string url)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();
            if (www.isNetworkError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                var data = www.downloadHandler.data;
            }
        }
    }

    IEnumerator IPostRequest(string url, Req request, int timeout)
    {
        using (UnityWebRequest uwr = new UnityWebRequest(url, "POST"))
        {
            // UnityWebRequest.timeout is in seconds, so the default sends with a 10 second limit.
            uwr.timeout = timeout;
           
            MemoryStream stream = new MemoryStream();

            // Serialize a message to MemoryStream
            MsgPack.Serialize(request, stream, SerializationOptions.SuppressTypeInformation);

            // ToArray copies the serialized bytes out of the stream, so the upload handler gets a
            // fixed buffer.
            byte[] messageBytes2 = stream.ToArray();
            uwr.uploadHandler = new UploadHandlerRaw(messageBytes2);
            uwr.downloadHandler = new DownloadHandlerBuffer();
            uwr.SetRequestHeader("Content-Type", "application/json");
            yield return uwr.Send();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.LogError("Error While Sending: " + uwr.error);
                loading = false;
                this.OnError(uwr.error);
            }
            else
            {
                var data = uwr.downloadHandler.data;
                // An empty body is reported as Process(null), so every override must accept null.
                if (data.Length == 0)
                {
                    loading = false;
                    this.Process(null);
                    yield break;
                }
                Debug.Log(data.Length);
                MemoryStream streamRes = new MemoryStream(data);
                // A deserialization exception is not caught here, so the coroutine stops and
                // neither callback runs.
                Res retrievedMessage = MsgPack.Deserialize<Res>(streamRes);
                BPDebug.LogMessage("Request sucess: " + retrievedMessage.status, false);
                loading = false;
                this.Process(retrievedMessage);
            }
        }
    }

}
