/*
 * Drives the home menu scene: Start resets per-match state, hooks every menu button to a handler,
 * then decides which pop-up to show on arrival (a daily-quest jump, the best-sale offer or a play
 * recommendation) and runs the once-per-day return-reward bookkeeping kept in PlayerPrefs. Most
 * click handlers set ItemManager.isHome to false and load another scene through WaitScene; panels
 * opened in place (spin, service) hide the avatar frame first. The start-pack/sale button is
 * driven by CheckStartpackSale and SetIconSale from the "StartPackNew", "Pass3Days" and "ItemSale"
 * prefs. The best-sale offer is picked by CheckBestSalePack, which walks packs 1 to 5 against
 * per-pack 20-day deadlines that ShowBestSale writes. The global leaderboard loads through a chain
 * of callbacks: global, then country, then endless, then the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using Facebook.Unity;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class HomeController : Singleton<HomeController>
{
	/// <summary>
	/// Position in the 28-day return-gift cycle, loaded from and saved back to the "DayReturn" pref
	/// in Start; it runs 1..28 and wraps to 1.
	/// </summary>
	public static int dayReturn;

	public Button btnSingleplayer;
	public Button btnMultiplayer;
	public Button btnUpgrade;
	public Button btnDailyTask;
	public Button btnLeader;

	public Button btnService;

	public Button btnSpin;

	public Button btnClan;

	public Button btnFirsttime;

	public Button btnVip;

	public Button btnCard;

	public Sprite sprSpinVip;

	public Button btnBestSale;
	public GameObject objBestSaleCrystal;
	public GameObject objBestSaleTerminator;
	public GameObject objBestSaleEpic;
	public GameObject objBestSaleBall;
	public GameObject objBestSaleGold;
	public GameObject objBestSaleTicket;
	public GameObject objBestSaleFriday;
	/// <summary>
	/// True while start packs are still offered; false once all four are bought or "Pass3Days" is
	/// 1, after which the same button opens the sale dialog instead. Set by CheckStartpackSale and
	/// read by ClickStartpack.
	/// </summary>
	bool isStart = false;
	public bool isSpinning = false;

	public bool isStaySpin = false;

	public GameObject avatarFrame, backObj;
	public Image imgAvatar;
	public Button btnAvatar;
	public Text txtLevelMax;
	public GameObject notiQuest;
	public bool isOpenChest = false;
	public GameObject iconShip;
	public List<Sprite> listSprShip;
	public Sprite sprSalePack;
	public Sprite sprSaleGold;
	public Sprite sprSaleCrystal;
	public Sprite sprSaleShip;
	public Sprite sprSaleTicket;
	public Sprite sprTicket;
	private WaitForSeconds waitShowBestSale;
	private int sizeSale = 18;
	public Text txtFirsttime;
	private User user = new User();
	private TestQueryLeaderboard dataLeaderBoardGlobal;
	private TestQueryLeaderboardCountry dataLeaderBoardCountry;
	private UpdateLeaderboardBehaviour dataUpdateLeaderboard;
	private ReadTopEndless dataTopEndless;
	private DateTime timeBestSale;
	private TimeSpan countTimeBestSale;
	/// <summary>
	/// Used twice: as the campaign level a player needs before clans open, and as the day window in
	/// CheckBestSalePack during which a pack that was already offered is skipped.
	/// </summary>
	public const int timeCheckPack = 20;
	/// <summary>
	/// Upper bound (exclusive) on "ItemSale" values that ClickStartpack will open; SetIconSale
	/// handles values 0 to 16.
	/// </summary>
	private const int maxPackSale = 17;
	/// <summary>
	/// Counts the packs CheckBestSalePack has examined, including its recursive call, so that the
	/// walk through packs 1 to 5 wraps around at most once.
	/// </summary>
	private int countCheck = 0;

	private void Start()
	{
		// Leaving any online mode for the menu drops the PvP and chat connections before anything
		// else runs.
		PvPSington<PvPPhotonEventHandler>.Instance.Disconnect();
		ChatHandler.Instance.Disconnected();
		DailyQuestManager.instance.CheckTimePlay();
		string url = PlayerPrefs.GetString("countryIpUrl", string.Empty);
		FlagManager.Instance.LoadData(url);
		if (GAMESTATE.isPushNotification)
		{
			LocalNotification.ClearNotifications();

			Singleton<NotificationManager>.Instance.PushNotification();
			GAMESTATE.isPushNotification = false;
		}


		// Players with combat power above 150000 get the alternate spin-button sprite.
		if (ItemManager.combatPower > 150000)
		{
			btnSpin.GetComponent<Image>().sprite = sprSpinVip;
		}

		ItemManager.levelSpecial = 0;
		ItemManager.isSpecialMode = false;
		ItemManager.typeAds = ItemManager.TypeAds.ADMOB;

		Singleton<WaitScene>.Instance.HideLoading();
		// A fresh host object carries the leaderboard request components that ClickLeaderboard and
		// its callbacks use.
		GameObject g = new GameObject();
		dataLeaderBoardGlobal = g.AddComponent<TestQueryLeaderboard>();
		dataLeaderBoardCountry= g.AddComponent<TestQueryLeaderboardCountry>();
		dataUpdateLeaderboard = g.AddComponent<UpdateLeaderboardBehaviour>();
		dataTopEndless = g.AddComponent<ReadTopEndless>();
		waitShowBestSale = new WaitForSeconds(2);
		ItemManager.isHome = true;
		ItemManager.isPassCampaign = false;
		CrossAdsManager.Instance.HideFloatAds();

		// Random.Range with int bounds excludes the upper bound, so rand is 0 or 1 and each menu
		// track has an even chance.
		int rand = UnityEngine.Random.Range(0 , 2);
		if (rand == 0)
		{
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU1);
		}
		else
		{
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2);
		}

		btnSingleplayer.onClick.AddListener(() => { ClickSingleplayer(); });

		btnMultiplayer.onClick.AddListener(() => {ClickMultiplayer();});

		btnUpgrade.onClick.AddListener(() => { ClickUpgrade(); });

		btnDailyTask.onClick.AddListener(() => { ClickDailyTask(); });

		btnLeader.onClick.AddListener(() => { ClickLeaderboard(); });

		btnService.onClick.AddListener(() => { ClickService(); });

		btnClan.onClick.AddListener(() => { ClickClan(); });
		
		btnVip.onClick.AddListener((() => { ClickVip(); }));
		
		btnFirsttime.onClick.AddListener(() => { ClickStartpack(); });

		btnCard.onClick.AddListener(() => { ClickCard(); });
		btnSpin.onClick.AddListener(() => { ClickSpin(); });

		btnAvatar.onClick.AddListener(() => { ClickAvatar(); });

		txtLevelMax.text = "Lv " + PlayerPrefs.GetInt("Level",0);
		
		// The leaderboard button is hidden while the device reports no network.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			btnLeader.gameObject.SetActive(false);
		}
		else
		{
			btnLeader.gameObject.SetActive(true);
		}

		SetAvatarFB();
		CheckShowAvatar(true);
		CheckStartpackSale();
		// When boss data arrives and a daily quest asked for the boss world, the flag is cleared
		// and ClickBossWorld loads the scene, provided the boss world is running.
		DungRequestBehaviour.mReadDataBossWorld.RequestDataBoss((bool callback) =>
		{
			if (DailyQuestManager.isGoBossWorld)
			{
				DailyQuestManager.isGoBossWorld = false;
				ClickBossWorld();
			}
		}, null);
		// A pending daily-quest jump opens its panel and returns at once, so the best-sale check,
		// the visit counter, the recommendations and the daily-gift logic are all skipped on this
		// visit.
		if (DailyQuestManager.isGoSpin)
		{
			SpinController.Instance.Show();
			DailyQuestManager.isGoSpin = false;
			return;
		}
		else if (DailyQuestManager.isGoInvite)
		{
			UIService.Instance.Show();
			DailyQuestManager.isGoInvite = false;
			return;
		}
		else if (DailyQuestManager.isGoChest)
		{
			SpinController.Instance.Show();
			return;
		}
		else
		{
			StartCoroutine(WaitCheckBestSale());
		}

		// Recommendations appear only when no best sale is running, from the second home visit on,
		// and only after the first return reward has been granted. Priority: level 12+ without a
		// PvP game gets multiplayer; otherwise level 20+ gets clan if untried; otherwise level 16+
		// gets boss world, or the event if it is live.
		ItemManager.countGoHome++;
		if (!GAMESTATE.isBestSale && ItemManager.countGoHome > 1)
		{
			if (PlayerPrefs.GetInt("DayReturn", 0) != 0)
			{
				if (PlayerPrefs.GetInt("Level", 0) >= 12 && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_PVP, 0) == 0)
				{
					UIRecommendPlay.Instance.Show(TypeRecommendPlay.Multi);
				}
				else if (PlayerPrefs.GetInt("Level", 0) >= 20)
				{
					if (PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN, 0) == 0)
					{
						UIRecommendPlay.Instance.Show(TypeRecommendPlay.Clan);
					}
				}
				else if (PlayerPrefs.GetInt("Level", 0) >= 16)
				{
					if (GAMESTATE.isBossWorldGoing && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_BOSSWORLD, 0) == 0)
					{
						UIRecommendPlay.Instance.Show(TypeRecommendPlay.BossWorld);
					}
					else if (GAMESTATE.GetEvent && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_EVENT, 0) == 0)
					{
						UIRecommendPlay.Instance.Show(TypeRecommendPlay.Event);
					}
				}
			}
		}


		DailyQuestManager.instance.ActiveDailyQuest();
		DailyQuestManager.SavePrefCurrent();
		CheckNotifiQuest();

		// A zero "DayNew" means no day has been recorded, so today's day and year are stored and
		// no gift is given.
		if (PlayerPrefs.GetInt("DayNew", 0) == 0)
		{
			PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear);
			PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);
		}
		else
		{
			dayReturn = PlayerPrefs.GetInt("DayReturn", 0);
			int allDay = PlayerPrefs.GetInt("AllDayReturn", 0);
			// Three cases stop here with no gift: level 2 or lower, a clock year earlier than the
			// stored one, or a gift already claimed today (day of year not past "DayNew"). When
			// dayReturn is 0 the same-day check is skipped, so the first gift can be given on the
			// first-run day.
			if (PlayerPrefs.GetInt("Level", 0) <= 2)
			{
				ItemManager.isCheckRentGun = true;
				return;
			}
			else if (TimeFromToGoogle.Instance.Now().Year < PlayerPrefs.GetInt("YearNew", 0))
			{
				ItemManager.isCheckRentGun = true;
				return;
			}
			else if (dayReturn != 0)
			{
				if (TimeFromToGoogle.Instance.Now().DayOfYear <= PlayerPrefs.GetInt("DayNew", 0))
				{
					ItemManager.isCheckRentGun = true;
					return;
				}
			}
			
			// A streak counts only when today is exactly the day after "DayNew"; for example,
			// "DayNew" 100 and today 101 gives allDay+1, while today 103 resets allDay to 0.
			if (TimeFromToGoogle.Instance.Now().DayOfYear == PlayerPrefs.GetInt("DayNew", 0) + 1)
			{
				ItemManager.isCheckRentGun = false;
				allDay++;
			}
			else
			{
				allDay = 0;
			}

			// The gift day wraps in a 28-day cycle: 27 becomes 28, and 28 becomes 1.
			if (dayReturn < 28)
			{
				dayReturn++;
			}
			else
			{
				dayReturn = 1;
			}
			
			UIDailyGiftNew.Instance.Show(dayReturn);
			
			PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear);
			PlayerPrefs.SetInt("DayReturn", dayReturn);
			PlayerPrefs.SetInt("ActiveDay", PlayerPrefs.GetInt("ActiveDay",0) + 1);
			PlayerPrefs.SetInt("AllDayReturn", allDay);

			FBManager.Instance.PutEventFB("AllDayReturn", allDay);
			FBManager.Instance.PutEventFB("DayReturn", dayReturn);
			FBManager.Instance.PutEventFB("ActiveDay", PlayerPrefs.GetInt("ActiveDay"));
			// The new day resets the daily-quest pref, then quests are activated and saved again
			// so the notification dot reflects the fresh set.
			PlayerPrefs.SetInt("IsNewDailyQuest1",0);
			DailyQuestManager.instance.ActiveDailyQuest();
			DailyQuestManager.SavePrefCurrent();
			CheckNotifiQuest();
		}
	}

	private IEnumerator WaitCheckBestSale()
	{
		// The two-second delay comes before the offer is chosen and shown.
		yield return new WaitForSeconds(2);
		if (GAMESTATE.isBestSale)
		{
			// Type 6 is shown directly; any other type starts the pack walk in CheckBestSalePack,
			// which sets ItemManager.packBestSaling before ShowBestSale reads it.
			if (GAMESTATE.dataBestSale.type == 6)
			{
				ShowBestSale(6);
				ItemManager.packBestSaling = 6;
			}
			else
			{
				CheckBestSalePack(GAMESTATE.dataBestSale.type);
				ShowBestSale(ItemManager.packBestSaling);
			}
				

			// The best-sale popup opens by itself only while ItemManager.isBestSaleShowed is
			// false; the start-pack button is hidden either way while a best sale runs.
			if (!ItemManager.isBestSaleShowed)
			{
				UIBestSale.Instance.Show(ItemManager.packBestSaling);
			}
			btnFirsttime.gameObject.SetActive(false);
			Singleton<GoldInapp>.Instance.ActiveSpriteSale();
		}
		else
		{
			btnFirsttime.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The quest dot is only ever switched on here, never off.
	/// </summary>
	public void CheckNotifiQuest()
	{
		if (DailyQuestManager.GetNotifiCation())
		{
			notiQuest.SetActive(true);
		}
	}
	
	public void CheckStartpackSale()
	{
		int countBuy = 0;
		// Counts the four start packs bought, keys "StartPackNew1" to "StartPackNew4".
		for (int i = 1; i < 5; i++)
		{
			if (PlayerPrefs.GetInt("StartPackNew" + i, 0) == 1)
			{
				countBuy++;
			}
		}

		if (countBuy == 4)
		{
			isStart = false;
			SetIconSale();
			txtFirsttime.text = LocalizationManager.Instance.GetLocalizedValue("title_sale");
		}
		else
		{
			if (PlayerPrefs.GetInt("Pass3Days") == 1)
			{
				isStart = false;
				SetIconSale();
				txtFirsttime.text = LocalizationManager.Instance.GetLocalizedValue("title_sale");
			}
			else
			{
				isStart = true;
				txtFirsttime.text = LocalizationManager.Instance.GetLocalizedValue("title_firsttime");
			}
		}
	}

	/// <summary>
	/// Maps the "ItemSale" pref to the button art: 10 is gold and 12 is crystal; 0-3, 9, 11, 14 and
	/// 15 are a pack; 4 is a ticket; 5-8, 13 and 16 are a ship. For ticket and ship sales the extra
	/// icon is shown. Any other value keeps the current sprite and leaves the icon hidden.
	/// </summary>
	public void SetIconSale()
	{
		iconShip.SetActive(false);
		if (PlayerPrefs.GetInt("ItemSale") == 10)
		{
			btnFirsttime.GetComponent<Image>().sprite = sprSaleGold;
		}
		else if (PlayerPrefs.GetInt("ItemSale") == 12)
		{
			btnFirsttime.GetComponent<Image>().sprite = sprSaleCrystal;
		}
		else if (PlayerPrefs.GetInt("ItemSale") == 4)
		{
			iconShip.SetActive(true);
			btnFirsttime.GetComponent<Image>().sprite = sprSaleTicket;
		}
		else if (PlayerPrefs.GetInt("ItemSale") >= 0 && PlayerPrefs.GetInt("ItemSale") <= 3)
		{
			btnFirsttime.GetComponent<Image>().sprite = sprSalePack;
		}else if (PlayerPrefs.GetInt("ItemSale") == 9 ||PlayerPrefs.GetInt("ItemSale") == 11
		                                               ||PlayerPrefs.GetInt("ItemSale") == 14
		                                               ||PlayerPrefs.GetInt("ItemSale") == 15)
		{
			btnFirsttime.GetComponent<Image>().sprite = sprSalePack;

		}else if (PlayerPrefs.GetInt("ItemSale") >= 5 && PlayerPrefs.GetInt("ItemSale") <= 8)
		{
			iconShip.SetActive(true);
			btnFirsttime.GetComponent<Image>().sprite = sprSaleShip;
		}
		else if (PlayerPrefs.GetInt("ItemSale") == 13 || PlayerPrefs.GetInt("ItemSale") == 16)
		{
			iconShip.SetActive(true);
			btnFirsttime.GetComponent<Image>().sprite = sprSaleShip;
		}

		// Picks the icon art; ship sales index listSprShip from 0 to 5, so the list needs at least
		// six sprites.
		switch (PlayerPrefs.GetInt("ItemSale"))
		{
			case 4:
			{
				iconShip.GetComponent<Image>().sprite = sprTicket;
				iconShip.GetComponent<Image>().SetNativeSize();
				break;
			}
			case 5:
			{
				iconShip.GetComponent<Image>().sprite = listSprShip[0];
				break;
			}
			case 6:
			{
				iconShip.GetComponent<Image>().sprite = listSprShip[1];
				break;
			}
			case 7:
			{
				iconShip.GetComponent<Image>().sprite = listSprShip[2];
				break;
			}
			case 8:
			{
				iconShip.GetComponent<Image>().sprite = listSprShip[3];
				break;
			}
			case 13:
			{
				iconShip.GetComponent<Image>().sprite = listSprShip[4];
				break;
			}
			case 16:
			{
				iconShip.GetComponent<Image>().sprite = listSprShip[5];
				break;
			}
		}

		// activeInHierarchy also depends on the parents, so the icon is resized only when it is
		// actually visible.
		if (iconShip.activeInHierarchy)
		{
			iconShip.GetComponent<Image>().SetNativeSize();
		}

		btnFirsttime.GetComponent<Image>().SetNativeSize();
	}

	public void ActiveSalePack()
	{
		// The x2 purchase flags are cleared before the best-sale check, so they reset even when
		// the method returns early.
		PlayerPrefs.SetInt("x2Inapp1", 0);
		PlayerPrefs.SetInt("x2Inapp2", 0);
		PlayerPrefs.SetInt("x2Inapp3", 0);
		PlayerPrefs.SetInt("x2Inapp4", 0);
		PlayerPrefs.SetInt("x2Inapp5", 0);
		PlayerPrefs.SetInt("x2Inapp6", 0);
		PlayerPrefs.SetInt("x2Crystal", 0);
		if (GAMESTATE.isBestSale)
		{
			return;
		}

		// Above level 3, a random sale dialog is shown; gold or crystal sales (10, 12) also switch
		// the in-app sale sprite, and the start-pack button is then refreshed.
		if (PlayerPrefs.GetInt("Level", 0) > 3)
		{
			DialogSaleItem.Instance.ShowRandom(() => { });
		}

		if (PlayerPrefs.GetInt("ItemSale") == 10 || PlayerPrefs.GetInt("ItemSale") == 12)
		{
			Singleton<GoldInapp>.Instance.ActiveSpriteSale();
		}

		CheckStartpackSale();
	}

	#region FUNCTION BUTTON CLICK

	public void ClickService()
	{
		CheckShowAvatar(false);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		UIService.Instance.Show();
	}

	public void ClickStartpack()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (!isStart)
		{
			// Out-of-range "ItemSale" values do nothing on click.
			if (PlayerPrefs.GetInt("ItemSale", 0) < 0 || PlayerPrefs.GetInt("ItemSale", 0) >= maxPackSale)
			{
				return;
			}
			else
			{
				DialogSaleItem.Instance.Show(PlayerPrefs.GetInt("ItemSale", 0));
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("Pass3Days", 0) == 1 )
			{
				StartPackController.Instance.Show();
				return;
			}
			
			// If the current start pack is already bought, ItemManager moves on and the local
			// index follows. For example, pack 4 bought gives 5, which opens the full start-pack
			// list instead of a single recommendation.
			int targetPack = ItemManager.Instance.GetCurrentStartPack();
			if (PlayerPrefs.GetInt("StartPackNew" + targetPack, 0) == 1)
			{
				ItemManager.Instance.SetCurrentStartPack();
				targetPack++;
			}

			if (targetPack >= 5)
			{
				StartPackController.Instance.Show();
			}
			else
			{
				UIRecommendStartpack.Instance.Show(targetPack);
			}
		}
	}
	
	void ClickLeaderboard()
	{
		ItemManager.isLoginFBInvite = false;
		ItemManager.isHome = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// With FirebaseManager.GEttop30 set and the ABI server in use, the player's own row is
		// sent first, then global, country and endless data load in turn through OnResultGlobal,
		// OnResultCountry and OnResultEndless. A false result at any step stops the chain without
		// loading the scene. Otherwise Firebase fetches the top scores and the scene loads only on
		// success.
		if (FirebaseManager.GEttop30)
		{
			if (GameContext.Instance.usingAbiServerForGlobalLeaderboard)
			{
				UIWating.Instance.Show();
				dataUpdateLeaderboard.RequestLeaderBoardGlobal(GetUserScore());
				dataLeaderBoardGlobal.RequestLeaderBoardGlobal(OnResultGlobal, OnError);
			}
			else
			{
				FirebaseManager.Instance.Gettop30scorebylive((callback =>
				{					
					Debug.Log(callback);
					if (callback)
						Singleton<WaitScene>.Instance.LoadScene("NewLeaderBoard");
					else
						return;
				}));
			}
		}
		else
		{
			Singleton<WaitScene>.Instance.LoadScene("NewLeaderBoard");
		}
	}

	// The player's own leaderboard row from the saved state, as DungRequestBehaviour.ConvertToUser reads one back:
	// the best ship owned (h its index) with its limit and power, the best endless wave, the campaign stars.
	BraroTo.Data.UserScore GetUserScore()
	{
		// Ships 4 to 10 are scanned upward, so the highest owned index wins; with none owned it
		// stays 3 and h becomes 2. For example, ship 7 reads "LimitPower7" and "PowerUpShip7" and
		// gives h 6.
		int bestShip = 3;
		for (int i = 4; i <= 10; i++)
		{
			if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0) == 1)
			{
				bestShip = i;
			}
		}
		BraroTo.Data.UserScore score = new BraroTo.Data.UserScore();
		score.n = PlayerPrefs.GetString("NameUser", "NoName");
		score.k = PlayerPrefs.GetString("currentID");
		score.a = PlayerPrefs.GetInt("highScoreKey");
		score.b = PlayerPrefs.GetInt("highestEndlessWave");
		score.c = PlayerPrefs.GetInt("Level");
		score.d = AchivermentManager.totalStarCampain;
		score.e = ItemManager.combatPower;
		score.f = PlayerPrefs.GetInt("LimitPower" + bestShip);
		score.g = PlayerPrefs.GetInt("PowerUpShip" + bestShip);
		score.h = bestShip - 1;
		score.idCountry = PlayerPrefs.GetString("countryCode");
		score.pvpPoint = PlayerPrefs.GetInt("RankPoint");
		score.vip = PlayerPrefs.GetInt("Vip");
		return score;
	}

	public void ClickClan()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (GAMESTATE.isClan)
		{

			// The level default here is 1, so a missing pref still fails the level-20 check.
			if (PlayerPrefs.GetInt("Level", 1) < timeCheckPack)
			{
				DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, timeCheckPack), null, null, "Clan");
				return;
			}
			
			// Clans need a saved player id; without one the name-input panel is shown instead of
			// joining.
			if (!String.IsNullOrEmpty(PlayerPrefs.GetString("currentID")))
			{
				GAMESTATE.user_id = PlayerPrefs.GetString("currentID");
				GAMESTATE.name = PlayerPrefs.GetString("NameUser", string.Empty);
				ChatHandler.Instance.Disconnected();
				Singleton< DungRequestBehaviour>.Instance.InitClan(); 
			}
			else
			{
				UIInputName.Instance.Show();
			}
			
		}
		else
		{
			DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon));
		}

	}
	
	void ClickVip()
	{
		ItemManager.isHome = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Singleton<WaitScene>.Instance.LoadScene("Vip");
	}

	void ClickDailyTask()
	{
		ItemManager.isHome = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Singleton<WaitScene>.Instance.LoadScene("DailyTask");
	}

	void ClickUpgrade()
	{
		ItemManager.isHome = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Singleton<WaitScene>.Instance.LoadScene("Upgrade");
	}

	void ClickMultiplayer()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		ChatHandler.Instance.Disconnected();
		string auto = string.Empty;
		// A failed connection check leaves the player on the home scene with isHome still true.
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		ItemManager.isHome = false;
		Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
	}

	void ClickBossWorld()
	{
		if (GAMESTATE.isBossWorldGoing)
		{
			ItemManager.isHome = false;
			Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
			Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
		}
	}

	void ClickChat()
	{
	
	}

	void ClickSingleplayer()
	{
		ChatHandler.Instance.Disconnected();
		ItemManager.isHome = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
	}

	void ClickCard()
	{
		ItemManager.isHome = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Singleton<WaitScene>.Instance.LoadScene("Card");
	}
	
	void ClickSpin()
	{
		CheckShowAvatar(false);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		SpinController.Instance.Show();
	}

	/// <summary>
	/// The avatar frame and backObj are always in opposite states.
	/// </summary>
	public void CheckShowAvatar(bool isShow)
	{
		backObj.SetActive(!isShow);
		avatarFrame.SetActive(isShow);
	}
	
	void SetAvatarFB()
	{
		// Only a logged-in Facebook user gets a profile picture; otherwise imgAvatar keeps its
		// current sprite.
		if (FB.IsLoggedIn)
		{
			user = GAMESTATE.Us;
			
			Setimagewithid(imgAvatar, user.k);
		}
	}

	public void Setimagewithid(Image ava, string id)
	{
		// Fetches the picture through the Graph API. An error or a missing texture leaves the
		// image untouched; on success the sprite is cut as a 111×111 rect from the texture's
		// bottom-left, the size asked for in the query.
		FB.API(Getpicture(id, 111, 111), HttpMethod.GET, (Facebook.Unity.IGraphResult result) =>
		{
			if (result.Error != null)
			{
				return;
			}

			if (result.Texture == null)
			{
				return;
			}


			if (result.Texture != null)
			{
				ava.sprite = Sprite.Create(result.Texture, new Rect(0f, 0f, 111f, 111f), new Vector2(0.5f, 0.5f));
			} 
		});
	}
	public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null,
		bool onlyURL = false)
	{
		// Builds a Graph path. For example, id "42" with width and height 111 gives
		// "/42/picture?g&width=111&height=111"; with no options the path has no query.
		string url = string.Format("/{0}/picture", facebookID);
		string query = width != null ? "&width=" + width.ToString() : "";
		query += height != null ? "&height=" + height.ToString() : "";
		query += type != null ? "&type=" + type : "";
		query += onlyURL ? "&redirect=false" : "";
		if (query != "")
			url += ("?g" + query);
		return url;
	}

	void ClickAvatar()
	{
		user = GAMESTATE.Us;
		UIFriendLeaderboard.Instance.Show(user, imgAvatar.sprite, true);
	}
	#endregion
	

	#region BESTSALE

	void ClickBestSale()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		UIBestSale.Instance.Show(ItemManager.packBestSaling);
	}

	void ShowBestSale(int targetPack)
	{
		// The first showing of a pack stores a deadline 20 days from the synced UTC time and marks
		// it saved, and CheckBestSalePack reads it back. Clearing "SaveDaySale" there lets the
		// next showing write a new deadline.
		if (PlayerPrefs.GetInt("SaveDaySale" + targetPack, 0) == 0)
		{
			ItemManager.Instance.WriteTimestamp("TimeBestSale"+targetPack,TimeFromToGoogle.Instance.UtcNow().AddDays(20));
			PlayerPrefs.SetInt("SaveDaySale" + targetPack, 1);
		}
		
		// Within local days of year 326 to 329 the Friday object replaces the per-pack one;
		// outside that window only pack numbers 1 to 6 light an object.
		if (DateTime.Now.DayOfYear >= 326 && DateTime.Now.DayOfYear <= 329)
		{
			objBestSaleFriday.SetActive(true);
		}
		else
		{
			switch (targetPack)
			{
				case 1:
					objBestSaleCrystal.SetActive(true);
					break;
				case 2:
					objBestSaleGold.SetActive(true);
					break;
				case 3:
					objBestSaleTicket.SetActive(true);
					break;
				case 4:
					objBestSaleTerminator.SetActive(true);
					break;
				case 5:
					objBestSaleEpic.SetActive(true);
					break;
				case 6:
					objBestSaleBall.SetActive(true);
					break;
			}
		}
	

		btnFirsttime.gameObject.SetActive(false);
		btnBestSale.gameObject.SetActive(true);
		// A listener is added on each call.
		btnBestSale.onClick.AddListener(() => { ClickBestSale(); });
	}
	#endregion

	#region AD TEST
	public void ClickInitAdmob()
	{
		// Switches the ad network that ItemManager.typeAds reports before starting that network's
		// manager.
		ItemManager.typeAds = ItemManager.TypeAds.ADMOB;
		Singleton<AdmobManager>.Instance.Init();
	}

	public void ClickInitIron()
	{
		ItemManager.typeAds = ItemManager.TypeAds.IRONSOURCE;
		Singleton<IronSourceManager>.Instance.Init();
	}

	public void ClickShowAdmobVideo()
	{
		// Hands the ad manager a coroutine that shows a "Done!" dialog half a second after it
		// starts.
		Singleton<AdmobManager>.Instance.AddAction(ShowDone());
		Singleton<AdmobManager>.Instance.ShowVideo();
	}
	
	public void ClickShowAdmobInter()
	{
		Singleton<AdmobManager>.Instance.ShowInterstitial();
	}

	public void ClickShowIronVideo()
	{
		Singleton<IronSourceManager>.Instance.AddAction(ShowDone());
		Singleton<IronSourceManager>.Instance.ShowVideoAds();
	}
	
	public void ClickShowIronInter()
	{
		Singleton<IronSourceManager>.Instance.ShowInterAd();
	}

	IEnumerator ShowDone()
	{
		yield return new WaitForSeconds(0.5f);
		DialogConfirm.Instance.Show("Done!");
	}
	#endregion

	void OnResultGlobal(bool resuft)
	{
		if (resuft)
		{
			dataLeaderBoardCountry.RequestLeaderBoardCountry(OnResultCountry, OnError);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Shared error handler for each leaderboard request; it closes the waiting panel with the
	/// error text.
	/// </summary>
	void OnError(string error)
	{
		UIWating.Instance.Hide(error);
	}

	void OnResultCountry(bool resuft)
	{
		if (resuft)
		{
			dataTopEndless.Request(OnResultEndless);
		}
		else
		{
			return;
		}
	}

	void OnResultEndless(bool resuft)
	{
		UIWating.Instance.Hide();
		Singleton<WaitScene>.Instance.LoadScene("NewLeaderBoard");
	}

	/// <summary>
	/// Packs are tested in order 1 to 5, and each test either settles ItemManager.packBestSaling or
	/// moves on. countDay is the stored deadline's day of year minus today's, floored at 0; a
	/// missing timestamp defaults to now and gives 0. A pack is skipped while countDay is 1 to 19.
	/// For example, 5 days after a 20-day deadline was written countDay is 15, so the pack is
	/// skipped, while on the day it was written countDay is 20 and it is kept.
	/// </summary>
	void CheckBestSalePack(int targetPack)
	{
		if (targetPack == 1)
		{
			countCheck++;
			timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale"+targetPack, TimeFromToGoogle.Instance.UtcNow().AddDays(0));
			int countDay = timeBestSale.DayOfYear - TimeFromToGoogle.Instance.UtcNow().DayOfYear;
			Debug.Log(countDay + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
			if (countDay < 0)
				countDay = 0;
			// Pack 1 is also skipped when GoldInapp.CheckCrystal(500) is true, pack 2 when
			// CheckGold(500000) is true, and pack 4 when "SpaceShipNew9" is 1.
			if (GoldInapp.Instance.CheckCrystal(500) || (countDay < timeCheckPack && countDay != 0))
			{
				targetPack++;
				Debug.Log(targetPack);
			}
			else
			{
				ItemManager.packBestSaling = targetPack;
				// Choosing a pack clears its saved flag so ShowBestSale writes a fresh 20-day
				// deadline.
				PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
			}				

		}
		if (targetPack == 2)
		{
			countCheck++;
			timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale"+targetPack, TimeFromToGoogle.Instance.UtcNow().AddDays(0));
			int countDay = timeBestSale.DayOfYear - TimeFromToGoogle.Instance.UtcNow().DayOfYear;
			Debug.Log(countDay + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
			if (countDay < 0)
				countDay = 0;
			if (GoldInapp.Instance.CheckGold(500000) || (countDay < timeCheckPack && countDay != 0))
			{
				targetPack++;
				Debug.Log(targetPack);
			}
			else
			{
				ItemManager.packBestSaling = targetPack;
				PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
			}				

		}
		if (targetPack == 3)
		{
			countCheck++;
			timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale"+targetPack, TimeFromToGoogle.Instance.UtcNow().AddDays(0));
			int countDay = timeBestSale.DayOfYear - TimeFromToGoogle.Instance.UtcNow().DayOfYear;
			Debug.Log(countDay + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
			if (countDay < 0)
				countDay = 0;
			if ((countDay < timeCheckPack && countDay != 0))
			{
				targetPack++;
				Debug.Log(targetPack);
			}
			else
			{
				ItemManager.packBestSaling = targetPack;
				PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
			}				

		}
		if (targetPack == 4)
		{
			countCheck++;
			timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale"+targetPack, TimeFromToGoogle.Instance.UtcNow().AddDays(0));
			int countDay = timeBestSale.DayOfYear - TimeFromToGoogle.Instance.UtcNow().DayOfYear;
			Debug.Log(countDay + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
			if (countDay < 0)
				countDay = 0;
			if (PlayerPrefs.GetInt("SpaceShipNew9", 0) == 1 || (countDay < timeCheckPack && countDay != 0))
			{
				targetPack++;
				Debug.Log(targetPack);
			}
			else
			{
				ItemManager.packBestSaling = targetPack;
				PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
			}				

		}
		if (targetPack == 5)
		{
			countCheck++;
			timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale"+targetPack, TimeFromToGoogle.Instance.UtcNow().AddDays(0));
			int countDay = timeBestSale.DayOfYear - TimeFromToGoogle.Instance.UtcNow().DayOfYear;
			Debug.Log(countDay + " " + TimeFromToGoogle.Instance.UtcNow().DayOfYear);
			if (countDay < 0)
				countDay = 0;
			// When pack 5 is skipped too, the walk wraps to pack 1. Starting at pack 1, countCheck
			// is 5 at this point, so one recursive pass runs; on that pass it reaches 10, and pack
			// 1 is chosen without any further test.
			if (countDay < timeCheckPack && countDay != 0)
			{
				targetPack = 1;
				Debug.Log(targetPack);
				if (countCheck <= 5)
					CheckBestSalePack(targetPack);
				else
				{
					ItemManager.packBestSaling = targetPack;
					Debug.Log("End:" + targetPack);
				}
			}
			else
			{
				PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
				ItemManager.packBestSaling = targetPack;
			}				

		}
	}
}
