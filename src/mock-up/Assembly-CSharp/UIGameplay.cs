/*
 * Drives the in-game interface around a match: it wires the pause and result-screen buttons,
 * handles the back key, plays background music, runs the revive flow and routes every exit (home,
 * replay, next level, upgrade, PvP replay or re-search) to a scene load. Most exits first ask the
 * AdmobManager handler for the next ad action, then show an interstitial, a sale popup through
 * CheckShowInapp, or nothing, and finish in a callback. CheckShowInapp shows a popup whose close
 * callback hands an integer code to CheckClickClose, which resumes the flow that started it. State
 * is shared through static fields on GameManager and ItemManager, PlayerPrefs keys and the static
 * instance set in Awake.
 */
using ABIPlugins;
using System;
using System.Collections;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGameplay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts reach the current gameplay UI only after this component has
	/// woken.
	/// </summary>
	public static UIGameplay instance;
	/// <summary>
	/// Gold price of a boss revive, indexed by GameManager.Instance.dieByBossCampaign minus one; 35
	/// entries, e.g. boss 1 costs 5000 and boss 6 costs 20000.
	/// </summary>
	public static int[] reviveGoldBoss = new int[]
	{
		5000,
		5000,
		10000,
		10000,
		10000,
		20000,
		20000,
		20000,
		20000,
		30000,
		30000,
		30000,
		30000,
		30000,
		40000,
		40000,
		40000,
		40000,
		40000,
		40000,
		50000,
		50000,
		50000,
		50000,
		50000,
		50000,
		50000,
		60000,
		60000,
		60000,
		60000,
		60000,
		60000,
		60000,
		60000
	};

	/// <summary>
	/// Crystal price of a boss revive, indexed like reviveGoldBoss and also 35 entries; boss 1
	/// costs 1 crystal and boss 6 costs 2.
	/// </summary>
	public static int[] reviveCrystalBoss = new int[]
	{
		1,
		1,
		1,
		1,
		1,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4
	};
	public Button btnPause;
	public GameObject fxWin;
	public GameObject fxLose;
	public GameObject dialogWin;
	public GameObject dialogLose;
	public GameObject dialogOutOfTime;
	public GameObject dialogEndless;
	public GameObject dialogSaveMe;
	public GameObject dialogSpecialResult;
	public Score scoreController;
	public GameObject uiObj;
	public GameObject bgDark;

	public UIRecommendInGame uiRecommend;

	public UIDoubleGold uiDoubleGold;

	public UIQuestProgress uiQuest;

	public bool isShowReviveBoss = false;

	[Header("Win")]
	public Button btnHomeWin;
	public Button btnHome;
	public Button btnReplayWin;
	public Button btnNext;

	[Header("Lose")]
	public Button btnUpgrade;
	public Button btnHomeLose;
	public Button btnHomeTournament;
	public Button btnReplayLose;
	public Button btnHelp;

	[Header("PVP")]
	public Button btnReplayPVPWin;
	public Button btnRefindWin;
	public Button btnReplayPVPLose;
	public Button btnRefindLose;

	public Text txtRelifeCrystal;

	public bool isEvent;

	public bool endless;
	public bool bossLevel;

	/// <summary>
	/// Used as the tab passed to DialogInapp when gold runs out, and checked against 81 in
	/// ClickHelp.
	/// </summary>
	public int indexShow;

	/// <summary>
	/// Number of crystal revives bought; it selects the crystal price in ClickRelifeCrystal and the
	/// label shown in ShowSaveMe.
	/// </summary>
	private int countRelife;

	/// <summary>
	/// Set to true by both replay handlers before any ad or scene change.
	/// </summary>
	public bool isClickReplay;

	[Header("BossWord")]
	public Text userActive;

	public bool isBossWorld;
	public CameraFollow mCamera;

	/// <summary>
	/// Current state of the player's BoxCollider2D as toggled by BoxEnable; starts enabled.
	/// </summary>
	private bool isEnable = true;

	public int countBgMusic = 0;

	private int lastBgMusic = 0;

	/// <summary>
	/// Publishes this instance and loads the quest card drop rate, which defaults to 0 when the key
	/// was never saved.
	/// </summary>
	private void Awake()
	{
		instance = this;
		ItemManager.dropRateQuest = PlayerPrefs.GetInt("CardQuestDrop", 0);
	}

	/// <summary>
	/// Each listener is added only when its button is assigned, so a result screen may leave any of
	/// them empty.
	/// </summary>
	private void Start()
	{
		bool isBossCampaign = GameManager.Instance.bossCampaign;
		if (btnPause != null)
		{
			btnPause.onClick.AddListener(delegate
			{
				ClickPause();
			});
		}
		PlayMusicBackground();
        if (btnHomeWin != null)
        {
            btnHomeWin.onClick.AddListener(delegate
            {
                ClickHomeWin();
            });
        }

        if (btnHome != null)
        {
            btnHome.onClick.AddListener(delegate
            {
                ClickHome();
            });
        }

        if (btnReplayWin != null)
        {
            btnReplayWin.onClick.AddListener(delegate
            {
                ClickReplayWin();
            });
        }

        if (btnNext != null)
        {
            btnNext.onClick.AddListener(delegate
            {
                ClickNextLevel();
            });
        }

        if (btnUpgrade != null)
        {
            btnUpgrade.onClick.AddListener(delegate
            {
                ClickUpgrade();
            });
        }

        if (btnHomeLose != null)
        {
            btnHomeLose.onClick.AddListener(delegate
            {
                ClickHomeLose();
            });
        }

        if (btnHomeTournament != null)
        {
            btnHomeTournament.onClick.AddListener(delegate
            {
                ClickHomeTournament();
            });
        }

        if (btnReplayLose != null)
        {
            btnReplayLose.onClick.AddListener(delegate
            {
                ClickReplayLose();
            });
        }

        if (btnReplayPVPWin != null)
        {
            btnReplayPVPWin.onClick.AddListener(delegate
            {
                ClickReplay();
            });
        }

        if (btnRefindWin != null)
        {
            btnRefindWin.onClick.AddListener(delegate
            {
                ClickRefind();
            });
        }

        if (btnReplayPVPLose != null)
        {
            btnReplayPVPLose.onClick.AddListener(delegate
            {
                ClickReplay();
            });
        }

        if (btnRefindLose != null)
        {
            btnRefindLose.onClick.AddListener(delegate
            {
                ClickRefind();
            });
        }

        if (btnHelp != null)
        {
            btnHelp.onClick.AddListener(delegate
            {
                ClickHelp();
            });
        }

        // In the tutorial the pause button is hidden, matching the tutorial guards in ClickPause
        // and Update.
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            btnPause.gameObject.SetActive(false);
        }

        // The quest panel appears only from saved level 4 on and only when quests are available
        // and the panel is assigned.
        if (PlayerPrefs.GetInt("Level", 0) >= 4 && ItemManager.isQuestAvaiable && uiQuest != null)
        {
            uiQuest.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// In the boss world a fixed track plays and the random choice is skipped.
	/// </summary>
	public void PlayMusicBackground()
	{
		if (GameManager.Instance.isBossWorld)
		{
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_BOSS_WORLD, true);
			return;
		}
		// The first draw is stored as lastBgMusic and the loop redraws until the value differs
		// from it, so the track played is one of the other three values in 0..3.
		int num = UnityEngine.Random.Range(0, 4);
		this.lastBgMusic = num;
		while (num == this.lastBgMusic)
		{
			num = UnityEngine.Random.Range(0, 4);
		}
		switch (num)
		{
		case 0:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY1, true);
			break;
		case 1:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY2, true);
			break;
		case 2:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY3, true);
			break;
		case 3:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY4, true);
			break;
		}
	}

	/// <summary>
	/// Hides the HUD root and the pause button; the button is optional, the root object is not.
	/// </summary>
	public void HideUiObj()
	{
		this.uiObj.SetActive(false);
		if (this.btnPause != null)
		{
			this.btnPause.gameObject.SetActive(false);
		}
	}

	public void ShowUiObj()
	{
		this.uiObj.SetActive(true);
		if (this.btnPause != null)
		{
			this.btnPause.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Pausing is refused before the second move, while waiting for the win and in the tutorial;
	/// otherwise the endless run is saved before the pause popup opens.
	/// </summary>
	private void ClickPause()
	{
		if (GameManager.Instance.countMove < 2 || GameManager.state == GameManager.State.WaitWin || TSingleton<GameContext>.Instance.isTutorial)
		{
			return;
		}
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		GameManager.Instance.SaveEndless();
        SingletonPopup<UIPause>.Instance.PauseActive();
	}

	/// <summary>
	/// The back key is ignored in the tutorial and in both multiplayer modes. Otherwise the first
	/// matching case wins: an open save-me dialog, then the win or endless dialogs, then the win
	/// states and ad pause (which swallow the key), then an already paused game, which is resumed.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (TSingleton<GameContext>.Instance.isTutorial)
			{
				return;
			}

			if (GameManager.Instance.multiPlayer)
			{
				return;
			}

			if (GameManager.Instance.fourPvP)
			{
				return;
			}

			if (dialogSaveMe != null && dialogSaveMe.activeInHierarchy)
			{
                // A popup stacked over the save-me dialog is closed first; only with an empty
                // stack does the key skip the revive offer.
                if (PopupManager.Instance.popupStacks.Count > 0)
                {
                    PopupManager.Instance.popupStacks.Peek().Hide();
                }
                else
                {
                    UISaveMe.instance.ClickSkip();
                }
            }
			else if (dialogWin != null && dialogWin.activeInHierarchy)
			{
				dialogWin.SetActive(false);
			}
			else if (dialogEndless != null && dialogEndless.activeInHierarchy)
			{
				dialogEndless.SetActive(false);
			}
			else if (GameManager.state == GameManager.State.WaitWin)
			{
			}
			else if (GameManager.state == GameManager.State.Win)
			{
			}
			else if (GameManager.state == GameManager.State.ShowWin)
			{
			}
			else if (GameManager.state == GameManager.State.WinMulti)
			{
			}
			else if (GameManager.state == GameManager.State.LoseMulti)
			{
			}
			else if (GAMESTATE.isPauseAds)
			{
			}
			else if (Time.timeScale == 0f)
			{
				if (SingletonPopup<UIPause>.Instance != null)
				{
					SingletonPopup<UIPause>.Instance.ClickResume();
				}
			}
			else if (SingletonPopup<UIPause>.Instance != null)
			{
				// Same guards as ClickPause, repeated because this path calls PauseActive
				// directly.
				if (GameManager.Instance.countMove < 2 || GameManager.state == GameManager.State.WaitWin || TSingleton<GameContext>.Instance.isTutorial)
				{
					return;
				}
				SingletonPopup<UIPause>.Instance.PauseActive();
			}
			else if (SingletonPopup<DialogPauseAds>.Instance != null)
			{
				SingletonPopup<DialogPauseAds>.Instance.ClickResume();
			}
		}
	}

	/// <summary>
	/// Shows an interstitial from whichever ad network is configured and loads the Tournament scene
	/// in its callback; with neither network set nothing happens.
	/// </summary>
	private void ClickHomeTournament()
	{
		if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
		{
			Singleton<IronSourceManager>.Instance.ShowInterAd(delegate
			{
				Singleton<WaitScene>.Instance.LoadScene("Tournament");
			});
			return;
		}
		if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
		{
			Singleton<AdmobManager>.Instance.ShowInterstitial(delegate
			{
				Singleton<WaitScene>.Instance.LoadScene("Tournament");
			});
		}
	}

	/// <summary>
	/// In the tutorial, finishing marks the first tutorial passed and goes to level selection;
	/// otherwise the rating prompt may come before the usual ad and home flow.
	/// </summary>
	private void ClickHomeWin()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ItemManager.isPvpFullSkill = false;
		ItemManager.EnableSkinSuperLeague();
		ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		if (TSingleton<GameContext>.Instance.isTutorial)
		{
			Player.PassFirstToutorial();
			Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
		}
		else
		{
			if (this.isEvent)
			{
				Singleton<WaitScene>.Instance.LoadScene("Event");
			}
			// The rating prompt appears only in a first game, after level 4 or 8, while RateGame
			// is still 0 and outside events; accepting stores RateGame as 1 so it never returns,
			// declining still goes through the ad check.
			if (ItemManager.statusFirstGame && (GameManager.levelScene == 4 || GameManager.levelScene == 8) && PlayerPrefs.GetInt("RateGame", 0) == 0 && !GameManager.Instance.isEvent)
			{
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_do_you_like_game), delegate
                {
                    PlayerPrefs.SetInt("RateGame", 1);
                    Application.OpenURL("market://details?id=com.example.game");
                    this.LoadHomeOrEvent();
                }, delegate
                {
                    this.CheckShowAdClickHome();
                }, string.Empty);
			}
			else
			{
				this.CheckShowAdClickHome();
			}
		}
	}

	/// <summary>
	/// Clears the per-match power-up flags and restores full volume before leaving. PvP rooms are
	/// left before loading EndLessChose; single player goes Home after CheckShowAd.
	/// </summary>
	public void ClickHome()
	{
		ItemManager.isPvpFullSkill = false;
		ItemManager.EnableSkinSuperLeague();
		ItemManager.isPause = false;
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		ItemManager.life = false;
		ItemManager.powerUp = false;
		ItemManager.superPower = false;
		AudioListener.volume = 1f;
		if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
            ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
			TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
			{
				Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
			});
			return;
		}
		this.CheckShowAd(delegate
		{
			Singleton<WaitScene>.Instance.LoadScene("Home");
		});
	}

	/// <summary>
	/// Unlike CheckShowAdClickHome, an InAppShow action is not handled here: every action other
	/// than AdmobShow runs the callback at once, and so does AdmobShow when no ad network is set.
	/// </summary>
	private void CheckShowAd(Action callback)
	{
		AdShowAction nextAdShowAction = Singleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
		if (nextAdShowAction == AdShowAction.AdmobShow)
		{
			if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
			{
				Singleton<IronSourceManager>.Instance.ShowInterAd(callback);
				return;
			}
			if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
			{
				Singleton<AdmobManager>.Instance.ShowInterstitial(callback);
				return;
			}
			callback();
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Same reset as ClickHome, but PvP players go through LoadHomeOrEvent after leaving the room
	/// and single player uses the home ad flow.
	/// </summary>
	private void ClickHomeLose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ItemManager.isPvpFullSkill = false;
		ItemManager.EnableSkinSuperLeague();
		ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		ItemManager.isPause = false;
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		ItemManager.life = false;
		ItemManager.powerUp = false;
		ItemManager.superPower = false;
		if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
            ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
			TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
			{
				this.LoadHomeOrEvent();
			});
		}
		else
		{
			this.CheckShowAdClickHome();
		}
	}

	/// <summary>
	/// Ends in LoadHomeOrEvent on every path, either directly, after an interstitial, or after the
	/// sale popup started with code 4 is closed.
	/// </summary>
	public void CheckShowAdClickHome()
	{
		AdShowAction nextAdShowAction = Singleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
		if (nextAdShowAction == AdShowAction.AdmobShow)
		{
			if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
			{
				Singleton<IronSourceManager>.Instance.ShowInterAd(delegate
				{
					this.LoadHomeOrEvent();
				});
			}
			else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
			{
				Singleton<AdmobManager>.Instance.ShowInterstitial(delegate
				{
					this.LoadHomeOrEvent();
				});
			}
			else
			{
				this.LoadHomeOrEvent();
			}
		}
		else if (nextAdShowAction == AdShowAction.InAppShow)
		{
			this.CheckShowInapp(4);
		}
		else
		{
			this.LoadHomeOrEvent();
		}
	}

	/// <summary>
	/// Events win over PvP, so an event match always returns to the Event scene; PvP leaves the
	/// room before loading EndLessChose.
	/// </summary>
	private void LoadHomeOrEvent()
	{
		if (GameManager.Instance.isEvent)
		{
			Singleton<WaitScene>.Instance.LoadScene("Event");
		}
		else if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
            ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
			TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
			{
				Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
			});
		}
		else
		{
			Singleton<WaitScene>.Instance.LoadScene("Home");
		}
	}

	/// <summary>
	/// Boss campaign replays reload the boss loader and level 0 goes to Upgrade; otherwise the win
	/// dialog gives way to the item picker, possibly after the rating prompt, an interstitial or a
	/// sale popup (code 1).
	/// </summary>
	private void ClickReplayWin()
	{
		this.isClickReplay = true;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (GameManager.Instance.bossCampaign)
		{
			Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
			return;
		}
		if (GameManager.levelScene == 0)
		{
			Singleton<WaitScene>.Instance.LoadScene("Upgrade");
			return;
		}
		if (ItemManager.statusFirstGame && (GameManager.levelScene == 4 || GameManager.levelScene == 8) && PlayerPrefs.GetInt("RateGame", 0) == 0)
		{
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_do_you_like_game), delegate
            {
                PlayerPrefs.SetInt("RateGame", 1);
                Application.OpenURL("market://details?id=com.example.game");
                this.dialogWin.SetActive(false);
                SingletonPopup<UICustomItem>.Instance.Show(false);
            }, delegate
            {
                this.dialogWin.SetActive(false);
                SingletonPopup<UICustomItem>.Instance.Show(false);
            }, string.Empty);
		}
		else
		{
			AdShowAction nextAdShowAction = Singleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
			if (nextAdShowAction == AdShowAction.AdmobShow)
			{
				if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
				{
					Singleton<IronSourceManager>.Instance.ShowInterAd(delegate
					{
						this.dialogWin.SetActive(false);
                        SingletonPopup<UICustomItem>.Instance.Show(false);
					});
				}
				else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
				{
					Singleton<AdmobManager>.Instance.ShowInterstitial(delegate
					{
						this.dialogWin.SetActive(false);
                        SingletonPopup<UICustomItem>.Instance.Show(false);
					});
				}
				else
				{
					this.dialogWin.SetActive(false);
					SingletonPopup<UICustomItem>.Instance.Show(false);
				}
			}
			else if (nextAdShowAction == AdShowAction.InAppShow)
			{
				this.CheckShowInapp(1);
			}
			else
			{
				SingletonPopup<UICustomItem>.Instance.Show(false);
			}
		}
	}

	/// <summary>
	/// Clears the bomb and invisibility flags, then reaches EndReplay directly, after an
	/// interstitial, or after the sale popup started with code 2.
	/// </summary>
	public void ClickReplayLose()
	{
		this.isClickReplay = true;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		AdShowAction nextAdShowAction = Singleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
		if (nextAdShowAction == AdShowAction.AdmobShow)
		{
			if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
			{
				Singleton<IronSourceManager>.Instance.ShowInterAd(delegate
				{
					this.EndReplay();
				});
			}
			else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
			{
				Singleton<AdmobManager>.Instance.ShowInterstitial(delegate
				{
					this.EndReplay();
				});
			}
		}
		else if (nextAdShowAction == AdShowAction.InAppShow)
		{
			this.CheckShowInapp(2);
		}
		else
		{
			this.EndReplay();
		}
	}

	private void ClickReplay()
	{
		this.CheckGoldOrCrystal(true);
	}

	/// <summary>
	/// The player must hold at least the configured bet in the configured currency; replay restarts
	/// the same room, otherwise QuickPlayOther looks for another match.
	/// </summary>
	private void CheckGoldOrCrystal(bool replay)
	{
		PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
		if ((config.betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(config.bet)) || (config.betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(config.bet)))
		{
			if (replay)
			{
				TSingleton<PvPGameFlowHandler>.Instance.Replay();
			}
			else
			{
				TSingleton<PvPGameFlowHandler>.Instance.QuickPlayOther();
			}
		}
		else
		{
            string key = (config.betType == BetType.Gold) ? "msg_not_enough_gold_1" : "msg_not_enough_crystal_1";
            // The dialog's first action is null; its second action leaves the room and returns to
            // EndLessChose.
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(key, string.Empty, null), null, delegate
            {
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
                {
                    Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                });
            }, string.Empty);
		}
	}

	/// <summary>
	/// Room filters are rebuilt only when the config has a non-empty password; full-skill PvP uses
	/// the single filter 10000, otherwise RoomManager derives them from the player's CP range and
	/// whether the room holds two players.
	/// </summary>
	private void ClickRefind()
	{
		PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
		if (!string.IsNullOrEmpty(config.password))
		{
			if (ItemManager.isPvpFullSkill)
			{
				config.roomFilters = new int[]
				{
					10000
				};
			}
			else
			{
				config.roomFilters = RoomManager.CalcDevideCPRange(config.maxPlayer == 2, (int)RoomManager.CalcCPRange());
			}
		}
		this.CheckGoldOrCrystal(false);
	}

	/// <summary>
	/// Clears the in-level revive flag on every path, then reopens the right setup screen: boss
	/// loader, endless item picker (true), special level popup, or the normal item picker (false)
	/// after hiding the lose dialog.
	/// </summary>
	private void EndReplay()
	{
		if (GameManager.Instance.bossCampaign)
		{
			GameManager.relifeInlevel = false;
			Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
			return;
		}
		GameManager.relifeInlevel = false;
		if (this.endless)
		{
			this.dialogEndless.SetActive(false);
            SingletonPopup<UICustomItem>.Instance.Show(true);
			return;
		}
		if (ItemManager.isSpecialMode)
		{
			this.dialogSpecialResult.SetActive(false);
			SingletonPopup<UILevelSpecial>.Instance.Show(ItemManager.levelSpecial);
			return;
		}
		this.dialogLose.SetActive(false);
        SingletonPopup<UICustomItem>.Instance.Show(false);
	}

	/// <summary>
	/// Boss campaign returns to level selection with isBackBoss set. Below MAX_LEVEL the level
	/// index is advanced once on every path (inside the rating callbacks or before the ad check);
	/// at MAX_LEVEL the flags are reset and Home loads directly through SceneManager instead of
	/// WaitScene.
	/// </summary>
	public void ClickNextLevel()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (ItemManager.isSpecialMode)
		{
			ItemManager.isPause = false;
			ItemManager.activeBoom = false;
			ItemManager.activeInvi = false;
			ItemManager.life = false;
			ItemManager.powerUp = false;
			ItemManager.superPower = false;
			AudioListener.volume = 1f;
		}
		if (GameManager.Instance.bossCampaign)
		{
			ItemManager.isBackBoss = true;
			Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
			return;
		}
		GameManager.difficultLevelCampaign = 0;
		// Example: at levelScene 5 below the cap, it becomes 6 and ChoseLevel opens after any ad
		// or sale popup (code 3).
		if (GameManager.levelScene < SyncDataUtil.MAX_LEVEL)
		{
			if (ItemManager.statusFirstGame && (GameManager.levelScene == 4 || GameManager.levelScene == 8) && PlayerPrefs.GetInt("RateGame", 0) == 0)
			{
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_do_you_like_game), delegate
                {
                    PlayerPrefs.SetInt("RateGame", 1);
                    Application.OpenURL("market://details?id=com.example.game");
                    GameManager.levelScene++;
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                }, delegate
                {
                    GameManager.levelScene++;
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                }, string.Empty);
				return;
			}
			GameManager.levelScene++;
			AdShowAction nextAdShowAction = Singleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
			if (nextAdShowAction == AdShowAction.AdmobShow)
			{
				if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
				{
					Singleton<IronSourceManager>.Instance.ShowInterAd(delegate
					{
						Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
					});
				}
				else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
				{
					Singleton<AdmobManager>.Instance.ShowInterstitial(delegate
					{
						Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
					});
				}
				else
				{
					Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				}
			}
			else if (nextAdShowAction == AdShowAction.InAppShow)
			{
				this.CheckShowInapp(3);
			}
			else
			{
				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
			}
		}
		else
		{
			ItemManager.activeBoom = false;
			ItemManager.activeInvi = false;
			ItemManager.life = false;
			ItemManager.powerUp = false;
			ItemManager.superPower = false;
			AudioListener.volume = 1f;
			ItemManager.isPause = false;
			GameManager.difficultLevelCampaign = 0;
			// The tournament detail is refreshed only for an endless boss level.
			if (this.endless && this.bossLevel)
			{
				TSingleton<TournamentHandler>.Instance.UpdateOnlyTournamentDetail();
			}
			SceneManager.LoadScene("Home");
		}
	}

	/// <summary>
	/// The free revive costs nothing here; it closes the save-me dialog and opens DialogPauseAds,
	/// as the paid revives do on success.
	/// </summary>
	public void ClickRelifeFree()
	{
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		Singleton<AnalysticManager>.Instance.ClickSaveMe();
		Singleton<EventBackButton>.Instance.endGameSuccess = false;
		this.dialogSaveMe.SetActive(false);
        SingletonPopup<DialogPauseAds>.Instance.Show();
	}

	/// <summary>
	/// The price is the save-me gold cost unless the player died to a campaign boss, in which case
	/// reviveGoldBoss sets it. Success deducts the gold, flags an endless non-tournament run for
	/// SaveGameNew and logs the spend with its amount; failure stops the countdown until the dialog
	/// is answered.
	/// </summary>
	public void ClickRelifeGold()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		Singleton<AnalysticManager>.Instance.ClickSaveMe();
		int num = UISaveMe.instance.GoldCost;
		if (GameManager.Instance.dieByBossCampaign != 0)
		{
			num = UIGameplay.reviveGoldBoss[GameManager.Instance.dieByBossCampaign - 1];
		}
		if (Singleton<GoldInapp>.Instance.CheckGold(num))
		{
			Singleton<GoldInapp>.Instance.UpdateGold(-num, SpendGold.Relife);
			Singleton<EventBackButton>.Instance.endGameSuccess = false;
			if (this.endless && !GameManager.Instance.isTournament)
			{
				PlayerPrefs.SetInt("SaveGameNew", 1);
			}
			this.dialogSaveMe.SetActive(false);
            SingletonPopup<DialogPauseAds>.Instance.Show();
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary["fb_content_id"] = "Relife";
			SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", num, dictionary);
		}
		else
		{
			UISaveMe.instance.StopCountDown();
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
            {
                SingletonPopup<DialogInapp>.Instance.Show(this.indexShow, true);
            }, delegate
            {
                UISaveMe.instance.ResumeCountDown();
            }, string.Empty);
		}
	}

	/// <summary>
	/// Prices by VIP: 12 and up pays 2 on the second purchase and 4 after, 5 to 11 pays 2, lower
	/// levels pay 1 through the second branch; a boss death overrides with reviveCrystalBoss.
	/// Example: VIP 6 pays 1 first (countRelife becomes 1), then 2.
	/// </summary>
	public void ClickRelifeCrystal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		Singleton<AnalysticManager>.Instance.ClickSaveMe();
		int num = 0;
		if (ItemManager.vip >= 12)
		{
			if (this.countRelife == 1)
			{
				num = 2;
			}
			else
			{
				num = 4;
			}
		}
		else if (ItemManager.vip >= 5 && ItemManager.vip < 12)
		{
			num = 2;
		}
		if (GameManager.Instance.dieByBossCampaign != 0)
		{
			num = UIGameplay.reviveCrystalBoss[GameManager.Instance.dieByBossCampaign - 1];
		}
		// The tiered price applies only from the second purchase on and only for VIP above 4 or a
		// boss death; every other case charges one crystal.
		if (this.countRelife >= 1 && (ItemManager.vip > 4 || GameManager.Instance.dieByBossCampaign != 0))
		{
			this.countRelife++;
			if (Singleton<GoldInapp>.Instance.CheckCrystal(num))
			{
				Singleton<GoldInapp>.Instance.UpdateCrystal(-num, SpendCrystal.Relife);
				if (this.isEvent)
				{
				}
				Singleton<EventBackButton>.Instance.endGameSuccess = false;
				if (this.endless && !GameManager.Instance.isTournament)
				{
					PlayerPrefs.SetInt("SaveGameNew", 1);
				}
				this.dialogSaveMe.SetActive(false);
                SingletonPopup<DialogPauseAds>.Instance.Show();
			}
            else
            {
                UISaveMe.instance.StopCountDown();
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate
                {
                    SingletonPopup<DialogInapp>.Instance.Show(3, true);
                }, delegate
                {
                    UISaveMe.instance.ResumeCountDown();
                }, string.Empty);
            }
		}
		else if (Singleton<GoldInapp>.Instance.CheckCrystal(1))
		{
			this.countRelife++;
			Singleton<GoldInapp>.Instance.UpdateCrystal(-1, SpendCrystal.Relife);
			if (this.isEvent)
			{
			}
			Singleton<EventBackButton>.Instance.endGameSuccess = false;
			if (this.endless && !GameManager.Instance.isTournament)
			{
				PlayerPrefs.SetInt("SaveGameNew", 1);
			}
			this.dialogSaveMe.SetActive(false);
            SingletonPopup<DialogPauseAds>.Instance.Show();
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary["fb_content_id"] = "Relife";
			SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", 2000f, dictionary);
		}
		else
		{
			UISaveMe.instance.StopCountDown();
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate
            {
                SingletonPopup<DialogInapp>.Instance.Show(3, true);
            }, delegate
            {
                UISaveMe.instance.ResumeCountDown();
            }, string.Empty);
		}
	}

	/// <summary>
	/// From saved level 3, or with a nonzero campaign difficulty, the revive is queued on the ad
	/// manager and granted after a rewarded video; earlier players are revived at once without an
	/// ad.
	/// </summary>
	public void ClickRelifeVideo()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		Singleton<AnalysticManager>.Instance.ClickSaveMe();
		Singleton<ItemManager>.Instance.SetCountClickVideoReward();
		if (PlayerPrefs.GetInt("Level", 0) >= 3 || GameManager.difficultLevelCampaign != 0)
		{
			if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
			{
				Singleton<IronSourceManager>.Instance.AddAction(this.RelifeDone());
				Singleton<IronSourceManager>.Instance.ShowVideoAds();
				return;
			}
			if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
			{
				Singleton<AdmobManager>.Instance.AddAction(this.RelifeDone());
				Singleton<AdmobManager>.Instance.ShowVideo();
			}
		}
		else
		{
			base.StartCoroutine(this.RelifeDone());
		}
	}

	/// <summary>
	/// Yields once before resuming, so it runs the same way whether started here or by an ad
	/// manager. It restores normal time scale, clears endGameSuccess, marks endless saves and opens
	/// DialogPauseAds; the analytics call is wrapped so its failure is swallowed.
	/// </summary>
	private IEnumerator RelifeDone()
	{
		yield return new UnityEngine.WaitForSeconds(0f);
		Time.timeScale = 1f;
		Singleton<AnalysticManager>.Instance.VideoWatching("RelifeDone");
		Singleton<EventBackButton>.Instance.endGameSuccess = false;
		if (this.endless && !GameManager.Instance.isTournament)
		{
			PlayerPrefs.SetInt("SaveGameNew", 1);
		}
		this.dialogSaveMe.SetActive(false);
        SingletonPopup<DialogPauseAds>.Instance.Show();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = "Relife";
		try
		{
			SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", 1f, parameters);
		}
		catch (Exception)
		{
		}
		yield break;
	}

	/// <summary>
	/// GAMESTATE.Url is indexed by level minus one, so levelScene must be at least 1; indexShow 81
	/// uses entry 80, and an empty entry opens nothing.
	/// </summary>
	private void ClickHelp()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		string text = GAMESTATE.Url[GameManager.levelScene - 1];
		if (this.indexShow == 81)
		{
			text = GAMESTATE.Url[80];
		}
		if (text == string.Empty)
		{
			return;
		}
		Application.OpenURL(text);
	}

	/// <summary>
	/// The crystal label follows countRelife: 0 shows x1, 1 shows x2, 2 shows x4, and higher counts
	/// keep the previous text.
	/// </summary>
	public void ShowSaveMe()
	{
		if (this.dialogSaveMe != null)
		{
			if (this.txtRelifeCrystal != null)
			{
				if (this.countRelife == 0)
				{
					this.txtRelifeCrystal.text = "x1";
				}
				else if (this.countRelife == 1)
				{
					this.txtRelifeCrystal.text = "x2";
				}
				else if (this.countRelife == 2)
				{
					this.txtRelifeCrystal.text = "x4";
				}
			}
			this.dialogSaveMe.SetActive(true);
		}
	}

	public void HideSaveMe()
	{
		if (this.dialogSaveMe != null)
		{
			this.dialogSaveMe.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the recommended ship and switches to menu music before loading Upgrade.
	/// </summary>
	private void ClickUpgrade()
	{
		ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
		ItemManager.shipRecommend = 0;
		Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU1, true);
		Singleton<WaitScene>.Instance.LoadScene("Upgrade");
	}

	/// <summary>
	/// Backgrounding a single-player match that is Playing opens the pause popup, still subject to
	/// ClickPause's guards.
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if (isPause && !GameManager.Instance.fourPvP && !GameManager.Instance.multiPlayer && GameManager.state == GameManager.State.Playing)
		{
			this.ClickPause();
		}
	}

	/// <summary>
	/// Advances the typeInappShow cycle, then shows its popup. From 0 it goes to 1 (start pack 5 or
	/// lower) or 5 before Pass3Days is set, else to 2. From 1, 2 or 5 it shows the subscription
	/// once (3) unless already shown or shown five times, then 4; 3 becomes 4 and 4 stays 4. Every
	/// popup's close callback passes uiAfterShowSale to CheckClickClose.
	/// </summary>
	public void CheckShowInapp(int uiAfterShowSale)
	{
		int uiClick = uiAfterShowSale;
		if (ItemManager.typeInappShow == 0)
		{
			if (PlayerPrefs.GetInt("Pass3Days", 0) == 0)
			{
				if (Singleton<ItemManager>.Instance.GetCurrentStartPack() <= 5)
				{
					ItemManager.typeInappShow = 1;
				}
				else
				{
					ItemManager.typeInappShow = 5;
				}
			}
			else
			{
				ItemManager.typeInappShow = 2;
			}
		}
		else if (ItemManager.typeInappShow == 2 || ItemManager.typeInappShow == 1 || ItemManager.typeInappShow == 5)
		{
			if (ItemManager.isShowedSub)
			{
				ItemManager.typeInappShow = 4;
			}
			else if (Singleton<ItemManager>.Instance.GetCountShowSub((int)SubscriptionManager.showSubscription) >= 5)
			{
				ItemManager.typeInappShow = 4;
			}
			else
			{
				ItemManager.typeInappShow = 3;
				ItemManager.isShowedSub = true;
			}
		}
		else if (ItemManager.typeInappShow == 3)
		{
			ItemManager.typeInappShow = 4;
		}
		switch (ItemManager.typeInappShow)
		{
		case 1:
            SingletonPopup<UIRecommendStartpack>.Instance.Show(Singleton<ItemManager>.Instance.GetCurrentStartPack(), delegate
            {
                this.CheckClickClose(uiClick);
            });
			break;
		case 2:
			if (GAMESTATE.isBestSale)
			{
                SingletonPopup<UIBestSale>.Instance.Show(ItemManager.packBestSaling, delegate
                {
                    this.CheckClickClose(uiClick);
                });
			}
			else
			{
                SingletonPopup<DialogSaleItem>.Instance.Show(PlayerPrefs.GetInt("ItemSale", 0), true, delegate
				{
					this.CheckClickClose(uiClick);
				});
			}
			break;
		case 3:
			// With no subscription on offer the method calls itself; the type is now 3, so it
			// moves to 4 and shows a random sale instead.
			if (SubscriptionManager.showSubscription != SubscriptionType.NO)
			{
                ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
                SingletonPopup<UiSubscription>.Instance.Show(delegate
                {
                    this.CheckClickClose(uiClick);
                });
			}
			else
			{
				this.CheckShowInapp(uiClick);
			}
			break;
		case 4:
            SingletonPopup<DialogSaleItem>.Instance.ShowRandom(delegate
            {
                this.CheckClickClose(uiClick);
            }, false);
			break;
		case 5:
            SingletonPopup<StartPackController>.Instance.Show(null, true, delegate
            {
                this.CheckClickClose(uiClick);
            });
			break;
		}
	}

	/// <summary>
	/// Codes: 1 replay after a win, 2 replay after a loss, 3 next level (levelScene already
	/// advanced), 4 home or event, 5 the BossWorldLoopy scene.
	/// </summary>
	private void CheckClickClose(int typeClick)
	{
		switch (typeClick)
		{
		case 1:
			this.dialogWin.SetActive(false);
            SingletonPopup<UICustomItem>.Instance.Show(false);
			break;
		case 2:
			this.EndReplay();
			break;
		case 3:
			Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
			break;
		case 4:
			this.LoadHomeOrEvent();
			break;
		case 5:
			Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
			break;
		}
	}

	private void ShowMoreRelifeBoss()
	{
	}

	/// <summary>
	/// Marks Pass3Days, zeroes the subscription show count and drives the popup cycle 100 times
	/// with code 2, each call opening a popup.
	/// </summary>
	public void TestInapp()
	{
		PlayerPrefs.SetInt("Pass3Days", 1);
		Singleton<ItemManager>.Instance.SetCountShowSub((int)SubscriptionManager.showSubscription, 0);
		for (int i = 0; i < 100; i++)
		{
			this.CheckShowInapp(2);
		}
	}

	/// <summary>
	/// Flips isEnable and applies it to the BoxCollider2D on the object tagged Player, so each call
	/// switches the collider between on and off.
	/// </summary>
	public void BoxEnable()
	{
		if (this.isEnable)
		{
			this.isEnable = false;
		}
		else if (!this.isEnable)
		{
			this.isEnable = true;
		}
		GameObject gameObject = GameObject.FindWithTag("Player");
		gameObject.GetComponent<BoxCollider2D>().enabled = this.isEnable;
	}
}
