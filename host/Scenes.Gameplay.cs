// The gameplay scenes: the level map "ChoseLevel" (campaign, endless and boss tabs, special missions), the loading
// screens "Loading", "LoadingEndLess" and "LoadingBoss" (LoadingController and its flag), the play scenes "Level",
// "EndLess" and "BossCampaign" (GameManager, the HUD, the player's ship, the pool of bullets, enemies and effects),
// the popups the level map opens, and the level prefabs the play scenes load: "Level{n}" and "LevelSpecial{n}"
// (a LevelManager with the level's wave count), "Level{n}-{i}", "LevelSpecial{n}-{i}" and "LevelTutorial-{i}" (a
// wave: SpawnEnemy reading DataEnemy/{nameData}, or SpawnRock for stones), the boss waves
// "DataBossCampaign/LevelBoss{n}-{d}" and "Level{n}-{last}" of every fourth level (a boss; from level 8 a modular
// MG boss), and "LevelTutorial" (the tutorial's LevelManager).
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps the gameplay scene names to their builders. "Level", "EndLess" and "BossCampaign" share
    /// GpPlay, which reads the name passed in to set its mode flags.
    /// </summary>
    static readonly Dictionary<string, Func<List<GameObject>>> gameplay = new Dictionary<string, Func<List<GameObject>>>
    {
        ["ChoseLevel"] = ChoseLevel,
        ["Loading"] = () => GpLoading(l => { }),
        ["LoadingEndLess"] = () => GpLoading(l => l.endless = true),
        ["LoadingBoss"] = () => GpLoading(l => l.boss = true),
        ["Level"] = () => GpPlay("Level"),
        ["EndLess"] = () => GpPlay("EndLess"),
        ["BossCampaign"] = () => GpPlay("BossCampaign"),
        ["DebugSetup"] = DebugSetup,
    };

    // Waves of a campaign level; the last wave of every fourth level is its boss.
    public const int GpWaves = 10;
    /// <summary>
    /// The tutorial's wave count. The registration loop below makes plain wave prefabs only for
    /// waves below it.
    /// </summary>
    public const int GpTutorialWaves = 3;

    /// <summary>
    /// Registers the gameplay prefabs during the static initialization of Scenes, in the same way
    /// as eventsPvPPrefabs.
    /// </summary>
    static readonly bool gameplayPrefabs = GpRegisterPrefabs();

    // ---- scene pieces

    static Button GpButton(GameObject parent, string name) => Obj(parent, name, typeof(Image)).AddComponent<Button>();

    /// <summary>
    /// The Text is made on a child named name of parent.
    /// </summary>
    static Text GpText(GameObject parent, string name) => Node<Text>(parent, name);

    static GameObject GpHidden(GameObject parent, string name)
    {
        // Makes a child and switches it off, so it starts hidden in the scene.
        GameObject go = Obj(parent, name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds count children named name0 to name{count-1}, each carrying a T, and returns them in
    /// that order.
    /// </summary>
    static List<T> GpRows<T>(GameObject parent, string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => Node<T>(parent, name + i)).ToList();

    // A prefab held by a scene's field (not loaded from Resources): made outside the scene, its fields filled.
    static GameObject GpAsset(Func<GameObject> make) => EngineLoop.Asset(() =>
    {
        // Builds the object, then fills its inspector fields by passing it as a one-element array,
        // before it is handed back as an asset.
        GameObject go = make();
        EngineLoop.FillInspectorFields(new[] { go });
        return go;
    });

    static void GpPrefab(string path, Func<GameObject> make)
    {
        // Keeps the first factory registered under a path and ignores any later one. The direct
        // assignments in the level loops below replace entries instead.
        if (!Resources.Prefabs.ContainsKey(path)) Resources.Prefabs[path] = make;
    }


    static List<GameObject> GpLoading(Action<LoadingController> set)
    {
        // Managers come first, then a "Loading" root with a "Bar" child that carries an Image and
        // the LoadingController. set configures that controller; for example, "LoadingEndLess"
        // sets endless.
        var roots = new List<GameObject>();
        Managers(roots);
        roots.Add(Root("Loading", Child<LoadingController>("Bar", set, typeof(Image))));
        return roots;
    }

    // ---- the level map

    static List<GameObject> ChoseLevel()
    {
        // The camera is the first root, followed by the managers and the reward popup.
        var roots = new List<GameObject> { new GameObject("Main Camera", typeof(Camera)) };
        Managers(roots);
        GpRewardAll(roots);
        roots.Add(new GameObject("WeekyQuestManager", typeof(WeekyQuestManager)));

        GameObject canvas = new GameObject("Canvas");
        roots.Add(canvas);
        UIChooseLevel ui = canvas.AddComponent<UIChooseLevel>();
        ui.btnCampaign = GpButton(canvas, "BtnCampaign");
        ui.btnEndless = GpButton(canvas, "BtnEndless");
        ui.btnBoss = GpButton(canvas, "BtnBoss");
        ui.btnTournament = GpButton(canvas, "BtnTournament");
        ui.btnClaimQuest = GpButton(canvas, "BtnClaimQuest");
        ui.groupCampaign = Obj(canvas, "GroupCampaign");
        // Only the campaign group starts active; the endless and boss groups are hidden.
        ui.groupEndless = GpHidden(canvas, "GroupEndless");
        ui.groupBoss = GpHidden(canvas, "GroupBoss");
        ui.btnPlayEndless = GpButton(ui.groupEndless, "BtnPlayEndless");
        ui.scrollRect = Node<ScrollRect>(ui.groupCampaign, "Scroll");
        ui.level = Obj(ui.scrollRect.gameObject, "Level");
        ui.listSprQuest = Sprites("Quest", 12).ToList();
        // One boss name for every fourth level, using integer division. If MAX_LEVEL were 20, this
        // would give "Boss 1" to "Boss 5".
        ui.listNameBoss = Enumerable.Range(1, SyncDataUtil.MAX_LEVEL / 4).Select(i => "Boss " + i).ToArray();

        // A single Star asset is built once and shared by every LevelItem.
        GameObject star = GpAsset(() =>
        {
            GameObject s = new GameObject("Star");
            StarOfLevel stars = s.AddComponent<StarOfLevel>();
            stars.star1 = Obj(s, "Star1");
            stars.star2 = Obj(s, "Star2");
            stars.star3 = Obj(s, "Star3");
            return s;
        });
        ui.listLevel = new List<LevelItem>();
        for (int i = 1; i <= SyncDataUtil.MAX_LEVEL; i++)
        {
            GameObject item = Obj(ui.level, "Level" + i, typeof(Image));
            // Each level button sits 300 units above the one before it: level 1 at y 0, level 3 at
            // y 600.
            item.transform.localPosition = new Vector3(0f, 300f * (i - 1), 0f);
            LevelItem levelItem = item.AddComponent<LevelItem>();
            levelItem.level = i;
            levelItem.img = item.GetComponent<Image>();
            levelItem.btnLevel = item.AddComponent<Button>();
            levelItem.mesh = GpText(item, "Number");
            levelItem.star = star;
            // These sprites are just named objects: "LevelOpen" and "LevelLocked".
            levelItem.activeSprite = new Sprite { name = "LevelOpen" };
            levelItem.deActive = new Sprite { name = "LevelLocked" };
            ui.listLevel.Add(levelItem);
        }
        ui.listLevelSpecial = new List<GameObject>();
        for (int i = 1; i <= SyncDataUtil.MAX_LEVEL_SPECIAL; i++)
        {
            UILevelSpecialItem special = Node<UILevelSpecialItem>(ui.groupCampaign, "Special" + i);
            special.level = i;
            // Special mission i needs level 6 * i; for example, special 2 has levelRequire 12.
            special.levelRequire = 6 * i;
            special.btnLevel = GpButton(special.gameObject, "Btn");
            special.star = GpHidden(special.gameObject, "Star");
            special.star2 = GpHidden(special.gameObject, "Star2");
            // listLevelSpecial holds each item's "Lock" child, not the special item itself.
            ui.listLevelSpecial.Add(Obj(special.gameObject, "Lock"));
        }

        GameObject boss = ui.groupBoss;
        // The boss-choice components are added to GroupBoss, which is hidden, so the whole boss
        // tab starts hidden with it.
        UIChooseBoss chooseBoss = boss.AddComponent<UIChooseBoss>();
        OnlyBossTypeManager bossType = Node<OnlyBossTypeManager>(boss, "OnlyBossType");
        chooseBoss.onlyBoss = bossType;
        chooseBoss.btnEasy = GpButton(boss, "BtnEasy");
        chooseBoss.btnMedium = GpButton(boss, "BtnMedium");
        chooseBoss.btnHard = GpButton(boss, "BtnHard");
        bossType.next = GpButton(boss, "BtnNext");
        bossType.back = GpButton(boss, "BtnBack");
        bossType.stars = Enumerable.Range(1, 3).Select(i => Obj(boss, "BossStar" + i)).ToArray();
        bossType.txtCurrentCrystal = Enumerable.Range(1, 3).Select(i => GpText(boss, "Crystal" + i)).ToArray();
        // One CheckBoss for each entry of maxValueCr. Boss i gets lvBoss 4 * i, so Boss1 gets 4
        // and Boss3 gets 12, in step with a boss on every fourth level.
        bossType.bossListView = Enumerable.Range(1, SyncDataUtil.maxValueCr.Length).Select(i =>
        {
            CheckBoss view = Node<CheckBoss>(boss, "Boss" + i);
            view.lvBoss = 4 * i;
            view.viewObj = view.gameObject.AddComponent<SpriteRenderer>();
            view.activeObj = Obj(view.gameObject, "Lock");
            return view;
        }).ToArray();
        UIRewardBoss reward = Node<UIRewardBoss>(boss, "RewardBoss");
        reward.objReward = reward.gameObject;
        reward.btnClaimReward = GpButton(reward.gameObject, "BtnClaim");
        // The claim button is wired in code here.
        reward.btnClaimReward.onClick.AddListener(reward.ClickClaimReward);
        bossType.uiRewardBoss = reward;
        return roots;
    }

    // ---- the level map's popups

    static bool GpRegisterPrefabs()
    {
        // The popups go through GpPrefab, so any factory already registered under these paths
        // stays in place.
        GpPrefab("Popups/UICustomItem", () =>
        {
            GameObject root = new GameObject("UICustomItem");
            root.SetActive(false);
            UICustomItem popup = root.AddComponent<UICustomItem>();
            popup.btnBullet = GpButton(root, "BtnBullet");
            popup.btnSuper = GpButton(root, "BtnSuper");
            popup.btnHealth = GpButton(root, "BtnHealth");
            popup.btnBomb = GpButton(root, "BtnBomb");
            popup.btnShield = GpButton(root, "BtnShield");
            popup.btnSpaceship = GpButton(root, "BtnSpaceship");
            popup.btnClose = GpButton(root, "BtnClose");
            popup.btnBack = GpButton(root, "BtnBack");
            popup.btnNext = GpButton(root, "BtnNext");
            popup.btnStart = GpButton(root, "BtnStart");
            popup.btnClaim = GpButton(root, "BtnClaim").gameObject;
            popup.btnClaim.SetActive(false);
            popup.listSprSpace = Sprites("Ship", 11).ToList();
            popup.listSprMode = Sprites("Mode", 3).ToList();
            popup.listIconQuest = Sprites("Quest", 12);
            popup.animatorItem = GpRows<Animator>(root, "Hint", 6);
            return root;
        });
        GpPrefab("Popups/UIChooseSpaceship", () =>
        {
            GameObject root = new GameObject("UIChooseSpaceship");
            root.SetActive(false);
            UIChooseSpaceship popup = root.AddComponent<UIChooseSpaceship>();
            // Enumerable.Range(2, 9) yields 2 through 10, giving nine ship buttons and nine
            // counts; ship 1 gets neither.
            popup.btnSpaceship = Enumerable.Range(2, 9).Select(i => GpButton(root, "Ship" + i)).ToArray();
            popup.txtCountSpaceship = Enumerable.Range(2, 9).Select(i => GpText(root, "Count" + i)).ToArray();
            popup.btnOk = GpButton(root, "BtnOk");
            return root;
        });
        GpPrefab("MG/MGBossInfo", () =>
        {
            GameObject root = new GameObject("MGBossInfo", typeof(Canvas));
            MGBossEdit_BossInfo info = root.AddComponent<MGBossEdit_BossInfo>();
            info.sliderHP = Node<Slider>(root, "SliderHP");
            info.sliderAnim = Node<Slider>(root, "SliderAnim");
            info.sliderBullet = Node<Slider>(root, "SliderBullet");
            // All three sliders run from the default minimum of 0 up to 2.
            foreach (Slider slider in new[] { info.sliderHP, info.sliderAnim, info.sliderBullet }) slider.maxValue = 2f;
            info.sliderHP.onValueChanged.AddListener(info.OnSliderHPChange);
            info.sliderAnim.onValueChanged.AddListener(info.OnSliderAnimChange);
            info.sliderBullet.onValueChanged.AddListener(info.OnSliderBulletChange);
            info.ifExport = Node<InputField>(root, "Export");
            // Resources.Load runs only when this factory builds the info panel, so it is enough
            // that MG/MGModuleInfo, registered just below, is in the table by then.
            info.prefabModInfo = Resources.Load<GameObject>("MG/MGModuleInfo");
            return root;
        });
        GpPrefab("MG/MGModuleInfo", () =>
        {
            GameObject root = new GameObject("MGModuleInfo");
            MGBossEdit_ModuleInfo info = root.AddComponent<MGBossEdit_ModuleInfo>();
            info.toggleLock = Node<Toggle>(root, "Lock");
            info.sliderHP = Node<Slider>(root, "SliderHP");
            info.toggleLock.onValueChanged.AddListener(info.OnToggleLock);
            info.sliderHP.onValueChanged.AddListener(info.OnSliderHPChange);
            return root;
        });
        GpPrefab("Popups/UILevelSpecial", () =>
        {
            GameObject root = new GameObject("UILevelSpecial");
            root.SetActive(false);
            UILevelSpecial popup = root.AddComponent<UILevelSpecial>();
            // Fills nine Button fields by name through reflection, each on a child named after its
            // field. If a name has no matching public field, GetField returns null and the
            // SetValue call throws.
            foreach (string button in new[] { "btnStart", "btnBullet", "btnSuper", "btnHealth", "btnBomb", "btnShield", "btnClose", "btnNextQuest", "btnBackQuest" })
                typeof(UILevelSpecial).GetField(button).SetValue(popup, GpButton(root, button));
            popup.disableShip = GpHidden(root, "DisableShip");
            popup.shipQuest = Obj(root, "ShipQuest");
            popup.skinQuest = GpHidden(root, "SkinQuest");
            // Ten ship sprites and fifteen skin sprites.
            popup.sprShip = Sprites("Ship", 10);
            popup.sprSkinShip = Sprites("Skin", 15);
            return root;
        });
        GpPrefab("Popups/UIPause", () =>
        {
            GameObject root = new GameObject("UIPause");
            root.SetActive(false);
            UIPause popup = root.AddComponent<UIPause>();
            popup.btnResume = GpButton(root, "BtnResume");
            popup.btnMenu = GpButton(root, "BtnMenu");
            popup.btnSound = GpButton(root, "BtnSound");
            popup.btnMusic = GpButton(root, "BtnMusic");
            popup.sprEnable = new Sprite { name = "On" };
            popup.sprDisable = new Sprite { name = "Off" };
            return root;
        });
        GpPrefab("Popups/UIDialogBuyItem", () =>
        {
            GameObject root = new GameObject("UIDialogBuyItem");
            root.SetActive(false);
            UIDialogBuyItem popup = root.AddComponent<UIDialogBuyItem>();
            popup.listSprItem = Sprites("Item", 16).ToList();
            return root;
        });

        // Level prefabs are assigned directly, so these entries replace any already under the same
        // paths.
        for (int n = 1; n <= SyncDataUtil.MAX_LEVEL; n++)
        {
            // A per-iteration copy, so each factory captures its own level and wave instead of the
            // shared for-loop counters.
            int level = n;
            Resources.Prefabs["Level" + level] = () => GpLevel("Level" + level, level, GpWaves);
            for (int i = 1; i <= GpWaves; i++)
            {
                int wave = i;
                // Worked through with GpWaves = 10. Level 8 wave 10 is a boss, and its difficulty
                // is read from difficultLevelCampaign when the prefab is built, not when it is
                // registered. Any wave of levels 1–2 is "Wave1". Level 5 wave 5 is the stones
                // "Rock1". Level 5 wave 7 is "Wave" + (1 + 7 % 3) = "Wave2". Level 5 wave 10 is
                // also "Wave2".
                Resources.Prefabs["Level" + level + "-" + wave] = () => level % 4 == 0 && wave == GpWaves
                    ? GpBossWave("Level" + level + "-" + wave, level, GameManager.difficultLevelCampaign + 1)
                    : GpWave("Level" + level + "-" + wave, level <= 2 ? "Wave1" : wave == 5 ? "Rock1" : "Wave" + (1 + wave % 3));
            }
            // Only every fourth level gets the three difficulty boss prefabs; for example, level 8
            // gets LevelBoss8-1 to LevelBoss8-3.
            if (level % 4 != 0) continue;
            for (int d = 1; d <= 3; d++)
            {
                int difficult = d;
                Resources.Prefabs["DataBossCampaign/LevelBoss" + level + "-" + difficult] = () => GpBossWave("LevelBoss" + level + "-" + difficult, level, difficult);
            }
        }
        // The tutorial level uses level number 0 and GpTutorialWaves waves.
        Resources.Prefabs["LevelTutorial"] = () => GpLevel("LevelTutorial", 0, GpTutorialWaves);
        // With GpTutorialWaves = 3, only LevelTutorial-1 and LevelTutorial-2 are registered, and
        // both build "Wave1".
        for (int i = 1; i < GpTutorialWaves; i++) Resources.Prefabs["LevelTutorial-" + i] = () => GpWave("LevelTutorial", "Wave1");
        // Built as level 4 at difficulty 1, which gives a plain boss with hp 10.
        Resources.Prefabs["DataBossCampaign/LevelBossTutorial"] = () => GpBossWave("LevelBossTutorial", 4, 1);
        for (int n = 1; n <= SyncDataUtil.MAX_LEVEL_SPECIAL; n++)
        {
            int level = n;
            // Each special level has three waves: waves 1 and 3 use "Wave2", and wave 2 uses the
            // stones "Rock1".
            Resources.Prefabs["LevelSpecial" + level] = () => GpLevel("LevelSpecial" + level, level, 3);
            for (int i = 1; i <= 3; i++)
            {
                // data is declared inside the loop, so each lambda captures its own string.
                string data = i == 2 ? "Rock1" : "Wave2";
                Resources.Prefabs["LevelSpecial" + level + "-" + i] = () => GpWave("LevelSpecial", data);
            }
        }
        return true;
    }

    // ---- the level prefabs

    // A level: its LevelManager loads its waves.
    static GameObject GpLevel(string name, int level, int waves)
    {
        // The LevelManager gets only its level number and wave count; the waves themselves are
        // separate prefabs.
        GameObject go = new GameObject(name);
        LevelManager manager = go.AddComponent<LevelManager>();
        manager.level = level;
        manager.waveLength = waves;
        return go;
    }

    // A wave of enemies (SpawnEnemy, the data DataEnemy/{data}) or of stones (SpawnRock, "Rock..." data).
    static GameObject GpWave(string name, string data)
    {
        GameObject go = new GameObject(name);
        // Any data starting with "Rock" selects SpawnRock, and everything else selects SpawnEnemy;
        // both receive the same nameData string.
        if (data.StartsWith("Rock")) go.AddComponent<SpawnRock>().nameData = data;
        else go.AddComponent<SpawnEnemy>().nameData = data;
        return go;
    }

    // A boss wave: the boss flies in to its place and patrols; its health grows with the boss and the difficulty.
    // Every eighth level's boss is a modular MG boss.
    static GameObject GpBossWave(string name, int level, int difficult)
    {
        // Levels divisible by 8, such as 8 and 16, build the modular boss. Levels such as 4 and 12
        // build the plain one.
        if (level % 8 == 0) return GpMGBossWave(name, level, difficult);
        GameObject go = new GameObject(name);
        GameObject start = Obj(go, "StartPoint");
        // The boss starts at y 8, above the StartPoint at y 3 that BossMove is given.
        start.transform.position = new Vector3(0f, 3f, 0f);
        GameObject boss = Obj(go, "Boss");
        boss.transform.position = new Vector3(0f, 8f, 0f);
        Obj(Obj(boss, "Body"), "Image", typeof(SpriteRenderer)).AddComponent<ImageChange>().listSprite = Sprites("Boss", 4);
        BoxCollider2D box = boss.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2f, 1.5f);
        boss.AddComponent<UbhSpaceship>();
        Enemy enemy = boss.AddComponent<Enemy>();
        enemy.boss = true;
        // Integer division: level 12 at difficulty 3 gives 10 * 3 * 3 = 90, and level 4 at
        // difficulty 1 gives 10. Any level below 4 gives 0.
        enemy.hp = 10 * (level / 4) * difficult;
        enemy.pointForDie = 500;
        enemy.timeDelayAnim = -1f;
        enemy.white = Color.white;
        // The wave root is parentDes, and the hp bar's Fill sits under the wave root rather than
        // under the boss.
        enemy.parentDes = go;
        enemy.hpBoss = Obj(Obj(go, "HpBar"), "Fill");
        BossMove move = boss.AddComponent<BossMove>();
        move.startPoint = start.transform;
        move.speed = 1.5f;
        move.coutMove = 1.5f;
        boss.AddComponent<BossCampain>();
        return go;
    }

    // ---- the play scenes

    // The prefabs of the gameplay scene's pool, by the names PoolUtils spawns.
    static readonly string[] gpEffects =
    {
        "Explosion", "ExplosionSpecial", "ExStone", "EffBossHit", "EffHitBull7", "EffHitBull8", "EffHitBull8Skin1",
        "EffHitBull10", "EffHitShield", "EffDie", "FxEnemyTele", "FxNotiTele", "FxEnemyBombDestroy", "fireball",
    };

    static List<GameObject> GpPlay(string scene)
    {
        // The camera carries CameraFollow in the play scenes. The managers, reward popup, pool and
        // HackChecker are added after it.
        var roots = new List<GameObject> { new GameObject("Main Camera", typeof(Camera), typeof(CameraFollow)) };
        Managers(roots);
        GpRewardAll(roots);
        roots.Add(GpPool());
        roots.Add(new GameObject("HackChecker", typeof(HackChecker)));

        // The floor is a 40-wide trigger strip at y -8.5, tagged "flore".
        GameObject floor = new GameObject("Floor") { tag = "flore" };
        floor.transform.position = new Vector3(0f, -8.5f, 0f);
        BoxCollider2D floorBox = floor.AddComponent<BoxCollider2D>();
        floorBox.isTrigger = true;
        floorBox.size = new Vector2(40f, 1f);
        roots.Add(floor);

        GameObject manager = new GameObject("GameManager");
        roots.Add(manager);
        GameManager game = manager.AddComponent<GameManager>();
        // Each flag is true only for its own scene name. Any other name, such as
        // "MultiPlayerGame", leaves all three false for the caller to set.
        game.isCampaign = scene == "Level";
        game.endless = scene == "EndLess";
        game.bossCampaign = scene == "BossCampaign";
        game.groupLife = Node<GroupLife>(manager, "GroupLife");
        // Three life markers, Life1 to Life3, under GroupLife.
        game.groupLife.lifes = Enumerable.Range(1, 3).Select(i => Obj(game.groupLife.gameObject, "Life" + i)).ToArray();
        game.timeController = Node<TimeController>(manager, "Time");
        game.timeController.txtTime = GpText(game.timeController.gameObject, "TxtTime");
        game.fxSpecialMode = GpHidden(manager, "FxSpecialMode");
        game.fxSpecialSkin = GpHidden(manager, "FxSpecialSkin");

        GameObject canvas = new GameObject("CanvasGameplay");
        roots.Add(canvas);
        UIGameplay ui = canvas.AddComponent<UIGameplay>();
        game.uiGameplayController = ui;
        // The UI's endless is copied from the game at this point. A caller that changes
        // game.endless later has to copy it again, as EpPlay and EpPvPPlay do.
        ui.endless = game.endless;
        ui.bossLevel = game.bossCampaign;
        ui.btnPause = GpButton(canvas, "BtnPause");
        ui.uiObj = Obj(canvas, "UiObj");
        ui.bgDark = GpHidden(canvas, "BgDark");
        ui.fxWin = GpHidden(canvas, "FxWin");
        ui.fxLose = GpHidden(canvas, "FxLose");
        ui.scoreController = Node<Score>(ui.uiObj, "Score");
        ui.scoreController.mesh = GpText(ui.scoreController.gameObject, "Points");
        LevelChontroller levelLabel = Node<LevelChontroller>(ui.uiObj, "LevelLabel");
        levelLabel.endless = game.endless;
        levelLabel.txtLevel = GpText(levelLabel.gameObject, "Title");
        levelLabel.mesh = GpText(levelLabel.gameObject, "Number");
        PowerController power = Node<PowerController>(ui.uiObj, "Power");
        power.txtPower = GpText(power.gameObject, "TxtPower");
        WaveDisplay waves = Node<WaveDisplay>(canvas, "WaveDisplay");
        waves.objLoading = GpHidden(waves.gameObject, "Loading");
        waves.objWave = GpHidden(waves.gameObject, "Wave");
        waves.txtWave = GpText(waves.objWave, "TxtWave");
        NameBossView bossName = Node<NameBossView>(canvas, "NameBoss");
        bossName.objBanner = GpHidden(bossName.gameObject, "Banner");
        bossName.txtName = GpText(bossName.objBanner, "TxtName");
        ItemInGamePlay items = Node<ItemInGamePlay>(canvas, "ItemInGamePlay");
        items.groupItem = GpHidden(items.gameObject, "GroupItem");
        items.objShied = GpHidden(items.gameObject, "Shield");
        // The crystal view's Animator is on a separate child of the canvas, not on the view's own
        // object.
        Node<DropCrystalView>(canvas, "DropCrystal").anim = Node<Animator>(canvas, "DropCrystalAnim");
        ui.uiRecommend = Node<UIRecommendInGame>(canvas, "Recommend");
        ui.uiRecommend.panelRecommend = GpHidden(ui.uiRecommend.gameObject, "Panel");
        ui.uiRecommend.sprShips = Sprites("Ship", 10);
        ui.uiDoubleGold = ShopScenes.DoubleGold(canvas.transform);
        // The quest view is a child of the hidden QuestHolder, so it starts hidden with it.
        ui.uiQuest = Node<UIQuestProgress>(GpHidden(canvas, "QuestHolder"), "Quest");
        ui.uiQuest.listSprQuest = Sprites("Quest", 12).ToList();

        // Each result dialog's buttons are made as children of that dialog, so they show only with
        // it.
        ui.dialogWin = GpResult(canvas, "DialogWin", game.timeController, true);
        ui.btnHomeWin = GpButton(ui.dialogWin, "BtnHome");
        ui.btnReplayWin = GpButton(ui.dialogWin, "BtnReplay");
        ui.btnNext = GpButton(ui.dialogWin, "BtnNext");
        ui.dialogLose = GpResult(canvas, "DialogLose", game.timeController, false);
        ui.btnHomeLose = GpButton(ui.dialogLose, "BtnHome");
        ui.btnReplayLose = GpButton(ui.dialogLose, "BtnReplay");
        ui.btnUpgrade = GpButton(ui.dialogLose, "BtnUpgrade");
        ShopScenes.UpgradeNotice(ui.btnUpgrade.transform, false);
        ui.btnHelp = GpButton(ui.dialogLose, "BtnHelp");
        ui.dialogEndless = GpResult(canvas, "DialogEndless", game.timeController, false);
        ui.btnHome = GpButton(ui.dialogEndless, "BtnHome");
        ui.dialogOutOfTime = GpHidden(canvas, "DialogOutOfTime");
        ui.dialogSaveMe = GpHidden(canvas, "DialogSaveMe");
        // The save-me controller sits on the hidden DialogSaveMe object.
        UISaveMe saveMe = ui.dialogSaveMe.AddComponent<UISaveMe>();
        saveMe.countDownNumber = Node<CountDownNumber>(ui.dialogSaveMe, "CountDown");
        saveMe.txtResurrect = Node<Text>(ui.dialogSaveMe, "TxtResurrect").gameObject;
        // Each assignment inside the array both fills its field and puts the button in the array,
        // and all four relife buttons are then hidden.
        foreach (Button b in new[] { saveMe.btnRelifeFree = GpButton(ui.dialogSaveMe, "BtnFree"), saveMe.btnRelifeGold = GpButton(ui.dialogSaveMe, "BtnGold"),
                     saveMe.btnRelifeCrystal = GpButton(ui.dialogSaveMe, "BtnCrystal"), saveMe.btnRelifeVideo = GpButton(ui.dialogSaveMe, "BtnVideo") })
            b.gameObject.SetActive(false);
        ui.dialogSpecialResult = GpHidden(canvas, "DialogSpecialResult");
        UIEndSpecialMode special = ui.dialogSpecialResult.AddComponent<UIEndSpecialMode>();
        special.timeController = game.timeController;
        // Fills nine sprite-list fields by name through reflection, each with ten sprites named
        // after its field.
        foreach (string list in new[] { "sprShip", "sprShipSkin1", "sprShipSkin2", "sprShipSkin3", "sprShipSkin4", "sprShipSkin5", "sprShipSkin6", "sprShipSkin7", "sprShipSkin8" })
            typeof(UIEndSpecialMode).GetField(list).SetValue(special, Sprites(list, 10).ToList());

        GameObject player = GpPlayer();
        roots.Add(player);
        game.player = player;
        // Only the campaign scene gets the hidden Hand. Only EndLess gets a LevelManager root
        // here.
        if (scene == "Level") game.hand = GpHidden(manager, "Hand").transform;
        if (scene == "EndLess") roots.Add(new GameObject("LevelManager", typeof(LevelManager)));
        GameObject bombs = new GameObject("SpawnEnemyBomb", typeof(SpawnEnemyBomb));
        // The bomb spawner sits at y 7.
        bombs.transform.position = new Vector3(0f, 7f, 0f);
        roots.Add(bombs);
        return roots;
    }

    // A result dialog (win, lose, endless): its UIEndgameController shows the time and the gold.
    static GameObject GpResult(GameObject canvas, string name, TimeController time, bool win)
    {
        // Result dialogs start hidden, and their "Ui" child is hidden too.
        GameObject dialog = GpHidden(canvas, name);
        UIEndgameController result = dialog.AddComponent<UIEndgameController>();
        result.isWin = win;
        result.time = time;
        result.ui = GpHidden(dialog, "Ui");
        return dialog;
    }

    static void GpRewardAll(List<GameObject> roots)
    {
        GameObject go = new GameObject("UIRewardAll");
        UIRewardAll reward = go.AddComponent<UIRewardAll>();
        reward.uiReward = GpHidden(go, "Reward");
        reward.uiRewardResult = GpHidden(go, "Result");
        reward.imgItem = GpRows<Image>(reward.uiReward, "Item", 6);
        reward.itemReward = GpRows<ItemRewardAll>(reward.uiRewardResult, "Row", 6);
        reward.sprItem = Sprites("Reward", 40).ToList();
        roots.Add(go);
    }

    // The player's ship: Player and PlayerController, the ten ships' bodies, the drones, the shields.
    static GameObject GpPlayer()
    {
        // Tagged "Player" and placed at y -4, with a 0.6 × 0.6 trigger box.
        GameObject go = new GameObject("Player") { tag = "Player" };
        go.transform.position = new Vector3(0f, -4f, 0f);
        go.AddComponent<AudioSource>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.6f, 0.6f);
        PlayerController controller = go.AddComponent<PlayerController>();
        // Ten gun clips, Gun1 to Gun10.
        controller.clip = Enumerable.Range(1, 10).Select(i => new AudioClip { name = "Gun" + i }).ToArray();
        Player player = go.AddComponent<Player>();
        // Ship1 to Ship10 sit at indices 0 to 9, so playerType[4] is Ship5 and playerType[9] is
        // Ship10. Both of those get a LineBasedLaser.
        player.playerType = Enumerable.Range(1, 10).Select(i => Obj(go, "Ship" + i)).ToArray();
        player.playerType[4].AddComponent<TwoDLaserPack.LineBasedLaser>();
        player.playerType[9].AddComponent<TwoDLaserPack.LineBasedLaser>();
        // The laser skins and the main and rim line renderers, four of each, are all children of
        // Ship5.
        player.laserSkills = Enumerable.Range(1, 4).Select(i => GpHidden(player.playerType[4], "LaserSkin" + i)).ToArray();
        player.lazeMain = Enumerable.Range(1, 4).Select(i => Node<LineRenderer>(player.playerType[4], "LaserMain" + i)).ToArray();
        player.lazeVien = Enumerable.Range(1, 4).Select(i => Node<LineRenderer>(player.playerType[4], "LaserRim" + i)).ToArray();
        // Seven hidden drones, Mini1 to Mini7, each with its own MiniShipController.
        player.miniShip = Enumerable.Range(1, 7).Select(i =>
        {
            GameObject mini = GpHidden(go, "Mini" + i);
            mini.AddComponent<MiniShipController>();
            return mini;
        }).ToArray();
        // Ship10's skill tree is built under Ship10, which is playerType[9].
        GameObject ship10 = Obj(player.playerType[9], "Ship10Skill");
        Ship10Controller skill = ship10.AddComponent<Ship10Controller>();
        skill.skillShip10 = Obj(ship10, "Skill", typeof(Animator));
        skill.animShip10 = Node<Animator>(ship10, "Anim");
        skill.fxRelife = GpHidden(ship10, "FxRelife");
        skill.sprBallSkin2 = new Sprite { name = "BallSkin2" };
        skill.ballShip10 = Enumerable.Range(1, 5).Select(i =>
        {
            GameObject ball = Obj(ship10, "Ball" + i, typeof(Image));
            ball.tag = "protect10";
            // The balls are spread along x: Ball1 at -1, Ball2 at -0.5, up to Ball5 at 1, all at y
            // 0.8.
            ball.transform.localPosition = new Vector3(-1f + 0.5f * (i - 1), 0.8f, 0f);
            ball.AddComponent<CircleCollider2D>().isTrigger = true;
            ball.AddComponent<BallProtectShip10>();
            return ball;
        }).ToArray();
        player.ship10Controller = skill;
        player.safeZone = GpHidden(go, "SafeZone");
        player.safeSpaceShip8 = GpHidden(go, "Shield8");
        // The explosion and take-bonus effects are assets made outside the scene.
        player.explo = GpAsset(() => new GameObject("Explosion", typeof(ParticleSystem)));
        player.exTakeBonus = GpAsset(() => new GameObject("TakeBonus"));
        return go;
    }

    // The gameplay scene's pool ("Pool"): the enemy, bullets, stones, bonuses and effects that PoolUtils spawns.
    static GameObject GpPool()
    {
        // Both the object's name and the pool's name are POOL_NAME.
        GameObject go = new GameObject(PoolUtils.POOL_NAME);
        SpawnPool pool = go.AddComponent<SpawnPool>();
        pool.poolName = PoolUtils.POOL_NAME;
        var prefabs = new List<GameObject>
        {
            GpEnemyPrefab("EnemyNew"), GpEnemyPrefab("EnemyBomb"), GpBulletPrefab("BullPlayer"), GpBulletPrefab("BullPlayerNew2"),
            GpBulletPrefab("Rocket"), GpBulletPrefab("RocketMiniShip"), GpEnemyBulletPrefab(), GpStonePrefab(),
            GpBonusPrefab(), GpBonusMiniPrefab(), GpBonusQuestPrefab(),
        };
        // Each effect name gets its own asset. "fireball" gets a FireBallParticle; every other
        // effect gets an EffectRelease with time 0.5.
        prefabs.AddRange(gpEffects.Select(name => GpAsset(() =>
        {
            GameObject fx = new GameObject(name);
            if (name == "fireball") fx.AddComponent<FireBallParticle>();
            else fx.AddComponent<EffectRelease>().time = 0.5f;
            return fx;
        })));
        // preloadAmount 0 means no instance is made up front for any prefab.
        foreach (GameObject prefab in prefabs) pool.CreatePrefabPool(new PrefabPool(prefab.transform) { preloadAmount = 0 });
        return go;
    }

    static GameObject GpEnemyPrefab(string name) => GpAsset(() =>
    {
        GameObject go = new GameObject(name);
        GameObject body = Obj(go, "Body");
        Obj(body, "Image", typeof(SpriteRenderer)).AddComponent<ImageChange>().listSprite = Sprites("Enemy", 20);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.8f, 0.8f);
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.white = Color.white;
        enemy.red = Color.red;
        // Only EnemyBomb gets hp 2 and typeEnemy 11. EnemyNew keeps the component's defaults.
        if (name == "EnemyBomb")
        {
            enemy.hp = 2f;
            enemy.typeEnemy = 11;
        }
        go.AddComponent<EnemyFly>();
        return go;
    });

    static GameObject GpBulletPrefab(string name) => GpAsset(() =>
    {
        GameObject go = new GameObject(name) { tag = "bull" };
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        BulletController bullet = go.AddComponent<BulletController>();
        // One bullet carries 24 disabled box colliders, and coll keeps them in the order they were
        // added.
        bullet.coll = Enumerable.Range(0, 24).Select(i =>
        {
            BoxCollider2D c = go.AddComponent<BoxCollider2D>();
            c.isTrigger = true;
            c.size = new Vector2(0.3f, 0.6f);
            c.enabled = false;
            return (Collider2D)c;
        }).ToArray();
        // Sixty-four bullet sprites and thirty-two mini bullet sprites.
        bullet.imageBull = Sprites("Bullet", 64);
        bullet.imageBullMini = Sprites("BulletMini", 32);
        bullet.fxSkill10 = GpHidden(go, "FxSkill10");
        return go;
    });

    static GameObject GpEnemyBulletPrefab() => GpAsset(() =>
    {
        GameObject go = new GameObject("BullEnemy") { tag = "Ebull" };
        go.AddComponent<SpriteRenderer>();
        // There is only one CircleCollider2D on the object, so GetComponent returns the collider
        // just added.
        go.AddComponent<CircleCollider2D>().radius = 0.15f;
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<EBull>();
        return go;
    });

    static GameObject GpStonePrefab() => GpAsset(() =>
    {
        GameObject go = new GameObject("Rock");
        go.AddComponent<SpriteRenderer>();
        Stone stone = go.AddComponent<Stone>();
        stone.sprites = Sprites("Stone", 6);
        // Three colliders with radii 0.3, 0.6 and 0.9. Only the first, the smallest, starts
        // enabled.
        stone.bCol2D = Enumerable.Range(0, 3).Select(i =>
        {
            CircleCollider2D c = go.AddComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = 0.3f * (i + 1);
            c.enabled = i == 0;
            return (Collider2D)c;
        }).ToArray();
        stone.effectSub = Enumerable.Range(1, 3).Select(i => GpHidden(go, "Effect" + i)).ToArray();
        return go;
    });

    static GameObject GpBonusPrefab() => GpAsset(() =>
    {
        GameObject go = new GameObject("Bonus");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        BonusController bonus = go.AddComponent<BonusController>();
        bonus.sprites = Sprites("Bonus", 12);
        bonus.speed = 2f;
        return go;
    });

    static GameObject GpBonusMiniPrefab() => GpAsset(() =>
    {
        GameObject go = new GameObject("BonusMini");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<BonusMiniController>().sprites = Sprites("Drone", 7);
        return go;
    });

    static GameObject GpBonusQuestPrefab() => GpAsset(() =>
    {
        GameObject go = new GameObject("BonusQuest");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<BonusQuestController>();
        return go;
    });

    // A modular boss: two guns to destroy first (phase 0), then its core (phase 1, critical: its death is the
    // boss's). Each module takes its own damage and passes it on to the boss. An egg falls from it, and hatches a
    // chicken when shot.
    static GameObject GpMGBossWave(string name, int level, int difficult)
    {
        GameObject go = new GameObject(name);
        GameObject start = Obj(go, "StartPoint");
        start.transform.position = new Vector3(0f, 3.5f, 0f);
        GameObject bossGo = Obj(go, "MGBoss");
        bossGo.transform.position = new Vector3(0f, 8f, 0f);
        MGBossController boss = bossGo.AddComponent<MGBossController>();
        boss.boss = true;
        // The boss itself gets hp 1, while the modules carry the real health.
        boss.hp = 1f;
        boss.timeDelayAnim = -1f;
        boss.parentDes = go;
        boss.hpBoss = Obj(Obj(go, "HpBar"), "Fill");
        boss.anim = Node<Animator>(bossGo, "Anim");
        // The controller declares only the parameter names "phase", "GunLeft" and "GunRight". The
        // last two match the names of the gun modules.
        boss.anim.runtimeAnimatorController = new RuntimeAnimatorController { parameterNames = new[] { "phase", "GunLeft", "GunRight" } };
        MGBossMove move = bossGo.AddComponent<MGBossMove>();
        move.startPoint = start.transform;
        move.speed = 1.5f;
        move.coutMove = 1f;
        bossGo.AddComponent<BossCampain>();
        // Integer division: level 8 at difficulty 1 gives guns of 40 and a core of 80. Level 16 at
        // difficulty 3 gives 40 * 2 * 3 = 240 per gun and 480 for the core.
        float moduleHp = 40f * (level / 8) * difficult;
        MGBaseModule left = GpModule(bossGo, "GunLeft", new Vector3(-1.2f, -0.8f, 0f), moduleHp);
        MGBaseModule right = GpModule(bossGo, "GunRight", new Vector3(1.2f, -0.8f, 0f), moduleHp);
        MGBaseModule core = GpModule(bossGo, "Core", new Vector3(0f, -0.5f, 0f), 2f * moduleHp);
        core.isCritical = true;
        // The core starts inactive, while the two guns start active.
        core.gameObject.SetActive(false);
        boss.childModules = new[] { left, right, core };
        boss.phase0Objs = new[] { left, right };
        boss.phase1Objs = new[] { core };
        // There is an empty array for phase 2, so the boss has no phase-2 modules.
        boss.phase2Objs = new MGBaseModule[0];

        GameObject egg = Obj(go, "Egg", typeof(SpriteRenderer));
        // The egg starts at y 9, above the boss's starting y of 8.
        egg.transform.position = new Vector3(0f, 9f, 0f);
        egg.AddComponent<CircleCollider2D>().isTrigger = true;
        EggController eggController = egg.AddComponent<EggController>();
        eggController.speed = 1f;
        eggController.hp = 1f;
        eggController.point = 50;
        // The chicken is an asset made outside the scene, with a move speed of 1.
        eggController.chicken = GpAsset(() =>
        {
            GameObject chicken = new GameObject("Chicken", typeof(SpriteRenderer), typeof(BoxCollider2D));
            chicken.AddComponent<ChickenHair>().speedMove = 1f;
            return chicken;
        });
        return go;
    }

    static MGBaseModule GpModule(GameObject boss, string name, Vector3 offset, float hp)
    {
        GameObject go = Obj(boss, name);
        go.transform.localPosition = offset;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.8f, 0.8f);
        MGBaseModule module = go.AddComponent<MGBaseModule>();
        module.boss = true;
        module.hp = hp;
        module.timeDelayAnim = -1f;
        module.hitBox = box;
        // Each module's hp bar is nested as HpHolder/HpBar/Fill under that module.
        module.hpBoss = Obj(Obj(Obj(go, "HpHolder"), "HpBar"), "Fill");
        return module;
    }

    // ---- the debug tools

    // The debug build's first screen: the save editor (MGDebugSetup) and the overlay that stays over every scene
    // (MGDebugHotkey), its buttons wired as the inspector does.
    static List<GameObject> DebugSetup()
    {
        var roots = new List<GameObject>();
        Managers(roots);
        GameObject canvas = new GameObject("CanvasSetup");
        MGDebugSetup setup = canvas.AddComponent<MGDebugSetup>();
        setup.warning = GpHidden(canvas, "Warning");
        setup.objLoading = GpHidden(canvas, "Loading");
        setup.ifGold = Node<InputField>(canvas, "Gold");
        // OnEdit is wired to every change of the gold field.
        setup.ifGold.onValueChanged.AddListener(setup.OnEdit);
        roots.Add(canvas);

        GameObject overlay = new GameObject("MGDebugHotkey", typeof(Canvas));
        MGDebugHotkey hotkey = overlay.AddComponent<MGDebugHotkey>();
        // Loaded while the scene is being built, from the factory that GpRegisterPrefabs registers
        // under MG/MGBossInfo.
        hotkey.prefabBossInfo = Resources.Load<GameObject>("MG/MGBossInfo");
        hotkey.menuContainer = Obj(overlay, "Menu");
        hotkey.gameContainer = GpHidden(overlay, "Game");
        hotkey.sliderBulletLevel = Node<Slider>(hotkey.gameContainer, "BulletLevel");
        // The sliders run 0 to 13 for bullet level, 0 to 12 for gun type, and 0 to 10 for time
        // scale, each wired to its handler.
        hotkey.sliderBulletLevel.maxValue = 13f;
        hotkey.sliderBulletLevel.onValueChanged.AddListener(hotkey.OnSetBulletLevel);
        hotkey.sliderGunType = Node<Slider>(hotkey.gameContainer, "GunType");
        hotkey.sliderGunType.maxValue = 12f;
        hotkey.sliderGunType.onValueChanged.AddListener(hotkey.OnSetGunType);
        hotkey.sliderTimeScale = Node<Slider>(hotkey.gameContainer, "TimeScale");
        hotkey.sliderTimeScale.maxValue = 10f;
        hotkey.sliderTimeScale.onValueChanged.AddListener(hotkey.OnSetTimeScale);
        hotkey.toggleHitBox = Node<Toggle>(hotkey.gameContainer, "HitBox");
        hotkey.toggleHitBox.onValueChanged.AddListener(hotkey.SetHitbox);
        // The four buttons sit inside the hidden Game container, with each click wired to its
        // hotkey method.
        GpButton(hotkey.gameContainer, "Bomb").onClick.AddListener(hotkey.DropBomb);
        GpButton(hotkey.gameContainer, "KillBoss").onClick.AddListener(hotkey.KillBoss);
        GpButton(hotkey.gameContainer, "EditBoss").onClick.AddListener(hotkey.EditBoss);
        GpButton(hotkey.gameContainer, "Shield").onClick.AddListener(hotkey.Shield);
        roots.Add(overlay);
        return roots;
    }
}
