/*
 * A debug overlay that persists across scene loads and swaps between menu and in-game controls as
 * scenes load. It exposes cheat actions bound to UI events. After a game scene loads,
 * SetGameSetting restores hit box, bullet level and gun type from PlayerPrefs; later slider edits
 * write back through the OnSet handlers. The time-scale slider maps its lower half to 0–1x and its
 * upper half to 1x–maxTimeScale, and UpdateSliderTimeScale and OnSetTimeScale are inverse
 * mappings. The chosen boss dropdown index is kept in PlayerPrefs and used by LoadBossLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MGDebugHotkey : MonoBehaviour
{
    /// <summary>
    /// Dropdown labels; the selected label is parsed with int.Parse into lvBossToLoad, so every
    /// entry must stay numeric.
    /// </summary>
    string[] bossIds = new string[] { "20181001", "20181002", "20181003", "20181004", "20181005", "20181006", "20181101", "20181102", "20181103", "20181007", "20181008" };

    public Text txtError;
    public CanvasGroup cgSub;

    public MGBossEdit_BossInfo bossInfo;
    public GameObject prefabBossInfo;

    public KeyCode pauseKey = KeyCode.F1;
    public KeyCode dropBombKey = KeyCode.F4;

    public Text txtTimeScale;
    public Slider sliderTimeScale;
    public Text txtDeaths;

    public Dropdown ddBoss;
    public Dropdown ddBossDif;

    public GameObject fps;
    /// <summary>
    /// Non-editor screens taller than this are scaled down to this height, keeping the aspect
    /// ratio.
    /// </summary>
    int maxHeight = 1280;

    public int editorFrameRate = 1000;
    public float maxTimeScale = 10f;

    public Text txtGunType;
    public Slider sliderGunType;

    public Text txtBulletLevel;
    public Slider sliderBulletLevel;

    public Toggle toggleHitBox;

    public GameObject menuContainer;
    public GameObject gameContainer;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened overlay is the one referenced.
    /// </summary>
    public static MGDebugHotkey instance;

    public CanvasGroup cg;
    bool isGameSettingSet;
    bool isGameScene;

    public int lvBossToLoad;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        instance = this;
    }

    public void EditBoss()
    {
        if (MGBossController.instance != null)
        {
            // The first call loads the prefab (from Resources if unassigned) and creates the
            // panel; later calls toggle the panel's visibility.
            if (bossInfo == null)
            {
                if (prefabBossInfo == null)
                {
                    prefabBossInfo = Resources.Load<GameObject>("MG/MGBossInfo");
                }

                bossInfo = Instantiate(prefabBossInfo).GetComponent<MGBossEdit_BossInfo>();
                bossInfo.boss = MGBossController.instance;

                // One below this canvas, so the debug overlay draws above the boss panel.
                bossInfo.GetComponent<Canvas>().sortingOrder = GetComponent<Canvas>().sortingOrder - 1;
            }
            else if (bossInfo != null)
            {
                bossInfo.gameObject.SetActive(!bossInfo.gameObject.activeSelf);
            }
        }
    }

    IEnumerator DelaySetSettings()
    {
        // Waits 0.1 s, then turns vSync off, since targetFrameRate only takes effect when
        // vSyncCount is 0.
        yield return new WaitForSeconds(0.1f);
        // Set frame rate
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = editorFrameRate;
    }

    // Use this for initialization
    void Start()
    {
        if (isEditor)
        {
            StartCoroutine(DelaySetSettings());
        }
        else
        {
            // E.g. 1440x2560 gives aspect 0.5625, so the screen is set to 720x1280 fullscreen.
            float aspect = Screen.currentResolution.width / (float)Screen.currentResolution.height;
            if (Screen.currentResolution.height > maxHeight)
            {
                Screen.SetResolution(Mathf.RoundToInt(aspect * maxHeight), maxHeight, true);
            }
        }

        // Subscribed once; because the object persists, the handler runs for every later scene
        // load.
        SceneManager.sceneLoaded += OnSceneLoaded;

        ddBoss.ClearOptions();
        ddBoss.AddOptions(new List<string>(bossIds));

        if (PlayerPrefs.HasKey("lvBossToLoad"))
        {
            // The stored value is the dropdown index; the boss id is read again from that option's
            // text.
            ddBoss.value = PlayerPrefs.GetInt("lvBossToLoad");
            lvBossToLoad = int.Parse(ddBoss.options[ddBoss.value].text);
        }
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("Action Pause" + pause);
    }

    public void SetGameSetting()
    {
        // Runs once per game scene. OnSceneLoaded clears isGameSettingSet, and Update calls this
        // every frame.
        if (!isGameScene || isGameSettingSet)
        {
            return;
        }
        isGameSettingSet = true;

        toggleHitBox.isOn = PlayerPrefs.GetInt("enableHitBox") > 0;
        PlayerController.Instance.GetComponent<Player>().canDie = toggleHitBox.isOn;

        sliderBulletLevel.value = PlayerPrefs.GetInt("cheatLevelBullet");
        PlayerController.Instance.levelBull = Mathf.FloorToInt(sliderBulletLevel.value);
        txtBulletLevel.text = PlayerController.Instance.levelBull.ToString();

        // The stored gun type is zero-based while the slider is one-based.
        sliderGunType.value = PlayerPrefs.GetInt("cheatGunType") + 1;

        UpdateSliderTimeScale();
    }

    void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name != "Buffer")
        {
            fps.SetActive(true);
        }

        // These scenes count as game scenes: the in-game controls show and the settings are
        // restored again.
        if (arg0.name.In(
            "Level", "EndLess", "MultiPlayerGame", "GameTournament", "BossWorldPlay", "4PlayerGame",
            "LevelEvent", "BossCampaign"))
        {
            menuContainer.SetActive(false);
            gameContainer.SetActive(true);

            isGameScene = true;

            isGameSettingSet = false;

            txtDeaths.text = string.Empty;
        }
        else
        {
            // Exception here for same object container with different menu
            if (arg0.name.In("Home"))
            {
                // Only Home shows the menu container again; other non-game scenes leave it as it
                // was.
                menuContainer.SetActive(true);
            }

            gameContainer.SetActive(false);

            isGameScene = false;
        }
    }

    public static bool isEditor
    {
        get
        {
            return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
        }
    }

    void Update()
    {
        SetGameSetting();

        if (PlayerController.Instance != null)
        {
            txtGunType.text = (PlayerController.Instance.typeBull + 1).ToString();

            UpdateSliderTimeScale();
        }
    }

    public void UpdateSliderTimeScale()
    {
        if (Time.timeScale <= 1f)
        {
            // Inverse of the lower half of OnSetTimeScale; e.g. maxValue 10 with timeScale 0.5
            // puts the slider at 2.5.
            sliderTimeScale.Set(Time.timeScale * (sliderTimeScale.maxValue / 2f), false);
        }
        else
        {
            // Maps 1x..maxTimeScale onto the upper half; e.g. maxValue 10, maxTimeScale 10 and
            // timeScale 5.5 give 5 + 5*4.5/9 = 7.5.
            sliderTimeScale.Set((0.5f * sliderTimeScale.maxValue) + (0.5f * sliderTimeScale.maxValue) * (Time.timeScale - 1f) / (maxTimeScale - 1f), false);
        }

        txtTimeScale.text = Mathf.CeilToInt(Time.timeScale * 100f).ToString() + "%";
    }

    public void OnEditDD(int index)
    {
        // Uses the dropdown's current value and ignores the index argument.
        lvBossToLoad = int.Parse(ddBoss.options[ddBoss.value].text);
        PlayerPrefs.SetInt("lvBossToLoad", ddBoss.value);
    }

    public void SetPause()
    {
        // Debug.Break pauses play mode in the editor and has no effect in builds.
        Debug.Break();
    }

    public void KillBoss()
    {
        // Cheat actions run only while GameManager.state is Playing.
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        var bossController = FindObjectOfType<MGBossController>();
        if (bossController != null)
        {
            bossController.KillCurrentPhase();
        }
    }

    public void SetHitbox(bool isOn)
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.GetComponent<Player>().canDie = isOn;
        }
        PlayerPrefs.SetInt("enableHitBox", isOn ? 1 : 0);
    }

    public void DropBomb()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        Debug.Log("Bomb");
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        UIGameplay.instance.mCamera.ShakeCamera();

        var enemies = FindObjectsOfType<Enemy>();
        var stones = FindObjectsOfType<Stone>();
        for (int i = 0; i < enemies.Length; i++)
        {
            // Boss enemies are skipped here; KillBoss below ends the current boss phase instead.
            if (!enemies[i].boss)
                enemies[i].TakeDame(999999);
        }
        for (int i = 0; i < stones.Length; i++)
        {
            stones[i].TakeDame(999999);
        }

        KillBoss();
    }

    public void Shield()
    {
        // ItemManager.isInvi blocks a second shield until the coroutine clears it 10 seconds
        // later.
        if (GameManager.state != GameManager.State.Playing || ItemManager.isInvi)
        {
            return;
        }

        Debug.Log("Shield");
        Singleton<ItemInGamePlay>.Instance.objShied.SetActive(true);
        ItemManager.isInvi = true;
        StartCoroutine(StartInvi());
    }

    IEnumerator StartInvi()
    {
        float invisibleTime = 10f;

        yield return new WaitForSeconds(invisibleTime);

        ItemManager.isInvi = false;
        Singleton<ItemInGamePlay>.Instance.objShied.SetActive(false);
    }

    public void ShowDebug(bool isOn)
    {
        cg.alpha = isOn ? 0.7f : 0f;
        // Alpha 0 hides the panel, and turning off blocksRaycasts on cgSub lets clicks pass
        // through while hidden.
        cgSub.blocksRaycasts = isOn;
    }

    public void LoadBossLevel()
    {
        GameManager.levelScene = lvBossToLoad;
        // The dropdown index is zero-based, so difficulty is stored starting at 1.
        GameManager.difficultLevelBoss = ddBossDif.value + 1;

        // Uses the WaitScene loader with the LoadingBoss scene when it has loading content;
        // otherwise loads BossCampaign directly.
        if (Singleton<WaitScene>.Instance != null && Singleton<WaitScene>.Instance.contentLoading != null)
        {
            Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
        }
        else
        {
            SceneManager.LoadScene("BossCampaign");
        }
    }

    public void OnSetBulletLevel(float val)
    {
        int parsedVal = Mathf.FloorToInt(val);
        PlayerPrefs.SetInt("cheatLevelBullet", parsedVal);

        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.levelBull = parsedVal;
        }
        txtBulletLevel.text = PlayerController.Instance.levelBull.ToString();
    }

    public void OnSetGunType(float val)
    {
        // Slider value 1 maps to gun type 0; e.g. 3.7 floors to 2.
        int parseVal = Mathf.FloorToInt(val - 1f);
        PlayerPrefs.SetInt("cheatGunType", parseVal);

        if (PlayerController.Instance != null)
        {
            SetPlayerBonus(parseVal);
        }
    }

    public void OnSetTimeScale(float val)
    {
        // Calc ratio
        float ratio = val / sliderTimeScale.maxValue;
        // The lower half maps linearly to 0–1x; e.g. maxValue 10 and val 2.5 give ratio 0.25 and
        // timeScale 0.5. The upper half spans 1x to maxTimeScale.
        if (ratio <= 0.5f)
        {
            Time.timeScale = ratio * 2f;
        }
        else
        {
            Time.timeScale = 1f + (ratio - 0.5f) * 2f * (maxTimeScale - 1f);
        }
        // Rounds the percentage up; e.g. 0.333 shows "34%".
        txtTimeScale.text = Mathf.CeilToInt(Time.timeScale * 100f).ToString() + "%";
    }

    public void SetPlayerBonus(int type)
    {
        if (PlayerController.Instance == null)
        {
            return;
        }

        int percent = 10;
        // The same type as the current one, or type 10, raises the bullet level by one; any other
        // type except 11 switches ship.
        if (PlayerController.Instance.typeBull == type || type == percent)
        {
            PlayerController.Instance.LevelBullUp(1);
        }
        else if (type != 11)
        {
            PlayerController.Instance.UpdateLevelBull(type);
            Player.Instance.ChangePlayer(type);
            // In multiplayer modes the new ship and its skill are sent to the others as a
            // GameDataChange event.
            if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
            {
                PvPGameManager.playerData.ownedShip = PlayerController.Instance.typeBull + 1;
                PvPGameManager.playerData.shipSkill = RoomManager.GetSkillSpaceShip(PlayerController.Instance.typeBull);
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            }
        }

        if (type == 11)
        {
            Player.Instance.SuperPower();
        }

        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }

        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);

        Player.Instance.SpawEffectTakeBonus();

        // A stored cheat bullet level overrides the level change made above.
        if (PlayerPrefs.HasKey("cheatLevelBullet"))
        {
            PlayerController.Instance.levelBull = PlayerPrefs.GetInt("cheatLevelBullet");
        }
    }
}
