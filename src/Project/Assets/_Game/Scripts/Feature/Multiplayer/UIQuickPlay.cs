/*
 * Provides the popup where a player picks a gold or crystal bet for a 1v1 match, either as a quick
 * match or by creating a coded room. Show lays out one of two button groups by combat power,
 * rebinds the six bet buttons with the mode flag and sets the title. A bet click checks the
 * campaign level, the connection and the funds. In quick mode it asks
 * PvPBalanceTrafficBehaviour1Vs1 for a room filter, builds a PvPGameConfig through
 * CreateGameConfig and calls QuickPlay, sometimes only after a combat power recommendation is
 * confirmed. In create mode it turns the bet into a room code and calls CreateRoomWithCode.
 */
using ABIPlugins;
using BraroTo;
using Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single popup instance is reused, so every Show rebinds the bet buttons; the two help buttons
/// swap groupButton and groupHelp.
/// </summary>
public class UIQuickPlay1vs1 : SingletonPopup<UIQuickPlay1vs1>
{
    /// <summary>
    /// Both button groups share these slot anchors, and button i of a group moves to slot i, so
    /// this array needs at least as many entries as the larger group.
    /// </summary>
    public Transform[] groupPositions;
    public Transform[] group1Buttons;
    public Transform[] group2Buttons;
    public GameObject groupButton;
    public GameObject groupHelp;
    public Button btnHelpOK;

    public Button btnClose;
    public Button btnGold20k;
    public Button btnGold1000;
    public Button btnGold3000;
    public Button btnGold5000;
    public Button btnCrystal4;
    public Button btnCrystal7;
    public Button btnHelp;



    public Text txtTittle;

    void Start()
    {
        btnClose.onClick.AddListener(() => { ClickClose(); });
        btnHelp.onClick.AddListener(() => { ClickHelpPvPCrazy(); });
        btnHelpOK.onClick.AddListener(() => { OnClickHelpOK(); });
    }

    /// <summary>
    /// isCreate decides only which lambdas the bet buttons get and which title is shown; the button
    /// layout depends on combat power alone, with group 1 below 70000.
    /// </summary>
    public void Show(bool isCreate)
    {
        if (ItemManager.combatPower < 70000)
        {
            ShowGroup1Button();
        }
        else
        {
            ShowGroup2Button();
        }

        // The listeners are removed first so that repeated Show calls on the same instance do not
        // stack handlers; otherwise one tap would run each earlier binding too and could start
        // several matches.
        btnGold1000.onClick.RemoveAllListeners();
        btnGold3000.onClick.RemoveAllListeners();
        btnGold5000.onClick.RemoveAllListeners();
        btnGold20k.onClick.RemoveAllListeners();
        btnCrystal4.onClick.RemoveAllListeners();
        btnCrystal7.onClick.RemoveAllListeners();

        if (!isCreate)
        {
            btnGold1000.onClick.AddListener(() => { ClickGoldQuickPlay(1000); });
            btnGold3000.onClick.AddListener(() => { ClickGoldQuickPlay(3000); });
            btnGold5000.onClick.AddListener(() => { ClickGoldQuickPlay(10000); });
            btnGold20k.onClick.AddListener(() => { ClickGoldQuickPlay(20000); });
            btnCrystal4.onClick.AddListener(() => { ClickOnlineCrystal(4); });
            btnCrystal7.onClick.AddListener(() => { ClickOnlineCrystal(7); });
            txtTittle.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
        }
        else
        {
            btnGold1000.onClick.AddListener(() => { ClickGoldQuickPlay(1000, true); });
            btnGold3000.onClick.AddListener(() => { ClickGoldQuickPlay(3000, true); });
            btnGold5000.onClick.AddListener(() => { ClickGoldQuickPlay(10000,true); });
            btnGold20k.onClick.AddListener(() => { ClickGoldQuickPlay(20000, true); });
            btnCrystal4.onClick.AddListener(() => { ClickOnlineCrystal(4, true); });
            btnCrystal7.onClick.AddListener(() => { ClickOnlineCrystal(7, true); });
            txtTittle.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_create_room);            
        }

