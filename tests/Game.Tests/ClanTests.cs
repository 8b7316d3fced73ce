// Clan jobs: from DungRequestBehaviour.InitClan (what the Home clan button runs) into ClanHome, clicking as the
// player does, against the clan server stand-in.
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ClanTests
{
    const string Me = "fb-me";

    static GameServer Server()
    {
        Play.Fresh();
        GameServer server = Play.Server;
        GAMESTATE.user_id = Me;
        GAMESTATE.name = "Me";
        PlayerPrefs.SetInt("Level", 40);
        return server;
    }

    // The clan button (DungRequestBehaviour.InitClan): ClanHome loads and shows the player's clan tab.
    static ClanHomeManager Enter(int gold = 100000, int crystal = 20)
    {
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("TotalCrystal", crystal);
        Singleton<DungRequestBehaviour>.Instance.InitClan();
        return Loaded();
    }

    static ClanHomeManager Loaded()
    {
        Wait(() => SceneManager.GetActiveScene().name == "ClanHome" && Play.Find<ClanHomeManager>() != null);
        ClanHomeManager home = Play.Find<ClanHomeManager>();
        Wait(() => home.clanState == ClanState.MyClan && !GAMESTATE.isWaitting);
        EngineLoop.Run(2);
        return home;
    }

    // A reload that the game starts itself (InitClan after a change): the new ClanHome.
    static ClanHomeManager Reloaded(ClanHomeManager old)
    {
        Wait(() => old == null);
        return Loaded();
    }

    static void Wait(System.Func<bool> done) => Assert.True(EngineLoop.RunUntil(done, 20f));

    // The message the player is shown once the request is answered.
    static string Told()
    {
        Wait(() => !GAMESTATE.isWaitting && DialogConfirm.Instance.gameObject.activeSelf);
        string text = DialogConfirm.Instance.txtMessage.text;
        DialogConfirm.Instance.btnYes.onClick.Invoke();
        return text;
    }

    static int Gold => PlayerPrefs.GetInt("Gold");
    static int Crystal => PlayerPrefs.GetInt("TotalCrystal");

    [Fact]
    public void EnterWithoutAClanShowsTheNoClanPanel()
    {
        Server();
        ClanHomeManager home = Enter();
        Assert.Equal(new[] { "LoadingClan", "ClanHome" }, SceneManager.History.Skip(SceneManager.History.Count - 2));
        Assert.False(home.myClan.activeSelf);
        Assert.True(home.noClan.activeSelf);
        Assert.True(home.uiNoClan.isShowHelp);
        Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN));
    }

    [Fact]
    public void EnterInAClanShowsItsInformation()
    {
        GameServer server = Server();
        int id = server.AddClan("fb-lead", "Lead", "Star Wolves", joinFee: 20000, reqLevel: 10, clanPoint: 700);
        server.AddMember(id, Me, "Me", point: 300);
        ClanHomeManager home = Enter();
        Assert.True(home.myClan.activeSelf);
        Assert.Equal("Star Wolves", home.clanName.text);
        Assert.Equal("Lead", home.leaderName.text);
        Assert.Equal("2/20", home.memberInfor.text);
        Assert.Equal("700", home.clanPointInfor.text);
        Assert.Equal("20,000", home.feeJoinInfor.text);
        Assert.Equal("300", home.myClanPoint.text);
        Assert.Equal("0/600", home.dailyQuestCP.text);
        Assert.Equal("Sign In", home.txtRewardClan.text);
        Assert.Equal("0/100", home.donateCP.text);
        Assert.False(home.btnShowListAskJoinClan.gameObject.activeSelf);
        Assert.Equal(id + "XXXXXX", PlayerPrefs.GetString("clanId"));
    }
}
