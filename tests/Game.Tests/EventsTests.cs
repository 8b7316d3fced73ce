// Event, tournament and world boss jobs: from the Home event button, the tournament screens and the world boss
// end screens, against what the server stand-in runs.
using System;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EventsTests
{
    /// <summary>
    /// The player's id. Start writes it into PlayerPrefs and GAMESTATE, and the server is later
    /// queried under the same id.
    /// </summary>
    const string Me = "fb-ace";
    /// <summary>
    /// This is read from the server's clock on each use, so event and tournament windows are set
    /// against the same time the server judges them by.
    /// </summary>
    static long Now => GameServer.NowMs;
    /// <summary>
    /// One hour in milliseconds, 3,600,000, to match the millisecond times passed to the server.
    /// </summary>
    const long Hour = 3600 * 1000L;

    /// <summary>
    /// Resets the engine and the server, then makes a level-20 player named Ace in both PlayerPrefs
    /// and GAMESTATE. Clearing eventInfo, EV and TimeEvent.status means no earlier event reading
    /// survives into the new test. It returns only once the localization manager reports ready.
    /// </summary>
    static GameServer Start()
    {
        Play.Fresh();
        GameServer server = Play.Server;
        PlayerPrefs.SetInt("Level", 20);
        PlayerPrefs.SetString("NameUser", "Ace");
        PlayerPrefs.SetString("currentID", Me);
        GAMESTATE.user_id = Me;
        GAMESTATE.name = "Ace";
        GAMESTATE.eventInfo = null;
        GAMESTATE.EV.Clear();
        TimeEvent.status = 0;
        Wait(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady());
        return server;
    }

    /// <summary>
    /// Fails the test if done is still false after the given engine time (30 s by default). The
    /// failure message joins every exception the engine loop caught, so a wait that hangs on a
    /// thrown error shows its cause.
    /// </summary>
    static void Wait(Func<bool> done, float seconds = 30f) =>
        Assert.True(EngineLoop.RunUntil(done, seconds), string.Join("\n", EngineLoop.Exceptions));

    static string Scene => SceneManager.GetActiveScene().name;

    // The event button of the Home screen, with the clock that reads the event when Home opens.
    static EventController HomeEventButton()
    {
        // Play.ToHome loads a new Home, so each call gives a new button. The caller then waits on
        // TimeEvent.status for the button's clock to read the event.
        Play.ToHome();
        return Play.Find<EventController>();
    }

    [Fact]
    public void RunningEventShowsItsClockThenItsSceneWithCoinsLevelAndTop()
    {
        GameServer server = Start();
        // Event 7 started an hour ago and ends in two hours, so the clock should reach status 2
        // and show 01:59 or 02:00. That is what the pattern ^0[12]: accepts.
        server.SetEvent(7, "Halloween", Now - Hour, Now + 2 * Hour, Now + 3 * Hour);
        server.AddEventScore("fb-zed", "Zed", 12, 9000);
        server.AddEventScore("fb-amy", "Amy", 5, 300);
        // These prefs are keyed by the event name, and they are the values the Event scene shows:
        // 1500 coins and level 6.
        PlayerPrefs.SetInt("coinHalloween", 1500);
        PlayerPrefs.SetInt("LevelHalloween", 6);
        Play.Facebook(Me, "Ace");

        EventController button = HomeEventButton();
        Wait(() => TimeEvent.status == 2);
        // One more frame after the status change, before the sprite and clock text are read.
        EngineLoop.Run(1);
        Assert.True(button.btnEvent.gameObject.activeSelf);
        Assert.Equal(button.Eventstart, button.btnEvent.GetComponent<Image>().sprite);
        Assert.Matches(@"^0[12]:\d\d$", button.txtMinute.text);
        Assert.Equal("Halloween", GAMESTATE.nameEvent);

        button.btnEvent.onClick.Invoke();
        Wait(() => Scene == "Event" && Play.Find<Manager>() != null);
        Manager manager = Play.Find<Manager>();
        // CheckClamGive 2, with the level frame shown and the gift panel hidden, is the
        // running-event case. The ended-event test sees 1 while an award is waiting.
        Assert.Equal(2, GAMESTATE.CheckClamGive);
        Assert.True(manager.Levelframe.activeSelf);
        Assert.False(manager.GiveGift.activeSelf);
        Assert.Equal("1500", manager.framecoin.text);
        Assert.Equal("6/20", manager.ProcessGame.text);
        Assert.Equal("Zed", manager.topeventMain[0].Name.text);
        Assert.Equal("9000", manager.topeventMain[0].Acoin.text);
        // Only two scores exist, so the third row of the top stays hidden.
        Assert.False(manager.topeventMain[2].gameObject.activeSelf);

        // The scene pushes the player's score: it ranks between the two.
        Wait(() => server.EventScore(Me) != null);
        // Field e of the pushed score holds the event coins, 1500, which places the player between
        // 9000 and 300.
        Assert.Equal(1500, Convert.ToInt32(server.EventScore(Me)["e"]));
        manager.ButtonLeaderBoard();
        Assert.True(manager.Leadboard.activeSelf);
        Assert.Equal("Ace", manager.user.Name.text);
        Assert.Equal("1500", manager.user.Acoin.text);
    }

    [Fact]
    public void EndedEventGivesTheAwardOfTheRankOnce()
    {
        GameServer server = Start();
        // The event ended an hour ago and has one more hour after it. With the two award tuples,
        // second place gets 50000 coins and 50 crystals, as asserted below.
        server.SetEvent(8, "Winter", Now - 3 * Hour, Now - Hour, Now + Hour, (100000, 100), (50000, 50));
        server.AddEventScore("fb-zed", "Zed", 20, 9000);
        // 8000 is below the 9000 above it, so GAMESTATE.rank becomes 2.
        server.AddEventScore(Me, "Ace", 20, 8000);
        // Zeroed so that after the claim the totals equal the award itself.
        PlayerPrefs.SetInt("Gold", 0);
        PlayerPrefs.SetInt("TotalCrystal", 0);
        Play.Facebook(Me, "Ace");

        EventController button = HomeEventButton();
        // Status 3 is the ended state, which shows the AfterEvent sprite.
        Wait(() => TimeEvent.status == 3);
        EngineLoop.Run(1);
        Assert.Equal(button.AfterEvent, button.btnEvent.GetComponent<Image>().sprite);
        button.btnEvent.onClick.Invoke();
        Wait(() => Scene == "Event" && Play.Find<Manager>() != null);
        Manager manager = Play.Find<Manager>();
        Assert.Equal(2, GAMESTATE.rank);
        Assert.Equal(1, GAMESTATE.CheckClamGive);
        Assert.True(manager.GiveGift.activeSelf);
        Assert.Equal("50000", manager.GiftCoin.text);
        Assert.Equal("50", manager.GifCrystal.text);

        // The claim adds the award to Gold and TotalCrystal at once. The server only records it
        // some frames later, hence the wait.
        manager.ClamGiveEvent();
        Assert.Equal(50000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalCrystal"));
        Wait(() => server.EventAwardClaimed(Me));

        // Back at Home and in again: the server has nothing more to give.
        button = HomeEventButton();
        Wait(() => TimeEvent.status == 3);
        EngineLoop.Run(1);
        button.btnEvent.onClick.Invoke();
        Wait(() => Scene == "Event" && Play.Find<Manager>() != null);
        // The Event scene can still hold the first Manager for a moment. Waiting for a different
        // one makes the asserts read the reloaded scene.
        Wait(() => Play.Find<Manager>() != manager);
        // With the award already taken, the scene is back to CheckClamGive 2 and the coin text
        // stays hidden.
        Assert.Equal(2, GAMESTATE.CheckClamGive);
        Assert.False(Play.Find<Manager>().GiftCoin.gameObject.activeSelf);
    }

    /// <summary>
    /// The tournament key: today's local date as eight digits, year then month then day.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyyMMdd");

    // League 2: the combat power of the second range.
    static UITournament TournamentScreen()
    {
        PlayerPrefs.SetInt("CheatCP", 100000);
        Play.Scene("Tournament");
        UITournament screen = Play.Find<UITournament>();
        // The rows stay empty until the table has arrived, so a filled first row marks the load.
        Wait(() => screen.rows[0].text != "");
        return screen;
    }

    [Fact]
    public void TournamentScreenShowsTodaysTableAndPlayEntersTheGame()
    {
        GameServer server = Start();
        // With no tournament for today the server refuses the config: the screen says so and offers no play.
        PlayerPrefs.SetInt("CheatCP", 100000);
        Play.Scene("Tournament");
        Wait(() => Play.Find<UITournament>().txtState.text == "Tour unavailable");
        Assert.False(Play.Find<UITournament>().btnPlay.interactable);

        // Today's league-2 tournament runs for one more hour with an entry cost of 500.
        // RequireGoldOrCrystal is asserted equal to that cost.
        server.SetTournament(Today, 2, Now - Hour, Now + Hour, Now + 2 * Hour, 500, (5000, 5));
        server.AddTournamentScore(Today, 2, "fb-zed", "Zed", 30, "05:00");
        server.AddTournamentScore(Today, 2, "fb-amy", "Amy", 12, "02:10");
        UITournament screen = TournamentScreen();

        Assert.Equal("On Going", screen.txtState.text);
        // Each row is rank, name, wave and time, with two spaces between fields. The higher wave
        // comes first.
        Assert.Equal("1. Zed  30  05:00", screen.rows[0].text);
        Assert.Equal("2. Amy  12  02:10", screen.rows[1].text);
        Assert.False(screen.rows[2].gameObject.activeSelf);
        Assert.Equal("2", screen.txtPlayers.text);
        // The player has sent no score yet, so no rank is shown.
        Assert.Equal("--", screen.txtMyRank.text);
        // A countdown to the end an hour away. It reads 01:00:0x if taken at once, or 00:59:xx
        // after some engine time.
        Assert.Matches(@"^(00:5\d:\d\d|01:00:0\d)$", screen.txtClock.text);
        Assert.Equal(500, TSingleton<TournamentHandler>.Instance.RequireGoldOrCrystal);

        screen.btnPlay.onClick.Invoke();
        Wait(() => Scene == "GameTournament");
        // Handled lists the request types the server has served.
        Assert.Contains("PLAY_TOURNAMENT", server.Handled);
    }

    [Fact]
    public void TournamentEndingDuringTheGameSendsTheResultAndShowsItInTheTable()
    {
        GameServer server = Start();
        // The tournament ends 20 seconds after setup, so it closes during the game. The 40 s wait
        // below covers the rest of that time plus loading.
        server.SetTournament(Today, 2, Now - Hour, Now + 20000, Now + Hour, 500);
        server.AddTournamentScore(Today, 2, "fb-zed", "Zed", 1, "09:00");
        UITournament screen = TournamentScreen();
        screen.btnPlay.onClick.Invoke();
        Wait(() => Scene == "GameTournament" && LevelManager.Instance.GetWave() >= 1);

        Wait(() => DialogConfirm.Instance.gameObject.activeSelf, 40f);
        Assert.Equal("The tournament has ended.", DialogConfirm.Instance.txtMessage.text);
        // The result is looked up under the pref id, which this test does not set itself.
        string me = PlayerPrefs.GetString("id");
        Wait(() => server.TournamentScore(Today, 2, me) != null);
        int wave = Convert.ToInt32(server.TournamentScore(Today, 2, me)["wave"]);
        Assert.True(wave >= 1);
        // The wave kept locally must equal the wave sent.
        Assert.Equal(wave, PlayerPrefs.GetInt("HighWaveCurrentTournament"));
        // The player's own detail has to arrive before the way back shows the table.
        Wait(() => TSingleton<TournamentHandler>.Instance.Info.detail?.me != null);

        // The dialog's second button carries the way back.
        DialogConfirm.Instance.btnNo.onClick.Invoke();
        // The other entry has wave 1 and the player at least 1, and the screen ranks the player
        // first.
        Wait(() => Scene == "Tournament" && Play.Find<UITournament>().txtMyRank.text == "1");
        screen = Play.Find<UITournament>();
        // Past the end time the state reads On Rewarding and play stays off.
        Assert.Equal("On Rewarding", screen.txtState.text);
        Assert.StartsWith("1. Ace  " + wave, screen.rows[0].text);
        Assert.False(screen.btnPlay.interactable);

        // The league screen: the best of all tournaments.
        Play.Scene("TournamentLeague");
        UITournament league = Play.Find<UITournament>();
        Wait(() => league.rows[0].text != "");
        // The league row is matched exactly, so it carries rank, name and wave with no time field.
        Assert.Equal("1. Ace  " + wave, league.rows[0].text);
        Assert.Equal("Owl League", Play.Find<LeagueDectect>().champions.text);
    }

    [Fact]
    public void WorldBossRecommendedAtHomeTakesTheShipsFireAndTheTurnPushesItsDamageThenGoesBack()
    {
        GameServer server = Start();
        // A boss with 1,000,000 health, running for one more hour.
        server.SetWorldBoss(3, 0, 1000000, Now - Hour, Now + Hour);
        // A player of level 16 who played PvP, back today: Home reads the boss; on the next visit to Home it
        // recommends the world boss while one runs, and its Go leads there.
        PlayerPrefs.SetInt("Level", 16);
        PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_PVP, 1);
        PlayerPrefs.SetInt("DayReturn", 1);
        PlayerPrefs.SetInt("DayNew", DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt("YearNew", DateTime.Now.Year);
        Play.ToHome().btnDailyTask.onClick.Invoke();
        Wait(() => Scene == "DailyTask" && GAMESTATE.isBossWorldGoing);
        // Escape held up for one frame leaves DailyTask. Clearing it keeps later frames from
        // seeing the key again.
        Input.KeysUp.Add(KeyCode.Escape);
        EngineLoop.Run(1);
        Input.KeysUp.Clear();
        Wait(() => Scene == "Home" && UIRecommendPlay.Instance.gameObject.activeSelf);
        Play.Click(UIRecommendPlay.Instance.btnGo);
        Wait(() => Scene == "BossWorldLoopy" && Play.Find<Enemy>() != null);
        GameManager game = Play.Find<GameManager>();

        // 30 s of the ship's fire lower the boss's health by the turn's damage; the turn ends when its time is out.
        Enemy boss = game.boss1.GetComponentInChildren<Enemy>();
        // The predicate never ends the fight early, so it runs the full 30 s.
        Gameplay.Fight(() => false, 30f);
        Assert.True(ItemManager.totalDameInTurn > 0);
        // For example, 42,000 damage in the turn leaves health at 958,000.
        Assert.Equal(1000000 - ItemManager.totalDameInTurn, boss.health);
        UiWinBossWorld end = game.uiGameplayController.dialogOutOfTime.GetComponent<UiWinBossWorld>();
        // The turn ends only when its time is out, so the end screen may take long to appear.
        Wait(() => end.gameObject.activeSelf, 600f);
        EngineLoop.Run(1);
        long damage = (long)(1000000 - boss.health);
        // n0 groups thousands with the current culture's separator and prints no decimals.
        Assert.Equal(damage.ToString("n0"), end.txtTotalDame.text);
        Wait(() => server.WorldBossDamage(Me) == damage);
        Assert.Equal(1000000 - damage, Convert.ToInt64(server.WorldBoss["currHp"]));
        // The local copy of the turn's damage is kept as a float.
        Assert.Equal(damage, PlayerPrefs.GetFloat("DamgeInBosWolrd"));

        // Home from the end screen reloads BossWorldLoopy, and the new GameManager sees the
        // server's lowered health.
        end.Home.onClick.Invoke();
        Wait(() => GAMESTATE.isBossWorldGoing && Play.Find<GameManager>() != game && Scene == "BossWorldLoopy");
        Assert.Equal(1000000 - damage, GAMESTATE.bossWorld.currHp);
    }

    [Fact]
    public void EventLevelEndCountsTheCoinsPushesTheScoreAndReadsTheTop()
    {
        GameServer server = Start();
        server.SetEvent(7, "Halloween", Now - Hour, Now + 2 * Hour, Now + 3 * Hour);
        server.AddEventScore("fb-zed", "Zed", 12, 9000);
        PlayerPrefs.SetInt("coinHalloween", 1500);
        PlayerPrefs.SetInt("LevelHalloween", 3);
        Play.Facebook(Me, "Ace");
        EventController button = HomeEventButton();
        Wait(() => TimeEvent.status == 2);
        EngineLoop.Run(1);
        button.btnEvent.onClick.Invoke();
        Wait(() => Scene == "Event" && Play.Find<Manager>() != null);

        // The level scene opens at the saved event level, 3.
        Play.Find<Manager>().StartEventGame();
        Wait(() => Scene == "LevelEvent" && Play.Find<GameManager>() != null);
        Assert.Equal(3, GameManager.levelScene);
        Wait(() => LevelManager.Instance.GetWave() >= 1);

        // The ship falls: the lose dialog counts what the level brought.
        GameManager game = Play.Find<GameManager>();
        // goldMake is set before the dialog is activated, so the dialog counts 700.
        GameManager.goldMake = 700;
        game.uiGameplayController.dialogLose.SetActive(true);
        DialogEventGAme end = game.uiGameplayController.dialogLose.GetComponent<DialogEventGAme>();
        Assert.Equal("700", end.total.text);
        // 1500 saved plus 700 from the level gives 2200.
        Assert.Equal(2200, PlayerPrefs.GetInt("coinHalloween"));
        Wait(() => server.EventScore(Me) != null && GAMESTATE.EV.Count == 2);
        Assert.Equal(2200, Convert.ToInt32(server.EventScore(Me)["e"]));
        // EV is ordered by score: 9000 above 2200.
        Assert.Equal(new[] { "Zed", "Ace" }, GAMESTATE.EV.Select(e => e.b));
    }
}
