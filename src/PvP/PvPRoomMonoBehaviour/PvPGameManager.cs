/*
 * Runs the PvP match scene on top of GameManager. On Start it clears the drop counters, reports
 * loading complete and publishes the local player's starting ship; after that it reacts to flow
 * events from PvPGameFlowHandler (start, win, lose, disconnects and timeouts) with result screens,
 * dialogs and scene changes. Player updates arrive through OnSomePlayerDataChangeEvent and are
 * sent by index to the PVPPlayerInGame rows and to the in-game chat. Local choices such as chat
 * code, replay or going to chat are written into the static playerData and rebroadcast as
 * GameDataChange. It also supplies the rules used to rank players, to judge a leader's lead and to
 * check an opponent's win, and it drives one countdown label from two tick sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Firebase.Analytics;
using Facebook.Unity;
using Newtonsoft.Json;
using ABIPlugins;
using BraroTo;
using BraroTo.PlayerData;
using BraroTo.Data;
using Localization;
public class PvPGameManager : GameManager
{
    /// <summary>
    /// Shared across scenes; it must be assigned before Start, which writes ownedShip and shipSkill
    /// into it.
    /// </summary>
    public static PvPPlayerData playerData;
    public PVPPlayerInGame[] playerInGames;
    private bool isGameStarted;

    private int maxPlayer;
    public TextMesh countDown;
    private Coroutine mICountDown;
    bool isCountdownTick = false;
    bool isCountdownEndingTick = false;


    /// <summary>
    /// Set only in four-player scenes; OnChangeLeaderEvent skips the move when leaderPlayerLayout
    /// is null.
    /// </summary>
    [Header("PVP 4 Player Only")]
    public Transform leaderPlayerLayout;
    public Transform[] leaderPlayerLayoutPositions;

    PushPvPArenaBehaviour mPushPvPArenaBehaviour;

    public override void Awake()
    {
        // Fetched before base.Awake so it is available to anything the base class runs from there.
        mPushPvPArenaBehaviour = GetComponent<PushPvPArenaBehaviour>();
        base.Awake();
    }

    public override void Start()
    {
        PlayerPrefs.SetInt("replay", 0);

        for (int i = 0; i < GAMESTATE.turnDropSpaceShip.Length; i++)
        {
            GAMESTATE.turnDropSpaceShip[i] = 0;
        }
        // The number of rows sets maxPlayer, and 2 or 4 selects the result screens and the waiting
        // scene; any other count shows no result.
        maxPlayer = playerInGames.Length;
        // The order matters: loading is reported first, then the ship (1, with the skill from
        // RoomManager slot 0) is set and broadcast to the other players.
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.LoadGamePlayCompleted, null);
        playerData.ownedShip = 1;
        playerData.shipSkill = RoomManager.GetSkillSpaceShip(0);
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
        GameManager.state = GameManager.State.StartGame;
        CheckAvaiableMini();

    }

    public override void RegisterGoChat()
    {
        playerData.chatAfterMacth = true;
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
    }

    public override void RegisterReplay()
    {
        playerData.replayAfterMath = true;
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
    }

    public override void SendShortChat(int chatCode)
    {
        playerData.chatCode = chatCode;
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
    }

    // get all mini skill available
    void CheckAvaiableMini()
    {
        // Counts mini ships 1 to 7; in full-skill mode all 7 count, and otherwise only those for
        // which GetMiniShip returns 1.
        ItemManager.countAvaiableMini = 0;
        for (int i = 1; i <= 7; i++)
        {
            if (ItemManager.isPvpFullSkill)
            {
                ItemManager.countAvaiableMini++;
            }
            else
            {
                int miniSkill = ItemManager.Instance.GetMiniShip(i);
                if (miniSkill == 1)
                {
                    ItemManager.countAvaiableMini++;
                }
            }
        }
    }

    public override bool IsLoseSoFarCompareWithLeader(PvPPlayerData player, PvPPlayerData leader)
    {
        // True when the leader is at least 6 waves ahead and both match times exceed 30; for
        // example, leader wave 12, player wave 6 and both times 31 gives true.
        if(leader.wave - player.wave >= 6
            &&
            player.matchTime > 30
            &&
            leader.matchTime > 30
            )
        {
            return true;
        }
        return false;
    }

    public override bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer)
    {
        // Reasons not listed here are always accepted.
        switch(winPlayer.winReason)
        {
            case WinReason.WinOnCountdown:
                //time < 1 min
                if(winPlayer.matchTime < 60f
                    &&
                    localPlayer.matchTime < 60f
                    )
                {
                    Debug.LogError("IsValidOpponentWinResult false");
                    return false;
                }
                break;
            case WinReason.WinOnReachTarget:
                //time < 5 min hoac wave < 48
                if(winPlayer.matchTime < 300f
                    &&
                    localPlayer.matchTime < 300f
                    ||
                    winPlayer.wave < 48
                    )
                {
                    Debug.LogError("IsValidOpponentWinResult false");
                    return false;
                }
                break;
        }

        return true;
    }

    void CheckAutoNextAction()
    {
        // Priority is replay after 5 s, then go to chat after 4 s, then return to arena home after
        // 5 s; if none applies, OptId is cleared.
        InGameChatManager.Instance.HideControlButton();
        if (InGameChatManager.Instance.IsReplayAfterMatch())
        {
            StartCoroutine(IDelayCallback(5, () =>
            {
                PvPGameFlowHandler.Instance.Replay();
            }));
        }
        else if (InGameChatManager.Instance.IsGoChatAfterMatch())
        {
            StartCoroutine(IDelayCallback(4, () =>
            {
                PvPGameFlowHandler.Instance.LeaveRoom(() =>
                {
                    ItemManager.fromChat = true;
                    // The opponent's chat sender id is saved under OptId, and fromChat is set
                    // before EndLessChose loads.
                    PlayerPrefs.SetString("OptId", InGameChatManager.Instance.optChatSenderId);
                    WaitScene.Instance.LoadScene("EndLessChose");
                });
            }));
        }
        else if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
        {
            StartCoroutine(IDelayCallback(5, () =>
            {
                PvPGameFlowHandler.Instance.LeaveRoom(() =>
                {
                    WaitScene.Instance.LoadScene("ArenaHome");
                });
            }));
        }
        else
        {
            PlayerPrefs.SetString("OptId", string.Empty);
        }
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        var message = "";
        BPLib.BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString());

        switch (eventType)
        {
            case PvPGameFlowEvent.Disconnected:
            case PvPGameFlowEvent.MatchEndedWhileInBackground:
                // Both events hide the player ship, clear full-skill mode and offer only a way
                // back home.
                Player play = FindObjectOfType<Player>();
                if (play != null)
                {
                    play.gameObject.SetActive(false);
                }

                // Full-skill mode is switched off and EnableSkinSuperLeague is called before
                // leaving; the same step repeats in the other failure cases.
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                DialogConfirm.Instance.Show(
                    LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected),
                    null,
                    () =>
                    {
                        LeaveRoomAndGoPvPHome();
                    }, string.Empty);
                break;
            case PvPGameFlowEvent.StartGameFailed:
                message = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_start_game_failed);
                DialogConfirm.Instance.Show(message,
                    null,
                    () =>
                    {
                        LeaveRoomAndGoPvPHome();
                    }
                    , string.Empty);
                break;
            case PvPGameFlowEvent.StartGame:
                isGameStarted = true;
                LevelManager.Instance.StartEndless();
                break;
            case PvPGameFlowEvent.LoseGame:
                // Two-player matches update and push the arena record, show the result and run the
                // follow-up action; four-player matches only show the result.
                if (maxPlayer == 2)
                {
                    if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
                    {
                        // The result is recorded in a new controller before GetArenaUserData reads
                        // its totals.
                        var arenaController = new PVPArenaControler();
                        arenaController.LoseArena();
                        var data = GetArenaUserData(arenaController);
                        mPushPvPArenaBehaviour.Request(data, null);

                    }

                    ShowLoseMulti();
                    CheckAutoNextAction();
                }
                if (maxPlayer == 4)
                {
                    ShowLose4Multi();
                }
                break;
            case PvPGameFlowEvent.WinGame:
                if (maxPlayer == 2)
                {
                    if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
                    {
                        var arenaController = new PVPArenaControler();
                        arenaController.WinArena();
                        var data = GetArenaUserData(arenaController);
                        mPushPvPArenaBehaviour.Request(data, null);

                    }

                    ShowWinMulti();
                    CheckAutoNextAction();
                }
                if (maxPlayer == 4)
                {
                    ShowWin4Multi();
                }
                break;
            case PvPGameFlowEvent.LoadingWaitingRoom:
                if (maxPlayer == 2)
                {
                    WaitScene.Instance.LoadScene("FindMatchMulti");
                }
                
                if (maxPlayer == 4)
                {
                    WaitScene.Instance.LoadScene("RoomPvP");
                }
                break;
            case PvPGameFlowEvent.WaitOptLoadingTimeOut:
                if (ItemManager.fromChat)
                {
                    ItemManager.pwmChannelInfo = null;
                    ChatHandler.Instance.UnsubscribeDefaultChannels();
                }

                PvPGameConfig config = PvPGameFlowHandler.Instance.Config;
                // If the player can still afford the same bet in its currency, the dialog also
                // offers a quick match with others; otherwise it only leads home.
                if ((config.betType == BetType.Gold && GoldInapp.Instance.CheckGold(config.bet)) ||
                    (config.betType == BetType.Crystal && GoldInapp.Instance.CheckCrystal(config.bet)))
                {
                    message = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout_find);
                    DialogConfirm.Instance.Show(message,
                        () =>
                        {
                            PvPGameFlowHandler.Instance.QuickPlayOther();
                        },
                        () =>
                        {
                            if (ItemManager.isPvpFullSkill)
                            {
                                ItemManager.isPvpFullSkill = false;
                                ItemManager.EnableSkinSuperLeague();
                            }

                            LeaveRoomAndGoPvPHome();
                        }, string.Empty);
                }
                else
                {
                    if (ItemManager.isPvpFullSkill)
                    {
                        ItemManager.isPvpFullSkill = false;
                        ItemManager.EnableSkinSuperLeague();
                    }

                    message = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout);
                    DialogConfirm.Instance.Show(message,
                        null,
                        () =>
                        {
                            LeaveRoomAndGoPvPHome();
                        }, string.Empty);
                }
                break;
            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:

                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                message = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_one_player_left_room);
                DialogConfirm.Instance.Show(message,
                    null,
                    () =>
                    {
                        LeaveRoomAndGoPvPHome();
                    }, string.Empty);
                break;
            case PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                message = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_load_game_timeout);
                DialogConfirm.Instance.Show(message,
                    null,
                    () =>
                    {
                        LeaveRoomAndGoPvPHome();
                    }, string.Empty);
                break;
        }
    }

    private PvPArenaRecord GetArenaUserData(PVPArenaControler ac)
    {
        var info = new PvPArenaRecord();
        info.countryCode = FlagManager.Instance.GetMyContryCode();
        var id = string.Empty;
        // The id is filled in through the ref argument.
        FiBPvPLeaderBoard.GetOrRandomUserId(ref id);
        info.id = id;
        // The lose field carries the controller's remaining heart count.
        info.lose = ac.GetRemainHeart();
        info.win = ac.GetTotalWin();
        // Falls back to "NoName" when no name has been saved.
        info.nickname = PlayerPrefs.GetString("NameUser", "NoName");
        info.userId = GAMESTATE.user_id;

        return info;
    }

    IEnumerator IDelayCallback(float delay, Action callback)
    {
        // WaitForSeconds uses scaled time, so a paused time scale holds the callback back.
        yield return new WaitForSeconds(delay);

        if (callback != null)
        {
            callback();
        }
    }

    void LeaveRoomAndGoPvPHome()
    {
        PvPGameFlowHandler.Instance.LeaveRoom(() =>
        {
            if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
            {
                WaitScene.Instance.LoadScene("ArenaHome");
            }
            else
            {
                WaitScene.Instance.LoadScene("EndLessChose");
            }
        });
    }

    public override void OnCountDownTickEvent(string remainTimeInSeconds)
    {
        // An empty or null value clears the label and ends pre-match ticking; non-empty ticks are
        // ignored once ending ticks have begun.
        if (string.IsNullOrEmpty(remainTimeInSeconds))
        {
            isCountdownTick = false;
            countDown.text = remainTimeInSeconds;
        }
        else
        {
            if (isCountdownEndingTick)
            {
                return;
            }
            isCountdownTick = true;
            countDown.text = remainTimeInSeconds;
            Debug.Log("OnCountDownTickEvent ....");
        }
    }

    public override void OnCountDownEndMatchTickEvent(string remainTimeInSeconds)
    {
        // End-match remaining time goes to TimeController, not to the countdown label.
        Singleton<TimeController>.Instance.UpdatePvPRemainTime(remainTimeInSeconds);
    }

    public override void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds)
    {
        // Ending ticks are ignored while pre-match ticks are active, so the two sources never
        // write the label at the same time.
        if (isCountdownTick == true)
        {
            return;
        }
        else
        {
            isCountdownEndingTick = true;
            countDown.text = remainTimeInSeconds;
            Debug.Log("OnCountDownEndingMatchTickEvent ....");
        }
    }

    public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
        // Entry i of listPlayerDatas drives row i, so the array must be at least as long as
        // playerInGames.
        for (int i = 0; i < playerInGames.Length; i++)
        {
            // A null entry is passed on so the row shows the player as disconnected after the
            // start.
            if (listPlayerDatas[i] != null)
            {
                playerInGames[i].SetData(listPlayerDatas[i], isGameStarted);

                //store chat data to infochat script
                if (listPlayerDatas[i].isLocalPlayer)
                {
                    if (listPlayerDatas[i].chatCode != 0)
                    {
                        InGameChatManager.Instance.ShowMyShortChat(listPlayerDatas[i].chatCode);
                    }
                }
                else
                {
                    if (listPlayerDatas[i].chatAfterMacth)
                    {
                        InGameChatManager.Instance.OpponentRegisterGoChat(listPlayerDatas[i].chatSenderID);
                    }

                    if (listPlayerDatas[i].replayAfterMath)
                    {
                        InGameChatManager.Instance.OpponentRegisterReplay();
                    }

                    if (listPlayerDatas[i].chatCode != 0)
                    {
                        InGameChatManager.Instance.ShowOptShortChat(listPlayerDatas[i].chatCode);
                    }
                }
            }
            else
            {
                playerInGames[i].SetData(null, isGameStarted);
            }
        }
    }

    public override void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
        BPLib.BPDebug.LogMessage("OnSubOrAddBetEvent: betAmount =" + betAmount + "BetType = " + type.ToString());
        // The sign of betAmount picks the collect or spend reason, with zero counted as spend; any
        // type other than Crystal is handled as gold.
        if (type == BetType.Crystal)
        {
            if (betAmount > 0)
            {
                GoldInapp.Instance.UpdateCrystal(betAmount, CollectCrystal.PvP);
            }
            else
            {
                GoldInapp.Instance.UpdateCrystal(betAmount, SpendCrystal.PvP);
            }
        }
        else
        {
            if (betAmount > 0)
            {
                GoldInapp.Instance.UpdateGold(betAmount, CollectGold.PvP);
            }
            else
            {
                GoldInapp.Instance.UpdateGold(betAmount, SpendGold.PvP);
            }
        }
    }

    public override bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second)
    {
        // Ranks by higher wave, then higher waveTime, then shorter matchTime; for example, wave 10
        // with waveTime 20 beats wave 10 with waveTime 15, and a full tie returns false.
        if (first.wave > second.wave ||
            (first.wave == second.wave && first.waveTime > second.waveTime) ||
            (first.wave == second.wave && first.waveTime == second.waveTime && first.matchTime < second.matchTime)
            )
        {
            return true;
        }
        return false;
    }

    public override void OnChangeLeaderEvent(int positionIndex)
    {
        if (leaderPlayerLayout != null)
        {
            // positionIndex indexes leaderPlayerLayoutPositions directly, so it must be within
            // that array.
            leaderPlayerLayout.position = leaderPlayerLayoutPositions[positionIndex].position;
        }
    }
}
