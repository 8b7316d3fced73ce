// Daily quests, the weekly quest, achievements and the quest screen's tabs.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestTests
{
    /// <summary>
    /// Read again on every call, so a Play.Until predicate sees the active scene change while the
    /// engine runs.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    // From Home to the quest screen, as the Home button takes the player.
    static UIDailyQuest OpenDailyTask(HomeController home)
    {
        // Invoking onClick runs the Home button's listeners directly. Play.Until then waits for
        // the DailyTask scene, and three more engine steps let that scene run before
        // UIDailyQuest.instance is read.
        home.btnDailyTask.onClick.Invoke();
        Play.Until(() => Scene == "DailyTask");
        EngineLoop.Run(3);
        return UIDailyQuest.instance;
    }

    [Fact]
    public void DailyQuestsCountProgressPayOnClaimAndTheirMilestoneOnceAndHomeShowsTheDotWhileOneIsToClaim()
    {
        // A player back earlier today: no quest done, no dot on Home's quest button.
        HomeController home = Play.Home(5, () => PlayerPrefs.SetInt("DayReturn", 1));
        Assert.False(home.notiQuest.activeSelf);
        // campain_Quest is today's campaign quest id. The range check keeps listDailyQuest[quest -
        // 1] within the first seven entries, so ids 1..7 map to indexes 0..6.
        int quest = DailyQuestManager.campain_Quest;
        Assert.InRange(quest, 1, 7);
        DailyQuest data = LoadDataJson.instance.listDailyQuest[quest - 1];
        // Gold starts at 0, so each later reward can be checked as an exact total.
        PlayerPrefs.SetInt("Gold", 0);
        // Reporting exactly data.require progress on the campaign type finishes the quest. The
        // claim state of slot 1 then reads 1, and after the claim below it reads 2, so 1 means
        // done and 2 means claimed.
        DailyQuestManager.UpdateData(data.require, TypeDailyQuest.CAMPAIN, quest);
        Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + "1"));
        // Home is loaded again so it reads the finished quest, and the dot shows while slot 1 is
        // at 1.
        home = Play.ToHome();
        Assert.True(home.notiQuest.activeSelf);

        UIDailyQuest daily = OpenDailyTask(home);
        // The row's name is the localized template filled with the requirement formatted with
        // group separators, so a require of 1000 is shown as 1,000 in a culture using commas.
        Assert.Equal(Localization.LocalizationManager.Instance.GetLocalizedValue(data.name, data.require.ToString("n0")), daily.listQuest[0].txtNameQuest.text);
        // The claim pays 500 gold and moves slot 1 from 1 to 2. The second press below finds 2 and
        // pays nothing.
        daily.listQuest[0].btnClaim.onClick.Invoke();
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(2, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + "1"));
        daily.listQuest[0].btnClaim.onClick.Invoke();
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));

        // The milestone for one finished quest pays another 500, making 1000, and a second press
        // leaves it at 1000.
        Play.Click(daily.btnClaimStep1);
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Play.Click(daily.btnClaimStep1);
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        // One quest done: the milestones of 3 and 5 stay closed.
        int crystal = PlayerPrefs.GetInt("TotalCrystal");
        Play.Click(daily.btnClaimStep3);
        Play.Click(daily.btnClaimStep5);
        // The tuple compares gold and crystals together: both are unchanged, because milestones 3
        // and 5 need more finished quests.
        Assert.Equal((1000, crystal), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("TotalCrystal")));

        // A quest not done sends the player where it is played: the second row goes to its scene.
        daily.listQuest[1].btnClaim.onClick.Invoke();
        // Only leaving DailyTask is checked here, not which scene is reached.
        Play.Until(() => Scene != "DailyTask");
    }

    // The world boss's quest (12, in the boss row) of today's saved quests: its Go leads through Home, which reads
    // the boss, on to the world boss while one runs.
    [Fact]
    public void WorldBossQuestsGoLeadsThroughHomeToTheRunningWorldBoss()
    {
        UIDailyQuest daily = OpenDailyTask(Play.Home(5, () =>
        {
            // On the server's clock, the boss started an hour ago and ends an hour from now, so it
            // is running during the test.
            Play.Server.SetWorldBoss(3, 0, 1000000, GameServerStandIn.GameServer.NowMs - 3600000, GameServerStandIn.GameServer.NowMs + 3600000);
            // Today's day and year, with the other flags, are saved in the callback passed to
            // Play.Home, so the saved quests count as today's and no new set is drawn.
            foreach (var (key, value) in new[] { ("DayNew", DateTime.Now.DayOfYear), ("YearNew", DateTime.Now.Year), ("DayReturn", 1), ("IsNewDailyQuest1", 1), ("NewUpdate310", 1) })
                PlayerPrefs.SetInt(key, value);
            int[] quests = { 1, 12, 15, 21, 31, 35 };
            // Slots 1 to 6 get the six ids in order; slot 2 holds 12, the boss quest shown in the
            // second row.
            for (int i = 0; i < quests.Length; i++) PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (i + 1), quests[i]);
        }));
        // The boss quest is not done, so its row button acts as Go instead of Claim.
        daily.listQuest[1].btnClaim.onClick.Invoke();
        Play.Until(() => Scene == "BossWorldLoopy");
        // Once the boss scene is reached, isGoBossWorld must read false again.
        Assert.False(DailyQuestManager.isGoBossWorld);
    }

    [Fact]
    public void ANewDayGivesNewQuestsAndClearsTheClaims()
    {
        // Yesterday's date in YearNew and DayNew makes Home treat this start as a new day.
        DateTime yesterday = DateTime.Now.AddDays(-1);
        OpenDailyTask(Play.Home(5, () =>
        {
            PlayerPrefs.SetInt("YearNew", yesterday.Year);
            PlayerPrefs.SetInt("DayNew", yesterday.DayOfYear);
            // A claimed quest (2) and a claimed milestone (1) are saved, so the reset to 0 can be
            // seen below.
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + "1", 2);
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + "1", 1);
            PlayerPrefs.SetInt("IsNewDailyQuest1", 1);
        }));
        Assert.Equal(0, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + "1"));
        Assert.Equal(0, PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + "1"));
        // The new draw puts a social quest id from 32 to 39.
        Assert.InRange(DailyQuestManager.social_Quest, 32, 39);
        // Slot 2 holds the boss quest, matching the world boss test, where slot 2 had id 12.
        Assert.Equal(DailyQuestManager.boss_Quest, PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + "2"));
    }

    [Fact]
    public void AchievementsListTheirStepClaimRaisesItAndPaysCrystalAndTheTabShowsTheDot()
    {
        // Seven saved upgrades pass the upgrade achievement's first step of 5, so its tab shows
        // the dot as soon as the screen opens.
        OpenDailyTask(Play.Home(5, () => PlayerPrefs.SetInt("timesUpgradeSpaceship", 7)));
        UIQuest tabs = UIQuest.instance;
        Assert.True(tabs.notiAchievement.activeSelf);
        // The tab button swaps the panels; one engine step lets the swap apply before the panels
        // are checked.
        tabs.btnAchievement.onClick.Invoke();
        EngineLoop.Run(1);
        Assert.True(tabs.panelAchievement.activeSelf);
        Assert.False(tabs.panelDailyTask.activeSelf);

        // The upgrade achievement (row 12): 7 upgrades pass its first step of 5.
        AchivementModel row = AchivementController.Instance.listAchivement[12];
        // Before the claim, the title names the first target, 5.
        Assert.Equal("Upgrade spaceships 5 times", row.title.text);
        int crystal = PlayerPrefs.GetInt("TotalCrystal");
        // The claim raises Archiverment12 from 0 to 1, pays one crystal, and moves the title on to
        // the next target, 10.
        row.btnGet.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("Archiverment12"));
        Assert.Equal(crystal + 1, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal("Upgrade spaceships 10 times", row.title.text);
        // Seven upgrades do not reach 10, so the second press leaves the step at 1. With nothing
        // left to claim, the tab's dot goes.
        Play.Click(row.btnGet);
        Assert.Equal(1, PlayerPrefs.GetInt("Archiverment12"));
        Assert.False(tabs.notiAchievement.activeSelf);
    }

    // The weekly quest's item that a killed enemy drops, caught by the ship in a level started from the item
    // picker, counts in the picker's progress.
    [Fact]
    public void TheWeeklyQuestItemCaughtInALevelCountsInThePicker()
    {
        Gameplay.Start(4);
        // The fixed seed makes UnityEngine.Random give the same sequence on every run.
        UnityEngine.Random.InitState(4);
        Play.Scene("ChoseLevel");
        // listLevel[3] opens the item picker for that level; its Start button loads the Level
        // scene.
        Play.Find<UIChooseLevel>().listLevel[3].btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        Gameplay.Shown<UICustomItem>().btnStart.onClick.Invoke();
        Play.Until(() => Scene == "Level" && Play.Find<LevelManager>() != null);
        // Fight plays until a BonusQuestController exists and fails the test if none appears
        // within 120.
        Assert.True(Gameplay.Fight(() => Play.Find<BonusQuestController>() != null, 120f, aside: 0.5f));
        BonusQuestController item = Play.Find<BonusQuestController>();
        // The ship is steered under the item every frame until the item is deactivated, within 20.
        // That deactivation is the catch.
        Assert.True(Gameplay.Frames(() => Gameplay.Steer(item.transform.position.x), () => !item.gameObject.activeSelf, 20f));

        Play.Scene("ChoseLevel");
        Play.Find<UIChooseLevel>().listLevel[3].btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        // The picker reopened for the same level shows one of five: 1/5.
        Assert.Equal("1/5", Gameplay.Shown<UICustomItem>().txtQuestTarget.text);
    }

    [Fact]
    public void TheWeeklyQuestShowsItsProgressAndItsClaimPaysTicketsAndGoldAndMovesOn()
    {
        // The map reached from Home, whose reward overlay is gone with it.
        Play.Click(Play.Home(10, () => PlayerPrefs.SetInt("Gold", 0)).btnSingleplayer);
        Play.Until(() => Play.Find<UIChooseLevel>() != null);
        EngineLoop.Run(2);
        // The weekly quest list has twelve entries once the map has run two steps.
        Assert.Equal(12, WeekyQuestManager.instance.listWeekyQuest.Count);
        Play.Find<UIChooseLevel>().listLevel[2].btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        UICustomItem picker = Gameplay.Shown<UICustomItem>();
        // With no progress the picker shows 0/5 and keeps its claim button hidden.
        Assert.Equal("0/5", picker.txtQuestTarget.text);
        Assert.False(picker.btnClaim.activeSelf);

        // The item count is set straight to 5, and CheckCurrentQuest refreshes the text without
        // playing a level.
        Singleton<ItemManager>.Instance.SetItemWeekyQuest(5);
        picker.CheckCurrentQuest();
        Assert.Equal("5/5", picker.txtQuestTarget.text);
        int tickets = Singleton<ItemManager>.Instance.GetTicketMiniship();
        // btnClaim is a GameObject here, so its Button component is fetched to run the claim.
        picker.btnClaim.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // The claim pays one mini-ship ticket and 1000 gold; gold was set to 0, so 1000 is the
        // whole reward.
        Assert.Equal(tickets + 1, Singleton<ItemManager>.Instance.GetTicketMiniship());
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Play.Until(() => UIRewardAll.instance.uiRewardResult.activeInHierarchy);
        // After the reward screen shows, the quest has moved on to 2, its item count is back to 0,
        // and the claim button is hidden again.
        Assert.Equal(2, Singleton<ItemManager>.Instance.GetCurrentWeekyQuest());
        Assert.Equal(0, Singleton<ItemManager>.Instance.GetItemWeekyQuest());
        Assert.False(picker.btnClaim.activeSelf);
    }
}
