// Campaign jobs: the level map, the item picker and a level played from its first wave to the win or the loss,
// from the scenes the player reaches them by, clicking as the player does.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Gameplay;

// The player's start and hands in a gameplay scene, for the campaign and modes tests.
public static class Gameplay
{
    // A new start of the player at this campaign level; the game's statics back to a first launch.
    public static void Start(int level, int gold = 0)
    {
        Play.Fresh();
        _ = Play.Server;
        Reset();
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Gold", gold);
        Random.InitState(level + 17);
        Wait(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady());
    }

    // The game's statics that a play leaves set, back to a first launch's.
    public static void Reset()
    {
        GameManager.levelScene = 1;
        GameManager.difficultLevelCampaign = 0;
        GameManager.difficultLevelBoss = 1;
        GameManager.state = GameManager.State.Playing;
        ItemManager.isSpecialMode = false;
        ItemManager.isSpecialSkin = false;
        ItemManager.levelSpecial = 0;
        ItemManager.isPassCampaign = false;
        ItemManager.isBackSelectLV = false;
        ItemManager.isBackBoss = false;
        ItemManager.startShip = 0;
        ItemManager.powerUp = ItemManager.superPower = ItemManager.life = false;
        ItemManager.activeBoom = ItemManager.activeInvi = ItemManager.isInvi = false;
        ItemManager.isPause = false;
        ItemManager.vip = 0;
        GAMESTATE.scrollLevelFirstTime = true;
        TSingleton<GameContext>.Instance.isTutorial = false;
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        Input.PointerDown = false;
    }

    // Plays a campaign level from the loading screen, as the item picker's start does.
    public static void PlayLevel(int level)
    {
        GameManager.levelScene = level;
        Play.Scene("Loading");
        Wait(() => SceneManager.GetActiveScene().name == "Level" && Play.Find<LevelManager>() != null);
    }

    static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    // The player's finger on the ship, dragged so that the ship goes toward x.
    static PlayerController steered;

    public static void Steer(float x)
    {
        Transform ship = PlayerController.Instance.transform;
        if (steered != PlayerController.Instance)
        {
            steered = PlayerController.Instance;
            Input.PointerDown = false;
        }
        if (!Input.PointerDown)
        {
            Input.mousePosition = Screen(ship.position);
            Input.PointerDown = true;
            EngineLoop.Step();
        }
        Vector3 finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        finger.x += Mathf.Clamp(x - ship.position.x, -0.2f, 0.2f);
        Input.mousePosition = Screen(finger);
    }

    // Frames of play with the ship under the lowest enemy or stone (or, aside > 0, that far beside its line of fire, on the
    // side with fewer enemy bullets coming), until done.
    public static bool Fight(System.Func<bool> done, float seconds = 120f, float aside = 0f) => Frames(() =>
    {
        PlayerController ship = PlayerController.Instance;
        if (ship == null || !ship.gameObject.activeInHierarchy) return;
        Transform target = Object.FindObjectsOfType<Enemy>().Where(e => e.health > 0f).Select(e => e.transform)
            .Concat(Object.FindObjectsOfType<Stone>().Where(s => s.hp > 0f).Select(s => s.transform))
            .Where(t => t.position.y < 6f && t.position.y > ship.transform.position.y).OrderBy(t => t.position.y).FirstOrDefault();
        if (target == null) return;
        float[] bullets = Object.FindObjectsOfType<EBull>().Where(b => b.transform.position.y > ship.transform.position.y)
            .Select(b => b.transform.position.x).ToArray();
        float Danger(float x) => bullets.Count(b => Mathf.Abs(b - x) < 0.5f);
        float left = target.transform.position.x - aside, right = target.transform.position.x + aside;
        Steer(Danger(left) < Danger(right) ? left : right);
    }, done, seconds);

    // Frames of play, each after the player's input, until done or the game's seconds are over.
    public static bool Frames(System.Action input, System.Func<bool> done, float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end; EngineLoop.Step())
        {
            if (done()) return true;
            input();
        }
        return done();
    }

    public static void Wait(System.Func<bool> done, float seconds = 60f) => Assert.True(EngineLoop.RunUntil(done, seconds));

    public static T Shown<T>() where T : MonoBehaviour
    {
        T popup = Object.FindObjectOfType<T>();
        Assert.True(popup != null && popup.gameObject.activeInHierarchy, typeof(T).Name + " is not shown");
        return popup;
    }

}

public class CampaignTests : System.IDisposable
{
    public void Dispose() => Reset();

    static LevelItem Item(int level) => Play.Find<UIChooseLevel>().listLevel[level - 1];

