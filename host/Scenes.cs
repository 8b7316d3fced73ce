// The host's scene table: the root objects and components of each scene that the code loads, as the .unity
// files would hold them. Inspector fields left out here are filled by EngineLoop.FillInspectorFields.
// Each area of the game keeps its scenes in its own file (Scenes.<Area>.cs), in a static field of this type.
// This file: the first scene (LoadStart), Home, DailyTask, and the managers the first scene keeps for the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly Dictionary<string, Func<List<GameObject>>> core = new Dictionary<string, Func<List<GameObject>>>
    {
        ["LoadStart"] = LoadStart,
        ["Home"] = Home,
        ["DailyTask"] = DailyTask,
    };

    static Dictionary<string, Func<List<GameObject>>> table;

    /// Every area's scenes.
    static Dictionary<string, Func<List<GameObject>>> Table => table ??= typeof(Scenes)
        .GetFields(BindingFlags.NonPublic | BindingFlags.Static)
        .Where(f => f.FieldType == typeof(Dictionary<string, Func<List<GameObject>>>) && f.Name != nameof(table))
        .SelectMany(f => (Dictionary<string, Func<List<GameObject>>>)f.GetValue(null))
        .ToDictionary(p => p.Key, p => p.Value);

    // The back key of each scene: its EventBackButton's type, which says where Back goes from there.
    static readonly Dictionary<string, int> backKey = new Dictionary<string, int>
    {
        ["Home"] = 0, ["ChoseLevel"] = 1, ["DailyTask"] = 1, ["Vip"] = 1, ["Card"] = 1, ["NewLeaderBoard"] = 1, ["Gift"] = 1,
        ["Upgrade"] = 2, ["Level"] = 3, ["EndLess"] = 3, ["BossCampaign"] = 3, ["GameTournament"] = 3, ["MultiPlayerGame"] = 3,
        ["4PlayerGame"] = 3, ["FindMatchMulti"] = 5, ["RoomPvP"] = 5, ["RoomArena"] = 5, ["EndLessChose"] = 6,
        ["TournamentLeague"] = 7, ["PvPRanking"] = 8, ["Tournament"] = 9, ["Event"] = 10, ["LevelEvent"] = 11,
        ["BossWorldLoopy"] = 13, ["ClanHome"] = 16, ["ArenaHome"] = 17, ["ArenaLeaderBoard"] = 18,
    };

    public static void Install() => SceneManager.Table = name =>
    {
        if (!Table.TryGetValue(name, out var build)) return null;
        List<GameObject> roots = build();
        if (backKey.TryGetValue(name, out int type))
        {
            var back = new GameObject("BackKey");
            back.AddComponent<EventBackButton>().type = type;
            roots.Add(back);
        }
        return roots;
    };

    /// The managers that the first scene holds and keeps for the whole game (each keeps itself with
    /// DontDestroyOnLoad). A scene started on its own (a test, the host's `-- Scene`) makes those not there yet.
    /// In the first scene the state managers wait, disabled, for StartupLanguageLoader to enable them.
    public static List<GameObject> Managers(List<GameObject> roots = null, bool waitForLoader = false)
    {
        roots ??= new List<GameObject>();
        if (UnityEngine.Object.FindObjectOfType<ItemManager>() == null)
        {
            var managers = new GameObject("Managers", typeof(ItemManager), typeof(AchivermentManager), typeof(DailyQuestManager),
                typeof(Rentmanager), typeof(LoadDataJson), typeof(FBManager));
            managers.GetComponent<AchivermentManager>().data = Resources.Load<TextAsset>("Achievement");
            // Facebook starts with the game; its screenshot target is a render texture asset.
            managers.GetComponent<FBManager>().InitFacebook = true;
            managers.GetComponent<FBManager>().sceneShot = new RenderTexture(512, 512, 24);
            if (waitForLoader)
                foreach (Behaviour b in new Behaviour[] { managers.GetComponent<ItemManager>(), managers.GetComponent<AchivermentManager>(), managers.GetComponent<DailyQuestManager>() })
                    b.enabled = false;
            roots.Add(managers);
        }
        if (UnityEngine.Object.FindObjectOfType<InAppManager>() == null)
        {
            var store = new GameObject("InAppManager", typeof(InAppManager));
            store.GetComponent<InAppManager>().skuListAndroid = ShopScenes.Skus.ToList();
            roots.Add(store);
        }
        if (UnityEngine.Object.FindObjectOfType<SoundManager>() == null) roots.Add(Sound());
        if (UnityEngine.Object.FindObjectOfType<DungRequestBehaviour>() == null) roots.Add(new GameObject("DungRequestBehaviour", typeof(DungRequestBehaviour)));
        if (UnityEngine.Object.FindObjectOfType<FirebaseManager>() == null) roots.Add(new GameObject("FirebaseManager", typeof(FirebaseManager)));
        return roots;
    }

    // The sound manager with a clip for each sound and music the game names.
    static GameObject Sound()
    {
        var go = new GameObject("SoundManager", typeof(SoundManager));
        SoundManager sound = go.GetComponent<SoundManager>();
        List<AudioClip> Clips(string prefix) => typeof(GAMESTATE).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.Name.StartsWith(prefix)).Select(f => new AudioClip { name = (string)f.GetValue(null) }).ToList();
        sound.listMusic = Clips("MUSIC_");
        sound.listSoundUI = Clips("SOUND_");
        sound.listSoundFx = Clips("SOUND_");
        return go;
    }

    static List<GameObject> LoadStart()
    {
        List<GameObject> roots = Managers(waitForLoader: true);
        // The loader enables the managers: this scene's, or those a scene before it kept (the debug start's).
        roots.Add(Child<StartupLanguageLoader>("StartupLanguageLoader", l =>
        {
            l.achivermentManager = UnityEngine.Object.FindObjectOfType<AchivermentManager>();
            l.itemManager = UnityEngine.Object.FindObjectOfType<ItemManager>();
            l.dailyQuestManager = UnityEngine.Object.FindObjectOfType<DailyQuestManager>();
        }));
        roots.Add(Root("Canvas", Child<LocalizedText>("Loading", t => t.key = "title_level", typeof(Text))));
        return roots;
    }

    static List<GameObject> Home()
    {
        List<GameObject> roots = Managers();
        GameObject canvas = Root("Canvas");
        HomeController home = canvas.AddComponent<HomeController>();
        home.listSprShip = Enumerable.Range(0, 10).Select(i => new Sprite { name = "Ship" + i }).ToList();
        home.btnUpgrade = Child<Button>("BtnUpgrade", null, typeof(Image)).GetComponent<Button>();
        home.btnUpgrade.transform.SetParent(canvas.transform, false);
        ShopScenes.UpgradeNotice(home.btnUpgrade.transform, true);
        // The best sale's button, hidden until a best sale runs (HomeController.ShowBestSale).
        home.btnBestSale = Node<Button>(canvas, "BtnBestSale", typeof(Image));
        home.btnBestSale.gameObject.SetActive(false);
        canvas.AddComponent<GoldInapp>();
        canvas.AddComponent<AchivementNotiController>();
        // The HUD's gift button, and its message and subscription buttons hidden until there is one.
        Giftcontrol gifts = Child<Giftcontrol>("Giftcontrol", g => g.listSubs = Enumerable.Range(1, 3).Select(i => new Sprite { name = "Subscription" + i }).ToList()).GetComponent<Giftcontrol>();
        gifts.transform.SetParent(canvas.transform, false);
        foreach (string name in new[] { "Message", "Subscription" })
        {
            Button button = Child<Button>(name, null, typeof(Image)).GetComponent<Button>();
            button.transform.SetParent(gifts.transform, false);
            button.gameObject.SetActive(false);
            if (name == "Message") gifts.btnMessage = button; else gifts.btnSubscription = button;
        }
        // The quest button's dot, hidden until a quest can be claimed.
        home.notiQuest = Obj(canvas, "NotiQuest");
        home.notiQuest.SetActive(false);
        GameObject eventButton = Child<EventController>("EventButton", null, typeof(TimeEvent));
        eventButton.transform.SetParent(canvas.transform, false);
        roots.Add(canvas);
        roots.Add(ShopScenes.RewardAll());
        roots.Add(ChatCanvas(ScreenLocate.Multiplayer));
        return roots;
    }

    static List<GameObject> DailyTask()
    {
        List<GameObject> roots = Managers();
        GameObject canvas = Root("Canvas");
        UIQuest quest = canvas.AddComponent<UIQuest>();
        quest.panelDailyTask = Root("DailyTask");
        quest.panelDailyTask.transform.SetParent(canvas.transform, false);
        UIDailyQuest daily = quest.panelDailyTask.AddComponent<UIDailyQuest>();
        daily.listQuest = Enumerable.Range(1, 6).Select(i => Child<QuestItem>("Quest" + i, null).GetComponent<QuestItem>()).ToList();
        daily.questCompleted = Enumerable.Range(0, 5).Select(i => new GameObject("Completed" + i, typeof(Animator), typeof(Image))).ToList();
        foreach (GameObject c in daily.questCompleted) c.SetActive(false);
        quest.panelAchievement = Root("Achievement");
        quest.panelAchievement.transform.SetParent(canvas.transform, false);
        quest.panelAchievement.SetActive(false);
        AchivementController achievements = quest.panelAchievement.AddComponent<AchivementController>();
        achievements.sprBgDialog = Enumerable.Range(0, 7).Select(i => new Sprite { name = "Dialog" + i }).ToArray();
        achievements.listAchivement = Enumerable.Range(0, 25).Select(i =>
        {
            AchivementModel row = Child<AchivementModel>("Achievement" + i, m => m.index = i).GetComponent<AchivementModel>();
            row.listStar = Enumerable.Range(0, 6).Select(s => new GameObject("Star" + s)).ToArray();
            row.imgDialog = Enumerable.Range(0, 3).Select(d => new GameObject("Dialog" + d, typeof(Image)).GetComponent<Image>()).ToArray();
            foreach (Image d in row.imgDialog) d.transform.SetParent(row.transform, false);
            foreach (GameObject star in row.listStar) star.SetActive(false);
            row.btnGet = Child<Button>("Get", null, typeof(Image), typeof(ImageChange)).GetComponent<Button>();
            row.btnGet.transform.SetParent(row.transform, false);
            foreach (GameObject star in row.listStar) star.transform.SetParent(row.transform, false);
            return row;
        }).ToArray();
        // The claim buttons as the scene wires them: each quest's row and the 1/3/5 milestones.
        for (int i = 0; i < daily.listQuest.Count; i++)
        {
            int index = i + 1;
            daily.listQuest[i].btnClaim = Child<Button>("Claim", null, typeof(Image)).GetComponent<Button>();
            daily.listQuest[i].btnClaim.transform.SetParent(daily.listQuest[i].transform, false);
            daily.listQuest[i].btnClaim.onClick.AddListener(() => daily.ClickClaimItemQuest(index));
        }
        daily.btnClaimStep1 = Child<Button>("Step1", null, typeof(Image), typeof(Animator)).GetComponent<Button>();
        daily.btnClaimStep3 = Child<Button>("Step3", null, typeof(Image), typeof(Animator)).GetComponent<Button>();
        daily.btnClaimStep5 = Child<Button>("Step5", null, typeof(Image), typeof(Animator)).GetComponent<Button>();
        daily.btnClaimStep1.onClick.AddListener(() => daily.ClickClaimDailyQuest(1));
        daily.btnClaimStep3.onClick.AddListener(() => daily.ClickClaimDailyQuest(3));
        daily.btnClaimStep5.onClick.AddListener(() => daily.ClickClaimDailyQuest(5));
        // The milestones closed until CheckComplete opens one that is reached.
        foreach (Button b in new[] { daily.btnClaimStep1, daily.btnClaimStep3, daily.btnClaimStep5 }) { b.transform.SetParent(daily.transform, false); b.interactable = false; }
        foreach (QuestItem q in daily.listQuest) q.transform.SetParent(daily.transform, false);
        foreach (GameObject c in daily.questCompleted) c.transform.SetParent(daily.transform, false);
        foreach (AchivementModel m in achievements.listAchivement) m.transform.SetParent(achievements.transform, false);
        roots.Add(canvas);
        roots.Add(ShopScenes.RewardAll());
        return roots;
    }

    // The language list: a name and a select mark for each of the 14 languages.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterCorePrefabs()
    {
        Resources.Prefabs["Popups/UIChooseLanguage"] = () =>
        {
            GameObject root = new GameObject("UIChooseLanguage");
            root.SetActive(false);
            UIChooseLanguage popup = root.AddComponent<UIChooseLanguage>();
            popup.listImgSelect = Enumerable.Range(0, 14).Select(i => new GameObject("Select" + i)).ToList();
            popup.listName = Enumerable.Range(0, 14).Select(i => new GameObject("Name" + i, typeof(Text)).GetComponent<Text>()).ToList();
            foreach (GameObject mark in popup.listImgSelect) { mark.transform.SetParent(root.transform, false); mark.SetActive(false); }
            foreach (Text name in popup.listName) name.transform.SetParent(root.transform, false);
            return root;
        };
    }

    // ---- builders shared by the areas' scenes
    /// An object under parent with these components.
    static GameObject Obj(Component parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Obj(GameObject parent, string name, params Type[] types) => Obj(parent.transform, name, types);

    /// The component T of a new object under parent: the one among its components, else added.
    static T Node<T>(Component parent, string name, params Type[] more) where T : Component
    {
        GameObject go = Obj(parent, name, more);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static T Node<T>(GameObject parent, string name, params Type[] more) where T : Component => Node<T>(parent.transform, name, more);

    /// Blank pictures, named name0, name1…
    static Sprite[] Sprites(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    static GameObject Root(string name, params GameObject[] children)
    {
        var go = new GameObject(name);
        foreach (GameObject c in children) c.transform.SetParent(go.transform, false);
        return go;
    }

    static GameObject Child<T>(string name, Action<T> set = null, params Type[] more) where T : Component
    {
        var go = new GameObject(name, more);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return go;
    }
}
