// The scenes of the time-limited event, the tournament, the world boss, PvP and the arena: their root
// components as the .unity files would hold them, with the lists and rows that the jobs index.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BraroTo;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps each scene name to a function that builds that scene's root objects when it is called,
    /// so every load makes a fresh set of GameObjects. Most entries go through EpBoot, which puts
    /// the managers ahead of the scene's own roots. The three loading scenes build the same
    /// "Loading" child and differ only in the one LoadingController flag each sets.
    /// "FindMatchMulti" and "RoomArena" both build two player cards, and "RoomPvP" builds four.
    /// </summary>
    static readonly Dictionary<string, Func<List<GameObject>>> eventsPvP = new Dictionary<string, Func<List<GameObject>>>
    {
        ["Event"] = () => EpBoot(EventScene()),
        ["LoadingEvent"] = () => EpBoot(Child<LoadingController>("Loading", l => l.isEvent = true, typeof(Image))),
        ["LoadingEndLessMulti"] = () => EpBoot(Child<LoadingController>("Loading", l => l.multi = true, typeof(Image))),
        ["Loading4PlayerGame"] = () => EpBoot(Child<LoadingController>("Loading", l => l.fourPlayer = true, typeof(Image))),
        ["MultiPlayerGame"] = () => EpPvPPlay("MultiPlayerGame", 2),
        ["4PlayerGame"] = () => EpPvPPlay("4PlayerGame", 4),
        ["GameTournament"] = () => EpPlay("GameTournament", g => { g.isTournament = true; g.endless = true; }, new GameObject("LevelManager", typeof(LevelManager))),
        ["LevelEvent"] = LevelEvent,
        ["Tournament"] = () => EpBoot(Child<UITournament>("Tournament", EpTournament)),
        ["TournamentLeague"] = () => EpBoot(
            Child<LeagueDectect>("League", l => { l.champions = Node<Text>(l, "Name"); l.leagueIcon = Node<ImageChange>(l, "LeagueIcon", typeof(Image)); }),
            Child<UITournament>("TopAll", t => { t.allTournaments = true; EpTournament(t); })),
        ["BossWorldLoopy"] = BossWorldLoopy,
        ["EndLessChose"] = () => EpBoot(
            Child<UIMultiplayer>("Multiplayer", m =>
            {
                // EpHidden leaves both children inactive, so the multiplayer screen opens with
                // FxMulti and NotiRewardPVP hidden.
                m.fxMulti = EpHidden(m, "FxMulti");
                m.notiRewardPVP = EpHidden(m, "NotiRewardPVP");
            }),
            Child<PvPModeManager>("PvPMode"),
            ChatCanvas(ScreenLocate.Multiplayer)),
        ["FindMatchMulti"] = () => EpBoot(EpRoom(2)),
        ["RoomPvP"] = () => EpBoot(EpRoom(4)),
        ["RoomArena"] = () => EpBoot(EpRoom(2)),
        ["PvPRanking"] = () => EpBoot(EpRanking(), EpRewardAll()),
        ["ArenaHome"] = () => EpBoot(EpArenaHome(), Child<PvPModeManager>("PvPMode"), EpRewardAll()),
        ["ArenaLeaderBoard"] = () => EpBoot(EpArenaLeaderBoard()),
    };

    /// <summary>
    /// Runs EpRegisterPrefabs during the static initialization of Scenes, so the prefab factories
    /// are registered as a side effect of initializing this field; the bool it holds only gives the
    /// call a field to live in.
    /// </summary>
    static readonly bool eventsPvPPrefabs = EpRegisterPrefabs();

    /// <summary>
    /// Registers factories, not objects: each path in Resources.Prefabs maps to a function, so
    /// every load builds a new popup or level. These plain assignments replace any entry already
    /// under the same path, whereas GpPrefab keeps the first one.
    /// </summary>
    static bool EpRegisterPrefabs()
    {
        // The arena's reward table: a row for each win count, and for 12 wins one for each heart left.
        Resources.Prefabs["Popups/ArenaRewardPopup"] = () =>
        {
            // The popup root starts inactive, and its fifteen rows are built beneath it while it
            // is still inactive.
            var root = new GameObject("ArenaRewardPopup");
            root.SetActive(false);
            ArenaRewardPopup popup = root.AddComponent<ArenaRewardPopup>();
            // Builds 15 rows named Row0 to Row14, and listItem holds them in that order.
            popup.listItem = Enumerable.Range(0, 15).Select(i =>
            {
                ArenaRewardItem row = Node<ArenaRewardItem>(popup, "Row" + i);
                row.index = Node<Text>(row, "Win");
                row.reward = Node<Text>(row, "Reward");
                row.iconGold = Node<ImageChange>(row, "Icon", typeof(Image));
                row.claimButton = Node<Button>(row, "Claim", typeof(Image));
                row.backgroundChange = Node<ImageChange>(row, "Background", typeof(Image));
                // The Background child is given an Image as an extra component, so background and
                // backgroundChange both sit on that one child.
                row.background = row.backgroundChange.GetComponent<Image>();
                // Each row gets three heart markers, Heart0 to Heart2, stored as GameObjects
                // rather than as Transforms.
                row.remainHearts = Enumerable.Range(0, 3).Select(h => Node<Transform>(row, "Heart" + h).gameObject).ToArray();
                return row;
            }).ToArray();
            return root;
        };
        // The event's 20 levels: campaign waves, the last a boss of a level that has one.
        for (int n = 1; n <= 20; n++)
        {
            // Copies the loop counter so that each factory captures its own level. A for loop
            // shares one variable across all its iterations, so without this copy every factory
            // would read the counter's final value of 21.
            int level = n;
            Resources.Prefabs["DataEvent/Level" + level] = () =>
            {
                var go = new GameObject("EventLevel" + level);
                LevelManager manager = go.AddComponent<LevelManager>();
                manager.level = level;
                // Five waves, which is the count of entries in levelEvent just below: four
                // numbered waves plus the final one.
                manager.waveLength = 5;
                // Example for level 3: i runs from 1 to 4, giving "13-1", "14-2", "15-3" and
                // "16-4", and then the bare "12" is appended, which is level * 4.
                manager.levelEvent = Enumerable.Range(1, 4).Select(i => (level * 4 + i) + "-" + i).Concat(new[] { (level * 4).ToString() }).ToArray();
                return go;
            };
        }
        return true;
    }

    static GameObject EventScene()
    {
        // Builds the event screen as a single root, with all of its panels and rows created
        // beneath the Manager component.
        var root = new GameObject("EventManager");
        Manager m = root.AddComponent<Manager>();
        m.Main = Node<Transform>(m, "Main").gameObject;
        // Every sub-panel from here on starts inactive, while Main, created just above, stays
        // active.
        m.GiveGift = EpHidden(m, "GiveGift");
        m.Levelframe = EpHidden(m, "Levelframe");
        m.Leadboard = EpHidden(m, "Leadboard");
        m.Exchange = EpHidden(m, "Exchange");
        m.Iap = EpHidden(m, "Iap");
        m.framecoin = Node<Text>(m, "Coins");
        // GiftCoin, GiftCrystal and Title are children of the GiveGift panel, so they can be seen
        // only when that panel is active.
        m.GiftCoin = Node<Text>(m.GiveGift.transform, "GiftCoin");
        m.GifCrystal = Node<Text>(m.GiveGift.transform, "GiftCrystal");
        m.Title = Node<Text>(m.GiveGift.transform, "Title");
        m.levelframe = Node<Image>(m.Levelframe.transform, "Progress");
        m.ProcessGame = Node<Text>(m.Levelframe.transform, "Level");
        m.RewardLevel = Node<Text>(m.Levelframe.transform, "RewardLevel");
        m.RewardWave = Node<Text>(m.Levelframe.transform, "RewardWave");
        // Three top rows under Main and fifty rows under Leadboard, each holding its 0-based
        // position as its index. EpTopEvent hides every one of them.
        m.topeventMain = Enumerable.Range(0, 3).Select(i => EpTopEvent(m.Main, "Top" + i, i)).ToArray();
        m.topeventleader = Enumerable.Range(0, 50).Select(i => EpTopEvent(m.Leadboard, "Row" + i, i)).ToArray();
        // The player's own row takes index -1 instead of a position. It is the only row switched
        // back on straight after EpTopEvent hides it.
        m.user = EpTopEvent(m.Leadboard, "User", -1);
        m.user.gameObject.SetActive(true);
        // Two exchange entries, named Exchange1000 and Exchange5000. Each one carries its coin
        // amount and a reference back to the Manager.
        m.exchange = new[] { 1000, 5000 }.Select(coin =>
        {
            ExchangeAward e = Node<ExchangeAward>(m.Exchange.GetComponent<Transform>(), "Exchange" + coin);
            e.acoinexchange = coin;
            e.manager = m;
            return e;
        }).ToArray();
        return root;
    }

    static void EpTournament(UITournament t)
    {
        t.txtState = Node<Text>(t, "State");
        t.txtClock = Node<Text>(t, "Clock");
        t.txtMyRank = Node<Text>(t, "MyRank");
        t.txtPlayers = Node<Text>(t, "Players");
        // Ten plain Text rows, Row0 to Row9, directly under the tournament component. Both the
        // "Tournament" scene and the "TopAll" scene use them.
        t.rows = EpTexts(t, 10);
    }

    static TopEvent EpTopEvent(GameObject parent, string name, int index)
    {
        // The row is made as a child of the given panel's transform, so the parent decides which
        // panel it appears in.
        TopEvent row = Node<TopEvent>(parent.transform, name);
        row.index = index;
        row.Name = Node<Text>(row, "Name");
        row.Acoin = Node<Text>(row, "Coin");
        row.Level = Node<Text>(row, "Level");
        row.Avatar = Node<Image>(row, "Avatar");
        // Rows start hidden. A caller that needs one visible has to turn it back on, as EventScene
        // does for the user row.
        row.gameObject.SetActive(false);
        return row;
    }

    // An event level: a play scene whose end dialogs count the event coins.
    static List<GameObject> LevelEvent()
    {
        // The mode lambda sets isEvent only on GameManager. The UIGameplay flag just below is a
        // separate field and has to be set separately.
        List<GameObject> roots = EpPlay("LevelEvent", g => g.isEvent = true);
        GameManager game = roots.Select(r => r.GetComponent<GameManager>()).First(g => g != null);
        UIGameplay ui = game.uiGameplayController;
        ui.isEvent = true;
        // Points the UI at new event dialogs in place of the DialogWin and DialogLose that GpPlay
        // built. Those older dialog objects stay under the canvas.
        ui.dialogWin = EpEventEnd(ui, game, "DialogWinEvent", true);
        ui.dialogLose = EpEventEnd(ui, game, "DialogLoseEvent", false);
        return roots;
    }

    static GameObject EpEventEnd(UIGameplay ui, GameManager game, string name, bool win)
    {
        // Made as a child of the UIGameplay canvas, next to the dialogs GpPlay created.
        DialogEventGAme end = Node<DialogEventGAme>(ui, name);
        end.isWin = win;
        end.time = Node<Text>(end, "Time");
        end.eventCoin = Node<Text>(end, "Coins");
        end.bonus = Node<Text>(end, "Bonus");
        end.total = Node<Text>(end, "Total");
        end.ui = EpHidden(end, "Ui");
        // Gets the same TimeController instance that the HUD of the play scene holds.
        end.timeC = game.timeController;
        end.gameObject.SetActive(false);
        return end.gameObject;
    }

    // The world boss: a play scene whose boss is the server's, the mini bosses' cup, the end screens of a turn.
    static List<GameObject> BossWorldLoopy()
    {
        // BossWorldCup becomes an extra root of the scene, with its three MiniBoss transforms as
        // its children.
        List<GameObject> roots = EpPlay("BossWorldLoopy", g => g.isBossWorld = true,
            Child<BossWorldCup>("BossWorldCup", c => c.miniBoss = Enumerable.Range(0, 3).Select(i => Node<Transform>(c, "MiniBoss" + i)).ToArray()));
        GameManager game = roots.Select(r => r.GetComponent<GameManager>()).First(g => g != null);
        // Both world-boss waves are built and hidden, then added as scene roots so they exist from
        // the moment the scene loads.
        game.boss1 = EpWorldBoss("WorldBoss1");
        game.boss2 = EpWorldBoss("WorldBoss2");
        roots.Add(game.boss1);
        roots.Add(game.boss2);
        UIGameplay ui = game.uiGameplayController;
        // The lose dialog is built under the UIGameplay canvas and takes the place of the
        // DialogLose made by GpPlay.
        UiLoseBossWorld lose = Node<UiLoseBossWorld>(ui, "DialogLoseBossWorld");
        lose.txtTime = Node<Text>(lose, "Time");
        lose.txtTotalDame = Node<Text>(lose, "Damage");
        lose.Ui = EpHidden(lose, "Ui");
        lose.Home = Node<Button>(lose, "Home", typeof(Image));
        lose.time = game.timeController;
        lose.gameObject.SetActive(false);
        ui.dialogLose = lose.gameObject;
        // For a world-boss turn, running out of time uses a UiWinBossWorld. It replaces the plain
        // hidden DialogOutOfTime that GpPlay made.
        UiWinBossWorld win = Node<UiWinBossWorld>(ui, "DialogOutOfTime");
        win.txtTime = Node<Text>(win, "Time");
        win.txtTotalDame = Node<Text>(win, "Damage");
        win.Ui = EpHidden(win, "Ui");
        win.Home = Node<Button>(win, "Home", typeof(Image));
        win.time = game.timeController;
        win.gameObject.SetActive(false);
        ui.dialogOutOfTime = win.gameObject;
        return roots;
    }

    // A world boss as a boss wave holds its boss, hidden until GameManager shows the one of the server boss's type:
    // its Enemy takes the server boss's health and counts each hit into the turn's damage (BossWorld).
    static GameObject EpWorldBoss(string name)
    {
        // Level 4 at difficulty 1: because 4 % 8 is not 0, GpBossWave builds a plain boss with hp
        // 10 * (4 / 4) * 1 = 10.
        GameObject wave = GpBossWave(name, 4, 1);
        // GetComponentInChildren finds the Enemy that sits on the wave's "Boss" child.
        wave.GetComponentInChildren<Enemy>().BossWorld = true;
        wave.SetActive(false);
        return wave;
    }

    // A play scene of the gameplay's making, its GameManager set for this mode.
    static List<GameObject> EpPlay(string scene, Action<GameManager> mode, params GameObject[] more)
    {
        // GpPlay sets its flags from the scene name first, and mode runs afterwards so it can
        // overwrite them. For example, "GameTournament" is not named "EndLess", but its mode still
        // sets endless to true.
        List<GameObject> roots = GpPlay(scene);
        GameManager game = roots.Select(r => r.GetComponent<GameManager>()).First(g => g != null);
        mode(game);
        // GpPlay copied endless to the UI before mode ran. Without this second copy,
        // GameTournament's UI would keep endless false while its GameManager has it true.
        game.uiGameplayController.endless = game.endless;
        // Extra roots are appended after every root of the play scene.
        roots.AddRange(more);
        return roots;
    }

    // The PvP match: the play scene with PvPGameManager for its GameManager, a card per player, the countdown,
    // the in-match chat.
    static List<GameObject> EpPvPPlay(string scene, int players)
    {
        // Builds the common play scene and then swaps its GameManager for a PvPGameManager on the
        // same object.
        List<GameObject> roots = GpPlay(scene);
        GameObject manager = roots.First(r => r.GetComponent<GameManager>() != null);
        GameManager plain = manager.GetComponent<GameManager>();
        PvPGameManager game = manager.AddComponent<PvPGameManager>();
        // Copies every instance field declared on GameManager itself, public and private, from the
        // plain component to the new one. Fields declared on GameManager's base types are left out
        // because of DeclaredOnly. SetValue accepts game only because it is also a GameManager.
        foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            f.SetValue(game, f.GetValue(plain));
        // Removed at once rather than at the end of the frame, so that GetComponent<GameManager>()
        // on this object afterwards can only find the PvP component.
        UnityEngine.Object.DestroyImmediate(plain);
        manager.AddComponent<PushPvPArenaBehaviour>();
        // For 2 players only multiPlayer is true, and for 4 only fourPvP; any other count leaves
        // both flags false.
        game.multiPlayer = players == 2;
        game.fourPvP = players == 4;
        game.endless = true;
        game.uiGameplayController.endless = true;
        game.countDown = Node<TextMesh>(game, "CountDown");
        game.playerInGames = Enumerable.Range(0, players).Select(i =>
        {
            PVPPlayerInGame card = Node<PVPPlayerInGame>(game, "PlayerInGame" + i);
            card.imgChange = Node<ImageChange>(card, "Ships", typeof(Image));
            // Each player card holds 44 ship sprites, Ship0 to Ship43.
            card.imgChange.listSprite = Enumerable.Range(0, 44).Select(n => EpSprite("Ship" + n)).ToArray();
            card.shipIcon = Node<Image>(card, "ShipIcon");
            card.lifes = Enumerable.Range(0, 3).Select(n => Node<Transform>(card, "Life" + n).gameObject).ToArray();
            card.wave = Node<Text>(card, "Wave");
            card.waveTime = Node<Text>(card, "WaveTime");
            card.nickname = Node<Text>(card, "Name");
            return card;
        }).ToArray();
        // The layout positions are the cards' own transforms, kept in player order.
        game.leaderPlayerLayoutPositions = game.playerInGames.Select(c => c.transform).ToArray();

        var chat = new GameObject("InGameChat");
        InGameChatManager chatManager = chat.AddComponent<InGameChatManager>();
        // Five emotion buttons, Emotion1 to Emotion5, and three mood buttons, Mood1 to Mood3.
        chatManager.emotionButtons = Enumerable.Range(1, 5).Select(i => Node<Button>(chatManager, "Emotion" + i, typeof(Image))).ToArray();
        chatManager.moodMsgButtons = Enumerable.Range(1, 3).Select(i => Node<Button>(chatManager, "Mood" + i, typeof(Image))).ToArray();
        // Two chat bubbles, MyMood and OptMood, which EpChatMood builds hidden.
        chatManager.myChatMood = EpChatMood(chatManager, "MyMood");
        chatManager.optChatMood = EpChatMood(chatManager, "OptMood");
        chatManager.replayAfterMatchStatus = Node<Text>(chatManager, "ReplayStatus");
        chatManager.goChatAfterMatchStatus = Node<Text>(chatManager, "GoChatStatus");
        roots.Add(chat);
        return roots;
    }

    static ChatMood EpChatMood(Component parent, string name)
    {
        ChatMood mood = Node<ChatMood>(parent, name);
        mood.message = Node<Text>(mood, "Message");
        mood.emotion = Node<ImageChange>(mood, "Emotion", typeof(Image));
        // The five emotion sprites, Emotion1 to Emotion5, line up one to one with the five emotion
        // buttons.
        mood.emotion.listSprite = Enumerable.Range(1, 5).Select(i => EpSprite("Emotion" + i)).ToArray();
        mood.gameObject.SetActive(false);
        return mood;
    }

    // The waiting room of 2 or 4 players: a card per player.
    static GameObject EpRoom(int players)
    {
        var root = new GameObject("Room");
        RoomManager room = root.AddComponent<RoomManager>();
        // One profile card per player, Player0 to Player{players-1}.
        room.playerProfiles = Enumerable.Range(0, players).Select(i => EpProfile(room, "Player" + i)).ToArray();
        // Six league slots, all of them left null.
        room.sprLeague = new Sprite[6];
        room.winPoint = Node<Text>(room, "WinPoint");
        room.losePoint = Node<Text>(room, "LosePoint");
        room.roomCode = Node<Text>(room, "RoomCode");
        room.countDownText = Node<Text>(room, "CountDown");
        room.champions = Node<Text>(room, "Champions");
        room.betAmount = Node<Text>(room, "BetAmount");
        // Both room-code groups start hidden.
        room.roomCodeUIGroup = EpHidden(room, "RoomCodeGroup");
        room.noRoomCodeUIGroup = EpHidden(room, "NoRoomCodeGroup");
        room.leaveButton = Node<Transform>(room, "Leave").gameObject;
        room.betIcon = Node<ImageChange>(room, "BetIcon", typeof(Image));
        room.imgLeagueIcon1 = Node<Image>(room, "League1");
        room.imgLeagueIcon2 = Node<Image>(room, "League2");
        room.Invite = Node<Button>(room, "Invite", typeof(Image));
        return root;
    }

    static PvPPlayerProfile EpProfile(Component room, string name)
    {
        PvPPlayerProfile p = Node<PvPPlayerProfile>(room, name);
        p.rankLayout = Node<ImageChange>(p, "RankLayout", typeof(Image));
        p.medal = Node<ImageChange>(p, "Medal", typeof(Image));
        p.stars = Enumerable.Range(0, 3).Select(i => Node<ImageChange>(p, "Star" + i, typeof(Image))).ToArray();
        p.avata = Node<ImageChange>(p, "Avatar", typeof(Image));
        // The room avatar holds 11 ship sprites, Ship0 to Ship10, while the in-match cards hold
        // 44.
        p.avata.listSprite = Enumerable.Range(0, 11).Select(i => EpSprite("Ship" + i)).ToArray();
        p.flag = Node<ImageChange>(p, "Flag", typeof(Image));
        p.flagCountry = Node<Image>(p, "FlagCountry");
        p.nickname = Node<Text>(p, "Name");
        p.cp = Node<Text>(p, "CP");
        p.win = Node<Text>(p, "Win");
        p.pvpPoint = Node<Text>(p, "Point");
        p.vip = Node<Text>(p, "Vip");
        p.arenaWin = Node<Text>(p, "ArenaWin");
        p.arenaRemainHeart = Node<Text>(p, "ArenaHeart");
        return p;
    }

    static GameObject EpRanking()
    {
        var root = new GameObject("PvPRanking");
        UIPVPRanking r = root.AddComponent<UIPVPRanking>();
        // The rank screen gets five badge sprites, three current and three next star markers (all
        // hidden), and two lists of ten player rows.
        r.listSprRank = Enumerable.Range(0, 5).Select(i => EpSprite("Badge" + i)).ToList();
        r.listStarUser = Enumerable.Range(0, 3).Select(i => EpHidden(r, "Star" + i)).ToList();
        r.listStarUserNext = Enumerable.Range(0, 3).Select(i => EpHidden(r, "StarNext" + i)).ToList();
        r.listPlayerGlobal = Enumerable.Range(0, 10).Select(i => EpPlayerRow(r, "Global" + i)).ToList();
        r.listPlayerRank = Enumerable.Range(0, 10).Select(i => EpPlayerRow(r, "Rank" + i)).ToList();
        r.rewardRank = EpHidden(r, "RewardRank");
        r.txtRankUser = Node<Text>(r, "RankUser");
        r.txtPointUser = Node<Text>(r, "PointUser");
        r.txtNameUser = Node<Text>(r, "NameUser");
        r.txtCurrentRank = Node<Text>(r, "CurrentRank");
        r.txtRewardRank = Node<Text>(r, "RewardRankText");
        r.progressBarPoint = Node<Image>(r, "Progress");
        r.imgBadgeUser = Node<Image>(r, "Badge");
        r.imgBadgeUserNext = Node<Image>(r, "BadgeNext");
        r.btnGlobal = Node<Button>(r, "Global", typeof(Image));
        r.btnRank = Node<Button>(r, "Rank", typeof(Image));
        r.btnShare = Node<Button>(r, "Share", typeof(Image));
        r.imgAvatarUser = Node<Image>(r, "Avatar");
        r.imgCurrentRank = Node<Image>(r, "CurrentRankBadge");
        // The reward icon is a child of the hidden RewardRank panel, so it shows only when that
        // panel is active.
        r.imgRewardRank = Node<Image>(r.rewardRank.transform, "RewardIcon");
        return root;
    }

    static GameObject EpRewardAll()
    {
        var root = new GameObject("UIRewardAll");
        UIRewardAll reward = root.AddComponent<UIRewardAll>();
        reward.uiReward = EpHidden(reward, "Reward");
        reward.uiRewardResult = EpHidden(reward, "Result");
        // Six item images sit under the hidden Reward panel and six result rows under the hidden
        // Result panel. The forty sprites, Reward0 to Reward39, are the icon list.
        reward.imgItem = Enumerable.Range(0, 6).Select(i => Node<Image>(reward.uiReward.transform, "Item" + i)).ToList();
        reward.itemReward = Enumerable.Range(0, 6).Select(i => Node<ItemRewardAll>(reward.uiRewardResult.transform, "Row" + i)).ToList();
        reward.sprItem = Enumerable.Range(0, 40).Select(i => EpSprite("Reward" + i)).ToList();
        return root;
    }

    static UIPlayerElement EpPlayerRow(Component parent, string name)
    {
        // Each row gets a ProfileBehaviour next to its UIPlayerElement.
        UIPlayerElement row = Node<UIPlayerElement>(parent, name, typeof(ProfileBehaviour));
        row.txtName = Node<Text>(row, "Name");
        row.txtPointPVP = Node<Text>(row, "Point");
        // The avatar image carries a Button as well.
        row.imgAvatar = Node<Image>(row, "Avatar", typeof(Button));
        row.imgRank = Node<Image>(row, "Badge");
        row.imgStar = Enumerable.Range(0, 3).Select(i => Node<Image>(row, "Star" + i)).ToList();
        row.gameObject.SetActive(false);
        return row;
    }

    static GameObject EpArenaHome()
    {
        var root = new GameObject("ArenaHome");
        UIArenaHome home = root.AddComponent<UIArenaHome>();
        // The intro, progress, victory and defeated panels are all children of UIArenaHome, and
        // each is kept as a GameObject field.
        UIArenaIntro intro = Node<UIArenaIntro>(home, "Intro");
        intro.joinButton = Node<Button>(intro, "Join");
        home.introArena = intro.gameObject;
        UIArenaProgress progress = Node<UIArenaProgress>(home, "Progress");
        progress.win = Node<Text>(progress, "Win");
        progress.hearts = Enumerable.Range(0, 3).Select(i => Node<Transform>(progress, "Heart" + i).gameObject).ToArray();
        progress.playButton = Node<Button>(progress, "Play");
        home.progressArena = progress.gameObject;
        home.victoryArena = EpArenaEnd(home, "Victory");
        home.defeatedArena = EpArenaEnd(home, "Defeated");
        // All four panels start hidden.
        foreach (GameObject panel in new[] { home.introArena, home.progressArena, home.victoryArena, home.defeatedArena }) panel.SetActive(false);
        return root;
    }

    static GameObject EpArenaEnd(Component home, string name)
    {
        UIArenaEnd end = Node<UIArenaEnd>(home, name);
        end.win = Node<Text>(end, "Win");
        end.hearts = Enumerable.Range(0, 3).Select(i => Node<Transform>(end, "Heart" + i).gameObject).ToArray();
        ArenaRewardManager reward = Node<ArenaRewardManager>(end, "Reward");
        // The reward texts are nested two levels down, at Gold/Amount and Crystals/Amount.
        reward.goldReward = Node<Text>(Node<Transform>(reward, "Gold"), "Amount");
        reward.crystalsReward = Node<Text>(Node<Transform>(reward, "Crystals"), "Amount");
        return end.gameObject;
    }

    static GameObject EpArenaLeaderBoard()
    {
        var root = new GameObject("ArenaLeaderBoard");
        // ReadTopPvPArenaBehaviour shares its root with the board.
        root.AddComponent<ReadTopPvPArenaBehaviour>();
        ArenaLeaderBoard board = root.AddComponent<ArenaLeaderBoard>();
        Transform content = Node<Transform>(board, "Content");
        board.Content = content;
        // Ten rows, Row0 to Row9, built under Content. They exist only as children of Content; no
        // array on the board holds them.
        for (int i = 0; i < 10; i++)
        {
            ArenaTopPlayerItem row = Node<ArenaTopPlayerItem>(content, "Row" + i, typeof(ProfileBehaviour));
            row.nickName = Node<Text>(row, "Name");
            row.rank = Node<Text>(row, "Rank");
            row.totalWin = Node<Text>(row, "Win");
            row.remainHeart = Node<Text>(row, "Hearts");
            row.flagCountry = Node<Image>(row, "Flag");
            row.avatar = Node<Image>(row, "Avatar", typeof(Button));
        }
        return root;
    }

    // The scene's roots, and the managers that the first scene keeps for the whole game when none is there yet.
    static List<GameObject> EpBoot(params GameObject[] roots) => Managers().Concat(roots).ToList();

    // ---- builders of this area
    static GameObject EpHidden(Component parent, string name)
    {
        // Made as a named child of parent and switched off before it is returned.
        GameObject go = Node<Transform>(parent, name).gameObject;
        go.SetActive(false);
        return go;
    }

    static Sprite EpSprite(string name)
    {
        // Each call creates its own 1×1 texture and sprite, which carries nothing but its name.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    static Text[] EpTexts(Component parent, int count) =>
        Enumerable.Range(0, count).Select(i => Node<Text>(parent, "Row" + i)).ToArray();
}
