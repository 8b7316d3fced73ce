/*
 * Shows one of four starter-pack offers as a popup. When Start runs, it fills each pack's normal
 * and sale price labels from the store, falling back to the hard-coded price strings when the
 * store returns null. Show picks a pack by its 1-based number, activates its panel, sets the
 * discount text and wires the buy button to a purchase of that pack's SKU. The static
 * ItemManager.isStarterPackShow flag is set while the popup exists and cleared on close or
 * destroy. closeAction runs after the hide on close or on a successful purchase.
 */
using System;
using System.Collections.Generic;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIRecommendStartpack : SingletonPopup<UIRecommendStartpack>
{
    public List<int> listPercentSale;
    public Text txtSale;
    public Button btnClose;
    public Button btnBuy;
    
    public List<GameObject> listPack;
    public List<string> listSkuPack;
    public List<Text> listTxtSku;
    public List<Text> listTxtSkuSale;

    
    public Action closeAction;
    /// <summary>
    /// Fallback labels indexed like listSkuPack, used only when the store has no price for the SKU;
    /// priceSale plays the same role for the sale SKUs.
    /// </summary>
    public string[] priceDefault = {"1.99$","4.99$","9.99$","19.99$"};
    public string[] priceSale = {"9.99$","14.99$","24.99$","49.99$"};

    private void Start()
    {
        ItemManager.isStarterPackShow = true;
        btnClose.onClick.AddListener(() => { ClickClose(); } );
        // The loop expects at least four entries in listSkuPack, listTxtSku, listTxtSkuSale,
        // priceDefault and priceSale; fewer throws an out-of-range exception.
        for (int i = 0; i < 4; i++)
        {
            var cacheSku = listSkuPack[i];

            if (Singleton<InAppManager>.Instance.GetPrice(listSkuPack[i]) == null)
            {
                listTxtSku[i].text = priceDefault[i];
            }
            else
            {
                listTxtSku[i].text = Singleton<InAppManager>.Instance.GetPrice(listSkuPack[i]);
            }
            
            listSkuPack[i] = cacheSku;

            // The sale price is looked up under the base SKU with "sale" appended. The next
            // assignment restores the base SKU, so Show and BuyPack use the normal one.
            listSkuPack[i] += "sale";
            if (Singleton<InAppManager>.Instance.GetPrice(listSkuPack[i]) == null)
            {
                listTxtSkuSale[i].text = priceSale[i];
            }
            else
            {
                listTxtSkuSale[i].text = Singleton<InAppManager>.Instance.GetPrice(listSkuPack[i]);
            }

            listSkuPack[i] = cacheSku;
        }

    }

    private void OnDestroy ()
    {
        ItemManager.isStarterPackShow = false;
    }

    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.isStarterPackShow = false;
        Hide(() =>
        {
            if (closeAction != null)
            {
                closeAction();
            }
        });
    }

    /// <summary>
    /// numPack is 1-based, so numPack 2 selects listPack[1], listPercentSale[1] and listSkuPack[1].
    /// A null callback keeps any earlier closeAction.
    /// </summary>
    public void Show(int numPack, Action callback = null)
    {
        if (callback != null)
        {
            closeAction = callback;
        }
        
        listPack[numPack-1].SetActive(true);
        txtSale.text = string.Format("-{0}%", listPercentSale[numPack-1]);
        AnalysticManager.Instance.PopupShow(listSkuPack[numPack-1]);
        
        btnBuy.onClick.AddListener(() =>
        {
            BuyPack(numPack, listSkuPack[numPack-1]);
        } );

        Singleton<ItemManager>.Instance.SetShowStartPack();
        Show();
    }

    void BuyPack(int numPack, string sku)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The pack number is passed along with the SKU and the StartPack status. On failure the
        // popup stays open and a localized payment-failure dialog is shown.
        Singleton<InAppManager>.Instance.PurchaseProduct(sku, numPack, IapStatus.StartPack, (PurchaseCallBack shop) =>
        {
            if (shop.success)
            {
                Hide(() =>
                {
                    if (closeAction != null)
                    {
                        closeAction();
                    }
                });
            }
            else
            {
                DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail));
            }
        });
    }

}
