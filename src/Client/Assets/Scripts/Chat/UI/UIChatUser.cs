using UnityEngine;
using UnityEngine.UI;

public class UIChatUser : MonoBehaviour {
	[HideInInspector]
	public ChatUserData info;

	public Text onlineStateText;

	protected StatusData mStatusData;

	public void OnFriendStatusUpdate(object statusObj) {
		this.mStatusData = (StatusData) statusObj;
		if (this.mStatusData == null) {
			return;
		}
		if (info.IsSameUser (this.mStatusData.user)) {

			this.onlineStateText.text = mStatusData.GetReadableStatus ();
		}
	}

	public void ShowStatus () {
		if (this.mStatusData != null) {
			this.onlineStateText.text = mStatusData.GetReadableStatus();
		}
	}
}
