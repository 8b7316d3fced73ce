/*
 * Fills one chat row from a message. An emotion sprite replaces the text, background and content
 * scaling, while a text message shows its content in a scaled bubble. In both cases userInfo gets
 * the current local time, prefixed by the colored nickname when isOptMessage is true. The avatar
 * for msgInfo.fbId is requested through FBAvatarDownloader. AddChatMessage appends later content
 * as new lines in the same bubble.
 */
using System;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageItem : UIMessageBase
{
	public Image background;

	public Image emotion;

	public Text chatMessage;

	private bool isAvatarLoaded;

	private ContentScaler scaler;

	private void Awake()
	{
		scaler = GetComponent<ContentScaler>();
	}

	public void SetAdapter(ChatUserData user, bool isOptMessage, MessageData msgInfo, bool isPrivateChannel, Sprite emotionSprite = null)
	{
		this.isPrivateChannel = isPrivateChannel;
		info = user;
		info.fbId = msgInfo.fbId;
		if (emotionSprite != null)
		{
			isEmotionMsg = true;
			emotion.gameObject.SetActive(true);
			userInfo.gameObject.SetActive(false);
			emotion.sprite = emotionSprite;
			chatMessage.text = string.Empty;
			background.enabled = false;
			scaler.enabled = false;
			if (isOptMessage)
			{
				// In emotion rows userInfo is shown only when isOptMessage is true. The time comes
				// from DateTime.Now at binding rather than from the message, in 12-hour format
				// with AM/PM.
				userInfo.text = string.Format("<color=#FFFFFFFF>{0} {1}", user.Nickname, string.Format("{0:hh:mm:ss tt}</color>", DateTime.Now));
				userInfo.gameObject.SetActive(true);
			}
			else
			{
				userInfo.text = string.Format("{0:hh:mm:ss tt}", DateTime.Now);
				userInfo.gameObject.SetActive(false);
			}
		}
		else
		{
			isEmotionMsg = false;
			scaler.enabled = true;
			if (isOptMessage)
			{
				userInfo.text = string.Format("<color=#fb078b>{0}</color> {1}", user.Nickname, string.Format("{0:hh:mm:ss tt}", DateTime.Now));
			}
			else
			{
				userInfo.text = string.Format("{0:hh:mm:ss tt}", DateTime.Now);
			}
			emotion.gameObject.SetActive(false);
			userInfo.gameObject.SetActive(true);
			chatMessage.text = msgInfo.content;
			background.enabled = true;
		}
		// isAvatarLoaded limits the download to the first binding that has a non-empty fbId and an
		// avatar target.
		if (!string.IsNullOrEmpty(msgInfo.fbId) && avartar != null && !isAvatarLoaded)
		{
			isAvatarLoaded = true;
			Singleton<FBAvatarDownloader>.Instance.LoadOrDownloadAvatar(avartar, info.fbId);
		}
	}

	public void AddChatMessage(MessageData msg)
	{
		// Each call adds a newline and the new content after the existing text, so the bubble
		// grows with every appended message.
		chatMessage.text = string.Format("{0}\n{1}", chatMessage.text, msg.content);
	}
}
