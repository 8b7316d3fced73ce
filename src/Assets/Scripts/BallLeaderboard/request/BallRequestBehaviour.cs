/*
 * PostRequest starts a coroutine that packs the request with MsgPack, posts it and waits. A
 * network or HTTP error goes to OnError, an empty body to Process(null), and any other body is
 * unpacked into Res and given to Process. Subclasses override these two methods to handle the
 * answer.
 */
using System.Collections;
using System.IO;
using GameDevWare.Serialization;
using UnityEngine;
using UnityEngine.Networking;

namespace BallClient
{
    // Posts a MsgPack request to the ball leaderboard server and reads its MsgPack answer, as RequestBehaviour does.
    public class BallRequestBehaviour<Req, Res> : MonoBehaviour
        where Req : BallRequest
        where Res : BallResponse
    {
        public virtual void OnError(string error)
        {
            Debug.LogError("OnError " + error);
        }

        public virtual void Process(Res data) { }

        /// <summary>
        /// The timeout is in seconds and goes to UnityWebRequest.timeout. Each call starts its own
        /// coroutine, so several requests can run at once on one component.
        /// </summary>
        public void PostRequest(Req request, int timeout = 10)
        {
            StartCoroutine(IPostRequest("https://api.example/api1/ball/pack", request, timeout));
        }

        IEnumerator IPostRequest(string url, Req request, int timeout)
        {
            using (UnityWebRequest uwr = new UnityWebRequest(url, "POST"))
            {
                uwr.timeout = timeout;
                MemoryStream stream = new MemoryStream();
                MsgPack.Serialize(request, stream, SerializationOptions.SuppressTypeInformation);
                uwr.uploadHandler = new UploadHandlerRaw(stream.ToArray());
                uwr.downloadHandler = new DownloadHandlerBuffer();
                uwr.SetRequestHeader("Content-Type", "application/json");
                yield return uwr.Send();

                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    OnError(uwr.error);
                }
                else if (uwr.downloadHandler.data.Length == 0)
                {
                    // Process gets null here, so an override must check data for null before
                    // reading it.
                    Process(null);
                }
                else
                {
                    Process(MsgPack.Deserialize<Res>(new MemoryStream(uwr.downloadHandler.data)));
                }
            }
        }
    }
}
