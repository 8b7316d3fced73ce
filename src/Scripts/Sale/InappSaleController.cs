/*
 * Sale offer entry inside the sale item dialog. Start compares the ItemSale preference with this
 * entry's type. A matching entry shows the strike line and switches sku to its sale variant, so
 * ClickBuy later purchases that variant. Types 10 and 12 never go through the store: they set x2
 * flags in PlayerPrefs, both when they start as the sale item and when their button is clicked.
 */
using System.Collections.Generic;
using ABIPlugins;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class InappSaleController : MonoBehaviour
{
    
    public Button btnBuy;
    public string sku;
    public int type;
    public Text textTrue;
    public Text textSale;
    public string truePrice;
    public string salePrice;
    public GameObject lineSale;

    // Use this for initialization
    private void Start()
    {
        if (btnBuy != null)
        {
            btnBuy.onClick.AddListener(() => 
                {   
                    ClickBuySale();
                });
            btnBuy.GetComponentInChildren<Text>().text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_buy);
        }
        // GetInt returns 0 when ItemSale was never set, so an entry of type 0 counts as matching
        // in that case.
        if (PlayerPrefs.GetInt("ItemSale") == type)
        {
            // Types 10 and 12 return early, which also skips the PopupShow analytics call at the
            // end.
            if (type == 10 || type == 12)
            {
                lineSale.SetActive(false);
                if (type == 10)
                {
                    PlayerPrefs.SetInt("x2Inapp1",1);
                    PlayerPrefs.SetInt("x2Inapp2",1);
                    PlayerPrefs.SetInt("x2Inapp3",1);
                    PlayerPrefs.SetInt("x2Inapp4",1);
                    PlayerPrefs.SetInt("x2Inapp5",1);
                    PlayerPrefs.SetInt("x2Inapp6",1);
                }
                else
                {
                    PlayerPrefs.SetInt("x2Crystal", 1);
                }
                return;
            }
            // textSale receives the base SKU's price and textTrue the sale SKU's price, falling
            // back to truePrice and salePrice when the store returns null.
            lineSale.SetActive(true);
            if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            {
                textSale.text = truePrice;
            }
            else
            {
                textSale.text = Singleton<InAppManager>.Instance.GetPrice(sku);
            }
            // The suffix stays for the life of this component: with sku pack1, textTrue, PopupShow
            // and every later ClickBuy use pack1sale.
            sku = sku + "sale";
            if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            {
                textTrue.text = salePrice;
            }
            else
            {
                textTrue.text = Singleton<InAppManager>.Instance.GetPrice(sku);
            }
        }
        else
        {
            if (type == 10 || type == 12)
            {
                lineSale.SetActive(false);
                return;
            }
            // Without a sale, the strike line and the second price are hidden and only the base
            // price is shown.
            lineSale.SetActive(false);
            textTrue.text = string.Empty;
            if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
            {
                textSale.text = truePrice;
            }
            else
            {
                textSale.text = Singleton<InAppManager>.Instance.GetPrice(sku);
            }
        }
       
        
        Singleton<AnalysticManager>.Instance.PopupShow(sku);
    }

    /// <summary>
    /// Types 10 and 12 grant their flags and close the dialog with no store purchase; every other
    /// type goes to the store through ClickBuy.
    /// </summary>
    public void ClickBuySale()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(type == 10)
        {
            PlayerPrefs.SetInt("x2Inapp1",1);
            PlayerPrefs.SetInt("x2Inapp2",1);
            PlayerPrefs.SetInt("x2Inapp3",1);
            PlayerPrefs.SetInt("x2Inapp4",1);
            PlayerPrefs.SetInt("x2Inapp5",1);
            PlayerPrefs.SetInt("x2Inapp6",1);
            SingletonPopup<DialogSaleItem>.Instance.Hide();
            return;
        }
        if (type == 12)
        {
            PlayerPrefs.SetInt("x2Crystal", 1);
            SingletonPopup<DialogSaleItem>.Instance.Hide();
            return;
        }
        ClickBuy();
    }
    
    public void ClickBuy()
    {
        // sku may already carry the sale suffix added in Start. On failure the dialog hides first,
        // and the payment-failed message opens from its hide callback.
        Singleton<InAppManager>.Instance.PurchaseProduct(sku, type, IapStatus.Sale, (shop) =>
        {
            if (shop.success)
            {

                var fbParameters = new Dictionary<string, object>();
                fbParameters[AppEventParameterName.NumItems] = type;
                fbParameters[AppEventParameterName.ContentType] = sku;
            }
            else
            {
                SingletonPopup<DialogSaleItem>.Instance.Hide(() =>
                {
                    SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null);
                });
            }
        });
    }
   
    /// <summary>
    /// After this dialog hides, index is passed to DialogInapp.Show; on the home screen,
    /// CheckShowAvatar(false) is called before that.
    /// </summary>
    public void GoInapp(int index)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<DialogSaleItem>.Instance.Hide( ()=>
            {
                if (ItemManager.isHome)
                    Singleton<HomeController>.Instance.CheckShowAvatar(false);
                SingletonPopup<DialogInapp>.Instance.Show(index, true);
            });
    }
    
}
