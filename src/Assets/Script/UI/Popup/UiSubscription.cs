/*
 * Subscription offer popup whose variant comes from the static
 * SubscriptionManager.showSubscription. Start activates the Golden, Crystal or Legendary panel;
 * the matching Init method sets sku, a fallback price and ItemManager.idPackSub to 1, 2 or 3.
 * InitIapButton then shows the store price and wires the buy button. Closing adds one to a
 * per-pack show counter kept by ItemManager and runs closeAction after hiding. Every purchase
 * result hides the popup. On success it also hides Giftcontrol's subscription button when no
 * UIGameplay exists, then runs closeAction; on failure it shows a payment-failure dialog instead.
 */
using System;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UiSubscription : SingletonPopup<UiSubscription>
{
    public string skuGolden,skuCrystal,skuLegendary;
    public GameObject Golden, Crystal, Legendary;
    public Button btnClose, btnBuy;
    public Text priceSubscription;

    public Action closeAction;

    private string sku;
    private string priceDefault;

    void Start()
    {
        // Set while the popup exists; cleared on close and in OnDestroy.
        ItemManager.isSubcriptionShow = true;
        
        if (SubscriptionManager.showSubscription == SubscriptionState.GoldenSubscription)
        {
            InitGolden();
        }
        else if (SubscriptionManager.showSubscription == SubscriptionState.CrystalSubcription)
        {
            InitCrystal();
        }
        else if (SubscriptionManager.showSubscription == SubscriptionState.LegendarySubscription)
        {
            InitLegendary();
        }
        else if (SubscriptionManager.showSubscription == SubscriptionState.None)
        {
            // State None hides the popup at once; the button setup below runs in every case.
            base.Hide();
        }

        InitIapButton();
        btnClose.onClick.AddListener(() => { ClickClose(); } );
    }
    
    public void ClickClose()
    {
        ItemManager.isSubcriptionShow = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The count stored for the current idPackSub is read and written back plus one, so 2
        // becomes 3.
        var countidSub = Singleton<ItemManager>.Instance.GetCountShowSub(ItemManager.idPackSub) + 1;
        Singleton<ItemManager>.Instance.SetCountShowSub(ItemManager.idPackSub, countidSub);
        Hide(() =>
        {
            if (closeAction != null)
            {
                closeAction();
            }
        });
    }

    private void OnDestroy ()
    {
        ItemManager.isSubcriptionShow = false;
    }

    void InitIapButton()
    {
        // The store price is shown when there is one; priceDefault is used only when GetPrice
        // returns null.
        if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
        {
            priceSubscription.text =  priceDefault;
        }
        else
        {
            priceSubscription.text = Singleton<InAppManager>.Instance.GetPrice(sku);
        }

        btnBuy.onClick.AddListener(() => { ClickBuy(); });
    }

    void InitGolden()
    {
        Golden.SetActive(true);
        sku = skuGolden;
        ItemManager.idPackSub = 1;
        priceDefault = "5$";
    }

    void InitCrystal()
    {
        Crystal.SetActive(true);
        sku = skuCrystal;
        ItemManager.idPackSub = 2;
        priceDefault = "10$";
    }

    void InitLegendary()
    {
        Legendary.SetActive(true);
        sku = skuLegendary;
        ItemManager.idPackSub = 3;
        priceDefault = "40$";
    }

    public void ClickBuy()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // idPackSub, set by the Init method chosen in Start, is passed as the pack number together
        // with the Subscription status.
        Singleton<InAppManager>.Instance.PurchaseProduct(sku, ItemManager.idPackSub, IapStatus.Subscription, (PurchaseCallBack shop) =>
        {
            if (shop.success)
            {
                Hide(() =>
                {
                    // Giftcontrol's button is touched only when no UIGameplay instance exists.
                    if (UIGameplay.instance == null)
                    {
                        Singleton<Giftcontrol>.Instance.btnSubscription.gameObject.SetActive(false);
                    }
                    if (closeAction != null)
                    {
                        closeAction();
                    }
                });
            }
            else
            {
                Hide(() =>
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail));
                });
            }
        });
    }

    /// <summary>
    /// A null callback leaves any earlier closeAction in place. The base popup's three-argument
    /// Show does the actual display.
    /// </summary>
    public void Show(Action callback = null)
    {
        if (callback != null)
        {
            closeAction = callback;
        }
        Show(null, true, null);
    }
    
}
