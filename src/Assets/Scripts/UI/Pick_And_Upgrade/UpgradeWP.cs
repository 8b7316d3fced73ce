/*
 * Drives one spaceship's button on the pick-and-upgrade screen. The button either unlocks the ship
 * (by in-app purchase, crystals, gold or pieces, gated by campaign level) or raises one of its
 * upgrade tracks by spending currency. Progress is kept in PlayerPrefs: the owned flag from
 * GetSpaceShipPrefs, "PowerUpShip"+type, "LimitPower"+type, "Level" and "ItemSale". Start reads
 * and clamps these into power and limitPower, then UpdateTextCoin sets price, badge and level-lock
 * text and UpdateItem lights the progress pips. ClickUpgrade routes to UnLock or UpgradeWeapon,
 * which spend, persist the new value and notify IconPickUpgrade and analytics. The isLimit flag
 * picks whether an instance shows the three-step limit track or the ten-step power track.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using ABIPlugins;
using System.Collections.Generic;
using DG.Tweening;

public class UpgradeWP : MonoBehaviour
{
    /// <summary>
    /// Resting scale that OnMouseExit and ClickUpgrade restore, undoing the 1.1x hover growth;
    /// Start captures it.
    /// </summary>
    private Vector3 saveScale;
    public Image iconCoin;
    /// <summary>
    /// Icon sprites that UpdateTextCoin swaps into iconCoin depending on whether the next power
    /// step is paid in gold or crystal.
    /// </summary>
    public Sprite gold, crystal;
    /// <summary>
    /// Ship number starting at 1. It selects the PlayerPrefs keys, the row in conditionLimit and
    /// conditionPower (type - 1), the entry in unlockLevel (type - 4) and the special cases for
    /// ships 1, 7, 8, 9 and 10.
    /// </summary>
    public int typeSpaceship;
    /// <summary>
    /// Cost of each upgrade step, indexed by the current power or limitPower before the increment.
    /// The unit depends on the branch: pieces for ship 10, crystals for power steps from 7 up on
    /// ships 1 and 9, gold otherwise.
    /// </summary>
    public int[] coin;
    public Text txtPiece;
    public Text txtCoin;
    public Text txtTile;
    /// <summary>
    /// Progress pips. An upgrade sets listImgIndex[step] before incrementing, so the array needs
    /// one entry per step of the track this instance shows.
    /// </summary>
    public Image[] listImgIndex;
    public Sprite sprIndexActive;
    public ImageChange spaceship;
    /// <summary>
    /// Power steps bought so far, clamped to 10 in Start; 10 means maxed.
    /// </summary>
    private int power;
    /// <summary>
    /// Limit steps bought so far, clamped to 3 in Start; 3 means maxed.
    /// </summary>
    private int limitPower;

    /// <summary>
    /// Three campaign-level thresholds per ship, with the row for a ship starting at (typeSpaceship
    /// - 1) * 3. The stored "Level" must be strictly greater than the entry. Example: ship 2 at
    /// limitPower 1 reads index 4, which is 7, so Level 8 or higher is needed.
    /// </summary>
    int[] conditionLimit = new int[]
    {
        1,6,11,2,7,12,3,8,13,
        5,10,15,14,19,24,23,
        29,35,30,37,44,38,45,52,48,58,
        68,65,80,  95
    };

    /// <summary>
    /// Ten campaign-level thresholds per ship, with the row for a ship starting at (typeSpaceship -
    /// 1) * 10; Level must exceed the entry. Example: ship 3 at power 2 reads index 22, which is 8,
    /// so Level 9 or higher opens that step.
    /// </summary>
    int[] conditionPower = new int[]
    {
        0,4,8,12,16,20,24,28,32,36,
        1,4,7,10,13,16,19,22,25,28,
        2,5,8,11,14,17,20,23,26,29,
        5,9,13,17,21,25,29,33,37,41,
        13,17,21,25,29,33,37,41,45,49,
        22,27,32,37,42,47,52,57,62,67,
        29,34,39,44,49,54,59,64,69,74,
        36,41,46,51,56,61,66,71,76,81,
        49,54,59,64,69,74,79,84,89,94,
        62,67,72,77,82,87,92,97,102,        107
    };

    /// <summary>
    /// True while the button is in unlock mode. It is cleared after a successful unlock so later
    /// clicks go to UpgradeWeapon.
    /// </summary>
    public bool unlock;
    /// <summary>
    /// Non-in-app unlock price: crystals for ships 8 and 9, gold for the others. Ship 10 uses the
    /// piece constant instead.
    /// </summary>
    public int coinUnlock;
    public int cardUnlock;
    public GameObject objUnlock;
    public bool isLimit;
    public GameObject uiActive;
    public bool isInapp;
    /// <summary>
    /// Product id for in-app unlocks. When a sale is active, Start appends "sale" to it, and that
    /// suffixed id is then used for price lookups and the purchase.
    /// </summary>
    public string skuInapp;
    /// <summary>
    /// Fallback price texts, used when InAppManager returns null for the product's price.
    /// </summary>
    public string priceDefault;
    public string priceSale;
    /// <summary>
    /// Copy of skuInapp taken before any "sale" suffix is appended.
    /// </summary>
    string skuSaveSale;
    public GameObject noticeUpgrade, objSale;
    public Text txtSale;
    private Transform mTransform;
    /// <summary>
    /// Level gates for unlocking, indexed by typeSpaceship - 4, so the seven entries cover ships 4
    /// to 10. Example: ship 6 reads 20, so Level 21 or higher is required.
    /// </summary>
    private int[] unlockLevel = { 4, 12, 20, 28, 35, 47, 60 };

    private void Awake()
    {
        // Cached here because Start reads mTransform.localScale first thing.
        mTransform = transform;
    }

    /// <summary>
    /// Builds the PlayerPrefs key for the owned flag, where a value of 1 means unlocked. Example:
    /// ship 5 gives "SpaceShip5", while ship 9 alone uses a different prefix and gives
    /// "SpaceShipNew9".
    /// </summary>
    public static string GetSpaceShipPrefs(int typeSpaceship)
    {
        string key = "SpaceShip" + typeSpaceship;
        if (typeSpaceship == 9)
            key = "SpaceShipNew" + typeSpaceship;
        return key;
    }

    public void Start()
    {
        saveScale = mTransform.localScale;
        // Unlock mode. An owned ship hides this button's parent and shows uiActive; otherwise the
        // level lock and sale state are set up.
        if (unlock)
        {
            if (PlayerPrefs.GetInt(GetSpaceShipPrefs(typeSpaceship), 0) == 1)
            {
                transform.parent.gameObject.SetActive(false);
                uiActive.SetActive(true);
                if (objUnlock != null)
                    objUnlock.SetActive(false);
            }
            else
            {
                if (objUnlock != null)
                {
                    // Only reached in unlock mode with objUnlock assigned, so only ships whose
                    // typeSpaceship - 4 falls inside unlockLevel should have it set.
                    if (PlayerPrefs.GetInt("Level", 0) > unlockLevel[typeSpaceship - 4])
                    {
                        objUnlock.SetActive(false);
                    }
                    else
                    {
                        objUnlock.SetActive(true);
                        objUnlock.GetComponentInChildren<Text>().text = LocalizationManager.Instance.GetLocalizedValue(Localization.LocalizationKey.msg_require_level, unlockLevel[typeSpaceship - 4]);
                    }
                }

                // Maps the ship to the id stored in "ItemSale": ships 7, 8 and 9 map to 8, 13 and
                // 16, and other ships map to their own number. UpdateTextCoin repeats the same
                // mapping.
                int skSale = typeSpaceship;
                switch (typeSpaceship)
                {
                    case 7:
                        skSale = 8;
                        break;
                    case 8:
                        skSale = 13;
                        break;
                    case 9:
                        skSale = 16;
                        break;
                }

                skuSaveSale = skuInapp;
                // While the sale matches, txtSale shows the price of the base product (or
                // priceDefault). Then skuInapp is switched to the "sale" product, so the main
                // price label and the purchase both use the sale item.
                if (isInapp && PlayerPrefs.GetInt("ItemSale") == skSale)
                {
                    skuInapp = skuSaveSale;
                    objSale.SetActive(true);
                    if (InAppManager.Instance.GetPrice(skuInapp) != null)
                    {
                        txtSale.text = InAppManager.Instance.GetPrice(skuInapp);
                    }
                    else
                    {
                        txtSale.text = priceDefault;
                    }
                    skuInapp += "sale";
                }
            }
        }

        // The stored values are clamped so later code never indexes past the track's end: limit is
        // capped at 3 and power at 10.
        power = PlayerPrefs.GetInt("PowerUpShip" + typeSpaceship, 0);
        limitPower = PlayerPrefs.GetInt("LimitPower" + typeSpaceship, 0);
        if (limitPower >= 3)
        {
            limitPower = 3;
        }
        if (power >= 10)
        {
            power = 10;
        }

        if (txtTile != null)
            txtTile.text = LocalizationManager.Instance.GetLocalizedValue("title_upgrade");

        // Runs after the clamp; both calls depend on the cached power and limitPower.
        UpdateTextCoin();
        UpdateItem();
        // Recaptured after the text and sprite updates.
        saveScale = transform.localScale;

        if (spaceship != null)
        {
            spaceship.UpdateSkinSpaceship(typeSpaceship);
        }
    }

    /// <summary>
    /// Lights the first power or limitPower pips, whichever track isLimit selects. Pips past that
    /// count are never reset here, and the length check stops a clamped value of 10 from
    /// overrunning a shorter array.
    /// </summary>
    public void UpdateItem()
    {
        if (!isLimit)
        {
            for (int i = 0; i < power; i++)
            {
                if (i < listImgIndex.Length)
                    listImgIndex[i].sprite = sprIndexActive;
            }
        }
        else
        {
            for (int i = 0; i < limitPower; i++)
            {
                if (i < listImgIndex.Length)
                    listImgIndex[i].sprite = sprIndexActive;
            }
        }
    }

    /// <summary>
    /// Maxed state: disables the button, hides the lock overlay and badge, blanks the price and
    /// changes the title to the max text.
    /// </summary>
    private void Full()
    {
        GetComponent<Button>().interactable = false;
        uiActive.SetActive(false);
        noticeUpgrade.SetActive(false);
        txtCoin.text = string.Empty;
        txtTile.text = LocalizationManager.Instance.GetLocalizedValue(Localization.LocalizationKey.title_max);
    }

    /// <summary>
    /// Refreshes the price label, notice badge, level lock and button state for the current mode
    /// and step. It is called from Start, and the upgrade paths read the same fields, so both must
    /// agree on costs and thresholds.
    /// </summary>
    public void UpdateTextCoin()
    {
        if (unlock)
        {
            if (isInapp)
            {
                // Same ship-to-sale-id mapping as in Start.
                int sk = typeSpaceship;
                switch (typeSpaceship)
                {
                    case 7:
                        sk = 8;
                        break;
                    case 8:
                        sk = 13;
                        break;
                    case 9:
                        sk = 16;
                        break;
                }

                // When the sale is active, skuInapp already carries the "sale" suffix from Start,
                // so the lookup returns the sale price; priceSale is the fallback.
                if (PlayerPrefs.GetInt("ItemSale") == sk)
                {

                    if (InAppManager.Instance.GetPrice(skuInapp) != null)
                    {
                        txtCoin.text = InAppManager.Instance.GetPrice(skuInapp);
                    }
                    else
                    {
                        txtCoin.text = priceSale;
                    }
                }
                else
                {
                    if (InAppManager.Instance.GetPrice(skuInapp) != null)
                    {
                        txtCoin.text = InAppManager.Instance.GetPrice(skuInapp);
                    }
                    else
                    {
                        txtCoin.text = priceDefault;
                    }
                }

                // Hides the sale tag once the owned flag is set.
                if (objSale != null)
                    if (PlayerPrefs.GetInt(GetSpaceShipPrefs(typeSpaceship), 0) == 1)
                        objSale.SetActive(false);
            }
            else
            {
                // "n0" formats with group separators and no decimals, for example 15000 as
                // "15,000" in an English culture.
                txtCoin.text = coinUnlock.ToString("n0");
                if (typeSpaceship == 10)
                {
                    // Ship 10 unlocks with pieces, so the label becomes "have/need". The button is
                    // disabled while the piece count is below the constant.
                    txtCoin.text = ItemManager.Instance.GetPiece() + "/" + SyncDataUtil.PIECE_UNLOCK_GUN10;
                    if (ItemManager.Instance.GetPiece() < SyncDataUtil.PIECE_UNLOCK_GUN10)
                    {
                        txtCoin.color = Color.red;
                        gameObject.GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        txtCoin.color = Color.white;
                        gameObject.GetComponent<Button>().interactable = true;
                    }
                }
                if (objSale != null)
                    if (PlayerPrefs.GetInt(GetSpaceShipPrefs(typeSpaceship), 0) == 1)
                        objSale.SetActive(false);
            }

            if (txtTile != null)
                txtTile.text = LocalizationManager.Instance.GetLocalizedValue("btn_buy");
            // Unlock mode stops here; tier prices and level locks apply only after the ship is
            // owned.
            return;
        }
        if (typeSpaceship == 10)
            if (txtPiece != null)
                txtPiece.text = ItemManager.Instance.GetPiece().ToString();

        // Limit track. At 3 the button goes to Full; otherwise the level threshold for the next
        // step decides whether it is open.
        if (isLimit)
        {
            if (limitPower == 3)
            {
                Full();
            }
            else
            {
                if (PlayerPrefs.GetInt("Level", 1) > conditionLimit[(typeSpaceship - 1) * 3 + limitPower])
                {
                    // Level passed: the lock overlay is hidden. For ship 10 the piece count also
                    // toggles the button; for others only the badge reflects whether gold
                    // suffices.
                    uiActive.SetActive(false);
                    if (typeSpaceship == 10)
                    {
                        if (ItemManager.Instance.GetPiece() >= coin[limitPower])
                        {
                            gameObject.GetComponent<Button>().interactable = true;
                            noticeUpgrade.SetActive(true);
                        }
                        else
                        {
                            gameObject.GetComponent<Button>().interactable = false;
                            noticeUpgrade.SetActive(false);
                        }
                    }
                    else
                    {
                        if (GoldInapp.Instance.CheckGold(coin[limitPower]))
                        {
                            noticeUpgrade.SetActive(true);
                        }
                        else
                        {
                            noticeUpgrade.SetActive(false);
                        }
                    }
                }
                else
                {
                    // Level not reached: the overlay shows the level required for the next step
                    // and the badge is hidden.
                    noticeUpgrade.SetActive(false);
                    uiActive.SetActive(true);
                    uiActive.GetComponentInChildren<Text>().text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_require_level, conditionLimit[(typeSpaceship - 1) * 3 + limitPower]);
                }

                // The price of the next step is shown whether or not the level gate is open.
                txtCoin.text = coin[limitPower].ToString("n0");
            }
        }
        else
        {
            // Power track, which works the same way with ten steps.
            if (power == 10)
            {
                Full();
            }
            else
            {
                if (PlayerPrefs.GetInt("Level", 1) > conditionPower[(typeSpaceship - 1) * 10 + power])
                {
                    uiActive.SetActive(false);
                    if (typeSpaceship == 10)
                    {
                        if (ItemManager.Instance.GetPiece() >= coin[power])
                        {
                            gameObject.GetComponent<Button>().interactable = true;
                            noticeUpgrade.SetActive(true);
                        }
                        else
                        {
                            gameObject.GetComponent<Button>().interactable = false;
                            noticeUpgrade.SetActive(false);
                        }
                    }
                    else
                    {
                        // On ships 1 and 9, steps from power 7 (the 8th to 10th) cost crystals, so
                        // the icon and the affordability check switch currency. UpgradeWeapon
                        // splits at the same point.
                        if (typeSpaceship == 1 || typeSpaceship == 9)
                        {
                            if (power >= 7)
                            {
                                iconCoin.sprite = crystal;
                                if (GoldInapp.Instance.CheckCrystal(coin[power]))
                                {
                                    noticeUpgrade.SetActive(true);
                                }
                                else
                                {
                                    noticeUpgrade.SetActive(false);
                                }
                            }
                            else
                            {
                                iconCoin.sprite = gold;
                                if (GoldInapp.Instance.CheckGold(coin[power]))
                                {
                                    noticeUpgrade.SetActive(true);
                                }
                                else
                                {
                                    noticeUpgrade.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            iconCoin.sprite = gold;
                            if (GoldInapp.Instance.CheckGold(coin[power]))
                            {
                                noticeUpgrade.SetActive(true);
                            }
                            else
                            {
                                noticeUpgrade.SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    noticeUpgrade.SetActive(false);
                    uiActive.SetActive(true);
                    uiActive.GetComponentInChildren<Text>().text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_require_level, conditionPower[(typeSpaceship - 1) * 10 + power]);
                }

                txtCoin.text = coin[power].ToString("n0");
            }
        }
    }

    public void OnMouseEnter()
    {
        // Multiplies the current scale, so repeated enters without an exit compound; OnMouseExit
        // restores saveScale rather than dividing.
        mTransform.localScale *= 1.1f;
    }

    public void OnMouseExit()
    {
        mTransform.localScale = saveScale;
    }

    /// <summary>
    /// Click entry point. It is ignored while IconPickUpgrade reports a skin shown, and it resets
    /// the hover scale before acting.
    /// </summary>
    public void ClickUpgrade()
    {
        if (IconPickUpgrade.Instance.CheckSkinShow()) return;

        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        mTransform.localScale = saveScale;
        if (unlock)
        {
            if (PlayerPrefs.GetInt(GetSpaceShipPrefs(typeSpaceship), 0) != 1)
            {
                UnLock();
            }
            else
            {
                // The owned flag is already set while the button is still in unlock mode. Both
                // confirm and cancel run the same steps: leave unlock mode, hide the parent, show
                // uiActive and refresh CP.
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_you_has_unlock_spaceship), delegate
                {

                    unlock = false;
                    transform.parent.gameObject.SetActive(false);
                    uiActive.SetActive(true);
                    IconPickUpgrade.Instance.UpdateCP();
                }, delegate
                {

                    unlock = false;
                    transform.parent.gameObject.SetActive(false);
                    uiActive.SetActive(true);
                    IconPickUpgrade.Instance.UpdateCP();
                });
                return;
            }
        }
        else
        {
            UpgradeWeapon();
        }
    }

    /// <summary>
    /// Unlocks the ship through one of four paths: in-app product, crystals (ships 8 and 9), pieces
    /// (ship 10) or gold. Each successful path sets the owned flag, clears unlock, hides the parent
    /// and reports to IconPickUpgrade and analytics.
    /// </summary>
    void UnLock()
    {
        if (IconPickUpgrade.Instance.CheckSkinShow()) return;
        ItemManager.Instance.CheckButtonHaveNotice(typeSpaceship);
        if (isInapp)
        {
            // The result arrives in the callback. The owned flag is written only when shop.success
            // is true; a failure shows the payment-failed dialog.
            InAppManager.Instance.PurchaseProduct(skuInapp, typeSpaceship, IapStatus.UnLock, delegate (PurchaseCallBack shop)
            {
                if (shop.success)
                {
                    PlayerPrefs.SetInt(GetSpaceShipPrefs(typeSpaceship), 1);
                    UIUpgradeShip.instance.ShowMainUnlock(typeSpaceship - 1);
                    IconPickUpgrade.Instance.UpdateCP();

                    unlock = false;
                    transform.parent.gameObject.SetActive(false);
                    // The analytics block is in a try so that an exception there is swallowed
                    // after the unlock has already been saved.
                    try
                    {
                        Dictionary<string, object> dicParam = new Dictionary<string, object>();

                        dicParam.Add("fb_num_items", coin);
                        dicParam.Add("fb_content_type", skuInapp);
                        
                        AnalysticManager.Instance.ShipBuy((ShipType)typeSpaceship);
                    }
                    catch (System.Exception)
                    {

                    }
                }
                else
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null);
                }
            });
            // In-app unlocks return here and skip the unlockLevel gate below.
            return;
        }

        // Uses default 0 for "Level", while the upgrade thresholds use 1. Example: ship 4 needs
        // Level above 4.
        if (PlayerPrefs.GetInt("Level", 0) > unlockLevel[typeSpaceship - 4])
        {
            if ((typeSpaceship == 8) || (typeSpaceship == 9))
            {
                if (GoldInapp.Instance.CheckCrystal(coinUnlock))
                {
                    GoldInapp.Instance.UpdateCrystal(-coinUnlock, SpendCrystal.BuyShip);
                    UIUpgradeShip.instance.ShowMainUnlock(typeSpaceship - 1);
                    PlayerPrefs.SetInt(GetSpaceShipPrefs(typeSpaceship), 1);
                    IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                    IconPickUpgrade.Instance.ShowFxUnlock();
                    IconPickUpgrade.Instance.UpdateCP();
                    unlock = false;
                    transform.parent.gameObject.SetActive(false);
                    AnalysticManager.Instance.ShipBuyNoCash((ShipType)typeSpaceship);
                }
                else
                {
                    ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate
                    {
                        // Same store call as InAppCrystasll.
                        SingletonPopup<DialogInapp>.Instance.Show(3, false);
                    });
                }
            }
            else if (typeSpaceship == 10)
            {
                // With too few pieces nothing happens here; UpdateTextCoin keeps the button
                // disabled in that case.
                if (ItemManager.Instance.GetPiece() >= SyncDataUtil.PIECE_UNLOCK_GUN10)
                {
                    // Pieces are deducted before txtPieceUnlock reads GetPiece, so the label shows
                    // what remains.
                    ItemManager.Instance.AddPiece(-SyncDataUtil.PIECE_UNLOCK_GUN10);
                    PlayerPrefs.SetInt(GetSpaceShipPrefs(typeSpaceship), 1);
                    UIUpgradeShip.instance.ShowMainUnlock(typeSpaceship - 1);

                    IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                    IconPickUpgrade.Instance.ShowFxUnlock();
                    IconPickUpgrade.Instance.UpdateCP();
                    unlock = false;
                    transform.parent.gameObject.SetActive(false);
                    IconPickUpgrade.Instance.uiUpgrade.txtPieceUnlock.text = ItemManager.Instance.GetPiece().ToString();
                    AnalysticManager.Instance.ShipBuyNoCash((ShipType)typeSpaceship);
                }
            }

            else
            {
                if (GoldInapp.Instance.CheckGold(coinUnlock))
                {
                    GoldInapp.Instance.UpdateGold(-coinUnlock, SpendGold.Ship);
                    PlayerPrefs.SetInt(GetSpaceShipPrefs(typeSpaceship), 1);
                    UIUpgradeShip.instance.ShowMainUnlock(typeSpaceship - 1);
                    IconPickUpgrade.Instance.UpdateCP();

                    IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                    IconPickUpgrade.Instance.ShowFxUnlock();
                    unlock = false;
                    transform.parent.gameObject.SetActive(false);
                    Dictionary<string, object> dicParam = new Dictionary<string, object>();
                    dicParam.Add("fb_content_id", "Unlock" + typeSpaceship);
                    SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coinUnlock, dicParam);
                    AnalysticManager.Instance.ShipBuyNoCash((ShipType)typeSpaceship);
                }
                else
                {
                    ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
                    {
                        InApp();
                    });
                }
            }
        }
        else
        {
            // Below the gate, tells the player which campaign level to pass first.
            ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, unlockLevel[typeSpaceship - 4]), null);
        }
    }

    /// <summary>
    /// Buys the next step of the active track. It is skipped while IconPickUpgrade.isUpgrade is
    /// set. Every success path spends coin[step], lights pip step, increments and persists the
    /// counter, then refreshes CP, layout, effects, achievements, the daily quest and analytics.
    /// </summary>
    void UpgradeWeapon()
    {
        if (IconPickUpgrade.Instance.isUpgrade) return;
        ItemManager.Instance.CheckButtonHaveNotice(typeSpaceship);
        if (isLimit)
        {
            // Same threshold index as UpdateTextCoin, so the lock text and the actual gate agree.
            if (PlayerPrefs.GetInt("Level", 1) > conditionLimit[(typeSpaceship - 1) * 3 + limitPower])
            {
                if (typeSpaceship == 10)
                {
                    if (ItemManager.Instance.GetPiece() >= coin[limitPower])
                    {
                        ItemManager.Instance.AddPiece(-coin[limitPower]);
                        // The pip at the old index is lit before the increment. Example: going
                        // from 1 to 2 lights pip 1 and saves 2.
                        listImgIndex[limitPower].sprite = sprIndexActive;
                        limitPower++;
                        PlayerPrefs.SetInt("LimitPower" + typeSpaceship, limitPower);
                        IconPickUpgrade.Instance.UpdateCP();
                        IconPickUpgrade.Instance.uiUpgrade.txtPieceUnlock.text = ItemManager.Instance.GetPiece().ToString();
                        IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                        IconPickUpgrade.Instance.ShowFxUpgrade();
                        AchivermentManager.timesUpgradeSpaceship++;
                        AchivermentManager.Instance.UpdateData();
                        DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 27);

                        Dictionary<string, object> dicParam = new Dictionary<string, object>();
                        dicParam.Add("fb_content_id", "UpgradeLimit" + typeSpaceship);
                        // After the increment, limitPower - 1 is the step just bought, so the
                        // reported amount equals what was spent.
                        SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coin[limitPower - 1], dicParam);
                        AnalysticManager.Instance.UpdateShipLimit((ShipType)typeSpaceship, limitPower);
                    }
                }
                else
                {
                    if (GoldInapp.Instance.CheckGold(coin[limitPower]))
                    {
                        GoldInapp.Instance.UpdateGold(-coin[limitPower], SpendGold.UpgradeSpaceship);
                        listImgIndex[limitPower].sprite = sprIndexActive;
                        limitPower++;
                        PlayerPrefs.SetInt("LimitPower" + typeSpaceship, limitPower);
                        IconPickUpgrade.Instance.UpdateCP();

                        IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                        IconPickUpgrade.Instance.ShowFxUpgrade();
                        AchivermentManager.timesUpgradeSpaceship++;
                        AchivermentManager.Instance.UpdateData();
                        DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 27);

                        Dictionary<string, object> dicParam = new Dictionary<string, object>();
                        dicParam.Add("fb_content_id", "UpgradeLimit" + typeSpaceship);
                        SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coin[limitPower - 1], dicParam);
                        AnalysticManager.Instance.UpdateShipLimit((ShipType)typeSpaceship, limitPower);
                    }
                    else
                    {
                        ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
                        {
                            InApp();
                        });
                    }
                }
            }
            else
            {
                ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, conditionLimit[(typeSpaceship - 1) * 3 + limitPower]), null);
            }
        }
        else
        {
            // Power track gate. Example: ship 1 at power 3 reads conditionPower[3], which is 12,
            // so Level 13 or higher is needed.
            if (PlayerPrefs.GetInt("Level", 1) > conditionPower[(typeSpaceship - 1) * 10 + power])
            {
                if (typeSpaceship == 10)
                {
                    if (ItemManager.Instance.GetPiece() >= coin[power])
                    {
                        ItemManager.Instance.AddPiece(-coin[power]);
                        listImgIndex[power].sprite = sprIndexActive;
                        power++;
                        PlayerPrefs.SetInt("PowerUpShip" + typeSpaceship, power);
                        IconPickUpgrade.Instance.UpdateCP();
                        IconPickUpgrade.Instance.uiUpgrade.txtPieceUnlock.text = ItemManager.Instance.GetPiece().ToString();
                        IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                        IconPickUpgrade.Instance.ShowFxUpgrade();
                        AchivermentManager.timesUpgradeSpaceship++;
                        AchivermentManager.Instance.UpdateData();
                        DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 27);

                        Dictionary<string, object> dicParam = new Dictionary<string, object>();
                        dicParam.Add("fb_content_id", "UpgradePower" + typeSpaceship);
                        // power - 1 after the increment is the step just paid for.
                        SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coin[power - 1], dicParam);
                        AnalysticManager.Instance.UpdateShipPower((ShipType)typeSpaceship, power);
                    }
                }
                else
                {
                    if (typeSpaceship == 9 || typeSpaceship == 1)
                    {
                        // Ships 9 and 1 pay crystals from power 7 upward, matching the icon set in
                        // UpdateTextCoin. A shortfall opens the crystal store instead of the gold
                        // one.
                        if (power >= 7)
                        {


                            if (GoldInapp.Instance.CheckCrystal(coin[power]))
                            {
                                GoldInapp.Instance.UpdateCrystal(-coin[power], SpendCrystal.UpdateSpaceShip);
                                listImgIndex[power].sprite = sprIndexActive;
                                power++;
                                PlayerPrefs.SetInt("PowerUpShip" + typeSpaceship, power);
                                IconPickUpgrade.Instance.UpdateCP();

                                IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                                IconPickUpgrade.Instance.ShowFxUpgrade();
                                AchivermentManager.timesUpgradeSpaceship++;
                                AchivermentManager.Instance.UpdateData();
                                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 27);

                                Dictionary<string, object> dicParam = new Dictionary<string, object>();
                                dicParam.Add("fb_content_id", "UpgradePower" + typeSpaceship);
                                SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coin[power - 1], dicParam);
                                AnalysticManager.Instance.UpdateShipPower((ShipType)typeSpaceship, power);
                            }
                            else
                            {
                                ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate
                                {
                                    InAppCrystasll();
                                });
                            }
                        }
                        else
                        {
                            if (GoldInapp.Instance.CheckGold(coin[power]))
                            {
                                GoldInapp.Instance.UpdateGold(-coin[power], SpendGold.UpgradeSpaceship);
                                listImgIndex[power].sprite = sprIndexActive;
                                power++;
                                PlayerPrefs.SetInt("PowerUpShip" + typeSpaceship, power);
                                IconPickUpgrade.Instance.UpdateCP();

                                IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                                IconPickUpgrade.Instance.ShowFxUpgrade();
                                AchivermentManager.timesUpgradeSpaceship++;
                                AchivermentManager.Instance.UpdateData();
                                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 27);

                                Dictionary<string, object> dicParam = new Dictionary<string, object>();
                                dicParam.Add("fb_content_id", "UpgradePower" + typeSpaceship);
                                SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coin[power - 1], dicParam);
                                AnalysticManager.Instance.UpdateShipPower((ShipType)typeSpaceship, power);

                            }
                            else
                            {
                                ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
                                {
                                    InApp();
                                });
                            }
                        }
                    }
                    else
                    {
                        if (GoldInapp.Instance.CheckGold(coin[power]))
                        {
                            GoldInapp.Instance.UpdateGold(-coin[power], SpendGold.UpgradeSpaceship);
                            listImgIndex[power].sprite = sprIndexActive;
                            power++;
                            PlayerPrefs.SetInt("PowerUpShip" + typeSpaceship, power);
                            IconPickUpgrade.Instance.UpdateCP();

                            IconPickUpgrade.Instance.SetLayoutUpgrade(typeSpaceship - 1);
                            IconPickUpgrade.Instance.ShowFxUpgrade();
                            AchivermentManager.timesUpgradeSpaceship++;
                            AchivermentManager.Instance.UpdateData();
                            DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 27);

                            Dictionary<string, object> dicParam = new Dictionary<string, object>();
                            dicParam.Add("fb_content_id", "UpgradePower" + typeSpaceship);
                            SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", coin[power - 1], dicParam);
                            AnalysticManager.Instance.UpdateShipPower((ShipType)typeSpaceship, power);

                        }
                        else
                        {
                            ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
                            {
                                InApp();
                            });
                        }
                    }
                }
            }
            else
            {
                ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, conditionPower[(typeSpaceship - 1) * 10 + power]), null);
            }
        }
    }

    /// <summary>
    /// Thin wrapper over the confirm popup. YesAction is passed through and may be null for an
    /// information-only message.
    /// </summary>
    public void ShowDialog(string mes, System.Action YesAction)
    {
        ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(mes, YesAction);

    }

    /// <summary>
    /// Opens the in-app store with argument 0; used after gold shortfalls.
    /// </summary>
    public void InApp()
    {
        SingletonPopup<DialogInapp>.Instance.Show(0, false);
    }
    /// <summary>
    /// Opens the in-app store with argument 3; used after crystal shortfalls.
    /// </summary>
    public void InAppCrystasll()
    {
        SingletonPopup<DialogInapp>.Instance.Show(3, false);
    }
}