    static int StarsShown(LevelItem item) =>
        new[] { "Star1", "Star2", "Star3" }.Count(s => item.GetComponentInChildren<StarOfLevel>().transform.Find(s).gameObject.activeSelf);

    // The map shows the open levels with their stars, the current one open and the next ones locked; the
    // tabs switch between campaign, endless and boss.
    [Fact]
    public void LevelMapShowsOpenAndLockedLevelsWithStarsAndSwitchesModes()
    {
        Start(3);
        PlayerPrefs.SetInt("PassCampaign1", 3);
        PlayerPrefs.SetInt("PassCampaign2", 2);
        Play.Scene("ChoseLevel");
        EngineLoop.Run(3);

        Assert.Equal("LevelOpen", Item(1).img.sprite.name);
        Assert.Equal("1", Item(1).mesh.text);
        Assert.Equal(3, StarsShown(Item(1)));
        Assert.Equal(2, StarsShown(Item(2)));
        Assert.Equal("3", Item(3).mesh.text);
        Assert.Equal(0, PlayerPrefs.GetInt("PassCampaign3", 1));
        Assert.Equal("LevelLocked", Item(4).img.sprite.name);
        Assert.Equal("", Item(4).mesh.text);

        UIChooseLevel map = Play.Find<UIChooseLevel>();
        map.btnBoss.onClick.Invoke();
        Assert.True(map.groupBoss.activeSelf);
        Assert.False(map.groupCampaign.activeSelf);
        Assert.Same(map.sprSelect, map.btnBoss.GetComponent<Image>().sprite);
        map.btnEndless.onClick.Invoke();
        Assert.True(map.groupEndless.activeSelf);
        Assert.False(map.groupBoss.activeSelf);
        map.btnCampaign.onClick.Invoke();
        Assert.True(map.groupCampaign.activeSelf);
    }

