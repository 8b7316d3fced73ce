/*
 * Drives the client's leaderboard, profile, hacker-mark, Firebase, message, gift-code, cloud-save
 * and hack-check behaviours against Play.Server. It checks what each request leaves on the server,
 * in PlayerPrefs, in GAMESTATE and on screen. The helpers put a component on a fresh GameObject,
 * and they upload scores one at a time, waiting until the server's Handled list grows before
 * sending the next. They also turn the callback-based profile request into a return value. Each
 * test begins with Play.Fresh or Play.Home. The no-server test puts the GAME_SERVER variable back
 * in finally.
 */
using System.Linq;
using BraroTo;
using BraroTo.Data;
using BraroTo.Message.Impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests
{
    /// <summary>
    /// The object is named after the type. Each call makes a new object, so requests never share a
    /// component.
    /// </summary>
    static T Behaviour<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Passing false keeps the child's local position instead of its world position.
    /// </summary>
    static GameObject Under(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// b is a tenth of the score, so 900 gives 90, the Endless value the global row shows. c is 12,
    /// the level the detail panel shows.
    /// </summary>
    static UserScore Score(string id, string name, int score, string country = "VN") =>
        new UserScore { k = id, n = name, a = score, b = score / 10, c = 12, d = 30, idCountry = country };

    static void Upload(params UserScore[] users)
    {
        foreach (UserScore user in users)
        {
            // Taking the count before each upload and waiting for it to grow means each upload is
            // served before the next is sent.
            int before = Play.Server.Handled.Count;
            Behaviour<UpdateLeaderboardBehaviour>().RequestLeaderBoardGlobal(user);
            Assert.True(EngineLoop.RunUntil(() => Play.Server.Handled.Count > before));
        }
    }

    static GetUserScoreResponse Profile(string id)
    {
        GetUserScoreResponse answer = null;
        bool done = false;
        // A separate done flag is needed because the answer itself can be null, as for an unknown
        // id.
        Behaviour<ProfileBehaviour>().RequestData(id, data => { answer = data; done = true; });
        Assert.True(EngineLoop.RunUntil(() => done));
        return answer;
    }

    [Fact]
    public void AnUploadedScoreIsRankedInTheProfileOfItsPlayer()
    {
        Play.Fresh();
        _ = Play.Server;
        Upload(Score("fb1", "Ann", 900), Score("fb2", "Bob", 500, "US"), Score("fb3", "Cid", 700));

        GetUserScoreResponse bob = Profile("fb2");
        Assert.Equal("Bob", bob.user.n);
        Assert.Equal(500, bob.user.a);
        // Global order by score is 900, 700, 500, which puts the 500 player third. Among US
        // players that player is alone, so first.
        Assert.Equal("3", bob.rankGlobal);
        Assert.Equal("1", bob.rankCountry);

        Upload(Score("fb2", "Bob", 1000, "US"));
        // 1000 replaces the earlier 500 and is now the highest score.
        Assert.Equal("1", Profile("fb2").rankGlobal);
        Assert.Null(Profile("nobody").user);
    }

    [Fact]
    public void APlayerMarkedAsHackerLeavesTheLeaderboard()
    {
        Play.Fresh();
        _ = Play.Server;
        Upload(Score("fb1", "Ann", 900), Score("fb2", "Bob", 500));

        Behaviour<MarkUserHackBehaviour>().Request("fb1", true);
        Assert.True(EngineLoop.RunUntil(() => Play.Server.IsMarkedHacker("fb1")));
        // With the 900 player marked, the remaining 500 player ranks first.
        Assert.Equal("1", Profile("fb2").rankGlobal);
    }

    [Fact]
    public void BallLeaderboardPushesScoresAndReadsTheTop()
    {
        Play.Fresh();
        _ = Play.Server;
        var scores = new[] { ("b1", 40), ("aaaa", 70), ("b3", 90) };
        for (int i = 0; i < scores.Length; i++)
        {
            Behaviour<BallClient.PushLeaderboardBehaviour>().RequestLeaderBoardGlobal(
                new BallClient.UserScore { id = scores[i].Item1, name = scores[i].Item1, level = 1, point = scores[i].Item2 });
            // Waiting for i + 1 served requests keeps the three pushes in order.
            Assert.True(EngineLoop.RunUntil(() => Play.Server.Handled.Count == i + 1));
        }

        // Only lines logged after this count are searched, so earlier output cannot match.
        int logged = Debug.Lines.Count;
        Behaviour<BallClient.ReadLeaderboardBehaviour>().ReadLeaderboard();
        Assert.True(EngineLoop.RunUntil(() => Debug.Lines.Skip(logged).Any(l => l.StartsWith("rank: "))));
        Assert.Contains("rank: 2", Debug.Lines.Skip(logged));
        // Handled holds exactly these four entries, so no other request was made.
        Assert.Equal(new[] { "PUSH_LEADERBOARD", "PUSH_LEADERBOARD", "PUSH_LEADERBOARD", "READ_LEADERBOARD" }, Play.Server.Handled);
    }

    [Fact]
    public void FirebaseStartsTheRemoteConfigAndNoOneIsASpender()
    {
        Play.Fresh();
        FirebaseManager firebase = new GameObject("Firebase").AddComponent<FirebaseManager>();
        Assert.True(EngineLoop.RunUntil(() => firebase.success));

        FBRemoteConfigManager config = TSingleton<FBRemoteConfigManager>.Instance;
        // The wait lasts until the fetched values are in place.
        Assert.True(EngineLoop.RunUntil(() => config.GetIntValue(RemoteConfigKey.admob_mediation_show_percentage) == 50));
        Assert.Equal(2, config.GetIntValue(RemoteConfigKey.spend_users_gold_index));
        Assert.Equal(0.1f, config.GetFloatValue(RemoteConfigKey.not_spend_users_get_crystal_percent));
        Assert.False(config.IsSpendUserGroup());
    }

    [Fact]
    public void GlobalAndCountryLeaderboardsShowOtherPlayersInNewLeaderBoard()
    {
        // The delegate writes the player's prefs as part of opening Home.
        HomeController home = Play.Home(5, () =>
        {
            PlayerPrefs.SetString("currentID", "me");
            PlayerPrefs.SetString("countryCode", "VN");
            PlayerPrefs.SetInt("highScoreKey", 400);
            PlayerPrefs.SetInt("highestEndlessWave", 33);
        });
        Upload(Score("fb1", "Ann", 900), Score("fb2", "Bob", 500, "US"), Score("fb3", "Cid", 700));

        // Home's leaderboard button: the player's score up, the global top, then the country top, then the scene.
        home.btnLeader.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "NewLeaderBoard"));
        EngineLoop.Run(2);

        // The global top follows score: 900, 700, 500.
        Assert.Equal(new[] { "Ann", "Cid", "Bob" }, GAMESTATE.USall.Select(u => u.n).Take(3));
        // The country top, read after the upload, ranks the player from the saved state.
        Assert.Equal(new[] { "Ann", "Cid", "Ace" }, GAMESTATE.UScontry.Select(u => u.n));
        // The player's own row has c equal to the 5 passed to Play.Home and b from
        // highestEndlessWave, 33.
        Assert.Equal(new[] { 5, 33 }, new[] { GAMESTATE.UScontry[2].c, GAMESTATE.UScontry[2].b });
        // In VN the player's 400 comes after 900 and 700. The 500 entry is in US.
        Assert.Equal("3", GAMESTATE.rankCountry);
        // The flag stays false because this path reads the server, not the Firebase top.
        Assert.False(FirebaseManager.GEttop30);

        Play.Find<EventClickButton>("Global").OnMouseUpAsButton();
        leaderboad[] rows = Play.Find<demo>().rows;
        Assert.Equal(new[] { "Ann", "Cid", "Bob" }, rows.Where(r => r.gameObject.activeSelf).Select(r => r.name.text).Take(3));
        Assert.Equal("90", rows[0].Endlesss.text);

        // Sending OnMouseDown to the second row opens the detail of the 700 player.
        rows[1].SendMessage("OnMouseDown");
        ButonClose detail = Play.Find<ButonClose>();
        Assert.Equal("Cid", detail.name.text);
        Assert.Equal("12", detail.Level.text);
    }

    [Fact]
    public void TheFriendsTabShowsOnlyFacebookFriends()
    {
        Play.Fresh();
        _ = Play.Server;
        // The player's own score is uploaded too, but it is not in the friend list.
        Upload(Score("fb1", "Ann", 900), Score("fb2", "Bob", 500), Score("fb3", "Cid", 700), Score("me", "Me", 600));
        GAMESTATE.user_id = "me";
        GAMESTATE.friend.Clear();
        // fb9 has no score, so only fb3 and fb1 come back.
        GAMESTATE.ListIdFriend = new System.Collections.Generic.List<string> { "fb3", "fb1", "fb9" };

        Behaviour<QueryLeaderBoardFriendBehaviour>().QueryLeaderBoardFriendFacebook();
        Assert.True(EngineLoop.RunUntil(() => GAMESTATE.friend.Count == 2));
        Play.Scene("NewLeaderBoard");
        Play.Find<EventClickButton>("Friends").OnMouseUpAsButton();

        // The rows show the two friends by score, 900 before 700, whatever order the friend ids
        // were listed in.
        Assert.Equal(new[] { "Ann", "Cid" }, Play.Find<demo>().rows.Where(r => r.gameObject.activeSelf).Select(r => r.name.text));
    }

    [Fact]
    public void ALeaderboardRequestWithNoServerReportsItsError()
    {
        Play.Fresh();
        string url = System.Environment.GetEnvironmentVariable("GAME_SERVER");
        // The client is pointed at an address where nothing answers, so the request must fail.
        System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        try
        {
            string error = null;
            bool? result = null;
            // The first callback receives success or failure, and the second receives the error
            // text.
            new GameObject("Leaderboard").AddComponent<TestQueryLeaderboard>().RequestLeaderBoardGlobal(ok => result = ok, e => error = e);
            Assert.True(EngineLoop.RunUntil(() => result != null));
            Assert.False(result);
            Assert.False(string.IsNullOrEmpty(error));
        }
        finally
        {
            // The old value is restored so the following tests reach the server again.
            System.Environment.SetEnvironmentVariable("GAME_SERVER", url);
        }
    }

    [Fact]
    public void TheFirebaseLeaderboardGivesItsTop30()
    {
        Play.Fresh();
        var users = new System.Collections.Generic.Dictionary<string, object>();
        // 35 users with scores 10 to 350.
        for (int i = 1; i <= 35; i++) users["u" + i] = new System.Collections.Generic.Dictionary<string, object> { ["n"] = "P" + i, ["k"] = "u" + i, ["a"] = i * 10 };
        Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference.Child(FirebaseManager.NODE_LEADERBOARD)
            .RunTransaction(data => { data.Value = users; return Firebase.Database.TransactionResult.Success(data); });
        // The load resets this flag to false, which the last assert checks.
        FirebaseManager.GEttop30 = true;

        bool? loaded = null;
        FirebaseManager.Instance.Gettop30scorebylive(ok => loaded = ok);
        Assert.True(EngineLoop.RunUntil(() => loaded != null));
        Assert.True(loaded);
        Assert.Equal(30, GAMESTATE.USall.Count);
        Assert.Equal("P35", GAMESTATE.USall[0].n);
        // Sorted high to low, the top 30 run from 350 down to 60, the score of P6.
        Assert.Equal(60, GAMESTATE.USall[29].a);
        Assert.False(FirebaseManager.GEttop30);
    }

    [Fact]
    public void TheEndlessTopShowsTheBestWavesInItsRows()
    {
        HomeController home = Play.Home();
        UserScore slow = Score("fb1", "Ann", 100), fast = Score("fb2", "Bob", 100), best = Score("fb3", "Cid", 100);
        // The two wave-40 entries are ordered by time, 300 before 600. 3725 s is 1 h 2 min 5 s,
        // shown as 1:02:05.
        slow.b = 40; slow.timeSpan = 600; fast.b = 40; fast.timeSpan = 300; best.b = 55; best.timeSpan = 3725;
        Upload(slow, fast, best);

        // Home's leaderboard button reads the endless top after the global and country ones.
        home.btnLeader.onClick.Invoke();
        Play.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "NewLeaderBoard");
        EngineLoop.Run(2);

        // Sorted by rank, because FindObjectsOfType gives no defined order.
        Endless[] rows = Object.FindObjectsOfType<Endless>().OrderBy(r => r.rank).ToArray();
        Assert.Equal(new[] { "Cid", "Bob", "Ann" }, rows.Select(r => r.name.text));
        Assert.Equal("55", rows[0].highWave.text);
        Assert.Equal("1:02:05", rows[0].time.text);
    }

    [Fact]
    public void AServerMessageOpensFromTheHomeMessageButtonWithAPageButtonOnlyForAPage()
    {
        UIDialogMessage dialog = null;
        // The loop runs once with no page, flag 0, and once with a page, flag 1.
        foreach (string page in new[] { "", "https://fanpage.example" })
        {
            Play.Home(5, () => Play.Server.AddMessage("Maintenance at 10:00", page, page == "" ? 0 : 1));
            Giftcontrol control = Play.Find<Giftcontrol>();
            Assert.True(EngineLoop.RunUntil(() => control.btnMessage.gameObject.activeSelf));

            control.btnMessage.onClick.Invoke();
            EngineLoop.Run(2);
            dialog = ABIPlugins.SingletonPopup<UIDialogMessage>.Instance;
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("Maintenance at 10:00", dialog.txtContent.text);
            Assert.Equal(page != "", dialog.btnGoPage.gameObject.activeSelf);
        }
        // After the loop, dialog is the one opened for the case with a page.
        Play.Click(dialog.btnGoPage);
        Assert.Contains("https://fanpage.example", Application.OpenedUrls);
    }

    [Fact]
    public void AGiftCodeGrantsItsAwardInTheGiftScene()
    {
        HomeController home = Play.Home(5, () =>
        {
            // The coin award of 5000 plus the existing 100 gives 5100. DanB 20 plus the existing 3
            // gives 23 crystals, and Bomb 3 becomes NumBoom.
            Play.Server.AddGiftCode("SPACE2024", "Welcome pack", "{\"coin\":5000,\"DanB\":20,\"Bomb\":3}", "{\"Data\":14}", "{\"Data\":6}");
            PlayerPrefs.SetInt("Gold", 100);
            PlayerPrefs.SetInt("TotalCrystal", 3);
        });
        home.btnService.onClick.Invoke();
        EngineLoop.Run(2);
        ABIPlugins.SingletonPopup<UIService>.Instance.btnGift.onClick.Invoke();
        EngineLoop.Run(2);
        UIDialogGiftCode dialog = ABIPlugins.SingletonPopup<UIDialogGiftCode>.Instance;
        dialog._InputFiled.text = "SPACE2024";
        dialog.checkcode();   // the dialog's OK
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Gift"));
        EngineLoop.Run(2);

        Assert.Equal(5100, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(23, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal(3, PlayerPrefs.GetInt("NumBoom"));
        Assert.Equal("Welcome pack", Play.Find<ManagerGift>().Tit.text);
        Assert.Equal(new[] { "5000", "20", "3" }, Play.Find<ManagerGift>().data1.Select(t => t.text));
        // The second set's fourteenth award, a card (the power card, silver), the third set's sixth, a skin (ship 2's second).
        Assert.Equal(("Power Silver", 2), (Play.Find<ManagerGift>().Ten.text, PlayerPrefs.GetInt("CardPower")));
        Assert.Equal(("Ship 2 Skin 2", 1), (Play.Find<ManagerGift>().Ten_set3.text, PlayerPrefs.GetInt("Skin22")));
    }

    // From Home's service menu: a wrong code is refused; the dialog closed and opened again takes the right one.
    [Fact]
    public void AWrongGiftCodeIsRefusedAndTheReopenedDialogTakesTheRightOne()
    {
        HomeController home = Play.Home();
        Play.Server.AddGiftCode("SPACE2024", "Welcome pack", "{\"coin\":5000}");
        // Goes from the service menu to its gift button, with two frames after each click so each
        // popup can open.
        UIDialogGiftCode Open()
        {
            home.btnService.onClick.Invoke();
            EngineLoop.Run(2);
            ABIPlugins.SingletonPopup<UIService>.Instance.btnGift.onClick.Invoke();
            EngineLoop.Run(2);
            return ABIPlugins.SingletonPopup<UIDialogGiftCode>.Instance;
        }
        UIDialogGiftCode dialog = Open();
        dialog._InputFiled.text = "NOPE";
        dialog.checkcode();
        // A refused code shows TextEr and hides FillText. Reopening the dialog must show FillText
        // again.
        Assert.True(EngineLoop.RunUntil(() => dialog.TextEr.activeSelf));
        Assert.False(dialog.FillText.activeSelf);
        dialog.btnClose.onClick.Invoke();
        EngineLoop.Run(1);

        dialog = Open();
        Assert.True(dialog.gameObject.activeSelf && dialog.FillText.activeSelf);
        dialog._InputFiled.text = "SPACE2024";
        dialog.checkcode();
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Gift"));
    }

    [Fact]
    public void AnotherPlayersRowOpensTheirProfile()
    {
        Play.Fresh();
        _ = Play.Server;
        UserScore ann = Score("fb1", "Ann", 900);
        // h 4 should show spaceship 4, e is the combat power and vip the VIP level. 900 is below
        // the other score of 950, so the global rank is 2.
        ann.h = 4; ann.e = 15000; ann.vip = 3; ann.pvpPoint = 1200;
        Upload(ann, Score("fb2", "Bob", 950));

        // A row of the PvP ranking, with its avatar button and its profile request.
        var row = new GameObject("Row", typeof(ProfileBehaviour));
        UIPlayerElement element = row.AddComponent<UIPlayerElement>();
        element.imgAvatar = Under(row, new GameObject("Avatar", typeof(Image), typeof(Button))).GetComponent<Image>();
        // Wires the row's serialized fields before the element is used.
        EngineLoop.FillInspectorFields(new[] { row });
        element.facebookId = "fb1";
        EngineLoop.Run(2);

        element.imgAvatar.GetComponent<Button>().onClick.Invoke();
        UIFriendLeaderboard profile = UIFriendLeaderboard.Instance;
        Assert.True(EngineLoop.RunUntil(() => profile.gameObject.activeSelf));
        Assert.Equal("Ann", profile.txtName.text);
        Assert.Equal(15000.ToString("n0"), profile.txtCombat.text);
        Assert.Equal("3", profile.txtVip.text);
        Assert.Equal("2", profile.txtRankGlobal.text);
        Assert.True(profile.listSpaceshipObject[4].activeSelf);
    }

    [Fact]
    public void ACloudSaveComesBackAfterAReinstall()
    {
        HomeController home = Play.Home(25, () =>
        {
            PlayerPrefs.SetInt("Gold", 12345);
            PlayerPrefs.SetInt("TotalCrystal", 77);
            PlayerPrefs.SetInt("PassCampaign7", 3);
            PlayerPrefs.SetString("SuperWing1", "100101");    // wing 1 at 1, as ItemManager.WriteCode keeps it
            PlayerPrefs.SetString("SuperWing2", "1000101");   // wing 2 at 2
        });
        home.btnService.onClick.Invoke();
        EngineLoop.Run(2);
        ABIPlugins.SingletonPopup<UIService>.Instance.btnSetting.onClick.Invoke();
        EngineLoop.Run(2);
        ABIPlugins.SingletonPopup<UISetting>.Instance.btnSaveData.onClick.Invoke();
        // Yes confirms the save and sends SAVE_GAME.
        DialogConfirm.Instance.btnYes.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => Play.Server.Handled.Contains("SAVE_GAME")));
        EngineLoop.Run(5);

        // A new install on the same device, past its first level: its prefs are gone, the server keeps the save,
        // and the level map asks for it once.
        EngineLoop.Reset();
        // Level 1 is the new install's own state, which the popup shows next to the saved level
        // 25.
        PlayerPrefs.SetInt("Level", 1);
        Play.ToHome().btnSingleplayer.onClick.Invoke();
        Play.Until(() => Play.Find<SavedGamePopup>()?.gameObject.activeSelf == true);
        EngineLoop.Run(2);
        SavedGamePopup popup = Play.Find<SavedGamePopup>();
        Assert.Equal("25", popup.oldGameStateItem.txtLevel.text);
        Assert.Equal("1", popup.currentGameStateItem.txtLevel.text);

        popup.OnClickRestore();
        Assert.Equal(12345, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(25, PlayerPrefs.GetInt("Level"));
        Assert.Equal(3, PlayerPrefs.GetInt("PassCampaign7"));
        ItemManager items = Singleton<ItemManager>.Instance;
        // Wing 3 was never saved and reads 0.
        Assert.Equal((1, 2, 0), (items.GetSuperWing(1), items.GetSuperWing(2), items.GetSuperWing(3)));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Music")));   // never turned off
    }

    [Fact]
    public void AnImpossibleLevelMarksThePlayerAsHackerOnTheServer()
    {
        Play.Fresh();
        _ = Play.Server;
        // isHacker is static, so it is cleared to keep a previous test's value from passing the
        // final assert.
        HackChecker.isHacker = false;
        PlayerPrefs.SetString("currentID", "fb9");
        // Level 500 is the level the checker reports to the server.
        PlayerPrefs.SetInt("Level", 500);

        new GameObject("HackChecker").AddComponent<HackChecker>();
        Assert.True(EngineLoop.RunUntil(() => Play.Server.IsMarkedHacker("fb9")));
        Assert.True(HackChecker.isHacker);
        Assert.Equal("gianlan", PlayerPrefs.GetString("GIANLAN1"));
    }
}
