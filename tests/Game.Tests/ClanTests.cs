// Clan jobs: from the Home clan button (DungRequestBehaviour.InitClan) into ClanHome, clicking as the player
// does, against the clan server stand-in.
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test signs in as Me, seeds clans on the GameServer, and drives ClanHome through its buttons
/// and popups. The helpers wait on screen state with Play.Until rather than a fixed number of
/// frames.
/// </summary>
public class ClanTests : System.IDisposable
{
    // Whatever a message or a coroutine threw on the way fails the job.
    public void Dispose() => Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));

    /// <summary>
    /// Server saves this id as currentID, and As puts GAMESTATE.user_id back to it after acting for
    /// another player.
    /// </summary>
    const string Me = "fb-me";

    /// <summary>
    /// Call this first in every test: Enter and As need the Home scene it starts and
    /// GAMESTATE.user_id set to Me. It returns Play.Server so clans and members can be seeded
    /// before Enter asks for them.
    /// </summary>
    static GameServer Server()
    {
        // A Facebook player: the game signs in as it starts.
        Play.Home(40, () =>
        {
            PlayerPrefs.SetString("currentID", Me);
            Play.Facebook(Me, "Me");
        });
        // Handled holds the request names the server has answered, so Contains passes once
        // GET_USER_SCORE has been handled at least once.
        Play.Until(() => GAMESTATE.user_id == Me && Play.Server.Handled.Contains("GET_USER_SCORE"));   // the profile read too
        return Play.Server;
    }

    // Home's clan button (or, away from Home, what it runs: DungRequestBehaviour.InitClan): ClanHome loads and
    // shows the player's clan tab.
    static ClanHomeManager Enter(int gold = 100000, int crystal = 20)
    {
        // Balances are seeded before the scene opens, so each money check starts from a known
        // number; the defaults cover creating a clan (50,000 gold, 5 crystal).
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("TotalCrystal", crystal);
        // -1 means the claimed-awards answer has not arrived yet, and Loaded waits until it
        // changes, so it is reset before every entry.
        ClanHomeManager.checkClaimAccum = -1;
        HomeController home = Play.Find<HomeController>();
        // On Home the test clicks the button as a player would; elsewhere it calls InitClan
        // directly.
        if (home != null) home.btnClan.onClick.Invoke();
        else Singleton<DungRequestBehaviour>.Instance.InitClan();
        return Loaded();
    }

    static ClanHomeManager Loaded()
    {
        // Play.Find returns null until the manager is in the loaded scene, so the wait checks for
        // it as well as the scene name.
        Play.Until(() => SceneManager.GetActiveScene().name == "ClanHome" && Play.Find<ClanHomeManager>() != null);
        ClanHomeManager home = Play.Find<ClanHomeManager>();
        // The answers that the screen asks for as it opens: donation, claimed awards and sign-in state.
        Play.Until(() => home.clanState == ClanState.MyClan && !GAMESTATE.isWaitting && home.donateCP.text != ""
            && ClanHomeManager.checkClaimAccum != -1 && (GAMESTATE.memberInfo.clanId == 0 || home.txtRewardClan.text != ""));
        // Two more frames let the answers reach the panels. An exception already thrown fails the
        // test here, with every message joined, rather than only at Dispose.
        EngineLoop.Run(2);
        Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));
        return home;
    }

    // A reload that the game starts itself (InitClan after a change): the new ClanHome.
    static ClanHomeManager Reloaded(ClanHomeManager old)
    {
        // InitClan reloads ClanHome and destroys the old manager. Unity's == reports a destroyed
        // object as null, so this waits for the old screen to go before looking for the new one.
        Play.Until(() => old == null);
        // Reset again so Loaded waits for the new screen's own claimed-awards answer, not the
        // value the old screen left.
        ClanHomeManager.checkClaimAccum = -1;
        return Loaded();
    }

    // A moment of real time for answers on the way to arrive.
    static void Settle()
    {
        // This uses wall-clock time, not game time: the answers come from the server outside the
        // frame loop, so frames run for about 300 ms.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        EngineLoop.RunUntil(() => clock.ElapsedMilliseconds > 300);
    }

    // The message the player is shown once the request is answered; they press OK (or close it).
    static string Told(bool ok = true)
    {
        // Both conditions must hold, so a dialog shown while a request is still pending is not
        // read too early.
        Play.Until(() => !GAMESTATE.isWaitting && DialogConfirm.Instance.gameObject.activeSelf);
        string text = DialogConfirm.Instance.txtMessage.text;
        (ok ? DialogConfirm.Instance.btnYes : DialogConfirm.Instance.btnNo).onClick.Invoke();
        return text;
    }

    /// <summary>
    /// Both read PlayerPrefs, where Enter seeded the balances and where the game saves what is
    /// spent or refunded.
    /// </summary>
    static int Gold => PlayerPrefs.GetInt("Gold");
    static int Crystal => PlayerPrefs.GetInt("TotalCrystal");

    [Fact]
    public void EnterWithoutAClanShowsTheNoClanPanel()
    {
        Server();
        ClanHomeManager home = Enter();
        // Skip keeps the last two entries of History, which must be LoadingClan followed by
        // ClanHome.
        Assert.Equal(new[] { "LoadingClan", "ClanHome" }, SceneManager.History.Skip(SceneManager.History.Count - 2));
        Assert.False(home.myClan.activeSelf);
        Assert.True(home.noClan.activeSelf);
        Assert.True(home.uiNoClan.isShowHelp);
        // A first visit without a clan shows the help and sets FIRST_PLAY_CLAN to 1.
        Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN));
    }

    [Fact]
    public void EnterInAClanShowsItsInformation()
    {
        GameServer server = Server();
        // AddClan returns the new clan's id, and the leader counts as a member. With Me added the
        // clan has 2 members against a cap of 20.
        int id = server.AddClan("fb-lead", "Lead", "Star Wolves", joinFee: 20000, reqLevel: 10, clanPoint: 700);
        server.AddMember(id, Me, "Me", point: 300);
        ClanHomeManager home = Enter();
        Assert.True(home.myClan.activeSelf);
        Assert.Equal("Star Wolves", home.clanName.text);
        Assert.Equal("Lead", home.leaderName.text);
        Assert.Equal("2/20", home.memberInfor.text);
        Assert.Equal("700", home.clanPointInfor.text);
        // Amounts are shown with a thousands separator: 20000 becomes "20,000".
        Assert.Equal("20,000", home.feeJoinInfor.text);
        Assert.Equal("300", home.myClanPoint.text);
        Assert.Equal("0/600", home.dailyQuestCP.text);
        Assert.Equal("Sign In", home.txtRewardClan.text);
        Assert.Equal("0/100", home.donateCP.text);
        // Me is not the leader here, so the join-requests button stays hidden; after creating a
        // clan it shows.
        Assert.False(home.btnShowListAskJoinClan.gameObject.activeSelf);
        // The saved clanId is the numeric id with a fixed suffix appended.
        Assert.Equal(id + "XXXXXX", PlayerPrefs.GetString("clanId"));
    }

    [Fact]
    public void CreateAClanChecksAndSpendsGoldAndCrystalThenOpensIt()
    {
        GameServer server = Server();
        // Creation is paid from these: 60,000 − 50,000 = 10,000 gold and 16 − 5 = 11 crystal, as
        // checked after the reload.
        ClanHomeManager home = Enter(gold: 60000, crystal: 16);
        EngineLoop.RunSeconds(24);   // the no-clan help closes by itself
        home.uiNoClan.btnCreate.onClick.Invoke();
        PopupCreatClan popup = home.popupCreatClan;
        EngineLoop.Run(2);
        Assert.True(popup.gameObject.activeSelf);

        // An empty name is refused with a message before anything is spent.
        popup.btnCreat.onClick.Invoke();
        Assert.Equal("You must enter your Clan's name", Told());

        // A premium avatar picked, the popup closed and opened again: it shows a new basic avatar.
        popup.btnChangeAvatar.onClick.Invoke();
        home.PopupChooseAvatar.Next();
        home.PopupChooseAvatar.btnChooserAvatarPremium[3].onClick.Invoke();
        home.PopupChooseAvatar.Select();
        home.BackAction();
        home.uiNoClan.btnCreate.onClick.Invoke();
        EngineLoop.Run(2);
        popup.clanName.text = "Night Owls";
        popup.descripttion.text = "We fly at night";
        // One press of btnPhaiJoinFee gives the 10,000 fee checked below.
        popup.btnPhaiJoinFee.onClick.Invoke();
        popup.btnCreat.onClick.Invoke();
        // This is read before Reloaded, while the popup from the old scene still exists.
        int shown = popup.Avatar;
        home = Reloaded(home);

        Assert.Equal(10000, Gold);
        Assert.Equal(11, Crystal);
        // avatarVip 0 shows that the premium pick was dropped when the popup reopened.
        Assert.Equal((shown, 0), (GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip));
        Assert.True(home.myClan.activeSelf);
        Assert.Equal("Night Owls", home.clanName.text);
        Assert.Equal("We fly at night", home.descriptions.text);
        Assert.Equal("10,000", home.feeJoinInfor.text);
        Assert.Equal(Me, GAMESTATE.idLeader);
        Assert.True(home.btnShowListAskJoinClan.gameObject.activeSelf);
        // ClanOf returns 0 when the player is in no clan, so any other value means Me now belongs
        // to one.
        Assert.NotEqual(0, server.ClanOf(Me));
    }

    [Fact]
    public void CreateAClanWithoutTheGoldIsRefused()
    {
        GameServer server = Server();
        // 49,999 is one gold short of the 50,000 cost.
        ClanHomeManager home = Enter(gold: 49999, crystal: 20);
        home.ShowCreatClan();
        EngineLoop.Run(2);
        home.popupCreatClan.clanName.text = "Poor";
        home.popupCreatClan.btnCreat.onClick.Invoke();
        Assert.Equal("Not enough gold!", Told(ok: false));
        // After the refusal no clan exists and the gold is untouched.
        Assert.Equal(0, server.ClanOf(Me));
        Assert.Equal(49999, Gold);
    }

    [Fact]
    public void TheLeaderEditsTheClanAndPaysForANewAvatar()
    {
        GameServer server = Server();
        server.AddClan(Me, "Me", "Old Name", joinFee: 10000, reqLevel: 10);
        // The edit with a new avatar costs 10,000 here, leaving 30,000 − 10,000 = 20,000.
        ClanHomeManager home = Enter(gold: 30000);
        home.btnEditClan.onClick.Invoke();
        PopupEditClan edit = home.popupEditClan;
        EngineLoop.Run(2);
        Assert.Equal("Old Name", edit.clanName.text);
        Assert.Equal("10,000", edit.feeJoint.text);

        edit.descripttion.text = "Now recruiting";
        // One press of each button raises the join fee from 10,000 to 20,000 and the required
        // level from 10 to 20.
        edit.btnPhaiJoinFee.onClick.Invoke();
        edit.btnPhaiLevel.onClick.Invoke();
        edit.btnChangeAvatar.onClick.Invoke();
        PopupChooseAvatar choose = home.PopupChooseAvatar;
        EngineLoop.Run(2);
        Assert.True(choose.gameObject.activeSelf);
        choose.btnChooserAvatar[5].onClick.Invoke();
        choose.Select();
        // Select closes the chooser as well as applying basic avatar 5.
        Assert.False(choose.gameObject.activeSelf);
        edit.btnEdit.onClick.Invoke();
        home = Reloaded(home);

        Assert.Equal(20000, Gold);
        Assert.Equal("Now recruiting", home.descriptions.text);
        Assert.Equal("20,000", home.feeJoinInfor.text);
        Assert.Equal("20", home.levelRequireInfor.text);
        Assert.Equal(5, GAMESTATE.clanInfo.avatar);
    }

    /// <summary>
    /// Only active rows count; inactive rows left in the list are skipped.
    /// </summary>
    static string[] Shown(HandleListClanInfor list) =>
        list.listClan.Where(r => r.gameObject.activeSelf).Select(r => r.name.text).ToArray();

    [Fact]
    public void FindClansByRandomListSearchAndTopThenOpenOne()
    {
        GameServer server = Server();
        server.AddClan("fb-a", "Ann", "Alpha Squad", clanPoint: 500);
        int beta = server.AddClan("fb-b", "Bob", "Beta Wing", clanPoint: 900);
        server.AddMember(beta, "fb-c", "Cid", point: 40);
        server.AddClan("fb-d", "Dan", "Delta Elite", reqLevel: 60);
        ClanHomeManager home = Enter();

        home.btnMainClans.onClick.Invoke();
        Play.Until(() => Shown(home.handleListFethClanRandom).Length > 0);
        // OrderBy is used because the random list has no fixed order. Delta Elite, with required
        // level 60, is not offered to Me.
        Assert.Equal(new[] { "Alpha Squad", "Beta Wing" }, Shown(home.handleListFethClanRandom).OrderBy(n => n));
        Assert.True(home.listObjectMain[2].activeSelf);

        home.btnMainSearch.onClick.Invoke();
        home.btnSearch.onClick.Invoke();
        Assert.Equal("You haven't entered Clan's name yet!", Told());
        home.nameSearch.text = "omega";
        home.btnSearch.onClick.Invoke();
        Assert.Equal("Clan not found!", Told());
        // A lowercase part of the name finds "Beta Wing", so the search ignores case and matches
        // part of a name.
        home.nameSearch.text = "beta";
        home.btnSearch.onClick.Invoke();
        Play.Until(() => !GAMESTATE.isWaitting);
        Assert.Equal(new[] { "Beta Wing" }, Shown(home.ListClanSearch));
        Assert.Equal("2/20", home.ListClanSearch.listClan[0].memberCount.text);

        home.btnTop.onClick.Invoke();
        Play.Until(() => home.popupTopClan.gameObject.activeSelf);
        // The top list is ordered by clan points, highest first: Beta 900, then Alpha 500, then
        // Delta.
        Assert.Equal(new[] { "Beta Wing", "Alpha Squad", "Delta Elite" }, Shown(home.popupTopClan.listClan));
        Assert.Equal("1", home.popupTopClan.listClan.listClan[0].top.text);

        home.popupTopClan.listClan.listClan[0].ClickAvatarClan();
        ShowClanDetailInfor detail = home.popupTopMemberOtherClan;
        Play.Until(() => detail.gameObject.activeSelf);
        Assert.Equal("Beta Wing", detail.nameClan.text);
        Assert.Equal("900", detail.point.text);
        // Members are listed as shown, Cid before Bob, the leader last.
        Assert.Equal(new[] { "Cid", "Bob" }, detail.listMember.listMember.Where(r => r.gameObject.activeSelf).Select(r => r.name.text));
    }

    // Another player acts through the game's own requests, for a moment under their id.
    static void As(string userId, System.Action<System.Action> act)
    {
        bool done = false;
        // The game's own request classes send whatever id is in GAMESTATE.user_id, so for this
        // moment they act as the other player.
        GAMESTATE.user_id = userId;
        act(() => done = true);
        // act must call the done it is given, or this wait never ends.
        Play.Until(() => done);
        GAMESTATE.user_id = Me;
    }

    [Fact]
    public void AskToJoinListTheSentRequestsAndCancelOneForTheFee()
    {
        GameServer server = Server();
        server.AddClan("fb-a", "Ann", "Alpha Squad", joinFee: 20000);
        server.AddClan("fb-b", "Bob", "Beta Wing", joinFee: 10000);
        ClanHomeManager home = Enter(gold: 50000);
        home.btnMainClans.onClick.Invoke();
        Play.Until(() => Shown(home.handleListFethClanRandom).Length == 2);
        // ToList takes a snapshot, because each row hides itself once its request is sent.
        foreach (ShowClanInfor row in home.handleListFethClanRandom.listClan.Where(r => r.gameObject.activeSelf).ToList())
        {
            row.JoinOrLeaveClan();
            Assert.Equal("Succesfully Sent", Told());
            Assert.False(row.gameObject.activeSelf);
        }
        // Both fees are held when the requests are sent: 50,000 − 20,000 − 10,000 = 20,000.
        Assert.Equal(20000, Gold);

        // Bob, Beta Wing's leader, turns the request down.
        As("fb-b", done => DungRequestBehaviour.mFetchJoinClan.Request(ok => { }, error => { }, reqs =>
            DungRequestBehaviour.mApproveJoinClan.Request(reqs[0].reqId, false, ok => done(), error => { })));

        // Opened twice before the server withdraws it, the turned-down request refunds its fee once.
        home.btnShowListSentAskJoinClan.onClick.Invoke();
        // The second click comes before the server answers the first, so both cancels go out.
        home.btnShowListSentAskJoinClan.onClick.Invoke();
        Assert.Equal("Your Clan join fees of 10000 Gold are refunded!", Told());
        JoinClanRequets[] rows = home.popupSentListAskJoinClan.listJoinClanRequest.Where(r => r.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { "Alpha Squad" }, rows.Select(r => r.name.text));
        // Only Beta's 10,000 comes back: 20,000 + 10,000 = 30,000.
        Assert.Equal(30000, Gold);

        // Both withdrawals reach the server; the second finds the request gone and pays nothing.
        Play.Until(() => server.Handled.Count(h => h == "CANCEL_SENT_JOIN_CLAN") == 2);
        // This gives a late second refund time to arrive, so the unchanged 30,000 below actually
        // shows none came.
        Settle();
        Assert.Equal(30000, Gold);

        // A cancel that does not reach the server refunds nothing and leaves the request listed.
        System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        rows[0].btnCancelRequestJoinClan.onClick.Invoke();
        Assert.Equal("Cancel request", Told());
        // The server address is restored before the checks, so a failing check does not leave it
        // pointing nowhere.
        System.Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        Assert.True(rows[0].gameObject.activeSelf);
        Assert.Equal(30000, Gold);

        // Now the cancel reaches the server and Alpha's 20,000 is refunded: 30,000 + 20,000 =
        // 50,000.
        rows[0].btnCancelRequestJoinClan.onClick.Invoke();
        Assert.Equal("Cancel request", Told());
        Assert.False(rows[0].gameObject.activeSelf);
        Assert.Equal(50000, Gold);
    }

    [Fact]
    public void TheLeaderAcceptsOneRequestAndRejectsAnother()
    {
        GameServer server = Server();
        int mine = server.AddClan(Me, "Me", "Mine");
        // The arguments are the requester's id, name, the power shown in the cp field, and the
        // clan asked.
        server.AddJoinRequest("fb-x", "Xena", 1234, mine);
        server.AddJoinRequest("fb-y", "Yuri", 99, mine);
        ClanHomeManager home = Enter();
        home.btnShowListAskJoinClan.onClick.Invoke();
        PopupListAskJoinClan popup = home.popupListAskJoinClan;
        Play.Until(() => popup.gameObject.activeSelf);
        EngineLoop.Run(2);
        ShowRequestJoinClan[] rows = popup.listMember.Where(r => r.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { "Xena", "Yuri" }, rows.Select(r => r.name.text));
        Assert.Equal("1234", rows[0].cp.text);

        rows[0].btnAccept.onClick.Invoke();
        // Each row hides once its answer comes back; the test waits for that before clicking the
        // next one.
        Play.Until(() => !rows[0].gameObject.activeSelf);
        rows[1].btnReject.onClick.Invoke();
        Play.Until(() => !rows[1].gameObject.activeSelf);
        Assert.Equal(mine, server.ClanOf("fb-x"));
        Assert.Equal(0, server.ClanOf("fb-y"));
    }

    [Fact]
    public void AMemberLeavesAfterConfirming()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad");
        server.AddMember(alpha, Me, "Me");
        ClanHomeManager home = Enter();
        home.btnLeaveClan.onClick.Invoke();
        // Pressing Yes confirms; the game then reloads ClanHome by itself, hence Reloaded.
        Assert.Equal("Are you sure you want to leave your Clan? You have to wait 7 hours to join a new Clan", Told());
        home = Reloaded(home);
        Assert.True(home.noClan.activeSelf);
        Assert.Equal(0, server.ClanOf(Me));
    }

    [Fact]
    public void TheLeaderMustTransferFirstAndDeletesTheClanAsItsLastMember()
    {
        GameServer server = Server();
        int mine = server.AddClan(Me, "Me", "Mine");
        server.AddMember(mine, "fb-x", "Xena");
        ClanHomeManager home = Enter();
        home.btnLeaveClan.onClick.Invoke();
        // The leader cannot leave while another member is in the clan, and membership stays
        // unchanged.
        Assert.Equal("You need to transfer the leadership of your clan before your leave", Told());
        Assert.Equal(mine, server.ClanOf(Me));

        As("fb-x", done => DungRequestBehaviour.mLeaveClan.Request(ok => done(), error => { }));
        // Xena left on the server only, so the screen is reloaded to show 1/20.
        home.ReloadScene();
        home = Reloaded(home);
        Assert.Equal("1/20", home.memberInfor.text);
        home.btnLeaveClan.onClick.Invoke();
        Assert.Equal("Are you sure you want to leave your Clan? You have to wait 7 hours to join a new Clan", Told());
        // The leader leaving as the last member removes the clan, so the top list is empty
        // afterwards.
        home = Reloaded(home);
        Assert.True(home.noClan.activeSelf);
        home.btnTop.onClick.Invoke();
        Play.Until(() => home.popupTopClan.gameObject.activeSelf);
        Assert.Empty(Shown(home.popupTopClan.listClan));
    }

    [Fact]
    public void TheLeaderSeesTheMembersKicksOneAndHandsOverTheLead()
    {
        GameServer server = Server();
        int mine = server.AddClan(Me, "Me", "Mine");
        server.AddMember(mine, "fb-x", "Xena", point: 50);
        server.AddMember(mine, "fb-y", "Yuri", point: 20);
        // Xena's game has sent her leaderboard score, which her profile shows.
        new GameObject("Xena's game").AddComponent<UpdateLeaderboardBehaviour>()
            .RequestLeaderBoardGlobal(new BraroTo.Data.UserScore { n = "Xena", k = "fb-x", c = 33, h = 2 });
        new GameObject("Yuri's game").AddComponent<UpdateLeaderboardBehaviour>()
            .RequestLeaderBoardGlobal(new BraroTo.Data.UserScore { n = "Yuri", k = "fb-y", c = 20, h = 5 });
        // Each score request must be handled before the list opens, so the profiles have something
        // to show.
        Play.Until(() => server.Handled.Count(t => t == "UPDATE_LEADERBOARD") == 2);
        ClanHomeManager home = Enter();
        home.btnLeaderBoard.onClick.Invoke();
        Play.Until(() => home.popupTopMember.gameObject.activeSelf);
        EngineLoop.Run(2);
        ShowMemberInfor[] rows = home.popupTopMember.listMember.listMember.Where(r => r.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { "Xena", "Yuri", "Me" }, rows.Select(r => r.name.text));
        // Only Me's row carries the leader mark, and it has no kick button.
        Assert.Equal(new[] { false, false, true }, rows.Select(r => r.leader.gameObject.activeSelf));
        Assert.False(rows[2].kich.gameObject.activeSelf);

        Play.Click(rows[0].avatar.GetComponent<UnityEngine.UI.Button>());
        Play.Until(() => UIFriendLeaderboard.Instance.gameObject.activeSelf);
        Assert.Equal("Xena", UIFriendLeaderboard.Instance.txtName.text);
        // Closed, then the next member's profile: only that member's ship.
        EngineLoop.Run(1);
        UIFriendLeaderboard.Instance.btnClose.onClick.Invoke();
        Play.Click(rows[1].avatar.GetComponent<UnityEngine.UI.Button>());
        Play.Until(() => UIFriendLeaderboard.Instance.gameObject.activeSelf);
        Assert.Equal("Yuri", UIFriendLeaderboard.Instance.txtName.text);
        // Yuri's score was sent with h = 5, and listSpaceshipObject[5] is the only active ship, so
        // nothing from Xena's profile is left showing.
        Assert.Equal(new[] { 5 }, Enumerable.Range(0, 10).Where(i => UIFriendLeaderboard.Instance.listSpaceshipObject[i].activeSelf));

        rows[1].kich.onClick.Invoke();
        // Expelling shows two dialogs: the confirm, then "Done" once the server answers.
        Assert.Equal("Are you sure want to expel this member?", Told());
        Assert.Equal("Done", Told());
        Assert.False(rows[1].gameObject.activeSelf);
        Assert.Equal(0, server.ClanOf("fb-y"));

        rows[0].tranfer.onClick.Invoke();
        Assert.Equal("Are you sure you want to transfer your leadership to another?", Told());
        home = Reloaded(home);
        Assert.Equal("fb-x", GAMESTATE.idLeader);
        Assert.Equal("Xena", home.leaderName.text);
        // After the transfer Me is no longer leader, so the join-requests button hides.
        Assert.False(home.btnShowListAskJoinClan.gameObject.activeSelf);
    }

    [Fact]
    public void SignInForTheDayThenClaimTheFirstClanPointAward()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad");
        // The sign-in adds 100 to these 950 points, giving "1,050".
        server.AddMember(alpha, Me, "Me", point: 950);
        ClanHomeManager home = Enter(gold: 0);
        Assert.Equal("Sign In", home.txtRewardClan.text);
        home.btnRewardClan.onClick.Invoke();
        Assert.Equal("You've got 100 Clan Points", Told());
        Assert.Equal("1,050", home.myClanPoint.text);
        Assert.False(home.btnRewardClan.transform.parent.gameObject.activeSelf);

        // After a reload the same button becomes "Reward", with sign-in at 100/100.
        home.ReloadScene();
        home = Reloaded(home);
        Assert.Equal("Reward", home.txtRewardClan.text);
        Assert.Equal("100/100", home.signInCP.text);
        home.btnRewardClan.onClick.Invoke();
        PopupClanPointReward awards = home.popupClanPointReward;
        Assert.True(awards.gameObject.activeSelf);
        Assert.True(awards.bgSelect[0].activeSelf);
        Assert.False(awards.bgSelect[1].activeSelf);

        // Award 0 pays 1,000 gold into a balance of 0 and sets checkClaimAccum to 1.
        awards.btnReceive[0].onClick.Invoke();
        Play.Until(() => awards.bgReceived[0].activeSelf && !GAMESTATE.isWaitting);
        Assert.False(awards.bgSelect[0].activeSelf);
        Assert.Equal(1000, Gold);
        Assert.Equal(1, ClanHomeManager.checkClaimAccum);
    }

    [Fact]
    public void TheMonthsRewardIsTheShareOfClanGoldThatThePointsEarned()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad", clanGold: 200);
        // 200 clan gold split by points: Me has 300 of 400, which is 75% of 200, so 150.
        server.AddMember(alpha, Me, "Me", point: 300);
        server.AddMember(alpha, "fb-x", "Xena", point: 100);
        server.CloseMonth();
        ClanHomeManager home = Enter();
        Assert.Equal("Reward Clan", home.txtRewardClan.text);
        Assert.Equal("150", home.myClanGold.text);
        home.btnRewardClan.onClick.Invoke();
        Play.Until(() => home.popupReward.gameObject.activeSelf);
        Assert.Equal("150", home.popupReward.txtMyClanGold.text);
        Assert.Equal("200", home.popupReward.txtTotalClanGold.text);
        Assert.Equal("You've got 75% of total Clan's Gold", home.popupReward.txtDescriptionMyGold.text);

        home.ReloadScene();
        home = Reloaded(home);
        // Once the month's reward has been seen, the button goes back to the daily sign-in.
        Assert.Equal("Sign In", home.txtRewardClan.text);
    }

    [Fact]
    public void DonateGoldAndCrystalOncePerDay()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad", clanPoint: 50);
        server.AddMember(alpha, Me, "Me");
        ClanHomeManager home = Enter(gold: 50000, crystal: 5);
        home.btnDonate.onClick.Invoke();
        PopupDonate donate = home.popupDonate;
        EngineLoop.Run(2);
        donate.rightBtnGold.onClick.Invoke();
        // One press raises the gold donation to 20,000; "4" is the clan gold it adds.
        Assert.Equal("20,000", donate.valueDonateGold.text);
        Assert.Equal("4", donate.valueClanGold.text);
        donate.Donate.onClick.Invoke();
        Assert.Equal("You've got 100 Clan Points", Told());
        Assert.Equal(30000, Gold);
        // 50,000 − 20,000 leaves 30,000 gold, and crystal drops from 5 to 4.
        Assert.Equal(4, Crystal);
        Assert.Equal("4", home.clanGoldInfor.text);
        Assert.Equal("100", home.myClanPoint.text);
        // The clan's points go from 50 to 150 with Me's 100.
        Assert.Equal("150", home.clanPointInfor.text);
        Play.Until(() => home.donateCP.text == "100/100");
        // With donation at 100/100 the button is disabled for the rest of the day.
        Assert.False(home.btnDonate.enabled);
    }

    [Fact]
    public void SpendMyClanGoldInTheClanShop()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad", clanGold: 100);
        server.AddMember(alpha, Me, "Me", point: 10);
        server.CloseMonth();
        ClanHomeManager home = Enter(gold: 0);
        home.btnShopClan.onClick.Invoke();
        PopupShop shop = home.popupShop;
        EngineLoop.Run(2);
        // The closed month leaves Me 100 clan gold.
        Assert.Equal("100", shop.txtMyClanGold.text);
        Assert.False(shop.exClan[2].inActice.activeSelf);

        shop.exClan[0].btnBuy.onClick.Invoke();
        Assert.Equal("Done", Told());
        Assert.Equal(5000, Gold);
        // Pack 0 costs 10 clan gold and gives 5,000 gold: 100 − 10 = 90. At 90, exClan[2] is
        // marked inactive.
        Assert.Equal("90", shop.txtMyClanGold.text);
        Assert.True(shop.exClan[2].inActice.activeSelf);
        Assert.Equal(90, GAMESTATE.memberInfo.gold);
    }

    [Fact]
    public void TheLeaderExpandsTheClanWithClanGoldThenGoesBack()
    {
        GameServer server = Server();
        server.AddClan(Me, "Me", "Mine", clanGold: 30);
        ClanHomeManager home = Enter();
        home.btnExpandClan.onClick.Invoke();
        PopupExpandClan expand = home.popupExpand;
        EngineLoop.Run(2);
        // Expanding costs 10 clan gold and raises the cap from 20 to 21; 30 − 10 leaves 20.
        Assert.Equal("21", expand.nexttMember.text);
        Assert.Equal("10", expand.valueExpand.text);
        expand.btnExpand.onClick.Invoke();
        home = Reloaded(home);
        Assert.Equal("1/21", home.memberInfor.text);
        Assert.Equal("20", home.clanGoldInfor.text);

        // BackAction from ClanHome returns to Home.
        home.BackAction();
        Play.Until(() => SceneManager.GetActiveScene().name == "Home");
    }

    [Fact]
    public void AQuestClaimedAndTheWorldBossContributeClanPointsBeforeTheClanScreenOpens()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad");
        server.AddMember(alpha, Me, "Me");
        int quest = DailyQuestManager.campain_Quest;
        // The quest gets its full required amount, so its claim button pays out.
        DailyQuestManager.UpdateData(LoadDataJson.instance.listDailyQuest[quest - 1].require, TypeDailyQuest.CAMPAIN, quest);
        Play.Find<HomeController>().btnDailyTask.onClick.Invoke();
        Play.Until(() => UIDailyQuest.instance != null && UIDailyQuest.instance.goScene != null);
        UIDailyQuest.instance.listQuest[0].btnClaim.onClick.Invoke();
        Singleton<DungRequestBehaviour>.Instance.ContributeClanPoint(ClanPointSupply.BossWorld, 1500);
        // Two contributions must be handled, the quest claim and the world boss, before the screen
        // opens.
        Play.Until(() => server.Handled.Count(t => t == "CONTRIBUTE_CLAN_POINT") == 2);
        ClanHomeManager home = Enter();
        Assert.Equal("100/600", home.dailyQuestCP.text);
        Assert.Equal("1500/4000", home.bossWorldCP.text);
        // 100 from the quest + 1,500 from the boss = "1,600".
        Assert.Equal("1,600", home.myClanPoint.text);
    }

    [Fact]
    public void AFriendsClanOpensFromTheirProfile()
    {
        GameServer server = Server();
        int foxes = server.AddClan("fb-f", "Fred", "Foxes", reqLevel: 20, clanPoint: 300);
        server.AddMember(foxes, "fb-g", "Gus", point: 10);
        // Gus's game has sent his leaderboard score; the server answers it with the clan he is in.
        new GameObject("Gus's game").AddComponent<UpdateLeaderboardBehaviour>()
            .RequestLeaderBoardGlobal(new BraroTo.Data.UserScore { n = "Gus", k = "fb-g", c = 25, h = 2 });
        Play.Until(() => server.Handled.Contains("UPDATE_LEADERBOARD"));
        ClanHomeManager home = Enter();
        // The top clans, Foxes' members, Gus's avatar: his profile shows his clan, whose avatar opens it.
        home.btnTop.onClick.Invoke();
        Play.Until(() => home.popupTopClan.gameObject.activeSelf);
        home.popupTopClan.listClan.listClan[0].ClickAvatarClan();
        Play.Until(() => home.popupTopMemberOtherClan.gameObject.activeSelf);
        EngineLoop.Run(2);
        ShowMemberInfor gus = home.popupTopMemberOtherClan.listMember.listMember.First(r => r.name.text == "Gus");
        gus.avatar.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        UIFriendLeaderboard profile = UIFriendLeaderboard.Instance;
        Play.Until(() => profile.gameObject.activeSelf);
        EngineLoop.Run(2);
        Assert.Equal("Gus", profile.txtName.text);
        Assert.Equal("Foxes", profile.nameClan.text);
        Assert.True(profile.avatarClan.gameObject.activeSelf);

        profile.clickAvatarClan.onClick.Invoke();
        UIClanInfor clan = UIClanInfor.Instance;
        Play.Until(() => clan.gameObject.activeSelf);
        Assert.Equal("Foxes", clan.clanName.text);
        Assert.Equal("Fred", clan.leader.text);
        Assert.Equal("2/20", clan.member.text);
        Assert.Equal("20", clan.reqLevel.text);
        // Members are listed as shown, Gus before Fred, the leader last.
        Assert.Equal(new[] { "Gus", "Fred" }, clan.handlerListClanInfor.listMember.Where(r => r.gameObject.activeSelf).Select(r => r.name.text));
    }

    [Fact]
    public void AfterLeavingAClanAskingToJoinAnotherWaitsSevenHoursAndCostsNothing()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad");
        server.AddMember(alpha, Me, "Me");
        server.AddClan("fb-b", "Bob", "Beta Wing", joinFee: 10000);
        ClanHomeManager home = Enter(gold: 50000);
        home.btnLeaveClan.onClick.Invoke();
        Told();
        home = Reloaded(home);
        home.btnMainClans.onClick.Invoke();
        Play.Until(() => Shown(home.handleListFethClanRandom).Length > 0);
        home.handleListFethClanRandom.listClan.First(r => r.name.text == "Beta Wing").JoinOrLeaveClan();
        // The join is refused after leaving, and the 10,000 fee is not taken.
        Assert.Equal("You have to wait 7 hours after leaving a Clan to join a new one", Told());
        Assert.Equal(50000, Gold);
    }

    [Fact]
    public void TheClanShopRefusesAPackBeyondMyClanGold()
    {
        GameServer server = Server();
        int alpha = server.AddClan("fb-a", "Ann", "Alpha Squad");
        server.AddMember(alpha, Me, "Me");
        ClanHomeManager home = Enter(gold: 0);
        home.btnShopClan.onClick.Invoke();
        EngineLoop.Run(2);
        // With no clan gold, pack 0 is already marked inactive; buying it anyway is refused and
        // gold stays 0.
        Assert.True(home.popupShop.exClan[0].inActice.activeSelf);
        home.popupShop.exClan[0].btnBuy.onClick.Invoke();
        Assert.Equal("Not enough Clan Gold", Told());
        Assert.Equal(0, Gold);
    }

    [Fact]
    public void WithTheServerDownTheClanButtonShowsTheErrorAndStays()
    {
        Server();
        // The address is saved so the finally block can restore it for the tests that follow.
        string url = System.Environment.GetEnvironmentVariable("GAME_SERVER");
        System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        try
        {
            Play.Find<HomeController>().btnClan.onClick.Invoke();
            // Any non-empty message passes, since the error text is not fixed.
            Assert.NotEmpty(Told());
            EngineLoop.Run(5);
            // The last scene in History is still Home, so the failed request changed no scene.
            Assert.Equal("Home", SceneManager.History.Last());
        }
        finally { System.Environment.SetEnvironmentVariable("GAME_SERVER", url); }
    }
}
