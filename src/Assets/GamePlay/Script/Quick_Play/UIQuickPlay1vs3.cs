/*
 * Popup for quick-play four-player PvP with a 20000 gold stake or a 2 or 7 crystal stake. Show
 * rebinds the stake and help buttons. Each click handler checks connection, campaign level, combat
 * power and balance before hiding the popup and starting a match through PvPGameFlowHandler. Gold
 * and 2-crystal stakes first send a balancing request for an opponent index and fall back to a
 * CP-derived range; the 7-crystal stake skips the request. The help buttons swap between the help
 * panel and the button group.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;

public class UIQuickPlay1vs3 : SingletonPopup<UIQuickPlay1vs3>
{
	public GameObject groupButton;
	public GameObject groupHelp;
	public Button btnHelpOK;
	public Button btnHelp;
	public Button btnClose;
	public Button btnGold20000;
	public Button btnCrystal2;
	public Button btnCrystal7;
	public Text txtTitle;



	void Start()
	{
		// Close is bound once here, while the other buttons are rebound in Show.
		btnClose.onClick.AddListener(() => ClickClose());
		txtTitle.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);

		int rangeCP = Singleton<AdmobManager>.Instance.pvp4;

		int[] array = new int[] { rangeCP / 1000, rangeCP % 1000 / 100, (rangeCP % 100) / 10, rangeCP % 10 };
		int[] indexes = new int[] { 0, 1, 2, 3 };
		for (int i = 0; i < 3; i++)
		{
			if (array[i] == 0)
			{
				indexes[i] = -1;

				for (int j = i + 1; j < 4; j++)
				{
					indexes[j] -= 1;
				}
			}
		}
	}

	public void Show()
	{
		// Clearing listeners first keeps repeated Show calls from stacking duplicate handlers.
		btnGold20000.onClick.RemoveAllListeners();
		btnCrystal2.onClick.RemoveAllListeners();
		btnCrystal7.onClick.RemoveAllListeners();
		btnHelp.onClick.RemoveAllListeners();
		btnHelpOK.onClick.RemoveAllListeners();
		btnGold20000.onClick.AddListener(() => ClickGoldQuickPlay(20000, 10));
		btnCrystal2.onClick.AddListener(() => ClickOnlineCrystal(2));
		btnCrystal7.onClick.AddListener(() => ClickOnlineCrystal(7));
		btnHelp.onClick.AddListener(ClickHelpPvPCrazy);
		btnHelpOK.onClick.AddListener(OnClickHelpOK);
		Show(null);
	}

	void ClickClose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Hide();
	}

	/// <summary>
	/// Checks run in order, and the first failure shows a dialog and stops: connection, level at
	/// least 9, a prior PvP1 game, combat power at least 70000, then gold.
	/// </summary>
	void ClickGoldQuickPlay(int gold, int index)
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (!RoomManager.CheckConnection()) return;
		if (PlayerPrefs.GetInt("Level") < 9)
		{
			DialogConfirm.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8, null));
			return;
		}
		else if (PlayerPrefs.GetInt("PvP1Played", 0) == 0)
		{
			DialogConfirm.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.text_noti_play_pvp1_first));
			return;
		}
		if (ItemManager.combatPower < 70000)
		{
			string mes = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 70000, null);
			DialogConfirm.Instance.Show(string.Format(mes, 70000));
			return;
		}

		if (Singleton<GoldInapp>.Instance.CheckGold(gold))
		{
			GameManager.difficultLevelCampaign = 0;
			Hide(() =>
			{
				Singleton<BraroTo.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs3.Request(ItemManager.combatPower, 3, gold, BetType.Gold, 4, string.Empty, (returnIndex, msg, actionLink) =>
				{
					// A non-empty server message is handed to UIQuickPlay1vs1.HandlerMessage and
					// no match starts.
					if (!string.IsNullOrEmpty(msg))
					{
						UIQuickPlay1vs1.HandlerMessage(msg, actionLink);
						return;
					}

					int rangeCP = (int)RoomManager.CalcCPRange();
					Singleton<AnalysticManager>.Instance.PlayModePVP4(rangeCP);

					// A returned index other than -1 is used directly as the single entry; -1
					// falls back to the split of the player's CP range.
					if (returnIndex != -1)
					{
						int[] array = { returnIndex };
						var config = UIQuickPlay1vs1.CreateGameConfig(4, gold, BetType.Gold, array);
						PvPGameFlowHandler.Instance.QuickPlay(config);
					}
					else
					{
						int[] newArray = RoomManager.CalcDevideCPRange(isTwoPlayer: false, rangeCP);
						var config = UIQuickPlay1vs1.CreateGameConfig(4, gold, BetType.Gold, newArray);
						PvPGameFlowHandler.Instance.QuickPlay(config);

						Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP4);
						Singleton<AnalysticManager>.Instance.PlayModePVP4(rangeCP);
					}
				});
			});
		}
		else
		{
			Hide(() =>
			{
				// When gold is short, a dialog shown after hiding offers the in-app shop, opened
				// here with argument 0.
				DialogConfirm.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_gold"), () =>
				{
					DialogInapp.Instance.Show(0, true);
				});
			});
		}
	}



	/// <summary>
	/// Same checks as the gold path without the PvP1 check; the combat power threshold depends on
	/// the stake, 200000 for 7 crystals and 70000 otherwise.
	/// </summary>
	void ClickOnlineCrystal(int crystal)
    {
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (!RoomManager.CheckConnection()) return;

		if (PlayerPrefs.GetInt("Level") < 9)
		{
			DialogConfirm.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8, null));
			return;
		}

		if (Singleton<GoldInapp>.Instance.CheckCrystal(crystal))
		{
			if (crystal == 7)
			{
				if (ItemManager.combatPower < 200000)
				{
					string mes = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 200000, null);
					DialogConfirm.Instance.Show(mes);
					return;
				}
				// Full-skill mode and the super league skin change apply only to the 7-crystal
				// stake and happen before the popup hides.
				ItemManager.isPvpFullSkill = true;
				ItemManager.DisableSkinSuperLeague();
			}
			else
			{
				if (ItemManager.combatPower < 70000)
				{
					string mes = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 70000, null);
					DialogConfirm.Instance.Show(mes);
					return;
				}
			}
			GameManager.difficultLevelCampaign = 0;
			Hide(() =>
			{
				// The 7-crystal match uses a fixed entry of 10000 with no balancing request.
				if (crystal == 7)
				{
					int[] array = { 10000 };
					var config = UIQuickPlay1vs1.CreateGameConfig(4, crystal, BetType.Crystal, array);
					PvPGameFlowHandler.Instance.QuickPlay(config);
				}
				else
				{
					Singleton<BraroTo.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs3.Request(ItemManager.combatPower, 3, crystal, BetType.Crystal, 4, string.Empty, (returnIndex, msg, actionLink) =>
					{
						if (!string.IsNullOrEmpty(msg))
						{
							UIQuickPlay1vs1.HandlerMessage(msg, actionLink);
							return;
						}

						int rangeCP = (int)RoomManager.CalcCPRange();
						Singleton<AnalysticManager>.Instance.PlayModePVP4(rangeCP);

						if (returnIndex != -1)
						{
							int[] array = { returnIndex };
							var config = UIQuickPlay1vs1.CreateGameConfig(4, crystal, BetType.Crystal, array);
							PvPGameFlowHandler.Instance.QuickPlay(config);
						}
						else
						{
							int[] newArray = RoomManager.CalcDevideCPRange(isTwoPlayer: false, rangeCP);
							var config = UIQuickPlay1vs1.CreateGameConfig(4, crystal, BetType.Crystal, newArray);
							PvPGameFlowHandler.Instance.QuickPlay(config);
						}
					});
				}
			});
		}
		else
		{
			Hide(() =>
			{
				// When crystals are short, the shop dialog opens with argument 3.
				DialogConfirm.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_crystal"), () =>
				{
					DialogInapp.Instance.Show(3, true);
				});
			});
		}
	}


	/// <summary>
	/// Help shows the help panel in place of the stake buttons; OnClickHelpOK reverses the swap.
	/// </summary>
	void ClickHelpPvPCrazy()
    {
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

		groupHelp.SetActive(true);
		groupButton.SetActive(false);
	}

	public void OnClickHelpOK()
    {
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

		groupHelp.SetActive(false);
		groupButton.SetActive(true);
	}
}
