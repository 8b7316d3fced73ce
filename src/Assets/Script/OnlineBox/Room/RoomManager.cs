/*
 * Runs the PvP waiting room as the game's side of the room framework, which calls back into the
 * override methods here. Start announces that the room scene has loaded. For a room with a code,
 * it shows that code and starts a timeout that leaves the room. As player data arrives, the
 * profile slots fill. When every seat is taken, the win and lose points are computed into the
 * static fields winPointEnd, losePointEnd and opponentId, and leaving is blocked. Game-flow events
 * then either load the match scene or leave the room and return to the mode selection scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using ABIPlugins;
using Newtonsoft.Json;
using UnityEngine.UI;

public class RoomManager : PvPRoomMonoBehaviour
{

    #region public method

    /// <summary>
    /// Points gained on a win, set by UpdateWinLosePoint once the room is full; static so it
    /// outlives this room scene.
    /// </summary>
    public static int winPointEnd;

    /// <summary>
    /// Points lost on a defeat, set alongside winPointEnd by the same UpdateWinLosePoint call.
    /// </summary>
    public static int losePointEnd;

    /// <summary>
    /// Mirrors the leave buttons: true while seats are open, false once the room is full.
    /// </summary>
    public static bool isCanLeaveRoom;
    #endregion



    #region public field

    /// <summary>
    /// One slot per seat; its length sets maxPlayer. The code treats entry 0 as the local player
    /// and later entries as opponents.
    /// </summary>
    public PvPPlayerProfile[] playerProfiles;
    public GameObject waitingOptText;
    public GameObject waitingFriendText;
    public GameObject roomCodeUIGroup;
    public GameObject noRoomCodeUIGroup;
    public Text roomCode;
    public Text winPoint;
    public Text losePoint;
    public Text champions;
    public Image imgLeagueIcon1;
    public Image imgLeagueIcon2;
    public Sprite[] sprLeague;
    public Button Invite;
    /// <summary>
    /// Written by the two-player UpdateWinLosePoint and read when the match scene starts loading,
    /// to register the opponent with the point calculator.
    /// </summary>
    public static string opponentId;
    public Text countDownText;
    /// <summary>
    /// Minutes a room with a code waits for players before Start's countdown leaves the room.
    /// </summary>
    public static int WAIT_JOIN_WITH_CODE_MINUTES = 5;

    PVPPointCalculator mPVPPointCalculator;
    /// <summary>
    /// Seat count, taken from playerProfiles.Length; only 2 and 4 get scene loading and point
    /// handling.
    /// </summary>
    int maxPlayer;

    #endregion

    #region public method

    void Awake()
    {
        mPVPPointCalculator = new PVPPointCalculator();
        maxPlayer = playerProfiles.Length;

        // The bet icon is optional, so its starting position is recorded only when it is assigned.
        if (betIcon != null)
        {
            initBetPos = betIcon.transform.position;
        }
    }

    void Start()
    {
        CrossAdsManager.Instance.HideFloatAds();

        ShowLeaveButton();

		// notify for server loaded room this is ready
		TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted);

        if (noRoomCodeUIGroup != null && roomCodeUIGroup != null)
        {
            // An empty password means a matchmade room, which shows no code, invite button or
            // countdown.
            if (string.IsNullOrEmpty(TSingleton<PvPGameFlowHandler>.Instance.Config.password)) // room doesnt have pass
            {
                noRoomCodeUIGroup.SetActive(true);
                roomCodeUIGroup.SetActive(false);
            }
            else
            {
                roomCodeUIGroup.SetActive(true);
                noRoomCodeUIGroup.SetActive(false);
                roomCode.text = TSingleton<PvPGameFlowHandler>.Instance.Config.password;

                if (Invite != null)
                    Invite.onClick.AddListener(() => { InviteFr(); });

                // Counts down WAIT_JOIN_WITH_CODE_MINUTES minutes; each tick rewrites
                // countDownText and expiry runs OnCountDownTimeOut.
                CountDownClock clock = CountDownClock.CreateClockInstance();
                clock.StartCountdown(0, WAIT_JOIN_WITH_CODE_MINUTES, 0, OnCountdownTick, OnCountDownTimeOut);
            }
        }

        // Shows the league name and icons for the local player's CP range, cast to its integer
        // value.
        UpdateChampions((int)CalcCPRange());
    }

    public void OnCountdownTick(string time)
    {
        // Places the clock string into the localized pvp_time_wait text.
        countDownText.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_time_wait, time);
    }

    void InviteFr()
    {
        Singleton<Share>.Instance.ShareScreenshotWithText( "Room Code: " + roomCode.text );
    }

    public void OnCountDownTimeOut()
    {
        // The scene change sits in the LeaveRoom callback, so the mode selection scene loads only
        // after leaving finishes.
        TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(()=> {
            Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
        });
    }

    // this method override from Framework. In this method, game use for create level to share for all player in the room
    public override string CreateLevelData()
    {
        // Sends the local CP range to the level generator, then serializes the generated level;
        // other clients rebuild it through OnReceivedSyncLevelDataEvent.
        string json = string.Empty;

        // get range CP pvp
        CPRange range = CalcCPRange();

        TSingleton<PvPLevelGenerator>.Instance.CreateLevelData(range);
        json = TSingleton<PvPLevelGenerator>.Instance.ToJsonString();

        return json;
    }

    /// <summary>
    /// The sign of betAmount picks the analytics source: positive is recorded as PvP income, zero
    /// or negative as PvP spending. The amount is passed on unchanged, so a spend arrives as a
    /// negative value.
    /// </summary>
    public override void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
        BPDebug.LogMessage("OnSubOrAddBetEvent: betAmount =" + betAmount + "BetType = " + type);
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

    // synced level data completed (property "LevelData")
    public override void OnReceivedSyncLevelDataEvent(string jsonLevelData)
    {
        BPDebug.LogMessage("OnReceivedSyncLevelDataEvent: " + jsonLevelData);

        TSingleton<PvPLevelGenerator>.Instance.ParseLevelData(jsonLevelData);
    }

    // happen when game flow has change (eg: loading .., start playing, player left room, game over...)
    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        string message = string.Empty;
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType);

        switch (eventType)
        {
            case PvPGameFlowEvent.StartLoadingGameScene: // load game scene to play
                // A replay is flagged by the "replay" preference being 1.
                bool isReplay = PlayerPrefs.GetInt("replay", 0) == 1;
                PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
                // Rank points change only in passwordless rooms that are not replays; the same
                // rule is applied in UpdateWinLosePoint.
                bool canChangeRank = string.IsNullOrEmpty(config.password) && !isReplay;


                // The opponent is registered with the point calculator only for ranked two-player
                // matches.
                if (canChangeRank && maxPlayer == 2)
                {
                    mPVPPointCalculator.AddOpponents(opponentId);
                }

                if (maxPlayer == 2)
                {
                    if (ItemManager.fromChat)
                    {
                        AnalysticManager.Instance.JoinPvPFromChat(config.bet);
                    }

                    Singleton<WaitScene>.Instance.LoadScene("LoadingEndLessMulti");
                }

                if (maxPlayer == 4)
                {
                    Singleton<WaitScene>.Instance.LoadScene("Loading4PlayerGame");
                }

                // Overwrites the shared local player data with ship 1 and skill 0, then broadcasts
                // it to the room as a game data change.
                PvPGameManager.playerData.ownedShip = 1;
                PvPGameManager.playerData.shipSkill = 0;
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
                break;

            case PvPGameFlowEvent.AllPlayerJoinedRoomDone: // hidden panel ready
                if (waitingOptText != null)
                {
                    waitingOptText.SetActive(false);
                }
                if (waitingFriendText != null)
                {
                    waitingFriendText.SetActive(false);
                }
                break;

            // All four failure cases follow the same pattern. They clear the full-skill flag and
            // restore the league skins, then leave the room. They show a localized message whose
            // confirm button returns to the mode selection scene.
            case PvPGameFlowEvent.WaitOptReplayTimeOut:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();

                message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout);
                SingletonPopup<DialogConfirm>.Instance.Show(message, null, () => { Singleton<WaitScene>.Instance.LoadScene("EndLessChose"); });
                break;
            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();

                message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.pvp_one_player_left_room);
                SingletonPopup<DialogConfirm>.Instance.Show(message, null, () => { Singleton<WaitScene>.Instance.LoadScene("EndLessChose"); });
                break;
            case PvPGameFlowEvent.JoinRoomFailed:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();

                message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_join_room_failed);
                SingletonPopup<DialogConfirm>.Instance.Show(message, null, () => { Singleton<WaitScene>.Instance.LoadScene("EndLessChose"); });
                break;
            case PvPGameFlowEvent.Disconnected:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom();

                message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected);
                SingletonPopup<DialogConfirm>.Instance.Show(message, null, ()=> { Singleton<WaitScene>.Instance.LoadScene("EndLessChose"); });
                break;
        }
    }

    // happen when one or more player has change data (diff old data)
    public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
        BPDebug.LogMessage("OnRoomDataChangeEvent: " + dataPlace.ToString());

        int playerCount = 0;


        // Indexes listPlayerDatas by seat, so it must be at least as long as playerProfiles. A
        // null entry is an empty seat: it shows a waiting animation (a flag in Arena mode, an
        // avatar otherwise) and is cleared.
        for (int i = 0; i < playerProfiles.Length; i++)
        {
            if (listPlayerDatas[i] != null)
            {
                playerCount++;
                playerProfiles[i].SetData(listPlayerDatas[i]);
            }
            else
            {
                if (ItemManager.pvpMode == PvPMode.PVPArena)
                {
                    playerProfiles[i].StartAnimateFlag();
                }
                else
                {
                    playerProfiles[i].StartAnimateAvatar();
                }
                
                playerProfiles[i].ClearData();
            }
        }

        // The room counts as full only when every seat has data; e.g. 2 of 2 seats filled with
        // maxPlayer 2.
        if (playerCount == playerProfiles.Length && playerProfiles.Length == maxPlayer)
        {
            if (maxPlayer == 2)
            {
                // In two-player rooms the last entry is taken as the opponent, and its points and
                // id feed the win/lose calculation.
                UpdateWinLosePoint(listPlayerDatas[listPlayerDatas.Length - 1].pvpPoint, listPlayerDatas[listPlayerDatas.Length - 1].id);

                HideLeaveButton();
            }

            if (maxPlayer == 4)
            {
                // Opponents are entries 1 to n-1; with 4 players, indices 1, 2 and 3 fill a
                // 3-element array.
                int[] optPoint = new int[listPlayerDatas.Length - 1];

                for (int i = 0; i < optPoint.Length; i++)
                {
                    optPoint[i] = listPlayerDatas[i + 1].pvpPoint;
                }

                UpdateWinLosePoint(optPoint);
                UpdateBetInfo();
                HideLeaveButton();
            }
            else if (betAmoutObj != null)
            {
                betAmoutObj.SetActive(false);
            }
        }
        else
        {
            // While a seat is open, the point and bet texts are blanked and leaving is allowed
            // again, e.g. after an opponent drops out.
            if (winPoint != null)
            {
                winPoint.text = string.Empty;
            }
            if (losePoint != null)
            {
                losePoint.text = string.Empty;
            }
            if (betAmount != null)
            {
                betAmount.text = string.Empty;
            }

            ShowLeaveButton();
        }
    }

    void HideLeaveButton()
    {
        isCanLeaveRoom = false;

        if (leaveButton != null)
        {
            leaveButton.SetActive(false);
        }
        if (leaveButton2 != null)
        {
            leaveButton2.SetActive(false);
        }
    }

    void ShowLeaveButton()
    {
        isCanLeaveRoom = true;

        if (leaveButton != null)
        {
            leaveButton.SetActive(true);
        }
        if (leaveButton2 != null)
        {
            leaveButton2.SetActive(true);
        }
    }

    #endregion


    #region private method

    // init local player data first
    public override PvPPlayerData InitLocalPlayerData()
    {
        // Builds the local player's record from saved preferences, ItemManager, flags and chat
        // identity. The framework calls this first. The record is also stored in
        // PvPGameManager.playerData before the arena fields are filled in.
        PvPPlayerData localPlayerData = new PvPPlayerData();

        string id = string.Empty;
        FiBPvPLeaderBoard.GetOrRandomUserId(ref id);
        localPlayerData.id = id;
        localPlayerData.isDefeat = false;
        localPlayerData.name = PlayerPrefs.GetString("NameUser", "NoName");
        localPlayerData.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
        localPlayerData.cp = ItemManager.combatPower;
        localPlayerData.winPercent = ItemManager.Instance.GetWLPercent(maxPlayer);
        localPlayerData.countryCode = FlagManager.Instance.GetMyContryCode();
        localPlayerData.wave = 0;
        localPlayerData.waveTime = 0;
        localPlayerData.vip = PlayerPrefs.GetInt("Vip");

        // Two-player matches give 3 lives; any other seat count gives 1.
        localPlayerData.life = maxPlayer == 2 ? 3 : 1;

        // the best ship

        int currentShip = 3;
        // Starts at ship 3 and keeps the highest ship 4 to 10 whose unlock preference is 1; e.g.
        // ships 5 and 7 unlocked gives 7.
        for (int i = 4; i <= 10; i++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0) == 1)
                currentShip = i;
        }


        localPlayerData.ownedShip = currentShip;

        // Ship numbers are 1-based and skill slots 0-based, so ship 7 reads indexSkinSpaceship7
        // through index 6.
        localPlayerData.shipSkill = GetSkillSpaceShip(currentShip - 1);

        string name = PlayerPrefs.GetString("NameUser", "NoName");
        ChatUserData chatUserData = ChatUserData.Create(name);
        localPlayerData.chatSenderID = chatUserData.SenderID;

        PvPGameManager.playerData = localPlayerData;

        if (ItemManager.pvpMode == PvPMode.PVPArena)
        {
            PVPArenaControler controller = new PVPArenaControler();

            localPlayerData.arenaWin = controller.GetTotalWin();
            localPlayerData.arenaRemainHeart = controller.GetRemainHeart();
        }
        else
        {
            // Outside Arena mode, both arena fields hold -1.
            localPlayerData.arenaWin = -1;
            localPlayerData.arenaRemainHeart = -1;
        }

        return localPlayerData;
    }

    /// <summary>
    /// Maps a zero-based ship index 0 to 7 onto that ship's skin index from ItemManager; any other
    /// index returns 0.
    /// </summary>
    public static int GetSkillSpaceShip(int typeBullIndex)
    {
        int index = 0;
        switch (typeBullIndex)
		{
            case 0:
                index = ItemManager.indexSkinSpaceship1;
                break;
            case 1:
                index = ItemManager.indexSkinSpaceship2;
                break;
            case 2:
                index = ItemManager.indexSkinSpaceship3;
                break;
            case 3:
                index = ItemManager.indexSkinSpaceship4;
                break;
            case 4:
                index = ItemManager.indexSkinSpaceship5;
                break;
            case 5:
                index = ItemManager.indexSkinSpaceship6;
                break;
            case 6:
                index = ItemManager.indexSkinSpaceship7;
                break;
            case 7:
                index = ItemManager.indexSkinSpaceship8;
                break;
        }

        return index;
    }
    /// <summary>
    /// Two-player point preview: stores the opponent id statically, then asks the calculator for
    /// both outcomes. The first argument is true when the match cannot change rank. Each result is
    /// inserted into the localized "title_win" or "title_lose" format.
    /// </summary>
    void UpdateWinLosePoint(int optPoint, string opponentId)
    {
        RoomManager.opponentId = opponentId;

        bool isReplay = PlayerPrefs.GetInt("replay", 0) == 1;
        bool canChangeRank = string.IsNullOrEmpty(TSingleton<PvPGameFlowHandler>.Instance.Config.password) && !isReplay;

        CPRange range = CalcCPRange();

        winPointEnd = mPVPPointCalculator.GetPVP2WinPoint(!canChangeRank, range, opponentId, optPoint);
        losePointEnd = mPVPPointCalculator.GetPVP2LosePoint(!canChangeRank, range, opponentId, optPoint);

        winPoint.text = string.Format(Localization.LocalizationManager.Instance.GetLocalizedValue("title_win"), winPointEnd);
        losePoint.text = string.Format(Localization.LocalizationManager.Instance.GetLocalizedValue("title_lose"), losePointEnd);

        if (waitingOptText != null)
        {
            waitingOptText.SetActive(false);
        }

        if (waitingFriendText != null)
        {
            waitingFriendText.SetActive(false);
        }
    }

    /// <summary>
    /// Four-player point preview built from the three opponents' points; no rank-change flag is
    /// passed.
    /// </summary>
    void UpdateWinLosePoint(int[] optPoint)
    {
        CPRange range = CalcCPRange();

        winPointEnd = mPVPPointCalculator.GetPVP4WinPoint(range, optPoint);
        losePointEnd = mPVPPointCalculator.GetPVP4LosePoint(range, optPoint);

        winPoint.text = string.Format(Localization.LocalizationManager.Instance.GetLocalizedValue("title_win"), winPointEnd);
        losePoint.text = string.Format(Localization.LocalizationManager.Instance.GetLocalizedValue("title_lose"), losePointEnd);
    }

    public Text betAmount;

    public ImageChange betIcon;

    public GameObject leaveButton;
    public GameObject leaveButton2;
    public GameObject betAmoutObj;

    Vector3 initBetPos = Vector3.zero;

    /// <summary>
    /// Shows the bet object, then the room's bet amount, with icon 0 for crystals and 1 for any
    /// other bet type.
    /// </summary>
    void UpdateBetInfo()
    {
        if (betAmoutObj != null)
        {
            betAmoutObj.SetActive(true);
        }

        if (betAmount != null && betIcon != null)
        {
            PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;

            betAmount.text = config.bet.ToString();

            betIcon.ChangeImageUI(config.betType == BetType.Crystal ? 0 : 1, false);
        }
    }

    /// <summary>
    /// cpRange is 1-based: 1 selects the first league name and sprite, and 6 selects the last. The
    /// sprLeague array needs an entry for each range used.
    /// </summary>
    void UpdateChampions(int cpRange)
    {
        string[] leagueNames = new string[] { "Fly League", "Owl League", "Hawk League", "Phoenix League", "Dragon League", "Super League" };

        if (champions != null)
        {
            champions.text = leagueNames[cpRange - 1];
        }
        if (imgLeagueIcon1 != null)
        {
            imgLeagueIcon1.sprite = sprLeague[cpRange - 1];
        }
        if (imgLeagueIcon2 != null)
        {
            imgLeagueIcon2.sprite = sprLeague[cpRange - 1];
        }
    }

    /// <summary>
    /// Full-skill mode always maps to Range_6. Otherwise the thresholds come from the remote config
    /// and stay null when no config is loaded. The combat power manager picks the range.
    /// </summary>
    public static CPRange CalcCPRange()
    {
        if (ItemManager.isPvpFullSkill)
        {
            return CPRange.Range_6;
        }

        CombatPowerManager cpManager = new CombatPowerManager();
        float[] ranges = null;

        if (CrossAdsManager.Instance.Config != null)
        {
            ranges = CrossAdsManager.Instance.Config.combatPowerPvPRanges;
        }

        return (CPRange)cpManager.GetPvPRangeByCombat(ranges);
    }

    /// <summary>
    /// Returns the combat power manager's split of the configured PvP ranges for the given range.
    /// </summary>
    public static int[] CalcDevideCPRange(bool isTwoPlayer, int range)
    {
        CombatPowerManager cpManager = new CombatPowerManager();
        int[] temp = new int[] { };

        CrossAdsConfig config = CrossAdsManager.Instance.Config;
        temp = cpManager.GetDevideCPRange(config.combatPowerPvPRanges, range);
        

        return temp;
    }

    /// <summary>
    /// int.Parse throws on a non-numeric code, so this expects the room password to be digits. It
    /// then opens the Facebook app invite for this app.
    /// </summary>
    public void OnClickInvite()
    {
        SingletonGame<FBManager>.Instance.shareMessage(int.Parse(TSingleton<PvPGameFlowHandler>.Instance.Config.password), TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
        Facebook.Unity.FB.Mobile.AppInvite(new Uri("https://fb.me/" + Facebook.Unity.FB.AppId));
    }

    /// <summary>
    /// Shows a localized warning and returns false when Unity reports no network. This checks
    /// reachability only, not whether a server responds.
    /// </summary>
    public static bool CheckConnection()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string message = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_check_internet);
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(message, null);
            return false;
        }
        else
        {
            return true;
        }
    }

    #endregion
}
