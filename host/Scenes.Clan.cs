// The clan scenes: "LoadingClan" (the loading screen that DungRequestBehaviour.InitClan opens, its
// LoadingController set to isClan) and "ClanHome" with ClanHomeManager, its tabs, lists and popups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps a scene name to a builder that makes that scene's root objects anew on each call.
    /// LoadingClan has a single root.
    /// </summary>
    static readonly Dictionary<string, Func<List<GameObject>>> clan = new Dictionary<string, Func<List<GameObject>>>
    {
        ["LoadingClan"] = () => new List<GameObject> { Root("Loading", Child<LoadingController>("Bar", l => l.isClan = true, typeof(Image))) },
        ["ClanHome"] = ClanHome,
    };

    // The clan shop's packs (PopupShop.AddItem) and their prices in the member's clan gold.
    static readonly int[] clanShopPrices = { 10, 20, 100, 100, 100, 100, 100, 100, 100, 100, 150, 150, 150, 150, 150, 150, 50, 50, 50, 50 };

    // A friend's clan (UIClanInfor) opens from the profile popup in any scene: its member list is part of it.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterClanPrefabs()
    {
        // The module initializer registers a factory, and each call to it builds a new, inactive
        // popup.
        Resources.Prefabs["Popups/UIClanInfor"] = () =>
        {
            GameObject root = new GameObject("UIClanInfor");
            root.SetActive(false);
            UIClanInfor popup = root.AddComponent<UIClanInfor>();
            popup.handlerListClanInfor = Node<HandleListMemberInfor>(root, "Members");
            // The popup's member list holds 20 rows, ShowMemberInfor0 to ShowMemberInfor19, under
            // the Members holder.
            popup.handlerListClanInfor.listMember = ClanRows<ShowMemberInfor>(popup.handlerListClanInfor.gameObject, 20);
            return root;
        };
    }

    static List<GameObject> ClanHome()
    {
        var roots = Managers();
        roots.Add(new GameObject("ChatPanel", typeof(ChatPanelManager)));
        // The last root is the chat panel just added. It is the only chat piece this scene holds,
        // and it is set to the clan location.
        roots[roots.Count - 1].GetComponent<ChatPanelManager>().screenLocate = ScreenLocate.Clan;

        GameObject home = new GameObject("ClanHome");
        roots.Add(home);
        ClanHomeManager m = home.AddComponent<ClanHomeManager>();
        // listObjectMain and listBtnMain are built in the same order, so index i of one matches
        // index i of the other. Each button is named after its tab, for example MyClanTabButton.
        GameObject[] tabs = { Obj(home, "MyClanTab"), Obj(home, "SearchTab"), Obj(home, "ClansTab") };
        m.listObjectMain = tabs.ToList();
        m.listBtnMain = tabs.Select(t => Node<Image>(home, t.name + "Button")).ToList();
        // Both the member view and the no-clan view sit under the first tab.
        m.myClan = Obj(tabs[0], "MyClan");
        m.noClan = Obj(tabs[0], "NoClan");
        m.uiNoClan = Node<UINoClan>(m.noClan, "UINoClan");
        m.uiNoClan.btnCreate = Node<Button>(m.uiNoClan.gameObject, "Create");
        // Create opens the create-clan popup through ShowCreatClan, and Join switches to the clans
        // list through ButtonClans.
        m.uiNoClan.btnCreate.onClick.AddListener(m.ShowCreatClan);
        m.uiNoClan.btnJoin = Node<Button>(m.uiNoClan.gameObject, "Join");
        m.uiNoClan.btnJoin.onClick.AddListener(m.ButtonClans);
        m.btnRewardClan = Node<Button>(Obj(m.myClan, "RewardClan"), "BtnRewardClan");
        m.btnRewardClan.gameObject.AddComponent<Animator>();
        // The search and random lists hold 10 clan rows each, and the top-clan list below holds
        // 20.
        m.ListClanSearch = ClanList(tabs[1], "SearchList", 10);
        m.handleListFethClanRandom = ClanList(tabs[2], "RandomList", 10);

        m.popupEditClan = ClanPopup<PopupEditClan>(home);
        m.popupTopClan = ClanPopup<PopupTopClan>(home);
        m.popupTopClan.listClan = ClanList(m.popupTopClan.gameObject, "TopList", 20);
        m.popupTopMember = ClanPopup<PopupTopMember>(home);
        m.popupTopMember.listMember = Node<HandleListMemberInfor>(m.popupTopMember.gameObject, "Members");
        m.popupTopMember.listMember.listMember = ClanRows<ShowMemberInfor>(m.popupTopMember.listMember.gameObject, 20);
        // The other clan's detail popup has the same member-list shape as the top-member popup: a
        // Members holder with 20 rows.
        m.popupTopMemberOtherClan = ClanPopup<ShowClanDetailInfor>(home);
        m.popupTopMemberOtherClan.listMember = Node<HandleListMemberInfor>(m.popupTopMemberOtherClan.gameObject, "Members");
        m.popupTopMemberOtherClan.listMember.listMember = ClanRows<ShowMemberInfor>(m.popupTopMemberOtherClan.listMember.gameObject, 20);
        m.popupNotification = ClanPopup<PopupNotification>(home);
        m.PopupChooseAvatar = ClanPopup<PopupChooseAvatar>(home);
        // Both button lists are named Button0 to Button19, and both mark lists Item0 to Item19,
        // under the same popup, so names repeat there. The four lists are told apart only by the
        // fields that hold them.
        m.PopupChooseAvatar.btnChooserAvatar = ClanRows<Button>(m.PopupChooseAvatar.gameObject, 20);
        m.PopupChooseAvatar.isChoose = ClanObjs(m.PopupChooseAvatar.gameObject, 20);
        m.PopupChooseAvatar.btnChooserAvatarPremium = ClanRows<Button>(m.PopupChooseAvatar.gameObject, 20);
        m.PopupChooseAvatar.isChoosePremium = ClanObjs(m.PopupChooseAvatar.gameObject, 20);
        m.popupCreatClan = ClanPopup<PopupCreatClan>(home);
        m.popupDonate = ClanPopup<PopupDonate>(home);
        m.popupShop = ClanPopup<PopupShop>(home);
        // Row i gets pack id i + 1 and clanShopPrices[i]. For example, row 0 is pack 1 at 10 and
        // row 10 is pack 11 at 150. The 20 rows match the 20 prices, and a larger count would run
        // past the array.
        m.popupShop.exClan = ClanRows<ExchangeIteClan>(m.popupShop.gameObject, 20, (item, i) => { item.idpack = i + 1; item.price = clanShopPrices[i]; });
        m.popupReward = ClanPopup<PopupReward>(home);
        m.popupSentListAskJoinClan = ClanPopup<PopupSentListAskJoinClan>(home);
        m.popupSentListAskJoinClan.listJoinClanRequest = ClanRows<JoinClanRequets>(m.popupSentListAskJoinClan.gameObject, 10);
        m.popupListAskJoinClan = ClanPopup<PopupListAskJoinClan>(home);
        m.popupListAskJoinClan.listMember = ClanRows<ShowRequestJoinClan>(m.popupListAskJoinClan.gameObject, 10);
        m.popupClanPointReward = ClanPopup<PopupClanPointReward>(home);
        // The clan point reward popup gets three parallel lists of 10: selected backgrounds,
        // received backgrounds and receive buttons.
        m.popupClanPointReward.bgSelect = ClanObjs(m.popupClanPointReward.gameObject, 10);
        m.popupClanPointReward.bgReceived = ClanObjs(m.popupClanPointReward.gameObject, 10);
        m.popupClanPointReward.btnReceive = ClanRows<Button>(m.popupClanPointReward.gameObject, 10);
        // The two PopupClan popups are named explicitly, since the type-name default would give
        // both the same name.
        m.popupWhatIsClanPoint = ClanPopup<PopupClan>(home, "WhatIsClanPoint");
        m.popupWhatIsClanGold = ClanPopup<PopupClan>(home, "WhatIsClanGold");
        m.popupExpand = ClanPopup<PopupExpandClan>(home);
        return roots;
    }

    /// <summary>
    /// Children are named from zero, Item0 up to Item(count − 1).
    /// </summary>
    static List<GameObject> ClanObjs(GameObject parent, int count) => Enumerable.Range(0, count).Select(i => Obj(parent, "Item" + i)).ToList();


    // A popup of the scene: hidden until the manager shows it.
    static T ClanPopup<T>(GameObject parent, string name = null) where T : Component
    {
        // Without a name, the popup's object takes its type name, for example PopupShop.
        T popup = Node<T>(parent, name ?? typeof(T).Name);
        popup.gameObject.SetActive(false);
        return popup;
    }

    static List<T> ClanRows<T>(GameObject parent, int count, Action<T, int> set = null) where T : Component
    {
        var rows = new List<T>();
        for (int i = 0; i < count; i++)
        {
            // Rows are named by type plus index from zero, for example ShowClanInfor0. The
            // optional setter gets the row and its index before the row is added to the list.
            T row = Node<T>(parent, typeof(T).Name + i);
            set?.Invoke(row, i);
            rows.Add(row);
        }
        return rows;
    }

    static HandleListClanInfor ClanList(GameObject parent, string name, int rows)
    {
        HandleListClanInfor list = Node<HandleListClanInfor>(parent, name);
        // Every clan row starts hidden.
        list.listClan = ClanRows<ShowClanInfor>(list.gameObject, rows, (row, i) => row.gameObject.SetActive(false));
        return list;
    }
}
