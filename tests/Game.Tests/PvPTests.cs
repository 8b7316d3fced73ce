// PvP and arena jobs: from the PvP menu (EndLessChose) into the rooms and the match, the opponent being the
// Photon stand-in's remote player, against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using ABIPlugins;
using ExitGames.Client.Photon;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test begins with Start, which calls Play.Fresh to reset the game's statics and engine loop.
/// It then drives the PvP scenes through button clicks and PhotonStandIn calls. The assembly-wide
/// CollectionBehavior in Play.cs turns off parallel runs, so the shared server, PlayerPrefs and
/// PhotonNetwork state are used by one test at a time.
/// </summary>
public class PvPTests
{
    /// <summary>
    /// The defaults (level 20, 50000 gold, 20 crystals) pass the level, gold and crystal checks of
    /// most PvP buttons, so tests lower only the value they probe. Fresh runs before the prefs are
    /// written, so a reset cannot undo them.
    /// </summary>
    static GameServer Start(int level = 20, int gold = 50000, int crystal = 20)
    {
        Play.Fresh();
        // Reading Play.Server starts the server on first use and sets GAME_SERVER. Later calls
        // return the same instance, whose Reset was already called by Fresh.
        GameServer server = Play.Server;
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("TotalCrystal", crystal);
        PlayerPrefs.SetString("NameUser", "Ace");
        // Scenes are loaded only after the localization manager reports ready, because later
        // asserts compare displayed texts word for word.
        Wait(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady());
        return server;
    }

    /// <summary>
    /// Same as Play.Until, but with a 30-second default. On timeout, the failure message lists
    /// every exception EngineLoop caught from messages and coroutines on the way.
    /// </summary>
    static void Wait(System.Func<bool> done, float seconds = 30f) =>
        Assert.True(EngineLoop.RunUntil(done, seconds), string.Join("\n", EngineLoop.Exceptions));

    /// <summary>
    /// Read again on each call, so a lambda passed to Wait sees scene changes frame by frame.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    // The opponent joins the local player's room and publishes its player data, as the game does on joining.
    static PhotonPlayer Opponent(string id = "rival", int point = 300, int cp = 80000)
    {
        // The remote player must join a room that the local player created. Waiting for
        // master-client status makes sure the room is the local one and not still being set up.
        Wait(() => PhotonNetwork.room != null && PhotonNetwork.isMasterClient);
        return Join(id, point, cp);
    }

    /// <summary>
    /// Join itself does not wait, so the four-player test can add several players to a room it
    /// already waited for.
    /// </summary>
    static PhotonPlayer Join(string id, int point, int cp)
    {
        // Only adds the remote to the room. Until its custom properties are set, the room has no
        // player data for it.
        PhotonPlayer remote = PhotonStandIn.AddRemotePlayer(id);
        var data = new PvPPlayerData { userId = id, id = id + "-id", name = "Rival", pvpPoint = point, cp = cp, countryCode = "VN", life = 3, ownedShip = 2, arenaWin = -1, arenaRemainHeart = -1 };
        // Key "c" carries the sync code and "g" the serialized player data. Chat, level-load and
        // death messages elsewhere in the tests use the same key scheme with other codes.
        PhotonStandIn.SetCustomProperties(remote, new Hashtable { ["c"] = (byte)PvPSyncDataCode.RoomDataChange, ["g"] = PvPPlayerData.CreateData(data) });
        return remote;
    }

    // A player's PvP score as the server keeps it, sent as the game's leaderboard update sends it.
    static void PvPScore(GameServer server, string userId, string nickname, int pvpPoint, string badge)
    {
        // The score id is userId plus "-id", matching the ids that Join and RivalData give their
        // players. A score posted here therefore describes the same player the rooms show.
        var body = new Dictionary<string, object>
        {
            ["type"] = "UPDATE_PVP_LEADERBOARD",
            ["score"] = new Dictionary<string, object> { ["id"] = userId + "-id", ["userId"] = userId, ["nickname"] = nickname, ["pvpPoint"] = pvpPoint, ["badge"] = badge, ["stars"] = 1, ["rank"] = 0 },
        };
        // The contractless resolver serializes the plain dictionary as a MessagePack map, so no
        // attributed type is needed.
        byte[] bytes = MessagePack.MessagePackSerializer.Serialize(body, MessagePack.Resolvers.ContractlessStandardResolver.Options);
        using var http = new System.Net.Http.HttpClient();
        // Blocks on .Result so the score is stored before the next step. EnsureSuccessStatusCode
        // throws on any non-success status, which fails the test at setup.
        http.PostAsync(server.Url + "/api1/as/pack", new System.Net.Http.ByteArrayContent(bytes)).Result.EnsureSuccessStatusCode();
    }

