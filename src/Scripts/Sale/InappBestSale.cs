/*
 * Best-sale offer that shows the regular and sale store prices, logs that the popup was shown, and
 * buys the sale product when its button is clicked.
 */
using System.Collections.Generic;
using ABIPlugins;
using ExtensionMethods;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class InappBestSale : MonoBehaviour
{
    public Button btnBuy;
    public string sku;
    public string skuSale;
    public int type;
    public Text textTrue;
    public Text textSale;
    public string truePrice;
    public string salePrice;

    // Use this for initialization
    private void Start()
    {
        btnBuy.onClick.AddListener(() => 
        {   
            ClickBuy();
        });

        btnBuy.GetComponentInChildren<Text>().text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_buy);
        // When InAppManager returns null for a SKU, the price string set in the inspector is shown
        // instead.
        if (Singleton<InAppManager>.Instance.GetPrice(skuSale) == null)
            textSale.text = salePrice;
        else textSale.text = Singleton<InAppManager>.Instance.GetPrice(skuSale);

        if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            textTrue.text = truePrice;
        else textTrue.text = Singleton<InAppManager>.Instance.GetPrice(sku);

        Singleton<AnalysticManager>.Instance.PopupShow(skuSale);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("PopupBestSaleShow");
    }

    public void ClickBuy()
    {
        // The purchase uses skuSale; sku only supplies the regular price shown.
        Singleton<InAppManager>.Instance.PurchaseProduct(skuSale, type, IapStatus.BestSale, (shop) =>
        {
            if (shop.success)
            {

                var fbParameters = new Dictionary<string, object>();
                fbParameters[AppEventParameterName.NumItems] = type;
                fbParameters[AppEventParameterName.ContentType] = sku;
            }
            else
            {
                // On failure the best-sale popup hides first, and the payment-failed message opens
                // from the hide callback, so it appears only after the hide finishes.
                SingletonPopup<UIBestSale>.Instance.Hide(() =>
                {
                    SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null);
                });
            }
        });
    }
}
