// PvP and arena jobs: from the PvP menu (EndLessChose) into the rooms and the match, the opponent being the
// Photon stand-in's remote player, against the server stand-in.
using System.Linq;
using ABIPlugins;
using ExitGames.Client.Photon;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PvPTests
{
    static GameServer Start(int level = 20, int gold = 50000, int crystal = 20)
    {
        Play.Fresh();
        GameServer server = Play.Server;
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("TotalCrystal", crystal);
        PlayerPrefs.SetString("NameUser", "Ace");
        Wait(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady());
        return server;
    }

    static void Wait(System.Func<bool> done, float seconds = 30f) =>
        Assert.True(EngineLoop.RunUntil(done, seconds), string.Join("\n", EngineLoop.Exceptions));

    static string Scene => SceneManager.GetActiveScene().name;

    // The opponent joins the local player's room and publishes its player data, as the game does on joining.
    static PhotonPlayer Opponent(string id = "rival", int point = 300, int cp = 80000)
    {
        Wait(() => PhotonNetwork.room != null && PhotonNetwork.isMasterClient);
        PhotonPlayer remote = PhotonStandIn.AddRemotePlayer(id);
        var data = new PvPPlayerData { userId = id, id = id + "-id", name = "Rival", pvpPoint = point, cp = cp, countryCode = "VN", life = 3, ownedShip = 2, arenaWin = -1, arenaRemainHeart = -1 };
        PhotonStandIn.SetCustomProperties(remote, new Hashtable { ["c"] = (byte)PvPSyncDataCode.RoomDataChange, ["g"] = PvPPlayerData.CreateData(data) });
        return remote;
    }

    static string Told()
    {
        Wait(() => SingletonPopup<DialogConfirm>.Instance.gameObject.activeSelf);
        return SingletonPopup<DialogConfirm>.Instance.txtMessage.text;
    }

    [Fact]
    public void MenuAsksANameAndTellsOfAnUnclaimedRankReward()
    {
        Start();
        PlayerPrefs.SetString("NameUser", "");
        PlayerPrefs.SetInt("RankPoint", 120);
        Play.Scene("EndLessChose");
        UIMultiplayer menu = Play.Find<UIMultiplayer>();

        Assert.True(SingletonPopup<UIInputName>.Instance.gameObject.activeSelf);
        Assert.True(menu.notiRewardPVP.activeSelf);
        Assert.False(menu.fxMulti.activeSelf);
        EngineLoop.RunSeconds(2f);
        Assert.True(menu.fxMulti.activeSelf);

        menu.btnPVPRanking.onClick.Invoke();
        Wait(() => Scene == "PvPRanking");
    }

    [Fact]
    public void QuickMatchForGoldWaitsForTheOpponentThenStartsWithTheBetTaken()
    {
        GameServer server = Start(gold: 5000);
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnQuickMatch1vs1.onClick.Invoke();
        UIQuickPlay1vs1 popup = SingletonPopup<UIQuickPlay1vs1>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        popup.btnGold1000.onClick.Invoke();

        Wait(() => Scene == "FindMatchMulti" && PhotonNetwork.room != null);
        Assert.Contains("PVP_BALANCE_TRAFFIC", server.Handled);
        Assert.Equal(1, PlayerPrefs.GetInt("PvP1Played"));
        RoomManager room = Play.Find<RoomManager>();
        Wait(() => room.playerProfiles[0].nickname.text == "Ace");
        Assert.Equal("...", room.playerProfiles[1].nickname.text);
        Assert.True(room.leaveButton.activeSelf);

        Opponent();
        Wait(() => room.playerProfiles[1].nickname.text == "Rival");
        Assert.False(room.leaveButton.activeSelf);
        Assert.Equal(5000, PlayerPrefs.GetInt("Gold"));
        Wait(() => Scene == "LoadingEndLessMulti");
        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void QuickMatchNeedsLevelFiveAndTheBet()
    {
        Start(level: 3, gold: 500);
        Play.Scene("EndLessChose");
        Play.Find<UIMultiplayer>().btnQuickMatch1vs1.onClick.Invoke();
        UIQuickPlay1vs1 popup = SingletonPopup<UIQuickPlay1vs1>.Instance;
        Wait(() => popup.gameObject.activeSelf);
        popup.btnGold1000.onClick.Invoke();
        Assert.Equal("Pass level 4 of the campaign first!", Told());

        PlayerPrefs.SetInt("Level", 5);
        SingletonPopup<DialogConfirm>.Instance.Hide();
        popup.btnGold1000.onClick.Invoke();
        Assert.Equal("Not enough gold!", Told());
        Assert.Equal("EndLessChose", Scene);
        Assert.Null(PhotonNetwork.room);
    }
}
