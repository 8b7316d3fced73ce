/*
 * Base for user list items: holds the shown ChatUserData and the last StatusData received for that
 * user, and writes its readable status into onlineStateText. Subclasses register
 * OnFriendStatusUpdate; null updates and updates for other users are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChatUser : MonoBehaviour {
	[HideInInspector]
	public ChatUserData info;

	public Text onlineStateText;

	protected StatusData mStatusData;

	public void OnFriendStatusUpdate(object statusObj) {
		StatusData status = (StatusData) statusObj;
		if (status == null) {
			return;
		}
		if (info.IsSameUser (status.user)) {
			this.mStatusData = status;
			this.onlineStateText.text = mStatusData.GetReadableStatus ();
		}
	}

	public void ShowStatus () {
		if (this.mStatusData != null) {
			this.onlineStateText.text = mStatusData.GetReadableStatus();
		}
	}
}
