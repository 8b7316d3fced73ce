using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System;
using Firebase.Analytics;
using Localization;
using UnityEngine.Purchasing.Security;

public class InAppManager : Singleton<InAppManager>, IStoreListener
{
    static string kProductNameAppleSubscription = "com.unity3d.subscription.new";   
    static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";   
    //two subscription products on two app stores
    private bool _isInitialized;
    Action<PurchaseCallBack> inAppCallback;
    public string lincenseKey;
    public List<string> skuListAndroid;
    static IStoreController m_StoreController;          // The Unity Purchasing system.
                                                        // List of Google Play product ids to be added to store builder
    static IExtensionProvider m_StoreExtensionProvider;
    ProductMetadata m_ProductMetadata;
    int coin;
    IapStatus iapStatus;
    bool isClickRestore;
    int[] valueVip = new int[] {10,20,5,4,20,7,30,1,20,7,1,20,2,10,5,10,10,3,50,2,20,10,10,8,3,3,5,15,7,2,2,6,20,10,30,10,8,1,15,20,6,10,3,10,20,5,4,15,50,5,30,4,5,1,3,5,10,20,1,1,2,5,10,50,40,150,100,100,70,30,20,20,5,10,40,5,10,15,25,50,20,30,30,10,50,10,7,20,20,10,5,10,20,5,10,20,2,5,10,20,50,100,2,5,10,20,50,100,100,100,10,20,30,2,50};
    int[] _pointVipMax = new int[]{1,2,5,10,20,50,100,200,500,1000,1500,2000};

    void OnEnable()
    {
        if (IsInitialized())
        {
            return;
        }       
    }

    bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    void Start()
    {
        DontDestroyOnLoad(this);
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(lincenseKey);
        // adding android id product
        for (int i = 0; i < skuListAndroid.Count; i++)
        {
            builder.AddProduct(skuListAndroid[i], ProductType.Consumable);
        }      
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Restores the purchases.
    /// Use this when user want restore your purchased item
    /// </summary>
    public void RestorePurchases()
    {
        isClickRestore = true;
        BPDebug.LogMessage("RestorePurchases Click ...", false);
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting for initialization or retrying initialization.
            BPDebug.LogMessage("RestorePurchases FAIL. Not initialized.", false);
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            BPDebug.LogMessage("RestorePurchases started ...", false);
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                if (result)
                {
                    for (int i = 0; i < m_StoreController.products.all.Length; i++)
                    {
                        if (m_StoreController.products.all[i].hasReceipt && IsReceiptValid(m_StoreController.products.all[i]))
                        {
                            BPDebug.LogMessage("Receipt "+ m_StoreController.products.all[i].definition.id, false);
                            if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[7], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt("RemoveAdsNew", 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[30], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[37], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[3], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[42], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[40], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[51], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[21], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[5], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[6], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[11], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[63], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[64], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[0], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt("x2Gold", 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[9], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt("x2Gold", 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[67], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[68], StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_restore_purchase_success));
                        }
                    }
                }
                BPDebug.LogMessage("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.", false);
            });
        }
        else
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_restore_purchase_failded));
            // We are not running on an Apple device. No work is necessary to restore purchases.
            BPDebug.LogMessage("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, false);
        }
    }

    public void PurchaseProduct(string sku, int mCoin, IapStatus miapStatus, Action<PurchaseCallBack> callback)
    {    
        iapStatus = miapStatus;
        coin = mCoin;       
        inAppCallback = callback;
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(sku);
            if (product != null && product.availableToPurchase)
            {
                BPDebug.LogMessage(string.Format("Purchasing product asychronously: '{0}'", product.definition.id), false);
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                BPDebug.LogMessage("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase", false);
            }
        }
        else
        {
            BPDebug.LogMessage("BuyProductID FAIL. Not initialized.", false);
        }
    }

    // IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        BPDebug.LogMessage("OnInitializeFailed InitializationFailureReason:" + error, false);
    }

    void TestPurchaseSuccess(string purchase_purchasedProduct_definition_id)
    {
        int vip = PlayerPrefs.GetInt("Vip", 0);
        DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 25);
        if (vip == 0)
        {
            PlayerPrefs.SetInt("TimesPurchase", 1);
        }
        else
        {
            if (PlayerPrefs.GetInt("TimesPurchase", 0) != 0)
            {
                int times = PlayerPrefs.GetInt("TimesPurchase", 0);
                times++;
                PlayerPrefs.SetInt("TimesPurchase", times);
            }
        }
        int vipPointTake = 0;
        if (!isClickRestore)
        {
            int pointVip = PlayerPrefs.GetInt("PointVip", 0);
            for (int i = 0; i < skuListAndroid.Count; i++)
            {
                if (skuListAndroid[i] == purchase_purchasedProduct_definition_id)
                {
                    pointVip += valueVip[i];
                    vipPointTake = valueVip[i];
                }
            }
            PlayerPrefs.SetInt("PointVip", pointVip);
            for (int i = 0; i < _pointVipMax.Length; i++)
            {
                if (pointVip < _pointVipMax[i])
                {
                    Singleton<ItemManager>.Instance.SetVip(i, _pointVipMax.Length);
                    break;
                }
                else
                {
                    if (i == _pointVipMax.Length - 1)
                    {
                        Singleton<ItemManager>.Instance.SetVip(_pointVipMax.Length, _pointVipMax.Length);
                    }
                }
            }
            int vipNew = PlayerPrefs.GetInt("Vip", 0);
            if (vipNew != vip)
            {
                if (vipNew == 1)
                {
                    SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Vip_1");

                }
                else if (vipNew == 3)
                {
                    SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Vip_3");

                }
                else if (vipNew == 4)
                {
                    SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Vip_4");

                }
                FirebaseAnalytics.LogEvent("VIP-" + vipNew, string.Empty, 1);
            }
        }
        else
        {
            isClickRestore = false;

        }
        // Event purchase
        // return status purchase
        PurchaseCallBack r = new PurchaseCallBack();
        r.success = true;
        r.vipPoint = vipPointTake;
        if (ItemManager.isStarterPackShow)
        {
            ABIPlugins.SingletonPopup<UIRecommendStartpack>.Instance.Hide(() =>
            {
                ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
            });
        }
        else if (ItemManager.isSaleInappShow)
        {
            ABIPlugins.SingletonPopup<DialogSaleItem>.Instance.Hide(() =>
            {
                ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
            });
        }
        else if (ItemManager.isSubcriptionShow)
        {
            ABIPlugins.SingletonPopup<UiSubscription>.Instance.Hide(() =>
            {
                ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
            });
        }
        else if (ItemManager.isBestSaleShow)
        {
            ABIPlugins.SingletonPopup<UIBestSale>.Instance.Hide(() =>
            {
                ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
            });
        }
        else
        {
            ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
        }
        inAppCallback(r);
    }

    /// <summary>
    /// Processes the purchase.
    /// </summary>
    /// <returns>The purchase.</returns>
    /// <param name="purchase">Purchase.</param>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchase)
    {
        bool validPurchase = true;
#if !UNITY_EDITOR 
        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                AppleTangle.Data(), Application.identifier);       
		try
		{
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            IPurchaseReceipt[] result = validator.Validate(purchase.purchasedProduct.receipt);
            BPDebug.LogMessage("Receipt is valid. Contents:", false);
            bool containsProduct = false;
            foreach (IPurchaseReceipt productReceipt in result)
            {
                BPDebug.LogMessage(productReceipt.productID, false);
                BPDebug.LogMessage(productReceipt.purchaseDate.ToString(), false);
                BPDebug.LogMessage(productReceipt.transactionID, false);
                if (string.Equals(productReceipt.productID, purchase.purchasedProduct.definition.storeSpecificId, StringComparison.Ordinal))
                {
                    containsProduct = true;
                }
            }
            if (!containsProduct)
            {
                BPDebug.LogMessage("Receipt does not contain the purchased product, not unlocking content", false);
                validPurchase = false;
            }
		}
		catch (IAPSecurityException)
		{
            BPDebug.LogMessage("Invalid receipt, not unlocking content", false);
            validPurchase = false;
		}
