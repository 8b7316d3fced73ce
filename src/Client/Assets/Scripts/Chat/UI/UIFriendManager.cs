/*
 * Keeps the friend rows and pending friend-request rows together under friendListContent.
 * ChatHandler delegates deliver incoming requests and status updates; status updates are re-raised
 * as FriendStatusUpdateEvent for the item views. Add and accept events call ChatHandler.AddFriend,
 * and only on success do they create a friend row, drop any matching request row and broadcast
 * success. friendRequestCount follows the pending requests, and each change is published through
 * RemainFriendRequestEvent. After list changes, CheckHideFriendStatus shows friendText only when
 * the content is empty.
 */
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class UIFriendManager : MonoBehaviour {

	public GameObject friendText;
	public UIFriendItem fiendItemPrefab;
	public UIFriendRequestItem fiendRequestItemPrefab;
	public Transform friendListContent;
	/// <summary>
	/// Incremented per incoming request and decremented per RemoveFriendRequest call.
	/// </summary>
	int friendRequestCount = 0;
	private List<UIFriendItem> friendList = new List<UIFriendItem>();
	private List<UIFriendRequestItem> friendRequestList = new List<UIFriendRequestItem>();

	void OnEnable () {
		ChatHandler.Instance.FriendStatusUpdateDelegate += OnFriendStatusUpdate;
		ChatHandler.Instance.FriendRequestDelegate += OnFriendRequestEvent;

		EventManager.AddListener (EventName.AddFriendEvent, OnAddFriendEvent);
		EventManager.AddListener (EventName.AcceptFriendRequestEvent, OnAcceptFriendEvent);
		EventManager.AddListener (EventName.DenyFriendRequestEvent, OnDenyFriendEvent);
		EventManager.AddListener (EventName.UnfriendEvent, OnUnfriendEvent);
		
	}

	void OnDisable () {
		ChatHandler.Instance.FriendStatusUpdateDelegate -= OnFriendStatusUpdate;
		ChatHandler.Instance.FriendRequestDelegate -= OnFriendRequestEvent;

		EventManager.RemoveListener (EventName.AddFriendEvent, OnAddFriendEvent);
		EventManager.RemoveListener (EventName.AcceptFriendRequestEvent, OnAcceptFriendEvent);
		EventManager.RemoveListener (EventName.DenyFriendRequestEvent, OnDenyFriendEvent);
		EventManager.RemoveListener (EventName.UnfriendEvent, OnUnfriendEvent);
	}

	/// <summary>
	/// The child count is read 0.2 s later instead of now. Request rows share the parent, so they
	/// also keep friendText hidden.
	/// </summary>
	void CheckHideFriendStatus () {
		Invoke ("DelayCheckHideFriendStatus", 0.2f);
	}

	void DelayCheckHideFriendStatus () {
		this.friendText.SetActive (this.friendListContent.childCount == 0);
	}

	void Start () {
	}

	void OnAddFriendEvent (object user) {
		ChatUserData friend = (ChatUserData) user;
		ChatHandler.Instance.AddFriend (friend, (success, msg) => {
			if (!success) {
				DialogConfirm.Instance.Show (msg);
			} else {
				// If this user already has a request waiting for us, adding them accepts that
				// request and removes its row, instead of sending a new request with the text
				// "Hi".
				if (ChatHandler.Instance.IsWaitingRequestAccept (friend)) {
					ChatHandler.Instance.AcceptFriend (friend);
					this.RemoveFriendRequest (friend);
				} else {
					ChatHandler.Instance.SendFriendRequest (new ChannelData (friend.id, friend.Nickname), "Hi");
				}

				this.InstanceFriendItem (friend);
				CheckHideFriendStatus ();
				EventManager.TriggerEvent (EventName.AddFriendSuccessEvent, friend);
			}
		});
	}

	void OnAcceptFriendEvent (object user) {
		ChatUserData friend = (ChatUserData) user;
		ChatHandler.Instance.AddFriend (friend, (success, msg) => {
			if (!success) {
				DialogConfirm.Instance.Show (msg);
			} else {

				// The success event fires before AcceptFriend and row creation, so head items
				// switch to friend state first.
				EventManager.TriggerEvent (EventName.AcceptFriendRequestSucessEvent, friend);
				ChatHandler.Instance.AcceptFriend (friend);
				RemoveFriendRequest (friend);
				this.InstanceFriendItem (friend);
				CheckHideFriendStatus ();
			}
		});

	}

	void OnDenyFriendEvent (object user) {
		ChatUserData friend = (ChatUserData) user;
		ChatHandler.Instance.DenyFriendRequest (friend);
		// Passes the raw payload on; RemoveFriendRequest performs the cast itself.
		RemoveFriendRequest (user);
	}

	public void OnFriendRequestEvent (ChatUserData friend) {
		// Each new request row goes to the top of the shared list, so the newest request shows
		// first.
		var item = Instantiate (fiendRequestItemPrefab, Vector3.zero, Quaternion.identity, friendListContent);
		item.SetData (friend);
		item.MovetToTop ();
		this.friendRequestList.Add (item);

		this.friendRequestCount++;
		CheckHideFriendStatus ();
		EventManager.TriggerEvent (EventName.RemainFriendRequestEvent, this.friendRequestCount);
	}

	public void OnFriendStatusUpdate(StatusData data) {
		EventManager.TriggerEvent (EventName.FriendStatusUpdateEvent, data);
	}

	public void OnUnfriendEvent (object itemObj) {
		// The payload is the UIFriendItem from OnUnfriendClick, which destroys it right after this
		// returns. Only the ChatHandler record and the list entry are removed here.
		UIFriendItem item = (UIFriendItem) itemObj;
		ChatHandler.Instance.RemoveFriend (item.info);
		this.friendList.Remove (item);
		CheckHideFriendStatus ();

	}

	public UIFriendItem InstanceFriendItem(ChatUserData newFriend) {
		var item = Instantiate (fiendItemPrefab, Vector3.zero, Quaternion.identity, friendListContent);
		friendList.Add (item);
		item.SetData (newFriend);
		item.MovetToTop ();
		return item;
	}

	public void InstanceAllFriendList(List<ChatUserData> friendList) {
		for (int i = 0; i < friendList.Count; i++) {
			var item = this.InstanceFriendItem (friendList[i]);
			// Rows are named by position, e.g. "0", "1", "2" for three friends.
			item.gameObject.name = i.ToString();
		}
		CheckHideFriendStatus ();
	}

	private void RemoveFriendRequest (object user) {
		ChatUserData friend = (ChatUserData) user;
		// Only the first row whose user matches is destroyed; the break stops the search there.
		for (int i = 0; i < friendRequestList.Count; i++) {
			if (friendRequestList[i].info.IsSameUser (friend)) {
				var requestItem = friendRequestList[i];
				DestroyImmediate (requestItem.gameObject);
				friendRequestList.RemoveAt (i);
				break;
			}
		}
		// The decrement and publish happen after the loop, whatever the loop found.
		this.friendRequestCount--;
		EventManager.TriggerEvent (EventName.RemainFriendRequestEvent, this.friendRequestCount);
	}
}