    // A 1vs1 quick match for gold up to the match: the opponent joins, both load the match.
    static PhotonPlayer IntoMatch(int bet)
    {
        // Any bet other than 1000 selects the 3000 button.
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnQuickMatch1vs1.onClick.Invoke();
        UIQuickPlay1vs1 popup = SingletonPopup<UIQuickPlay1vs1>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        (bet == 1000 ? popup.btnGold1000 : popup.btnGold3000).onClick.Invoke();
        // The bet click created the room, so the opponent can now join it as the second player.
        PhotonPlayer rival = Opponent();
        Wait(() => Scene == "MultiPlayerGame" && Play.Find<PvPGameManager>() != null);
        // Two frames let the match scene finish starting before the rival reports that it has
        // loaded.
        EngineLoop.Run(2);
        // The rival signals that its game has loaded by sending code LoadGamePlayCompleted with
        // "d" set to 1.
        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.LoadGamePlayCompleted, ["d"] = 1 });
        // Both conditions together mean the local game has also marked itself loaded and the first
        // wave has begun. Tests that call IntoMatch start from a running match.
        Wait(() => (int)PhotonNetwork.player.CustomProperties["d"] == 1 && PvPGameManager.playerData.wave >= 1);
        return rival;
    }

    /// <summary>
    /// The opponent's game data as its game would send it. Life is 0, and only wave, match time and
    /// win reason vary between tests.
    /// </summary>
    static Hashtable RivalData(int wave, float matchTime, WinReason reason = WinReason.WinOnReachTarget) => PvPPlayerData.CreateData(new PvPPlayerData
    {
        userId = "rival", id = "rival-id", name = "Rival", pvpPoint = 300, life = 0, ownedShip = 2, wave = wave, matchTime = matchTime, winReason = reason,
        arenaWin = -1, arenaRemainHeart = -1,
    });

    /// <summary>
    /// Waits for the confirm dialog to appear, so the caller must hide any earlier dialog first, or
    /// the old text is returned at once.
    /// </summary>
    static string Told()
    {
        Wait(() => SingletonPopup<DialogConfirm>.Instance.gameObject.activeSelf);
        return SingletonPopup<DialogConfirm>.Instance.txtMessage.text;
    }

    [Fact]
    public void MenuAsksANameAndTellsOfAnUnclaimedRankReward()
    {
        Start();
        // Start wrote the name "Ace", so the name is cleared afterwards to make the menu ask for
        // one.
        PlayerPrefs.SetString("NameUser", "");
        PlayerPrefs.SetInt("RankPoint", 120);
        Play.Scene("EndLessChose");
        UIMultiplayer menu = Play.Find<UIMultiplayer>();

        Assert.True(SingletonPopup<UIInputName>.Instance.gameObject.activeSelf);
        // With 120 rank points, the menu shows the unclaimed-reward mark when it opens.
        Assert.True(menu.notiRewardPVP.activeSelf);
        Assert.False(menu.fxMulti.activeSelf);
        // The multiplayer effect stays off at first and is on after two seconds.
        EngineLoop.RunSeconds(2f);
        Assert.True(menu.fxMulti.activeSelf);

        menu.btnPVPRanking.onClick.Invoke();
        Wait(() => Scene == "PvPRanking");
    }

    [Fact]
    public void QuickMatchForGoldWaitsForTheOpponentThenStartsWithTheBetTaken()
    {
        // 5000 gold covers the 1000 bet once, so the deduction is visible as an exact number.
        GameServer server = Start(gold: 5000);
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnQuickMatch1vs1.onClick.Invoke();
        UIQuickPlay1vs1 popup = SingletonPopup<UIQuickPlay1vs1>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        popup.btnGold1000.onClick.Invoke();

        Wait(() => Scene == "FindMatchMulti" && PhotonNetwork.room != null);
        // Entering the quick match contacts the server's traffic balancing and records a first
        // 1vs1 match played.
        Assert.Contains("PVP_BALANCE_TRAFFIC", server.Handled);
        Assert.Equal(1, PlayerPrefs.GetInt("PvP1Played"));
        RoomManager room = Play.Find<RoomManager>();
        Wait(() => room.playerProfiles[0].nickname.text == "Ace");
        // The second profile shows "..." while nobody else is in the room, and the leave button is
        // available.
        Assert.Equal("...", room.playerProfiles[1].nickname.text);
        Assert.True(room.leaveButton.activeSelf);

        Opponent();
        Wait(() => room.playerProfiles[1].nickname.text == "Rival");
        Assert.False(room.leaveButton.activeSelf);
        // Still 5000 after the opponent joins: the bet is not taken while the players are only in
        // the room.
        Assert.Equal(5000, PlayerPrefs.GetInt("Gold"));
        Wait(() => Scene == "LoadingEndLessMulti");
        // 5000 − 1000 = 4000, taken once the match starts loading.
        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void QuickMatchNeedsLevelFiveAndTheBet()
    {
        // Level 3 fails the level check. 500 gold is below the 1000 bet, so the gold check fails
        // once the level passes.
        Start(level: 3, gold: 500);
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnQuickMatch1vs1.onClick.Invoke();
        UIQuickPlay1vs1 popup = SingletonPopup<UIQuickPlay1vs1>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        popup.btnGold1000.onClick.Invoke();
        // The message names level 4, yet setting Level to 5 below is what lets the next click pass
        // this check.
        Assert.Equal("Pass level 4 of the campaign first!", Told());

        PlayerPrefs.SetInt("Level", 5);
        // Hidden first, so Told waits for the dialog to be shown again rather than reading the old
        // message.
        SingletonPopup<DialogConfirm>.Instance.Hide();
        popup.btnGold1000.onClick.Invoke();
        Assert.Equal("Not enough gold!", Told());
        // Neither failed check changes scene or opens a room.
        Assert.Equal("EndLessChose", Scene);
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void CreatedRoomShowsItsCodeAndLeavesWhenNobodyJoinsInFiveMinutes()
    {
        Start();
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnCreate1vs1.onClick.Invoke();
        UIQuickPlay1vs1 popup = SingletonPopup<UIQuickPlay1vs1>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        popup.btnGold3000.onClick.Invoke();

        Wait(() => Scene == "FindMatchMulti" && PhotonNetwork.room != null);
        RoomManager room = Play.Find<RoomManager>();
        Assert.True(room.roomCodeUIGroup.activeSelf);
        Assert.Equal(PhotonNetwork.room.Name, room.roomCode.text);
        // The room code shown equals the room's name and decodes back to the 3000 bet.
        Assert.Equal(3000, RoomCodeFactory.RoomCodeToCoin(int.Parse(room.roomCode.text)));
        EngineLoop.RunSeconds(10.5f);
        // 10.5 seconds into the five-minute wait, the countdown reads 4:50.
        Assert.Equal("Waiting 00:04:50s", room.countDownText.text);

        // 10.5 + 291 = 301.5 seconds, past the five minutes, so the room is left and the menu
        // returns.
        EngineLoop.RunSeconds(291f);
        Wait(() => Scene == "EndLessChose");
        Assert.Null(PhotonNetwork.room);
        // Gold is unchanged, because no match started and no bet was taken.
        Assert.Equal(50000, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void JoinByCodeEntersTheFriendsRoomAndBetsWhatTheCodeSays()
    {
        Start();
        // The code is made from the bet, so the joining side learns the 3000 bet from the code
        // alone.
        int code = RoomCodeFactory.CoinToRoomCode(3000);
        // The friend's room exists before the menu opens, with the friend as its master.
        PhotonPlayer friend = PhotonStandIn.CreateRemoteRoom(code.ToString(), new RoomOptions { MaxPlayers = 2 }, "friend");
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnJoin1vs1.onClick.Invoke();
        UIDialogJoin join = SingletonPopup<UIDialogJoin>.Instance;
        Wait(() => join.gameObject.activeSelf);
        EngineLoop.Run(1);
        join.inputCode.text = code.ToString();
        join.btnJoin.onClick.Invoke();

        Wait(() => Scene == "FindMatchMulti" && PhotonNetwork.room != null);
        Assert.Equal(code.ToString(), PhotonNetwork.room.Name);
        // The friend created the room, so the local player joins as a client and does not become
        // master.
        Assert.False(PhotonNetwork.isMasterClient);
        RoomManager room = Play.Find<RoomManager>();
        Assert.Equal(code.ToString(), room.roomCode.text);

        // The friend, master of the room, publishes its data and sends the level.
        var data = new PvPPlayerData { userId = "friend", id = "friend-id", name = "Friend", pvpPoint = 50, life = 3, arenaWin = -1, arenaRemainHeart = -1 };
        PhotonStandIn.SetCustomProperties(friend, new Hashtable { ["c"] = (byte)PvPSyncDataCode.RoomDataChange, ["g"] = PvPPlayerData.CreateData(data) });
        // The level list is sent as a JSON event. "L" 3 and "W" 2 become the level path "Level3-2"
        // asserted below.
        PhotonStandIn.RaiseEvent(friend, (byte)PvPSyncDataCode.LevelData, "[{\"L\":3,\"W\":2,\"B\":false}]", RaiseEventOptions.Default);
        Wait(() => room.playerProfiles.Any(p => p.nickname.text == "Friend"));
        Wait(() => Scene == "LoadingEndLessMulti");
        // 50000 − 3000 = 47000 once loading starts.
        Assert.Equal(47000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("Level3-2", TSingleton<PvPLevelGenerator>.Instance.Levels[0].ToLevelNamePath());
    }

    [Fact]
    public void OneVsThreeNeedsLevelNineAOneVsOneMatchAndPowerThenWaitsInTheFourPlayerRoom()
    {
        // Level 8 fails the level check. CheatCP 60000 is below the 70000 power limit, so each
        // check is met in turn below.
        GameServer server = Start(level: 8);
        PlayerPrefs.SetInt("CheatCP", 60000);
        Play.Scene("EndLessChose");
        // Opened, closed and opened again: the new popup answers each click once.
        Play.Find<UIMultiplayer>().btnQuickMatch1vs3.onClick.Invoke();
        EngineLoop.Run(1);
        // The popup is closed and opened again. The single-count asserts at the end show that the
        // second popup sends only one request per click.
        SingletonPopup<UIQuickPlay1vs3>.Instance.btnClose.onClick.Invoke();
        Play.Find<UIMultiplayer>().btnQuickMatch1vs3.onClick.Invoke();
        UIQuickPlay1vs3 popup = SingletonPopup<UIQuickPlay1vs3>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        popup.btnGold20000.onClick.Invoke();
        // The checks run in a fixed order: campaign level first (9 is needed), then a 1vs1 match
        // played, then combat power.
        Assert.Equal("Pass level 8 of the campaign first!", Told());
        PlayerPrefs.SetInt("Level", 9);
        popup.btnGold20000.onClick.Invoke();
        Assert.Equal("Play a 1vs1 match first!", Told());
        PlayerPrefs.SetInt("PvP1Played", 1);
        popup.btnGold20000.onClick.Invoke();
        Assert.Equal("Combat power at least 70000", Told());

        PlayerPrefs.SetInt("CheatCP", 90000);
        // Recomputes combat power from the new CheatCP before the next click is checked.
        Singleton<ItemManager>.Instance.UpdateCP();
        popup.btnGold20000.onClick.Invoke();
        Wait(() => Scene == "RoomPvP" && PhotonNetwork.room != null);
        // Five extra frames give any second handling of the click time to show in the counts
        // below.
        EngineLoop.Run(5);
        Assert.Single(server.Handled, "PVP_BALANCE_TRAFFIC");
        Assert.Single(SceneManager.History, "RoomPvP");
        // The 1vs3 room holds four players and the room scene shows four profiles.
        Assert.Equal(4, PhotonNetwork.room.MaxPlayers);
        Assert.Equal(4, Play.Find<RoomManager>().playerProfiles.Length);
    }

    [Fact]
    public void RankingShowsTheBadgeTheServersTopAndPaysEachRankRewardOnce()
    {
        GameServer server = Start(gold: 0);
        // Sets the player's id, so its own score is sent under "fb-ace" next to the two posted
        // scores.
        GAMESTATE.user_id = "fb-ace";
        PlayerPrefs.SetInt("RankPoint", 120);
        PvPScore(server, "fb-top", "Top", 5000, "Gold");
        PvPScore(server, "fb-two", "Two", 900, "Silver");
        Play.Scene("PvPRanking");
        UIPVPRanking ranking = Play.Find<UIPVPRanking>();

        // The ranking sends the player's points (after the two others') as it reads the top.
        int Sent() => server.Handled.Count(t => t == "UPDATE_PVP_LEADERBOARD");
        // Three updates: the two posted above plus the one the ranking sends for the player's 120
        // points.
        Wait(() => !ranking.loadingStatus.activeSelf && Sent() == 3);
        Assert.Equal("Bronze", ranking.txtCurrentRank.text);
        Assert.Equal("Top", ranking.listPlayerGlobal[0].txtName.text);
        // Top has the most points and is listed first, with the points shown using thousands
        // separators.
        Assert.Equal("5,000 points", ranking.listPlayerGlobal[0].txtPointPVP.text);

        // The top player's avatar opens the profile that player's game sent.
        new GameObject("Top's game").AddComponent<UpdateLeaderboardBehaviour>()
            .RequestLeaderBoardGlobal(new BraroTo.Data.UserScore { n = "Top", k = "fb-top", c = 40, h = 3 });
        Wait(() => server.Handled.Contains("UPDATE_LEADERBOARD"));
        // Play.Click skips hidden or non-interactable buttons. The profile opens only if the
        // avatar button is usable.
        Play.Click(ranking.listPlayerGlobal[0].imgAvatar.GetComponent<UnityEngine.UI.Button>());
        Wait(() => UIFriendLeaderboard.Instance.gameObject.activeSelf);
        Assert.Equal("Top", UIFriendLeaderboard.Instance.txtName.text);
        UIFriendLeaderboard.Instance.Hide();

        // Level 3: the rewards of ranks 2 and 3, one after the other.
        Assert.True(ranking.rewardRank.activeSelf);
        // Claims go one at a time. Gold goes from 0 to 1000, then to 3000 after the 2000 reward,
        // and then the reward panel closes.
        Assert.Equal("1,000", ranking.txtRewardRank.text);
        ranking.ClaimRewardRank();
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("2,000", ranking.txtRewardRank.text);
        ranking.ClaimRewardRank();
        Assert.Equal(3000, PlayerPrefs.GetInt("Gold"));
        Assert.False(ranking.rewardRank.activeSelf);

        // The next read ranks the player; the points, unchanged, are not sent again.
        Play.Scene("PvPRanking");
        // Ordered by points (5000, 900, 120), the player is third, at index 2.
        ranking = Play.Find<UIPVPRanking>();
        Wait(() => !ranking.loadingStatus.activeSelf);
        Assert.Equal("Ace", ranking.listPlayerGlobal[2].txtName.text);
        Assert.Equal("Rank: 3", ranking.txtRankUser.text);
        // The count stays at 3: unchanged points are not sent again, and claimed rewards are not
        // offered again.
        Assert.Equal(3, Sent());
        Assert.False(ranking.rewardRank.activeSelf);
        Assert.Equal(3000, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void ArenaJoinsForTwoCrystalsThenMatchesByWinsIntoTheArenaRoom()
    {
        // Joining costs two crystals, so 3 leaves 1.
        GameServer server = Start(crystal: 3);
        PlayerPrefs.SetInt("PvP1Played", 1);
        PlayerPrefs.SetInt("arenaWinCount", 0);
        Play.Scene("ArenaHome");
        UIArenaHome home = Play.Find<UIArenaHome>();
        Assert.True(home.introArena.activeSelf);
        EngineLoop.Run(1);
        home.introArena.GetComponent<UIArenaIntro>().joinButton.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal(1, PlayerPrefs.GetInt("JoinArena"));

        // Joining reloads the arena home. A new UIArenaHome instance, different from the old one,
        // shows that the reload happened.
        Wait(() => Play.Find<UIArenaHome>() != home && Play.Find<UIArenaHome>() != null);
        EngineLoop.Run(2);
        home = Play.Find<UIArenaHome>();
        UIArenaProgress progress = home.progressArena.GetComponent<UIArenaProgress>();
        Assert.True(home.progressArena.activeSelf);
        Assert.Equal("0", progress.win.text);
        // A new run starts with 0 wins and all hearts shown.
        Assert.All(progress.hearts, h => Assert.True(h.activeSelf));

        progress.playButton.onClick.Invoke();
        Wait(() => Scene == "RoomArena" && PhotonNetwork.room != null);
        // The play button asks the server for arena matching before the arena room opens.
        Assert.Contains("PVP_ARENA_MATCHING", server.Handled);
        // The /10*10 drops the last digit of the room's "a2" value before it is compared.
        Assert.Equal(200000, (int)PhotonNetwork.room.CustomProperties["a2"] / 10 * 10);
        RoomManager room = Play.Find<RoomManager>();
        Wait(() => room.playerProfiles[0].nickname.text == "Ace");
        Assert.Equal("0", room.playerProfiles[0].arenaWin.text);
        // The player's own profile in the room shows 0 wins and 3 hearts.
        Assert.Equal("3", room.playerProfiles[0].arenaRemainHeart.text);
    }

    [Fact]
    public void ArenaWithoutCrystalsAsksToBuyAndStaysAtTheIntro()
    {
        // One crystal is below the two needed, so joining is refused and nothing is paid or
        // recorded.
        Start(crystal: 1);
        PlayerPrefs.SetInt("PvP1Played", 1);
        Play.Scene("ArenaHome");
        EngineLoop.Run(1);
        Play.Find<UIArenaHome>().introArena.GetComponent<UIArenaIntro>().joinButton.onClick.Invoke();
        Assert.Equal("Not enough crystal!", Told());
        Assert.Equal(0, PlayerPrefs.GetInt("JoinArena"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCrystal"));
    }

    [Fact]
    public void ArenaLeaderBoardShowsTheServersTopByWins()
    {
        GameServer server = Start();
        // The numbers are wins then hearts, as the row for Bob (9 and 1) shows.
        server.AddArenaRecord("a", "Alice", 5, 2, "US");
        server.AddArenaRecord("b", "BobTheVeryLongName", 9, 1, "VN");
        Play.Scene("ArenaLeaderBoard");
        // Passing true also returns inactive rows, so the unused third row can be checked.
        ArenaTopPlayerItem[] rows = Play.Find<ArenaLeaderBoard>().Content.GetComponentsInChildren<ArenaTopPlayerItem>(true);
        Wait(() => rows[0].nickName.text != "");
        // Rows are sorted by wins, 9 before 5. The long name is cut to its first ten characters.
        Assert.Equal("BobTheVery", rows[0].nickName.text);
        Assert.Equal("9", rows[0].totalWin.text);
        Assert.Equal("1", rows[0].remainHeart.text);
        Assert.Equal("Alice", rows[1].nickName.text);
        // Two records fill two rows, and the third stays hidden.
        Assert.False(rows[2].gameObject.activeSelf);
    }

    [Fact]
    public void ArenaVictoryPaysTheRewardOfItsWinsAndHeartsThenStartsOver()
    {
        Start(crystal: 0);
        PlayerPrefs.SetInt("JoinArena", 1);
        PlayerPrefs.SetInt("arenaWinCount", 12);
        // Two hearts left with a joined run opens the victory panel. With zero hearts, the next
        // test gets the defeated panel.
        PlayerPrefs.SetInt("arenaHeartCount", 2);
        Play.Scene("ArenaHome");
        UIArenaHome home = Play.Find<UIArenaHome>();
        Assert.True(home.victoryArena.activeSelf);
        EngineLoop.Run(1);
        UIArenaEnd end = home.victoryArena.GetComponent<UIArenaEnd>();
        Assert.Equal("12", end.win.text);
        Assert.Equal(new[] { true, true, false }, end.hearts.Select(h => h.activeSelf));
        // The reward for 12 wins is shown as 12 crystals.
        Assert.Equal("X12", home.victoryArena.GetComponentInChildren<ArenaRewardManager>().crystalsReward.text);

        end.OnClickClaim();
        Assert.Equal(12, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal(0, PlayerPrefs.GetInt("JoinArena"));
        Wait(() => Play.Find<UIArenaHome>() != home && Play.Find<UIArenaHome>() != null);
        EngineLoop.Run(1);
        Assert.True(Play.Find<UIArenaHome>().introArena.activeSelf);
        // Still 12 after the reload, so the reward is paid once.
        Assert.Equal(12, PlayerPrefs.GetInt("TotalCrystal"));
    }

    [Fact]
    public void ArenaRewardTableLetsOnlyTheReachedRowBeClaimed()
    {
        Start(gold: 0);
        PlayerPrefs.SetInt("JoinArena", 1);
        PlayerPrefs.SetInt("arenaWinCount", 4);
        PlayerPrefs.SetInt("arenaHeartCount", 0);
        Play.Scene("ArenaHome");
        UIArenaHome home = Play.Find<UIArenaHome>();
        Assert.True(home.defeatedArena.activeSelf);
        // The table looked at first (closed with the back key), then the claim: one payment.
        home.OnClickReward();
        // The back key is released for exactly one frame and then cleared, so it closes only the
        // reward table.
        Input.KeysUp.Add(KeyCode.Escape);
        EngineLoop.Run(1);
        Input.KeysUp.Clear();
        // The same home instance means closing the table neither reloaded the scene nor paid a
        // reward.
        Assert.True(Play.Find<UIArenaHome>() == home);
        home.OnClickClaimAndReset();
        ArenaRewardPopup table = ArenaRewardPopup.Instance;
        // Of the 15 rows, only row 4 matches the 4 wins reached, and only it can be claimed.
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 15).Where(i => table.listItem[i].claimButton.interactable));
        Assert.Equal("Win: 12", table.listItem[14].index.text);
        // The last row, for 12 wins, lists a reward of 20.
        Assert.Equal("20", table.listItem[14].reward.text);

        table.listItem[4].claimButton.onClick.Invoke();
        Wait(() => Play.Find<UIArenaHome>() != home && Play.Find<UIArenaHome>() != null);
        EngineLoop.Run(1);
        // Claiming row 4 pays 7000 gold from zero and resets the arena to its intro.
        Assert.Equal(7000, PlayerPrefs.GetInt("Gold"));
        Assert.True(Play.Find<UIArenaHome>().introArena.activeSelf);
    }

    // A bonus that an enemy the ship kills drops in a match (Enemy.Drop through BonusController): the power-up
    // caught raises the ship's power, and the ship fires on.
    [Fact]
    public void PowerUpDroppedInAMatchAndCaughtRaisesThePowerAndTheShipFiresOn()
    {
        Start(gold: 5000);
        // A fixed seed makes the enemy drops repeat from run to run, so the power-up does appear
        // within the fight limit.
        Random.InitState(4);
        IntoMatch(1000);
        PlayerController ship = PlayerController.Instance;
        int power = ship.levelBull;
        // Only bonuses of type 10 or above count as power-ups here, and the one that drops is
        // exactly type 10.
        BonusController PowerUp() => Object.FindObjectsOfType<BonusController>().FirstOrDefault(b => b.type >= 10);
        Assert.True(Gameplay.Fight(() => PowerUp() != null, 90f, aside: 0.5f));
        BonusController bonus = PowerUp();
        Assert.Equal(10, bonus.type);
        // The ship is steered toward the bonus's x position until the bonus is inactive, that is,
        // caught.
        Assert.True(Gameplay.Frames(() => Gameplay.Steer(bonus.transform.position.x), () => !bonus.gameObject.activeSelf, 20f));
        Assert.Equal(power + 1, ship.levelBull);
        EngineLoop.RunSeconds(1f);
        // One second later, at least one bullet is still near the ship, so firing went on after
        // the power rose.
        Assert.Contains(Object.FindObjectsOfType<BulletController>(), b => b.transform.position.y < ship.transform.position.y + 2f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MatchWonWhenTheOpponentDiesPaysDoubleTheBetAndTheWinPoints()
    {
        Start(gold: 5000);
        PlayerPrefs.SetInt("RankPoint", 100);
        PhotonPlayer rival = IntoMatch(1000);
        // 5000 − 1000 bet = 4000 once the match is running.
        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
        int winPoints = RoomManager.winPointEnd;
        Assert.True(winPoints > 0);

        // A death message with "f" 1, carrying the rival's data under "g" and "h" with wave 0.
        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.Death, ["f"] = 1, ["g"] = RivalData(0, 20f), ["h"] = RivalData(0, 20f) });
        Wait(() => GameManager.state == GameManager.State.WinMulti);
        // 4000 + 2 × 1000 = 6000: the bet is paid back double.
        Wait(() => PlayerPrefs.GetInt("Gold") == 6000);
        // The rank points rise by exactly the room's win points, here added to 100.
        Assert.Equal(100 + winPoints, PlayerPrefs.GetInt("RankPoint"));
        Assert.Equal(1, PlayerPrefs.GetInt("WinMulti2"));
        Assert.True(Play.Find<UIGameplay>().dialogWin.activeSelf);
    }

    [Fact]
    public void MatchRunningOutOfTimeIsWonByThePlayerAhead()
    {
        Start(gold: 5000);
        IntoMatch(1000);
        float start = Time.time;
        // The rival sends nothing after loading, so the local player is ahead when time runs out.
        // The wait allows 330 seconds.
        Wait(() => GameManager.state == GameManager.State.WinMulti, 330f);
        // The win comes between 200 and 310 seconds into the match.
        Assert.InRange(Time.time - start, 200f, 310f);
        Wait(() => PlayerPrefs.GetInt("Gold") == 6000);
    }

    [Fact]
    public void MatchLostToTheOpponentsWinAtTheTargetTakesTheLosePoints()
    {
        Start(gold: 5000);
        PlayerPrefs.SetInt("RankPoint", 100);
        PhotonPlayer rival = IntoMatch(3000);
        // The lose points are read now, before the loss is applied.
        int losePoints = RoomManager.losePointEnd;

        // A win on reaching the target is believed only after 5 minutes and 48 waves.
        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.WinOnReachTargetFirst, ["n"] = RivalData(50, 301f) });
        // Wave 50 and 301 seconds pass both limits, so the rival's claimed win is accepted.
        Wait(() => GameManager.state == GameManager.State.LoseMulti);
        Wait(() => PlayerPrefs.GetInt("LoseMulti2") == 1);
        // Rank points drop by the lose points but never below zero.
        Assert.Equal(System.Math.Max(0, 100 - losePoints), PlayerPrefs.GetInt("RankPoint"));
        // 5000 − 3000 = 2000, and the lost bet is not returned.
        Assert.Equal(2000, PlayerPrefs.GetInt("Gold"));
        Assert.True(Play.Find<UIGameplay>().dialogLose.activeSelf);
    }

    [Fact]
    public void ChatBubblesShowTheOpponentsMoodAndMyEmotionUnlessMuted()
    {
        Start(gold: 5000);
        PhotonPlayer rival = IntoMatch(1000);
        InGameChatManager chat = Play.Find<InGameChatManager>();

        Hashtable data = RivalData(1, 10f);
        // Chat code 7 is sent inside the rival's game data and is shown as the message "Bad
        // player".
        data[PvPConst.KEY_CHAT_CODE] = 7;
        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.GameDataChange, ["g"] = data });
        Wait(() => chat.optChatMood.gameObject.activeSelf);
        Assert.True(chat.optChatMood.msgObj.activeSelf);
        Assert.Equal("Bad player", chat.optChatMood.message.text);

        // The third emotion button, index 2, shows the sprite named Emotion3 in the player's own
        // bubble.
        chat.emotionButtons[2].onClick.Invoke();
        Wait(() => chat.myChatMood.gameObject.activeSelf);
        Assert.True(chat.myChatMood.emotionObj.activeSelf);
        Assert.Equal("Emotion3", chat.myChatMood.emotion.GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Muted: the opponent's taunts stay hidden.
        PlayerPrefs.SetInt("chatSetting", 0);
        data[PvPConst.KEY_CHAT_CODE] = 8;
        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.GameDataChange, ["g"] = data });
        // Waiting on the new text shows that code 8 was handled, so the hidden bubble below is a
        // result of the mute and not of a skipped update.
        Wait(() => chat.optChatMood.message.text == "Ha ha");
        Assert.False(chat.optChatMood.gameObject.activeSelf);
    }

    [Fact]
    public void FourPlayerRoomCountsThePointsAgainstTheThreeOpponents()
    {
        Start(gold: 50000);
        PlayerPrefs.SetInt("PvP1Played", 1);
        PlayerPrefs.SetInt("CheatCP", 90000);
        PlayerPrefs.SetInt("RankPoint", 100000);
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnQuickMatch1vs3.onClick.Invoke();
        SingletonPopup<UIQuickPlay1vs3>.Instance.btnGold20000.onClick.Invoke();
        // The 20000 bet is clicked without waiting for the popup. The wait then needs master
        // status, because Join does not wait for the room.
        Wait(() => Scene == "RoomPvP" && PhotonNetwork.room != null && PhotonNetwork.isMasterClient);
        RoomManager room = Play.Find<RoomManager>();
        foreach (string id in new[] { "r1", "r2", "r3" })
        {
            Join(id, 0, 80000);
            // Two frames after each join let the room take in one player before the next arrives.
            EngineLoop.Run(2);
        }
        Wait(() => room.playerProfiles.All(p => p.nickname.text != "..." && p.nickname.text != ""));

        // Level 15 against three of level 0, league 2 (+4): 3 x (20 - 15) / 3 + 4 to win, 3 x (15 + 15) / 3 + 4 to lose.
        Assert.Equal(9, RoomManager.winPointEnd);
        Assert.Equal(34, RoomManager.losePointEnd);
        Wait(() => Scene == "Loading4PlayerGame");
        // 50000 − 20000 = 30000 once the four-player match loads.
        Assert.Equal(30000, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void ArenaMatchWonCountsTheWinOnTheServerAndBackHome()
    {
        // JoinArena 1 with 2 wins starts at the progress panel, and the play button leads straight
        // to matching.
        GameServer server = Start(crystal: 5);
        PlayerPrefs.SetInt("PvP1Played", 1);
        PlayerPrefs.SetInt("JoinArena", 1);
        PlayerPrefs.SetInt("arenaWinCount", 2);
        Play.Scene("ArenaHome");
        EngineLoop.Run(1);
        Play.Find<UIArenaHome>().progressArena.GetComponent<UIArenaProgress>().playButton.onClick.Invoke();
        // The player created the arena room, so the rival joins it as in a 1vs1 match.
        PhotonPlayer rival = Opponent();
        Wait(() => Scene == "MultiPlayerGame" && Play.Find<PvPGameManager>() != null);
        EngineLoop.Run(2);
        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.LoadGamePlayCompleted, ["d"] = 1 });
        Wait(() => PvPGameManager.playerData.wave >= 1);

        PhotonStandIn.SetCustomProperties(rival, new Hashtable { ["c"] = (byte)PvPSyncDataCode.Death, ["f"] = 1, ["g"] = RivalData(0, 20f), ["h"] = RivalData(0, 20f) });
        // The server's arena record is looked up under the player's saved "id" pref.
        string me = PlayerPrefs.GetString("id");
        Wait(() => server.ArenaRecord(me) != null);
        // After the rival's death, the server record shows 3 wins, and the local win count goes
        // from 2 to 3.
        Assert.Equal(3, System.Convert.ToInt32(server.ArenaRecord(me)["win"]));
        Assert.Equal(3, System.Convert.ToInt32(server.ArenaRecord(me)["lose"]));
        Assert.Equal(3, PlayerPrefs.GetInt("arenaWinCount"));
        Wait(() => Scene == "ArenaHome");
        EngineLoop.Run(2);
        // Back at the arena home, the progress panel shows the new count of 3.
        Assert.Equal("3", Play.Find<UIArenaHome>().progressArena.GetComponent<UIArenaProgress>().win.text);
    }
}