    // A level's item picker: a booster bought spends its gold, one beyond the gold is refused; a harder
    // difficulty without the stars is refused; a start ship from the ship picker; start loads the level.
    [Fact]
    public void ItemPickerBuysBoostersChecksStarsAndStartsTheLevel()
    {
        Start(5, gold: 5000);
        for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt("PassCampaign" + i, 1);
        PlayerPrefs.SetInt("NumSpaceship2", 1);
        PlayerPrefs.SetInt("NumBoom", 2);
        Play.Scene("ChoseLevel");
        Item(3).btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        Shown<UICustomItem>().btnClose.onClick.Invoke();
        EngineLoop.Run(1);
        Item(3).btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        UICustomItem picker = Shown<UICustomItem>();
        Assert.Equal(3, GameManager.levelScene);

        picker.btnBomb.onClick.Invoke();   // an owned bomb taken: one fewer kept
        Assert.Equal((1, "x1"), (PlayerPrefs.GetInt("NumBoom"), picker.txtBomb.text));

        picker.btnBullet.onClick.Invoke();
        EngineLoop.Run(1);
        Shown<UIDialogBuyItem>().OnClickYes();
        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
        Assert.True(ItemManager.powerUp);

        picker.btnHealth.onClick.Invoke();
        EngineLoop.Run(1);
        Shown<UIDialogBuyItem>().OnClickYes();
        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
        Assert.False(ItemManager.life);
        Assert.Equal("Not enough gold!", Shown<DialogConfirm>().txtMessage.text);
        DialogConfirm.Instance.btnNo.onClick.Invoke();

        Assert.Equal(1, GameManager.difficultLevelCampaign);
        Assert.True(picker.starRequire.activeSelf);
        picker.btnStart.onClick.Invoke();
        EngineLoop.Run(1);
        Assert.Equal("Not enough stars!", Shown<DialogConfirm>().txtMessage.text);
        DialogConfirm.Instance.btnYes.onClick.Invoke();
        picker.btnBack.onClick.Invoke();
        Assert.Equal(0, GameManager.difficultLevelCampaign);

        picker.btnSpaceship.onClick.Invoke();
        EngineLoop.Run(2);
        Shown<UIChooseSpaceship>().btnSpaceship[0].onClick.Invoke();
        Assert.Equal(1, ItemManager.startShip);
        Assert.Equal(0, PlayerPrefs.GetInt("NumSpaceship2"));

        picker.btnStart.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "Level" && Play.Find<Player>() != null);
        EngineLoop.Run(5);
        Assert.Equal(1, PlayerController.Instance.typeBull);
        Assert.Equal(3, Play.Find<LevelManager>().level);
        Assert.Single(SceneManager.History, "Loading");
    }

    // The level's waves come; the ship follows the finger and fires by its type and power, its bullets kill
    // the enemies, a killed enemy drops the booster's bonus and its pick-up raises the power; an enemy bullet takes
    // the health booster's life and the ship plays on.
    [Fact]
    public void PlayTheWavesShootEnemiesPickUpBonusAndLoseALife()
    {
        Start(3);
        ItemManager.powerUp = true;
        ItemManager.life = true;
        PlayLevel(3);
        PlayerController ship = PlayerController.Instance;
        LevelManager level = Play.Find<LevelManager>();
        Assert.Equal(10, level.waveLength);
        Wait(() => Object.FindObjectsOfType<Enemy>().Any(e => e.transform.position.y < 4f));

        Assert.True(Frames(() => Steer(1.5f), () => Mathf.Abs(ship.transform.position.x - 1.5f) < 0.01f, 5f));
        Assert.Contains(Object.FindObjectsOfType<BulletController>(), b => b.transform.position.y > ship.transform.position.y);

        int power = ship.levelBull;
        int kills = AchivermentManager.coutChickenKill;
        Assert.True(Fight(() => Object.FindObjectOfType<BonusController>() != null));
        Assert.True(AchivermentManager.coutChickenKill > kills);
        BonusController bonus = Object.FindObjectOfType<BonusController>();
        Assert.Equal(10, bonus.type);
        Assert.True(Frames(() => Steer(bonus.transform.position.x), () => !bonus.gameObject.activeSelf, 20f));
        Assert.Equal(power + 1, ship.levelBull);

        Assert.True(Fight(() => !ItemManager.life));
        Assert.True(ship.gameObject.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
    }

    // The last wave cleared wins the level: the pass and the next level saved, the gold credited and shown
    // with the time on the win screen; next opens the map on the next level's item picker.
    [Fact]
    public void LastWaveClearedWinsSavesProgressCreditsGoldAndGoesOn()
    {
        Start(1, gold: 100);
        PlayLevel(1);
        Assert.True(Fight(() => GameManager.state == GameManager.State.Win, 200f));
        EngineLoop.Run(30);

        UIGameplay ui = UIGameplay.instance;
        Assert.True(ui.dialogWin.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("PassCampaign1"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        int gold = new EndGameGoldManager().TotalCampainGoldReward(1, 0, 1, 0);
        Assert.Equal(gold, GameManager.goldMake);
        Assert.Equal(100 + gold, PlayerPrefs.GetInt("Gold"));
        UIEndgameController result = ui.dialogWin.GetComponent<UIEndgameController>();
        Assert.Equal(gold.ToString("n0"), result.txtTotalGold.text);
        Assert.Equal(Play.Find<TimeController>().timebonus.ToString(), result.txtTime.text);
        Assert.True(Play.Find<TimeController>().timebonus > 10);

        ui.btnNext.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "ChoseLevel");
        Wait(() => Object.FindObjectOfType<UICustomItem>() != null && UICustomItem.Instance.gameObject.activeInHierarchy);
        Assert.Equal(2, GameManager.levelScene);
    }

    // The ship's last life lost opens save-me; a revive beyond the crystals is refused, one by gold is paid
    // and the ship plays on; the next loss skipped shows the lose screen with the gold of the waves passed, its
    // upgrade button noting the upgrade that gold pays.
    [Fact]
    public void LastLifeLostSaveMeRevivesByGoldOrShowsTheLoseScreen()
    {
        Start(5, gold: 2000);
        PlayLevel(3);
        Assert.True(Fight(() => GameManager.state == GameManager.State.GameOver, 120f));
        EngineLoop.Run(2);
        UIGameplay ui = UIGameplay.instance;
        UISaveMe saveMe = UISaveMe.instance;
        Assert.True(ui.dialogSaveMe.activeSelf);
        int cost = new ReviveGold().CampainReviveGold(3, 0);
        Assert.Equal(cost, saveMe.GoldCost);
        Assert.Equal(cost.ToString("n0"), saveMe.txtGold.text);

        saveMe.btnRelifeCrystal.onClick.Invoke();
        Assert.Equal("Not enough crystal!", Shown<DialogConfirm>().txtMessage.text);
        DialogConfirm.Instance.btnNo.onClick.Invoke();
        Assert.True(ui.dialogSaveMe.activeSelf);

        saveMe.btnRelifeGold.onClick.Invoke();
        Assert.Equal(2000 - cost, PlayerPrefs.GetInt("Gold"));
        Assert.False(ui.dialogSaveMe.activeSelf);
        EngineLoop.Run(2);
        Shown<DialogPauseAds>().btnResume.onClick.Invoke();
        EngineLoop.Run(2);
        Assert.True(PlayerController.Instance.gameObject.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);

        Assert.True(Fight(() => ui.dialogSaveMe.activeSelf, 120f));
        saveMe.btnSkip.onClick.Invoke();
        EngineLoop.Run(30);
        Assert.True(ui.dialogLose.activeSelf);
        int waveGold = (Play.Find<LevelManager>().GetWave() - 1) * new EndGameGoldManager().LevelToGoldReward(3, 0, 100);
        Assert.Equal(2000 - cost + waveGold, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(3, GAMESTATE.lastLoseLevel);
        Assert.True(ui.btnUpgrade.GetComponentInChildren<CheckNotiUpgrade>().notiUpgrade.activeSelf);
    }

    // Past the first sessions the ad chances run "nainan": the third, a lose screen's home, offers the next
    // start pack to a player past the fifth; closed, it goes on home.
    [Fact]
    public void TheOfferOnTheLoseScreenGoesOnHomeWhenClosed()
    {
        Start(5);
        PlayerPrefs.SetInt("checkAdShowFirstOpen", 0);
        PlayerPrefs.SetInt("CurrentStartPack", 6);
        for (int chance = 1; chance <= 3; chance++)
        {
            PlayLevel(3);
            Assert.True(Fight(() => UIGameplay.instance.dialogSaveMe.activeSelf, 120f));
            EngineLoop.Run(2);
            UISaveMe.instance.btnSkip.onClick.Invoke();
            Wait(() => UIGameplay.instance.dialogLose.activeSelf);
            UIGameplay.instance.btnHomeLose.onClick.Invoke();
            EngineLoop.Run(2);
            if (chance < 3)
            {
                Wait(() => SceneManager.GetActiveScene().name == "Home");
            }
        }
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Shown<StartPackController>().btnClose.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "Home");
    }

    // Pause stops the game's time and its sound; resume goes on; the menu button ends the level for Home
    // and drops the boosters taken.
    [Fact]
    public void PauseStopsTimeAndSoundResumesOrGoesHome()
    {
        Start(3);
        ItemManager.powerUp = true;
        PlayLevel(2);
        Wait(() => Object.FindObjectsOfType<Enemy>().Any(e => e.transform.position.y < 4f));
        UIGameplay.instance.btnPause.onClick.Invoke();
        EngineLoop.Run(2);
        UIPause pause = Shown<UIPause>();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Vector3[] frozen = Object.FindObjectsOfType<Enemy>().Select(e => e.transform.position).ToArray();
        int seconds = Play.Find<TimeController>().timebonus;
        EngineLoop.Run(120);
        Assert.Equal(frozen, Object.FindObjectsOfType<Enemy>().Select(e => e.transform.position).ToArray());
        Assert.Equal(seconds, Play.Find<TimeController>().timebonus);

        int sound = SoundManager.Instance.GetSoundPref();
        pause.btnSound.onClick.Invoke();
        Assert.Equal(1 - sound, SoundManager.Instance.GetSoundPref());
        Assert.Equal(sound == 1 ? "Off" : "On", pause.btnSound.GetComponent<Image>().sprite.name);

        pause.btnResume.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        EngineLoop.Run(120);
        Assert.True(Play.Find<TimeController>().timebonus > seconds);

        UIGameplay.instance.btnPause.onClick.Invoke();
        EngineLoop.Run(2);
        pause.btnMenu.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "Home");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ItemManager.powerUp);
    }

    // A first-time player starts in "Level" with the tutorial: the first touch starts its waves and its
    // boss; the win screen's home button passes the tutorial (Level 1) and opens the level map.
    [Fact]
    public void FirstTimeTutorialLevelRunsToItsEnd()
    {
        Start(0);
        TSingleton<GameContext>.Instance.isTutorial = Player.IsFirstToutorial();
        Assert.True(TSingleton<GameContext>.Instance.isTutorial);
        Play.Scene("Level");
        EngineLoop.Run(30);
        Assert.Null(Object.FindObjectOfType<LevelManager>());
        Assert.False(UIGameplay.instance.btnPause.gameObject.activeSelf);

        Assert.True(Frames(() => Steer(0f), () => Object.FindObjectOfType<LevelManager>() != null, 5f));
        LevelManager tutorial = Object.FindObjectOfType<LevelManager>();
        Assert.Equal(Scenes.GpTutorialWaves, tutorial.waveLength);
        Assert.True(Fight(() => Play.Find<NameBossView>().objBanner.activeSelf, 120f));
        Assert.True(Fight(() => GameManager.state == GameManager.State.Win, 120f));
        EngineLoop.Run(30);
        Assert.True(UIGameplay.instance.dialogWin.activeSelf);
        Assert.Equal(1000, GameManager.goldMake);

        UIGameplay.instance.btnHomeWin.onClick.Invoke();
        Wait(() => SceneManager.GetActiveScene().name == "ChoseLevel");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstTutorialPass"));
    }
}
