/*
 * Defines the clan wire types and the component that sends them. Every request derives from
 * ClanBaseRequest, whose type tags the operation, and every response derives from
 * ClanBaseResponse, which carries a status code. The record classes describe clans, members, join
 * requests and reward history. ClanRequestBehaviour<Req, Res> posts a request as MessagePack in a
 * coroutine. It hands the decoded reply to Process, or the error text to OnError; subclasses
 * override both.
 */
using System;
using System.Collections;
using System.IO;
using GameDevWare.Serialization;
using UnityEngine;
using UnityEngine.Networking;

namespace Clan
{
	public class ClanBaseRequest
	{
		public ClanRequestType type { get; set; }

		/// <summary>
		/// Each subclass passes its own fixed ClanRequestType here, so the tag is set once at
		/// construction and is serialized with the other properties.
		/// </summary>
		public ClanBaseRequest(ClanRequestType type)
		{
			this.type = type;
		}
	}

	public class ClanBaseResponse
	{
		public int status { get; set; }
	}

	public class ChannelMsg
	{
		public string Sender { get; set; }

		public string Message { get; set; }

		public int MsgId { get; set; }
	}

	public class ClanInfo
	{
		public int clanId { get; set; }

		public string name { get; set; }

		public long createdTime { get; set; }

		public int avatar { get; set; }

		public string description { get; set; }

		public int reqLevel { get; set; }

		public int joinFee { get; set; }

		public int clanPoint { get; set; }

		public int clanGold { get; set; }

		public int memberCount { get; set; }

		public int maxSize { get; set; }

		public int flag { get; set; }

		public int avatarVip { get; set; }

		public int avatarBorder { get; set; }
	}

	public class ClanRewardHistory
	{
		public int clanId { get; set; }

		public string name { get; set; }

		public int point { get; set; }

		public int rank { get; set; }

		public int gold { get; set; }

		public int prize { get; set; }

		public int totalGold { get; set; }

		public long time { get; set; }
	}

	public class JoinClanReq
	{
		public string reqId { get; set; }

		public string userId { get; set; }

		public string name { get; set; }

		public int cp { get; set; }

		public int clanId { get; set; }

		public string clanName { get; set; }

		public int clanAvatar { get; set; }

		public int clanFlag { get; set; }

		public int clanAvatarVip { get; set; }

		public int clanAvatarBorder { get; set; }

		public long time { get; set; }

		public int fee { get; set; }

		public JoinClanReqStatus status { get; set; }
	}

	public class MemberInfo
	{
		public int memberId { get; set; }

		public string userId { get; set; }

		public string name { get; set; }

		public int clanId { get; set; }

		public MemberType memberType { get; set; }

		public long joinTime { get; set; }

		public long leftTime { get; set; }

		public int point { get; set; }

		public int gold { get; set; }
	}

	public class MemberRewardHistory
	{
		public int memberId { get; set; }

		public string userId { get; set; }

		public string name { get; set; }

		public int clanId { get; set; }

		public string clanName { get; set; }

		public int point { get; set; }

		public int rank { get; set; }

		public float rate { get; set; }

		public int prize { get; set; }

		public long time { get; set; }
	}

	/// <summary>
	/// Subclass once per request/response pair and override Process and OnError. Process can
	/// receive null when the reply body is empty.
	/// </summary>
	public class ClanRequestBehaviour<Req, Res> : MonoBehaviour where Req : ClanBaseRequest where Res : ClanBaseResponse
	{
		public virtual void OnError(string error)
		{
			Debug.LogError("OnError " + error);
		}

		public virtual void Process(Res data)
		{
		}

		/// <summary>
		/// The test URL is used only when the ServerTest key exists and equals 1; otherwise the
		/// production URL is used. The timeout is in seconds and defaults to 10.
		/// </summary>
		public void PostRequest(Req request, int timeout = 10)
		{
			string url = "http://game-api.example/api1/mihawk/pack";
			if (PlayerPrefs.HasKey("ServerTest") && PlayerPrefs.GetInt("ServerTest", 1) == 1)
			{
				url = "http://test-api.example/api1/mihawk/pack";
			}
			Debug.Log("URL : " + url);
			// The coroutine runs on this component, so it stops if the GameObject is deactivated
			// or destroyed before the reply arrives.
			StartCoroutine(IPostRequest(url, request, timeout));
		}

		private IEnumerator IPostRequest(string url, Req request, int timeout)
		{
            // The using block disposes the request when the coroutine ends, whether it returns
            // normally or through yield break.
            using (UnityWebRequest uwr = new UnityWebRequest(url, "POST"))
            {
                uwr.timeout = timeout;
                MemoryStream stream = new MemoryStream();
                // SuppressTypeInformation leaves type names out of the packed bytes, so only the
                // property values are sent.
                MsgPack.Serialize(request, stream, SerializationOptions.SuppressTypeInformation);
                byte[] data = stream.ToArray();
                uwr.uploadHandler = new UploadHandlerRaw(data);
                uwr.downloadHandler = new DownloadHandlerBuffer();
                uwr.SetRequestHeader("Content-Type", "application/json");
                yield return uwr.SendWebRequest();
                // On a network or HTTP failure the error is logged and passed to OnError, and
                // Process is not called.
                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    Debug.LogError("Error While Sending: " + uwr.error);
                    OnError(uwr.error);
                    yield break;
                }
                byte[] dataR = uwr.downloadHandler.data;
                // An empty body skips decoding and calls Process(null), so overrides must handle
                // null.
                if (dataR.Length != 0)
                {
                    MemoryStream streamResult = new MemoryStream(dataR);
                    Res res = MsgPack.Deserialize<Res>(streamResult);
                    Process(res);
                }
                else
                {
                    Process(null);
                }
            }
        }
	}
}
