/*
 * Sells a one-time start pack through the in-app store, with index choosing which pack and which
 * StartPackNew flag to read. Start shows the done or active object from that flag and fills the
 * price from the store, or from priceDefault when the store returns null. A click on a pack
 * already flagged as bought only shows a message. Otherwise it starts the purchase and, on
 * success, swaps the display to the done state.
 */
using UnityEngine;

public class BuyStartPack : MonoBehaviour {

    public GameObject doneBuy;
    public GameObject activeBuy;
    public TextMesh txtPrice;
    public string priceDefault;
    public int index;
    public string sku;




    // Use this for initialization
    void Start () {
		if(PlayerPrefs.GetInt("StartPackNew"+index,0) == 1)
        {
            doneBuy.SetActive(true);
            activeBuy.SetActive(false);
        }
        else
        {
            doneBuy.SetActive(false);
            activeBuy.SetActive(true);
            // The collider is switched on only when the pack is not yet bought.
            this.GetComponent<Collider2D>().enabled = true;
        }
        if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
        {
            txtPrice.text = priceDefault; 
        }
        else
        {
            txtPrice.text = Singleton<InAppManager>.Instance.GetPrice(sku) ;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnMouseUpAsButton()
    {
        if(PlayerPrefs.GetInt("StartPackNew" + index, 0) == 1)
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue("msg_have_got_this"), null, null, string.Empty);
        }
        else
        {
            // index is passed as the purchase's second argument; failure leaves the display
            // unchanged and shows a payment-failed message.
            Singleton<InAppManager>.Instance.PurchaseProduct(sku, index, IapStatus.StartPack, delegate (PurchaseCallBack shop) {
                if (shop.success)
                {
                    doneBuy.SetActive(true);
                    activeBuy.SetActive(false);
                }
                else
                {
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null, null, string.Empty);
                }
            });
        }
    }
}
