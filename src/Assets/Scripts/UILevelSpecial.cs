/*
 * Drives the popup for one special mission level. It shows the required ship or skins and the
 * first-clear or repeat reward, and it lets the player toggle or buy five pre-battle items. From
 * there it either starts the mission or sends the player to the upgrade scene. Start and every
 * handler read currentLevel, which only Show(level) sets, so Show(level) has to run before the
 * popup appears. Item choices live in ItemManager's static flags and counts: the toggle handlers
 * change them, and ClickClose rolls back any still-selected item by adding one to its count.
 * disableShip works both as the lock overlay and as the gate ClickStart checks before loading the
 * mission.
 */
using UnityEngine;
using Localization;
using ABIPlugins;
using UnityEngine.UI;

public class UILevelSpecial : SingletonPopup<UILevelSpecial>
{
    public Button btnStart;
    public Button btnBullet;
    public Button btnSuper;
    public Button btnHealth;
    public Button btnBomb;
    public Button btnShield;
    public Text txtBullet;
    public Text txtSuper;
    public Text txtHealth;
    public Text txtBomb;
    public Text txtShield;
    /// <summary>
    /// Button images are cached in Start. Their sprite switches between sprSelect and sprUnSelect
    /// to mark whether the item is chosen for the next mission.
    /// </summary>
    Image imgBullet;
    Image imgSuper;
    Image imgHealth;
    Image imgBomb;
    Image imgShield;

    public Text txtTitle;
    public Button btnClose;
    public Sprite sprSelect;
    public Sprite sprUnSelect;
    /// <summary>
    /// Overlay shown when the player lacks the ship or skin for the current view. While it is
    /// active in the hierarchy, ClickStart refuses to start and offers the upgrade scene instead.
    /// </summary>
    public GameObject disableShip;
    public Image imgShip;
    public Image imgRequireShip;
    /// <summary>
    /// Indexed by level minus one, so level 1 uses element 0 and level 10 uses element 9.
    /// </summary>
    public Sprite[] sprShip;
    public Button btnNextQuest;
    public Button btnBackQuest;
    public GameObject shipQuest;
    public GameObject skinQuest;
    [Header("Require Skin")]
    public Image imgSkin1;
    public Image imgSkin2;
    public Image imgSkin3;
    public GameObject objRequireSkin1;
    public GameObject objRequireSkin2;
    public GameObject objRequireSkin3;
    /// <summary>
    /// Skin sprites are laid out back to back by level, in the order CheckSkinShip reads them: 0-2
    /// for level 1, 3-4 for level 2, 5 for level 3, up to 13-14 for level 8.
    /// </summary>
    public Sprite[] sprSkinShip;

    [Header("Reward Ship")]
    public Image iconItem;
    public Text txtItem;
    public Sprite sprGold;
    public Sprite sprCrystal;
    public Sprite sprNormalChest;
    public Sprite sprEpicChest;
    [Header("Reward Skin")]
    public Image iconItemSkin;
    public Text txtItemSkin;

    /// <summary>
    /// Written only by Show(level) and stays 0 until then; every sprite and reward lookup subtracts
    /// one from it.
    /// </summary>
    int currentLevel = 0;
    /// <summary>
    /// Labels for a ship mission not yet passed, indexed by level minus one; level 4 shows "x1"
    /// beside the normal chest icon.
    /// </summary>
    string[] rewardList = new string[] { "2,000", "3,000", "4,000", "x1", "x1", "x2", "x2", "x1", "x3", "x2"
    };

    /// <summary>
    /// Labels shown once the ship mission has been passed, always paired with the gold icon; level
    /// 1 shows "150".
    /// </summary>
    string[] rewardList2 = new string[] { "150", "210", "270", "330", "390", "450", "510", "540", "570", "600"
    };

    /// <summary>
    /// First-clear labels for skin missions, indexed by level minus one; level 1 shows "3,000" with
    /// the gold icon.
    /// </summary>
    string[] rewardListSkin = new string[] { "3,000", "4,000", "x1", "x1", "x2", "x2", "x1", "x3", "x2", "x3"
    };