#endif
        if (validPurchase)
        {
            // Unlock the appropriate content here
            BPDebug.LogMessage("purchaseSucceededEvent:" + purchase, false);
            Singleton<AnalysticManager>.Instance.IAP(purchase.purchasedProduct.definition.id);
            DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 25);
            AddItem(coin);
            if (inAppCallback != null)
            {
                int vip = PlayerPrefs.GetInt("Vip", 0);
                if (vip == 0)
                {
                    Singleton<AnalysticManager>.Instance.IapTimes(purchase.purchasedProduct.definition.id, 1);
                    PlayerPrefs.SetInt("TimesPurchase", 1);
                    Singleton<AnalysticManager>.Instance.FirstIap(purchase.purchasedProduct.definition.id);
                    if (HomeController.dayReturn<=1 && PlayerPrefs.GetInt("Pass3Days", 0) == 0)
                    {
                        FirebaseAnalytics.LogEvent("Day1InAppGame", "SKU", purchase.purchasedProduct.definition.id);
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("TimesPurchase", 0) != 0)
                    {
                        int times = PlayerPrefs.GetInt("TimesPurchase", 0);
                        times++;
                        Singleton<AnalysticManager>.Instance.IapTimes(purchase.purchasedProduct.definition.id, times);
                        PlayerPrefs.SetInt("TimesPurchase", times);
                    }                                                                   
                }
                int vipPointTake = 0;
                if (!isClickRestore)
                {
                    int pointVip = PlayerPrefs.GetInt("PointVip", 0);
                    for (int i = 0; i < skuListAndroid.Count; i++)
                    {
                        if (skuListAndroid[i] == purchase.purchasedProduct.definition.id)
                        {
                            pointVip += valueVip[i];
                            vipPointTake = valueVip[i];
                        }
                    }
                    PlayerPrefs.SetInt("PointVip", pointVip);
                    for (int i = 0; i < _pointVipMax.Length; i++)
                    {
                        if (pointVip < _pointVipMax[i])
                        {
                            Singleton<ItemManager>.Instance.SetVip(i, _pointVipMax.Length);
                            break;
                        }
                        else
                        {
                            if (i == _pointVipMax.Length - 1)
                            {
                                Singleton<ItemManager>.Instance.SetVip(_pointVipMax.Length, _pointVipMax.Length);
                            }
                        }
                    }
                    int vipNew = PlayerPrefs.GetInt("Vip", 0);
                    if (vipNew != vip)
                    {
                        if (vipNew == 1)
                        {
                            SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Vip_1");

                        }
                        else if (vipNew == 3)
                        {
                            SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Vip_3");

                        }
                        else if (vipNew == 4)
                        {
                            SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Vip_4");

                        }
                        FirebaseAnalytics.LogEvent("VIP-" + vipNew, string.Empty, 1);
                    }
                }
                else
                {
                    isClickRestore = false;

                }
                // Call back purchase
                // return status purchase
                PurchaseCallBack r = new PurchaseCallBack();
                r.success = true;
                r.vipPoint = vipPointTake;
                if (ItemManager.isStarterPackShow)
                {
                    ABIPlugins.SingletonPopup<UIRecommendStartpack>.Instance.Hide(() =>
                    {
                        ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
                    });
                }
                else if (ItemManager.isSaleInappShow)
                {
                    ABIPlugins.SingletonPopup<DialogSaleItem>.Instance.Hide(() =>
                    {
                        ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
                    });
                }
                else if (ItemManager.isSubcriptionShow)
                {
                    ABIPlugins.SingletonPopup<UiSubscription>.Instance.Hide(() =>
                        {
                            ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
                        });
                }
                else if (ItemManager.isBestSaleShow)
                {
                    ABIPlugins.SingletonPopup<UIBestSale>.Instance.Hide(() =>
                        {
                            ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
                        });
                }
                else
                {
                    ABIPlugins.SingletonPopup<DialogGetVipPoint>.Instance.Show(vipPointTake);
                }
                inAppCallback(r);
                try
                {
                    string pid = purchase.purchasedProduct.definition.id;
                    decimal price = purchase.purchasedProduct.metadata.localizedPrice;
                    string currency = purchase.purchasedProduct.metadata.isoCurrencyCode;
                    string purchaseDescription = purchase.purchasedProduct.metadata.localizedDescription;
                    TrackAppflyerPurchase(pid, price, currency);
                    FirebaseAnalytics.LogEvent("Inapp", pid, 1);
                    BPDebug.LogMessage("Price" + price + " Currentcy Code" + currency, false);
                    SingletonGame<FBManager>.Instance.PushPurchaseEventFB((float)price, currency, pid, purchaseDescription);
                }
                catch (Exception ex)
                {
                    BPDebug.LogMessage(ex.ToString(), false);
                }
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    private bool IsReceiptValid(Product product)
    {
#if !UNITY_EDITOR
        try
        {
            CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                    AppleTangle.Data(), Application.identifier);
            IPurchaseReceipt[] result = validator.Validate(product.receipt);
            foreach (IPurchaseReceipt productReceipt in result)
            {
                if (string.Equals(productReceipt.productID, product.definition.storeSpecificId, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }
        catch (IAPSecurityException)
        {
            BPDebug.LogMessage("Invalid receipt, not unlocking content", false);
            return false;
        }
#else
        return true;
#endif
    }

    public void TrackAppflyerPurchase(string purchaseId, decimal cost, string currency)
    { 
        Dictionary<string, string> purchaseEvent = new Dictionary<string, string>();  // adding a key-value event
        purchaseEvent.Add("af_revenue", cost.ToString());
        purchaseEvent.Add("af_content_id", purchaseId);
        purchaseEvent.Add("af_currency", currency);
        purchaseEvent.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", purchaseEvent);
    }     

    /// <summary>
    /// Gets the price with sku.
    /// </summary>
    /// <returns>The price.</returns>
    /// <param name="sku">Sku.</param>
    public string GetPrice(string sku)
    {
        if (m_StoreController == null)
        {
            return null;
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            string localizedPrice = product.metadata.localizedPriceString;
            return localizedPrice;
        }

        return null;
    }

    public float GetPriceValue(string sku)
    {
        if (m_StoreController == null)
        {
            return 0f;
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            decimal localizedPrice = product.metadata.localizedPrice;
            return (float) localizedPrice;
        }

        return 0f;
    }

    
    /// <summary>
    /// Gets the description with sku.
    /// </summary>
    /// <returns>The price.</returns>
    /// <param name="sku">Sku.</param>
    public string GetDescription(string sku)
    {
        if (m_StoreController == null)
        {
            return "UnKnow";
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            BPDebug.LogMessage("CurrentCode........." + product.metadata.isoCurrencyCode, false);
            return product.metadata.localizedDescription;
        }
        BPDebug.LogMessage("Product NUll null.........", false);
        return "UnKnow";
    }

    public string GetCurrencyCode(string sku)
    {       
        if (m_StoreController == null)
        {
            return "USD";
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            BPDebug.LogMessage("CurrentCode........."+ product.metadata.isoCurrencyCode, false);
            return product.metadata.isoCurrencyCode;
        }
        BPDebug.LogMessage("Product NUll null.........", false);
        return "USD";
    }

    /// <summary>
    /// Raises the purchase failed event.
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="failureReason">Failure reason.</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        BPDebug.LogMessage(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason), false);
        if (inAppCallback != null)
        {
            PurchaseCallBack r = new PurchaseCallBack();
            r.success = false;
            inAppCallback(r);
        }
    }

    void AddItem(int coin)
    {
        if (iapStatus == IapStatus.BuyItem)
        {
            switch (coin)
            {
                case 0:
                    {
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                        int[] itemTypes = new int[] { 17,18,19,20 };
                        int[] itemValues = new int[4];
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 1:                     
                    ItemManager.numPower += 10;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 10;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    {
                        int[] itemTypes = new int[] { 3, 4, 6, 7,5 };
                        int[] itemValues = new int[]{10,10,10,10,10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 2:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(100000, CollectGold.IAP);
                    {
                        int[] itemTypes = new int[] { 20, 7, 5,1};
                        int[] itemValues = new int[] { 0, 10, 10,100000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 3:                    
                    ItemManager.numPower += 5;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 5;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 5;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    {
                        int[] itemTypes = new int[] { 3, 4, 6, 1 };
                        int[] itemValues = new int[] { 5, 5, 5, 10000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 4:                    
                    Singleton<ItemManager>.Instance.SetTicketMiniship(10);
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 7);
                    if (UIMiniShip.instance != null)
                    {
                        UIMiniShip.instance.SetInfo();
                    }
                    {
                        int[] itemTypes = new int[] { 34 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                        Singleton<AnalysticManager>.Instance.CollectTicket(10, CollectTicket.Inapp.ToString());
                    }
                    break;
                case 5:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                    {
                        int[] itemTypes = new int[] { 17 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 6:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                    {
                        int[] itemTypes = new int[] { 18 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 7:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                    {
                        int[] itemTypes = new int[] { 19 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 8:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    {
                        int[] itemTypes = new int[] { 20 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 9:
                    Singleton<ItemManager>.Instance.AddNormalChest(15, CollectChest.IAP);
                    Singleton<ItemManager>.Instance.AddEpicChest(15, CollectChest.IAP);
                    {
                        int[] itemTypes = new int[] { 24, 25 };
                        int[] itemValues = new int[] { 15, 15 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 10:
                    PlayerPrefs.SetInt("x2Gold", 1);
                    break;
                case 11:
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(100, CollectCrystal.IAP);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    {
                        int[] itemTypes = new int[] { 1, 2, 33, 5 };
                        int[] itemValues = new int[] { 10000, 100, 10, 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14:
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    {
                        int[] itemTypes = new int[] { 1, 21, 22 };
                        int[] itemValues = new int[] { 200000, 0, 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 15:
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(400, CollectCrystal.IAP);
                    ItemManager.numLife += 50;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    {
                        int[] itemTypes = new int[] { 1, 2, 6 };
                        int[] itemValues = new int[] { 200000, 400, 50 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 16:
                    break;
                #region CoinEvent
                case 50:
                    Singleton<Manager>.Instance.UpdateEventCoin(400);
                    {
                        int[] itemTypes = new int[] { 26 };
                        int[] itemValues = new int[] { 400 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 51:
                    Singleton<Manager>.Instance.UpdateEventCoin(2000);
                    {
                        int[] itemTypes = new int[] { 26 };
                        int[] itemValues = new int[] { 2000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 52:                  
                    Singleton<Manager>.Instance.UpdateEventCoin(5000);
                    {
                        int[] itemTypes = new int[] { 26 };
                        int[] itemValues = new int[] { 5000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 53:                    
                    Singleton<Manager>.Instance.UpdateEventCoin(12000);
                    {
                        int[] itemTypes = new int[] { 26 };
                        int[] itemValues = new int[] { 12000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 54:                  
                    Singleton<Manager>.Instance.UpdateEventCoin(40000);
                    {
                        int[] itemTypes = new int[] { 26 };
                        int[] itemValues = new int[] { 40000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                #endregion
                case 101:
                    ItemManager.numPower += 10;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    {
                        int[] itemTypes = new int[] { 3 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 102:
                    ItemManager.numSuper += 10;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    {
                        int[] itemTypes = new int[] { 4 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 103:
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    {
                        int[] itemTypes = new int[] { 6 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 104:
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    {
                        int[] itemTypes = new int[] { 7 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 105:
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    {
                        int[] itemTypes = new int[] { 5 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 106:
                    PlayerPrefs.SetInt("RemoveAdsNew", 1);
                    Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.IAP);
                    {
                        int[] itemTypes = new int[] { 1 };
                        int[] itemValues = new int[] { 2000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 107:
                    int numAdd = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(400*2, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal6");
                        numAdd = 2;                  
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(400 * numAdd, CollectCrystal.IAP);                    
                    }
                    UIRewardAll.instance.ShowCrystal(400 * numAdd);                    
                    break;
                case 108:
                    int numAdd2 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(120 * 2, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal5");
                        numAdd2 = 2;                        
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(120 * numAdd2, CollectCrystal.IAP);                    
                    }
                    UIRewardAll.instance.ShowCrystal(120 * numAdd2);                    
                    break;
                case 109:
                    int numAdd3 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(50 * 2, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal4");
                        numAdd3 = 2;                      
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(50 * numAdd3, CollectCrystal.IAP);                  
                    }
                    UIRewardAll.instance.ShowCrystal(50 * numAdd3);                    
                    break;
                case 110:
                    int numAdd4 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(20 * 2, CollectCrystal.IAP);
                        numAdd4 = 2;
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal3");
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(20 * numAdd4, CollectCrystal.IAP);                      
                    }
                    UIRewardAll.instance.ShowCrystal(20 * numAdd4);                    
                    break;
                case 111:
                    int numAdd5 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(800 * 2, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal9999");
                        numAdd5 = 2;                       
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(800 * numAdd5, CollectCrystal.IAP);
                    }
                    UIRewardAll.instance.ShowCrystal(800 * numAdd5);                   
                    break;
                case 112:
                    int numAdd6 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(4 * 2, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal199");
                        numAdd6 = 2;                       
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(4 * numAdd6, CollectCrystal.IAP);
                    }
                    UIRewardAll.instance.ShowCrystal(4 * numAdd6);                   
                    break;
                default:
                    if (coin == 4000 && PlayerPrefs.GetInt("x2Inapp1", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item199");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp1", 0);
                        UIRewardAll.instance.ShowGold(8000);
                    }
                    else if (coin == 13000 && PlayerPrefs.GetInt("x2Inapp3", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item499");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp3", 0);
                        UIRewardAll.instance.ShowGold(26000);
                    }
                    else if (coin == 30000 && PlayerPrefs.GetInt("x2Inapp4", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp4", 0);
                        UIRewardAll.instance.ShowGold(60000);
                    }
                    else if (coin == 70000 && PlayerPrefs.GetInt("x2Inapp5", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item1999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp5", 0);
                        UIRewardAll.instance.ShowGold(140000);
                    }
                    else if (coin == 200000 && PlayerPrefs.GetInt("x2Inapp6", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item4999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp6", 0);
                        UIRewardAll.instance.ShowGold(400000);
                    }
                    else if (coin == 400000 && PlayerPrefs.GetInt("x2Inapp2", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item9999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp2", 0);
                        UIRewardAll.instance.ShowGold(800000);
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateGold(coin, CollectGold.IAP);
                        UIRewardAll.instance.ShowGold(coin);
                    }
                    break;
            }
        }
        else if (iapStatus == IapStatus.CoinNeed)
        {
            switch (coin)
            {
                case 0:
                    {
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                        int[] itemTypes = new int[] { 17, 18, 19, 20 };
                        int[] itemValues = new int[4];
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 1:
                    ItemManager.numPower += 10;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 10;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    {
                        int[] itemTypes = new int[] { 3, 4, 6, 7, 5 };
                        int[] itemValues = new int[] { 10, 10, 10, 10, 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 2:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(100000, CollectGold.IAP);
                    {
                        int[] itemTypes = new int[] { 20, 7, 5, 1 };
                        int[] itemValues = new int[] { 0, 10, 10, 100000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 3:
                    ItemManager.numPower += 5;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 5;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 5;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    {
                        int[] itemTypes = new int[] { 3, 4, 6, 1 };
                        int[] itemValues = new int[] { 5, 5, 5, 10000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 4:
                    Singleton<ItemManager>.Instance.SetTicketMiniship(10);
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 7);
                    if (UIMiniShip.instance != null)
                    {
                        UIMiniShip.instance.SetInfo();
                    }
                    {
                        int[] itemTypes = new int[] { 34 };
                        int[] itemValues = new int[] { 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                        Singleton<AnalysticManager>.Instance.CollectTicket(10, CollectTicket.Inapp.ToString());
                    }
                    break;
                case 5:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                    {
                        int[] itemTypes = new int[] { 17 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 6:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                    {
                        int[] itemTypes = new int[] { 18 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 7:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                    {
                        int[] itemTypes = new int[] { 19 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 8:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    {
                        int[] itemTypes = new int[] { 20 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 9:
                    Singleton<ItemManager>.Instance.AddNormalChest(15, CollectChest.IAP);
                    Singleton<ItemManager>.Instance.AddEpicChest(15, CollectChest.IAP);
                    {
                        int[] itemTypes = new int[] { 24, 25 };
                        int[] itemValues = new int[] { 15, 15 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 10:
                    PlayerPrefs.SetInt("x2Inapp1", 1);
                    PlayerPrefs.SetInt("x2Inapp2", 1);
                    PlayerPrefs.SetInt("x2Inapp3", 1);
                    PlayerPrefs.SetInt("x2Inapp4", 1);
                    PlayerPrefs.SetInt("x2Inapp5", 1);
                    PlayerPrefs.SetInt("x2Inapp6", 1);
                    break;
                case 11:
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(100, CollectCrystal.IAP);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    {
                        int[] itemTypes = new int[] { 1, 2, 33, 5 };
                        int[] itemValues = new int[] { 10000, 100, 10, 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 12:
                    PlayerPrefs.SetInt("x2Crystal", 1);
                    break;
                case 13:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                    {
                        int[] itemTypes = new int[] { 21 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 14:
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    {
                        int[] itemTypes = new int[] { 1, 21, 22 };
                        int[] itemValues = new int[] { 200000, 0, 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 15:
                    Singleton<GoldInapp>.Instance.UpdateGold(250000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(500, CollectCrystal.IAP);
                    ItemManager.numLife += 50;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    {
                        int[] itemTypes = new int[] { 1, 2, 6 };
                        int[] itemValues = new int[] { 250000, 500, 50 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    break;
                case 16:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    {
                        int[] itemTypes = new int[] { 22 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
            }
        }
        else if(iapStatus == IapStatus.StartPack)
        {
            switch (coin)
            {         
                case 1:
                    Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.IAP);
                    ItemManager.numBoom += 3;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 3;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    PlayerPrefs.SetInt("StartPackNew" + coin, 1);
                    {
                        int[] itemTypes = new int[] { 1,2,33,5 };
                        int[] itemValues = new int[] { 5000,5,3,3 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 2:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                    if (PlayerPrefs.GetInt("CardDamage", 0) < 1)
                    {
                        PlayerPrefs.SetInt("CardDamage", 1);
                    }
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    PlayerPrefs.SetInt("StartPackNew" + coin, 1);
                    {
                        int[] itemTypes = new int[] { 18,27,6 };
                        int[] itemValues = new int[] { 0,0,10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 3:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                    if (PlayerPrefs.GetInt("CardPower", 0) < 1)
                    {
                        PlayerPrefs.SetInt("CardPower", 1);
                    }
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    PlayerPrefs.SetInt("StartPackNew" + coin, 1);
                    {
                        int[] itemTypes = new int[] { 19, 28, 6 };
                        int[] itemValues = new int[] { 0, 0, 10 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 4:
                    Singleton<ItemManager>.Instance.AddNormalChest(15, CollectChest.IAP);
                    Singleton<ItemManager>.Instance.AddEpicChest(8, CollectChest.IAP);
                    Singleton<GoldInapp>.Instance.UpdateGold(50000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(50, CollectCrystal.IAP);
                    PlayerPrefs.SetInt("StartPackNew" + coin, 1);
                    {
                        int[] itemTypes = new int[] { 24, 25,1,2 };
                        int[] itemValues = new int[] { 15, 8,50000,50 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;           
            }
        }
        else if (iapStatus == IapStatus.Card)
        {

        }
        else if(iapStatus == IapStatus.BestSale)
        {
            switch (coin)
            {
                case 1:                                
                    Singleton<GoldInapp>.Instance.UpdateCrystal(400, CollectCrystal.IAP);
                    if (DateTime.Now.DayOfYear >= 326 && DateTime.Now.DayOfYear <= 329)
                    {                       
                        Singleton<ItemManager>.Instance.SetSuperWing(3, 1);
                        Singleton<ItemManager>.Instance.SetSuperWingUsing(3);
                        int[] itemTypes = new int[] { 2,37 };
                        int[] itemValues = new int[] { 400,0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    } else
                    {
                        UIRewardAll.instance.ShowCrystal(400);
                    }
                    break;
                case 2:
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    {
                        int[] itemTypes = new int[] { 22 };
                        int[] itemValues = new int[] { 0 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 3:
                    Singleton<ItemManager>.Instance.AddEpicChest(20);
                    {
                        int[] itemTypes = new int[] { 25 };
                        int[] itemValues = new int[] { 20 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 4:
                    int numEventCoin = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent) + 12000;
                    PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, numEventCoin);
                    {
                        int[] itemTypes = new int[] { 26 };
                        int[] itemValues = new int[] { 12000 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                    }
                    break;
                case 5:
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    UIRewardAll.instance.ShowGold(200000);
                    break;
                case 6:
                    Singleton<ItemManager>.Instance.SetTicketMiniship(20);
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 7);
                    if (UIMiniShip.instance != null)
                    {
                        UIMiniShip.instance.SetInfo();
                    }
                    {
                        int[] itemTypes = new int[] { 34 };
                        int[] itemValues = new int[] { 20 };
                        UIRewardAll.instance.ShowItem(itemTypes, itemValues);
                        Singleton<AnalysticManager>.Instance.CollectTicket(20, CollectTicket.BestSale.ToString());
                    }
                    break;
            }
        }
        else if(iapStatus==IapStatus.UnLock)
        {
            PlayerPrefs.SetInt(GetSpaceShipPrefs(coin), 1);
            Singleton<IconPickUpgrade>.Instance.SetNotiSpaceship();
            Singleton<IconPickUpgrade>.Instance.ShowFxUnlock();
        }
        else if(iapStatus==IapStatus.Subscription)
        {
            Singleton<SubscriptionManager>.Instance.GetSubscription((SubscriptionState)coin);
        }
    }

    public static string GetSpaceShipPrefs(int typeSpaceship)
    {
        string value="SpaceShip" + typeSpaceship;
        if (typeSpaceship == 9)
        {
            value = "SpaceShipNew" + typeSpaceship;
        }
        return value;
    }
}
