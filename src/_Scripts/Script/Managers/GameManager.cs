/*
 * Runs one play session across its modes: campaign, boss campaign, event, boss world, endless,
 * tournament, and two- or four-player PvP. Start resets the session statics, warms the object pool
 * and loads the level chosen by the mode flags. Update then treats the static state field as a
 * small state machine, turning WaitWin, GameOver and the PvP outcome states into the matching win,
 * lose, save-me or endless dialog. Gold and crystal rewards are worked out when a round ends, and
 * progress is written to PlayerPrefs under string keys, some of which this class reads back, such
 * as SaveGameNew and SaveLife. The private checkDelay flag lets each end-of-round path act only
 * once until Relife clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using DG.Tweening;
using Firebase.Analytics;
using LitJson;
using Localization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Scene controller published through the static Instance. Static fields such as levelScene,
/// difficultLevelBoss and goldMake keep their values across scene loads, so the level selectors
/// must already be set when Start runs, and Start resets the per-session ones.
/// </summary>
public class GameManager : PvPGameMonoBehaviour
{
    /// <summary>
    /// Backing cache for configGame, filled on the first read.
    /// </summary>
    private static JsonData _configGame;
    public static GameManager Instance;
    /// <summary>
    /// Current game phase shared across the game. Start sets StartGame, and the first Update turns
    /// that into Playing; other code moves it to WaitWin, GameOver or a PvP outcome, which Update
    /// then acts on.
    /// </summary>
    public static GameManager.State state = GameManager.State.Playing;
    public static int levelScene = 1;
    public static int difficultLevelCampaign = 0;
    public UIGameplay uiGameplayController;
    /// <summary>
    /// Event reward multiplier per event level, read at index levelScene - 1, so event levels must
    /// be 1 to 20. For example, event level 9 reads index 8, value 3, and a win pays 10 * 3 = 30
    /// gold.
    /// </summary>
    private int[] eventCoinPerWave = new int[20]
    {
        1,
        1,
        1,
        1,
        2,
        2,
        2,
        2,
        3,
        3,
        3,
        4,
        4,
        4,
        4,
        5,
        5,
        5,
        5,
        5
    };
    /// <summary>
    /// True once the player has been revived in the current level. Every level load resets it.
    /// Event and campaign results then subtract the gold already counted in goldMake so the same
    /// waves are not paid twice.
    /// </summary>
    public static bool relifeInlevel = false;
    /// <summary>
    /// Deaths counted by GameOver in this session, compared against the revive allowance. It is
    /// stored with an endless save as CountSaveMe and restored from it.
    /// </summary>
    public static int countSave;
    public static int difficultLevelBoss = 1;
    public bool endless = false;
    public GameObject uiObj;
    public GroupLife groupLife;
    private float sec = 0.0f;
    /// <summary>
    /// One-shot guard shared by Win, GameOver, OutOfTime and the four PvP result paths. Once any of
    /// them sets it, none of them act again until Relife clears it.
    /// </summary>
    private bool checkDelay = false;
    public bool isWinEndless = false;
    public int endlessLife = 3;
    public int dieByBossCampaign;
    public bool isCampaign = false;
    public bool bossCampaign = false;
    public bool multiPlayer = false;
    public bool fourPvP = false;
    public bool bossWorld = false;
    public bool firstWinLevelBoss = false;
    public GameObject titleMulti;
    /// <summary>
    /// Seconds since a result dialog opened; Update accumulates it while checkGameOver is set.
    /// </summary>
    public static float timeGameOver;
    public static int goldMake;
    public static int goldBossMake;
    /// <summary>
    /// Set when a lose, endless or endless-stage-win dialog opens; it drives the timeGameOver
    /// counter.
    /// </summary>
    private bool checkGameOver = false;
    public GameObject obPause;
    /// <summary>
    /// Random roll in 0..99, made in Start and again after every DropCrystal. CheckDropCrystal
    /// compares it with a threshold, so a threshold of 20 lets 20 of the 100 values through.
    /// </summary>
    private int percentDrop;
    public bool isEvent;
    public bool isBossWorld;
    public bool isTournament;
    public static int goldAddMulti;
    /// <summary>
    /// Set once the tournament has ended. It stops ShowEndLess and a second end-of-tournament
    /// dialog.
    /// </summary>
    private bool endEvent = false;
    public Transform hand;
    public GameObject player;
    public TimeController timeController;
    [Header("Special Mode")]
    public GameObject fxSpecialMode;
    public GameObject fxSpecialSkin;
    public bool isWinSpecialMode;
    [Header("MiniShip")]
    public int miniLeft = 0;
    public int miniRight = 0;
    public int replaceTurn = 0;
    public int countMove = 0;
    /// <summary>
    /// Set when the tournament end dialog is shown; GameOver then skips the endless dialog so the
    /// two do not overlap.
    /// </summary>
    private bool showEndTournament = false;
    

    /// <summary>
    /// When 0, resuming a saved endless run also restores the saved ship type and power.
    /// </summary>
    public int startShip = 0;

    [Header("World Boss")]
    public GameObject boss1;
    public GameObject boss2;


    /// <summary>
    /// Phases read through the static state field; Update reacts to StartGame, WaitWin, GameOver
    /// and the four PvP outcomes.
    /// </summary>
    public enum State
    {
        GameOver,
        Playing,
        StartGame,
        Pause,
        WaitWin,
        Win,
        WinMulti,
        LoseMulti,
        DontLoadMulti,
        Die,
        Lose4PvP,
        Win4Pvp,
        None,
        ShowWin
    }

    public static class DIFFICULT_LEVEL
    {
        public const int NORMAL = 0;
    }

    /// <summary>
    /// Loads DataGeneral/Game on first access. If the asset is missing, loadData returns null, the
    /// cache stays null, and every later read tries the load again.
    /// </summary>
    public static JsonData configGame
    {
        get
        {
            if (GameManager._configGame == null)
                GameManager._configGame = GameManager.loadData("DataGeneral/Game");
            return GameManager._configGame;
        }
    }

    /// <summary>
    /// Each Awake overwrites the static Instance, so the most recently awakened GameManager is the
    /// one other code reaches.
    /// </summary>
    public virtual void Awake()
    {
        GameManager.Instance = this;
        MGEffectManager.Init();
    }
    
    /// <summary>
    /// Returns null when no resource exists at the path; otherwise it parses the TextAsset text
    /// with LitJson into a JsonData tree.
    /// </summary>
    public static JsonData loadData(string path)
    {
        var textAsset = (TextAsset)Resources.Load(path);
        if (textAsset != null)
            return JsonMapper.ToObject(textAsset.text);
        else return null;
    }

    public override void OnEnable()
    {
        // The subscription is made only in tournament mode, and OnDisable removes it under the
        // same test. isTournament must therefore not change while the object is enabled, or the
        // add and remove stop pairing up.
        if (this.isTournament)
        {
            TSingleton<TournamentHandler>.Instance.OnTournamentEvent += this.OnTournamentEvent;
        }
        base.OnEnable();
    }

    public void ShowEndLessStageWin()
    {
        // The open-dialog check keeps repeated calls from recording the stage and paying the
        // reward more than once.
        if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            int stageEndless = EndlessLevelGenerator.GetSaveMileStone;

            // Only a higher stage than the stored best updates the achievement data.
            if (AchivermentManager.maxStagePassEndless < stageEndless)
            {
                AchivermentManager.maxStagePassEndless = stageEndless;
                Singleton<AchivermentManager>.Instance.UpdateData();
            }

            Singleton<AnalysticManager>.Instance.StateVictoryEndless(stageEndless);
            GameManager.state = GameManager.State.Win;
            RewardGoldEndless();
            uiGameplayController.dialogWin.SetActive(true);
            uiGameplayController.HideUiObj();
            uiGameplayController.bgDark.SetActive(true);
            // Restores normal time flow so the dialog animates even if the game was paused or
            // slowed.
            Time.timeScale = 1f;
            checkGameOver = true;
        }
    }

    public override void OnDisable()
    {
        if (this.isTournament)
        {
            TSingleton<TournamentHandler>.Instance.OnTournamentEvent -= this.OnTournamentEvent;
        }
        base.OnDisable();
    }

    /// <summary>
    /// Pre-warms the pool: each listed prefab is spawned and immediately despawned, so the first
    /// real spawn in play can reuse an instance. Boss world skips this entirely.
    /// </summary>
    private void InitSpawn()
    {
        if (isBossWorld) return;
        // Warm-up instances are placed at x = 1000, away from the play origin.
        Vector3 v = new Vector3(1000f, 0, 0);
        string[] names = null;
        
        if (!isEvent)
        {
            names = new string[] {"EnemyNew", "BullPlayer", "Rock", "Bonus", "BonusQuest", "BonusMini", "Explosion", "BullEnemy", "EffBossHit", "EffHitBull8", "EffHitBull8Skin1", "EffDie", "EffHitBull7", "EffHitBull10", "EffHitShield", "BullPlayerNew2", "Rocket", "RocketMiniShip", "fireball"};
        }
        else
        {
            // The event list matches the normal list except that BonusQuest is left out.
            names = new string[] {"EnemyNew", "BullPlayer", "Rock", "Bonus", "BonusMini", "Explosion", "BullEnemy", "EffBossHit", "EffHitBull8", "EffHitBull8Skin1", "EffDie", "EffHitBull7", "EffHitBull10", "EffHitShield", "BullPlayerNew2", "Rocket", "RocketMiniShip", "fireball"};
        }

        
        
        for (int i = 0; i < names.Length; i++)
        {
            var go = PoolUtils.Spawn(names[i], v, Quaternion.identity);
            PoolUtils.Despawn(go, false);
        }
    }

    /// <summary>
    /// Marks first-play flags per mode, resets session counters and drop state, preloads a rewarded
    /// video, then loads the level. The order matters: LoadLevel runs last so every static it reads
    /// or resets is already in its start-of-session state.
    /// </summary>
    public virtual void Start()
    {
        if (this.isEvent && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_EVENT, 0) == 0)
        {
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_EVENT, 1);
        }

        if (this.isBossWorld && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_BOSSWORLD, 0) == 0)
        {
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_BOSSWORLD, 1);
        }

        if (this.isTournament && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_TOURNAMENT, 0) == 0)
        {
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_TOURNAMENT, 1);
        }

        if (this.multiPlayer || this.fourPvP)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_PVP, 0) == 0)
            {
                PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_PVP, 1);
            }
        }

        InitSpawn();
        
        GameManager.goldMake = 0;
        GameManager.goldBossMake = 0;

        // Clears only the first ten entries of GAMESTATE.turnDropSpaceShip.
        for (int i = 0; i < 10; i++)
        {
            GAMESTATE.turnDropSpaceShip[i] = 0;
        }

        CheckAvaiableMini();
        // A Player must exist in the scene: FindObjectOfType returns null when none is found, and
        // reading .gameObject on that null throws.
        player = FindObjectOfType<Player>().gameObject;
        GameManager.countSave = 0;
        CrossAdsManager.Instance.HideFloatAds();
        if (this.isTournament)
        {
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Tourmament);
        }

        checkGameOver = false;
        GameManager.timeGameOver = 0;
        ItemManager.checkDrop = false;
        ItemManager.statusFirstGame = false;
        ItemManager.isPassCampaign = false;
        // First crystal roll for this session; DropCrystal re-rolls after each use.
        percentDrop = UnityEngine.Random.Range(0, 100);
        state = GameManager.State.StartGame;
        // Preloads a rewarded video from whichever ad network ItemManager.typeAds selects; any
        // other type loads nothing.
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            IronSourceManager.Instance.LoadVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            AdmobManager.Instance.RequestRewardBasedVideo();
        }

        LoadLevel();
    }

    private void LoadSpecialLevel()
    {
        if (ItemManager.isSpecialSkin)
        {
            fxSpecialSkin.SetActive(true);
        }
        else fxSpecialMode.SetActive(true);
        // The prefab name is built from levelSpecial, e.g. 3 gives "LevelSpecial3".
        var obj = (GameObject) Resources.Load("LevelSpecial" + ItemManager.levelSpecial);
        Instantiate(obj, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.SpecialMode);
    }

    private void LoadEventLevel()
    {
        relifeInlevel = false;
        GameManager.goldMake = 0;
        // Loads a resource path such as "DataEvent/Level5" for levelScene 5.
        GameObject data = (GameObject) Resources.Load("DataEvent/Level" + levelScene);
        Instantiate(data, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Event);
    }

    private void LoadBossLevel()
    {
        relifeInlevel = false;
        GameObject data =
            (GameObject) Resources.Load("DataBossCampaign/LevelBoss" + levelScene + "-" + difficultLevelBoss);
        Instantiate(data, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.BossMode);
    }

    private void LoadBossWorld()
    {
        // A bossType of 0 shows boss1; any other value shows boss2.
        if (GAMESTATE.bossWorld.bossType == 0)
        {
            boss1.SetActive(true);
            boss2.SetActive(false);
        }
        else
        {
            boss1.SetActive(false);
            boss2.SetActive(true);
        }
    }

    private void LoadCampainLevel()
    {
        relifeInlevel = false;
        // The tutorial instantiates no level prefab and logs no play mode.
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            return;
        }

        var obj = (GameObject) Resources.Load("Level" + GameManager.levelScene);
        var go = Instantiate(obj, Vector3.zero, Quaternion.identity);
        Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Camgpaign);
    }


    /// <summary>
    /// Chooses the level source by precedence: special mode first, then boss campaign, then, when
    /// not endless, event, boss world or plain campaign. The endless branch also covers
    /// tournaments. For example, an event scene with endless set goes to the endless branch, not to
    /// LoadEventLevel.
    /// </summary>
    private void LoadLevel()
    {
        if (ItemManager.isSpecialMode)
        {
            LoadSpecialLevel();
            return;
        }

        if (bossCampaign)
        {
            LoadBossLevel();
        }
        else if (!endless)
        {
            if (isEvent)
            {
                LoadEventLevel();
            }
            else if (isBossWorld)
            {
                LoadBossWorld();
            }
            else
            {
                LoadCampainLevel();
            }
        }
        else
        {
            // A tournament always starts with 3 lives and counts the attempt toward achievements
            // and the daily PvP quest.
            if (this.isTournament)
            {
                AchivermentManager.timeJoinTournament++;
                Singleton<AchivermentManager>.Instance.UpdateData();
                DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 23);
                endlessLife = 3;
            }
            else
            {
                // A nonzero SaveGameNew means SaveEndless stored a run, so lives and the save-me
                // count resume from it; otherwise a fresh run gets 3 lives.
                if (PlayerPrefs.GetInt("SaveGameNew") == 0)
                {
                    endlessLife = 3;
                    countSave = 0;
                }
                else
                {
                    endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
                    countSave = PlayerPrefs.GetInt("CountSaveMe", 0);
                }
            }

            groupLife.UpdateLife(endlessLife);
            // Endless waves start after a one-second delay, once the life display has been
            // updated.
            StartCoroutine(LoadEndlessLevel(1));
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.EndLess);
        }
    }

    /// <summary>
    /// Counts the mini ships in the inclusive range MiniBull1..MiniBull7 for which GetMiniShip
    /// returns 1, and stores the total in ItemManager.countAvaiableMini.
    /// </summary>
    private void CheckAvaiableMini()
    {
        ItemManager.countAvaiableMini = 0;
        for (int i = (int) TypeMiniShip.MiniBull1; i <= (int) TypeMiniShip.MiniBull7; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                ItemManager.countAvaiableMini++;
            }
        }
    }

    private void OnTournamentEvent(EventFireState tstate)
    {
        // If the pause popup is open, normal time and volume are restored, the popup is hidden,
        // and this handler runs again from the hide callback. The tournament result is therefore
        // handled with the game unpaused.
        var popup = FindObjectOfType<UIPause>();
        if (popup != null)
        {
            Time.timeScale = 1;
            ItemManager.isPause = false;
            AudioListener.volume = 1;
            ABIPlugins.SingletonPopup<UIPause>.Instance.Hide(() => { OnTournamentEvent(tstate); });
            return;
        }

        // Only StartReward is handled. The match result is sent once, then the end dialog is shown
        // from whichever screen is current: live play, where the ship is hidden; the save-me
        // dialog; or the endless result dialog.
        if (tstate == EventFireState.StartReward)
        {
            var tMessage =
                TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey
                    .txt_tournament_end);
            this.SendEndGameTournament();
            if (!Player.Instance.IsDeath)
            {
                if (!this.endEvent)
                {
                    this.endEvent = true;
                    PlayerController.Instance.gameObject.SetActive(false);
                    showEndTournament = true;
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(tMessage, null,
                        () => { Singleton<WaitScene>.Instance.LoadScene("Tournament"); });
                }
            }
            else if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
            {
                UIGameplay.instance.HideSaveMe();
                showEndTournament = true;
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(tMessage, null,
                    () => { Singleton<WaitScene>.Instance.LoadScene("Tournament"); });
            }
            else if (UIGameplay.instance.dialogEndless.activeInHierarchy)
            {
                UIGameplay.instance.dialogEndless.SetActive(false);
                showEndTournament = true;
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(tMessage, null,
                    () => { Singleton<WaitScene>.Instance.LoadScene("Tournament"); });
            }

            // endEvent is set even when none of the three cases matched, so a later ShowEndLess
            // returns at once.
            this.endEvent = true;
        }
    }

    /// <summary>
    /// After the delay, it starts either a tournament run, a new endless run or a resumed one.
    /// difficultLevelCampaign is forced to 0 first; CheckDropCrystal's endless branch reads it.
    /// </summary>
    IEnumerator LoadEndlessLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        difficultLevelCampaign = 0;

        if (this.isTournament)
        {
            relifeInlevel = false;
            LevelManager.Instance.StartEndless();
            yield break;
        }

        if (PlayerPrefs.GetInt("SaveGameNew") == 0)
        {
            // On a new run, choosing Ship9 sets the GAMESTATE.STATE_GUN10_ENDLESS flag.
            if (PlayerPrefs.GetInt("SaveTypeShip", 0) == (int) TypeShip.Ship9)
            {
                PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1);
            }
            LevelManager.Instance.StartEndless();
        }
        else
        {
            // The saved state is applied before SaveGameNew is cleared. Clearing it means the save
            // is used once, and the next run starts fresh unless SaveEndless writes it again.
            UpdateSaveEndlessState();
            PlayerPrefs.SetInt("SaveGameNew", 0);
            LevelManager.Instance.StartLastEndless();
        }
    }

    /// <summary>
    /// Restores lives, ship, power text and the three booster flags from the keys written by
    /// SaveEndless and SaveLife. It does nothing in a tournament or when no save is flagged.
    /// </summary>
    private void UpdateSaveEndlessState()
    {
        if (this.isTournament)
        {
            return;
        }

        if (PlayerPrefs.GetInt("SaveGameNew") != 0)
        {
            endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
            groupLife.UpdateLife(endlessLife);
            if (startShip == 0)
            {
                // The saved ship and power are applied only when startShip is 0.
                Player.Instance.SetShip(PlayerPrefs.GetInt("SaveTypeShip", 0), PlayerPrefs.GetInt("SavePower", 0));
            }

            if (PowerController.Instance != null)
            {
                PowerController.Instance.UpdateText();
            }

            if (PlayerPrefs.GetInt("ActiveItemBoom", 0) == 1)
            {
                ItemManager.activeBoom = true;
            }

            if (PlayerPrefs.GetInt("ActiveItemInvi", 0) == 1)
            {
                ItemManager.activeInvi = true;
            }

            if (PlayerPrefs.GetInt("ActiveLife", 0) == 1)
            {
                ItemManager.life = true;
            }
        }
    }

    /// <summary>
    /// Falls back to 1 when no Player exists in the scene; otherwise it reports the player's
    /// current power.
    /// </summary>
    public int GetLevelBullPlayer()
    {
        if (FindObjectOfType<Player>() == null)
            return 1;
        return Player.Instance.GetPower();
    }

    /// <summary>
    /// Resumes play after a revive: it restores the UI and music, reactivates the player and timer,
    /// and clears checkDelay and checkGameOver so the next death or win is handled again.
    /// </summary>
    public void Relife()
    {
        uiGameplayController.ShowUiObj();
        uiGameplayController.PlayMusicBackground();
        state = GameManager.State.Playing;
        player.SetActive(true);
        Player.Instance.Relife();

        if (endless)
        {
            // In endless mode a revive leaves exactly one life, whatever the count was before.
            endlessLife = 1;
            groupLife.UpdateLife(endlessLife);
        }
        // Marks the revive so later event and campaign rewards subtract gold already counted.
        relifeInlevel = true;
        UbhTimer.Instance.Resume();
        checkDelay = false;
        checkGameOver = false;
    }

    public void EndRelife()
    {
    }

    /// <summary>
    /// Stores an endless run for later resume. It acts only when GetGameMode returns Endless, so
    /// tournament runs, which GetGameMode reports as Tournament, are never saved here. It also
    /// needs a Player in the scene.
    /// </summary>
    public void SaveEndless()
    {
        if (FindObjectOfType<Player>() == null)
        {
            return;
        }

        if (GetGameMode() == GamePlayMode.Endless)
        {
            if (ItemManager.isInvi)
            {
                ItemManager.isInvi = false;
            }

            // The wave in progress is not counted as passed: wave 12 stores 11 as the highest
            // wave.
            EndlessLevelGenerator.SaveHighestWave(LevelManager.Instance.GetWave() - 1);
            EndlessLevelGenerator.Instance.SaveEndless();
            PlayerPrefs.SetInt("SaveNumOfWave", LevelManager.Instance.GetNumOfWave());
            PlayerPrefs.SetInt("SavePower", Player.Instance.GetPower());
            SaveLife();

            PlayerPrefs.SetInt("SaveTypeShip", Player.Instance.GetTypeShip());
            // SaveGameNew = 1 tells LoadLevel and LoadEndlessLevel that a resumable run exists.
            PlayerPrefs.SetInt("SaveGameNew", 1);
            PlayerPrefs.SetInt("ActiveItemBoom", ItemManager.activeBoom ? 1 : 0);
            PlayerPrefs.SetInt("ActiveItemInvi", ItemManager.activeInvi ? 1 : 0);
            PlayerPrefs.SetInt("ActiveLife", ItemManager.life ? 1 : 0);
        }
    }

    /// <summary>
    /// Decrements with no lower bound and does not refresh the display; SaveLife pushes the value
    /// to groupLife.
    /// </summary>
    public void LoseLife()
    {
        endlessLife--;
    }

    /// <summary>
    /// Resolves the mode by fixed precedence: PvP, boss campaign, event, tournament, boss world,
    /// endless, campaign. A scene with both endless and isTournament set therefore reports
    /// Tournament.
    /// </summary>
    public GamePlayMode GetGameMode()
    {
        if (this.fourPvP || this.multiPlayer)
        {
            return GamePlayMode.PVP;
        }
        else if (this.bossCampaign)
        {
            return GamePlayMode.BossCampaign;
        }
        else if (this.isEvent)
        {
            return GamePlayMode.Event;
        }
        else if (this.isTournament)
        {
            return GamePlayMode.Tournament;
        }
        else if (this.isBossWorld)
        {
            return GamePlayMode.BossWorld;
        }
        else if (endless)
        {
            if (this.fourPvP || this.multiPlayer || this.bossCampaign || this.isEvent || this.isTournament)
            {
                return GamePlayMode.Campaign;
            }

            return GamePlayMode.Endless;
        }
        else
        {
            return GamePlayMode.Campaign;
        }
    }

    /// <summary>
    /// Updates the life display when one exists, then stores lives and the save-me count for a
    /// resumed endless run.
    /// </summary>
    public void SaveLife()
    {
        if (groupLife != null)
        {
            groupLife.UpdateLife(endlessLife);
        }

        PlayerPrefs.SetInt("SaveLife", endlessLife);
        PlayerPrefs.SetInt("CountSaveMe", GameManager.countSave);
    }

    public void HideHand()
    {
        if (hand != null)
        {
            this.hand.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Per-frame state machine. It times the game-over counter, promotes StartGame to Playing, runs
    /// the WaitWin timer, calls GameOver, starts the PvP result coroutines once, and checks the
    /// boss-world time limit.
    /// </summary>
    public virtual void Update()
    {
        if (checkGameOver)
        {
            GameManager.timeGameOver += Time.deltaTime;
        }

        if (state == GameManager.State.StartGame)
        {
            state = GameManager.State.Playing;
        }

        // WaitWin runs a 4.2-second timeline. At 2.8 seconds, a countMove of 2 is advanced to 3;
        // at 4.2 seconds the state becomes Win, Win runs, and the timer resets for the next use.
        if (state == State.WaitWin)
        {
            sec += Time.deltaTime;
            if (sec >= 2.8f && countMove == 2)
            {
                countMove = 3;
            }

            if (sec >= 4.2f)
            {
                state = GameManager.State.Win;
                Win();
                sec = 0;
            }
        }

        // GameOver is called on every frame while the state stays GameOver; checkDelay limits it
        // to acting on the first call.
        if (state == GameManager.State.GameOver)
        {
            GameOver();
        }

        // Each PvP outcome starts its result coroutine once. checkDelay is set here and again
        // inside the coroutine, and the dialog appears after a 2-second delay.
        if (GameManager.state == GameManager.State.WinMulti && !this.checkDelay)
        {
            this.checkDelay = true;
            StartCoroutine(ShowVictoryPVP2Player(2));
        }

        if (GameManager.state == GameManager.State.LoseMulti && !this.checkDelay)
        {
            this.checkDelay = true;
            UbhTimer.Instance.Pause();
            StartCoroutine(ShowDefeatPVP2Player(2));
        }

        if (GameManager.state == GameManager.State.Win4Pvp && !this.checkDelay)
        {
            this.checkDelay = true;
            UbhTimer.Instance.Pause();
            StartCoroutine(ShowVictoryPVP4Player(2));
        }

        if (GameManager.state == GameManager.State.Lose4PvP && !this.checkDelay)
        {
            this.checkDelay = true;
            UbhTimer.Instance.Pause();
            StartCoroutine(ShowDefeatPvP4Player(2));
        }

        // Boss world ends when TimeController.timebonus reaches 600.
        if (this.isBossWorld)
        {
            if (timeController.timebonus >= 600)
            {
                OutOfTime();
            }
        }
    }

    /// <summary>
    /// Hides the pause button, flies the ship up 1500 units over 2 seconds with an ease-in, then
    /// shows the out-of-time dialog when the tween completes. checkDelay makes it run once.
    /// </summary>
    private void OutOfTime()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1f;
            uiGameplayController.btnPause.gameObject.SetActive(false);
            checkDelay = true;
            Player.Instance.gameObject.transform
                .DOLocalMoveY(1500f, 2f)
                .SetEase(Ease.InQuad)
                .OnComplete(() => ShowOutOfTime());
        }
    }

    private void ShowOutOfTime()
    {
        if (!uiGameplayController.dialogOutOfTime.activeInHierarchy)
        {
            Time.timeScale = 1f;
            uiGameplayController.HideUiObj();
            uiGameplayController.dialogOutOfTime.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the win result once per checkDelay cycle, with the pause button hidden and normal time
    /// restored.
    /// </summary>
    private void Win()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1;
            uiGameplayController.btnPause.gameObject.SetActive(false);
            ShowWin();
            checkDelay = true;
        }
    }

    /// <summary>
    /// Sets goldMake, and goldBossMake on boss levels, from EndGameGoldManager, then pays goldMake.
    /// secondTime passes 10 instead of 1 as the try count to the reward formulas; it is used for
    /// replays that do not raise the stored clear count.
    /// </summary>
    void RewardGold(bool secondTime = false)
    {
        var endgameGoldManager = new EndGameGoldManager();
        var numOfTry = secondTime ? 10 : 1;
        GameManager.goldMake = endgameGoldManager.TotalCampainGoldReward(levelScene, difficultLevelCampaign, numOfTry,
            ItemManager.vip);
        // Every fourth campaign level is a boss level, e.g. 4, 8 and 12. Winning one records it as
        // the latest boss level and adds the boss reward.
        if (levelScene % 4 == 0)
        {
            PlayerPrefs.SetInt("LevelBoss", GameManager.levelScene);
            PlayerPrefs.SetInt("LevelBossSee", GameManager.levelScene);
            Singleton<ItemManager>.Instance.UpdateValueBoss();
            GameManager.goldBossMake = endgameGoldManager.CampainGoldBossReward(levelScene, difficultLevelCampaign,
                numOfTry, ItemManager.vip);
        }

        // Double gold takes precedence over the subscription. Without it, the subscription raises
        // both amounts by 20% with truncation, e.g. 250 becomes 300.
        if (PlayerPrefs.GetInt("x2Gold") == 1)
        {
            GameManager.goldBossMake = 2 * GameManager.goldBossMake;
            GameManager.goldMake = 2 * GameManager.goldMake;
        }
        else if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
        {
            GameManager.goldBossMake = (int) (GameManager.goldBossMake * 1.2f);
            GameManager.goldMake = (int) (GameManager.goldMake * 1.2f);
        }

        // In the tutorial, the paid amount is fixed at 1000 regardless of the earlier calculation.
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            GameManager.goldMake = 1000;
        }

        StartCoroutine(ShowGold(GameManager.goldMake, CollectGold.Campaign));
    }

    /// <summary>
    /// Applies win rewards and progress for the current mode, then opens the win dialog. Special
    /// mode only shows its result panel. The open-dialog check keeps repeated calls from paying
    /// twice.
    /// </summary>
    private void ShowWin()
    {
        if (levelScene == 10 && !bossCampaign && !isEvent && !isTournament && !endless && !fourPvP &&
            !multiPlayer && PlayerPrefs.GetInt("eventFire", 0) == 0 && !isBossWorld)
        {
            FirebaseAnalytics.LogEvent("Campaign_PassLevel_10");
        }

        if (ItemManager.isSpecialMode)
        {
            isWinSpecialMode = true;
            UIGameplay.instance.dialogSpecialResult.SetActive(true);
            return;
        }

        if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            Time.timeScale = 1;
            uiGameplayController.HideUiObj();
            if (!bossCampaign)
            {
                if (isEvent)
                {
                    // Event levels 1 to 19 pay 10 times the level multiplier and unlock the next
                    // level under "Level" plus the event name. Level 20 marks the whole event as
                    // passed instead.
                    if (levelScene != 20)
                    {
                        GameManager.goldMake = 10 * eventCoinPerWave[levelScene - 1];
                        PlayerPrefs.SetInt("Level" + GAMESTATE.nameEvent, levelScene + 1);
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
                        {
                            PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent, 1);
                        }

                        if (!GameManager.relifeInlevel)
                        {
                            GameManager.goldMake = 10 * eventCoinPerWave[levelScene - 1];
                        }
                        else
                        {
                            // After a revive, the gold already counted in goldMake is subtracted
                            // from the level-20 win reward.
                            GameManager.goldMake = 10 * eventCoinPerWave[levelScene - 1] - GameManager.goldMake;
                        }
                    }

                    // Event, boss-world and campaign wins all clear the start ship and the boom,
                    // invincibility and life boosters, so they do not carry into the next game.
                    ItemManager.statusFirstGame = true;

                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isBossWorld)
                {
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else
                {
                    // The first win of a boss level at a given difficulty is flagged under a key
                    // such as "WinBoss81" for level 8, difficulty 1.
                    if (GameManager.levelScene % 4 == 0 &&
                        PlayerPrefs.GetInt("WinBoss" + GameManager.levelScene + GameManager.difficultLevelCampaign, 0) ==
                        0)
                    {
                        PlayerPrefs.SetInt("WinBoss" + GameManager.levelScene + GameManager.difficultLevelCampaign, 1);
                        firstWinLevelBoss = true;
                    }

                    // A first clear means this is the furthest unlocked level, stored as "Level",
                    // and it is below MAX_LEVEL. Only this path counts achievements and sends the
                    // level-achieved events.
                    if (GameManager.levelScene == PlayerPrefs.GetInt("Level", 1) &&
                        GameManager.levelScene < SyncDataUtil.MAX_LEVEL)
                    {
                        PlayerPrefs.SetInt("PassCampaign" + GameManager.levelScene, 1);
                        Singleton<AnalysticManager>.Instance.SetLevelProperties();
                        ItemManager.statusFirstGame = true;
                        RewardGold();
                        if (GameManager.levelScene < SyncDataUtil.MAX_LEVEL && !bossCampaign &&
                            !TSingleton<GameContext>.Instance.isTutorial)
                        {
                            AchivermentManager.levelPassCampaignMode++;
                            Singleton<AchivermentManager>.Instance.UpdateData();
                            if (GameManager.levelScene == 10)
                            {
                                FirebaseAnalytics.LogEvent(
                                    "Campaign_WIN_LV_" + GameManager.levelScene + "_" +
                                    GameManager.difficultLevelCampaign, "Android:" + GameManager.levelScene, null);
                            }

                            Singleton<AnalysticManager>.Instance.WinCamPaign(
                                (LevelCaimpaign) GameManager.difficultLevelCampaign,
                                GameManager.levelScene, PlayerController.Instance.typeBull);

                            // LevelStuck is the first level the player has not yet beaten.
                            // ShowLose adds one to TotalTurn for each loss there; the first win
                            // reports that count, resets it and moves LevelStuck to the next
                            // level.
                            if ((PlayerPrefs.GetInt("LevelStuck", 1) == GameManager.levelScene))
                            {
                                var turn = PlayerPrefs.GetInt("TotalTurn", 0);
                                PlayerPrefs.SetInt("TotalTurn", 0);
                                Singleton<AnalysticManager>.Instance.FirstTimeLevelWin(GameManager.levelScene, turn);
                                PlayerPrefs.SetInt("LevelStuck",
                                    PlayerPrefs.GetInt("LevelStuck", 1) + 1);
                            }

                            GAMESTATE.lastLoseLevel = 0;
                            Dictionary<string, object> dict = new Dictionary<string, object>();
                            dict["fb_content_id"] = "Campaign";
                            dict["fb_level"] = AchivermentManager.levelPassCampaignMode;
                            FBManager.Instance.PutEventFB("fb_mobile_level_achieved", 1, dict);
                        }

                        ItemManager.isPassCampaign = true;
                    }
                    else
                    {
                        // On a replay, "PassCampaign" plus the level holds the number of
                        // difficulty tiers beaten. If it equals the current difficulty, the tier
                        // advances, capped at 3, and the full reward is paid. For example, a
                        // stored 1 at difficulty 1 becomes 2. Otherwise the reduced replay reward
                        // is paid.
                        if (PlayerPrefs.GetInt("PassCampaign" + GameManager.levelScene, 1) ==
                            GameManager.difficultLevelCampaign)
                        {
                            int victoryTimes = GameManager.difficultLevelCampaign + 1;
                            if (victoryTimes > 3)
                            {
                                victoryTimes = 3;
                            }

                            PlayerPrefs.SetInt("PassCampaign" + GameManager.levelScene, victoryTimes);
                            RewardGold();
                        }
                        else
                        {
                            RewardGold(true);
                            // Level 0 is the trial level: it skips the rest of the win handling
                            // and returns to the Upgrade scene through EndTrial.
                            if ((GameManager.levelScene == 0))
                            {
                                StartCoroutine(EndTrial());
                                ItemManager.startShip = 0;
                                return;
                            }
                        }

                        if (GameManager.levelScene == 10)
                        {
                            FirebaseAnalytics.LogEvent(
                                "Campaign_WIN_LV_" + GameManager.levelScene + "_" + GameManager.difficultLevelCampaign,
                                "Android:" + GameManager.levelScene, null);
                        }

                        Singleton<AnalysticManager>.Instance.WinCamPaign(
                            (LevelCaimpaign) GameManager.difficultLevelCampaign, GameManager.levelScene,
                            PlayerController.Instance.typeBull);
                        GAMESTATE.lastLoseLevel = 0;
                    }

                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                    DailyTaskManager.UpdateData(goldMake, 0, 0, 0);
                }
            }
            else if (PlayerPrefs.GetInt("StarBoss" + levelScene, 0) < difficultLevelBoss)
            {
                // A boss-campaign win stores the highest difficulty beaten for this level under
                // "StarBoss" plus the level.
                PlayerPrefs.SetInt("StarBoss" + levelScene, difficultLevelBoss);
            }

            uiGameplayController.fxWin.SetActive(true);
            uiGameplayController.dialogWin.SetActive(true);
        }
    }

    /// <summary>
    /// The gold update happens at once on the coroutine's first step; the one-second wait that
    /// follows has nothing after it.
    /// </summary>
    private IEnumerator ShowGold(int goldUp, CollectGold collectGold)
    {
        Singleton<GoldInapp>.Instance.UpdateGold(goldUp, collectGold);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// After 1.5 seconds, it reloads the active skin index for ships 1 to 8 from the keys
    /// SkinActive1 to SkinActive8, hides the floating ad and loads the Upgrade scene.
    /// </summary>
    private IEnumerator EndTrial()
    {
        yield return new WaitForSeconds(1.5f);
        ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
        ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
        ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
        ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
        ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
        ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
        ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
        ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);
        CrossAdsManager.Instance.HideFloatAds();
        Singleton<WaitScene>.Instance.LoadScene("Upgrade");
    }

    /// <summary>
    /// Shows the gold-gain display 0.1 seconds after being started.
    /// </summary>
    private IEnumerator GoldUp(int gold)
    {
        yield return new WaitForSeconds(.1f);
        Singleton<GoldInapp>.Instance.ShowGoldUp(gold);
    }

    /// <summary>
    /// Returns 1 + 2 + ... + n by recursion, e.g. 4 gives 10. Zero or negative input gives 0.
    /// </summary>
    private int GetSumDown(int n)
    {
        if (n <= 0)
            return 0;
        else return GetSumDown(n - 1) + n;
    }

    /// <summary>
    /// Reports the tournament result, the wave reached plus elapsed time, and raises the stored
    /// all-time and current-tournament best waves when this run beats them.
    /// </summary>
    void SendEndGameTournament()
    {
        // The elapsed time is split into timebonus / 60 and timebonus % 60. Each part gets a
        // leading "0" when below 10, and the two are joined with a colon.
        var tSecond = Singleton<TimeController>.Instance.timebonus / 60 < 10 ? 0 + "" + Singleton<TimeController>.Instance.timebonus / 60 : Singleton<TimeController>.Instance.timebonus / 60 + "";
        var tSecond1 = Singleton<TimeController>.Instance.timebonus % 60 < 10 ? 0 + "" + Singleton<TimeController>.Instance.timebonus % 60 : Singleton<TimeController>.Instance.timebonus % 60 + "";
        var finalTime = tSecond + ":" + tSecond1;
        HackChecker.instance.CheckTournamentResult(LevelManager.Instance.GetWave());
        // The result is sent only when HackChecker.isHacker is false. Either way, checkUpdate ends
        // up true: after the send completes in that case, or immediately otherwise.
        if (!HackChecker.isHacker)
        {
            TSingleton<TournamentHandler>.Instance.SendUserMatchInfo(LevelManager.Instance.GetWave(), finalTime,
                () => { TSingleton<TournamentHandler>.Instance.checkUpdate = true; });
        }
        else
        {
            TSingleton<TournamentHandler>.Instance.checkUpdate = true;
        }

        if (LevelManager.Instance.GetWave() >
            PlayerPrefs.GetInt("HighWaveTournament", 0))
        {
            PlayerPrefs.SetInt("HighWaveTournament", LevelManager.Instance.GetWave());
        }

        if (LevelManager.Instance.GetWave() >
            PlayerPrefs.GetInt("HighWaveCurrentTournament", 0))
        {
            PlayerPrefs.SetInt("HighWaveCurrentTournament",
                LevelManager.Instance.GetWave());
        }
    }

    /// <summary>
    /// Opens the endless result dialog once. A tournament only sends its result, unless the
    /// tournament has already ended. A normal endless run clears the resume save, pays the reward,
    /// records the highest wave and counts the play for achievements.
    /// </summary>
    public void ShowEndLess()
    {
        if (this.isTournament && this.endEvent)
        {
            return;
        }

        if (!uiGameplayController.dialogEndless.activeInHierarchy)
        {
            Time.timeScale = 1f;
            checkGameOver = true;
            // checkUpdate is cleared before the result is sent; SendEndGameTournament sets it back
            // once sending finishes or is skipped.
            TSingleton<TournamentHandler>.Instance.checkUpdate = false;
            if (this.isTournament)
            {
                if (!this.endEvent)
                {
                    this.SendEndGameTournament();
                }

                uiGameplayController.dialogEndless.SetActive(true);
                uiGameplayController.HideUiObj();
                return;
            }

            uiGameplayController.HideUiObj();
            // Finishing an endless run discards any resume save, so the next endless game starts
            // fresh.
            PlayerPrefs.SetInt("SaveGameNew", 0);
            RewardGoldEndless();
            uiGameplayController.dialogEndless.SetActive(true);
            EndlessLevelGenerator.SaveHighestWave(LevelManager.Instance.GetWave() - 1);
            AchivermentManager.timesPlayEndless++;
            Singleton<AchivermentManager>.Instance.UpdateData();
            uiGameplayController.dialogEndless.SetActive(true);
        }
    }

    /// <summary>
    /// Endless pay depends on the wave reached and the bosses passed. Double gold applies, but
    /// unlike RewardGold, the subscription bonus does not.
    /// </summary>
    private void RewardGoldEndless()
    {
        var endgameGoldManager = new EndGameGoldManager();
        var passedBosses = EndlessLevelGenerator.Instance.PassedBosses;
        var endlessWave = LevelManager.Instance.GetWave();
        GameManager.goldMake = endgameGoldManager.TotalEndlessGoldReward(endlessWave, passedBosses);
        GameManager.goldBossMake = endgameGoldManager.EndlessGoldBossReward(passedBosses);
        if (PlayerPrefs.GetInt("x2Gold") == 1)
        {
            GameManager.goldBossMake = 2 * GameManager.goldBossMake;
            GameManager.goldMake = 2 * GameManager.goldMake;
        }

        StartCoroutine(ShowGold(GameManager.goldMake, CollectGold.Endless));
        DailyTaskManager.UpdateData(0, goldMake, 0, 0);
        Singleton<AnalysticManager>.Instance.EndLess(LevelManager.Instance.GetWave());
    }

    /// <summary>
    /// Applies lose results for the current mode, then opens the lose dialog. Special mode only
    /// shows its result panel. The open-dialog check keeps a second call from paying again.
    /// </summary>
    public void ShowLose()
    {
        if (ItemManager.isSpecialMode)
        {
            isWinSpecialMode = false;
            UIGameplay.instance.dialogSpecialResult.SetActive(true);
            return;
        }

        if (!UIGameplay.instance.dialogLose.activeInHierarchy)
        {
            // Without a revive, goldMake starts at 0. After a revive, it still holds the amount
            // counted before, which the formulas below subtract.
            if (!GameManager.relifeInlevel)
                GameManager.goldMake = 0;
            Time.timeScale = 1;
            checkGameOver = true;
            UIGameplay.instance.HideUiObj();
            if (!bossCampaign)
            {
                if (isEvent)
                {
                    if (!GameManager.relifeInlevel)
                    {
                        // Only finished waves pay. For example, dying on wave 6 of event level 9
                        // gives (6 - 1) * 3 = 15.
                        GameManager.goldMake = (LevelManager.Instance.GetWave() - 1) *
                                               eventCoinPerWave[levelScene - 1];
                    }
                    else
                    {
                        GameManager.goldMake = (LevelManager.Instance.GetWave() - 1) * eventCoinPerWave[levelScene - 1] -
                                               GameManager.goldMake;
                    }

                    ItemManager.statusFirstGame = true;

                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isBossWorld)
                {
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else
                {
                    if (GameManager.levelScene % 4 == 0)
                    {
                        // Reaching wave 10 of a boss level, or wave 9 on level 4, marks that boss
                        // as seen if it is above the recorded boss level.
                        if (LevelManager.Instance.GetWave() == 10 ||
                            LevelManager.Instance.GetWave() == 9 && GameManager.levelScene == 4)
                        {
                            if (ItemManager.lvBoss < GameManager.levelScene)
                            {
                                PlayerPrefs.SetInt("LevelBossSee", GameManager.levelScene);
                                Singleton<ItemManager>.Instance.UpdateValueBoss();
                            }
                        }
                    }

                    ItemManager.powerUp = false;
                    ItemManager.superPower = false;
                    ItemManager.life = false;
                    ItemManager.startShip = 0;
                    // Losing the trial level returns to the Upgrade scene without any reward.
                    if ((GameManager.levelScene == 0))
                    {
                        StartCoroutine(EndTrial());
                        ItemManager.startShip = 0;
                        return;
                    }

                    // Campaign lose pay is finished waves times a per-level rate. For example,
                    // wave 4 with a rate of 15 pays 3 * 15 = 45, doubled with double gold.
                    var endgameGoldManager = new EndGameGoldManager();
                    var numOfTry = 100;
                    var eachLevelGoldReward =
                        endgameGoldManager.LevelToGoldReward(levelScene, difficultLevelCampaign, numOfTry);
                    int goldUp = (LevelManager.Instance.GetWave() - 1) * eachLevelGoldReward;
                    if (PlayerPrefs.GetInt("x2Gold") == 1)
                    {
                        goldUp = 2 * goldUp;
                    }

                    // After a revive, only the difference above the gold already counted is paid.
                    if (!GameManager.relifeInlevel)
                    {
                        StartCoroutine(ShowGold(goldUp, CollectGold.Campaign));
                    }
                    else
                    {
                        StartCoroutine(ShowGold(goldUp - GameManager.goldMake, CollectGold.Campaign));
                    }

                    GameManager.goldMake = goldUp;

                    // The subscription bonus changes the stored goldMake but not the amount
                    // already passed to ShowGold.
                    if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
                    {
                        GameManager.goldMake = (int) (GameManager.goldMake * 1.2f);
                    }

                    DailyTaskManager.UpdateData(goldMake, 0, 0, 0);
                    Singleton<AnalysticManager>.Instance.LoseCamPaign(
                        (LevelCaimpaign) GameManager.difficultLevelCampaign, GameManager.levelScene);

                    var stuckLevel = PlayerPrefs.GetInt("LevelStuck", 1);

                    // Counts losses on the level the player is stuck on; a first win there reports
                    // and resets this count.
                    if ((stuckLevel == GameManager.levelScene))
                    {
                        PlayerPrefs.SetInt("TotalTurn", PlayerPrefs.GetInt("TotalTurn", 0) + 1);
                    }

                    GAMESTATE.lastLoseLevel = GameManager.levelScene;
                }
            }

            uiGameplayController.fxLose.SetActive(true);
            UIGameplay.instance.dialogLose.SetActive(true);
        }
    }

    /// <summary>
    /// Decides what follows a death, once per checkDelay cycle. It offers save-me while the revive
    /// allowance lasts, otherwise shows the endless or lose result, then hides the pause button.
    /// </summary>
    private void GameOver()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1f;
            UbhTimer.Instance.Pause();
            int checkCoutSave = 0;
            GameManager.countSave += 1;
            // The revive allowance depends on VIP level: 12 and above gives 4, 5 to 11 gives 3,
            // and below 5 gives 2. A campaign boss fight adds one.
            if (ItemManager.vip >= 12)
            {
                checkCoutSave = 4;
            }
            else if (ItemManager.vip < 12 && ItemManager.vip >= 5)
            {
                checkCoutSave = 3;
            }
            else
            {
                checkCoutSave = 2;
            }

            if (isCampaign && NameBossView.Instance.levelBossNow != 0)
            {
                checkCoutSave = checkCoutSave + 1;
            }

            // countSave is raised before the check. At VIP 0 outside a boss fight, the first and
            // second deaths offer save-me and the third shows the result. Level 0 and boss world
            // never offer save-me.
            if (((GameManager.countSave <= checkCoutSave && GameManager.levelScene != 0 && !isBossWorld)))
            {
                // On the last allowed revive against a campaign boss, the boss level is recorded
                // and the boss revive flag is set, once per session.
                if (!uiGameplayController.isShowReviveBoss && isCampaign && NameBossView.Instance.levelBossNow != 0 &&
                    countSave == checkCoutSave)
                {
                    dieByBossCampaign = NameBossView.Instance.levelBossNow;
                    Debug.Log("dieByBossCampaign:" + dieByBossCampaign);
                    uiGameplayController.isShowReviveBoss = true;
                }

                UIGameplay.instance.ShowSaveMe();
            }
            else if (endless)
            {
                // If the tournament end dialog is already showing, the endless dialog is skipped.
                // The return also skips hiding the pause button and setting checkDelay.
                if (this.isTournament && this.showEndTournament)
                {
                    return;
                }

                ShowEndLess();
            }
            else
            {
                ShowLose();
            }

            UIGameplay.instance.btnPause.gameObject.SetActive(false);
            checkDelay = true;
        }
    }

    /// <summary>
    /// Awards one crystal when CheckDropCrystal allows it, except in the tutorial and on level 0.
    /// It raises the per-boss drop counter that the cap checks read, then re-rolls percentDrop
    /// whether or not a crystal dropped.
    /// </summary>
    public void DropCrystal()
    {
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            return;
        }

        if (levelScene == 0)
        {
            return;
        }

        if (CheckDropCrystal())
        {
            Singleton<DropCrystalView>.Instance.Show();
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.BossDrop);
            // The counter key depends on the mode and must match the key CheckDropCrystal reads.
            // For example, campaign level 8 at difficulty 1 uses "CrystalDrop28".
            if (this.bossCampaign)
            {
                PlayerPrefs.SetInt(
                    "CrystalDrop" + GameManager.difficultLevelBoss + "" + GameManager.levelScene,
                    PlayerPrefs.GetInt(
                        "CrystalDrop" + GameManager.difficultLevelBoss + "" + GameManager.levelScene,
                        0) + 1);
            }

            else if (this.multiPlayer)
            {
                PlayerPrefs.SetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + (LevelManager.Instance.GetWave() / 5 * 4),
                    PlayerPrefs.GetInt(
                        "CrystalDrop" + NameBossView.Instance.typeBossNow + "" + (LevelManager.Instance.GetWave() / 5 * 4),
                        0) + 1);
            }
            else if (this.endless)
            {
                PlayerPrefs.SetInt("CrystalDrop1" + LevelManager.idBossEndless,
                    PlayerPrefs.GetInt("CrystalDrop1" + LevelManager.idBossEndless, 0) + 1);
            }
            else if (this.fourPvP)
            {
                PlayerPrefs.SetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + (NameBossView.Instance.levelBossNow * 4),
                    PlayerPrefs.GetInt(
                        "CrystalDrop" + NameBossView.Instance.typeBossNow + "" + (NameBossView.Instance.levelBossNow * 4),
                        0) + 1);
            }
            else
            {
                PlayerPrefs.SetInt(
                    "CrystalDrop" + (GameManager.difficultLevelCampaign + 1) + "" + GameManager.levelScene,
                    PlayerPrefs.GetInt(
                        "CrystalDrop" + (GameManager.difficultLevelCampaign + 1) + "" + GameManager.levelScene,
                        0) + 1);
            }

        }

        percentDrop = UnityEngine.Random.Range(0, 100);
    }

    /// <summary>
    /// Returns whether the current roll earns a crystal. Each mode sets a chance by boss type or
    /// difficulty and caps drops per boss using SyncDataUtil.maxValueCr; the multiplayer modes also
    /// require the boss type not to exceed the stored "Level". Lower difficulties pass the chance
    /// test more rarely: a roll must be below 20, 30 or 40.
    /// </summary>
    public bool CheckDropCrystal()
    {
        float heso = 1;

        // The crystal subscription multiplies the boss-campaign thresholds by 1.5, so difficulty 1
        // passes rolls below 30 instead of 20. The other modes ignore it.
        if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
            heso = 1.5f;

        if (bossCampaign)
        {

            if (difficultLevelBoss == 1 && percentDrop >= 20 * heso)
                return false;
            if (difficultLevelBoss == 2 && percentDrop >= 30 * heso)
                return false;
            if (difficultLevelBoss == 3 && percentDrop >= 40 * heso)
                return false;
            // The drop cap is checked only on boss levels. For example, level 8 reads maxValueCr[8
            // / 4 - 1], which is maxValueCr[1].
            if (levelScene % 4 == 0 &&
                PlayerPrefs.GetInt("CrystalDrop" + difficultLevelBoss + "" + levelScene, 0) >=
                SyncDataUtil.maxValueCr[levelScene / 4 - 1])
                return false;
            return true;
        }
        else if (this.multiPlayer)
        {
            if (NameBossView.Instance.typeBossNow == 1 && percentDrop >= 20)
                return false;
            if (NameBossView.Instance.typeBossNow == 2 && percentDrop >= 30)
                return false;
            if (NameBossView.Instance.typeBossNow == 3 && percentDrop >= 40)
                return false;
            // The boss index comes from the wave: wave 10 gives key suffix 10 / 5 * 4 = 8 and cap
            // index 10 / 5 - 1 = 1.
            if (PlayerPrefs.GetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" +
                                   (LevelManager.Instance.GetWave() / 5 * 4),
                    0) >=
                SyncDataUtil.maxValueCr[(LevelManager.Instance.GetWave() / 5) - 1])
                return false;
            if (NameBossView.Instance.typeBossNow > PlayerPrefs.GetInt("Level", 0))
            {
                return false;
            }

            return true;
        }
        else if (endless)
        {
            // In endless, only difficulty 1 has a chance roll. Since LoadEndlessLevel sets
            // difficultLevelCampaign to 0, the roll is skipped on that path.
            if (difficultLevelCampaign == 1 && percentDrop >= 30)
                return false;
            // Maps the endless boss id to a cap index. For example, id 80 gives 19 and is shifted
            // down to 18, while id 72 gives 17 and is moved to 29. Indexes outside the table deny
            // the drop.
            int temp = LevelManager.idBossEndless / 4 - 1;
            if (temp > 17 && temp < 30)
            {
                temp = temp - 1;
            }
            else if (temp == 17)
            {
                temp = 29;
            }

            if (!(SyncDataUtil.maxValueCr.Length > temp && temp >= 0))
                return false;
            if (PlayerPrefs.GetInt("CrystalDrop1" + LevelManager.idBossEndless, 0) >=
                SyncDataUtil.maxValueCr[temp])
                return false;
            // A drop is also denied while the stored "Level" is below the endless boss id.
            if (PlayerPrefs.GetInt("Level", 0) < LevelManager.idBossEndless)
            {
                return false;
            }

            return true;
        }
        else if (this.fourPvP)
        {
            if (NameBossView.Instance.typeBossNow == 1 && percentDrop >= 20)
                return false;
            if (NameBossView.Instance.typeBossNow == 2 && percentDrop >= 30)
                return false;
            if (NameBossView.Instance.typeBossNow == 3 && percentDrop >= 40)
                return false;
            // Four-player keys and caps come from the current boss level: level 2 gives key suffix
            // 8 and cap index 1.
            if (PlayerPrefs.GetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" +
                                    (NameBossView.Instance.levelBossNow * 4),
                    0) >= SyncDataUtil.maxValueCr[NameBossView.Instance.levelBossNow - 1])
                return false;
            if (NameBossView.Instance.typeBossNow > PlayerPrefs.GetInt("Level", 0))
            {
                return false;
            }

            return true;
        }
        else
        {
            // Campaign chance per difficulty: 0, 1 and 2 pass rolls below 20, 30 and 40. Other
            // difficulties skip the chance test and face only the boss cap.
            if (difficultLevelCampaign == 0 && percentDrop >= 20)
                return false;
            if (difficultLevelCampaign == 1 && percentDrop >= 30)
                return false;
            if (difficultLevelCampaign == 2 && percentDrop >= 40)
                return false;
            if (levelScene % 4 == 0 &&
                PlayerPrefs.GetInt(
                    "CrystalDrop" + (GameManager.difficultLevelCampaign + 1) + "" + GameManager.levelScene, 0) >=
                SyncDataUtil.maxValueCr[GameManager.levelScene / 4 - 1])
                return false;
            return true;
        }
    }

    /*----------------------PVP Game state-------------------------------*/
    public void ShowWinMulti()
    {
        // The first two-player outcome wins; a later win or lose call is ignored, so both dialogs
        // can never be queued.
        if (state == State.WinMulti || state == State.LoseMulti)
        {
            return;
        }

        state = GameManager.State.WinMulti;
    }

    public void ShowLoseMulti()
    {
        if (state == State.WinMulti || state == State.LoseMulti)
        {
            return;
        }

        state = GameManager.State.LoseMulti;
    }

    public void ShowWin4Multi()
    {
        // The same first-outcome-wins rule for four-player matches, checked separately from the
        // two-player states.
        if (state == State.Win4Pvp || state == State.Lose4PvP)
        {
            return;
        }

        state = GameManager.State.Win4Pvp;
    }

    public void ShowLose4Multi()
    {
        if (state == State.Win4Pvp || state == State.Lose4PvP)
        {
            return;
        }

        state = GameManager.State.Lose4PvP;
    }

    /// <summary>
    /// Pays the two-player winner twice the bet, in crystals or gold depending on the bet type.
    /// </summary>
    private void UpdateWinGoldOrCrystal(PvPGameConfig config)
    {
        if (config.betType == BetType.Crystal)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(2 * config.bet, CollectCrystal.PvP);
        }
        else
        {
            Singleton<GoldInapp>.Instance.UpdateGold(2 * config.bet, CollectGold.PvP);
        }
    }

    /// <summary>
    /// After the delay, it shows the win dialog and pays twice the bet. Crystals are credited at
    /// once; gold goes through GoldUp and the daily task. It then adds the win rank points, counts
    /// the win and pushes the updated win rate to the peer.
    /// </summary>
    private IEnumerator ShowVictoryPVP2Player(float delay)
    {
        checkDelay = true;
        yield return new WaitForSeconds(delay);
        if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            uiGameplayController.fxWin.SetActive(true);
            uiGameplayController.dialogWin.SetActive(true);
            var gold = 0;
            // goldAddMulti receives gold while it is still 0, so this path always leaves it at 0.
            GameManager.goldAddMulti = gold;
            var config = TSingleton<PvPGameFlowHandler>.Instance.Config;
            if (config.betType == BetType.Crystal)
            {
                Singleton<GoldInapp>.Instance.UpdateCrystal(2 * config.bet, CollectCrystal.PvP);
            }
            else
            {
                gold += config.bet * 2;
            }

            var rankpoint = PlayerPrefs.GetInt("RankPoint", 0);
            rankpoint = rankpoint + RoomManager.winPointEnd;
            PlayerPrefs.SetInt("RankPoint", rankpoint);
            DailyTaskManager.UpdateData(0, 0, 0, gold);
            StartCoroutine(GoldUp(gold));
            uiGameplayController.HideUiObj();
            if (player != null)
            {
                player.SetActive(false);
            }

            // WinMulti2 and LoseMulti2 hold the two-player win and loss counts that
            // GetWLPercent(2) is fed from.
            PlayerPrefs.SetInt("WinMulti2", PlayerPrefs.GetInt("WinMulti2", 0) + 1);
            PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(2);
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange,
                PvPGameManager.playerData);
            DailyQuestManager.UpdateData(rankpoint, TypeDailyQuest.PVP, 20);
            ItemManager.loadSuccess = false;
            ItemManager.peerLoadSuccess = false;
            Singleton<AnalysticManager>.Instance.WinPVP(TypePvP.PVP2,config.bet);
        }
    }

    /// <summary>
    /// After the delay, it shows the lose dialog, deducts the lose rank points, counts the loss and
    /// refreshes the local win rate. Unlike the win path, nothing is sent to the peer here.
    /// </summary>
    private IEnumerator ShowDefeatPVP2Player(float delay)
    {
        checkDelay = true;
        yield return new WaitForSeconds(delay);
        if (!uiGameplayController.dialogLose.activeInHierarchy)
        {
            uiGameplayController.fxLose.SetActive(true);
            uiGameplayController.dialogLose.SetActive(true);
            var rankpoint = PlayerPrefs.GetInt("RankPoint", 0);
            rankpoint = rankpoint - RoomManager.losePointEnd;
            // Rank points are floored at 0: 5 points minus a 10-point loss stores 0.
            if (rankpoint < 0)
            {
                rankpoint = 0;
            }

            PlayerPrefs.SetInt("RankPoint", rankpoint);
            uiGameplayController.HideUiObj();
            ItemManager.loadSuccess = false;
            ItemManager.peerLoadSuccess = false;
            PlayerPrefs.SetInt("LoseMulti2", PlayerPrefs.GetInt("LoseMulti2", 0) + 1);
            PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(2);
            Singleton<AnalysticManager>.Instance.LosePVP(TypePvP.PVP2, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
        }
    }

    /// <summary>
    /// The four-player loser still earns gold based on waves reached, stored in goldAddMulti, along
    /// with the rank point deduction and the loss count.
    /// </summary>
    private IEnumerator ShowDefeatPvP4Player(float delay)
    {
        checkDelay = true;
        GameManager.state = GameManager.State.Lose4PvP;
        yield return new WaitForSeconds(delay);
        uiGameplayController.fxLose.SetActive(true);
        uiGameplayController.dialogLose.SetActive(true);
        // For wave 6, the base is 10 * 5 + 3 * GetSumDown(5) = 50 + 45 = 95. VIP above 3 adds 100
        // * (6 / 5) = 100 for 195; otherwise it adds 20 for 115.
        var gold = 10 * (LevelManager.Instance.GetWave() - 1) +
                   3 * GetSumDown(LevelManager.Instance.GetWave() - 1);
        if (ItemManager.vip > 3)
        {
            gold = gold + 100 * (LevelManager.Instance.GetWave() / 5);
        }
        else
        {
            gold = gold + 20 * (LevelManager.Instance.GetWave() / 5);
        }

        if (gold < 0)
        {
            gold = 0;
        }

        GameManager.goldAddMulti = gold;
        var rankpoint = PlayerPrefs.GetInt("RankPoint", 0);
        rankpoint = rankpoint - RoomManager.losePointEnd;
        if (rankpoint < 0)
        {
            rankpoint = 0;
        }

        PlayerPrefs.SetInt("RankPoint", rankpoint);
        uiGameplayController.HideUiObj();
        ItemManager.loadSuccess = false;
        PlayerPrefs.SetInt("LoseMulti4", PlayerPrefs.GetInt("LoseMulti4", 0) + 1);
        PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(4);
        Singleton<AnalysticManager>.Instance.LosePVP(TypePvP.PVP4, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
    }

    /// <summary>
    /// The four-player winner takes the bet times the player count, in crystals or gold, plus the
    /// win rank points and the win count.
    /// </summary>
    private IEnumerator ShowVictoryPVP4Player(float delay)
    {
        checkDelay = true;
        GameManager.state = GameManager.State.Win4Pvp;
        yield return new WaitForSeconds(delay);
        uiGameplayController.fxWin.SetActive(true);
        uiGameplayController.dialogWin.SetActive(true);
        var gold = 0;
        GameManager.goldAddMulti = gold;
        var config = TSingleton<PvPGameFlowHandler>.Instance.Config;
        if (config.betType == BetType.Crystal)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(config.bet * config.maxPlayer, CollectCrystal.PvP);
        }
        else
        {
            // For example, a bet of 100 with 4 players pays 400 gold.
            gold += config.bet * config.maxPlayer;
            if (gold < 0)
            {
                gold = 0;
            }

            StartCoroutine(GoldUp(gold));
            DailyTaskManager.UpdateData(0, 0, 0, gold);
        }

        var rankpoint = PlayerPrefs.GetInt("RankPoint", 0);
        rankpoint = rankpoint + RoomManager.winPointEnd;
        DailyQuestManager.UpdateData(rankpoint, TypeDailyQuest.PVP, 20);
        PlayerPrefs.SetInt("RankPoint", rankpoint);
        uiGameplayController.HideUiObj();
        ItemManager.loadSuccess = false;
        PlayerPrefs.SetInt("WinMulti4", PlayerPrefs.GetInt("WinMulti4", 0) + 1);
        PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(4);
        Singleton<AnalysticManager>.Instance.WinPVP(TypePvP.PVP4,config.bet);
    }

    /* virtual*/
    public virtual void RegisterGoChat()
    {
    }

    /* virtual*/
    public virtual void RegisterReplay()
    {
    }

    /* virtual*/
    public virtual void SendShortChat(int chatCode)
    {
    }
}
