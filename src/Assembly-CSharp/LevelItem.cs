/*
 * Drives one level button on a campaign level-select map. Awake reads the highest unlocked level
 * from PlayerPrefs and hooks the button. Start styles the button as locked or unlocked and spawns
 * a star display fed by the level's saved PassCampaign value. Update pulses the alpha of the
 * recommended or current level. Once a Facebook login and friend data exist, it also places an
 * avatar above levels where friends are and loads its picture from the Graph API. Clicking an
 * unlocked level stores its number and difficulty in GameManager and opens the item-customisation
 * popup.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
	private Color color;

	public int level;

	private bool isFade;

	public Image img;

	public GameObject obMove;

	public GameObject star;

	private AsyncOperation checkLoad;

	public Sprite deActive;

	public Sprite activeSprite;

	public Text mesh;

	private bool active = true;

	private bool checkAvata;

	private List<User> friend;

	private GameObject avataFriend;

	private Sprite avatar;

	private int x = 1;

	private Transform mTransform;

	public Button btnLevel;

	private int passlevel;

	private void Awake()
	{
		// The default of 1 keeps level 1 unlocked when nothing has been saved yet.
		passlevel = PlayerPrefs.GetInt("Level", 1);
		mTransform = base.gameObject.transform;
		btnLevel.onClick.AddListener(delegate
		{
			ClickLevel();
		});
	}

	private void ScrollItem()
	{
		color = img.color;
		color.a = 0.3f;
		// Locked levels lose their number label and have their PassCampaign entry reset to 0.
		if (passlevel < level)
		{
			img.sprite = deActive;
			mesh.text = string.Empty;
			active = false;
			PlayerPrefs.SetInt("PassCampaign" + level, 0);
		}
		else
		{
			img.sprite = activeSprite;
			mesh.text = level + string.Empty;
			mesh.color = Color.white;
		}
		// After returning from a level the recommended level is highlighted; otherwise the
		// highlight goes to the player's current level.
		if (ItemManager.isBackSelectLV)
		{
			if (level == ItemManager.levelShowRecommend)
			{
				color.a = 1f;
				isFade = true;
			}
		}
		else if (PlayerPrefs.GetInt("Level", 1) == level)
		{
			// The current level's PassCampaign entry is reset to 0 unless it is
			// SyncDataUtil.MAX_LEVEL.
			if (level != SyncDataUtil.MAX_LEVEL)
			{
				PlayerPrefs.SetInt("PassCampaign" + level, 0);
			}
			color.a = 1f;
			isFade = true;
		}
	}

	private void Start()
	{
		ScrollItem();
		GameObject obj = UnityEngine.Object.Instantiate(star, mTransform.position, Quaternion.identity);
		obj.transform.SetParent(mTransform, false);
		obj.transform.localPosition = new Vector3(0f, -15f, 0f);
		// A missing PassCampaign key counts as 1, the same default ClickLevel uses.
		obj.GetComponent<StarOfLevel>().Show(PlayerPrefs.GetInt("PassCampaign" + level, 1));
	}

	private void ShowFriend()
	{
		if (ABIPlugins.PopupManager.Instance.popupStacks.Count == 0)
		{
			ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show(friend[0], avatar, false, "--", "--");
		}
	}

	private void ShowListFriend()
	{
		if (ABIPlugins.PopupManager.Instance.popupStacks.Count == 0)
		{
			Singleton<GroupFriendsView>.Instance.Show(friend);
		}
	}

	private void Update()
	{
		if (isFade)
		{
			// Alpha ping-pongs at two units per second; x flips to -1 near full opacity and back
			// to 1 near 0.4, so the pulse stays roughly between 0.4 and 1.
			color.a += Time.deltaTime * x * 2f;
			if (color.a >= 0.99f)
			{
				x = -1;
			}
			if (color.a <= 0.399f)
			{
				x = 1;
			}
			img.color = color;
		}
		// Waits for a login and loaded friends; checkAvata then makes the avatar lookup run once
		// per item, even when no friend is on this level.
		if (!FB.IsLoggedIn || checkAvata || GAMESTATE.friend.Count <= 0 || !(obMove != null))
		{
			return;
		}
		friend = Singleton<GAMESTATE>.Instance.GetFriendByLevel(level);
		if (friend != null)
		{
			avataFriend = UnityEngine.Object.Instantiate(obMove, mTransform.position, Quaternion.identity);
			Setimagewithid(friend[0].k);
			Transform transform = avataFriend.transform;
			transform.SetParent(mTransform, false);
			transform.localPosition = new Vector3(0f, 200f, 0f);
			// With several friends, a second non-clickable copy is offset by 10,10 and drawn
			// above, and the click opens the whole list instead of one friend.
			if (friend.Count > 1)
			{
				avataFriend.GetComponent<EventClickButton>().OnClickButton += ShowListFriend;
				GameObject obj = UnityEngine.Object.Instantiate(obMove, mTransform.position, Quaternion.identity);
				obj.GetComponent<Collider2D>().enabled = false;
				Transform transform2 = obj.transform;
				transform2.SetParent(mTransform, false);
				transform2.localPosition = new Vector3(10f, 210f, 0f);
				obj.GetComponent<Canvas>().sortingOrder = 1;
			}
			else
			{
				avataFriend.GetComponent<EventClickButton>().OnClickButton += ShowFriend;
			}
		}
		checkAvata = true;
	}

	public void ClickLevel()
	{
		// Stored difficulty is capped at 2, e.g. a saved 3 plays at 2.
		int @int = PlayerPrefs.GetInt("PassCampaign" + level, 1);
		GameManager.difficultLevelCampaign = @int;
		if (GameManager.difficultLevelCampaign > 2)
		{
			GameManager.difficultLevelCampaign = 2;
		}
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		// Locked levels still play the click sound but start nothing.
		if (active)
		{
			GoPlayScene();
		}
	}

	private void GoPlayScene()
	{
		GameManager.levelScene = level;
		// Picking level 1 turns the tutorial flag off.
		if (GameManager.levelScene == 1)
		{
			TSingleton<GameContext>.Instance.isTutorial = false;
		}
		ABIPlugins.SingletonPopup<UICustomItem>.Instance.Show(false);
	}

	public void Setimagewithid(string id)
	{
		// The texture arrives asynchronously; the sprite is cut from the requested 128-by-128 area
		// and kept in avatar for the friend popup.
		FB.API(Getpicture(id, 128, 128), HttpMethod.GET, delegate(IGraphResult result)
		{
			if (result.Error != null)
			{
				Debug.LogError(result.Error + ": for friend " + id);
			}
			else if (result.Texture == null)
			{
				Debug.Log("LoadFriendImg: No Texture returned");
			}
			else if (result.Texture != null)
			{
				Sprite sprite = Sprite.Create(result.Texture, new Rect(0f, 0f, 128f, 128f), new Vector2(0.5f, 0.5f));
				// Child 0 of the spawned avatar object holds the Image that shows the picture.
				avataFriend.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = sprite;
				avatar = sprite;
			}
		});
	}

	/// <summary>
	/// Builds a Graph API picture path, e.g. id 42 at 128x128 gives
	/// /42/picture?g&amp;width=128&amp;height=128; with no options the query part is left off.
	/// </summary>
	public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
	{
		string text = string.Format("/{0}/picture", facebookID);
		string text2 = ((!width.HasValue) ? string.Empty : ("&width=" + width));
		text2 += ((!height.HasValue) ? string.Empty : ("&height=" + height));
		text2 += ((type == null) ? string.Empty : ("&type=" + type));
		if (onlyURL)
		{
			text2 += "&redirect=false";
		}
		if (text2 != string.Empty)
		{
			text = text + "?g" + text2;
		}
		return text;
	}
}
