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
    static readonly Dictionary<string, Func<List<GameObject>>> eventsPvP = new Dictionary<string, Func<List<GameObject>>>
    {
        ["Event"] = () => EpBoot(EventScene()),
        ["LoadingEvent"] = () => EpBoot(EpRoot<LoadingController>("Loading", l => l.isEvent = true, typeof(Image))),
        ["LoadingEndLessMulti"] = () => EpBoot(EpRoot<LoadingController>("Loading", l => l.multi = true, typeof(Image))),
        ["Loading4PlayerGame"] = () => EpBoot(EpRoot<LoadingController>("Loading", l => l.fourPlayer = true, typeof(Image))),
        ["MultiPlayerGame"] = () => EpPvPPlay("MultiPlayerGame", 2),
        ["4PlayerGame"] = () => EpPvPPlay("4PlayerGame", 4),
        ["GameTournament"] = () => EpPlay("GameTournament", g => { g.isTournament = true; g.endless = true; }, new GameObject("LevelManager", typeof(LevelManager))),
        ["LevelEvent"] = LevelEvent,
        ["Tournament"] = () => EpBoot(EpRoot<UITournament>("Tournament", EpTournament)),
        ["TournamentLeague"] = () => EpBoot(
            EpRoot<LeagueDectect>("League", l => { l.champions = EpChild<Text>(l, "Name"); l.leagueIcon = EpChild<ImageChange>(l, "LeagueIcon", typeof(Image)); }),
            EpRoot<UITournament>("TopAll", t => { t.allTournaments = true; EpTournament(t); })),
        ["BossWorldLoopy"] = BossWorldLoopy,
        ["EndLessChose"] = () => EpBoot(
            EpRoot<UIMultiplayer>("Multiplayer", m =>
            {
                m.fxMulti = EpHidden(m, "FxMulti");
                m.notiRewardPVP = EpHidden(m, "NotiRewardPVP");
            }),
            EpRoot<PvPModeManager>("PvPMode"),
            ChatCanvas(ScreenLocate.Multiplayer)),
        ["FindMatchMulti"] = () => EpBoot(EpRoom(2)),
        ["RoomPvP"] = () => EpBoot(EpRoom(4)),
        ["RoomArena"] = () => EpBoot(EpRoom(2)),
        ["PvPRanking"] = () => EpBoot(EpRanking(), EpRewardAll()),
        ["ArenaHome"] = () => EpBoot(EpArenaHome(), EpRoot<PvPModeManager>("PvPMode")),
        ["ArenaLeaderBoard"] = () => EpBoot(EpArenaLeaderBoard()),
    };

    static readonly bool eventsPvPPrefabs = EpRegisterPrefabs();

    static bool EpRegisterPrefabs()
    {
        // The arena's reward table: a row for each win count, and for 12 wins one for each heart left.
        Resources.Prefabs["Popups/ArenaRewardPopup"] = () =>
        {
            var root = new GameObject("ArenaRewardPopup");
            root.SetActive(false);
            ArenaRewardPopup popup = root.AddComponent<ArenaRewardPopup>();
            popup.listItem = Enumerable.Range(0, 15).Select(i =>
            {
                ArenaRewardItem row = EpChild<ArenaRewardItem>(popup, "Row" + i);
                row.index = EpChild<Text>(row, "Win");
                row.reward = EpChild<Text>(row, "Reward");
                row.iconGold = EpChild<ImageChange>(row, "Icon", typeof(Image));
                row.claimButton = EpChild<Button>(row, "Claim", typeof(Image));
                row.backgroundChange = EpChild<ImageChange>(row, "Background", typeof(Image));
                row.background = row.backgroundChange.GetComponent<Image>();
                row.remainHearts = Enumerable.Range(0, 3).Select(h => EpChild<Transform>(row, "Heart" + h).gameObject).ToArray();
                return row;
            }).ToArray();
            return root;
        };
        // The event's 20 levels: campaign waves, the last a boss of a level that has one.
        for (int n = 1; n <= 20; n++)
        {
            int level = n;
            Resources.Prefabs["DataEvent/Level" + level] = () =>
            {
                var go = new GameObject("EventLevel" + level);
                LevelManager manager = go.AddComponent<LevelManager>();
                manager.level = level;
                manager.waveLength = 5;
                manager.levelEvent = Enumerable.Range(1, 4).Select(i => (level * 4 + i) + "-" + i).Concat(new[] { (level * 4).ToString() }).ToArray();
                return go;
            };
        }
        return true;
    }

    static GameObject EventScene()
    {
        var root = new GameObject("EventManager");
        Manager m = root.AddComponent<Manager>();
        m.Main = EpChild<Transform>(m, "Main").gameObject;
        m.GiveGift = EpHidden(m, "GiveGift");
        m.Levelframe = EpHidden(m, "Levelframe");
        m.Leadboard = EpHidden(m, "Leadboard");
        m.Exchange = EpHidden(m, "Exchange");
        m.Iap = EpHidden(m, "Iap");
        m.framecoin = EpChild<Text>(m, "Coins");
        m.GiftCoin = EpChild<Text>(m.GiveGift.transform, "GiftCoin");
        m.GifCrystal = EpChild<Text>(m.GiveGift.transform, "GiftCrystal");
        m.Title = EpChild<Text>(m.GiveGift.transform, "Title");
        m.levelframe = EpChild<Image>(m.Levelframe.transform, "Progress");
        m.ProcessGame = EpChild<Text>(m.Levelframe.transform, "Level");
        m.RewardLevel = EpChild<Text>(m.Levelframe.transform, "RewardLevel");
        m.RewardWave = EpChild<Text>(m.Levelframe.transform, "RewardWave");
        m.topeventMain = Enumerable.Range(0, 3).Select(i => EpTopEvent(m.Main, "Top" + i, i)).ToArray();
        m.topeventleader = Enumerable.Range(0, 50).Select(i => EpTopEvent(m.Leadboard, "Row" + i, i)).ToArray();
        m.user = EpTopEvent(m.Leadboard, "User", -1);
        m.user.gameObject.SetActive(true);
        m.exchange = new[] { 1000, 5000 }.Select(coin =>
        {
            ExchangeAward e = EpChild<ExchangeAward>(m.Exchange.GetComponent<Transform>(), "Exchange" + coin);
            e.acoinexchange = coin;
            e.manager = m;
            return e;
        }).ToArray();
        return root;
    }

    static void EpTournament(UITournament t)
    {
        t.txtState = EpChild<Text>(t, "State");
        t.txtClock = EpChild<Text>(t, "Clock");
        t.txtMyRank = EpChild<Text>(t, "MyRank");
        t.txtPlayers = EpChild<Text>(t, "Players");
        t.rows = EpTexts(t, 10);
    }

    static TopEvent EpTopEvent(GameObject parent, string name, int index)
    {
        TopEvent row = EpChild<TopEvent>(parent.transform, name);
        row.index = index;
        row.Name = EpChild<Text>(row, "Name");
        row.Acoin = EpChild<Text>(row, "Coin");
        row.Level = EpChild<Text>(row, "Level");
        row.Avatar = EpChild<Image>(row, "Avatar");
        row.gameObject.SetActive(false);
        return row;
    }

    // An event level: a play scene whose end dialogs count the event coins.
    static List<GameObject> LevelEvent()
    {
        List<GameObject> roots = EpPlay("LevelEvent", g => g.isEvent = true);
        GameManager game = roots.Select(r => r.GetComponent<GameManager>()).First(g => g != null);
        UIGameplay ui = game.uiGameplayController;
        ui.isEvent = true;
        ui.dialogWin = EpEventEnd(ui, game, "DialogWinEvent", true);
        ui.dialogLose = EpEventEnd(ui, game, "DialogLoseEvent", false);
        return roots;
    }

    static GameObject EpEventEnd(UIGameplay ui, GameManager game, string name, bool win)
    {
        DialogEventGAme end = EpChild<DialogEventGAme>(ui, name);
        end.isWin = win;
        end.time = EpChild<Text>(end, "Time");
        end.eventCoin = EpChild<Text>(end, "Coins");
        end.bonus = EpChild<Text>(end, "Bonus");
        end.total = EpChild<Text>(end, "Total");
        end.ui = EpHidden(end, "Ui");
        end.timeC = game.timeController;
        end.gameObject.SetActive(false);
        return end.gameObject;
    }

    // The world boss: a play scene whose boss is the server's, the mini bosses' cup, the end screens of a turn.
    static List<GameObject> BossWorldLoopy()
    {
        List<GameObject> roots = EpPlay("BossWorldLoopy", g => g.isBossWorld = true,
            EpRoot<BossWorldCup>("BossWorldCup", c => c.miniBoss = Enumerable.Range(0, 3).Select(i => EpChild<Transform>(c, "MiniBoss" + i)).ToArray()));
        GameManager game = roots.Select(r => r.GetComponent<GameManager>()).First(g => g != null);
        game.boss1 = EpHidden(game, "WorldBoss1");
        game.boss2 = EpHidden(game, "WorldBoss2");
        UIGameplay ui = game.uiGameplayController;
        UiLoseBossWorld lose = EpChild<UiLoseBossWorld>(ui, "DialogLoseBossWorld");
        lose.txtTime = EpChild<Text>(lose, "Time");
        lose.txtTotalDame = EpChild<Text>(lose, "Damage");
        lose.Ui = EpHidden(lose, "Ui");
        lose.Home = EpChild<Button>(lose, "Home", typeof(Image));
        lose.time = game.timeController;
        lose.gameObject.SetActive(false);
        ui.dialogLose = lose.gameObject;
        UiWinBossWorld win = EpChild<UiWinBossWorld>(ui, "DialogOutOfTime");
        win.txtTime = EpChild<Text>(win, "Time");
        win.txtTotalDame = EpChild<Text>(win, "Damage");
        win.Ui = EpHidden(win, "Ui");
        win.Home = EpChild<Button>(win, "Home", typeof(Image));
        win.time = game.timeController;
        win.gameObject.SetActive(false);
        ui.dialogOutOfTime = win.gameObject;
        return roots;
    }

    // A play scene of the gameplay's making, its GameManager set for this mode.
    static List<GameObject> EpPlay(string scene, Action<GameManager> mode, params GameObject[] more)
    {
        List<GameObject> roots = GpPlay(scene);
        GameManager game = roots.Select(r => r.GetComponent<GameManager>()).First(g => g != null);
        mode(game);
        game.uiGameplayController.endless = game.endless;
        roots.AddRange(more);
        return roots;
    }

    // The PvP match: the play scene with PvPGameManager for its GameManager, a card per player, the countdown,
    // the in-match chat.
    static List<GameObject> EpPvPPlay(string scene, int players)
    {
        List<GameObject> roots = GpPlay(scene);
        GameObject manager = roots.First(r => r.GetComponent<GameManager>() != null);
        GameManager plain = manager.GetComponent<GameManager>();
        PvPGameManager game = manager.AddComponent<PvPGameManager>();
        foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            f.SetValue(game, f.GetValue(plain));
        UnityEngine.Object.DestroyImmediate(plain);
        manager.AddComponent<PushPvPArenaBehaviour>();
        game.multiPlayer = players == 2;
        game.fourPvP = players == 4;
        game.endless = true;
        game.uiGameplayController.endless = true;
        game.countDown = EpChild<TextMesh>(game, "CountDown");
        game.playerInGames = Enumerable.Range(0, players).Select(i =>
        {
            PVPPlayerInGame card = EpChild<PVPPlayerInGame>(game, "PlayerInGame" + i);
            card.imgChange = EpChild<ImageChange>(card, "Ships");
            card.imgChange.listSprite = Enumerable.Range(0, 44).Select(n => EpSprite("Ship" + n)).ToArray();
            card.shipIcon = EpChild<Image>(card, "ShipIcon");
            card.lifes = Enumerable.Range(0, 3).Select(n => EpChild<Transform>(card, "Life" + n).gameObject).ToArray();
            card.wave = EpChild<Text>(card, "Wave");
            card.waveTime = EpChild<Text>(card, "WaveTime");
            card.nickname = EpChild<Text>(card, "Name");
            return card;
        }).ToArray();
        game.leaderPlayerLayoutPositions = game.playerInGames.Select(c => c.transform).ToArray();

        var chat = new GameObject("InGameChat");
        InGameChatManager chatManager = chat.AddComponent<InGameChatManager>();
        chatManager.emotionButtons = Enumerable.Range(1, 5).Select(i => EpChild<Button>(chatManager, "Emotion" + i, typeof(Image))).ToArray();
        chatManager.moodMsgButtons = Enumerable.Range(1, 3).Select(i => EpChild<Button>(chatManager, "Mood" + i, typeof(Image))).ToArray();
        chatManager.myChatMood = EpChatMood(chatManager, "MyMood");
        chatManager.optChatMood = EpChatMood(chatManager, "OptMood");
        chatManager.replayAfterMatchStatus = EpChild<Text>(chatManager, "ReplayStatus");
        chatManager.goChatAfterMatchStatus = EpChild<Text>(chatManager, "GoChatStatus");
        roots.Add(chat);
        return roots;
    }

    static ChatMood EpChatMood(Component parent, string name)
    {
        ChatMood mood = EpChild<ChatMood>(parent, name);
        mood.message = EpChild<Text>(mood, "Message");
        mood.emotion = EpChild<ImageChange>(mood, "Emotion", typeof(Image));
        mood.emotion.listSprite = Enumerable.Range(1, 5).Select(i => EpSprite("Emotion" + i)).ToArray();
        mood.gameObject.SetActive(false);
        return mood;
    }

    // The waiting room of 2 or 4 players: a card per player.
    static GameObject EpRoom(int players)
    {
        var root = new GameObject("Room");
        RoomManager room = root.AddComponent<RoomManager>();
        room.playerProfiles = Enumerable.Range(0, players).Select(i => EpProfile(room, "Player" + i)).ToArray();
        room.sprLeague = new Sprite[6];
        room.winPoint = EpChild<Text>(room, "WinPoint");
        room.losePoint = EpChild<Text>(room, "LosePoint");
        room.roomCode = EpChild<Text>(room, "RoomCode");
        room.countDownText = EpChild<Text>(room, "CountDown");
        room.champions = EpChild<Text>(room, "Champions");
        room.betAmount = EpChild<Text>(room, "BetAmount");
        room.roomCodeUIGroup = EpHidden(room, "RoomCodeGroup");
        room.noRoomCodeUIGroup = EpHidden(room, "NoRoomCodeGroup");
        room.leaveButton = EpChild<Transform>(room, "Leave").gameObject;
        room.betIcon = EpChild<ImageChange>(room, "BetIcon", typeof(Image));
        room.imgLeagueIcon1 = EpChild<Image>(room, "League1");
        room.imgLeagueIcon2 = EpChild<Image>(room, "League2");
        room.Invite = EpChild<Button>(room, "Invite", typeof(Image));
        return root;
    }

    static PvPPlayerProfile EpProfile(Component room, string name)
    {
        PvPPlayerProfile p = EpChild<PvPPlayerProfile>(room, name);
        p.rankLayout = EpChild<ImageChange>(p, "RankLayout", typeof(Image));
        p.medal = EpChild<ImageChange>(p, "Medal", typeof(Image));
        p.stars = Enumerable.Range(0, 3).Select(i => EpChild<ImageChange>(p, "Star" + i, typeof(Image))).ToArray();
        p.avata = EpChild<ImageChange>(p, "Avatar", typeof(Image));
        p.avata.listSprite = Enumerable.Range(0, 11).Select(i => EpSprite("Ship" + i)).ToArray();
        p.flag = EpChild<ImageChange>(p, "Flag", typeof(Image));
        p.flagCountry = EpChild<Image>(p, "FlagCountry");
        p.nickname = EpChild<Text>(p, "Name");
        p.cp = EpChild<Text>(p, "CP");
        p.win = EpChild<Text>(p, "Win");
        p.pvpPoint = EpChild<Text>(p, "Point");
        p.vip = EpChild<Text>(p, "Vip");
        p.arenaWin = EpChild<Text>(p, "ArenaWin");
        p.arenaRemainHeart = EpChild<Text>(p, "ArenaHeart");
        return p;
    }

    static GameObject EpRanking()
    {
        var root = new GameObject("PvPRanking");
        UIPVPRanking r = root.AddComponent<UIPVPRanking>();
        r.listSprRank = Enumerable.Range(0, 5).Select(i => EpSprite("Badge" + i)).ToList();
        r.listStarUser = Enumerable.Range(0, 3).Select(i => EpHidden(r, "Star" + i)).ToList();
        r.listStarUserNext = Enumerable.Range(0, 3).Select(i => EpHidden(r, "StarNext" + i)).ToList();
        r.listPlayerGlobal = Enumerable.Range(0, 10).Select(i => EpPlayerRow(r, "Global" + i)).ToList();
        r.listPlayerRank = Enumerable.Range(0, 10).Select(i => EpPlayerRow(r, "Rank" + i)).ToList();
        r.rewardRank = EpHidden(r, "RewardRank");
        r.txtRankUser = EpChild<Text>(r, "RankUser");
        r.txtPointUser = EpChild<Text>(r, "PointUser");
        r.txtNameUser = EpChild<Text>(r, "NameUser");
        r.txtCurrentRank = EpChild<Text>(r, "CurrentRank");
        r.txtRewardRank = EpChild<Text>(r, "RewardRankText");
        r.progressBarPoint = EpChild<Image>(r, "Progress");
        r.imgBadgeUser = EpChild<Image>(r, "Badge");
        r.imgBadgeUserNext = EpChild<Image>(r, "BadgeNext");
        r.btnGlobal = EpChild<Button>(r, "Global", typeof(Image));
        r.btnRank = EpChild<Button>(r, "Rank", typeof(Image));
        r.btnShare = EpChild<Button>(r, "Share", typeof(Image));
        r.imgAvatarUser = EpChild<Image>(r, "Avatar");
        r.imgCurrentRank = EpChild<Image>(r, "CurrentRankBadge");
        r.imgRewardRank = EpChild<Image>(r.rewardRank.transform, "RewardIcon");
        return root;
    }

    static GameObject EpRewardAll()
    {
        var root = new GameObject("UIRewardAll");
        UIRewardAll reward = root.AddComponent<UIRewardAll>();
        reward.uiReward = EpHidden(reward, "Reward");
        reward.uiRewardResult = EpHidden(reward, "Result");
        reward.imgItem = Enumerable.Range(0, 6).Select(i => EpChild<Image>(reward.uiReward.transform, "Item" + i)).ToList();
        reward.itemReward = Enumerable.Range(0, 6).Select(i => EpChild<ItemRewardAll>(reward.uiRewardResult.transform, "Row" + i)).ToList();
        reward.sprItem = Enumerable.Range(0, 40).Select(i => EpSprite("Reward" + i)).ToList();
        return root;
    }

    static UIPlayerElement EpPlayerRow(Component parent, string name)
    {
        UIPlayerElement row = EpChild<UIPlayerElement>(parent, name);
        row.txtName = EpChild<Text>(row, "Name");
        row.txtPointPVP = EpChild<Text>(row, "Point");
        row.imgAvatar = EpChild<Image>(row, "Avatar");
        row.imgRank = EpChild<Image>(row, "Badge");
        row.imgStar = Enumerable.Range(0, 3).Select(i => EpChild<Image>(row, "Star" + i)).ToList();
        row.gameObject.SetActive(false);
        return row;
    }

    static GameObject EpArenaHome()
    {
        var root = new GameObject("ArenaHome");
        UIArenaHome home = root.AddComponent<UIArenaHome>();
        UIArenaIntro intro = EpChild<UIArenaIntro>(home, "Intro");
        intro.joinButton = EpChild<Button>(intro, "Join");
        home.introArena = intro.gameObject;
        UIArenaProgress progress = EpChild<UIArenaProgress>(home, "Progress");
        progress.win = EpChild<Text>(progress, "Win");
        progress.hearts = Enumerable.Range(0, 3).Select(i => EpChild<Transform>(progress, "Heart" + i).gameObject).ToArray();
        progress.playButton = EpChild<Button>(progress, "Play");
        home.progressArena = progress.gameObject;
        home.victoryArena = EpArenaEnd(home, "Victory");
        home.defeatedArena = EpArenaEnd(home, "Defeated");
        foreach (GameObject panel in new[] { home.introArena, home.progressArena, home.victoryArena, home.defeatedArena }) panel.SetActive(false);
        return root;
    }

    static GameObject EpArenaEnd(Component home, string name)
    {
        UIArenaEnd end = EpChild<UIArenaEnd>(home, name);
        end.win = EpChild<Text>(end, "Win");
        end.hearts = Enumerable.Range(0, 3).Select(i => EpChild<Transform>(end, "Heart" + i).gameObject).ToArray();
        ArenaRewardManager reward = EpChild<ArenaRewardManager>(end, "Reward");
        reward.goldReward = EpChild<Text>(EpChild<Transform>(reward, "Gold"), "Amount");
        reward.crystalsReward = EpChild<Text>(EpChild<Transform>(reward, "Crystals"), "Amount");
        return end.gameObject;
    }

    static GameObject EpArenaLeaderBoard()
    {
        var root = new GameObject("ArenaLeaderBoard");
        root.AddComponent<ReadTopPvPArenaBehaviour>();
        ArenaLeaderBoard board = root.AddComponent<ArenaLeaderBoard>();
        Transform content = EpChild<Transform>(board, "Content");
        board.Content = content;
        for (int i = 0; i < 10; i++)
        {
            ArenaTopPlayerItem row = EpChild<ArenaTopPlayerItem>(content, "Row" + i, typeof(ProfileBehaviour));
            row.nickName = EpChild<Text>(row, "Name");
            row.rank = EpChild<Text>(row, "Rank");
            row.totalWin = EpChild<Text>(row, "Win");
            row.remainHeart = EpChild<Text>(row, "Hearts");
            row.flagCountry = EpChild<Image>(row, "Flag");
            row.avatar = EpChild<Image>(row, "Avatar", typeof(Button));
        }
        return root;
    }

    // The scene's roots, and the managers that the first scene keeps for the whole game when none is there yet.
    static List<GameObject> EpBoot(params GameObject[] roots) => Managers().Concat(roots).ToList();

    // ---- builders of this area
    static GameObject EpRoot<T>(string name, Action<T> set = null, params Type[] more) where T : Component
    {
        var go = new GameObject(name, more);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return go;
    }

    static T EpChild<T>(Component parent, string name, params Type[] more) where T : Component =>
        EpChild<T>(parent.transform, name, more);

    static T EpChild<T>(Transform parent, string name, params Type[] more) where T : Component
    {
        var go = new GameObject(name, more);
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static GameObject EpHidden(Component parent, string name)
    {
        GameObject go = EpChild<Transform>(parent, name).gameObject;
        go.SetActive(false);
        return go;
    }

    static Sprite EpSprite(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    static Text[] EpTexts(Component parent, int count) =>
        Enumerable.Range(0, count).Select(i => EpChild<Text>(parent, "Row" + i)).ToArray();
}
