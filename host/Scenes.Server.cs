// The scenes and popups of the server area: the legacy leaderboard "NewLeaderBoard" (global and friends rows,
// the row's detail panel, the endless top) and the gift code's award scene "Gift"; the popups whose lists the
// jobs index (UIFriendLeaderboard, SavedGamePopup) and the server's message (UIDialogMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    const int LeaderboardRows = 50;

    static readonly Dictionary<string, Func<List<GameObject>>> server = new Dictionary<string, Func<List<GameObject>>>
    {
        ["NewLeaderBoard"] = () => new List<GameObject> { LegacyLeaderboard(), DetailPanel(), EndlessTop() },
        ["Gift"] = () => new List<GameObject> { GiftAward() },
    };

    // Registered when the host loads, so that a popup made before any scene finds its prefab.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterServerPrefabs()
    {
        Resources.Prefabs["Popups/UIFriendLeaderboard"] = FriendLeaderboardPopup;
        Resources.Prefabs["Popups/SavedGamePopup"] = () =>
        {
            var popup = new GameObject("SavedGamePopup").AddComponent<SavedGamePopup>();
            popup.oldGameStateItem = Node<GameStateItem>(popup, "Old");
            popup.currentGameStateItem = Node<GameStateItem>(popup, "Current");
            return popup.gameObject;
        };
        // The server's message: its text, OK, and the page button, hidden until Start sees a message with a page.
        Resources.Prefabs["Popups/UIDialogMessage"] = () =>
        {
            var popup = new GameObject("UIDialogMessage").AddComponent<UIDialogMessage>();
            popup.gameObject.SetActive(false);
            popup.txtContent = Node<Text>(popup, "Content");
            popup.btnOk = Node<Button>(popup, "Ok");
            popup.btnGoPage = Node<Button>(popup, "GoPage");
            popup.btnGoPage.gameObject.SetActive(false);
            return popup.gameObject;
        };
    }

    static T[] Many<T>(Component parent, string name, int count) where T : Component =>
        Enumerable.Range(1, count).Select(i => Node<T>(parent, name + i)).ToArray();

    // Tabs (friends, global, local) over a scroll list of rows; a row clicked opens the detail panel "Show".
    static GameObject LegacyLeaderboard()
    {
        var manager = new GameObject("LeaderBoardManager").AddComponent<LeaderBoardManager>();
        manager.friends = Node<EventClickButton>(manager, "Friends");
        manager.global = Node<EventClickButton>(manager, "Global");
        manager.local = Node<EventClickButton>(manager, "Local");
        manager.spriteFriends = manager.friends.gameObject.AddComponent<SpriteRenderer>();
        manager.spriteGlobal = manager.global.gameObject.AddComponent<SpriteRenderer>();
        manager.spriteLocal = manager.local.gameObject.AddComponent<SpriteRenderer>();
        manager.scrollrect = Node<ScrollRect>(manager, "Scroll");
        manager.scrollrect.content = (RectTransform)Node<demo>(manager.scrollrect, "Content").transform;
        manager.a = manager.scrollrect.content.GetComponent<demo>();
        manager.a.rows = Many<leaderboad>(manager.a, "Row", LeaderboardRows);
        foreach (leaderboad row in manager.a.rows)
        {
            row.avatar = Node<SpriteRenderer>(row, "Avatar");
            row.gameObject.AddComponent<BoxCollider2D>();
            row.gameObject.AddComponent<ShowDetailUser>().infor = row;
        }
        return manager.gameObject;
    }

    static GameObject DetailPanel()
    {
        var detail = new GameObject("Detail").AddComponent<ButonClose>();
        detail.avatar = Node<SpriteRenderer>(detail, "Avatar");
        return Root("Show", detail.gameObject);
    }

    // The endless mode's best players: one row per rank, shown as GAMESTATE.ENDLESS holds them.
    static GameObject EndlessTop()
    {
        var top = new GameObject("EndlessTop").AddComponent<ControllerEndLess>();
        top.listUser = Many<Endless>(top, "Rank", ReadTopEndless.SIZE).Select((row, i) =>
        {
            row.rank = i + 1;
            row.gameObject.SetActive(false);
            return row.gameObject;
        }).ToArray();
        return top.gameObject;
    }

    static readonly string[] giftCards = { "CardSheildTime", "CardTimeSuper", "CardDamage", "CardPower", "CardSnowBullet",
        "CardSnowEnemy", "CardBombDamage", "CardDroneTime", "CardQuestDrop", "CardLuckyShip" };

    static GameObject GiftAward()
    {
        var gift = new GameObject("Gift").AddComponent<ManagerGift>();
        gift.Tit = Node<Text>(gift, "Title");
        gift.Ten = Node<Text>(gift, "Set2Name");
        gift.Ten_set3 = Node<Text>(gift, "Set3Name");
        gift.khung = Node<Image>(gift, "Set2Frame");
        gift.nhan = Node<Image>(gift, "Set2Picture");
        gift.anh = Node<Image>(gift, "Set3Picture");
        gift.data1 = Many<Text>(gift, "Amount", 3);
        gift.sprite1 = Many<Image>(gift, "Item", 3);
        gift._set1 = Enumerable.Range(0, gift._set1.Length).Select(i => new InforSet1()).ToArray();
        // The second set: the ten cards (CardManager's keys) at bronze, silver, then gold, each setting its card's
        // pref to its grade; the third set: the four skins of each of the ten ships, each owned by its "Skin" pref.
        gift._set2 = Enumerable.Range(0, gift._set2.Length).Select(i => new InforSet2
        {
            nameindex = giftCards[i % 10],
            index = 1 + i / 10,
            name = giftCards[i % 10].Substring(4) + " " + new[] { "Bronze", "Silver", "Gold" }[i / 10],
        }).ToArray();
        gift._set3 = Enumerable.Range(0, gift._set3.Length).Select(i => new InforSet3
        {
            nameindex = "Skin" + (i / 4 + 1) + (i % 4 + 1),
            name = "Ship " + (i / 4 + 1) + " Skin " + (i % 4 + 1),
        }).ToArray();
        return gift.gameObject;
    }

    // Another player's profile: ten ships, their skins, seven drones and ten cards.
    static GameObject FriendLeaderboardPopup()
    {
        var popup = new GameObject("UIFriendLeaderboard").AddComponent<UIFriendLeaderboard>();
        popup.gameObject.SetActive(false);
        popup.imgAvatar = Node<Image>(popup, "Avatar");
        popup.imgSpaceship = Node<Image>(popup, "Spaceship");
        popup.avatarClan = Node<Image>(popup, "ClanAvatar");
        popup.listSpaceshipObject = Enumerable.Range(1, 10).Select(i => Node<Transform>(popup, "Ship" + i).gameObject).ToList();
        foreach (GameObject ship in popup.listSpaceshipObject) ship.SetActive(false);
        popup.spaceShip = Many<Image>(popup, "OwnedShip", 10).ToList();
        popup.skinSpaceShip = Enumerable.Range(0, 10).Select(i => new SkinSpaceShip()).ToList();
        popup.miniShip = Many<Image>(popup, "Drone", 7).ToList();
        popup.borderCard = Many<Image>(popup, "CardBorder", 10).ToList();
        popup.iconCard = Many<Image>(popup, "CardIcon", 10).ToList();
        popup.activeIconCard = Enumerable.Range(1, 10).Select(i => new Sprite { name = "Card" + i }).ToList();
        popup.typeCard = Enumerable.Range(1, 4).Select(i => new Sprite { name = "CardType" + i }).ToList();
        return popup.gameObject;
    }
}
