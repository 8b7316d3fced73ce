/*
 * One pending friend request row. It shows the requester's name and avatar, and its two buttons
 * hand info to UIFriendManager through AcceptFriendRequestEvent or DenyFriendRequestEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendRequestItem : UIChatUser {

	public RawImage avarta;
	public Text nickNameText;
	public RectTransform rectTransform;

	public void SetData(ChatUserData info) {
		this.info = info;
		this.nickNameText.text = info.Nickname;
		// The avatar field may be left unassigned; in that case no download is started.
		if (info.IsHaveAvatar () && this.avarta != null) {
			FBAvatarDownloader.Instance.LoadOrDownloadAvatar (this.avarta, info.fbId);
		}
	}

	public void MovetToTop() {
		// The anchored position is reset before the row moves to first place in the list.
		this.rectTransform.anchoredPosition = Vector3.zero;
		this.rectTransform.SetAsFirstSibling ();
	}

	public void OAddFriendClick () {
		EventManager.TriggerEvent (EventName.AcceptFriendRequestEvent, info);
	}

	public void OnRemoveFriendClick () {
		EventManager.TriggerEvent (EventName.DenyFriendRequestEvent, info);

	}
}
