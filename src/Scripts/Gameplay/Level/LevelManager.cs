/*
 * Loads the wave prefabs for the current play mode and runs them one after another. Preloads
 * instantiate waves through HandleLoadLevel into levelWaveObjs and spawnEnemys, two lists kept
 * index-aligned with waveIndex. IDelayLoadDone then sets preloadCompleted and calls OnLoadDone,
 * whose mode-specific Show method assigns the first wave. Update starts the assigned wave,
 * advances waveIndex through SpawnNextWave once the wave object compares equal to null, and ends
 * the level when waveIndex reaches waveLength. Endless, tournament and PvP load waves in batches
 * of 20 and request the next batch when play reaches lastLoadedIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LevelManager : SingletonGame<LevelManager>
{
    /// <summary>
    /// Number of waves; the level ends when waveIndex reaches it. Campaign, tutorial, special and
    /// event preloads read it as set, endless and PvP overwrite it with level count plus one,
    /// tournament with 1000.
    /// </summary>
    public int waveLength = 0; //so wave
    public int level=0;
    /// <summary>
    /// Seconds gathered toward the next whole second of PvP wave time; reset to 0 on reaching 1, so
    /// any overshoot is dropped.
    /// </summary>
    private float second = 0;
    public bool endless=false;
    /// <summary>
    /// True from the moment StartSpawnNextWave starts a wave until SpawnNextWave moves past it, so
    /// each wave starts once and is advanced once.
    /// </summary>
    private bool nextWaveSpawed=false;
    private int waveNum=0;
    /// <summary>
    /// One-based number of the current wave (waveIndex + 1); compared with waveLength to detect the
    /// last, boss wave.
    /// </summary>
    private int coutWave=0;
    /// <summary>
    /// Zero-based index of the current wave into both levelWaveObjs and spawnEnemys.
    /// </summary>
    private int waveIndex = 0;
    /// <summary>
    /// End of the range asked for by the last batch preload; it can run past the level count and
    /// stays 0 in modes that load every wave up front.
    /// </summary>
    private int lastLoadedIndex = 0;
    public int timeInWave = 0;
    /// <summary>
    /// Set by each Show method once a wave is assigned; until then Update does nothing beyond PvP
    /// timing.
    /// </summary>
    private bool enableStartingFirstWave = false;
    /// <summary>
    /// Level number of the latest endless boss wave, written by ShowEndlessModeWave.
    /// </summary>
    public static int idBossEndless=0;
    /// <summary>
    /// Event level numbers, one per wave; at least waveLength entries are needed and the last must
    /// parse as an integer.
    /// </summary>
    public string[] levelEvent;
    private List<BaseSpawner> spawnEnemys = new List<BaseSpawner>();
    private List<GameObject> levelWaveObjs = new List<GameObject>();
    private bool endlessModePreloaded = false;
    private float startGamePlayeing;
    private bool startPVPGameCalled = false;

    /// <summary>
    /// Makes endless level generation happen once, so later batches read the same generated list.
    /// </summary>
    private bool isEndlessLevelCreated = false;

    // preload done
    private bool preloadCompleted = false;

    private void Awake()
    {
        mPlayMode = GameManager.Instance.GetGameMode();
        // In Endless mode this load never reaches OnLoadDone; StartEndless or StartLastEndless
        // does the real preload.
        StartCoroutine(PreloadLevel(mPlayMode, 0, OnLoadDone));
    }

    /// <summary>
    /// PvP is shown here only if StartEndless has already set startPVPGameCalled; otherwise
    /// StartEndless's own ShowEndlessWave call shows it.
    /// </summary>
    private void OnLoadDone()
    {
        //check gameMode
        if (mPlayMode == GamePlayMode.Event)
        {
            ShowEventWave();
        }
        else if (mPlayMode == GamePlayMode.Campaign || mPlayMode == GamePlayMode.BossCampaign)
        {
            ShowAllCampainWave();
        }
        else if (mPlayMode == GamePlayMode.Endless)
        {
            ShowEndlessModeWave();
        }
        else if (mPlayMode == GamePlayMode.PVP && startPVPGameCalled)
        {
            ShowPvPWave();
        }
        else if (mPlayMode == GamePlayMode.Tournament)
        {
            ShowTournamentWave();
        }

        
        startGamePlayeing = Time.realtimeSinceStartup;
    }

    #region New mode

    /// <summary>
    /// Loads the next batch of endless waves and finishes through IDelayLoadDone. With fromLastSave
    /// the first call pads both wave lists with nulls up to the generator's saved WaveIndex and
    /// starts lastLoadedIndex there, so list positions still match waveIndex. Example: saved
    /// WaveIndex 7 with 40 levels gives seven nulls, then loads waves 7 to 26.
    /// </summary>
    private void PreloadEndlessLevel(GamePlayMode gameMode, bool fromLastSave = false, Action loadCompletedCallback = null)
    {
        preloadCompleted = false;
        WaveDisplay.Instance.ShowLoading();

        int maxWaveLoad = EndlessLevelGenerator.GetSaveMileStone - 1;

        //only generate level data once when start game
        if (!isEndlessLevelCreated)
        {
            isEndlessLevelCreated = true;

            Singleton<EndlessLevelGenerator>.Instance.GenerateLevel(maxWaveLoad, fromLastSave);
            waveIndex = Singleton<EndlessLevelGenerator>.Instance.WaveIndex;

            if (fromLastSave)
            {
                lastLoadedIndex = Singleton<EndlessLevelGenerator>.Instance.WaveIndex;
                for (int i = 0; i < lastLoadedIndex; i++)
                {
                    levelWaveObjs.Add(null);
                    spawnEnemys.Add(null);
                }
            }
        }

        var levelData = Singleton<EndlessLevelGenerator>.Instance.levels;

        //only get next target need to preload
        waveLength = levelData.Count + 1;
        int startIndex, endIndex;
        // waveLength was just set to the generated level count plus one.
        CalculateNextLoadParameter(ENDLESS_PRELOAD_DURATION, levelData.Count, out startIndex, out endIndex);

        for (int index = startIndex; index < endIndex; index++)
        {
            EndlessWave wave = (EndlessWave)levelData[index];
            HandleLoadLevel(wave.LevelName, wave.IsBossWave);
        }

        StartCoroutine(IDelayLoadDone(2f, loadCompletedCallback));
    }

    /// <summary>
    /// Clearing preloadCompleted happens before the first yield, so Update stops driving waves as
    /// soon as StartCoroutine returns, even when delayShowLoading is 0.
    /// </summary>
    private IEnumerator PreloadLevel(GamePlayMode gameMode, float delayShowLoading, Action loadCompletedCallback = null)
    {
        bool callLoadDone = true;
        preloadCompleted = false;
        
        yield return new WaitForSeconds(delayShowLoading);

        WaveDisplay.Instance.ShowLoading();
        switch (gameMode)
        {
            case GamePlayMode.Campaign:
                {
                    if (ItemManager.isSpecialMode)
                    {
                        PreloadSpecialCampainLevel();
                    }
                    else if (GameContext.Instance.isTutorial)
                    {
                        PreloadTutorialLevel();
                    }
                    else
                        PreloadCampainLevel();
                    break;
                }
            case GamePlayMode.Endless:
                {
                    endless = true;
                    // Endless loading is issued and finished by StartEndless or StartLastEndless,
                    // so no load-done step is scheduled here.
                    callLoadDone = false;
                    break;
                }
			case GamePlayMode.Tournament:
            {
                endless = true;
                    CPRange range = RoomManager.CalcCPRange();
                    // Tournament levels are generated from the room's CP range before the first
                    // batch is loaded.
                    TournamentLevelGenerator.Instance.Init(range);
                    TournamentLevelGenerator.Instance.GenerateLevel();
                    PreloadTournament(TOURNAMENT_PRELOAD_DURATION);
                    break;
                }
			case GamePlayMode.PVP:
				{
                    endless = true;
                    PreloadPVPLevel(PVP_PRELOAD_DURATION);
                    break;
                }
            case GamePlayMode.BossCampaign:
                {
                    PreloadBossCampain();
                    break;
                }
            case GamePlayMode.Event:
                {
                    PreloadEventLevel();
                    break;
                }
        }

        // wait for load level done
        if (callLoadDone)
        {
            // Resources.Load is synchronous, so every prefab above exists already; the two-second
            // wait only holds the loading screen.
            StartCoroutine(IDelayLoadDone(2f, loadCompletedCallback));
        }
    }

    private IEnumerator IDelayLoadDone(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        WaveDisplay.Instance.HideLoading();

        preloadCompleted = true;

        if (callback != null) callback();
    }

    //preload boss Wave Last

    private void PreloadBossCampain()
    {
        // Loads one boss prefab only when coutWave equals waveLength on every fourth level with
        // nonzero difficulty, level 72 excluded; otherwise nothing loads. Example: level 8 at
        // difficulty 1 loads DataBossCampaign/LevelBoss8-2.
        if (coutWave == waveLength && level % 4 == 0 && GameManager.difficultLevelCampaign != 0 && level != 72)
        {
            string levelData = "DataBossCampaign/LevelBoss" + (level)+"-" + (GameManager.difficultLevelCampaign+1);
            HandleLoadLevel(levelData, true);
        }
    }
    private void PreloadEventLevel()
    {
        // Wave i loads Level plus the i-th event entry. The last wave loads a boss prefab instead,
        // suffixed 3 for entries 40 to 72, 1 for 132, 136 or 140, else 2; a last entry of 48 loads
        // DataBossCampaign/LevelBoss48-3.
        for (int i = 1; i <= waveLength; i++)
        {
            string levelData = "Level" + levelEvent[i - 1];
            bool isBossLevel = false;
            if (i == waveLength)
            {
                isBossLevel = true;
                if (int.Parse(levelEvent[i - 1]) <= 72 && int.Parse(levelEvent[i - 1]) >= 40)
                {
                    levelData = "DataBossCampaign/LevelBoss" + levelEvent[i - 1] + "-" + (3);
                }
                else if (int.Parse(levelEvent[i - 1]) == 132 || int.Parse(levelEvent[i - 1]) == 136 || int.Parse(levelEvent[i - 1]) == 140)
                {
                    levelData = "DataBossCampaign/LevelBoss" + levelEvent[i - 1] + "-" + (1);
                }
                else
                {
                    levelData = "DataBossCampaign/LevelBoss" + levelEvent[i - 1] + "-" + (2);
                }
            }
            HandleLoadLevel(levelData, isBossLevel);
        }
    }


    private void PreloadSpecialCampainLevel()
    {
        for (int i = 1; i <= waveLength; i++)
        {
            // Example: level 5 loads LevelSpecial5-1, LevelSpecial5-2 and so on; none is flagged
            // as a boss.
            string levelData = "LevelSpecial" + level + "-" + i;
            HandleLoadLevel(levelData, false);
        }
    }

    private void PreloadCampainLevel()
    {
        for (int i = 1; i <= waveLength; i++)
        {
            string levelData = "Level" + level + "-" + i;
            // Only the final wave of every fourth level is a boss: level 12 with 10 waves loads
            // Level12-1 to Level12-10 and flags Level12-10.
            bool isBossLevel = (i == waveLength && level % 4 == 0);
            HandleLoadLevel(levelData, isBossLevel);
        }
    }
    private void PreloadTutorialLevel()
    {
        for (int i = 1; i <= waveLength; i++)
        {
            bool isBossLevel = false;
            string levelData = "LevelTutorial-" + i;
            // The last tutorial wave is swapped for the tutorial boss prefab.
            if (i == waveLength)
            {
                isBossLevel = true;
                levelData = "DataBossCampaign/LevelBossTutorial";
            }
            HandleLoadLevel(levelData, isBossLevel);
        }
    }

    #endregion

    #region Preload tournament mode

    /// <summary>
    /// Gives the half-open range [startIndex, endIndex) for the next batch and advances
    /// lastLoadedIndex by the full targetPreload even when capped. Example, 35 levels: first call 0
    /// to 20, then 20 to 35 with lastLoadedIndex 40, which exceeds waveLength 36, so Update asks
    /// for no more.
    /// </summary>
    private void CalculateNextLoadParameter(int targetPreload, int maxLevelCount, out int startIndex, out int endIndex)
    {
        startIndex = lastLoadedIndex;
        lastLoadedIndex = startIndex + targetPreload; //+20 level for next load
        endIndex = Mathf.Min(lastLoadedIndex, maxLevelCount);
    }

    private int TOURNAMENT_PRELOAD_DURATION = 20;
    private int PVP_PRELOAD_DURATION = 20;
    private int ENDLESS_PRELOAD_DURATION = 20;

    private void PreloadTournament(int targetPreload)
    {
        var levelData = TournamentLevelGenerator.Instance.Levels;

        //ADJUST LENGTH
        waveLength = 1000;
        //only get next target need to preload
        int startIndex;
        int endIndex;
        // The batch limit passed here is the fixed 1000, not the level list's count.
        CalculateNextLoadParameter(targetPreload, waveLength, out startIndex, out endIndex);
        for (int index = startIndex; index < endIndex; index++)
        {
            TourLevelInfo info = (TourLevelInfo)levelData[index];
            // A tournament wave counts as a boss wave when its bossHP is nonzero.
            HandleLoadLevel(info.levelName, info.bossHP != 0);
        }
    }

    private void PreloadPVPLevel(int targetPreload)
    {
        var levelData = TSingleton<PvPLevelGenerator>.Instance.Levels;

        //only get next target need to preload
        waveLength = levelData.Length + 1;
        int startIndex;
        int endIndex;
        // waveLength was just set to the PvP level count plus one.
        CalculateNextLoadParameter(targetPreload, levelData.Length, out startIndex, out endIndex);
        for (int index = startIndex; index < endIndex; index++)
        {
            PvPLevelData info = levelData[index];
            HandleLoadLevel(info.ToLevelNamePath(), info.B);
        }
    }

    #endregion

    void Update()
    {        
        // Wave flow and PvP timing both pause in win, pause and multiplayer or PvP end states.
        if (GameManager.state == GameManager.State.Win || GameManager.state==GameManager.State.Pause || GameManager.state == GameManager.State.WinMulti || GameManager.state == GameManager.State.LoseMulti || GameManager.state == GameManager.State.Win4Pvp || GameManager.state == GameManager.State.Lose4PvP)
        {
            return;
        }

        //pvp data
        if (mPlayMode == GamePlayMode.PVP && PvPGameManager.playerData.life > 0)
        {
            // While the PvP player has lives, each whole second bumps timeInWave and publishes
            // playerData to the flow handler.
            second += Time.deltaTime;
            if(second >= 1)
            {
                second = 0;
                timeInWave++;
                PvPGameManager.playerData.waveTime = timeInWave;
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            }
        }

        //check preload done
        if (!enableStartingFirstWave || !preloadCompleted)
            return;

        // An assigned wave not yet started is started once and then ignored while it plays. A
        // destroyed UnityEngine.Object compares equal to null, so the other branches run once the
        // wave object is gone. If SpawnNextWave has moved waveIndex onto lastLoadedIndex, the next
        // batch is requested; that preload clears preloadCompleted at once, so it fires once per
        // batch, and only PvP passes OnLoadDone, other batches relying on IDelayShowWave. Modes
        // loading everything up front keep lastLoadedIndex at 0 and never take this branch.
        if (assignedWaveObj != null)
        {
            if (nextWaveSpawed == false)
                StartSpawnNextWave();
        }
        else if (lastLoadedIndex != 0 && waveIndex == lastLoadedIndex && preloadCompleted && lastLoadedIndex < waveLength)
        {
            //This is preload for next wave
            if (mPlayMode == GamePlayMode.Endless)
                PreloadEndlessLevel(mPlayMode, false, null);
            else if (mPlayMode == GamePlayMode.PVP)
                StartCoroutine(PreloadLevel(mPlayMode, 0, OnLoadDone));
            else
                StartCoroutine(PreloadLevel(mPlayMode, 0));
        }
        else
        {
            SpawnNextWave();
        }
    }

    private void SpawnNextWave()
    {
        // nextWaveSpawed lets this run once per finished wave; later calls during the one-second
        // show delay do nothing.
        if (nextWaveSpawed)
        {
            waveIndex++;
            nextWaveSpawed = false;
            // Example: with 10 waves, finishing index 9 makes waveIndex 10 and ends the level.
            if (waveIndex == waveLength)
            {
                //you win
                if (mPlayMode == GamePlayMode.PVP)
                {
                    TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.WinOnReachTargetFirst);
                }
                else
                {
                    GameManager.state = GameManager.State.WaitWin;
                }
            }
            else
            {
                StartCoroutine(IDelayShowWave(1f));
            }
        }
    }

    /// <summary>
    /// The wave is marked started before the two-second delay, so Update doesn't start it again
    /// while waiting.
    /// </summary>
    private void StartSpawnNextWave()
    {
        WaveDisplay.Instance.ShowWave(endless, waveIndex, waveLength);

        nextWaveSpawed = true;

        StartCoroutine(IDelaySpawnNextWave(2f));
    }

    private IEnumerator IDelaySpawnNextWave(float delay)
    {
        yield return new WaitForSeconds(delay);

        assignedWaveObj.SetActive(true);
        // HandleLoadLevel adds one spawnEnemys entry per wave, so this index selects the wave's
        // spawner, or null.
        var spawner = spawnEnemys[waveIndex];
        if (spawner != null)
        {
            // Enemy Spawner
            spawner.gameObject.SetActive(true);
            spawner.StartSpawn();
        }
        else
        {
            // Spawner-less waves had their children deactivated at load; only direct children are
            // switched back on here.
            Transform root = assignedWaveObj.transform;
            root.gameObject.SetActive(true);
            for (int i = 0; i < root.childCount; i++)
            {
                root.GetChild(i).gameObject.SetActive(true);
            }
        }
        yield return null;
    }

    private IEnumerator IDelayShowWave(float delay)
    {
        yield return new WaitForSeconds(delay);
        // endless is true for Endless, Tournament and PvP, so those go through ShowEndlessWave.
        if (endless)
        {
            ShowEndlessWave();
        }
        else if (mPlayMode == GamePlayMode.Event)
        {
            ShowEventWave();
        }
        else
        {
            ShowAllCampainWave();
        }
    }

    private void ShowAllCampainWave()
    {
        // Also sets coutWave from waveIndex before it is compared below.
        CheckChangeBackgroundMusic();
        if (GameContext.Instance.isTutorial)
        {
            ShowTutorialWave();
        }
        else
        {
            // On the last wave of every fourth level the boss view shows level / 4 and difficulty
            // + 1, so level 8 shows boss 2.
            if (coutWave == waveLength && level % 4 == 0)
            {
                NameBossView.Instance.Show(level / 4, GameManager.difficultLevelCampaign + 1);
            }
            assignedWaveObj = levelWaveObjs[waveIndex];
            enableStartingFirstWave = true;
            // Counts every campaign wave shown, not only completed levels.
            AchivermentManager.timesPassWaveCampaign++;
            AchivermentManager.Instance.UpdateData();
        }
    }

    private void ShowTutorialWave()
    {
        // coutWave was set by the caller's CheckChangeBackgroundMusic.
        if (coutWave == waveLength)
        {
            NameBossView.Instance.Show(level / 4, GameManager.difficultLevelCampaign+1);
        }
        // Past the loaded waves the previous assignment is kept.
        if (waveIndex < levelWaveObjs.Count)
        {
            assignedWaveObj = levelWaveObjs[waveIndex];
        }
        enableStartingFirstWave = true;
    }

    private void ShowEventWave()
    {
        CheckChangeBackgroundMusic();
        if (coutWave == waveLength)
        {
            if (int.Parse(levelEvent[waveIndex]) <= 72 || int.Parse(levelEvent[waveIndex]) >= 40)
            {
                NameBossView.Instance.Show(int.Parse(levelEvent[waveIndex]) / 4, 2);
            }
            else
            {
                NameBossView.Instance.Show(int.Parse(levelEvent[waveIndex]) / 4, 3);
            }
        }
        assignedWaveObj = levelWaveObjs[waveIndex];
        enableStartingFirstWave = true;
    }

    public void ShowEndlessWave()
    {
        switch (mPlayMode)
        {
            case GamePlayMode.Endless:
                ShowEndlessModeWave();
                break;
            case GamePlayMode.Tournament:
                ShowTournamentWave();
                break;
            case GamePlayMode.PVP:
                {
                    // Until the PvP preload finishes this polls every 0.1 seconds through
                    // IDelayShowWave; other modes outside the cases show nothing.
                    if (preloadCompleted)
                        ShowPvPWave();
                    else
                    {
                        // if preload not done; call delay gọi lại
                        StartCoroutine(IDelayShowWave(0.1f));
                    }
                    break;
                }
        }
    }

    private void ShowEndlessModeWave()
    {
        int maxWaveLoad = EndlessLevelGenerator.GetSaveMileStone - 1;
        //check next milestone
        if (Singleton<EndlessLevelGenerator>.Instance.IsReachMileStone(maxWaveLoad))
        {
            // Milestone reached: the saved flag and wave counters are reset, generation re-enabled
            // and the stage-win screen shown; no wave is assigned, so wave flow stops here.
            PlayerPrefs.SetInt("SaveGameNew", 0);
            EndlessLevelGenerator.SaveMileStone();
            EndlessLevelGenerator.ResetHighestWave();
            EndlessLevelGenerator.ResetWaveIndex();
            Singleton<EndlessLevelGenerator>.Instance.EnableGenerateLevel();
            GameManager.Instance.ShowEndLessStageWin();
        }
        else
        {
            EndlessWave wave = Singleton<EndlessLevelGenerator>.Instance.GetNextWave(waveIndex);
            // Boss waves record their level in idBossEndless and show boss number level / 4.
            if (wave.IsBossWave)
            {
                idBossEndless = wave.level;
                NameBossView.Instance.Show(wave.level / 4, 1);
            }
            assignedWaveObj = levelWaveObjs[waveIndex];
            enableStartingFirstWave = true;
            coutWave = waveIndex + 1;
        }
    }

    private void ShowTournamentWave()
    {
        assignedWaveObj = levelWaveObjs[waveIndex];
        enableStartingFirstWave = true;
        coutWave = waveIndex + 1;
    }


    TourLevelInfo mTourLevelInfo;

    private void ShowPvPWave()
    {
        // Nothing is shown once the PvP player has no lives left.
        if (mPlayMode == GamePlayMode.PVP && PvPGameManager.playerData.life <= 0)
        {
            return;
        }

        // When the generator reports its levels ended, a win is reported instead of a wave;
        // otherwise the wave timer restarts and the one-based wave number is published.
        if (!TSingleton<PvPLevelGenerator>.Instance.IsLevelEnded())
        {
            var nextWave = TSingleton<PvPLevelGenerator>.Instance.GetNextWave(waveIndex);
            BPDebug.LogMessage("" + nextWave.ToLevelNamePath());
            if (nextWave.B)
            {
                NameBossView.Instance.Show(nextWave.L / 4, nextWave.W);
            }

            assignedWaveObj = levelWaveObjs[waveIndex];

            enableStartingFirstWave = true;
            timeInWave = 0;
            coutWave = waveIndex + 1;

            PvPGameManager.playerData.wave = coutWave;
            PvPGameManager.playerData.waveTime = timeInWave;

            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
        }
        else
        {
            ///you win
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.WinOnReachTargetFirst);
        }
    }

    private void HandleLoadLevel(string levelPaths, bool isBossLevel)
    {
        // A path with no resource leaves originWave null and this throws before anything is
        // appended, so the lists stay aligned.
        GameObject originWave = (GameObject)Resources.Load(levelPaths);
        GameObject wave = GameObject.Instantiate(originWave, Vector3.zero, originWave.transform.rotation);
        wave.SetActive(true);
        levelWaveObjs.Add(wave);
        var enemySpawner = wave.GetComponent<SpawnEnemy>();
        var rockSpawner = wave.GetComponent<SpawnRock>();
        // Waves driven by their children rather than a spawner are parked inactive until
        // IDelaySpawnNextWave reactivates them.
        if (enemySpawner == null && rockSpawner == null)
        {
            spawnEnemys.Add(null); //enemy ko co spawn
            if (isBossLevel == false)
            {
                Transform root = wave.transform;
                for (int i = 0; i < root.childCount; i++)
                {
                    root.GetChild(i).gameObject.SetActive(false);
                }
            }
            else // BOSS
            {
                // Activating then deactivating each object makes Unity run its Awake and OnEnable
                // during loading while leaving it hidden; the Enemy loop below does the same.
                if (levelPaths.Contains("Level124-10") || levelPaths.Contains("LevelBoss124-1") || levelPaths.Contains("LevelBoss124-2") || levelPaths.Contains("LevelBoss124-3"))
                {
                    Transform root = wave.transform;
                    for (int i = 0; i < root.childCount; i++)
                    {
                        root.GetChild(i).gameObject.SetActive(true);
                        root.GetChild(i).gameObject.SetActive(false);
                    }
                }
                else
                {


                    // GetComponentsInChildren returns an empty array, not null, when none exist;
                    // only the first controller's parent is hidden.
                    MGBossController[] mgBossControllers = wave.GetComponentsInChildren<MGBossController>();
                    if (mgBossControllers != null && mgBossControllers.Length >= 1)
                    {
                        mgBossControllers[0].transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        Enemy[] enemysBoss = wave.GetComponentsInChildren<Enemy>();
                        if (enemysBoss.Length > 0)
                        {
                            for (int i = 0; i < enemysBoss.Length; i++)
                            {
                                GameObject g = enemysBoss[i].gameObject;
                                g.SetActive(true);
                                g.SetActive(false);
                            }
                        }
                    }
                }
            }

            // Spawner waves skip this and stay active after loading.
            wave.SetActive(false);
        }
        else if (enemySpawner != null)
        {
            // A wave carrying both spawners uses SpawnEnemy.
            spawnEnemys.Add(enemySpawner);
        }
        else
        {
            rockSpawner.enabled = true;
            spawnEnemys.Add(rockSpawner);
        }
    }

    public int GetWave()
    {
        // One-based number of the current wave.
        return coutWave;
    }

    public int GetNumOfWave()
    {
        return waveNum;
    }

    public TourLevelInfo TourLevelInfo
    {
        get { return mTourLevelInfo; }
    }

    /// <summary>
    /// Also sets the flag OnLoadDone needs before it shows the first PvP wave. Endless preloads its
    /// first batch only once, and OnLoadDone then shows the wave; other modes show a wave directly.
    /// </summary>
    public void StartEndless() {
        startPVPGameCalled = true;
        if (mPlayMode == GamePlayMode.Endless)
        {
            if (endlessModePreloaded == false)
            {
                endlessModePreloaded = true;
                PreloadEndlessLevel(mPlayMode, false, OnLoadDone);
            }
        }
        else
            ShowEndlessWave();
        
    }

    /// <summary>
    /// Like StartEndless but resumes endless play from the saved wave index; it does not set
    /// startPVPGameCalled.
    /// </summary>
    public void StartLastEndless()
    {
        if (mPlayMode == GamePlayMode.Endless)
        {
            if (endlessModePreloaded == false)
            {
                endlessModePreloaded = true;
                PreloadEndlessLevel(mPlayMode, true, OnLoadDone);
            }
        }
        else
            ShowEndlessWave();
    }


    #region move from gameManager
    void CheckChangeBackgroundMusic()
    {
        coutWave = waveIndex + 1;
        // Restarts background music at the start of every ten waves after the first: waves 11, 21,
        // 31 and so on.
        if (coutWave != 1 && coutWave % 10 == 1)
        {
             UIGameplay.instance.PlayMusicBackground();
        }
    }
    /// <summary>
    /// Wave being shown or played; Update checks it against null to know when the wave is over.
    /// </summary>
    private GameObject assignedWaveObj = null;
    GameObject wave;
    private GamePlayMode mPlayMode = GamePlayMode.Campaign;
    #endregion

}
