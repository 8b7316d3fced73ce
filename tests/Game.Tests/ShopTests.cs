// Shop and purchases: each job from its start, through the game's own classes as the scene table joins them.
using System;
using System.Linq;
using ABIPlugins;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    // A shop scene (it holds the store) with the store open, for a player at this level.
    static void Start(string scene = "Vip", int level = 10, int gold = 0, int crystal = 0)
    {
        // After Play.Fresh, the statics that outlive a test are reset: the clock offset, the time
        // scale, the VIP level and the home flag.
        Play.Fresh();
        TimeFromToGoogle.offset = TimeSpan.Zero;
        Time.timeScale = 1f;
        ItemManager.vip = 0;
        ItemManager.isHome = false;
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("TotalCrystal", crystal);
        // The test waits for localization before the scene loads, then for the store to give a
        // price for the first SKU, so every test starts with prices known.
        Assert.True(EngineLoop.RunUntil(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady()));
        Play.Scene(scene);
        Assert.True(EngineLoop.RunUntil(() => Singleton<InAppManager>.Instance.GetPrice(Scenes.ShopScenes.Skus[0]) != null));
    }

    /// <summary>
    /// The confirm dialog's text is returned only while the dialog is shown, and null otherwise, so
    /// a test can check both that a message appeared and that none did.
    /// </summary>
    static string Message()
    {
        DialogConfirm dialog = DialogConfirm.Instance;
        return dialog.gameObject.activeSelf ? dialog.txtMessage.text : null;
    }

    [Fact]
    public void ShopPopupShowsStorePricesAndAnUnpaidPurchaseFails()
    {
        Start();
        PlayerPrefs.SetInt("PointVip", 1);   // VIP 1, one point short of VIP 2
        Singleton<ItemManager>.Instance.SetVip(1, 12);
        // Show(1) opens on the packs tab: packs are shown and coins are hidden.
        SingletonPopup<DialogInapp>.Instance.Show(1);
        EngineLoop.Run(2);
        DialogInapp shop = SingletonPopup<DialogInapp>.Instance;
        Assert.True(shop.groupPacks.activeSelf);
        Assert.False(shop.groupCoins.activeSelf);
        Assert.Equal("You need 1 VIP points for VIP 2", shop.txtSecondBanner.text);

        UIElementStartpack pack = shop.groupPacks.GetComponentsInChildren<UIElementStartpack>().First();
        // The pack's price text is the store's price for its SKU.
        Assert.Equal("$0.99", pack.txtPrice.text);

        // This SKU is not marked paid, so the store refuses it: the dialog says Payment failed!
        // and StartPackNew1 stays 0.
        pack.btnBuy.onClick.Invoke();
        EngineLoop.Run(2);

        Assert.Equal("Payment failed!", Message());
        Assert.Equal(0, PlayerPrefs.GetInt("StartPackNew1"));
        // The gold tab's sale row also shows the store's price.
        shop.btnGold.onClick.Invoke();
        EngineLoop.Run(1);
        Assert.Equal("$0.99", shop.groupCoins.GetComponentInChildren<UIElementSale>().textTrue.text);
    }

    [Fact]
    public void APaidPurchaseWhoseReceiptIsRefusedGrantsNothing()
    {
        Start();
        SingletonPopup<DialogInapp>.Instance.Show(1);
        EngineLoop.Run(2);
        UIElementStartpack pack = SingletonPopup<DialogInapp>.Instance.groupPacks.GetComponentsInChildren<UIElementStartpack>().First();
        // MarkPaid lets the store complete this SKU's purchase, so the purchase goes on to the
        // receipt check.
        StoreStandIn.MarkPaid(pack.sku);

        pack.btnBuy.onClick.Invoke();
        EngineLoop.Run(3);

        // ProcessPurchase ran with the receipt, the validator refused it: no pack, no gold, no VIP point, no answer.
        Assert.Equal(0, PlayerPrefs.GetInt("StartPackNew1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("PointVip"));
        Assert.Null(Message());
        // The only trace of the refusal is the Invalid receipt log line.
        Assert.Contains(Debug.Lines, l => l.Contains("Invalid receipt"));
    }

    [Fact]
    public void FreeGoldForAVideoThenWaitsFiveMinutes()
    {
        Start(level: 10);
        ItemManager.typeAds = ItemManager.TypeAds.ADMOB;
        DialogInapp shop = SingletonPopup<DialogInapp>.Instance;
        // Show(0) opens on the gold tab with the free gold button enabled.
        shop.Show(0);
        EngineLoop.Run(2);
        Assert.True(shop.btnFreeGold.interactable);

        shop.ClickFreeGold();
        // Four seconds of engine time let the video finish and pay.
        EngineLoop.RunSeconds(4f);

        // Level 10's 200 gold times the remote config's default gold index (2), less or more by 30%, in
        // hundreds: 200 to 500 by tens.
        int gold = PlayerPrefs.GetInt("Gold");
        Assert.InRange(gold, 200, 500);
        // Gold comes in tens, so the amount must divide by 10.
        Assert.Equal(0, gold % 10);
        Assert.False(shop.btnFreeGold.interactable);
        // The wait is five minutes; about four seconds in, the countdown reads 00:04:xx, and the
        // pattern also accepts 00:05:xx.
        Assert.Matches(@"^00:0[45]:\d\d$", shop.txtCountVideo.text);

        // A 301-second clock offset passes the five minutes, so the button comes back and reads
        // Free.
        TimeFromToGoogle.offset = TimeSpan.FromSeconds(301);
        EngineLoop.Run(2);
        Assert.True(shop.btnFreeGold.interactable);
        Assert.Equal("Free", shop.txtCountVideo.text);
    }

    // Home's start-pack button, closed and pressed again: the offer shows its one tier and one Buy asks the store once.
    [Fact]
    public void StartPackFromHomeShownAgainOffersOneTierAndFailsUnpaid()
    {
        // This test starts from Home instead of Start, so the wait for the first SKU's price is
        // repeated here.
        HomeController home = Play.Home(10);
        Assert.True(EngineLoop.RunUntil(() => Singleton<InAppManager>.Instance.GetPrice(Scenes.ShopScenes.Skus[0]) != null));
        // Open, close and open again: the checks below are on the second showing.
        Play.Click(home.btnFirsttime);
        EngineLoop.Run(2);
        Play.Click(SingletonPopup<UIRecommendStartpack>.Instance.btnClose);
        EngineLoop.Run(2);
        Play.Click(home.btnFirsttime);
        EngineLoop.Run(2);
        UIRecommendStartpack popup = SingletonPopup<UIRecommendStartpack>.Instance;

        // Only the first of the four tiers is active.
        Assert.Equal(new[] { true, false, false, false }, popup.listPack.Select(p => p.activeSelf));
        Assert.Equal("-80%", popup.txtSale.text);
        // Purchasing product lines are counted before and after the Buy, so exactly one store
        // request must follow one click.
        int asked = Debug.Lines.Count(l => l.StartsWith("Purchasing product"));
        Play.Click(popup.btnBuy);
        EngineLoop.Run(2);
        Assert.Equal(1, Debug.Lines.Count(l => l.StartsWith("Purchasing product")) - asked);
        Assert.Equal("Payment failed!", Message());
    }

    [Fact]
    public void DailySaleOffersAPackTheShipsOfWhichThePlayerLacks()
    {
        Start();
        // The player owns ships 4 to 9 before the sale draws its pack.
        for (int ship = 4; ship <= 9; ship++) PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(ship), 1);
        DialogSaleItem sale = SingletonPopup<DialogSaleItem>.Instance;
        // ShowRandom picks a pack and saves its index in ItemSale, which the asserts read back.
        sale.ShowRandom(null);
        EngineLoop.Run(2);

        int pack = PlayerPrefs.GetInt("ItemSale");
        // With those ships owned, only packs from this list may be drawn.
        Assert.Contains((SalePackType)pack, new[] { SalePackType.SupplyPack, SalePackType.LitePack, SalePackType.DroneTicket,
            SalePackType.LegendaryPack, SalePackType.X2InappGold, SalePackType.KingPack, SalePackType.X2InappCrystal, SalePackType.MillionairePack });
        // The same index selects the pack object that is shown.
        Assert.True(sale.pack[pack].activeSelf);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", sale.txtCountdown.text);
    }

    [Fact]
    public void DailySaleBuyFromHomeReachesTheStoreWhoseReceiptCheckRefusesAPaidSale()
    {
        // Pass3Days 1 and ItemSale 3 make Home's first-time button open the daily sale, with pack
        // 3 shown.
        HomeController home = Play.Home(10, () => { PlayerPrefs.SetInt("Pass3Days", 1); PlayerPrefs.SetInt("ItemSale", 3); });
        Play.Click(home.btnFirsttime);
        EngineLoop.Run(2);
        InappSaleController pack = SingletonPopup<DialogSaleItem>.Instance.pack[3].GetComponent<InappSaleController>();
        // The daily sale's SKU ends in sale.
        Assert.EndsWith("sale", pack.sku);
        Play.Click(pack.btnBuy);
        EngineLoop.Run(2);
        // Unpaid, the store refuses the sale.
        Assert.Equal("Payment failed!", Message());

        // Paid, the sale reaches InAppManager's receipt check, which refuses it: the pack is not granted.
        StoreStandIn.MarkPaid(pack.sku);
        // The popup is reopened from Home after MarkPaid, so the second Buy reaches the receipt
        // check.
        Play.Click(home.btnFirsttime);
        EngineLoop.Run(2);
        Play.Click(SingletonPopup<DialogSaleItem>.Instance.pack[3].GetComponent<InappSaleController>().btnBuy);
        EngineLoop.Run(3);
        Assert.Contains(Debug.Lines, l => l.Contains("Invalid receipt"));
        // Gold stays 0 because the refused receipt grants nothing.
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void BestSaleOfTheServerShowsAtHomeCountsDownItsDaysAndEnds()
    {
        // The 2 gives a two-day sale: 48 hours less the 90-minute offset below is 46:30, or 46:29
        // once a second has passed.
        HomeController home = Play.Home(10, () => Play.Server.SetBestSale(5, 2, "2030-01-31"));
        Play.Until(() => home.btnBestSale.gameObject.activeSelf);
        UIBestSale sale = SingletonPopup<UIBestSale>.Instance;
        Assert.True(sale.gameObject.activeSelf);
        // The sale shows either pack 4 or the Friday pack.
        Assert.True(sale.listPack[4].activeSelf || sale.packFriday.activeSelf);
        // While the best sale runs, Home hides the first-time offer.
        Assert.False(home.btnFirsttime.gameObject.activeSelf);
        TimeFromToGoogle.offset = TimeSpan.FromMinutes(90);
        EngineLoop.Run(2);
        Assert.Matches(@"^46:(29|30):\d\d$", sale.txtTimeSale.text);   // two days less an hour and a half
        sale.listPack[4].GetComponent<InappBestSale>().btnBuy.onClick.Invoke();
        EngineLoop.Run(2);
        Assert.Equal("Payment failed!", Message());

        // Its days over, Home shows the first-time offer again.
        TimeFromToGoogle.offset = TimeSpan.FromDays(2);
        home = Play.ToHome();
        // Waits 2.5 seconds of game time after Home loads again, so its check of the ended sale
        // has run.
        float start = Time.time;
        Play.Until(() => Time.time > start + 2.5f);
        Assert.False(home.btnBestSale.gameObject.activeSelf);
        Assert.True(home.btnFirsttime.gameObject.activeSelf);
    }

    [Fact]
    public void SubscriptionOfferAndItsDailyAward()
    {
        Start();
        UiSubscription offer = SingletonPopup<UiSubscription>.Instance;
        offer.Show();
        EngineLoop.Run(2);
        Assert.True(offer.Golden.activeSelf);
        Assert.Equal("$0.99", offer.priceSubscription.text);

        // The player holds the golden subscription: the reward overlay gives its award once a day.
        PlayerPrefs.SetInt("Golden_Subscription", 1);
        // isAllowShowSub is set first so that ShowRewardSubscription hands out the award.
        UIRewardAll.instance.isAllowShowSub = true;
        UIRewardAll.instance.ShowRewardSubscription();
        EngineLoop.Run(2);
        // Gold started at 0, so the golden day's award is 1000, and it counts as day 1.
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalDayInGoldSubscription"));
        // After the golden award, showSubscription moves on to CrystalSubcription, and the golden
        // subscription checks as not held.
        Assert.Equal(SubscriptionState.CrystalSubcription, SubscriptionManager.showSubscription);
        Assert.False(Singleton<SubscriptionManager>.Instance.CheckSubscription(SubscriptionState.GoldenSubscription));
    }

    [Fact]
    public void VipLevelRewardIsClaimedOnce()
    {
        Start("Vip");
        // At VIP 3, two claims in a row pay once: 4000 gold and 2 NumSuper, with CollectVip3 set
        // to 2. VIP 4's reward is left untouched.
        Singleton<ItemManager>.Instance.SetVip(3, 12);
        Play.Scene("Vip");
        CollectVip vip3 = Play.Find<CollectVip>("Vip3");

        vip3.btnClaim.onClick.Invoke();
        vip3.btnClaim.onClick.Invoke();
        EngineLoop.Run(2);

        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(2, PlayerPrefs.GetInt("NumSuper"));
        Assert.Equal(2, PlayerPrefs.GetInt("CollectVip3"));
        Assert.Equal("Done", vip3.txtClaim.text);
        Assert.Equal(0, PlayerPrefs.GetInt("CollectVip4"));
    }

    [Fact]
    public void CardsAreBoughtByGoldOrCrystalAndRefusedByTheStore()
    {
        // 6000 gold, 10 crystals and all six campaign levels at 3 stars each: 18 stars in all.
        Start("Card", level: 6, gold: 6000, crystal: 10);
        for (int i = 1; i <= 6; i++) PlayerPrefs.SetInt("PassCampaign" + i, 3);
        Play.Scene("Card");

        Play.Find<BuyCardManager>("BuyGold").SendMessage("OnMouseUpAsButton");
        // The gold card costs 5000: 6000 leaves 1000, and CardSheildTime becomes 1.
        Assert.Equal(1, PlayerPrefs.GetInt("CardSheildTime"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));

        Play.Find<BuyCardManager>("BuyCrystal").SendMessage("OnMouseUpAsButton");
        // 18 stars fall short of the 30 the crystal buy asks for.
        Assert.Equal("Requires 30 stars", Message());
        DialogConfirm.Instance.Hide();

        // The store buy is unpaid, so it fails and the card count stays 1.
        Play.Find<BuyCardManager>("BuyStore").SendMessage("OnMouseUpAsButton");
        EngineLoop.Run(2);
        Assert.Equal("Payment failed!", Message());
        Assert.Equal(1, PlayerPrefs.GetInt("CardSheildTime"));
    }

    [Fact]
    public void FreeSpinTurnsTheWheelAndGivesItsSlot()
    {
        Start("Home", gold: 0);
        SpinController spin = SingletonPopup<SpinController>.Instance;
        spin.Show();
        EngineLoop.Run(2);
        spin.btnGoldSpin.onClick.Invoke();
        // With 0 gold, the gold spin is refused with a message.
        Assert.Equal("Not enough gold!", Message());
        DialogConfirm.Instance.Hide();

        spin.btnFreeSpin.onClick.Invoke();
        // The free spin starts a 3600-second wait and hides the spin button until the wheel stops,
        // within 10.
        Assert.Equal(3600, Singleton<ItemManager>.Instance.secFreeSpin);
        Assert.False(spin.btnSpin.gameObject.activeSelf);
        Assert.True(EngineLoop.RunUntil(() => spin.btnSpin.gameObject.activeSelf, 10f));

        // The free spin used neither NumSpin nor CheckFreeNew, counted one roll and showed a
        // reward.
        Assert.Equal(0, PlayerPrefs.GetInt("NumSpin"));
        Assert.Equal(0, PlayerPrefs.GetInt("CheckFreeNew"));
        Assert.Equal(1, PlayerPrefs.GetInt("timesRollLuckySpin"));
        Assert.True(UIRewardAll.instance.uiReward.activeSelf || UIRewardAll.instance.uiRewardResult.activeSelf);
        spin.btnSpin.onClick.Invoke();
        // With no spins left, the spin button gives the out-of-turns message.
        Assert.Equal("You are out of turns!", Message());
    }

    [Fact]
    public void ChestOpensThreeItemsAndIsBoughtWithCrystal()
    {
        // The player has 8 crystals and gets one normal chest.
        Start("Home", crystal: 8);
        Singleton<ItemManager>.Instance.AddNormalChest(1);
        SpinController spin = SingletonPopup<SpinController>.Instance;
        spin.Show();
        EngineLoop.Run(2);
        spin.btnTabChest.onClick.Invoke();
        EngineLoop.Run(2);
        UIChestController chest = spin.panelChest.GetComponent<UIChestController>();

        chest.btnOpenNormal.onClick.Invoke();
        // Seven seconds let the chest open; every cell must then hold a number.
        EngineLoop.RunSeconds(7f);
        Assert.All(chest.listItemNormal, cell => Assert.NotEqual("", cell.txtNumber.text));
        Assert.Equal(0, Singleton<ItemManager>.Instance.GetNormalChest());

        // Buying a chest takes all 8 crystals and adds one chest.
        chest.btnBuyNormal.onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal(1, Singleton<ItemManager>.Instance.GetNormalChest());
    }

    [Fact]
    public void AVipPlayersDailyGiftOpensOnANewDayWithItsVipRowAndIsClaimedOnce()
    {
        DateTime yesterday = DateTime.Now.AddDays(-1);
        Play.Home(10, () =>
        {
            PlayerPrefs.SetInt("Vip", 2);
            PlayerPrefs.SetInt("PointVip", 3);
            // Yesterday's date makes Home treat this as a new day, so the daily gift opens by
            // itself.
            PlayerPrefs.SetInt("YearNew", yesterday.Year);
            PlayerPrefs.SetInt("DayNew", yesterday.DayOfYear);
        });
        UIDailyGiftNew gift = SingletonPopup<UIDailyGiftNew>.Instance;
        Assert.True(gift.gameObject.activeSelf);
        // The VIP row shows the sprite for VIP 2.
        Assert.Equal("Vip2", gift.showVip.GetComponent<Image>().sprite.name);
        Assert.True(gift.listDayBg[0].GetComponent<Button>().interactable);

        gift.ClickGetDailyGift(0);   // the day's button
        // The second call for the same day pays nothing more.
        gift.ClickGetDailyGift(0);
        EngineLoop.Run(2);
        Assert.Equal(2000, PlayerPrefs.GetInt("Gold"));   // the day's 1000, and VIP's 1000 with a spin and a chest
        Assert.Equal(1, PlayerPrefs.GetInt("NumSpin"));
        Assert.Equal(1, Singleton<ItemManager>.Instance.GetNormalChest());
        // No exception was raised during the claims.
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RentOfferOfTheServerUpgradesTheShipForItsHourThenTheLiveOpsOfferShows()
    {
        Play.Home(10, () =>
        {
            // Back the same day: the rent offer is shown. The live-ops offer is for owners of ship 8.
            PlayerPrefs.SetInt("DayNew", DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("YearNew", DateTime.Now.Year);
            PlayerPrefs.SetInt("DayReturn", 1);
            PlayerPrefs.SetInt("TotalCrystal", 100);
            PlayerPrefs.SetInt("SpaceShip8", 1);
            // The rent offer is for ship 8 at 20 crystals; the live-ops offer is tied to
            // SpaceShip8.
            Play.Server.SetRentPack(1, 8, "RentPirateKing", 20, 60);
            Play.Server.SetLiveOps(1, "LiveOpsKing", "SpaceShip8", 50);
        });
        EventController button = Play.Find<EventController>();
        // Waits until the button shows and GAMESTATE._has_rentpack is 1.
        Play.Until(() => button.btnRentOrLiveOps.gameObject.activeSelf && GAMESTATE._has_rentpack == 1);
        Play.Click(button.btnRentOrLiveOps);
        UIRentGun popup = SingletonPopup<UIRentGun>.Instance;
        Play.Until(() => popup.gameObject.activeSelf);
        EngineLoop.Run(2);
        Assert.Equal("Pirate King", popup._name.text);
        Assert.Equal("20", popup._price1.text);

        // Rent1h asks for confirmation. Yes takes 20 of the 100 crystals, leaving 80, sets IS_RENT
        // to 2 and LimitPower8 to 3.
        popup.Rent1h();
        DialogConfirm.Instance.btnYes.onClick.Invoke();
        EngineLoop.Run(2);
        Assert.Equal(80, PlayerPrefs.GetInt("TotalCrystal"));
        Assert.Equal(2, PlayerPrefs.GetInt("IS_RENT"));
        Assert.Equal(3, PlayerPrefs.GetInt("LimitPower8"));
        Assert.Equal("Success!", Message());

        // At 61 minutes the hour has passed: IS_RENT and LimitPower8 go back to 0 and the count
        // stops.
        TimeFromToGoogle.offset = TimeSpan.FromMinutes(61);
        EngineLoop.Run(3);
        Assert.Equal(0, PlayerPrefs.GetInt("IS_RENT"));
        Assert.Equal(0, PlayerPrefs.GetInt("LimitPower8"));
        Assert.False(Rentmanager._is_count_time);

        // After the rent ends, the same button opens the live-ops offer.
        Play.Until(() => button.btnRentOrLiveOps.gameObject.activeSelf);
        Play.Click(button.btnRentOrLiveOps);
        Play.Until(() => SingletonPopup<UILiveOps>.Instance.gameObject.activeSelf);
    }

    // A level replayed from Home and won: the result screen offers one gold video (double or bonus), which pays.
    [Fact]
    public void AWonLevelOffersOneGoldVideoThatPays()
    {
        Play.Click(Play.Home(4).btnSingleplayer);
        Play.Until(() => Play.Find<UIChooseLevel>() != null);
        Play.Find<UIChooseLevel>().listLevel[0].btnLevel.onClick.Invoke();
        EngineLoop.Run(2);
        UICustomItem picker = Gameplay.Shown<UICustomItem>();
        // Back and then Start on the same picker still begin the level.
        picker.btnBack.onClick.Invoke();
        picker.btnStart.onClick.Invoke();
        Play.Until(() => Play.Find<LevelManager>() != null);
        // Fight plays until the game state is Win, within 200.
        Assert.True(Gameplay.Fight(() => GameManager.state == GameManager.State.Win, 200f));

        UIDoubleGold offer = UIGameplay.instance.uiDoubleGold;
        // shown() reads the two buttons again on every call, so each check sees their current
        // state.
        Button[] shown() => new[] { offer.btnDouble, offer.btnBonus }.Where(b => b.gameObject.activeSelf).ToArray();
        Play.Until(() => shown().Length > 0);
        Assert.Single(shown());
        int gold = PlayerPrefs.GetInt("Gold");
        Play.Click(shown()[0]);
        EngineLoop.Run(10);
        // The video paid some gold, and afterwards neither button is shown.
        Assert.True(PlayerPrefs.GetInt("Gold") > gold);
        Assert.Empty(shown());
    }

    [Fact]
    public void ResumeAfterTheAdPause()
    {
        Start("Level", level: 2);
        DialogPauseAds pause = SingletonPopup<DialogPauseAds>.Instance;
        pause.Show();
        EngineLoop.Run(2);
        Assert.True(GAMESTATE.isPauseAds);

        // timeScale is zeroed by hand, so Resume can be seen putting it back to 1.
        Time.timeScale = 0f;
        pause.btnResume.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GAMESTATE.isPauseAds);
        Assert.False(pause.gameObject.activeSelf);
    }

    [Fact]
    public void BuyItemConfirmRunsTheChosenAnswerAndAboutUsShowsTheDevice()
    {
        Start();
        bool yes = false, no = false;
        UIDialogBuyItem buy = SingletonPopup<UIDialogBuyItem>.Instance;
        // 4000 is shown as 4,000; No runs only the no callback.
        buy.Show(3, 4000, () => yes = true, () => no = true);
        Assert.Equal("4,000", buy.txtGold.text);
        buy.OnClickNo();
        Assert.True(no);
        Assert.False(yes);

        AboutUs about = SingletonPopup<AboutUs>.Instance;
        about.Show();
        EngineLoop.Run(2);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, about.deviceIdInput.text);
        // The version text shows 6.17.
        Assert.Equal("Version: 6.17", about.gameVersion.text);
    }

    [Fact]
    public void PirateKingSpinCostsGoldAndNeedsCrystalsToWin()
    {
        // With 3500 gold, one addSpin costs 3000, leaving 500, and the count reads x1.
        Start("LegacyMenu", gold: 3500, crystal: 10);
        SpinNewSpaceShip spin = Play.Find<SpinNewSpaceShip>();
        spin.addSpin.SendMessage("OnMouseUpAsButton");
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("x1", spin.coutSpin.text);

        // With 10 crystals the spin ends in the no-win message, and neither SpaceShip8 nor
        // CoutSpinS8 changes.
        spin.SendMessage("OnMouseUpAsButton");
        Assert.True(EngineLoop.RunUntil(() => spin.giftSpinObj.gameObject.activeSelf, 10f));
        Assert.Equal("Good luck next time!", spin.giftSpinObj.txtGift.text);
        Assert.Equal(0, PlayerPrefs.GetInt("SpaceShip8"));
        Assert.Equal(0, PlayerPrefs.GetInt("CoutSpinS8"));
    }
}
