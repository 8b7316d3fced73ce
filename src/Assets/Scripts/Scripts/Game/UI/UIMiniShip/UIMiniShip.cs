/*
 * Runs the mini ship panel of the upgrade screen. The panel shows the stars, costs, unlock state
 * and power pips of whichever mini ship UIUpgradeShip.instance.currentIndexMini points at. Each
 * unlock or upgrade button handler follows the same path: check that the player has enough
 * tickets, pieces or gold, spend them through ItemManager or GoldInapp, raise the ship's owned
 * flag or power, call SetInfo to redraw, then notify effects, combat power, achievements,
 * analytics or quests. The index is always 0 to 6, and the ItemManager ship ids are that index
 * plus one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ABIPlugins;
using Localization;

public class UIMiniShip : MonoBehaviour
{
    public static UIMiniShip instance;

    /// <summary>
    /// Each list holds the power pips for one mini ship. SetIndexPower indexes a list by power
    /// level, and power can reach 10, so each list needs at least 10 images.
    /// </summary>
    [Header("MiniShip1")]
    public List<Image> imgIndexShip1;
    [Header("MiniShip2")]
    public List<Image> imgIndexShip2;
    [Header("MiniShip3")]
    public List<Image> imgIndexShip3;
    [Header("MiniShip4")]
    public List<Image> imgIndexShip4;
    [Header("MiniShip5")]
    public List<Image> imgIndexShip5;
    [Header("MiniShip6")]
    public List<Image> imgIndexShip6;
    [Header("MiniShip7")]
    public List<Image> imgIndexShip7;
    /// <summary>
    /// This array is indexed by currentIndexMini, and SetInfo reads all seven entries, so it needs
    /// exactly seven objects in ship order.
    /// </summary>
    public GameObject[] unlockShip;

    [Header("Other")]
    public GameObject uiUnlock;
    public Button btnUpgradeTicket;
    public Button btnUpgradePiece;

    public Button btnUnlockTicket;
    public Button btnUnlockPiece;

    public Text txtUnlockGold;
    public Text txtUnlockPiece;
    public Text txtUnlockTicket;

    public Text txtUpgradePiece;
    public Text txtUpgradeGold;
    public Text txtUpgradeTicket;
    public Text txtTicket;

    public RectTransform tapTopMini;
    public Button btnTryNow;

    public Sprite sprActive;

    public GameObject upgradeMaxTicket;
    public GameObject upgradeMaxPiece;

    public GameObject requireUnlockObj;
    public Text txtRequireUnlock;

    /// <summary>
    /// SetInfo always writes five entries, so at least five star images must be assigned.
    /// </summary>
    public Image[] imgStar;
    public Sprite sprStarActive;
    public Sprite sprStarDeActive;

    /// <summary>
    /// All five tables below are indexed by currentIndexMini (0 to 6). For example, index 2
    /// upgrades for 3 tickets or 3 pieces plus 3000 gold, unlocks for 30 tickets or pieces plus
    /// 10000 gold, and shows 3 stars.
    /// </summary>
    int[] requireUpgrade = { 1, 2, 3, 4, 5, 6, 7 };
    int[] requireUpgradeGold = { 1000, 2000, 3000, 4000, 5000, 6000, 7000 };
    int[] requireUnlock = { 10, 20, 30, 40, 50, 60, 70 };
    int[] requireUnlockGold = { 2000, 5000, 10000, 17000, 26000, 37000, 50000 };
    int[] numberStar = { 1, 2, 3, 3, 4, 4, 5 };
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// SetInfo reads UIUpgradeShip.instance, so that Awake must already have run. Unity runs every
    /// Awake before any Start for objects active at scene load.
    /// </summary>
    void Start()
    {
        btnUpgradeTicket.onClick.AddListener(() => ClickUpgradeTicket());
        btnUpgradePiece.onClick.AddListener(() => ClickUpgradePiece());
        btnUnlockTicket.onClick.AddListener(() => ClickUnlockTicket());
        btnUnlockPiece.onClick.AddListener(() => ClickUnlockPiece());
        btnTryNow.onClick.AddListener(() => ClickTryNow());
        SetInfo();
    }
    /// <summary>
    /// These statics carry the try-out choice across the scene load. miniShipTryNow gets the ship
    /// id, which is the index plus one.
    /// </summary>
    void ClickTryNow()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        GameManager.levelScene = 0;
        ItemManager.startShip = 0;
        ItemManager.shipTryNow = 0;
        ItemManager.miniShipTryNow = UIUpgradeShip.instance.currentIndexMini + 1;
        DialogItemManager.check = true;
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }
    /// <summary>
    /// Ticket unlock needs both tickets and gold. Each shortfall shows its own confirm dialog, and
    /// confirming opens the shop.
    /// </summary>
    void ClickUnlockTicket()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (Singleton<ItemManager>.Instance.GetTicketMiniship() >= requireUnlock[UIUpgradeShip.instance.currentIndexMini])
        {
            if (Singleton<GoldInapp>.Instance.CheckGold(requireUnlockGold[UIUpgradeShip.instance.currentIndexMini]))
            {
                // Gold is spent first, then tickets are removed by passing the negative
                // requirement. The owned flag is set before SetInfo so that the redraw already
                // shows the unlocked layout.
                Singleton<GoldInapp>.Instance.UpdateGold(-requireUnlockGold[UIUpgradeShip.instance.currentIndexMini], SpendGold.UpgradeMiniShip);
                Singleton<ItemManager>.Instance.SetTicketMiniship(-requireUnlock[UIUpgradeShip.instance.currentIndexMini]);
                Singleton<ItemManager>.Instance.SetMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
                Singleton<IconPickUpgrade>.Instance.ShowFxUnlock();
                SetInfo();
        Singleton<IconPickUpgrade>.Instance.UpdateCP();
                Singleton<AchivermentManager>.Instance.UpdateOwnDrone();
                // The second argument records the payment route: 1 for tickets here, 2 for pieces
                // in ClickUnlockPiece.
                Singleton<AnalysticManager>.Instance.BuyMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 1, PlayerPrefs.GetInt("Level"));
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold),
                    () =>
                    {
                        SingletonPopup<DialogInapp>.Instance.Show();
                    }, null);
            }
        }
        else
        {
            // This shop call passes 2, unlike the gold case, which calls Show with no argument.
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("txt_not_enough_drone_ticket_unlock"),
                () =>
                {
                    SingletonPopup<DialogInapp>.Instance.Show(2);
                }, null);
        }
    }
    /// <summary>
    /// Piece unlock costs only pieces, the same count as the ticket requirement, with no gold.
    /// </summary>
    void ClickUnlockPiece()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (Singleton<ItemManager>.Instance.GetPiece() >= requireUnlock[UIUpgradeShip.instance.currentIndexMini])
        {
            Singleton<ItemManager>.Instance.AddPiece(-requireUnlock[UIUpgradeShip.instance.currentIndexMini]);
            Singleton<ItemManager>.Instance.SetMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
            Singleton<IconPickUpgrade>.Instance.ShowFxUnlock();
            SetInfo();
        Singleton<IconPickUpgrade>.Instance.UpdateCP();
            Singleton<AchivermentManager>.Instance.UpdateOwnDrone();
            Singleton<AnalysticManager>.Instance.BuyMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 2, PlayerPrefs.GetInt("Level"));
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("txt_not_enough_legend_piece_unlock"));
        }
    }
    /// <summary>
    /// Upgrading raises the selected ship's power by one level.
    /// </summary>
    void ClickUpgradeTicket()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Clicks are ignored while IconPickUpgrade.isUpgrade is set, so a second click can't spend
        // again before that flag clears.
        if (Singleton<IconPickUpgrade>.Instance.isUpgrade)
            return;
        // Power 10 is the cap. At the cap the click does nothing, and SetInfo shows the max
        // markers instead of costs.
        if (Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) >= 10)
        {
            return;
        }
        // The cost does not grow with power. Index 0 always asks 1 ticket and 1000 gold for each
        // level.
        if (Singleton<ItemManager>.Instance.GetTicketMiniship() >= requireUpgrade[UIUpgradeShip.instance.currentIndexMini])
        {
            if (Singleton<GoldInapp>.Instance.CheckGold(requireUpgradeGold[UIUpgradeShip.instance.currentIndexMini]))
            {
                Singleton<GoldInapp>.Instance.UpdateGold(-requireUpgradeGold[UIUpgradeShip.instance.currentIndexMini], SpendGold.UpgradeMiniShip);
                Singleton<ItemManager>.Instance.SetTicketMiniship(-requireUpgrade[UIUpgradeShip.instance.currentIndexMini]);
                Singleton<ItemManager>.Instance.SetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
                SetInfo();
                Singleton<IconPickUpgrade>.Instance.ShowFxUpgrade();
        Singleton<IconPickUpgrade>.Instance.UpdateCP();
                Singleton<AnalysticManager>.Instance.UpdateMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 1, 1, PlayerPrefs.GetInt("Level"));
                // Both upgrade routes report the same daily quest progress (type OTHER, id 31).
                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 31);
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold),
                    () =>
                    {
                        SingletonPopup<DialogInapp>.Instance.Show();
                    }, null);
            }
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("txt_not_enough_drone_ticket_upgrade"),
                () =>
                {
                    SingletonPopup<DialogInapp>.Instance.Show(2);
                }, null);
        }
    }


    /// <summary>
    /// The piece route uses the same count as the ticket route but charges no gold. Its shortfall
    /// dialog has no shop action.
    /// </summary>
    void ClickUpgradePiece()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (Singleton<IconPickUpgrade>.Instance.isUpgrade)
            return;
        if (Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) >= 10)
        {
            return;
        }
        if (Singleton<ItemManager>.Instance.GetPiece() >= requireUpgrade[UIUpgradeShip.instance.currentIndexMini])
        {
            Singleton<ItemManager>.Instance.AddPiece(-requireUpgrade[UIUpgradeShip.instance.currentIndexMini]);
            Singleton<ItemManager>.Instance.SetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
            SetInfo();
            Singleton<IconPickUpgrade>.Instance.ShowFxUpgrade();
        Singleton<IconPickUpgrade>.Instance.UpdateCP();
            Singleton<AnalysticManager>.Instance.UpdateMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 1, 2, PlayerPrefs.GetInt("Level"));
            DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 31);
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("txt_not_enough_legend_piece_upgrade"));
        }
    }

    /// <summary>
    /// SetInfo redraws everything for the current index. UIUpgradeShip calls it after each
    /// selection change, and the click handlers call it after spending.
    /// </summary>
    public void SetInfo()
    {
        for (int i = 0; i < 5; i++)
        {
            // numberStar sets how many of the five stars are lit. For example, index 4 lights
            // stars 0 to 3 and greys out star 4.
            if (i < numberStar[UIUpgradeShip.instance.currentIndexMini])
            {
                imgStar[i].sprite = sprStarActive;
            }
            else
            {
                imgStar[i].sprite = sprStarDeActive;
            }
        }

        CheckRequireUnlock();
        // A value of 1 from GetMiniShip means the ship is owned. Any other value shows the locked
        // layout with unlock prices.
        if (Singleton<ItemManager>.Instance.GetMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) == 1)
        {
            btnUnlockTicket.gameObject.SetActive(false);
            btnUnlockPiece.gameObject.SetActive(false);
            uiUnlock.SetActive(true);
            // All seven unlock panels are hidden first so that only the current ship's panel stays
            // visible.
            for (int i = 0; i < 7; i++)
            {
                unlockShip[i].SetActive(false);
            }
            unlockShip[UIUpgradeShip.instance.currentIndexMini].SetActive(true);
            if (Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) >= 10)
            {
                upgradeMaxPiece.SetActive(true);
                upgradeMaxTicket.SetActive(true);
            }
            else
            {
                upgradeMaxPiece.SetActive(false);
                upgradeMaxTicket.SetActive(false);
                txtUpgradeTicket.text = requireUpgrade[UIUpgradeShip.instance.currentIndexMini].ToString();
                // Format "n0" adds digit grouping with no decimals. For example, 7000 shows as
                // "7,000" in cultures that group with commas.
                txtUpgradeGold.text = requireUpgradeGold[UIUpgradeShip.instance.currentIndexMini].ToString("n0");
                txtUpgradePiece.text = requireUpgrade[UIUpgradeShip.instance.currentIndexMini].ToString();
            }
            // Owned ships show the plain ticket count, while locked ships show count against the
            // unlock need, such as "12/30".
            txtTicket.text = Singleton<ItemManager>.Instance.GetTicketMiniship().ToString();
            SetIndexPower();
        }
        else
        {
            btnUnlockTicket.gameObject.SetActive(true);
            btnUnlockPiece.gameObject.SetActive(true);
            uiUnlock.SetActive(false);
            txtUnlockTicket.text = requireUnlock[UIUpgradeShip.instance.currentIndexMini].ToString();
            txtUnlockGold.text = requireUnlockGold[UIUpgradeShip.instance.currentIndexMini].ToString("n0");
            txtUnlockPiece.text = requireUnlock[UIUpgradeShip.instance.currentIndexMini].ToString();
            txtTicket.text = Singleton<ItemManager>.Instance.GetTicketMiniship().ToString()+ "/" + requireUnlock[UIUpgradeShip.instance.currentIndexMini].ToString();

        }

    }

    /// <summary>
    /// SetIndexPower lights the first pow pips of the current ship's list. For example, power 4 on
    /// index 1 sets imgIndexShip2[0] to [3] to the active sprite. It only ever assigns the active
    /// sprite.
    /// </summary>
    public void SetIndexPower()
    {
        int pow = Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
        for (int i = 0; i < pow; i++)
        {
            switch (UIUpgradeShip.instance.currentIndexMini)
            {
                case 0:
                    imgIndexShip1[i].sprite = sprActive;
                    break;
                case 1:
                    imgIndexShip2[i].sprite = sprActive;
                    break;
                case 2:
                    imgIndexShip3[i].sprite = sprActive;
                    break;
                case 3:
                    imgIndexShip4[i].sprite = sprActive;
                    break;
                case 4:
                    imgIndexShip5[i].sprite = sprActive;
                    break;
                case 5:
                    imgIndexShip6[i].sprite = sprActive;
                    break;
                case 6:
                    imgIndexShip7[i].sprite = sprActive;
                    break;
            }
        }
    }

    /// <summary>
    /// The hint names the previous ship in the list while that ship is not owned. The first ship
    /// has no predecessor, so the hint is hidden for it.
    /// </summary>
    void CheckRequireUnlock()
    {
        if (UIUpgradeShip.instance.currentIndexMini > 0)
        {
            // currentIndexMini is the id of the previous ship, because ids are the index plus one.
            // For example, index 3 checks ship id 3, "Rush Fighter".
            if (Singleton<ItemManager>.Instance.GetMiniShip(UIUpgradeShip.instance.currentIndexMini) == 1)
            {
                requireUnlockObj.SetActive(false);
            }
            else
            {
                requireUnlockObj.SetActive(true);
                // Unity rich text colors the ship name yellow, and the result fills the
                // placeholder in txt_require_unlock.
                string shipRequire = "<Color=Yellow>" + UIUpgradeShip.listNameMini[UIUpgradeShip.instance.currentIndexMini - 1] + "</Color>";
                txtRequireUnlock.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_require_unlock, shipRequire);
            }
        }
        else
        {
            requireUnlockObj.SetActive(false);
        }
    }

}