    /// <summary>
    /// Repeat labels for passed skin missions, always shown with the gold icon; level 2 shows
    /// "310".
    /// </summary>
    string[] rewardListSkin2 = new string[] { "220", "310", "400", "490", "580", "670", "760", "810", "850", "900"
    };


    /// <summary>
    /// Wires the buttons and fills the view from currentLevel. Unity runs Start once, before the
    /// first frame the component is active, so the title, skin slots and counts come from the level
    /// Show stored before that point.
    /// </summary>
    void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
        btnBullet.onClick.AddListener(()=> ClickBullet());
        btnSuper.onClick.AddListener(() => ClickSuper());
        btnHealth.onClick.AddListener(() => ClickHealth());
        btnBomb.onClick.AddListener(() => ClickBomb());
        btnShield.onClick.AddListener(() => ClickShield());
        btnStart.onClick.AddListener(()=> ClickStart());
        btnNextQuest.onClick.AddListener(()=> ClickNextQuest());
        btnBackQuest.onClick.AddListener(()=>ClickBackQuest());
        // The cached images must be set before any click can arrive, because every item handler
        // swaps their sprite.
        imgBullet = btnBullet.GetComponent<Image>();
        imgSuper = btnSuper.GetComponent<Image>();
        imgHealth = btnHealth.GetComponent<Image>();
        imgBomb = btnBomb.GetComponent<Image>();
        imgShield = btnShield.GetComponent<Image>();
        txtTitle.text = "Mission S" + currentLevel.ToString();
        // Levels 9 and 10 hide the button that opens the skin mission view, and CheckSkinShip
        // assigns no skins for them.
        if (currentLevel == 9 || currentLevel == 10)
        {
            btnNextQuest.gameObject.SetActive(false);
        }
        // Reset so a mission started from the ship view is not flagged as a skin mission; only
        // ClickStart sets this back to true.
        ItemManager.isSpecialSkin = false;
        CheckSkinShip();
        UpdateValueItem();
    }

    /// <summary>
    /// Fills up to three required-skin slots for the level and hides the unused ones. Level 3 has
    /// one skin, so it shows sprSkinShip[5] and hides slots 2 and 3. Levels outside 1-8 leave the
    /// slots unchanged.
    /// </summary>
    void CheckSkinShip()
    {
        switch (currentLevel)
        {
            case 1:
                imgSkin1.sprite = sprSkinShip[0];
                imgSkin2.sprite = sprSkinShip[1];
                imgSkin3.sprite = sprSkinShip[2];
                break;
            case 2:
                imgSkin1.sprite = sprSkinShip[3];
                imgSkin2.sprite = sprSkinShip[4];
                objRequireSkin3.SetActive(false);
                break;
            case 3:
                imgSkin1.sprite = sprSkinShip[5];
                objRequireSkin2.SetActive(false);
                objRequireSkin3.SetActive(false);
                break;
            case 4:
                imgSkin1.sprite = sprSkinShip[6];
                imgSkin2.sprite = sprSkinShip[7];
                objRequireSkin3.SetActive(false);
                break;
            case 5:
                imgSkin1.sprite = sprSkinShip[8];
                imgSkin2.sprite = sprSkinShip[9];
                objRequireSkin3.SetActive(false);
                break;
            case 6:
                imgSkin1.sprite = sprSkinShip[10];
                objRequireSkin2.SetActive(false);
                objRequireSkin3.SetActive(false);
                break;
            case 7:
                imgSkin1.sprite = sprSkinShip[11];
                imgSkin2.sprite = sprSkinShip[12];
                objRequireSkin3.SetActive(false);
                break;
            case 8:
                imgSkin1.sprite = sprSkinShip[13];
                imgSkin2.sprite = sprSkinShip[14];
                objRequireSkin3.SetActive(false);
                break;
        }

        // Native size is applied after the sprite swap so each slot takes the pixel size of its
        // new sprite.
        imgSkin1.SetNativeSize();
        imgSkin2.SetNativeSize();
        imgSkin3.SetNativeSize();

        // The ship image follows the same one-based mapping as Show: level 3 shows sprShip[2].
        imgShip.sprite = sprShip[currentLevel - 1];
        imgShip.SetNativeSize();
    }

    /// <summary>
    /// Switches the popup from the ship mission to the skin mission of the same level and sets the
    /// lock from the player's skin ownership.
    /// </summary>
    void ClickNextQuest()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        skinQuest.SetActive(true);
        shipQuest.SetActive(false);
        btnBackQuest.gameObject.SetActive(true);
        btnNextQuest.gameObject.SetActive(false);
        txtTitle.text = "Mission SS" + currentLevel.ToString();
        CheckRewardSkinLevel(currentLevel);
        // Scans skins from the third down to the first. The first owned one found, such as key
        // "Skin23" for level 2 skin 3, becomes the level's active skin and clears the lock. If
        // none is owned, the loop ends with disableShip on.
        for (int i = 3; i >= 1; i--)
        {
            if (PlayerPrefs.GetInt("Skin" + currentLevel + i, 0) == 0)
            {
                disableShip.SetActive(true);
            }
            else
            {
                // Because the loop counts down, the highest-numbered owned skin wins: with skins 1
                // and 2 owned, SkinActive for the level becomes 2.
                PlayerPrefs.SetInt("SkinActive" + currentLevel, i);
                Singleton<ItemManager>.Instance.UpdateData();
                disableShip.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Returns to the ship mission view and repeats the ship ownership check from Show. A missing
    /// PlayerPrefs key reads as 0, so an unrecorded ship counts as locked.
    /// </summary>
    void ClickBackQuest()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        skinQuest.SetActive(false);
        shipQuest.SetActive(true);
        btnBackQuest.gameObject.SetActive(false);
        btnNextQuest.gameObject.SetActive(true);
        // Cleared first so only a failed ownership check below turns the lock back on; otherwise a
        // lock from the skin view would carry over.
        disableShip.SetActive(false);
        if (currentLevel == 9)
        {
            // Level 9's ship is tracked under its own key rather than "SpaceShip9".
            if (PlayerPrefs.GetInt("SpaceShipNew9") == 0)
            {
                disableShip.SetActive(true);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("SpaceShip" + currentLevel.ToString()) == 0)
            {
                disableShip.SetActive(true);
            }
        }
        txtTitle.text = "Mission S" + currentLevel.ToString();
    }

    /// <summary>
    /// Writes the five item counts. Every item except the bullet shows the infinity symbol once the
    /// VIP tier passes its threshold: above 6 for bombs, 7 for shields, 8 for super and 9 for
    /// health. With vip 8, bombs and shields show the symbol while super and health show counts.
    /// </summary>
    void UpdateValueItem()
    {
        string SYMBOL_INFINITY = "∞";
        if (ItemManager.vip > 6)
        {
            txtBomb.text = SYMBOL_INFINITY;
            // Both the font size and the best-fit maximum are pinned to 60 for the single infinity
            // glyph.
            txtBomb.fontSize = 60;
            txtBomb.resizeTextMaxSize = 60;
        }
        else
        {
            txtBomb.text = "X" + ItemManager.numBoom;
        }

        if (ItemManager.vip > 7)
        {
            txtShield.text = SYMBOL_INFINITY;
            txtShield.fontSize = 60;
            txtShield.resizeTextMaxSize = 60;
        }
        else
        {
            txtShield.text = "X" + ItemManager.numShield;
        }
        if (ItemManager.vip > 8)
        {
            txtSuper.text = SYMBOL_INFINITY;
            txtSuper.fontSize = 60;
            txtSuper.resizeTextMaxSize = 60;
        }
        else
        {
            txtSuper.text = "X" + ItemManager.numSuper;
        }
        if (ItemManager.vip > 9)
        {
            txtHealth.text = SYMBOL_INFINITY;
            txtHealth.fontSize = 60;
            txtHealth.resizeTextMaxSize = 60;
        }
        else
        {
            txtHealth.text = "X" + ItemManager.numLife;
        }
        txtBullet.text = "X" + ItemManager.numPower;
    }

    /// <summary>
    /// Entry point from the level list. It stores the one-based level and puts the level's ship in
    /// both the header and requirement images. It locks the start when the ship is not owned, fills
    /// the reward and then opens the popup through the base Show.
    /// </summary>
    public void Show(int level)
    {
        currentLevel = level;
        // Reset so a lock left over from a previously shown level does not carry over.
        disableShip.SetActive(false);
        imgShip.sprite = sprShip[level - 1];
        imgShip.SetNativeSize();
        imgRequireShip.sprite = sprShip[level - 1];
        imgRequireShip.SetNativeSize();
        if (level == 9)
        {
            if (PlayerPrefs.GetInt("SpaceShipNew9") == 0)
            {
                disableShip.SetActive(true);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("SpaceShip" + level.ToString()) == 0)
            {
                disableShip.SetActive(true);
            }
        }
        CheckRewardLevel(level);
        Show();
    }

    /// <summary>
    /// Chooses the reward icon and label. GetPassLevelSpecial returning 0 means not yet passed,
    /// which gives a per-level icon with a rewardList label; any other value gives gold with a
    /// rewardList2 label. Level 5 unpassed shows a crystal and "x1"; passed, it shows gold and
    /// "390".
    /// </summary>
    void CheckRewardLevel(int level)
    {
        if (Singleton<ItemManager>.Instance.GetPassLevelSpecial(level) == 0)
        {
            switch (level)
            {
                case 1:
                    iconItem.sprite = sprGold;
                    break;
                case 2:
                    iconItem.sprite = sprGold;
                    break;
                case 3:
                    iconItem.sprite = sprGold;
                    break;
                case 4:
                    iconItem.sprite = sprNormalChest;
                    break;
                case 5:
                    iconItem.sprite = sprCrystal;
                    break;
                case 6:
                    iconItem.sprite = sprNormalChest;
                    break;
                case 7:
                    iconItem.sprite = sprCrystal;
                    break;
                case 8:
                    iconItem.sprite = sprEpicChest;
                    break;
                case 9:
                    iconItem.sprite = sprCrystal;
                    break;
                case 10:
                    iconItem.sprite = sprEpicChest;
                    break;
            }
        }
        else
        {
            iconItem.sprite = sprGold;
        }
        iconItem.SetNativeSize();

        // The pass state is read a second time here; the label and icon both depend on the same 0
        // test.
        if (Singleton<ItemManager>.Instance.GetPassLevelSpecial(level) == 0)
        {
            txtItem.text = rewardList[level - 1];
        }
        else
        {
            txtItem.text = rewardList2[level - 1];
        }
    }
    /// <summary>
    /// Works like CheckRewardLevel but for the skin mission, using GetPassSkinSpecial,
    /// rewardListSkin and rewardListSkin2. Level 3 unpassed shows the normal chest with "x1";
    /// passed, it shows gold with "400".
    /// </summary>
    void CheckRewardSkinLevel(int level)
    {
        Debug.Log("A");
        if (Singleton<ItemManager>.Instance.GetPassSkinSpecial(level) == 0)
        {
            switch (level)
            {
                case 1:
                    iconItemSkin.sprite = sprGold;
                    break;
                case 2:
                    iconItemSkin.sprite = sprGold;
                    break;
                case 3:
                    iconItemSkin.sprite = sprNormalChest;
                    break;
                case 4:
                    iconItemSkin.sprite = sprCrystal;
                    break;
                case 5:
                    iconItemSkin.sprite = sprNormalChest;
                    break;
                case 6:
                    iconItemSkin.sprite = sprCrystal;
                    break;
                case 7:
                    iconItemSkin.sprite = sprEpicChest;
                    break;
                case 8:
                    iconItemSkin.sprite = sprCrystal;
                    break;
                case 9:
                    iconItemSkin.sprite = sprEpicChest;
                    break;
                case 10:
                    iconItemSkin.sprite = sprEpicChest;
                    break;
            }
        }
        else
        {
            iconItemSkin.sprite = sprGold;
        }
        iconItemSkin.SetNativeSize();

        if (Singleton<ItemManager>.Instance.GetPassSkinSpecial(level) == 0)
        {
            txtItemSkin.text = rewardListSkin[level - 1];
        }
        else
        {
            txtItemSkin.text = rewardListSkin2[level - 1];
        }
    }

    /// <summary>
    /// Closing cancels the item selection. Each item whose flag is set is cleared, one is added
    /// back to its count, and the new count goes to the matching ItemManager update call.
    /// </summary>
    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Inside gameplay, where UIGameplay exists, the refund waits until the hide finishes and
        // the Home scene then loads. Elsewhere the refund runs at once and the popup only hides.
        if (UIGameplay.instance != null)
        {
            Hide(() =>
            {
                if (ItemManager.life)
                {
                    ItemManager.life = false;
                    ItemManager.numLife++;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                }
                if (ItemManager.powerUp)
                {
                    ItemManager.powerUp = false;
                    ItemManager.numPower++;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                }
                if (ItemManager.superPower)
                {
                    ItemManager.superPower = false;
                    ItemManager.numSuper++;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                }
                if (ItemManager.activeBoom)
                {
                    ItemManager.activeBoom = false;
                    ItemManager.numBoom++;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                }
                if (ItemManager.activeInvi)
                {
                    ItemManager.activeInvi = false;
                    ItemManager.numShield++;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                }
                Singleton<WaitScene>.Instance.LoadScene("Home");
            });
        }
        else
        {
            if (ItemManager.life)
            {
                ItemManager.life = false;
                ItemManager.numLife++;
                Singleton<ItemManager>.Instance.UpdateNumLife(false);
            }
            if (ItemManager.powerUp)
            {
                ItemManager.powerUp = false;
                ItemManager.numPower++;
                Singleton<ItemManager>.Instance.UpdateNumPower(false);
            }
            if (ItemManager.superPower)
            {
                ItemManager.superPower = false;
                ItemManager.numSuper++;
                Singleton<ItemManager>.Instance.UpdateNumSuper(false);
            }
            if (ItemManager.activeBoom)
            {
                ItemManager.activeBoom = false;
                ItemManager.numBoom++;
                Singleton<ItemManager>.Instance.UpdateNumBoom(false);
            }
            if (ItemManager.activeInvi)
            {
                ItemManager.activeInvi = false;
                ItemManager.numShield++;
                Singleton<ItemManager>.Instance.UpdateNumShield(false);
            }
            Hide();
        }
    }

    /// <summary>
    /// Bullet toggle: a selected item is deselected and one is added back; otherwise one is taken
    /// from stock, or the buy dialog opens when stock is 0. With numPower 2, a first click selects
    /// it and shows "x1", and a second click restores 2. The bullet has no VIP exemption.
    /// </summary>
    void ClickBullet()
    {
        // The sprite is reset up front; only the select paths set it back to sprSelect.
        imgBullet.sprite = sprUnSelect;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.powerUp)
        {
            ItemManager.powerUp = false;
            imgBullet.sprite = sprUnSelect;
            ItemManager.numPower++;
        }
        else if (ItemManager.numPower > 0)
        {
            ItemManager.powerUp = true;
            imgBullet.sprite = sprSelect;
            ItemManager.numPower--;
        }
        else
        {
            // Buy
            UIDialogBuyItem.Instance.Show(0, 1000, () =>
            {
                if (Singleton<GoldInapp>.Instance.CheckGold(1000))
                {
                    Singleton<GoldInapp>.Instance.UpdateGold(-1000, SpendGold.ItemInGame);
                    Singleton<AnalysticManager>.Instance.CustomItem("Bullet");
                    ItemManager.powerUp = true;
                    imgBullet.sprite = sprSelect;
                }
                else
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                    {
                        DialogInapp.Instance.Show(0, true);
                    });
                }
            });
        }
        // Runs right after the buy dialog opens, before its callback, so the label shows the count
        // as it stood before any purchase.
        Singleton<ItemManager>.Instance.UpdateNumPower(false);
        txtBullet.text = string.Format("x{0}", ItemManager.numPower);
    }

    /// <summary>
    /// Super toggle with the same flow as the bullet, except that VIP above 8 can select with zero
    /// stock and nothing is subtracted. Buying costs 2000 gold.
    /// </summary>
    void ClickSuper()
    {
        imgSuper.sprite = sprUnSelect;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.superPower)
        {
            ItemManager.superPower = false;
            imgSuper.sprite = sprUnSelect;
            ItemManager.numSuper++;
        }
        else if (ItemManager.numSuper > 0 || ItemManager.vip > 8)
        {
            ItemManager.superPower = true;
            imgSuper.sprite = sprSelect;
            // "vip < 9" is the exact complement of "vip > 8", so only players below the threshold
            // spend stock.
            if (ItemManager.vip < 9)
            {
                ItemManager.numSuper--;
            }
        }
        else
        {
            // Buy
            UIDialogBuyItem.Instance.Show(1, 2000, () =>
            {
                if (Singleton<GoldInapp>.Instance.CheckGold(2000))
                {
                    Singleton<GoldInapp>.Instance.UpdateGold(-2000, SpendGold.ItemInGame);
                    Singleton<AnalysticManager>.Instance.CustomItem("Super");
                    ItemManager.superPower = true;
                    imgSuper.sprite = sprSelect;
                }
                else
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                    {
                        DialogInapp.Instance.Show(0, true);
                    });
                }
            });
        }
        Singleton<ItemManager>.Instance.UpdateNumSuper(false);

        if (ItemManager.vip > 8)
        {
            txtSuper.text = "∞";
        }
        else
        {
            txtSuper.text = string.Format("x{0}", ItemManager.numSuper);
        }
    }

    /// <summary>
    /// Health toggle with the same flow; VIP above 9 selects without spending stock, and buying
    /// costs 5000 gold.
    /// </summary>
    void ClickHealth()
    {
        imgHealth.sprite = sprUnSelect;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.life)
        {
            ItemManager.life = false;
            imgHealth.sprite = sprUnSelect;
            ItemManager.numLife++;
        }
        else if (ItemManager.numLife > 0 || ItemManager.vip > 9)
        {
            ItemManager.life = true;
            imgHealth.sprite = sprSelect;
            if (ItemManager.vip < 10)
            {
                ItemManager.numLife--;
            }
        }
        else
        {
            // Buy
            UIDialogBuyItem.Instance.Show(2, 5000, () =>
            {
                if (Singleton<GoldInapp>.Instance.CheckGold(5000))
                {
                    Singleton<AnalysticManager>.Instance.CustomItem("Health");
                    Singleton<GoldInapp>.Instance.UpdateGold(-5000, SpendGold.ItemInGame);
                    ItemManager.life = true;
                    imgHealth.sprite = sprSelect;
                }
                else
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                    {
                        DialogInapp.Instance.Show(0, true);
                    });
                }
            });
        }
        Singleton<ItemManager>.Instance.UpdateNumLife(false);
        if (ItemManager.vip > 9)
        {
            txtHealth.text = "∞";
        }
        else
        {
            txtHealth.text = string.Format("x{0}", ItemManager.numLife);
        }
    }

    /// <summary>
    /// Bomb toggle with the same flow; VIP above 6 selects without spending stock, and buying costs
    /// 4000. With vip 7 and numBoom 0, a click selects it, the count stays 0 and the label shows
    /// the infinity symbol.
    /// </summary>
    void ClickBomb()
    {
        imgBomb.sprite = sprUnSelect;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.activeBoom)
        {
            ItemManager.activeBoom = false;
            imgBomb.sprite = sprUnSelect;
            ItemManager.numBoom++;
        }
        else if (ItemManager.numBoom > 0 || ItemManager.vip > 6)
        {
            ItemManager.activeBoom = true;
            imgBomb.sprite = sprSelect;
            if (ItemManager.vip < 7)
            {
                ItemManager.numBoom--;
            }
        }
        else
        {
            // Buy
            UIDialogBuyItem.Instance.Show(3, 4000, () =>
            {
                if (Singleton<GoldInapp>.Instance.CheckGold(4000))
                {
                    Singleton<AnalysticManager>.Instance.CustomItem("Bomb");
                    Singleton<GoldInapp>.Instance.UpdateGold(-4000, SpendGold.ItemInGame);
                    imgBomb.sprite = sprSelect;
                    ItemManager.activeBoom = true;
                }
                else
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                    {
                        DialogInapp.Instance.Show(0, true);
                    });
                }
            });
        }
        Singleton<ItemManager>.Instance.UpdateNumBoom(false);

        if (ItemManager.vip > 6)
        {
            txtBomb.text = "∞";
        }
        else
        {
            txtBomb.text = string.Format("x{0}", ItemManager.numBoom);
        }
    }

    /// <summary>
    /// Shield toggle with the same flow; VIP above 7 selects without spending stock, and buying
    /// costs 3000 gold.
    /// </summary>
    void ClickShield()
    {
        imgShield.sprite = sprUnSelect;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.activeInvi)
        {
            ItemManager.activeInvi = false;
            imgShield.sprite = sprUnSelect;
            ItemManager.numShield++;
        }
        else if (ItemManager.numShield > 0 || ItemManager.vip > 7)
        {
            ItemManager.activeInvi = true;
            imgShield.sprite = sprSelect;
            if (ItemManager.vip < 8)
            {
                ItemManager.numShield--;
            }
        }
        else
        {
            // Buy
            UIDialogBuyItem.Instance.Show(4, 3000, () =>
            {
                if (Singleton<GoldInapp>.Instance.CheckGold(3000))
                {
                    Singleton<AnalysticManager>.Instance.CustomItem("Shield");
                    Singleton<GoldInapp>.Instance.UpdateGold(-3000, SpendGold.ItemInGame);
                    ItemManager.activeInvi = true;
                    imgShield.sprite = sprSelect;
                }
                else
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                    {
                        DialogInapp.Instance.Show(0, true);
                    });
                }
            });
        }
        Singleton<ItemManager>.Instance.UpdateNumShield(false);

        if (ItemManager.vip > 7)
        {
            txtShield.text = "∞";
        }
        else
        {
            txtShield.text = string.Format("x{0}", ItemManager.numShield);
        }
    }

    void ClickStart()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);

        // activeInHierarchy is also false when a parent is inactive, so the lock counts as cleared
        // whenever the overlay is not actually visible.
        if (!disableShip.activeInHierarchy)
        {
            ItemManager.isSpecialMode = true;
            ItemManager.levelSpecial = currentLevel;
            // An open skin view means the player is starting the skin mission of this level rather
            // than the ship mission.
            if (skinQuest.activeInHierarchy)
            {
                ItemManager.isSpecialSkin = true;
            }
            Hide(() =>
            {
                GameManager.relifeInlevel = false;
                Singleton<WaitScene>.Instance.LoadScene("Loading");
            });
        }
        else
        {
            // While locked, confirming the dialog records this level in shipRecommend and then
            // loads the Upgrade scene after the popup hides.
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_must_have_ship), () =>
            {
                ItemManager.shipRecommend = currentLevel;
                Hide(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("Upgrade");
                });
            });
        }
    }

}
