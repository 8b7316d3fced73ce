/*
 * Shop entry for a starter pack. The PlayerPrefs key StartPackNew plus index, which holds 1 once
 * the pack is bought, picks between the bought and sale icons. The price label shows the store
 * price for sku, or strPriceDefault when the store returns none. Buying goes through the in-app
 * manager as a StartPack purchase, and success swaps the icons.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class UIElementStartpack : MonoBehaviour {
	public Button btnBuy;
	public GameObject iconBuyed;
	public GameObject iconSale;
	public Text txtPrice;
	public int index;
	public string strPriceDefault;
	public string sku;

	void Start () {
		if(PlayerPrefs.GetInt("StartPackNew" + index, 0) == 1)
		{
			iconBuyed.SetActive(true);
			iconSale.SetActive(false);
		}else
		{
			iconBuyed.SetActive(false);
			iconSale.SetActive(true);
		}

		if (Singleton<InAppManager>.Instance.GetPrice(sku) == null)
		{
			txtPrice.text = strPriceDefault;
		}else
		{
			txtPrice.text = Singleton<InAppManager>.Instance.GetPrice(sku);
		}

        btnBuy.onClick.AddListener(() => { ClickBuyPack(); });
        // Each time Start runs, the pack's sku is reported to analytics as a shown popup.
        Singleton<AnalysticManager>.Instance.PopupShow(sku);
    }

	void ClickBuyPack()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		// An already bought pack shows a message and no purchase is started.
		if(PlayerPrefs.GetInt("StartPackNew" + index, 0) == 1)
		{
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_"), null, null);
			return;
		}
		Singleton<InAppManager>.Instance.PurchaseProduct(sku, index, IapStatus.StartPack, (shop) => 
			{
				if(shop.success == true)
				{
					iconBuyed.SetActive(true);
					iconSale.SetActive(false);
				}else
				{
					ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null, null);
				}
			});
	}
}
