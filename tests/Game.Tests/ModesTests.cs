// Boss mode, endless, special missions, modular bosses and the debug tools, from the scenes the player reaches
// them by, clicking as the player does.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Gameplay;

public class ModesTests : System.IDisposable
{
    /// <summary>
    /// xUnit disposes each test's instance, so the shared gameplay state is reset after every test.
    /// </summary>
    public void Dispose() => Reset();

    static OnlyBossTypeManager BossTab()
    {
        Play.Scene("ChoseLevel");
        Play.Find<UIChooseLevel>().btnBoss.onClick.Invoke();
        // The tab needs three frames to open.
        EngineLoop.Run(3);
        return OnlyBossTypeManager.instance;
    }

    // The boss tab shows the last boss seen with its stars, crystals and drop rates; a difficulty not yet
    // earned is refused; Easy plays the boss; the win records its star; its chest is then offered, once.
    [Fact]
    public void BossModeBrowsesPlaysRecordsTheStarAndOffersTheChestOnce()
    {
        Start(14);
        PlayerPrefs.SetInt("TotalCrystal", 0);
        PlayerPrefs.SetInt("LevelBossSee", 12);
        PlayerPrefs.SetInt("StarBoss8", 2);
        PlayerPrefs.SetInt("CrystalDrop18", 1);
        OnlyBossTypeManager bosses = BossTab();
        UIChooseBoss choose = UIChooseBoss.instance;
        // Boss index 2 is level 12's boss, the one seen last.
        Assert.Equal(2, bosses.indexBossView);
        Assert.Equal("Level 3", bosses.txtLevelBoss.text);
        Assert.Equal("Boss 3", choose.txtNameBoss.text);
        Assert.Equal("Drop rate 20%", choose.txtEasyPercentDrop.text);
        Assert.Equal("Drop rate 40%", choose.txtHardPercentDrop.text);
        Assert.Equal(0, bosses.stars.Count(s => s.activeSelf));
        Assert.False(bosses.uiRewardBoss.btnClaimReward.interactable);
        // No star has been earned yet, so Hard is refused.
        choose.btnHard.onClick.Invoke();
        Assert.Equal("Defeat the boss on medium first!", Shown<DialogConfirm>().txtMessage.text);
        DialogConfirm.Instance.btnYes.onClick.Invoke();

        bosses.back.onClick.Invoke();
        // Forty frames let the view slide to boss index 1, level 8, whose StarBoss8 gives two
        // stars.
        EngineLoop.Run(40);
        Assert.Equal(1, bosses.indexBossView);
        Assert.Equal(2, bosses.stars.Count(s => s.activeSelf));
        Assert.Equal("1/2", bosses.txtCurrentCrystal[0].text);
        // Next returns to index 2 before Easy is chosen.
        bosses.next.onClick.Invoke();
        EngineLoop.Run(40);

        choose.btnEasy.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "BossCampaign" && Object.FindObjectOfType<Enemy>() != null);
        Assert.Equal(12, GameManager.levelScene);
        // Easy is difficulty 1.
        Assert.Equal(1, GameManager.difficultLevelBoss);
        Assert.True(Fight(() => GameManager.state == GameManager.State.Win, 120f));
        EngineLoop.Run(30);
        Assert.True(UIGameplay.instance.dialogWin.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("StarBoss12"));

