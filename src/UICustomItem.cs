/*
 * Runs the pre-game loadout popup, shown before a campaign level or an endless run. Start wires
 * the buttons, restores the items recorded from the last run, and shows the difficulty selector
 * and the weekly-quest panel. Item buttons toggle boosters held as static flags and counts on
 * ItemManager, and spend gold when the player has none in stock. ClickStart and PlayCampaign check
 * the level and star gates, call RecordItemInGame so the next opening can restore the same
 * loadout, and then load a scene. ClickClose gives every selected item back to stock. Update and
 * ClaimWeekyQuest drive the weekly-quest countdown and its rewards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ABIPlugins;
using Localization;

public class UICustomItem : SingletonPopup<UICustomItem>
{
	/// <summary>
	/// 1-based week number from ItemManager, set by CheckCurrentQuest; minus one, it indexes
	/// listIconQuest and the quest-name lookup.
	/// </summary>
	private int currentWeek;

	/// <summary>
	/// 1-based weekly quest number, set by CheckCurrentQuest; minus one, it indexes
	/// WeekyQuestManager.listWeekyQuest for targets and rewards, and ClaimWeekyQuest reads it too.
	/// </summary>
	private int currentQuest;
	

	/// <summary>
	/// Spaceship preview sprites, indexed by ItemManager.startShip; slot 0 is the picture shown
	/// when no ship is chosen.
	/// </summary>
	[Header("Top Content")]
	public List<Sprite> listSprSpace;

	public Button btnBullet;

	public Button btnSuper;

	public Button btnHealth;

	public Button btnBomb;

	public Button btnShield;

	public Button btnSpaceship;

	public Text txtBullet;

	public Text txtSuper;

	public Text txtHealth;

	public Text txtBomb;

	public Text txtShield;

	public Image imgSpaceship;

	public Button btnClose;

	public Sprite sprSelect;

	public Sprite sprUnSelect;

	public GameObject botContentCampaign;

	public GameObject botContentEndless;

	public GameObject titleCampaign;

	public Text txtLevelCampaign;

	/// <summary>
	/// Button backgrounds, cached in Start and switched between sprSelect and sprUnSelect to mark
	/// whether an item is chosen.
	/// </summary>
	private Image imgBullet;

	private Image imgSuper;

	private Image imgHealth;

	private Image imgBomb;

	private Image imgShield;

	private Image imgSpace;

	[Header("Bot Content")]
	public List<Sprite> listSprMode;

	public Image imgMode;

	public Button btnBack;

	public Button btnNext;

	public Button btnStart;

	public Text txtGoldAward;

	public Text txtGoldAwardBonus;

	public Text txtRequire;

	public GameObject starRequire;

	/// <summary>
	/// Sum of the stored PassCampaign values for every unlocked level, worked out once in Start and
	/// compared with the star requirement of each difficulty.
	/// </summary>
	private int coutStar;

	/// <summary>
	/// Selected difficulty, kept between 0 and 2 because UpdateUI hides Back at 0 and Next at 2; it
	/// indexes listSprMode and is copied to GameManager.difficultLevelCampaign.
	/// </summary>
	private int index;

	[Header("Weeky Quest")]
	public GameObject requireObj;

	public Sprite[] listIconQuest;

	public Sprite sprHalloween;

	public Image imgItemQuest;

	public Text txtDesQuest;

	public Text txtQuestTarget;

	public Text txtTimeNextQuest;

	public Text txtValueTicket;

	public Text txtValueCoin;

	public Image imgQuestCoin;

	public Sprite sprCoin;

	public Sprite sprCrystal;

	public GameObject lockQuest;

	public GameObject arrowQuest;

	public GameObject questEnable;

	public GameObject questDisable;

	public GameObject btnClaim;

	/// <summary>
	/// Moment the quest countdown ends; UpdateTime loads it from the "TimeWaittingQuest" timestamp.
	/// </summary>
	private DateTime timeWaittingQuest;

	/// <summary>
	/// Time left until timeWaittingQuest; a value of zero or less means the quest is open.
	/// </summary>
	private TimeSpan countWaitting;

	/// <summary>
	/// Lets Update run the countdown; Update clears it once the wait ends and the quest is
	/// unlocked.
	/// </summary>
	private bool isCountTime;

	/// <summary>
	/// The Image fields must be cached before UpdateValueItem and AutoRecommentItem run, because
	/// both set their sprites. UpdateValueItem resets startShip to 0 before AutoRecommentItem may
	/// pick a recorded ship.
	/// </summary>
	private void Start()
	{
		ItemManager.shipRecommend = 0;
		btnClose.onClick.AddListener(delegate
		{
			ClickClose();
		});
		btnBullet.onClick.AddListener(delegate
		{
			ClickBullet();
		});
		btnSuper.onClick.AddListener(delegate
		{
			ClickSuper();
		});
		btnHealth.onClick.AddListener(delegate
		{
			ClickHealth();
		});
		btnBomb.onClick.AddListener(delegate
		{
			ClickBomb();
		});
		btnShield.onClick.AddListener(delegate
		{
			ClickShield();
		});
		btnSpaceship.onClick.AddListener(delegate
		{
			ClickSpaceShip();
		});
		btnBack.onClick.AddListener(delegate
		{
			ClickBackMode();
		});
		btnNext.onClick.AddListener(delegate
		{
			ClickNextMode();
		});
		// btnClaim is held as a GameObject so it can be shown or hidden, so its Button is fetched
		// here.
		btnClaim.GetComponent<Button>().onClick.AddListener(ClaimWeekyQuest);
		imgBullet = btnBullet.GetComponent<Image>();
		imgSuper = btnSuper.GetComponent<Image>();
		imgHealth = btnHealth.GetComponent<Image>();
		imgBomb = btnBomb.GetComponent<Image>();
		imgShield = btnShield.GetComponent<Image>();
		imgSpace = btnSpaceship.GetComponent<Image>();
		UpdateValueItem();
		AutoRecommentItem();
		CheckRecommentItem();
		txtLevelCampaign.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_level_with_value, GameManager.levelScene);
		// Each unlocked level adds its stored PassCampaign value, with 1 as the default. Three
		// levels stored as 1, 2 and 3 give coutStar = 6.
		coutStar = 0;
		for (int i = 1; i <= PlayerPrefs.GetInt("Level"); i++)
		{
			coutStar += PlayerPrefs.GetInt("PassCampaign" + i, 1);
		}
		// The selector opens on the stored pass value of this level, capped at 2. A stored 1 opens
		// medium (index 1), and 3 or more opens index 2.
		int curentLevel = GameManager.levelScene;
		int value = PlayerPrefs.GetInt("PassCampaign" + curentLevel, 1);
		index = value;
		if (index > 2)
		{
			index = 2;
		}
		UpdateUI();
		// The weekly quest needs more than three levels. UpdateTime has to run before
		// CheckCurrentQuest, which decides between the open and locked layouts from countWaitting.
		if (PlayerPrefs.GetInt("Level", 0) > 3)
		{
			Singleton<ItemManager>.Instance.UpdateTimeWeekyQuest();
			UpdateTime();
			if (countWaitting.TotalSeconds > 0.0)
			{
				isCountTime = true;
			}
			CheckCurrentQuest();
		}
		else
		{
			lockQuest.SetActive(true);
			arrowQuest.SetActive(false);
		}
	}

	/// <summary>
	/// Gold thresholds that CheckRecommentItem checks per item position; positions 0 to 4 match the
	/// prices the buy dialogs use for bullet, super, health, bomb and shield.
	/// </summary>
	private int[] priceOfItem = new int[6] { 1000, 2000, 5000, 4000, 3000, 500 };

	/// <summary>
	/// Highlight animators, indexed by the int value of RecommentItem; an item's click handler
	/// turns its animator off again.
	/// </summary>
	[Header("List Animator ")]
	public List<Animator> animatorItem = new List<Animator>();

	/// <summary>
	/// Runs only past level 3 and only on GAMESTATE.lastLoseLevel. It finds the first item, in
	/// order 0 to 5, whose "IsUsed" flag is unset and whose price the player can pay, and turns on
	/// its animation. It sets that flag, so the item is skipped while the flag stays set, and at
	/// most one item is highlighted per call.
	/// </summary>
	private void CheckRecommentItem()
	{
		if (PlayerPrefs.GetInt("Level", 0) <= 3 || GameManager.levelScene != GAMESTATE.lastLoseLevel)
		{
			return;
		}
		for (int i = 0; i < 6; i++)
		{
			RecommentItem index = (RecommentItem)i;
			if (PlayerPrefs.GetInt("IsUsed" + index, 0) == 0 && Singleton<GoldInapp>.Instance.CheckGold(priceOfItem[i]))
			{
				animatorItem[i].enabled = true;
				PlayerPrefs.SetInt("IsUsed" + index, 1);
				break;
			}
		}
	}

	/// <summary>
	/// Refreshes the difficulty selector for index: the arrow buttons, the mode sprite, the shared
	/// difficulty, the gold reward text and the star requirement.
	/// </summary>
	private void UpdateUI()
	{
		btnNext.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
		if (index == 0)
		{
			btnBack.gameObject.SetActive(false);
		}
		else if (index == 2)
		{
			btnNext.gameObject.SetActive(false);
		}
		imgMode.sprite = listSprMode[index];
		GameManager.difficultLevelCampaign = index;
		int curentLevel = GameManager.levelScene;
		int num = PlayerPrefs.GetInt("Level");
		int value = PlayerPrefs.GetInt("PassCampaign" + curentLevel, 1);
		// rate is 10 when the stored pass value of this level reaches index + 1, else 1. With a
		// stored value of 1, easy (index 0) gets 10 and medium gets 1.
		bool flag = value >= index + 1;
		int rate = (flag ? 10 : 1);
		EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
		int num2 = endGameGoldManager.TotalCampainGoldReward(curentLevel, index, rate, ItemManager.vip);
		// With the subscription set, a 20% bonus is shown next to the reward, truncated by the int
		// cast: 5,000 shows "+1,000".
		if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
		{
			int num3 = (int)(num2 * 0.2f);
			txtGoldAwardBonus.text = "+" + num3.ToString("n0");
		}
		else
		{
			txtGoldAwardBonus.text = string.Empty;
		}
		txtGoldAward.text = num2.ToString("n0");
		// Star requirement, using integer division. At level 10, easy is (10/8+1+0)*10 = 20,
		// medium is (10/6+1+0)*10 = 20, and hard is (10/4+1+1)*10 = 40. Easy never shows it,
		// because of the index != 0 test below.
		int num4 = (curentLevel / (8 - 2 * index) + 1 + index / 2) * 10;
		if (coutStar < num4 && index != 0)
		{
			starRequire.gameObject.SetActive(true);
			txtRequire.text = num4.ToString();
		}
		else
		{
			starRequire.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The endless layout swaps the bottom panel and hides the campaign title. Each mode hooks
	/// btnStart to ClickStart with its own flag before the popup opens.
	/// </summary>
	public void Show(bool isEndless)
	{
		if (isEndless)
		{
			botContentCampaign.SetActive(false);
			botContentEndless.SetActive(true);
			titleCampaign.SetActive(false);
			btnStart.onClick.AddListener(delegate
			{
				ClickStart(isEndless: true);
			});
		}
		else
		{
			btnStart.onClick.AddListener(delegate
			{
				ClickStart(isEndless: false);
			});
		}
		Show();
	}

	/// <summary>
	/// Shows the stock counts. Each booster reads "∞" above its own VIP level: bomb above 6, shield
	/// above 7, super above 8, health above 9. Bullets always show a count.
	/// </summary>
	private void UpdateValueItem()
	{
		string text = "∞";
		if (ItemManager.vip > 6)
		{
			txtBomb.text = text;
			txtBomb.fontSize = 60;
			txtBomb.resizeTextMaxSize = 60;
		}
		else
		{
			txtBomb.text = "X" + ItemManager.numBoom;
		}
		if (ItemManager.vip > 7)
		{
			txtShield.text = text;
			txtShield.fontSize = 60;
			txtShield.resizeTextMaxSize = 60;
		}
		else
		{
			txtShield.text = "X" + ItemManager.numShield;
		}
		if (ItemManager.vip > 8)
		{
			txtSuper.text = text;
			txtSuper.fontSize = 60;
			txtSuper.resizeTextMaxSize = 60;
		}
		else
		{
			txtSuper.text = "X" + ItemManager.numSuper;
		}
		if (ItemManager.vip > 9)
		{
			txtHealth.text = text;
			txtHealth.fontSize = 60;
			txtHealth.resizeTextMaxSize = 60;
		}
		else
		{
			txtHealth.text = "X" + ItemManager.numLife;
		}
		// The preview is reset to no ship here, and AutoRecommentItem may then choose one.
		txtBullet.text = "X" + ItemManager.numPower;
		ChangeImageSpaceship();
		ItemManager.startShip = 0;
	}

	/// <summary>
	/// When isChoose is false, index is ignored: slot 0 is shown with an unselected frame. When it
	/// is true, listSprSpace[index] is shown with a selected frame.
	/// </summary>
	public void ChangeImageSpaceship(int index = 0, bool isChoose = false)
	{
		if (!isChoose)
		{
			imgSpaceship.sprite = listSprSpace[0];
			imgSpace.sprite = sprUnSelect;
		}
		else
		{
			imgSpaceship.sprite = listSprSpace[index];
			imgSpace.sprite = sprSelect;
		}
		imgSpaceship.SetNativeSize();
	}

	/// <summary>
	/// Ticks the weekly-quest countdown while isCountTime is set. countWaitting is only recomputed
	/// in the else branch, so the unlock happens on the frame after the value reaches zero.
	/// </summary>
	private void Update()
	{
		if (isCountTime)
		{
			if (countWaitting.TotalSeconds <= 0.0)
			{
				questDisable.gameObject.SetActive(false);
				questEnable.gameObject.SetActive(true);
				btnClaim.SetActive(false);
				CheckCurrentQuest();
				// Opening the quest starts the next countdown, taken from timeCooldownQuest at the
				// current quest's position and saved as "CountDownWeekyQuest". ClaimWeekyQuest
				// reads it back.
				timeWaittingQuest = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(ItemManager.timeCooldownQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]);
				Singleton<ItemManager>.Instance.WriteTimestamp("CountDownWeekyQuest", timeWaittingQuest);
				isCountTime = false;
			}
			else
			{
				// At one day or more the day count is added: 1 day, 5 h, 3 min and 9 s shows "1
				// Days  05:03:09".
				countWaitting = timeWaittingQuest - Singleton<TimeFromToGoogle>.Instance.Now();
				if (countWaitting.Days >= 1)
				{
					txtTimeNextQuest.text = $"{countWaitting.Days:D1} Days  {countWaitting.Hours:D2}:{countWaitting.Minutes:D2}:{countWaitting.Seconds:D2}";
				}
				else
				{
					txtTimeNextQuest.text = $"{countWaitting.Hours:D2}:{countWaitting.Minutes:D2}:{countWaitting.Seconds:D2}";
				}
			}
		}
	}

	/// <summary>
	/// Blocks the campaign start when the difficulty is locked. Hard needs a stored pass value of
	/// at least 2, medium at least 1, and both need the star requirement that UpdateUI shows. If
	/// all pass, the popup hides and the callback records the loadout and loads "Loading".
	/// </summary>
	public void PlayCampaign()
	{
		int curentLevel = GameManager.levelScene;
		int num = PlayerPrefs.GetInt("Level");
		int num2 = PlayerPrefs.GetInt("PassCampaign" + curentLevel, 1);
		if (index == 2 && num2 < 2)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_hard_mode_first));
			return;
		}
		if (index == 1 && num2 < 1)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_pass_medium"));
			return;
		}
		// Same formula as in UpdateUI; the two must stay in step or the shown requirement will
		// differ from the one enforced.
		int num3 = (curentLevel / (8 - 2 * index) + 1 + index / 2) * 10;
		if (coutStar < num3 && index != 0)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_star));
			return;
		}
		DialogItemManager.check = true;
		Hide(delegate
		{
			GAMESTATE.recordlevelPlay = curentLevel;
			GAMESTATE.scrollLevelFirstTime = false;
			RecordItemInGame();
			Singleton<AnalysticManager>.Instance.PlayCampaignType(GameManager.levelScene, GameManager.difficultLevelCampaign);
			Singleton<WaitScene>.Instance.LoadScene("Loading");
		});
	}

	/// <summary>
	/// Campaign starts may go through the ship-recommendation popup first. Endless starts need
	/// level 4 and may offer to resume a saved run.
	/// </summary>
	private void ClickStart(bool isEndless)
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// The quest panel counts as available only while its open layout is active, that is, after
		// CheckCurrentQuest or Update switched questEnable on.
		if (questEnable.activeInHierarchy)
		{
			ItemManager.isQuestAvaiable = true;
		}
		else
		{
			ItemManager.isQuestAvaiable = false;
		}
		if (!isEndless)
		{
			// When a ship is recommended, UIRecommnedGun is shown and PlayCampaign is not called
			// here.
			ShipType recommendShipOnStart = TSingleton<ShipRecommender>.Instance.GetRecommendShipOnStart(GameManager.levelScene, (GameMode)GameManager.difficultLevelCampaign, ItemManager.startShip);
			if (recommendShipOnStart != ShipType.NoThing)
			{
				ItemManager.isRecommendShowFirst = false;
				ItemManager.shipRecommend = (int)recommendShipOnStart;
				SingletonPopup<UIRecommnedGun>.Instance.Show();
			}
			else
			{
				PlayCampaign();
			}
			return;
		}
		// Endless needs a stored Level of 4 or more.
		if (PlayerPrefs.GetInt("Level") < 4)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_pass3_level"));
			return;
		}
		int num = PlayerPrefs.GetInt("SaveLife", 0);
		// A saved run with lives left asks whether to resume. Yes keeps SaveGameNew at 1, and No
		// clears it and the relife flag. Both record the loadout and load "LoadingEndLess".
		if (PlayerPrefs.GetInt("SaveGameNew") == 1 && num > 0)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_you_want_continue"), delegate
			{
				PlayerPrefs.SetInt("SaveGameNew", 1);
				Hide(delegate
				{
					RecordItemInGame();
					Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
				});
			}, delegate
			{
				DialogItemManager.check = true;
				PlayerPrefs.SetInt("SaveGameNew", 0);
				GameManager.relifeInlevel = false;
				Hide(delegate
				{
					RecordItemInGame();
					Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
				});
			});
			return;
		}
		// A fresh endless run also resets the shared difficulty to 0.
		DialogItemManager.check = true;
		PlayerPrefs.SetInt("SaveGameNew", 0);
		GameManager.relifeInlevel = false;
		GameManager.difficultLevelCampaign = 0;
		Hide(delegate
		{
			RecordItemInGame();
			Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
		});
	}

	/// <summary>
	/// No bounds check is needed here, because UpdateUI hides Back at index 0 and Next at index 2.
	/// </summary>
	private void ClickBackMode()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		index--;
		UpdateUI();
	}

	private void ClickNextMode()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		index++;
		UpdateUI();
	}

	/// <summary>
	/// The item click handlers share one pattern. A click stops the item's highlight and marks it
	/// used for CheckRecommentItem. It then toggles the item: an active item is turned off and one
	/// unit goes back to stock; otherwise one unit is spent from stock, or a gold purchase dialog
	/// opens when stock is empty. Bullets have no VIP exemption.
	/// </summary>
	private void ClickBullet()
	{
		RecommentItem recommentItem = RecommentItem.ItemBullet;
		animatorItem[(int)recommentItem].enabled = false;
		imgBullet.sprite = sprUnSelect;
		PlayerPrefs.SetInt("IsUsed" + recommentItem, 1);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (ItemManager.powerUp)
		{
			ItemManager.powerUp = false;
			imgBullet.sprite = sprUnSelect;
			ItemManager.numPower++;
		}
		else if (ItemManager.numPower > 0)
		{
			ItemManager.powerUp = true;
			imgBullet.sprite = sprSelect;
			ItemManager.numPower--;
		}
		else
		{
			// The purchase turns the booster on directly, without touching numPower. Without
			// enough gold it offers the in-app store instead.
			SingletonPopup<UIDialogBuyItem>.Instance.Show(0, 1000, delegate
			{
				if (Singleton<GoldInapp>.Instance.CheckGold(1000))
				{
					Singleton<GoldInapp>.Instance.UpdateGold(-1000, SpendGold.ItemInGame);
					Singleton<AnalysticManager>.Instance.CustomItem("Bullet");
					ItemManager.powerUp = true;
					imgBullet.sprite = sprSelect;
				}
				else
				{
					SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
					{
						SingletonPopup<DialogInapp>.Instance.Show(0, overlay: true);
					});
				}
			});
		}
		// Called on every click; the count text below is refreshed right away, before any purchase
		// dialog has answered.
		Singleton<ItemManager>.Instance.UpdateNumPower(false);
		txtBullet.text = $"x{ItemManager.numPower}";
	}

	/// <summary>
	/// Same toggle as ClickBullet. From VIP 9 up the item can be turned on with no stock and
	/// nothing is spent.
	/// </summary>
	private void ClickSuper()
	{
		RecommentItem recommentItem = RecommentItem.ItemSuper;
		animatorItem[(int)recommentItem].enabled = false;
		imgSuper.sprite = sprUnSelect;
		PlayerPrefs.SetInt("IsUsed" + recommentItem, 1);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (ItemManager.superPower)
		{
			ItemManager.superPower = false;
			imgSuper.sprite = sprUnSelect;
			ItemManager.numSuper++;
		}
		else if (ItemManager.numSuper > 0 || ItemManager.vip > 8)
		{
			ItemManager.superPower = true;
			imgSuper.sprite = sprSelect;
			if (ItemManager.vip < 9)
			{
				ItemManager.numSuper--;
			}
		}
		else
		{
			SingletonPopup<UIDialogBuyItem>.Instance.Show(1, 2000, delegate
			{
				if (Singleton<GoldInapp>.Instance.CheckGold(2000))
				{
					Singleton<GoldInapp>.Instance.UpdateGold(-2000, SpendGold.ItemInGame);
					Singleton<AnalysticManager>.Instance.CustomItem("Super");
					ItemManager.superPower = true;
					imgSuper.sprite = sprSelect;
				}
				else
				{
					SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
					{
						SingletonPopup<DialogInapp>.Instance.Show(0, overlay: true);
					});
				}
			});
		}
		Singleton<ItemManager>.Instance.UpdateNumSuper(false);
		if (ItemManager.vip > 8)
		{
			txtSuper.text = "∞";
		}
		else
		{
			txtSuper.text = $"x{ItemManager.numSuper}";
		}
	}

	/// <summary>
	/// Same toggle as ClickBullet for health, with VIP 10 and up using it for free at a price of
	/// 5000.
	/// </summary>
	private void ClickHealth()
	{
		RecommentItem recommentItem = RecommentItem.ItemHeath;
		animatorItem[(int)recommentItem].enabled = false;
		imgHealth.sprite = sprUnSelect;
		PlayerPrefs.SetInt("IsUsed" + recommentItem, 1);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (ItemManager.life)
		{
			ItemManager.life = false;
			imgHealth.sprite = sprUnSelect;
			ItemManager.numLife++;
		}
		else if (ItemManager.numLife > 0 || ItemManager.vip > 9)
		{
			ItemManager.life = true;
			imgHealth.sprite = sprSelect;
			if (ItemManager.vip < 10)
			{
				ItemManager.numLife--;
			}
		}
		else
		{
			SingletonPopup<UIDialogBuyItem>.Instance.Show(2, 5000, delegate
			{
				if (Singleton<GoldInapp>.Instance.CheckGold(5000))
				{
					Singleton<AnalysticManager>.Instance.CustomItem("Health");
					Singleton<GoldInapp>.Instance.UpdateGold(-5000, SpendGold.ItemInGame);
					ItemManager.life = true;
					imgHealth.sprite = sprSelect;
				}
				else
				{
					SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
					{
						SingletonPopup<DialogInapp>.Instance.Show(0, overlay: true);
					});
				}
			});
		}
		Singleton<ItemManager>.Instance.UpdateNumLife(false);
		if (ItemManager.vip > 9)
		{
			txtHealth.text = "∞";
		}
		else
		{
			txtHealth.text = $"x{ItemManager.numLife}";
		}
	}

	/// <summary>
	/// Same toggle as ClickBullet for bombs, with VIP 7 and up using them for free at a price of
	/// 4000.
	/// </summary>
	private void ClickBomb()
	{
		RecommentItem recommentItem = RecommentItem.ItemBomb;
		animatorItem[(int)recommentItem].enabled = false;
		imgBomb.sprite = sprUnSelect;
		PlayerPrefs.SetInt("IsUsed" + recommentItem, 1);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (ItemManager.activeBoom)
		{
			ItemManager.activeBoom = false;
			imgBomb.sprite = sprUnSelect;
			ItemManager.numBoom++;
		}
		else if (ItemManager.numBoom > 0 || ItemManager.vip > 6)
		{
			ItemManager.activeBoom = true;
			imgBomb.sprite = sprSelect;
			if (ItemManager.vip < 7)
			{
				ItemManager.numBoom--;
			}
		}
		else
		{
			SingletonPopup<UIDialogBuyItem>.Instance.Show(3, 4000, delegate
			{
				if (Singleton<GoldInapp>.Instance.CheckGold(4000))
				{
					Singleton<AnalysticManager>.Instance.CustomItem("Bomb");
					Singleton<GoldInapp>.Instance.UpdateGold(-4000, SpendGold.ItemInGame);
					imgBomb.sprite = sprSelect;
					ItemManager.activeBoom = true;
				}
				else
				{
					SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
					{
						SingletonPopup<DialogInapp>.Instance.Show(0, overlay: true);
					});
				}
			});
		}
		Singleton<ItemManager>.Instance.UpdateNumBoom(false);
		if (ItemManager.vip > 6)
		{
			txtBomb.text = "∞";
		}
		else
		{
			txtBomb.text = $"x{ItemManager.numBoom}";
		}
	}

	/// <summary>
	/// Same toggle as ClickBullet for the shield (activeInvi), with VIP 8 and up using it for free
	/// at a price of 3000.
	/// </summary>
	private void ClickShield()
	{
		RecommentItem recommentItem = RecommentItem.ItemShield;
		animatorItem[(int)recommentItem].enabled = false;
		imgShield.sprite = sprUnSelect;
		PlayerPrefs.SetInt("IsUsed" + recommentItem, 1);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (ItemManager.activeInvi)
		{
			ItemManager.activeInvi = false;
			imgShield.sprite = sprUnSelect;
			ItemManager.numShield++;
		}
		else if (ItemManager.numShield > 0 || ItemManager.vip > 7)
		{
			ItemManager.activeInvi = true;
			imgShield.sprite = sprSelect;
			if (ItemManager.vip < 8)
			{
				ItemManager.numShield--;
			}
		}
		else
		{
			SingletonPopup<UIDialogBuyItem>.Instance.Show(4, 3000, delegate
			{
				if (Singleton<GoldInapp>.Instance.CheckGold(3000))
				{
					Singleton<AnalysticManager>.Instance.CustomItem("Shield");
					Singleton<GoldInapp>.Instance.UpdateGold(-3000, SpendGold.ItemInGame);
					ItemManager.activeInvi = true;
					imgShield.sprite = sprSelect;
				}
				else
				{
					SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
					{
						SingletonPopup<DialogInapp>.Instance.Show(0, overlay: true);
					});
				}
			});
		}
		Singleton<ItemManager>.Instance.UpdateNumShield(false);
		if (ItemManager.vip > 7)
		{
			txtShield.text = "∞";
		}
		else
		{
			txtShield.text = $"x{ItemManager.numShield}";
		}
	}

	/// <summary>
	/// Only opens the ship chooser; no ship state changes here.
	/// </summary>
	private void ClickSpaceShip()
	{
		RecommentItem recommentItem = RecommentItem.ItemSpaceShip;
		animatorItem[(int)recommentItem].enabled = false;
		imgSpace.sprite = sprUnSelect;
		PlayerPrefs.SetInt("IsUsed" + recommentItem, 1);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		SingletonPopup<UIChooseSpaceship>.Instance.Show();
	}

	/// <summary>
	/// Closing gives back every selected item: one unit of the chosen ship's stock and one unit for
	/// each active booster, with every flag cleared. When UIGameplay exists, the give-back runs
	/// after the hide and then "Home" loads; otherwise it runs at once and the popup just hides.
	/// </summary>
	private void ClickClose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (UIGameplay.instance != null)
		{
			Hide(delegate
			{
				imgSpaceship.sprite = listSprSpace[0];
				// The ship count key is "NumSpaceship" plus startShip + 1. It pairs with the
				// decrement in AutoRecommentItem, where startShip 1 took from "NumSpaceship2".
				// With no ship chosen it increments "NumSpaceship1".
				PlayerPrefs.SetInt("NumSpaceship" + (1 + ItemManager.startShip), PlayerPrefs.GetInt("NumSpaceship" + (1 + ItemManager.startShip), 0) + 1);
				ItemManager.startShip = 0;
				if (ItemManager.life)
				{
					ItemManager.life = false;
					ItemManager.numLife++;
					Singleton<ItemManager>.Instance.UpdateNumLife(false);
				}
				if (ItemManager.powerUp)
				{
					ItemManager.powerUp = false;
					ItemManager.numPower++;
					Singleton<ItemManager>.Instance.UpdateNumPower(false);
				}
				if (ItemManager.superPower)
				{
					ItemManager.superPower = false;
					ItemManager.numSuper++;
					Singleton<ItemManager>.Instance.UpdateNumSuper(false);
				}
				if (ItemManager.activeBoom)
				{
					ItemManager.activeBoom = false;
					ItemManager.numBoom++;
					Singleton<ItemManager>.Instance.UpdateNumBoom(false);
				}
				if (ItemManager.activeInvi)
				{
					ItemManager.activeInvi = false;
					ItemManager.numShield++;
					Singleton<ItemManager>.Instance.UpdateNumShield(false);
				}
				Singleton<WaitScene>.Instance.LoadScene("Home");
			});
			return;
		}
		imgSpaceship.sprite = listSprSpace[0];
		PlayerPrefs.SetInt("NumSpaceship" + (1 + ItemManager.startShip), PlayerPrefs.GetInt("NumSpaceship" + (1 + ItemManager.startShip), 0) + 1);
		ItemManager.startShip = 0;
		if (ItemManager.life)
		{
			ItemManager.life = false;
			ItemManager.numLife++;
			Singleton<ItemManager>.Instance.UpdateNumLife(false);
		}
		if (ItemManager.powerUp)
		{
			ItemManager.powerUp = false;
			ItemManager.numPower++;
			Singleton<ItemManager>.Instance.UpdateNumPower(false);
		}
		if (ItemManager.superPower)
		{
			ItemManager.superPower = false;
			ItemManager.numSuper++;
			Singleton<ItemManager>.Instance.UpdateNumSuper(false);
		}
		if (ItemManager.activeBoom)
		{
			ItemManager.activeBoom = false;
			ItemManager.numBoom++;
			Singleton<ItemManager>.Instance.UpdateNumBoom(false);
		}
		if (ItemManager.activeInvi)
		{
			ItemManager.activeInvi = false;
			ItemManager.numShield++;
			Singleton<ItemManager>.Instance.UpdateNumShield(false);
		}
		Hide();
	}

	/// <summary>
	/// Loads the current week and quest and fills in the icon, the rewards and the progress. It
	/// chooses the open or locked layout from countWaitting, so UpdateTime or Update must have set
	/// that value first.
	/// </summary>
	public void CheckCurrentQuest()
	{
		currentWeek = Singleton<ItemManager>.Instance.GetCurrentWeek();
		currentQuest = Singleton<ItemManager>.Instance.GetCurrentWeekyQuest();
		if (ItemManager.isHalloween)
		{
			imgItemQuest.sprite = sprHalloween;
		}
		else
		{
			imgItemQuest.sprite = listIconQuest[currentWeek - 1];
		}
		imgItemQuest.SetNativeSize();
		txtValueTicket.text = "x" + WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1;
		txtValueCoin.text = WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2.ToString("n0");
		// Quests 11 and 12 pay reward2 in crystals rather than coins; ClaimWeekyQuest makes the
		// same split.
		if (currentQuest == 11 || currentQuest == 12)
		{
			imgQuestCoin.sprite = sprCrystal;
		}
		else
		{
			imgQuestCoin.sprite = sprCoin;
		}
		imgQuestCoin.SetNativeSize();
		// The open layout shows progress. Once the collected count reaches the target it shows
		// target/target and the Claim button, so overshoot is not displayed.
		if (countWaitting.TotalSeconds <= 0.0)
		{
			requireObj.SetActive(true);
			questDisable.SetActive(false);
			questEnable.SetActive(true);
			if (ItemManager.isHalloween)
			{
				txtDesQuest.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_collect_weeky) + " <Color=#13FF00FF>Pumpkins</Color>";
			}
			else
			{
				txtDesQuest.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_collect_weeky) + " <Color=#13FF00FF>" + WeekyQuestManager.instance.listWeekyQuest[currentWeek - 1].questName + "</Color>";
			}
			if (Singleton<ItemManager>.Instance.GetItemWeekyQuest() < WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].target)
			{
				txtQuestTarget.text = Singleton<ItemManager>.Instance.GetItemWeekyQuest() + "/" + WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].target;
			}
			else
			{
				txtQuestTarget.text = WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].target + "/" + WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].target;
				btnClaim.SetActive(true);
			}
		}
		else
		{
			// While the cooldown runs, progress always shows 0 of the target.
			requireObj.SetActive(false);
			questDisable.SetActive(true);
			questEnable.SetActive(false);
			txtQuestTarget.text = "0/" + WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].target;
		}
	}

	/// <summary>
	/// Pays out the current quest, clears its progress and moves the quest sequence on. It then
	/// sets the next wait and restarts the countdown.
	/// </summary>
	private void ClaimWeekyQuest()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Singleton<AnalysticManager>.Instance.DoneQuest(currentQuest);
		btnClaim.SetActive(false);
		Singleton<ItemManager>.Instance.SetTicketMiniship(WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1);
		// Clan points are 200 per ticket: a reward1 of 3 gives 600.
		Singleton<DungRequestBehaviour>.Instance.ContributeClanPoint(ClanPointSupply.WeeklyQuest, 200 * WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1);
		DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 7);
		if (currentQuest != 11 && currentQuest != 12)
		{
			Singleton<GoldInapp>.Instance.UpdateGold(WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2, CollectGold.WeekyQuest);
			int[] itemIDs = new int[2] { 34, 1 };
			int[] itemCounts = new int[2]
			{
				WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1,
				WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2
			};
			UIRewardAll.instance.ShowItem(itemIDs, itemCounts);
		}
		else
		{
			Singleton<GoldInapp>.Instance.UpdateCrystal(WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2, CollectCrystal.WeekyQuest);
			int[] itemIDs2 = new int[2] { 34, 2 };
			int[] itemCounts2 = new int[2]
			{
				WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1,
				WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2
			};
			UIRewardAll.instance.ShowItem(itemIDs2, itemCounts2);
		}
		// Progress is cleared before the quest number moves on, so the next quest starts at 0.
		Singleton<ItemManager>.Instance.SetItemWeekyQuest(0);
		Singleton<AnalysticManager>.Instance.CollectTicket(WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1, CollectTicket.Quest.ToString());
		// After quest 12 the sequence resets. VIP 12 and above can play again at once, because
		// both timestamps are set to now; others wait until ItemManager.timeRemainQuest.
		if (Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() == 12)
		{
			Singleton<ItemManager>.Instance.SetCurrentWeekyQuest(isReset: true);
			if (PlayerPrefs.GetInt("Vip", 0) >= 12)
			{
				Singleton<ItemManager>.Instance.WriteTimestamp("TimeWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now());
				Singleton<ItemManager>.Instance.WriteTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now());
			}
			else
			{
				timeWaittingQuest = ItemManager.timeRemainQuest;
				Singleton<ItemManager>.Instance.WriteTimestamp("TimeWaittingQuest", timeWaittingQuest);
			}
			requireObj.SetActive(false);
			Debug.Log("Reset Quest");
		}
		else
		{
			// The pending cooldown is read before the quest advances. If none is stored, Now is
			// passed as the fallback.
			DateTime dateTime = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now());
			TimeSpan timeSpan = dateTime - Singleton<TimeFromToGoogle>.Instance.Now();
			Singleton<ItemManager>.Instance.SetCurrentWeekyQuest(isReset: false);
			// VIP 12 and above get no cooldown. Otherwise an expired cooldown starts a fresh one
			// from the new quest's timeCooldownQuest entry, and a running one is carried over into
			// "TimeWaittingQuest".
			if (PlayerPrefs.GetInt("Vip", 0) >= 12)
			{
				timeWaittingQuest = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0.0);
				Debug.Log(ItemManager.timeCooldownQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]);
				Singleton<ItemManager>.Instance.WriteTimestamp("CountDownWeekyQuest", timeWaittingQuest);
			}
			else if (timeSpan.TotalSeconds <= 0.0)
			{
				timeWaittingQuest = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(ItemManager.timeCooldownQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]);
				Debug.Log(ItemManager.timeCooldownQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]);
				Singleton<ItemManager>.Instance.WriteTimestamp("CountDownWeekyQuest", timeWaittingQuest);
			}
			else
			{
				Debug.Log(timeSpan.TotalSeconds);
				timeWaittingQuest = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeSpan.TotalSeconds);
				Singleton<ItemManager>.Instance.WriteTimestamp("TimeWaittingQuest", timeWaittingQuest);
				UIChooseLevel.instance.UpdateTime();
			}
			Debug.Log("Next Quest");
		}
		// UpdateTime replaces timeWaittingQuest with the stored "TimeWaittingQuest", so the
		// countdown shown follows that key rather than a "CountDownWeekyQuest" value set above.
		UpdateTime();
		isCountTime = true;
		CheckCurrentQuest();
		UIChooseLevel.instance.CheckQuestAvailable();
	}

	/// <summary>
	/// Loads the quest deadline with Now as the fallback, then works out the time left. A deadline
	/// already passed gives zero or less, which counts as open.
	/// </summary>
	private void UpdateTime()
	{
		timeWaittingQuest = Singleton<ItemManager>.Instance.ReadTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now());
		countWaitting = timeWaittingQuest - Singleton<TimeFromToGoogle>.Instance.Now();
	}

	/// <summary>
	/// Saves each booster's on/off state as 1 or 0, plus the chosen ship slot. AutoRecommentItem
	/// reads them the next time Start runs.
	/// </summary>
	public void RecordItemInGame()
	{
		if (ItemManager.powerUp)
		{
			PlayerPrefs.SetInt("RecordItemPowerUp", 1);
		}
		else
		{
			PlayerPrefs.SetInt("RecordItemPowerUp", 0);
		}
		if (ItemManager.superPower)
		{
			PlayerPrefs.SetInt("RecordItemSuperPower", 1);
		}
		else
		{
			PlayerPrefs.SetInt("RecordItemSuperPower", 0);
		}
		if (ItemManager.life)
		{
			PlayerPrefs.SetInt("RecordItemLife", 1);
		}
		else
		{
			PlayerPrefs.SetInt("RecordItemLife", 0);
		}
		if (ItemManager.activeBoom)
		{
			PlayerPrefs.SetInt("RecordItemActiveBoom", 1);
		}
		else
		{
			PlayerPrefs.SetInt("RecordItemActiveBoom", 0);
		}
		if (ItemManager.activeInvi)
		{
			PlayerPrefs.SetInt("RecordItemActiveInvi", 1);
		}
		else
		{
			PlayerPrefs.SetInt("RecordItemActiveInvi", 0);
		}
		if (ItemManager.startShip != 0)
		{
			PlayerPrefs.SetInt("RecordItemStartShip", ItemManager.startShip);
		}
		else
		{
			PlayerPrefs.SetInt("RecordItemStartShip", 0);
		}
	}

	/// <summary>
	/// Reselects the loadout saved by RecordItemInGame. An item is reselected only when stock or
	/// VIP level allows, and it spends stock the same way a click does. No gold is ever spent here.
	/// </summary>
	public void AutoRecommentItem()
	{
		if (PlayerPrefs.GetInt("RecordItemPowerUp", 0) != 0 && ItemManager.numPower > 0)
		{
			ItemManager.powerUp = true;
			imgBullet.sprite = sprSelect;
			ItemManager.numPower--;
			txtBullet.text = $"x{ItemManager.numPower}";
			Singleton<ItemManager>.Instance.UpdateNumPower(false);
		}
		if (PlayerPrefs.GetInt("RecordItemSuperPower", 0) != 0 && (ItemManager.numSuper > 0 || ItemManager.vip > 8))
		{
			ItemManager.superPower = true;
			imgSuper.sprite = sprSelect;
			if (ItemManager.vip < 9)
			{
				ItemManager.numSuper--;
			}
			Singleton<ItemManager>.Instance.UpdateNumSuper(false);
			if (ItemManager.vip > 8)
			{
				txtSuper.text = "∞";
			}
			else
			{
				txtSuper.text = $"x{ItemManager.numSuper}";
			}
		}
		if (PlayerPrefs.GetInt("RecordItemLife", 0) != 0 && (ItemManager.numLife > 0 || ItemManager.vip > 9))
		{
			ItemManager.life = true;
			imgHealth.sprite = sprSelect;
			if (ItemManager.vip < 10)
			{
				ItemManager.numLife--;
			}
			Singleton<ItemManager>.Instance.UpdateNumLife(false);
			if (ItemManager.vip > 9)
			{
				txtHealth.text = "∞";
			}
			else
			{
				txtHealth.text = $"x{ItemManager.numLife}";
			}
		}
		if (PlayerPrefs.GetInt("RecordItemActiveBoom", 0) != 0 && (ItemManager.numBoom > 0 || ItemManager.vip > 6))
		{
			ItemManager.activeBoom = true;
			imgBomb.sprite = sprSelect;
			if (ItemManager.vip < 7)
			{
				ItemManager.numBoom--;
			}
			Singleton<ItemManager>.Instance.UpdateNumBoom(false);
			if (ItemManager.vip > 6)
			{
				txtBomb.text = "∞";
			}
			else
			{
				txtBomb.text = $"x{ItemManager.numBoom}";
			}
		}
		if (PlayerPrefs.GetInt("RecordItemActiveInvi", 0) != 0 && (ItemManager.numShield > 0 || ItemManager.vip > 7))
		{
			ItemManager.activeInvi = true;
			imgShield.sprite = sprSelect;
			if (ItemManager.vip < 8)
			{
				ItemManager.numShield--;
			}
			Singleton<ItemManager>.Instance.UpdateNumShield(false);
			if (ItemManager.vip > 7)
			{
				txtShield.text = "∞";
			}
			else
			{
				txtShield.text = $"x{ItemManager.numShield}";
			}
		}
		// Recorded slot n uses stock key "NumSpaceship" plus n + 1 and shows listSprSpace[n]. Each
		// slot has its own VIP level for free use, and slot 9 has none.
		switch (PlayerPrefs.GetInt("RecordItemStartShip", 0))
		{
		case 1:
			if (PlayerPrefs.GetInt("NumSpaceship2", 0) > 0 || ItemManager.vip > 2)
			{
				PlayerPrefs.SetInt("NumSpaceship2", PlayerPrefs.GetInt("NumSpaceship2", 0) - 1);
				ItemManager.startShip = 1;
				ChangeImageSpaceship(1, isChoose: true);
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt("NumSpaceship3", 0) > 0 || ItemManager.vip > 2)
			{
				PlayerPrefs.SetInt("NumSpaceship3", PlayerPrefs.GetInt("NumSpaceship3", 0) - 1);
				ItemManager.startShip = 2;
				ChangeImageSpaceship(2, isChoose: true);
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt("NumSpaceship4", 0) > 0 || ItemManager.vip > 5)
			{
				PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) - 1);
				ItemManager.startShip = 3;
				ChangeImageSpaceship(3, isChoose: true);
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt("NumSpaceship5", 0) > 0 || ItemManager.vip > 6)
			{
				PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) - 1);
				ItemManager.startShip = 4;
				ChangeImageSpaceship(4, isChoose: true);
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt("NumSpaceship6", 0) > 0 || ItemManager.vip > 7)
			{
				PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) - 1);
				ItemManager.startShip = 5;
				ChangeImageSpaceship(5, isChoose: true);
			}
			break;
		case 6:
			if (PlayerPrefs.GetInt("NumSpaceship7", 0) > 0 || ItemManager.vip > 8)
			{
				PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) - 1);
				ItemManager.startShip = 6;
				ChangeImageSpaceship(6, isChoose: true);
			}
			break;
		case 7:
			if (PlayerPrefs.GetInt("NumSpaceship8", 0) > 0 || ItemManager.vip > 9)
			{
				PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) - 1);
				ItemManager.startShip = 7;
				ChangeImageSpaceship(7, isChoose: true);
			}
			break;
		case 8:
			if (PlayerPrefs.GetInt("NumSpaceship9", 0) > 0 || ItemManager.vip > 9)
			{
				PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) - 1);
				ItemManager.startShip = 8;
				ChangeImageSpaceship(8, isChoose: true);
			}
			break;
		// Slot 9 is restored only with stock in hand; no VIP level makes it free.
		case 9:
			if (PlayerPrefs.GetInt("NumSpaceship10", 0) > 0)
			{
				PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) - 1);
				ItemManager.startShip = 9;
				ChangeImageSpaceship(9, isChoose: true);
			}
			break;
		}
	}
}
