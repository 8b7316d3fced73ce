/*
 * Fills a profile popup from a User record and shows it, either for the local player or for
 * another player. Start wires the close, login, share and clan-avatar buttons, and Show copies the
 * record's fields into texts and images. Show also decodes three packed numbers, one decimal digit
 * per slot, to set the spaceship, miniship and card images. The User kept by Show is the one whose
 * clan is requested when the clan avatar is clicked, so that click relies on Show having run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class UIFriendLeaderboard : ABIPlugins.SingletonPopup<UIFriendLeaderboard>
{
	public GameObject wingHalloween;
    //Clan
    public Image avatarClan;
    public Button clickAvatarClan;
    public Text nameClan;
	#region variable
	public Image imgAvatar;
	public Text txtName;
	public Text txtEndless, txtStar;
	public Image imgSpaceship;
	public Text txtLimit;
	public Text txtPower, txtCombat, txtPvpPoint;
	public Text txtLevel, txtVip, txtRankGlobal, txtRankCountry;
	public Button btnClose;
	public List<GameObject> listSpaceshipObject;

	public Button btnLogin, btnShare;
	/// <summary>
	/// Replaced on every Show call; ClickAvatarClan reads user.k from it, so before any Show it is
	/// a fresh User.
	/// </summary>
	User user = new User ();

	/// <summary>
	/// Indexed by user.h after Show clamps it, and added to user.g for the power text; for example
	/// h = 3 and g = 5 shows 17. There are ten entries, so h must stay within 0 to 9.
	/// </summary>
	int[] startPower = new int[]{ 10, 11, 11, 12, 12, 13, 14, 15, 16, 17 };
    #endregion

    #region function
    [Header("Card")]
    public List<Image> borderCard;
    public List<Image> iconCard;
    public List<Sprite> activeIconCard, typeCard;
    [Header("Space")]
    public List<Image> spaceShip;
    public List<SkinSpaceShip> skinSpaceShip;
    [Header("Miniship")]
    public List<Image> miniShip;

    void Start ()
	{
		btnClose.onClick.AddListener (delegate {
			ClickClose ();
		});
		btnLogin.onClick.AddListener (delegate {
			ClickLogin ();
		});
		btnShare.onClick.AddListener (delegate {
			ShareFacebook ();
		});
        clickAvatarClan.onClick.AddListener(ClickAvatarClan);
        // The halloween wing is only switched on here, when super wing 2 reports 1 and the
        // halloween flag is set; otherwise its current state is left alone.
        if (Singleton<ItemManager>.Instance.GetSuperWing(2) == 1 && ItemManager.isHalloween == true)
        {
            wingHalloween.SetActive(true);
        }
	}

    /// <summary>
    /// click hiển thị thông tin clan
    /// </summary>
    void ClickAvatarClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Passes the stored user's k and hands UIClanInfor's ShowInfor to the request as its
        // callback.
        DungRequestBehaviour.mReadFullClanInfor.Request(user.k, ABIPlugins.SingletonPopup<UIClanInfor>.Instance.ShowInfor);
    }

    void ClickLogin(){
		Singleton<SoundManager>.Instance.PlaySoundUI (GAMESTATE.SOUND_CLICK,false);
		// The callback ignores its bool and refreshes the name and avatar both in this popup and
		// in HomeController, then swaps the login button for the share button.
		SingletonGame<FBManager>.Instance.OnLoginClick (delegate(bool callback) {
			txtName.text = GAMESTATE.name;
			Singleton<HomeController>.Instance.Setimagewithid(imgAvatar,GAMESTATE.user_id);
			Singleton<HomeController>.Instance.Setimagewithid(Singleton<HomeController>.Instance.imgAvatar,GAMESTATE.user_id);
			btnLogin.gameObject.SetActive(false);
			btnShare.gameObject.SetActive(true);
		});
	}

	void ShareFacebook(){
		Singleton<SoundManager>.Instance.PlaySoundUI (GAMESTATE.SOUND_CLICK,false);
		Singleton<Share>.Instance.ShareScreenshotWithText (" Hey, This is my game progress in Alien Shooter \nhttp://game-progress.example/2018/07/alien-shooter.html");
	}

	void ClickClose(){
		Singleton<SoundManager>.Instance.PlaySoundUI (GAMESTATE.SOUND_CLICK,false);
		Hide ();
	}

	public void Show (User user, Sprite avatar, bool isUser, string rankGlobal = "--", string rankCountry = "--") {
		this.user = user;
		imgAvatar.sprite = avatar;
		string rawName = user.n;
		// Names longer than 16 characters are cut to their first 16 for display.
		if (user.n.Length > 16) {
			rawName = user.n.Substring(0, 16);
		}
		txtName.text = rawName;
		txtEndless.text = user.b.ToString("n0");
		txtLevel.text = "Lv <color=Yellow>" + user.c.ToString() + "</color>";
		txtStar.text = user.d.ToString ();
		// Values below 2 are raised to 2 on the passed User object itself, so the caller's record
		// changes too; h then picks the one active ship object and the startPower entry.
		if (user.h < 2) {
			user.h = 2;
		}
		foreach (GameObject ship in listSpaceshipObject) ship.SetActive (false);
		listSpaceshipObject [user.h].SetActive (true);
		// The displayed limit is f plus 10.
		txtLimit.text = (user.f + 10).ToString ();
		txtPower.text = (user.g + startPower [user.h]).ToString ();
		txtCombat.text = user.e.ToString ("n0");
		txtPvpPoint.text = user.pvpPoint.ToString ("n0");
        HandleListSpaceSHip(user.listSpaceShip, ref spaceShip);
        HandleListMiniship(user.listMiniShip, ref miniShip);
        HandleListCard(user.listCard, ref borderCard, ref iconCard);
        txtVip.text = user.vip.ToString ();
		// txtRankGlobal is written under the txtRankCountry check alone, so both texts are
		// expected to be set together.
		if (txtRankCountry != null) {
			txtRankCountry.text = rankCountry;
			txtRankGlobal.text = rankGlobal;
		}

        if (!string.IsNullOrEmpty(user.clanName))
        {
            avatarClan.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(user.clanAvatar, user.clanAvatarVip);
            nameClan.text = user.clanName;
            avatarClan.gameObject.SetActive(true);
        }
        else
        {
            avatarClan.gameObject.SetActive(false);
        }

        if (isUser == true) {
			if (FB.IsLoggedIn) {
				btnLogin.gameObject.SetActive (false);
				btnShare.gameObject.SetActive (true);
			} else {
				btnLogin.gameObject.SetActive (true);
				btnShare.gameObject.SetActive (false);
			}
			// For the local player the GAMESTATE ranks overwrite the rank arguments written above.
			if (txtRankCountry != null) {
				txtRankCountry.text = GAMESTATE.rankCountry;
				txtRankGlobal.text = GAMESTATE.rankGlobal;
			}
		}
		// The parameterless Show overload is called last, after every field has been filled.
		Show ();
	}

    //Minihsip
    void HandleListMiniship(int listMiniShip, ref List<Image> _MiniShip)
    {
        // Codes below 11112 are multiplied by 100 so that they fill the seven digit positions read
        // below. For example, 11111 becomes 1111100, which whitens slots 1 to 5. Slots whose digit
        // is 0 are not touched.
        int temp = 1000000;
        int listMini;
        if(listMiniShip < 11112)
        {
            listMini = listMiniShip * 100;
        }
        else
        {
            listMini = listMiniShip;
        }
        if (listMini == 0)
        {
            return;
        }
        for (int i = 1; i <= 7; i++)
        {
            int callBack = listMini / temp;
            if (callBack != 0)
            {
                _MiniShip[i - 1].color = Color.white;
            }
            listMini = listMini % temp;
            temp = temp / 10;
        }
    }

    /// <summary>
    /// Xử lý show Card
    /// </summary>
    void HandleListCard(long _listCard, ref List<Image> _border, ref List<Image> _iconCard)
    {
        // Reads ten digits from the left. A digit from 1 to 4 sets that slot's border to
        // typeCard[digit - 1] and its icon to the matching activeIconCard; other digits leave the
        // slot as it is. For example, 1020000003 sets slot 1 to typeCard[0], slot 3 to typeCard[1]
        // and slot 10 to typeCard[2].
        long temp = 1000000000;
        long card = _listCard;
        // A zero code returns at once, leaving every card image unchanged.
        if (card == 0)
        {
            return;
        }
        for (int i = 1; i <= 10; i++)
        {
            long callBack = card / temp;
            if (callBack >= 1 && callBack <= 4)
            {
                switch (callBack - 1)
                {
                    case 0:
                        _border[i - 1].sprite = typeCard[0];
                        _iconCard[i - 1].sprite = activeIconCard[i - 1];
                        break;
                    case 1:
                        _border[i - 1].sprite = typeCard[1];
                        _iconCard[i - 1].sprite = activeIconCard[i - 1];
                        break;
                    case 2:
                        _border[i - 1].sprite = typeCard[2];
                        _iconCard[i - 1].sprite = activeIconCard[i - 1];
                        break;
                    case 3:
                        _border[i - 1].sprite = typeCard[3];
                        _iconCard[i - 1].sprite = activeIconCard[i - 1];
                        break;
                }
            }

            card = card % temp;
            temp = temp / 10;

        }
    }

    /// <summary>
    /// Xử lý show SpaceShip
    /// </summary>
    void HandleListSpaceSHip(long listSpaceShip, ref List<Image> _listSpaceShip)
    {
        // Reads ten digits from the left: 0 blacks the slot out, and 1 to 4 whitens it and picks
        // defaultSkin, Skin1, Skin2 or Skin3. For example, 2100000000 shows Skin1 in slot 1 and
        // the default skin in slot 2, and blacks out the rest. Codes with fewer than ten digits
        // read as leading zeros.
        long temp = 1000000000;
        long listSpace = listSpaceShip;
        // A zero code returns before the loop, so no slot is blacked out.
        if (listSpace == 0)
        {
            return;
        }
        for (int i = 1; i <= 10; i++)
        {
            long callBack = listSpace / temp;
            if (callBack >= 0 && callBack <= 4)
            {
                switch (callBack)
                {
                    case 0:
                        _listSpaceShip[i - 1].color = Color.black;
                        break;
                    case 1:
                        _listSpaceShip[i - 1].color = Color.white;
                        _listSpaceShip[i - 1].sprite = skinSpaceShip[i - 1].defaultSkin;
                        break;
                    case 2:
                        _listSpaceShip[i - 1].color = Color.white;
                        _listSpaceShip[i - 1].sprite = skinSpaceShip[i - 1].Skin1;
                        break;
                    case 3:
                        _listSpaceShip[i - 1].color = Color.white;
                        _listSpaceShip[i - 1].sprite = skinSpaceShip[i - 1].Skin2;
                        break;
                    case 4:
                        _listSpaceShip[i - 1].color = Color.white;
                        _listSpaceShip[i - 1].sprite = skinSpaceShip[i - 1].Skin3;
                        break;
                }
            }
            listSpace = listSpace % temp;
            temp = temp / 10;
        }
    }

    #endregion
}