        // Passes control to the base popup's Show overload once the buttons and title are ready.
        Show(null, true);
    }

    /// <summary>
    /// ClickOnlineCrystal compares its crystal argument with this value to pick the special
    /// full-skill mode.
    /// </summary>
    public const int PVP_CRAZY_CRYSTAL = 7;
    /// <summary>
    /// In create mode the password field holds the room code string from RoomCodeFactory; in quick
    /// play it stays empty.
    /// </summary>
    public static PvPGameConfig CreateGameConfig(int maxPlayer, int bet, BetType betType, int[] roomFilters, string pasword = "")
    {
        return new PvPGameConfig() { roomFilters = roomFilters, maxPlayer = maxPlayer, bet = bet, betType = betType, password = pasword };
    }

    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    void ClickHelpPvPCrazy()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupHelp.SetActive(true);
        groupButton.SetActive(false);
    }

    /// <summary>
    /// Does nothing for an empty message. With a link, the dialog's confirm action opens that URL;
    /// without one, it just shows the text.
    /// </summary>
    public static void HandlerMessage(string msg, string actionLink)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            if (!string.IsNullOrEmpty(actionLink))
            {
                SingletonPopup<DialogConfirm>.Instance.Show(msg, () => { Application.OpenURL(actionLink); });
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show(msg);
            }
        }
    }

    /// <summary>
    /// Runs the gold bet flow. Level gate, connection check, gold check, then either a balanced
    /// quick match through the server request or a coded room. Without enough gold, the popup hides
    /// and the in-app dialog is offered.
    /// </summary>
    void ClickGoldQuickPlay(int gold, bool isCreate = false)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // PlayerPrefs.GetInt returns 0 when Level is missing, so a player with no saved level is
        // stopped here.
        if (PlayerPrefs.GetInt("Level") < 5)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
            return;
        }
        if (!RoomManager.CheckConnection()) return;
        if (Singleton<GoldInapp>.Instance.CheckGold(gold))
        {
            // PvP1Played and NORMAL campaign difficulty are set before any request goes out,
            // whichever mode follows.
            PlayerPrefs.SetInt("PvP1Played", 1);
            GameManager.difficultLevelCampaign = (int)WitchHardLevel.NORMAL;
            if (!isCreate)
            {
                // cpRange is computed before the request, and the callback captures it; the
                // callback may raise it locally.
                int cpRange = (int)RoomManager.CalcCPRange();
                Singleton<RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs1.Request(ItemManager.combatPower, 1, gold, BetType.Gold, 2, string.Empty, (returnIndex, msg, actionLink) =>
                {
                    // A server message wins: it is shown and no match starts.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        HandlerMessage(msg, actionLink);
                        return;
                    }

                    Singleton<AnalysticManager>.Instance.PlayModePVP2(cpRange);

                    // A returned index becomes the only room filter; with -1 the filters come from
                    // the player's CP range instead.
                    if (returnIndex != -1)//-1 la cp naodu
                    {
                        int[] roomFilters = new int[] { returnIndex };
                        // Bets above 5000 with cpRange below 3 go through a recommendation: the
                        // popup hides, and the match starts only if the player confirms. Example:
                        // 20000 gold at range 1 asks first, while 3000 gold starts at once.
                        if (gold > 5000 && cpRange < 3)
                        {
                            // Raising cpRange here does not change roomFilters, which still holds
                            // the returned index.
                            cpRange = 3;
                            Hide(() =>
                            {
                                ShowRecommendCP(() =>
                                {
                                    PvPGameConfig newGameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                                    TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
                                }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[(int)RoomCP.PVP_RANKING]);
                            });
                        }
                        else
                        {
                            PvPGameConfig newGameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                            TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
                            base.Hide();
                        }
                    }
                    else
                    {
                        int[] roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);
                        if (gold > 5000 && cpRange < 3)
                        {
                            cpRange = 3;
                            // The filters are recomputed from the raised range, so at range 1 or 2
                            // the search uses CalcDevideCPRange(true, 3).
                            roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);
                            Hide(() =>
                            {
                                ShowRecommendCP(() =>
                                {
                                    PvPGameConfig newGameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                                    TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
                                }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[(int)RoomCP.PVP_RANKING]);
                            });
                        }
                        else
                        {
                            PvPGameConfig newGameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                            TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
                            base.Hide();
                        }
                    }

                });
            }
            else
            {
                // Create mode skips the server request; the room code comes from the bet amount,
                // and the filters come from the player's current CP range.
                int roomCode = RoomCodeFactory.CoinToRoomCode(gold);
                PvPGameConfig gameConfig = CreateGameConfig(2, gold, BetType.Gold, RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange()), roomCode.ToString());
                TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(gameConfig);
                Hide();
            }
            // The analytics event fires as soon as the request or room creation is issued, before
            // any server reply.
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP2);
        }
        else
        {
            Hide(() =>
            {
                // The dialog opens only after the popup has finished hiding, so the two never show
                // together.
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_gold"), () => { SingletonPopup<DialogInapp>.Instance.Show(0); });
            });
        }
    }
    /// <summary>
    /// The message is formatted with the recommended combat power, and yesCallback runs only from
    /// the dialog's confirm action.
    /// </summary>
    void ShowRecommendCP(Action yesCallback, int recommendedCP)
    {
        string msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_recommend_cp, recommendedCP);
        SingletonPopup<DialogConfirm>.Instance.Show(msg, () => { yesCallback?.Invoke(); });
    }

    /// <summary>
    /// Plays a crystal match on a single room filter; below PVP_READY it first asks for
    /// confirmation and cites the PVP_CRAZY combat power.
    /// </summary>
    void PlayPVP(int crystal, int roomFilter)
    {
        int[] roomFilters = new int[] { roomFilter };
        int cpRange = (int)RoomManager.CalcCPRange();
        if (cpRange < (int)RoomCP.PVP_READY)
        {
            ShowRecommendCP(() =>
            {
                PvPGameConfig newGameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
                TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
            }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[(int)RoomCP.PVP_CRAZY]);
        }
        else
        {
            PvPGameConfig newGameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
            TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
        }
    }
    /// <summary>
    /// Same shape as the gold flow, but the 7-crystal bet has its own combat power gate, skips the
    /// server request and uses a fixed filter.
    /// </summary>
    void ClickOnlineCrystal(int crystal, bool isCreate = false)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (PlayerPrefs.GetInt("Level") < 5)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
            return;
        }
        if (!RoomManager.CheckConnection()) return;
        if (Singleton<GoldInapp>.Instance.CheckCrystal(crystal))
        {
            if (crystal == PVP_CRAZY_CRYSTAL)
            {
                // Below 200000 combat power the crazy bet stops here, before the full-skill flag
                // is set or the crystal bet is placed.
                if (ItemManager.combatPower < 200000)
                {
                    string msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 200000);
                    SingletonPopup<DialogConfirm>.Instance.Show(string.Format(msg, 200000));
                    return;
                }
                // The static full-skill flag is set and the super league skin disabled before any
                // room is sought; the create branch below reads this flag.
                ItemManager.isPvpFullSkill = true;
                ItemManager.DisableSkinSuperLeague();
            }
            PlayerPrefs.SetInt("PvP1Played", 1);
            GameManager.difficultLevelCampaign = (int)WitchHardLevel.NORMAL;

            if (!isCreate)
            {
                if (crystal == PVP_CRAZY_CRYSTAL)
                {
                    // The server request is skipped here. The popup hides at once, even while
                    // PlayPVP's recommendation dialog is still waiting for an answer.
                    PlayPVP(crystal, 10000);
                    Hide();
                }
                else
                {
                    Singleton<RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs1.Request(ItemManager.combatPower, 1, crystal, BetType.Crystal, 2, string.Empty, (returnIndex, msg, actionLink) =>
                    {

                        if (!string.IsNullOrEmpty(msg))
                        {
                            HandlerMessage(msg, actionLink);
                            return;
                        }
                        // Unlike the gold flow, cpRange is computed here, when the reply arrives.
                        int cpRange = (int)RoomManager.CalcCPRange();
                        Singleton<AnalysticManager>.Instance.PlayModePVP2(cpRange);
                        if (returnIndex != -1)//-1 la cp naodu
                        {
                            // A returned index still goes through PlayPVP, which may ask for
                            // confirmation below PVP_READY.
                            PlayPVP(crystal, returnIndex);
                            base.Hide();
                        }
                        else
                        {
                            int[] roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);
                            // Below PVP_READY the range is raised to it and the filters
                            // recomputed; the match waits for confirmation, and this branch leaves
                            // the popup open.
                            if (cpRange < (int)RoomCP.PVP_READY)
                            {
                                cpRange = (int)RoomCP.PVP_READY;
                                roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);
                                ShowRecommendCP(() =>
                                {
                                    PvPGameConfig newGameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
                                    TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
                                }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[(int)RoomCP.PVP_CRAZY]);
                            }
                            else
                            {
                                PvPGameConfig newGameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
                                TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(newGameConfig);
                                base.Hide();
                            }
                        }
                    });
                }
            }
            else
            {
                int roomCode = RoomCodeFactory.CoinToRoomCode(crystal);
                int[] roomFilters = RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange());
                // With the full-skill flag set, the CP-derived filters are replaced by the single
                // filter 10000 used by the crazy quick-play path.
                if (ItemManager.isPvpFullSkill)
                {
                    roomFilters = new int[] { 10000 };
                }
                PvPGameConfig gameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters, roomCode.ToString());
                TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(gameConfig);
                Hide();
            }
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP2);
        }
        else
        {
            // Works like the gold case, but opens the in-app dialog with a different argument.
            Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_crystal"), () => { SingletonPopup<DialogInapp>.Instance.Show(3); });
            });
        }

    }

    /// <summary>
    /// Moves each button i of this group to groupPositions[i] and activates it.
    /// </summary>
    public void ShowGroup1Button()
    {
        for (int i = 0; i < group1Buttons.Length; i++)
        {
            group1Buttons[i].position = groupPositions[i].position;
            group1Buttons[i].gameObject.SetActive(true);
        }
    }

    public void ShowGroup2Button()
    {
        for (int i = 0; i < group2Buttons.Length; i++)
        {
            group2Buttons[i].position = groupPositions[i].position;
            group2Buttons[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes ClickHelpPvPCrazy, bringing back the bet buttons in place of the help panel.
    /// </summary>
    public void OnClickHelpOK()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupHelp.SetActive(false);
        groupButton.SetActive(true);
    }
}
