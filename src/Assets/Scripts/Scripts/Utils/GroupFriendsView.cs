/*
 * Slides a panel of up to five friend avatars onto the screen, loads each avatar picture from the
 * Facebook Graph API, and opens a leaderboard popup when a friend is tapped. Start must run before
 * Show, because Start creates the friends list, saves the hidden position and takes the default
 * avatar from the first image. Show replaces the shared friends list, which the five click
 * handlers read by slot index. Hide slides the panel back and clears checkShow after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

public class GroupFriendsView : Singleton<GroupFriendsView>
{
	public EventClickButton btnClose;
	public bool checkShow = false;
	private Vector3 savePosition;
	public Button[] listFriend;
	public Image[] avataList;
	Sprite defaultAvatar;
	List<User> friends;
	// Use this for initialization
	void Start(){
		friends = new List<User> ();
		// The first image's sprite from the inspector becomes the placeholder for empty slots.
		defaultAvatar = avataList [0].sprite;
		savePosition = this.transform.position;
		btnClose.OnClickButton += Hide;
		// Each button opens the friend at the same index, so listFriend and avataList need at
		// least five entries.
		listFriend [0].onClick.AddListener (() => {
			Show1();});
		listFriend [1].onClick.AddListener (() => {
			Show2();});
		listFriend [2].onClick.AddListener (() => {
			Show3();});
		listFriend [3].onClick.AddListener (() => {
			Show4();});
		listFriend [4].onClick.AddListener (() => {
			Show5();});

	}
	public void Hide(){
		SoundManager.Instance.PlaySoundUI (GAMESTATE.SOUND_CLICK, false);
		transform.DOMoveX (savePosition.x, 0.3f).SetEase (Ease.OutQuad);
		// checkShow clears half a second later, after the 0.3 second slide has finished.
		Invoke ("SetDefault", 0.5f);
	}
	void SetDefault(){
		checkShow = false;
	}
	public void Show1(){
		// Each ShowN handler skips empty slots; for example, Show3 returns when fewer than three
		// friends are loaded.
		if (friends.Count <= 0)
			return;
		ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show (friends[0], avataList [0].sprite, false, "--", "--");
	}
	public void Show2(){
		if (friends.Count <= 1)
			return;
		ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show (friends[1], avataList [1].sprite, false, "--", "--");
	}
	public void Show3(){
		if (friends.Count <= 2)
			return;
		ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show (friends[2], avataList [2].sprite, false, "--", "--");
	}
	public void Show4(){
		if (friends.Count <= 3)
			return;
		ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show (friends[3], avataList [3].sprite, false, "--", "--");
	}
	public void Show5(){
		if (friends.Count <= 4)
			return;
		ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show (friends[4], avataList [4].sprite, false, "--", "--");
	}
	public void Show(List<User> friend){
		friends = friend;
		checkShow = true;
		transform.DOMoveX (0f, 0.3f).SetEase (Ease.OutQuad);
		// Slots past the end of the list get the default sprite, which replaces pictures left from
		// an earlier call; with two friends, slots 2 to 4 are reset.
		for (int i = 0; i < 5; i++) {
			if (i >= friend.Count) {
				avataList [i].sprite = defaultAvatar;
				continue;
			}
			Setimagewithid (friend[i].k, avataList [i]);
		}
	}
	public void Setimagewithid(string id, Image img){
		FB.API(Getpicture(id, 128, 128), HttpMethod.GET, delegate (IGraphResult result)
			{
				if (result.Error != null) {
					Debug.LogError (result.Error + ": for friend " + id);
					return;
				}
				if (result.Texture == null) {
					Debug.Log ("LoadFriendImg: No Texture returned");
					return;
				}
				if (result.Texture != null) {
					// This callback runs after the request finishes, so the image can change some
					// time after Show has returned.
					img.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
				}

			});
	}
	public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
	{
		// For id 42 at 128 by 128 this returns /42/picture?g&width=128&height=128; with no options
		// set, only the path is returned.
		string query = string.Format("/{0}/picture", facebookID);
		string query2 = (!(width != null)) ? string.Empty : ("&width=" + width);
		query2 += ((height != null) ? ("&height=" + height) : string.Empty);
		query2 += ((type != null) ? ("&type=" + type) : string.Empty);
		if (onlyURL)
		{
			query2 += "&redirect=false";
		}
		if (query2 != string.Empty)
		{
			query = query + "?g" + query2;
		}
		return query;
	}
}
