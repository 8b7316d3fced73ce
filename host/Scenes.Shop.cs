// The shop's and the upgrades' scenes (Upgrade, Vip, Card; LegacyMenu: the legacy sprite screens no scene of the
// code loads now) and the popups they and Home open, as prefabs "Popups/<Type>": the objects the game's scripts
// index or look up, with the data their inspectors held (products, prices, costs). The store's product list is
// InAppManager's, on the managers the first scene keeps (Scenes.Managers). Pieces other scenes hold:
// UpgradeNotice (Home's upgrade button, a game's result), DoubleGold (the play scene's end-of-game offer).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps the four shop scene names to their builders in ShopScenes. Each call builds new roots.
    /// </summary>
    static readonly Dictionary<string, Func<List<GameObject>>> shop = new Dictionary<string, Func<List<GameObject>>>
    {
        ["Upgrade"] = () => ShopScenes.Upgrade(),
        ["Vip"] = () => ShopScenes.Vip(),
        ["Card"] = () => ShopScenes.Card(),
        ["LegacyMenu"] = () => ShopScenes.LegacyMenu(),
    };

    /// <summary>
    /// Storing the result in a static field makes RegisterPopups run during Scenes' type
    /// initialization, after the module initializers, so paths they registered already exist and
    /// Popup leaves them. The stored value is always true.
    /// </summary>
    static readonly bool shopPopups = ShopScenes.RegisterPopups();

    public static class ShopScenes
    {
        // ---- the store: InAppManager's products, one VIP-point value each (InAppManager.valueVip), by index. The sale
        // products the game buys as a product's name + "sale" (the daily sale's packs, 70 to 86; a ship on sale, as
        // ShipSku) take places no other product takes.
        static readonly int[] onSale = Enumerable.Range(70, 17).Concat(new[] { 30, 3, 40, 21, 6, 63 }).ToArray();
        /// <summary>
        /// The 23 sale places pair by position with the 23 onSale values: 48–62 take 70–84, 64–69
        /// take 85, 86, 30, 3, 40 and 21, and 103 and 104 take 6 and 63.
        /// </summary>
        static readonly int[] salePlaces = Enumerable.Range(48, 15).Concat(Enumerable.Range(64, 6)).Concat(new[] { 103, 104 }).ToArray();
        /// <summary>
        /// Each of the 115 indexes gets the prefix plus its own number, unless it is a sale place.
        /// For example, Skus[5] ends in "5", Skus[48] in "70sale", and Skus[66] in "30sale", while
        /// Skus[30] stays plain "30".
        /// </summary>
        public static readonly string[] Skus = Enumerable.Range(0, 115).Select(i => "com.spaceshooter.iap" +
            (Array.IndexOf(salePlaces, i) < 0 ? i.ToString() : onSale[Array.IndexOf(salePlaces, i)] + "sale")).ToArray();

        // ---- small builders
        static GameObject Go(string name, Transform parent, params Type[] types)
        {
            var go = new GameObject(name, types);
            // With a null parent, the object stays at the scene's root.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static T Add<T>(string name, Transform parent, Action<T> set = null) where T : Component
        {
            // Creates the named object, adds the component, and runs the optional setter on it
            // before returning.
            T c = Go(name, parent).AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        /// <summary>
        /// Children are numbered from zero, for example Objects("Wing", n, p) gives Wing0 to Wing(n
        /// − 1). Images does the same.
        /// </summary>
        static List<GameObject> Objects(string name, int count, Transform parent) =>
            Enumerable.Range(0, count).Select(i => Go(name + i, parent)).ToList();

        static List<Image> Images(string name, int count, Transform parent) =>
            Enumerable.Range(0, count).Select(i => Add<Image>(name + i, parent)).ToList();

        static ImageChange Change(GameObject go, int sprites)
        {
            var change = go.AddComponent<ImageChange>();
            // The sprite list is built from the object's own name and the given count.
            change.listSprite = Sprites(go.name, sprites);
            return change;
        }

        static Button TabButton(string name, Transform parent)
        {
            // A tab is a Button with an Image on the same object and a Gradient on a child named
            // Label.
            var button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            Add<Gradient>("Label", button.transform);
            return button;
        }

        /// The reward overlay that every screen with rewards holds (UIRewardAll.instance).
        public static GameObject RewardAll()
        {
            var root = Go("UIRewardAll", null);
            var reward = root.AddComponent<UIRewardAll>();
            // The overlay and its result panel stay hidden until a reward is shown.
            reward.uiReward = Go("Reward", root.transform);
            reward.uiRewardResult = Go("Result", root.transform);
            reward.topSub = Go("Subscription", root.transform);
            reward.uiReward.SetActive(false);
            reward.uiRewardResult.SetActive(false);
            reward.topSub.SetActive(false);
            // Five item images, 40 reward sprites and five reward entries, each with its own Icon
            // and Value children.
            reward.imgItem = Images("Item", 5, root.transform);
            reward.sprItem = Sprites("Reward", 40).ToList();
            reward.itemReward = Enumerable.Range(0, 5).Select(i =>
            {
                var item = Add<ItemRewardAll>("Reward" + i, root.transform);
                item.imgItem = Add<Image>("Icon", item.transform);
                item.txtValue = Add<Text>("Value", item.transform);
                return item;
            }).ToList();
            return root;
        }

        // ---- Upgrade: the ship carousel, each ship's power/limit/unlock buttons, skins, drones
        // Costs: the power row of each ship (ten levels; ship 1 and 9 in crystal from the 8th, ship 10 in pieces),
        // the limit row (three), and the unlock price (gold 4-7, crystal 8-9, pieces 10), as CheckNotiUpgrade holds them.
        static readonly int[][] powerCost =
        {
            new[] { 1000, 3000, 8000, 12000, 16000, 20000, 24000, 20, 25, 30 },
            new[] { 2000, 3000, 5000, 7000, 9000, 11000, 13000, 15000, 17000, 19000 },
            new[] { 3000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
            new[] { 4000, 6000, 9000, 12000, 15000, 18000, 21000, 24000, 27000, 30000 },
            new[] { 5000, 8000, 12000, 16000, 20000, 24000, 28000, 32000, 36000, 40000 },
            new[] { 6000, 10000, 15000, 20000, 25000, 30000, 35000, 40000, 45000, 50000 },
            new[] { 7000, 12000, 18000, 24000, 30000, 36000, 42000, 48000, 54000, 60000 },
            new[] { 8000, 14000, 21000, 28000, 35000, 42000, 49000, 56000, 63000, 70000 },
            new[] { 10000, 20000, 30000, 40000, 60000, 80000, 100000, 40, 50, 60 },
            new[] { 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 },
        };
        /// <summary>
        /// Limit rows are indexed by ship − 1 with three levels each. For example, ship 2's third
        /// limit costs 30000.
        /// </summary>
        static readonly int[][] limitCost =
        {
            new[] { 1000, 20000, 50000 }, new[] { 2000, 10000, 30000 }, new[] { 3000, 15000, 35000 },
            new[] { 4000, 20000, 40000 }, new[] { 5000, 25000, 50000 }, new[] { 6000, 30000, 60000 },
            new[] { 7000, 40000, 80000 }, new[] { 10000, 50000, 100000 }, new[] { 20000, 60000, 150000 }, new[] { 5, 10, 20 },
        };
        /// <summary>
        /// Indexed by ship − 1: ships 1–3 cost 0 to unlock, and ship 4 costs 10000.
        /// </summary>
        public static readonly int[] UnlockCost = { 0, 0, 0, 10000, 20000, 40000, 60000, 200, 300, 50 };
        // The store product of each ship 4-9 (InAppManager.RestorePurchases' list), and its price before the store opens.
        public static readonly Dictionary<int, int> ShipSku = new Dictionary<int, int> { [4] = 30, [5] = 3, [6] = 40, [7] = 21, [8] = 6, [9] = 63 };

        static UpgradeWP Upgrader(string name, Transform parent, int ship, bool limit, bool unlock, bool inapp)
        {
            // The cost row is chosen by kind: ten power levels or three limit levels. listImgIndex
            // gets the same number of images, 10 or 3, so a level index covers both.
            var wp = Add<UpgradeWP>(name, parent, w =>
            {
                w.typeSpaceship = ship;
                w.isLimit = limit;
                w.unlock = unlock;
                w.isInapp = inapp;
                w.coin = limit ? limitCost[ship - 1] : powerCost[ship - 1];
                w.coinUnlock = UnlockCost[ship - 1];
                w.listImgIndex = Images("Index", limit ? 3 : 10, w.transform).ToArray();
                // The in-app path looks up ShipSku[ship], which has only ships 4–9. For example,
                // ship 4 gets Skus[30], a plain product, while its sale name sits at Skus[66].
                // Upgrade only asks for it on those ships.
                if (inapp)
                {
                    w.skuInapp = Skus[ShipSku[ship]];
                    w.priceDefault = "4.99$";
                    w.priceSale = "2.99$";
                }
            });
            // The click listener and the Require child with its Text are added after the setter
            // has run.
            wp.gameObject.AddComponent<Button>().onClick.AddListener(wp.ClickUpgrade);
            wp.uiActive = Go("Require", wp.transform);
            Add<Text>("Text", wp.uiActive.transform);
            return wp;
        }

        public static List<GameObject> Upgrade()
        {
            // The scene's roots are the shared managers, a canvas and a reward overlay.
            var roots = Managers();
            var canvas = Go("Canvas", null);
            roots.Add(canvas);
            roots.Add(RewardAll());
            Transform c = canvas.transform;

            var ui = Add<UIUpgradeShip>("UIUpgradeShip", c);
            ui.tabMainShip = TabButton("TabMain", ui.transform);
            ui.tabMiniShip = TabButton("TabMini", ui.transform);
            ui.listMainLock = Objects("MainLock", 10, ui.transform).ToArray();
            ui.listMainUnlock = Objects("MainUnlock", 10, ui.transform).ToArray();
            ui.starMain = Images("Star", 5, ui.transform).ToArray();
            ui.mainSkin = Objects("MainSkin", 8, ui.transform).ToArray();
            ui.listMiniShip = Objects("Drone", 7, ui.transform).ToArray();
            // Seven drone buttons, each with an Image and an ImageChange of two sprites.
            ui.btnMiniShip = Enumerable.Range(0, 7).Select(i =>
            {
                var b = Add<Button>("DroneButton" + i, ui.transform);
                b.gameObject.AddComponent<Image>();
                Change(b.gameObject, 2);
                return b;
            }).ToArray();

            var mini = Add<UIMiniShip>("UIMiniShip", ui.transform);
            // Each of the seven drones gets a row of ten level images.
            mini.imgIndexShip1 = Images("Drone1Level", 10, mini.transform);
            mini.imgIndexShip2 = Images("Drone2Level", 10, mini.transform);
            mini.imgIndexShip3 = Images("Drone3Level", 10, mini.transform);
            mini.imgIndexShip4 = Images("Drone4Level", 10, mini.transform);
            mini.imgIndexShip5 = Images("Drone5Level", 10, mini.transform);
            mini.imgIndexShip6 = Images("Drone6Level", 10, mini.transform);
            mini.imgIndexShip7 = Images("Drone7Level", 10, mini.transform);
            mini.unlockShip = Objects("DroneOwned", 7, mini.transform).ToArray();
            mini.imgStar = Images("DroneStar", 5, mini.transform).ToArray();
            ui.uiMiniShip = mini;

            var pick = Add<IconPickUpgrade>("IconPickUpgrade", c);
            Transform p = pick.transform;
            var ships = Enumerable.Range(1, 10).Select(i =>
            {
                var b = Add<Button>("Spaceship" + i, p);
                b.gameObject.AddComponent<Image>();
                Change(b.gameObject, 2);
                return b;
            }).ToArray();
            // The ten ship buttons go to spaceship1 to spaceship10 in order, so button k opens
            // ship k.
            pick.spaceship1 = ships[0]; pick.spaceship2 = ships[1]; pick.spaceship3 = ships[2]; pick.spaceship4 = ships[3];
            pick.spaceship5 = ships[4]; pick.spaceship6 = ships[5]; pick.spaceship7 = ships[6]; pick.spaceship8 = ships[7];
            pick.spaceship9 = ships[8]; pick.spaceship10 = ships[9];
            // The picker gets its own list, built from UnlockCost's values.
            pick.listCostUnlock = UnlockCost.ToList();
            pick.listNotiGun = Objects("NotiUpgrade", 10, p);
            pick.listNotiNewGun = Objects("NotiNew", 10, p);
            pick.listNotiUnlock = Objects("NotiUnlock", 10, p);
            // All 30 notice objects, ten of each kind, start hidden.
            foreach (GameObject n in pick.listNotiGun.Concat(pick.listNotiNewGun).Concat(pick.listNotiUnlock)) n.SetActive(false);
            pick.wingSkin = Objects("Wing", SyncDataUtil.MAX_WING, p).ToArray();
            pick.upgradePower = new List<UpgradeWP>();
            pick.upgradeLimit = new List<UpgradeWP>();
            var groups = new GameObject[10];
            // Every ship gets a hidden group with a power and a limit upgrader, so upgradePower[k]
            // and upgradeLimit[k] both belong to ship k + 1.
            for (int ship = 1; ship <= 10; ship++)
            {
                GameObject group = groups[ship - 1] = Go("GroupSpaceship" + ship, p);
                group.SetActive(false);
                pick.upgradePower.Add(Upgrader("Power", group.transform, ship, false, false, false));
                pick.upgradeLimit.Add(Upgrader("Limit", group.transform, ship, true, false, false));
                // Ships 4–10 also get a Lock holder with a gold, crystal or pieces unlock
                // upgrader. Ships 4–9 add a store unlock, and ship 10 has only the plain one.
                // Neither kind is added to the picker's lists.
                if (ship >= 4)
                {
                    Transform locked = Go("Lock", group.transform).transform;
                    Upgrader("Unlock", locked, ship, false, true, false);
                    if (ShipSku.ContainsKey(ship)) Upgrader("UnlockInapp", locked, ship, false, true, true);
                }
            }
            pick.groupSpaceship1 = groups[0]; pick.groupSpaceship2 = groups[1]; pick.groupSpaceship3 = groups[2];
            pick.groupSpaceship4 = groups[3]; pick.groupSpaceship5 = groups[4]; pick.groupSpaceship6 = groups[5];
            pick.groupSpaceship7 = groups[6]; pick.groupSpaceship8 = groups[7]; pick.groupSpaceship9 = groups[8];
            pick.groupSpaceship10 = groups[9];

            // Each ship's skin panel (ships 1-8): four skins, the second sold for crystal.
            var skins = new GameObject[8];
            // Ships 9 and 10 get no skin panel. Each of ships 1–8 gets its own hidden
            // SkinController with four skin and four damage objects, sale 1 at price 50, and a
            // Current image with four sprites.
            for (int ship = 1; ship <= 8; ship++)
            {
                GameObject panel = skins[ship - 1] = Go("Skin" + ship, p);
                panel.SetActive(false);
                var skin = panel.AddComponent<SkinController>();
                skin.typeSpaceship = ship;
                skin.skins = Objects("Skin", 4, panel.transform).ToArray();
                skin.dmgSkin = Objects("Damage", 4, panel.transform).ToArray();
                skin.listNameSkin = new[] { "Default", "Gold", "Phantom", "Coming soon" };
                skin.sale = 1;
                skin.priceSale = 50;
                skin.currentSpaceship = Change(Go("Current", panel.transform), 4);
            }
            pick.skin1 = skins[0]; pick.skin2 = skins[1]; pick.skin3 = skins[2]; pick.skin4 = skins[3];
            pick.skin5 = skins[4]; pick.skin6 = skins[5]; pick.skin7 = skins[6]; pick.skin8 = skins[7];
            return roots;
        }

        /// The upgrade notice on Home's upgrade button (isHome) or on a game's result: its unlock and upgrade badges.
        public static CheckNotiUpgrade UpgradeNotice(Transform parent, bool isHome)
        {
            // isHome is set in the setter, before the two badges are added, and both badges start
            // hidden.
            var notice = Add<CheckNotiUpgrade>("UpgradeNotice", parent, n => n.isHome = isHome);
            notice.notiUnlock = Go("NotiUnlock", notice.transform);
            notice.notiUpgrade = Go("NotiUpgrade", notice.transform);
            notice.notiUnlock.SetActive(false);
            notice.notiUpgrade.SetActive(false);
            return notice;
        }

        /// The end-of-game double-gold offer (UIDoubleGold, UIGameplay.uiDoubleGold) and the gold view it doubles.
        public static UIDoubleGold DoubleGold(Transform canvas)
        {
            // Both offer buttons start hidden.
            var offer = Add<UIDoubleGold>("DoubleGold", canvas);
            offer.btnDouble = Add<Button>("Double", offer.transform);
            offer.btnBonus = Add<Button>("Bonus", offer.transform);
            offer.btnDouble.gameObject.SetActive(false);
            offer.btnBonus.gameObject.SetActive(false);
            offer.objCrystal = Go("Crystal", offer.transform);
            // The gold view is added to the canvas as a sibling of the offer, not as its child.
            Add<GoldDoubleView>("GoldDoubleView", canvas);
            return offer;
        }

        // ---- the legacy sprite screens no scene of the code loads now (world-space TextMesh and colliders): the
        // booster dialog with its ButtonController buttons, the sound and music buttons, and the Pirate King spin.
        static readonly ButtonController.Method[] boosters =
            { ButtonController.Method.ActiveLife, ButtonController.Method.ActivePower, ButtonController.Method.ActiveSuper, ButtonController.Method.ActiveBoom, ButtonController.Method.ActiveShied };

        public static List<GameObject> LegacyMenu()
        {
            // The scene holds the shared managers and one LegacyMenu root. The booster dialog
            // inside it starts hidden.
            var roots = Managers();
            var root = Go("LegacyMenu", null);
            roots.Add(root);
            var dialog = Go("DialogItem", root.transform);
            dialog.SetActive(false);
            var items = dialog.AddComponent<DialogItemManager>();
            var icons = new SpriteRenderer[5];
            for (int i = 0; i < 5; i++)
            {
                // The setter reads boosters[i] while Add is still running, so each button gets its
                // own method even though the lambda captures the loop's i.
                var button = Add<ButtonController>(boosters[i].ToString(), dialog.transform, b => b.methodName = boosters[i]);
                button.gameObject.AddComponent<BoxCollider2D>();
                Change(button.gameObject, 2);
                // Each booster button has two objects named Count holding a TextMesh: gob2
                // directly under the button, and one under its icon.
                button.gob2 = Go("Count", button.transform, typeof(TextMesh));
                icons[i] = Add<SpriteRenderer>("Icon", button.transform);
                Add<TextMesh>("Count", icons[i].transform);
            }
            // The icons follow the boosters array's order, so life, power, super, boom and shield
            // match ActiveLife through ActiveShied.
            items.life = icons[0]; items.powerUp = icons[1]; items.superPower = icons[2]; items.boom = icons[3]; items.shied = icons[4];
            // The Ship object, with ten sprites, sits under ShipButton, and ShipButton gets its
            // own two-sprite ImageChange.
            items.spaceShip = Change(Go("Ship", Go("ShipButton", dialog.transform, typeof(SpriteRenderer)).transform), 10);
            Change(items.spaceShip.transform.parent.gameObject, 2);
            foreach (var method in new[] { ButtonController.Method.Sound, ButtonController.Method.Music })
            {
                var offMark = Go(method + "Off", root.transform);
                offMark.SetActive(false); // Start shows it when the setting is off
                // Each setting button keeps its off mark as gob. The mark is a sibling under the
                // root, not the button's child.
                Add<ButtonController>(method.ToString(), root.transform, b => b.methodName = method).gob = offMark;
            }
            Add<ButtonController>("Vip", root.transform, b => b.methodName = ButtonController.Method.Vip);

            // The spin needs a collider and a SpriteRenderer on its own object. Its gift child is
            // built and then hidden.
            var spin = Add<SpinNewSpaceShip>("PirateKingSpin", root.transform);
            spin.gameObject.AddComponent<BoxCollider2D>();
            spin.gameObject.AddComponent<SpriteRenderer>();
            spin.addSpin = Add<EventClickButton>("AddSpin", spin.transform);
            spin.chanceCrystal = Add<EventClickButton>("ChanceCrystal", spin.transform);
            spin.coutSpin = Add<TextMesh>("Spins", spin.transform);
            spin.coutCrystal = Add<TextMesh>("Crystals", spin.transform);
            spin.chanceGift = Add<TextMesh>("Chance", spin.transform);
            spin.begin = Go("Begin", spin.transform, typeof(AudioSource)).AddComponent<SoundFollow>();
            spin.done = Go("Done", spin.transform, typeof(AudioSource)).AddComponent<SoundFollow>();
            spin.giftSpinObj = Add<GiftSpinController>("Gift", spin.transform);
            spin.giftSpinObj.imgGift = Change(spin.giftSpinObj.gameObject, 2);
            spin.giftSpinObj.txtGift = Add<TextMesh>("Message", spin.giftSpinObj.transform);
            spin.giftSpinObj.gameObject.SetActive(false);
            return roots;
        }

        // ---- Vip: the twelve levels' reward buttons
        public static List<GameObject> Vip()
        {
            // The VIP scene holds the shared managers, a canvas with the controller, and the
            // reward overlay.
            var roots = Managers();
            var canvas = Go("Canvas", null);
            roots.Add(canvas);
            roots.Add(RewardAll());
            var vip = Add<VipController>("VipController", canvas.transform);
            // The claim state sprites are named in order: Locked, Ready, Claimed.
            vip.sprClaim = new[] { "Locked", "Ready", "Claimed" }.Select(n => new Sprite { name = n }).ToArray();
            for (int level = 1; level <= 12; level++)
            {
                // Levels 1–12 each get a CollectVip with an Image. The setter reads level during
                // Add, so each gets its own index.
                var claim = Add<CollectVip>("Vip" + level, canvas.transform, v => v.vipIndex = level);
                claim.gameObject.AddComponent<Image>();
            }
            return roots;
        }

        // ---- Card: the ten cards and their buy buttons (legacy sprites: TextMesh and a collider)
        public static List<GameObject> Card()
        {
            var roots = Managers();
            var root = Go("Card", null);
            roots.Add(root);
            roots.Add(RewardAll());
            var cards = root.AddComponent<CardManager>();
            // Ten cards, ten select marks and ten color objects with five sprites each, all
            // numbered from zero.
            cards.listCard = Objects("Card", 10, root.transform).ToArray();
            cards.listSelect = Objects("Select", 10, root.transform).ToArray();
            cards.changeList = Enumerable.Range(0, 10).Select(i => Change(Go("Color" + i, root.transform), 5)).ToArray();
            // The shield-time card: bronze for gold (12 stars), silver for crystal, gold from the store.
            BuyCard("BuyGold", root.transform, 0, 5000, 12, "CardSheildTime", 1, null);
            // The three buyers differ in typeBuy (0, 1, 2) and card level (1, 2, 3). The store one
            // has cost and stars at 0 and the only product, Skus[100].
            BuyCard("BuyCrystal", root.transform, 1, 50, 30, "CardSheildTime", 2, null);
            BuyCard("BuyStore", root.transform, 2, 0, 0, "CardSheildTime", 3, Skus[100]);
            return roots;
        }

        /// <summary>
        /// Every buyer gets the same costInapp, 1.99$, whether or not it has a product.
        /// </summary>
        static BuyCardManager BuyCard(string name, Transform parent, int typeBuy, int cost, int stars, string card, int level, string sku)
        {
            var buy = Add<BuyCardManager>(name, parent, b =>
            {
                b.typeBuy = typeBuy;
                b.cost = cost;
                b.requireStar = stars;
                b.idCard = card;
                b.typeCard = level;
                b.skuInapp = sku;
                b.costInapp = "1.99$";
            });
            // Each buyer gets a collider and a child Price TextMesh.
            buy.gameObject.AddComponent<BoxCollider2D>();
            Add<TextMesh>("Price", buy.transform);
            return buy;
        }

        // ---- popups whose prefabs hold lists the scripts index (a popup another area registered first stays)
        static void Popup(string path, Func<GameObject> make)
        {
            // Only the first factory registered for a path is kept, so a popup another file
            // registered earlier is not replaced.
            if (!Resources.Prefabs.ContainsKey(path)) Resources.Prefabs[path] = make;
        }

        public static bool RegisterPopups()
        {
            // Ten popup paths are registered here, each factory building a new, inactive popup on
            // every call.
            Popup("Popups/DialogInapp", Shop);
            Popup("Popups/UIDailyGiftNew", DailyGift);
            Popup("Popups/DialogSaleItem", SaleItem);
            Popup("Popups/UIBestSale", BestSale);
            Popup("Popups/UIRecommendStartpack", RecommendStartpack);
            Popup("Popups/StartPackController", StartPacks);
            Popup("Popups/SpinController", Spin);
            Popup("Popups/UiSubscription", () =>
            {
                var go = Go("UiSubscription", null);
                go.SetActive(false);
                var sub = go.AddComponent<UiSubscription>();
                // The three subscriptions use the plain products 110, 111 and 112.
                sub.skuGolden = Skus[110];
                sub.skuCrystal = Skus[111];
                sub.skuLegendary = Skus[112];
                return go;
            });
            Popup("Popups/UIRecommnedGun", () =>
            {
                var go = Go("UIRecommnedGun", null);
                go.SetActive(false);
                go.AddComponent<UIRecommnedGun>().listIconShip = Sprites("Ship", 10).ToList();
                return go;
            });
            Popup("Popups/UIRentGun", () =>
            {
                var go = Go("UIRentGun", null);
                go.SetActive(false);
                // Two rent packs, each holding a display name and a reference name.
                go.AddComponent<UIRentGun>()._full_rentpack = new[]
                {
                    new Full_RentPack { _name = "Pirate King", _reference = "RentPirateKing" },
                    new Full_RentPack { _name = "Terminator", _reference = "RentTerminator" },
                };
                return go;
            });
            return true;
        }

        // The shop: gold and crystal packs priced by the store (UIElementSale), the start packs (UIElementStartpack).
        static GameObject Shop()
        {
            var go = Go("DialogInapp", null);
            go.SetActive(false);
            var shop = go.AddComponent<DialogInapp>();
            shop.groupCoins = Go("Coins", go.transform);
            shop.groupPacks = Go("Packs", go.transform);
            shop.groupItems = Go("Items", go.transform);
            shop.groupCrystal = Go("Crystal", go.transform);
            // Six gold packs on Skus[0] to Skus[5] and six crystal packs on Skus[10] to Skus[15],
            // all with type −1. The setter reads i while Add runs.
            for (int i = 0; i < 6; i++)
            {
                Add<UIElementSale>("Gold" + i, shop.groupCoins.transform, e => { e.sku = Skus[i]; e.type = -1; e.truePrice = "0.99$"; });
                Add<UIElementSale>("Crystal" + i, shop.groupCrystal.transform, e => { e.sku = Skus[10 + i]; e.type = -1; e.truePrice = "0.99$"; });
            }
            // The shop's pack group holds start packs 1–4, the same builder StartPackController
            // uses.
            for (int i = 1; i <= 4; i++) StartPack("Pack" + i, shop.groupPacks.transform, i);
            return go;
        }

        static GameObject DailyGift()
        {
            var go = Go("UIDailyGiftNew", null);
            go.SetActive(false);
            var gift = go.AddComponent<UIDailyGiftNew>();
            // Twenty-eight day cells, each with an Image, a Button and a disabled Animator.
            gift.listDayBg = Enumerable.Range(1, 28).Select(i =>
            {
                var day = Add<Image>("Day" + i, go.transform);
                day.gameObject.AddComponent<Button>();
                day.gameObject.AddComponent<Animator>().enabled = false;
                return day;
            }).ToArray();
            // The 28 received marks start hidden, one per day. The Vip9 content has 27 objects.
            gift.listBgBlack = Objects("Received", 28, go.transform);
            foreach (GameObject b in gift.listBgBlack) b.SetActive(false);
            gift.contentV9 = Objects("Vip9", 27, go.transform);
            // The VIP badge is an Image with an ImageChange of 13 sprites.
            gift.showVip = Change(Go("Vip", go.transform, typeof(Image)), 13);
            gift.listSprReward = Sprites("Reward", 4).ToList();
            return go;
        }

        // The daily sale's seventeen packs (SalePackType), each sold by its product.
        static GameObject SaleItem()
        {
            var go = Go("DialogSaleItem", null);
            go.SetActive(false);
            var dialog = go.AddComponent<DialogSaleItem>();
            // Packs of type 0–16 use Skus[70] to Skus[86], all plain names. For example, type 3
            // uses Skus[73]. Each pack starts hidden.
            dialog.pack = Enumerable.Range(0, 17).Select(i =>
            {
                var pack = Add<InappSaleController>("Pack" + i, go.transform, s =>
                {
                    s.type = i;
                    s.sku = Skus[70 + i];
                    s.truePrice = "9.99$";
                    s.salePrice = "4.99$";
                });
                pack.gameObject.SetActive(false);
                return pack.gameObject;
            }).ToArray();
            return go;
        }

        // The best sale's six packs, and the Black Friday one.
        static GameObject BestSale()
        {
            var go = Go("UIBestSale", null);
            go.SetActive(false);
            var sale = go.AddComponent<UIBestSale>();
            // Pack n (1–6) uses Skus[90 + n] and Skus[96 + n] for its sale. Pack 1 gets 91 and 97,
            // and pack 6 gets 96 and 102.
            sale.listPack = Enumerable.Range(1, 6).Select(i =>
            {
                var pack = Add<InappBestSale>("Pack" + i, go.transform, b =>
                {
                    b.type = i;
                    b.sku = Skus[90 + i];
                    b.skuSale = Skus[96 + i];
                    b.truePrice = "99.99$";
                    b.salePrice = "9.99$";
                });
                pack.gameObject.SetActive(false);
                return pack.gameObject;
            }).ToArray();
            sale.packFriday = Go("BlackFriday", go.transform);
            sale.packFriday.SetActive(false);
            return go;
        }

        /// <summary>
        /// Store indexes of start packs 1–4, used as startPackSku[pack − 1].
        /// </summary>
        static readonly int[] startPackSku = { 44, 45, 46, 47 };

        static GameObject RecommendStartpack()
        {
            var go = Go("UIRecommendStartpack", null);
            go.SetActive(false);
            var pack = go.AddComponent<UIRecommendStartpack>();
            // Sale percents are given in pack order: packs 1 to 4 get 80, 70, 60 and 60.
            pack.listPercentSale = new List<int> { 80, 70, 60, 60 };
            pack.listPack = Objects("Pack", 4, go.transform);
            foreach (GameObject p in pack.listPack) p.SetActive(false);
            // Products, price texts and before-sale texts are built in the same pack order as
            // listPack.
            pack.listSkuPack = startPackSku.Select(i => Skus[i]).ToList();
            pack.listTxtSku = Enumerable.Range(1, 4).Select(i => Add<Text>("Price" + i, go.transform)).ToList();
            pack.listTxtSkuSale = Enumerable.Range(1, 4).Select(i => Add<Text>("PriceBefore" + i, go.transform)).ToList();
            return go;
        }

        /// <summary>
        /// The pack number is 1-based. For example, pack 3 uses Skus[46] at 9.99$. Numbers outside
        /// 1–4 run past both arrays.
        /// </summary>
        static UIElementStartpack StartPack(string name, Transform parent, int pack) => Add<UIElementStartpack>(name, parent, e =>
        {
            e.index = pack;
            e.sku = Skus[startPackSku[pack - 1]];
            e.strPriceDefault = new[] { "1.99$", "4.99$", "9.99$", "19.99$" }[pack - 1];
        });

        static GameObject StartPacks()
        {
            var go = Go("StartPackController", null);
            go.SetActive(false);
            var packs = go.AddComponent<StartPackController>();
            packs.listPack = Enumerable.Range(1, 4).Select(i => StartPack("Pack" + i, go.transform, i)).ToList();
            return go;
        }

        // The lucky spin, with the chest tab (three normal and five epic cells).
        static GameObject Spin()
        {
            // The spin and its chest panel each get an Animator, and the chest panel starts
            // hidden.
            var go = Go("SpinController", null);
            go.SetActive(false);
            go.AddComponent<Animator>();
            var spin = go.AddComponent<SpinController>();
            spin.panelChest = Go("PanelChest", go.transform);
            spin.panelChest.SetActive(false);
            spin.panelChest.AddComponent<Animator>();
            var chest = spin.panelChest.AddComponent<UIChestController>();
            // The chest tab gets three Normal and five Epic cells, numbered from 1, and 40 item
            // sprites.
            chest.listItemNormal = Enumerable.Range(1, 3).Select(i => ChestCell("Normal" + i, chest.transform)).ToList();
            chest.listItemEpic = Enumerable.Range(1, 5).Select(i => ChestCell("Epic" + i, chest.transform)).ToList();
            chest.listSprItem = Sprites("Item", 40).ToList();
            return go;
        }

        static UIItemChest ChestCell(string name, Transform parent)
        {
            // Each cell gets an Animator kept as anim, plus Border, Item and Number children.
            var cell = Add<UIItemChest>(name, parent);
            cell.anim = cell.gameObject.AddComponent<Animator>();
            cell.imgBorder = Add<Image>("Border", cell.transform);
            cell.imgItem = Add<Image>("Item", cell.transform);
            cell.txtNumber = Add<Text>("Number", cell.transform);
            return cell;
        }
    }
}
