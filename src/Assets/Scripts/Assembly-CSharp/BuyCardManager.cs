/*
 * Shows and sells one upgrade card level, with the owned level stored in PlayerPrefs under idCard.
 * Start decides what to display: an owned card hides this buy button and shows txtHaveThis, an
 * in-app card shows the store price, and a gold or crystal card shows its cost and a star
 * requirement. A click then routes by typeBuy to a gold check, a crystal check or a store
 * purchase. Every success path ends in CardBought, which saves the level and asks CardManager to
 * redraw. With notBuy set, Start only toggles the ownership markers.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuyCardManager : MonoBehaviour
{
    public int typeBuy; // 0 tien vang, 1 bang jem, 2 giao dienj voi inapp. 
    public int cost;
    public int requireStar;
    public Text txtRequire;
    public GameObject txtHaveThis;
    public GameObject sameThis;
    /// <summary>
    /// typeCard is the card level this object sells; a card counts as owned when the stored level
    /// for idCard is at least this value, so buying level 2 also makes a level-1 object for the
    /// same idCard show as owned.
    /// </summary>
    public int typeCard;
    public string idCard;
    public string skuInapp;
    public string costInapp;

    public SoundFollow sound;

    /// <summary>
    /// coutStar is summed only in Start and only for gold or crystal cards; it stays 0 when Start
    /// returns early.
    /// </summary>
    private int coutStar;
    public bool notBuy;

    // Use this for initialization
    void Start()
    {
        if (notBuy)
        {
            // An unset key reads as 0, so a never-bought card counts as owned only when typeCard
            // is 0 or lower.
            if (PlayerPrefs.GetInt(idCard) >= typeCard)
            {
                if (sameThis != null)
                {
                    sameThis.SetActive(false);
                }
                    
                txtHaveThis.SetActive(true);
            }
            else
            {
                if (sameThis != null)
                {
                    sameThis.SetActive(true);
                }
                txtHaveThis.SetActive(false);
            }
            
            return;
        }

        Debug.Log(PlayerPrefs.GetInt(idCard) + " " + typeCard);
        if (PlayerPrefs.GetInt(idCard) >= typeCard)
        {
            this.gameObject.SetActive(false);
            txtHaveThis.SetActive(true);
            if(txtRequire != null)
                txtRequire.gameObject.SetActive(false);
            return;
        }
        if (typeBuy == 2)
        {
            // When GetPrice returns null, the fixed costInapp text is shown instead.
            if (Singleton<InAppManager>.Instance.GetPrice(skuInapp) == null)
            {
                this.GetComponentInChildren<TextMesh>().text = costInapp;
            }
            else
            {
                this.GetComponentInChildren<TextMesh>().text = Singleton<InAppManager>.Instance.GetPrice(skuInapp);
            }

            // In-app cards return before the star sum, and their click path has no star check.
            return;
        }
        txtHaveThis.SetActive(false);
        // The "n0" format adds group separators and no decimals, e.g. 15000 shows as 15,000 in an
        // English culture.
        GetComponentInChildren<TextMesh>().text = cost.ToString("n0");
        // Adds one stored value per level from 1 up to the saved Level; a level with no
        // PassCampaign key counts as 1, so with Level 3 and only PassCampaign1 = 3 saved, the
        // total is 3 + 1 + 1 = 5.
        for (int i = 1; i <= PlayerPrefs.GetInt("Level"); i++)
        {
            coutStar += PlayerPrefs.GetInt("PassCampaign" + i, 1);
        }
        if (coutStar < requireStar)
        {
            if (txtRequire != null)
                txtRequire.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_require, requireStar);
        }
        else
        {
            if (txtRequire != null)
                txtRequire.gameObject.SetActive(false);
        }

    }

    private void OnMouseUpAsButton()
    {
        // Clicks are ignored while any popup is on the stack, so a tap behind an open dialog
        // cannot start a purchase.
        if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0)
        {
            return;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (typeBuy == 0)
        {
            // The star gate uses the coutStar total worked out in Start.
            if (coutStar < requireStar)
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_require_star, requireStar), null, null, string.Empty);
            }
            else
            {
                if (Singleton<GoldInapp>.Instance.CheckGold(cost))
                {
                    // Gold is taken before CardBought saves the card, and only after CheckGold has
                    // passed.
                    Singleton<GoldInapp>.Instance.UpdateGold(-cost, SpendGold.Card);

                    CardBought();
                    Singleton<AnalysticManager>.Instance.UnlockCard(typeCard, idCard);

                }
                else
                {
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                    {
                        // Confirming the shortage popup opens the in-app dialog with argument 0;
                        // the crystal branch passes 3.
                        ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(0, true);
                    }, null, string.Empty);
                }
            }
                
        }
        else if (typeBuy == 1)
        {
            if (coutStar < requireStar)
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_require_star, requireStar), null, null, string.Empty);
            }
            else
            {
                if (Singleton<GoldInapp>.Instance.CheckCrystal(cost))
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(-cost, SpendCrystal.Card);

                    CardBought();
                    Singleton<AnalysticManager>.Instance.UnlockCard(typeCard, idCard);

                }
                else
                {
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), () =>
                    {
                        ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(3, true);
                    }, null, string.Empty);
                }
            }
                
        }
        else if (typeBuy == 2)
        {
            // The result arrives in the callback: only success saves the card, and failure shows a
            // payment-failed message.
            Singleton<InAppManager>.Instance.PurchaseProduct(skuInapp, 100, IapStatus.Card, delegate(PurchaseCallBack shop)
            {
                if (shop.success)
                {
                    CardBought();
                    Singleton<AnalysticManager>.Instance.UnlockCard(typeCard, idCard);

                }
                else
                {
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null, null, string.Empty);
                }
            });
        }
    }

    /// <summary>
    /// Saves typeCard as the owned level for idCard, replacing any earlier value, then hides this
    /// button, the requirement text and sameThis, and has CardManager redraw every card's level.
    /// </summary>
    void CardBought()
    {
        PlayerPrefs.SetInt(idCard, typeCard);
        Debug.Log(idCard + " " + typeCard);
        this.gameObject.SetActive(false);
        txtHaveThis.SetActive(true);
        if (txtRequire != null)
            txtRequire.gameObject.SetActive(false);
        if (sameThis != null)
            sameThis.SetActive(false);
        Singleton<CardManager>.Instance.UpdateColor();
    }

}