        UIGameplay.instance.btnNext.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "ChoseLevel" && OnlyBossTypeManager.instance != null
            && OnlyBossTypeManager.instance.gameObject.activeInHierarchy);
        EngineLoop.Run(3);
        UIRewardBoss chest = OnlyBossTypeManager.instance.uiRewardBoss;
        Assert.Equal(1, OnlyBossTypeManager.instance.stars.Count(s => s.activeSelf));
        Assert.True(chest.objReward.activeSelf);
        Assert.True(chest.btnClaimReward.interactable);
        chest.btnClaimReward.onClick.Invoke();
        // The chest pays one crystal on a balance of 0.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.False(chest.objReward.activeSelf);

        // The tab is opened again, and the claimed chest is not offered twice.
        BossTab();
        Assert.False(OnlyBossTypeManager.instance.uiRewardBoss.objReward.activeSelf);

        // Level 72's special boss pays the crystals its chest shows, once; the next boss keeps its own chest.
        PlayerPrefs.SetInt("LevelBossSee", 72);
        PlayerPrefs.SetInt("StarBoss72", 1);
        PlayerPrefs.SetInt("StarBoss76", 1);
        chest = BossTab().uiRewardBoss;
        Assert.Equal("x3", chest.txtCrystal.text);
        chest.btnClaimReward.onClick.Invoke();
        // 1 crystal from before plus the chest's 3 makes 4.
        Assert.Equal(4, PlayerPrefs.GetInt("TotalCrystal"));
        bosses = BossTab();
        Assert.False(bosses.uiRewardBoss.objReward.activeSelf);
        bosses.next.onClick.Invoke();
        EngineLoop.Run(40);
        // The next boss has its own chest, still claimable.
        Assert.True(bosses.uiRewardBoss.btnClaimReward.interactable);
    }

    static UICustomItem EndlessPicker()
    {
        Play.Scene("ChoseLevel");
        UIChooseLevel map = Play.Find<UIChooseLevel>();
        map.btnEndless.onClick.Invoke();
        map.btnPlayEndless.onClick.Invoke();
        EngineLoop.Run(2);
        UICustomItem picker = Shown<UICustomItem>();
        Assert.True(picker.botContentEndless.activeSelf);
        return picker;
    }

    // Endless from the item picker: a new run's waves come from the generator; pause and the menu save the
    // run; the picker offers to continue it and it goes on at the saved wave; the stage's last wave reaches the
    // milestone, saved, and the stage win screen shows.
    [Fact]
    public void EndlessRunSavesContinuesAndReachesItsMilestone()
    {
        Start(5);
        EndlessPicker().btnStart.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "EndLess" && LevelManager.Instance.GetWave() == 1);
        EndlessLevelGenerator waves = EndlessLevelGenerator.Instance;
        // A new run loads the first stage's waves.
        Assert.Equal(EndlessLevelGenerator.StageWaves(0), waves.levels.Count);
        Assert.True(Fight(() => LevelManager.Instance.GetWave() >= 3, 120f, aside: 0.5f));
        UIGameplay.instance.btnPause.onClick.Invoke();
        EngineLoop.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("SaveGameNew"));
        int saved = PlayerPrefs.GetInt("EndlessWaveIndex");
        // The saved index is one less than the current wave, so a continued run resumes at saved +
        // 1.
        Assert.Equal(LevelManager.Instance.GetWave() - 1, saved);
        Shown<UIPause>().btnMenu.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "Home");

        EndlessPicker().btnStart.onClick.Invoke();
        EngineLoop.Run(1);
        Shown<DialogConfirm>().btnYes.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "EndLess" && LevelManager.Instance.GetWave() > 0);
        Assert.Equal(saved + 1, LevelManager.Instance.GetWave());
        Assert.True(Fight(() => GameManager.state == GameManager.State.Win, 300f, aside: 0.5f));
        EngineLoop.Run(30);
        Assert.True(UIGameplay.instance.dialogWin.activeSelf);
        Assert.Equal(2, EndlessLevelGenerator.GetSaveMileStone);
        // Reaching the milestone clears the saved wave index.
        Assert.Equal(0, PlayerPrefs.GetInt("EndlessWaveIndex"));
        Assert.True(PlayerPrefs.GetInt("Gold") > 0);
    }

    // A continued endless run on its last life and out of save-mes ends on the endless screen, with the
    // highest wave reached kept and the run's gold paid.
    [Fact]
    public void EndlessRunEndsWithItsHighestWaveKept()
    {
        Start(8, gold: 0);
        // Milestone 2 and a saved index of 5 make the run resume at wave 6 in stage 1.
        PlayerPrefs.SetInt("mileStoneWave", 2);
        PlayerPrefs.SetInt("SaveGameNew", 1);
        PlayerPrefs.SetInt("SaveLife", 1);
        PlayerPrefs.SetInt("CountSaveMe", 2);
        PlayerPrefs.SetInt("EndlessWaveIndex", 5);
        int played = AchivermentManager.timesPlayEndless;
        EndlessPicker().btnStart.onClick.Invoke();
        EngineLoop.Run(1);
        Shown<DialogConfirm>().btnYes.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "EndLess" && LevelManager.Instance.GetWave() == 6);
        Assert.Equal(EndlessLevelGenerator.StageWaves(1), EndlessLevelGenerator.Instance.levels.Count);
        Assert.True(Fight(() => UIGameplay.instance.dialogEndless.activeSelf, 120f));
        int wave = LevelManager.Instance.GetWave();
        // The highest wave is stored as the ending wave minus one.
        Assert.Equal(wave - 1, PlayerPrefs.GetInt("highestEndlessWave"));
        Assert.Equal(0, PlayerPrefs.GetInt("SaveGameNew"));
        Assert.Equal(played + 1, AchivermentManager.timesPlayEndless);
        // The expected gold comes from the same calculator, and five frames let it be paid; gold
        // started at 0, so the balance equals the reward.
        int gold = new EndGameGoldManager().TotalEndlessGoldReward(wave, EndlessLevelGenerator.Instance.PassedBosses);
        EngineLoop.Run(5);
        Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(gold, PlayerPrefs.GetInt("DTEndless"));
    }

    // A special mission from its map button: a ship not owned is refused; a booster bought spends gold; the
    // mission plays with its ship; the win records the pass and pays the first clear's reward.
    [Fact]
    public void SpecialMissionChecksTheShipPlaysAndRecordsThePassAndReward()
    {
        Start(30, gold: 2000);
        Play.Scene("ChoseLevel");
        // Sorted by level, index 3 is mission S4 and index 1 is S2.
        UILevelSpecialItem[] specials = Object.FindObjectsOfType<UILevelSpecialItem>(true).OrderBy(s => s.level).ToArray();
        specials[3].btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        UILevelSpecial mission = Shown<UILevelSpecial>();
        Assert.True(mission.disableShip.activeSelf);
        mission.btnStart.onClick.Invoke();
        Assert.Equal("You must have this ship!", Shown<DialogConfirm>().txtMessage.text);
        DialogConfirm.Instance.Hide();
        Assert.Equal("Mission S4", mission.txtTitle.text);
        mission.btnClose.onClick.Invoke();
        EngineLoop.Run(1);

        specials[1].btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        mission = Shown<UILevelSpecial>();
        Assert.Equal("Mission S2", mission.txtTitle.text);
        Assert.False(mission.disableShip.activeSelf);
        Assert.Equal("3,000", mission.txtItem.text);
        mission.btnBullet.onClick.Invoke();
        EngineLoop.Run(1);
        Shown<UIDialogBuyItem>().OnClickYes();
        // The booster costs 1000 of the 2000 gold.
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Assert.True(ItemManager.powerUp);

        mission.btnStart.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "Level" && Object.FindObjectOfType<LevelManager>() != null);
        Assert.True(ItemManager.isSpecialMode);
        Assert.Equal(2, ItemManager.levelSpecial);
        Assert.True(GameManager.Instance.fxSpecialMode.activeSelf);
        EngineLoop.Run(5);
        Assert.Equal(1, PlayerController.Instance.typeBull);
        bool stoneHit = false;
        Assert.True(Fight(() =>
        {
            // The flag is kept across frames, so one hit seen on any frame counts.
            stoneHit |= Object.FindObjectsOfType<Stone>().Any(s => s.hp < 3f);
            return UIGameplay.instance.dialogSpecialResult.activeSelf;
        }, 120f, aside: 0.5f));
        Assert.True(stoneHit);
        EngineLoop.Run(5);
        UIEndSpecialMode result = UIGameplay.instance.dialogSpecialResult.GetComponent<UIEndSpecialMode>();
        Assert.Equal("Victory!", result.txtTitle.text);
        Assert.Equal("Mission S2", result.txtMission.text);
        Assert.Equal(1, PlayerPrefs.GetInt("PassLevelSpecial2"));
        // The 3,000 shown is paid on the first clear, on top of the 1000 left after the booster.
        Assert.Equal(1000 + 3000, PlayerPrefs.GetInt("Gold"));
    }

    // A modular boss (boss 2 in boss mode) flies in and patrols; each gun takes its own damage and passes it
    // on to the boss; both guns destroyed open its core's phase; the core destroyed kills the boss and wins. Its
    // egg, shot, hatches a chicken.
    [Fact]
    public void ModularBossTakesDamagePerModuleChangesPhaseAndDies()
    {
        Start(10);
        PlayerPrefs.SetInt("LevelBossSee", 8);
        BossTab();
        UIChooseBoss.instance.btnEasy.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "BossCampaign" && MGBossController.instance != null);
        MGBossController boss = MGBossController.instance;
        MGBaseModule left = boss.phase0Objs[0], right = boss.phase0Objs[1], core = boss.phase1Objs[0];
        Wait(() => boss.mgBossMove.currentMove != null && boss.transform.position.y < 4f);
        float bossHp = boss.hp, gunHp = left.hp;
        // The boss's health is the sum of its three modules' health.
        Assert.Equal(left.hp + right.hp + core.hp, bossHp);
        Assert.False(core.gameObject.activeSelf);

        bool hatched = false;
        // Wraps each fight's condition so that a hatched chicken is noticed on any frame.
        System.Func<bool> Watch(System.Func<bool> done) => () => { hatched |= Object.FindObjectOfType<ChickenHair>() != null; return done(); };
        Assert.True(Fight(Watch(() => left.hp < gunHp || right.hp < gunHp), 60f));
        float hit = (gunHp - left.hp) + (gunHp - right.hp);
        // The boss loses what both guns lost, within three decimals.
        Assert.Equal(bossHp - hit, boss.hp, 3);
        Assert.True(Fight(Watch(() => core.gameObject.activeSelf), 120f));
        Assert.True(left.isDead && right.isDead);
        Assert.Equal(1, boss.currentPhase);
        Assert.True(Fight(Watch(() => GameManager.state == GameManager.State.Win), 120f));
        Assert.True(core.isDead);
        // Boss 2 is level 8's boss, so the win records StarBoss8.
        Assert.Equal(1, PlayerPrefs.GetInt("StarBoss8"));
        Assert.True(hatched);
    }

    // Ship 10 hit once in campaign turns to its second life instead of dying, and its skill balls then fire
    // its skill shots.
    [Fact]
    public void Ship10SecondLifeFiresItsSkillBalls()
    {
        Start(5);
        // Index 9, which typeBull then shows.
        ItemManager.startShip = 9;
        PlayLevel(3);
        EngineLoop.Run(5);
        Assert.Equal(9, PlayerController.Instance.typeBull);
        Ship10Controller skill = Player.Instance.ship10Controller;
        Assert.True(skill.gameObject.activeInHierarchy);
        Assert.True(Fight(() => skill.isRelife, 60f));
        Assert.True(PlayerController.Instance.gameObject.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        // countBall drops below 5 as the skill balls fire.
        Assert.True(Fight(() => skill.countBall < 5, 30f, aside: 0.5f));
        Assert.Contains(Object.FindObjectsOfType<BulletController>(), b => b.GetComponent<SpriteRenderer>().sprite.name == "Bullet56");
    }

    // A special skin mission (SS) sends the pooled bombs of SpawnEnemyBomb at random places.
    [Fact]
    public void SpecialSkinMissionSpawnsEnemyBombs()
    {
        Start(30);
        PlayerPrefs.SetInt("Skin21", 1);
        Play.Scene("ChoseLevel");
        Object.FindObjectsOfType<UILevelSpecialItem>(true).First(s => s.level == 2).btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        UILevelSpecial mission = Shown<UILevelSpecial>();
        // Next switches this level's mission to its SS variant.
        mission.btnNextQuest.onClick.Invoke();
        Assert.Equal("Mission SS2", mission.txtTitle.text);
        mission.btnStart.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "Level" && Object.FindObjectOfType<LevelManager>() != null);
        Assert.True(ItemManager.isSpecialSkin);
        Assert.True(GameManager.Instance.fxSpecialSkin.activeSelf);
        Wait(() => Object.FindObjectsOfType<Enemy>().Any(e => e.name.StartsWith("EnemyBomb")), 20f);
    }

    // The debug build's save editor: an edit unsaved holds the start back with its warning; saved, it
    // writes the values and the server switch, and goes on through the game's start to Home.
    [Fact]
    public void DebugSetupSavesTheEditedValuesAndGoesOn()
    {
        Start(3);
        Play.Scene("DebugSetup");
        MGDebugSetup setup = Play.Find<MGDebugSetup>();
        Assert.Equal("SAVED", setup.txtOutput.text);
        Assert.Equal("3", setup.ifLevelUnlock.text);
        setup.ifGold.text = "12345";
        // Any edit marks the setup unsaved until OnSave is called.
        Assert.Equal("NOT SAVED", setup.txtOutput.text);
        setup.LoadNextScene(false);
        Assert.True(setup.warning.activeSelf);
        setup.CloseWarning();

        // The list unlocks guns 4 and 6, and SpaceShip6 is checked below.
        setup.ifGunUnlocks.text = "4,6";
        setup.tServerTest.isOn = true;
        setup.OnSave();
        Assert.Equal(12345, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("SpaceShip6"));
        Assert.Equal(1, PlayerPrefs.GetInt("ServerTest"));
        setup.LoadNextScene(false);
        Wait(() => SceneManager.GetActiveScene().name == "Home");
        Assert.NotNull(MGDebugHotkey.instance);
    }

    // The in-game overlay over a modular boss: the bullet level slider, the boss editor whose module HP
    // slider reshares the boss's health and whose export writes it as JSON, the kill-phase and bomb buttons.
    [Fact]
    public void DebugOverlayEditsExportsAndKillsTheModularBoss()
    {
        Start(10);
        Play.Scene("DebugSetup");
        MGDebugHotkey overlay = MGDebugHotkey.instance;
        // These statics are set before loading, so LoadingBoss opens level 8's boss on Easy.
        GameManager.levelScene = 8;
        GameManager.difficultLevelBoss = 1;
        Play.Scene("LoadingBoss");
        Wait(() => SceneManager.GetActiveScene().name == "BossCampaign" && MGBossController.instance != null);
        EngineLoop.Run(5);
        Assert.True(overlay.gameContainer.activeSelf);
        Assert.False(Player.Instance.canDie);
        overlay.sliderBulletLevel.value = 5f;
        Assert.Equal(5, PlayerController.Instance.levelBull);
        Assert.Equal("5", overlay.txtBulletLevel.text);

        Button Tool(string name) => overlay.gameContainer.transform.Find(name).GetComponent<Button>();
        Tool("EditBoss").onClick.Invoke();
        EngineLoop.Run(2);
        MGBossEdit_BossInfo editor = overlay.bossInfo;
        MGBossController boss = MGBossController.instance;
        Assert.Equal(3, editor.moduleInfos.Length);
        editor.moduleInfos[0].sliderHP.value = 0.5f;
        Assert.Equal(0.5f, boss.phase0Objs[0].parentHealthShare, 3);
        // A share of 0.5 sets the module's maximum health to half the boss's maximum.
        Assert.Equal(0.5f * boss.maxHp, boss.phase0Objs[0].maxHp, 1);
        editor.OnExport();
        LitJson.JsonData exported = LitJson.JsonMapper.ToObject(editor.ifExport.text);
        Assert.Equal(0.5, double.Parse(exported["modules"]["MGBoss/GunLeft"]["hp"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 3);
        // The boss's own health exports as 1.0, while the left gun exports its 0.5.
        Assert.Equal(1.0, double.Parse(exported["hp"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 3);

        Tool("KillBoss").onClick.Invoke();
        EngineLoop.Run(2);
        // Killing the phase moves the boss to phase 1 and turns the core on.
        Assert.Equal(1, boss.currentPhase);
        Assert.True(boss.phase1Objs[0].gameObject.activeSelf);
        Tool("Bomb").onClick.Invoke();
        Wait(() => GameManager.state == GameManager.State.Win);
        Assert.True(boss.phase1Objs[0].isDead);
    }
}
