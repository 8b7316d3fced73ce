/*
 * Shows a shop-pack popup either as a sale with a live countdown to the end of the local day, or
 * as a plain "Buy Now" offer labelled by pack index. ShowRandom takes a pack from the recommender,
 * rerolls to avoid packs recorded for recent days, records the choice and shows it.
 * ItemManager.isSaleInappShow is set in Start and cleared on close or destroy, and ClickClose
 * hands closeAction to Hide.
 */
using System;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class DialogSaleItem : SingletonPopup<DialogSaleItem>
{
    public GameObject[] pack;
    public Button close;
    public Action closeAction;
    public Text txtCountdown;
    public Text txtSale;
    /// <summary>
    /// Show sets this flag; while it is true, Update rewrites the countdown text every frame.
    /// </summary>
    private bool startCD;
    private string time;

    // Use this for initialization
    private void Start()
    {
        ItemManager.isSaleInappShow = true;
        close.onClick.AddListener(delegate { ClickClose(); });
    }

    private void OnDestroy()
    {
        ItemManager.isSaleInappShow = false;
    }

    private void Update()
    {
        if (startCD)
        {
            time = string.Empty;
            // Recomputed from DateTime.Now each frame, this counts down to 23:59:59 local time
            // with two-digit padding: at 14:05:30 it shows 09:54:29.
            if (23 - DateTime.Now.Hour < 10)
                time = "0" + (23 - DateTime.Now.Hour);
            else
                time = 23 - DateTime.Now.Hour + string.Empty;

            if (59 - DateTime.Now.Minute < 10)
                time += ":0" + (59 - DateTime.Now.Minute);
            else
                time += ":" + (59 - DateTime.Now.Minute);

            if (59 - DateTime.Now.Second < 10)
                time += ":0" + (59 - DateTime.Now.Second);
            else
                time += ":" + (59 - DateTime.Now.Second);

            txtCountdown.text = time;
        }
    }

    public void ClickClose()
    {
        ItemManager.isSaleInappShow = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Closing also activates the card feature when Level is at least 8 and ActiveCard is still
        // 0.
        if (PlayerPrefs.GetInt("Level") >= 8 && PlayerPrefs.GetInt("ActiveCard", 0) == 0)
            CardStart.Instance.ActiveCard();
        Hide(delegate
        {
            if (closeAction != null)
                closeAction();
        });
    }

    public void Show(int item, bool sale = true, Action callback = null)
    {
        // A null callback keeps the existing closeAction, which lets ShowRandom assign it before
        // calling this overload.
        if (callback != null)
            closeAction = callback;
        //show inapp
        pack[item].SetActive(true);
        if (sale)
        {
            startCD = true;
        }
        else
        {
            startCD = false;
            txtSale.text = "Buy Now";
            Debug.Log("Show pack:" + item);
            // Non-sale mode reuses the countdown label as the pack title; an index without a case
            // leaves the label unchanged.
            switch (item)
            {
                case 0:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_spaceship_pack);
                    break;
                case 1:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_supply_pack);
                    break;
                case 2:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_ultra_pack);
                    break;
                case 3:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_lite_pack);
                    break;
                case 4:
                    txtCountdown.text = "Drone Ticket";
                    break;
                case 5:
                    txtCountdown.text = "Thunder Blade";
                    break;
                case 6:
                    txtCountdown.text = "Light Phantom";
                    break;
                case 7:
                    txtCountdown.text = "Sound Breaker";
                    break;
                case 8:
                    txtCountdown.text = "Phantom Assassin";
                    break;
                case 9:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_legendary_pack);
                    break;
                case 10:
                    txtCountdown.text = "x2 Gold Purchase";
                    break;
                case 11:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_king_pack);
                    break;
                case 12:
                    txtCountdown.text = "x2 Crystal Purchase";
                    break;
                case 13:
                    txtCountdown.text = "Pirate King";
                    break;
                case 14:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_battlecruiser_pack);
                    break;
                case 15:
                    txtCountdown.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_milionaire_pack);
                    break;
                case 16:
                    txtCountdown.text = "Terminator";
                    break;
            }

            // The pack object must carry an InappSaleController.
            pack[item].GetComponent<InappSaleController>().textTrue.gameObject.SetActive(false);
        }

        Show(null, true, null);
    }

    public void ShowRandom(Action callBack, bool isSale = true)
    {
        closeAction = callBack;
        var rd = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
        int dayPlayed = Singleton<ItemManager>.Instance.GetDayPlayed();
        // Reroll until the pick differs from the sale items recorded for the previous two days on
        // day 2, or the previous three days after that; for example, day 5 checks days 4, 3 and 2.
        // Lower day counts skip this check.
        if (dayPlayed == 2)
        {
            Debug.LogWarning(Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 1));
            Debug.LogWarning(Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 2));
            while (Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 1) == (int)rd || Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 2) == (int)rd)
            {
                rd = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
            }
        }
        else if (dayPlayed > 2)
        {
            Debug.LogWarning(Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 1));
            Debug.LogWarning(Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 2));
            Debug.LogWarning(Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 3));
            while (Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 1) == (int)rd || Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 2) == (int)rd ||
                   Singleton<ItemManager>.Instance.GetDaySaleItem(dayPlayed - 3) == (int)rd)
            {
                rd = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
            }
        }

        // Non-sale mode also excludes the x2 crystal and x2 gold packs and the pack stored under
        // ItemSale, which still holds the previous sale because it is only updated further down.
        if (!isSale)
            while (rd == SalePackType.X2InappCrystal || rd == SalePackType.X2InappGold || (int)rd == PlayerPrefs.GetInt("ItemSale"))
                rd = Singleton<SalePackRecommender>.Instance.GetRecommendSalePack();
        // The pick is recorded for today before it is shown, so the rerolls on later days see it.
        Singleton<ItemManager>.Instance.SetDaySaleItem(dayPlayed, (int)rd);
        Show((int)rd, isSale, null);
        if (!isSale)
            Debug.Log("Show Normal:" + (int)rd);
        else
        {
            // Only sale picks update ItemSale and TimeSale, the latter as the day of year from the
            // shared time singleton.
            PlayerPrefs.SetInt("ItemSale", (int)rd);
            PlayerPrefs.SetInt("TimeSale", Singleton<TimeFromToGoogle>.Instance.Now().DayOfYear);
        }
    }

    /// <summary>
    /// Returns false when a pack matches a flag that is set to 1: spaceship prefs 7 excludes packs
    /// 0, 2 and 9; 6 excludes 8 and 5; 4 excludes 6; 5 excludes 7; x2Gold excludes 10; 8 excludes
    /// 14 and 15; 9 excludes 17 and 15. Otherwise it returns true.
    /// </summary>
    bool checkSale(int packIndex)
    {
        if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(7), 0) == 1)
        {
            if (packIndex == 0 || packIndex == 2 || packIndex == 9)
                return false;
        }

        if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(6), 0) == 1)
        {
            if (packIndex == 8 || packIndex == 5)
                return false;
        }

        if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(4), 0) == 1 && packIndex == 6)
            return false;

        if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(5), 0) == 1 && packIndex == 7)
            return false;

        if (PlayerPrefs.GetInt("x2Gold", 0) == 1 && packIndex == 10)
            return false;

        if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8), 0) == 1)
        {
            if (packIndex == 14 || packIndex == 15)
                return false;
        }

        if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(9), 0) == 1)
        {
            if (packIndex == 17 || packIndex == 15)
                return false;
        }

        return true;
    }
}
