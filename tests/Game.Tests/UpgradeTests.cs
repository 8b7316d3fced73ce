// Ship upgrades, skins, drones, the ship picker and the legacy sprite buttons.
using System;
using System.Linq;
using ABIPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    // The Upgrade scene for a player at this level with this gold and crystal, owning ships 1-3 (and more).
    static IconPickUpgrade Start(int level, int gold = 0, int crystal = 0, params int[] ships)
    {
        // Static ItemManager fields outlive a scene load and a test, so any ship recommendation or
        // try-now choice left by an earlier test is cleared here before the scene reads them.
        Play.Fresh();
        ItemManager.vip = 0;
        ItemManager.shipRecommend = ItemManager.shipTryNow = ItemManager.skinTryNow = ItemManager.miniShipTryNow = 0;
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("TotalCrystal", crystal);
        // Ships 1, 2 and 3 are always owned; the extra ship numbers are added on top, and a
        // repeated number just writes 1 again.
        foreach (int ship in new[] { 1, 2, 3 }.Concat(ships)) PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(ship), 1);
        // Waits for localization so that text asserted later is already translated; the scene then
        // gets two frames to build its groups before the picker is looked up.
        Assert.True(EngineLoop.RunUntil(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady()));
        Play.Scene("Upgrade");
        EngineLoop.Run(2);
        return Play.Find<IconPickUpgrade>();
    }

    // The ship shown in the carousel (a click on its icon) and one of its buttons.
    static UpgradeWP Button(int ship, string name)
    {
        IconPickUpgrade pick = Play.Find<IconPickUpgrade>();
        ((Button)typeof(IconPickUpgrade).GetField("spaceship" + ship).GetValue(pick)).onClick.Invoke();
        // includeInactive is true so buttons on hidden objects are found too; First throws if the
        // group has no button with that name.
        return pick.transform.Find("GroupSpaceship" + ship).GetComponentsInChildren<UpgradeWP>(true).First(w => w.name == name);
    }

    // A click on an upgrade button, when it takes clicks.
    static void Click(UpgradeWP wp)
    {
        Button button = wp.GetComponent<Button>();
        // A button that is not interactable is skipped silently, so a click made too early or past
        // a cap changes nothing instead of failing the test.
        if (button.interactable) button.onClick.Invoke();
    }

    /// <summary>
    /// Returns null while the confirm dialog is hidden, so comparing it with an expected message
    /// fails when no dialog came up.
    /// </summary>
    static string Message()
    {
        DialogConfirm dialog = DialogConfirm.Instance;
        return dialog.gameObject.activeSelf ? dialog.txtMessage.text : null;
    }

    [Fact]
    public void CarouselOpensAtTheBestShipAndSteps()
    {
        // Level 15 with ship 4 owned: the carousel should open on ship 4 with its combat power
        // shown.
        IconPickUpgrade pick = Start(level: 15, gold: 30000, ships: 4);

        Assert.True(pick.groupSpaceship4.activeSelf);
        Assert.Equal(ItemManager.combatPower.ToString("n0"), pick.txtCP.text);
        Assert.Equal("Combat power:", pick.txtCombatPower.text);
        Assert.True(pick.listNotiUnlock[4].activeSelf);   // ship 5 opens at level 12 and 20,000 gold is there
        Assert.False(pick.listNotiUnlock[5].activeSelf);  // ship 6 needs level 20

        // Next moves one ship forward (4 to 5); two Back clicks then land on ship 3.
        pick.next.onClick.Invoke();
        Assert.True(pick.groupSpaceship5.activeSelf);
        Assert.False(pick.groupSpaceship4.activeSelf);
        pick.back.onClick.Invoke();
        pick.back.onClick.Invoke();
        Assert.True(pick.groupSpaceship3.activeSelf);
    }

    [Fact]
    public void ShipIsUnlockedByGoldRefusedWhenShortAndUnpaidFromTheStore()
    {
        // With 25,000 gold, unlocking ship 5 takes 20,000 and leaves 5,000; the unlock group then
        // hides.
        IconPickUpgrade pick = Start(level: 15, gold: 25000);
        UpgradeWP byGold = Button(5, "Unlock");
        byGold.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("SpaceShip5"));
        Assert.Equal(5000, PlayerPrefs.GetInt("Gold"));
        Assert.False(byGold.transform.parent.gameObject.activeSelf);

        // The 5,000 left is below ship 4's gold price, so the unlock is refused with a message and
        // the pref stays 0.
        Button(4, "Unlock").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Not enough gold!", Message());
        Assert.Equal(0, PlayerPrefs.GetInt("SpaceShip4"));
        // The dialog is hidden so that the next Message call reads only a dialog raised by the
        // store button.
        DialogConfirm.Instance.Hide();

        EngineLoop.Run(2);
        // Buying ship 4 from the store ends in "Payment failed!" and leaves it locked.
        Button(4, "UnlockInapp").GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(2);
        Assert.Equal("Payment failed!", Message());
        Assert.Equal(0, PlayerPrefs.GetInt("SpaceShip4"));
    }

    [Fact]
    public void PowerAndLimitRiseToTheirCapsAtTheirCost()
    {
        Start(level: 50, gold: 1000000, crystal: 100);
        UpgradeWP power = Button(1, "Power");
        UpgradeWP limit = Button(1, "Limit");
        // Each loop round clicks both upgrades; twelve rounds are more than the caps allow, and
        // Click skips a button once it is no longer interactable.
        for (int i = 0; i < 12; i++)
        {
            Click(power);
            // More than two seconds of game time pass between clicks so that each step is finished
            // before the next click is tried.
            EngineLoop.RunSeconds(2.1f);
            Click(limit);
            EngineLoop.RunSeconds(2.1f);
        }
        Assert.False(power.GetComponent<Button>().interactable);

        Assert.Equal(10, PlayerPrefs.GetInt("PowerUpShip1"));
        Assert.Equal(3, PlayerPrefs.GetInt("LimitPower1"));
        // The expected totals add up the price of every step taken: three crystal charges (20, 25,
        // 30) and two series of gold prices, one with seven steps and one with three.
        Assert.Equal(100 - 20 - 25 - 30, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal(1000000 - (1000 + 3000 + 8000 + 12000 + 16000 + 20000 + 24000) - (1000 + 20000 + 50000), PlayerPrefs.GetInt("Gold"));
        Assert.Equal("Max", power.txtTile.text);
    }

    [Fact]
    public void UpgradeWaitsForTheLevelItNeeds()
    {
        // At level 5 the first two power steps of ship 2 go through; the third is refused with a
        // message naming level 7.
        Start(level: 5, gold: 100000);
        UpgradeWP power = Button(2, "Power");
        Click(power);
        EngineLoop.RunSeconds(2.1f);
        Click(power);
        EngineLoop.RunSeconds(2.1f);
        Click(power);

        Assert.Equal(2, PlayerPrefs.GetInt("PowerUpShip2"));
        Assert.Equal("Pass level 7 of the campaign first!", Message());
    }

    [Fact]
    public void DroneIsUnlockedByTicketsAndGoldAndUpgradedByPieces()
    {
        // 3,000 gold, 10 drone tickets and 5 pieces are the starting funds for the drone tab.
        Start(level: 10, gold: 3000);
        Singleton<ItemManager>.Instance.SetTicketMiniship(10);
        Singleton<ItemManager>.Instance.AddPiece(5);
        UIUpgradeShip ui = UIUpgradeShip.instance;
        ui.tabMiniShip.onClick.Invoke();
        UIMiniShip drone = UIMiniShip.instance;

        // Unlocking drone 1 by ticket spends all 10 tickets and 2,000 gold (3,000 to 1,000).
        drone.btnUnlockTicket.onClick.Invoke();
        Assert.Equal(1, Singleton<ItemManager>.Instance.GetMiniShip(1));
        Assert.Equal(0, Singleton<ItemManager>.Instance.GetTicketMiniship());
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));

        // One piece upgrade raises drone 1's power to 1 and uses one piece (5 to 4).
        drone.btnUpgradePiece.onClick.Invoke();
        Assert.Equal(1, Singleton<ItemManager>.Instance.GetPowerMiniShip(1));
        Assert.Equal(4, Singleton<ItemManager>.Instance.GetPiece());

        EngineLoop.RunSeconds(2.1f);
        // The next drone needs tickets too, and none are left after the first unlock, so it is
        // refused.
        ui.btnNext.onClick.Invoke();
        drone.btnUnlockTicket.onClick.Invoke();
        Assert.Equal("Not enough drone tickets to unlock!", Message());
    }

    [Fact]
    public void SkinIsBoughtWithCrystalThenWorn()
    {
        // Ship 2's default skin is already worn; its next skin is bought for 50 of the 60
        // crystals.
        IconPickUpgrade pick = Start(level: 10, crystal: 60);
        pick.spaceship2.onClick.Invoke();
        pick.btnSkin.onClick.Invoke();
        SkinController skin = pick.skin2.GetComponent<SkinController>();
        Assert.Equal("In use", skin.txtBuy.text);

        skin.next.onClick.Invoke();
        Assert.Equal("Get", skin.txtBuy.text);
        // The buy button goes through three states: Get buys (Skin21 set, 10 crystals left), Equip
        // wears the skin (SkinActive2 is 1), then In use.
        skin.btnBuy.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("Skin21"));
        Assert.Equal(10, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal("Equip", skin.txtBuy.text);

        skin.btnBuy.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("SkinActive2"));
        Assert.Equal("In use", skin.txtBuy.text);

        // Try now records ship 2 with skin 1 in the static try-now fields.
        skin.tryNow.onClick.Invoke();
        Assert.Equal(2, ItemManager.shipTryNow);
        Assert.Equal(1, ItemManager.skinTryNow);
    }

    [Fact]
    public void UpgradeNoticeOnHomeOnlyForAPayableStepAtItsShipsPrice()
    {
        // Ship 1's next power step costs 3,000, ship 2's first power and limit steps 2,000 each; ship 3 is full.
        Play.Home(5, () =>
        {
            // At 1,500 gold no step is payable, since the cheapest (ship 2's) costs 2,000, so
            // neither notice shows.
            PlayerPrefs.SetInt("Gold", 1500);
            for (int ship = 1; ship <= 3; ship++) PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(ship), 1);
            PlayerPrefs.SetInt("LimitPower1", 3);
            PlayerPrefs.SetInt("LimitPower3", 3);
            PlayerPrefs.SetInt("PowerUpShip1", 1);
            PlayerPrefs.SetInt("PowerUpShip3", 10);
        });
        CheckNotiUpgrade notice = Play.Find<CheckNotiUpgrade>();
        Assert.False(notice.notiUnlock.activeSelf);
        Assert.False(notice.notiUpgrade.activeSelf);

        // 2,500 gold pays ship 2's 2,000 step but not ship 1's 3,000, so the upgrade notice comes
        // only from ship 2.
        PlayerPrefs.SetInt("Gold", 2500);
        Play.ToHome();
        Assert.True(Play.Find<CheckNotiUpgrade>().notiUpgrade.activeSelf);
        Assert.True(ItemManager.isShowNotiUpgradeHome);
    }

    [Fact]
    public void ShipPickerCountsVipShipsAndSellsOneForGold()
    {
        Play.Fresh();
        ItemManager.startShip = 0;
        PlayerPrefs.SetInt("PointVip", 5);   // VIP 3
        PlayerPrefs.SetInt("Level", 12);
        PlayerPrefs.SetInt("Gold", 5000);
        // NumSpaceship4 at 0 makes a slot show a count of x0, so picking it needs a purchase.
        PlayerPrefs.SetInt("NumSpaceship4", 0);
        Assert.True(EngineLoop.RunUntil(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady()));
        Play.Scene("ChoseLevel");
        // The custom item popup is opened and shown with false before the ship picker is opened on
        // top.
        SingletonPopup<UICustomItem>.Instance.Show(false);
        UIChooseSpaceship picker = SingletonPopup<UIChooseSpaceship>.Instance;
        picker.Show();
        EngineLoop.Run(2);

        Assert.Equal("∞", picker.txtCountSpaceship[0].text);
        Assert.Equal("x0", picker.txtCountSpaceship[2].text);
        // Picking slot index 2 with none left opens a buy dialog at 2,000 gold; Yes leaves 3,000
        // and sets the start ship to 3.
        picker.btnSpaceship[2].onClick.Invoke();
        UIDialogBuyItem buy = SingletonPopup<UIDialogBuyItem>.Instance;
        Assert.Equal("2,000", buy.txtGold.text);
        buy.OnClickYes();

        Assert.Equal(3000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(3, ItemManager.startShip);
    }

    [Fact]
    public void ThirdTryOfALevelRecommendsAShipAndOpensItsUpgrade()
    {
        Play.Fresh();
        ItemManager.vip = 0;
        ItemManager.shipRecommend = 0;
        PlayerPrefs.SetInt("Level", 15);
        for (int ship = 1; ship <= 3; ship++) PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(ship), 1);
        Assert.True(EngineLoop.RunUntil(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady()));
        Play.Scene("ChoseLevel");
        ShipRecommender recommender = TSingleton<ShipRecommender>.Instance;
        // Three identical calls for level 13: the first two recommend nothing and the third
        // recommends ship 4.
        Assert.Equal(ShipType.NoThing, recommender.GetRecommendShipOnStart(13, GameMode.Normal, 0));
        Assert.Equal(ShipType.NoThing, recommender.GetRecommendShipOnStart(13, GameMode.Normal, 0));
        Assert.Equal(ShipType.Ship4, recommender.GetRecommendShipOnStart(13, GameMode.Normal, 0));

        // The popup gets its ship from the static set here, not from the recommender calls above.
        ItemManager.shipRecommend = (int)ShipType.Ship4;
        UIRecommnedGun popup = SingletonPopup<UIRecommnedGun>.Instance;
        popup.Show();
        EngineLoop.Run(2);
        Assert.Equal("Thunder Blade", popup.txtName.text);
        popup.btnUpgrade.onClick.Invoke();
        // Find returns null while the Upgrade scene is still loading, so the null check comes
        // before the group check.
        Assert.True(EngineLoop.RunUntil(() => Play.Find<IconPickUpgrade>() != null && Play.Find<IconPickUpgrade>().groupSpaceship4.activeSelf));
    }

    [Fact]
    public void LegacyButtonsRunTheirMethods()
    {
        Play.Fresh();
        ItemManager.vip = 0;
        ItemManager.activeBoom = false;
        Context.soundSetting = 1;
        Context.musicSetting = 1;
        PlayerPrefs.SetInt("Gold", 5000);
        Assert.True(EngineLoop.RunUntil(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady()));
        Play.Scene("LegacyMenu");
        // The item dialog starts inactive, so it is found with includeInactive and switched on
        // before the boom button opens its buy dialog.
        UnityEngine.Object.FindObjectOfType<DialogItemManager>(true).gameObject.SetActive(true);
        ButtonController boom = Play.Find<ButtonController>("ActiveBoom");

        // Buying the boom costs 4,000 of the 5,000 gold and sets activeBoom.
        boom.OnMouseUpAsButton();
        SingletonPopup<UIDialogBuyItem>.Instance.OnClickYes();
        Assert.True(ItemManager.activeBoom);
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));

        // Each setting starts on (1): one click writes 0 and shows gob, a second writes 1 and
        // hides it again.
        foreach (string setting in new[] { "Sound", "Music" })
        {
            ButtonController button = Play.Find<ButtonController>(setting);
            Assert.False(button.gob.activeSelf);
            button.OnMouseUpAsButton();
            Assert.Equal(0, PlayerPrefs.GetInt(setting));
            Assert.True(button.gob.activeSelf);
            button.OnMouseUpAsButton();
            Assert.Equal(1, PlayerPrefs.GetInt(setting));
            Assert.False(button.gob.activeSelf);
        }
        // The VIP button loads the Vip scene, which the loop waits for.
        Play.Find<ButtonController>("Vip").OnMouseUpAsButton();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Vip"));
    }
}
