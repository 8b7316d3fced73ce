/*
 * One friend row. SetData stores the user and shows the name and avatar. The status text follows
 * FriendStatusUpdateEvent while the row is enabled. The buttons either unfriend this user or open
 * a private chat with them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendItem : UIChatUser {
	public RawImage avarta;
	public Text nickNameText;
	public RectTransform rectTransform;

	[HideInInspector]
	public string nickname;

	void OnEnable () {
		EventManager.AddListener (EventName.FriendStatusUpdateEvent, OnFriendStatusUpdate);
	}

	void OnDisable () {
		EventManager.RemoveListener (EventName.FriendStatusUpdateEvent, OnFriendStatusUpdate);
	}

	public void SetData(ChatUserData info) {
		this.info = info;
		this.nickname = info.Nickname;
		this.nickNameText.text = info.Nickname;
		if (info.IsHaveAvatar ()) {
			FBAvatarDownloader.Instance.LoadOrDownloadAvatar (this.avarta, info.fbId);
		}
	}

	public void MovetToTop() {
		this.rectTransform.SetAsFirstSibling ();
	}

	public void OnUnfriendClick () {
		// The event fires before DestroyImmediate, so UIFriendManager.OnUnfriendEvent still
		// receives a live item and can read its info.
		EventManager.TriggerEvent (EventName.UnfriendEvent, this);
		DestroyImmediate(gameObject);
	}

	public void OnChatClick () {
		// Finds the UIChannelManager by scene search on every click.
		UIChannelManager channelPanel = FindObjectOfType<UIChannelManager> ();
		channelPanel.ShowOrCreatePrivateChannel (ChannelData.Parse(this.info));

	}

	public void OnPlayWithMeClick () {
		
	}
}
