/*
 * Clan shop popup that spends the member's clan gold on packs. Purchase records the pack id and
 * asks the server to deduct the price through DungRequestBehaviour.mConsumeClanGold. On success
 * the waiting indicator closes with "Done", AddItem grants the pack locally, and Check refreshes
 * the gold label and every ExchangeIteClan entry. Errors only close the waiting indicator with the
 * server's message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupShop : PopupClan
{
    /// <summary>
    /// Set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static PopupShop Instance;
    public Text txtMyClanGold;
    /// <summary>
    /// Holds the pack id between Purchase and the server reply; a second Purchase before the reply
    /// replaces it, so the grant follows the later id.
    /// </summary>
    private int idPackPurchase;

    public System.Collections.Generic.List<ExchangeIteClan> exClan = new System.Collections.Generic.List<ExchangeIteClan>();

    public void Show()
    {
        base.Show();
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        txtMyClanGold.text = GAMESTATE.memberInfo.gold.ToString();
    }

    public void Purchase(int idPack, int price)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        idPackPurchase = idPack;
        DungRequestBehaviour.mConsumeClanGold.Request(price, ConsumeGoldCallBack, ConsumeGoldCallBack);
    }

    private void Check()
    {
        txtMyClanGold.text = GAMESTATE.memberInfo.gold.ToString();
        int length = exClan.Count;
        for (int i = 0; i < length; i++)
        {
            exClan[i].Check();
        }
    }

    private void AddItem()
    {
        // The purchase is logged before the switch, so an id with no case is still logged but
        // grants nothing.
        Singleton<AnalysticManager>.Instance.BuyItemInShopCLan(idPackPurchase);
        switch (idPackPurchase)
        {
            // Pack 1 adds 5000 gold and pack 2 adds one crystal. Packs 3 to 16 set a skin flag in
            // PlayerPrefs and 17 to 20 set a card flag, each to 1. Any other id falls to the
            // default and returns.
            case 1:
                {
                    Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.ShopClan);
                }
                break;
            case 2:
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.ShopClan);
                }
                break;
            case 3:
                PlayerPrefs.SetInt("Skin12", 1);
                break;
            case 4:
                PlayerPrefs.SetInt("Skin21", 1);
                break;
            case 5:
                PlayerPrefs.SetInt("Skin31", 1);
                break;
            case 6:
                PlayerPrefs.SetInt("Skin41", 1);
                break;
            case 7:
                PlayerPrefs.SetInt("Skin51", 1);
                break;
            case 8:
                PlayerPrefs.SetInt("Skin61", 1);
                break;
            case 9:
                PlayerPrefs.SetInt("Skin71", 1);
                break;
            case 10:
                PlayerPrefs.SetInt("Skin81", 1);
                break;
            case 11:
                PlayerPrefs.SetInt("Skin13", 1);
                break;
            case 12:
                PlayerPrefs.SetInt("Skin22", 1);
                break;
            case 13:
                PlayerPrefs.SetInt("Skin42", 1);
                break;
            case 14:
                PlayerPrefs.SetInt("Skin52", 1);
                break;
            case 15:
                PlayerPrefs.SetInt("Skin72", 1);
                break;
            case 16:
                PlayerPrefs.SetInt("Skin82", 1);
                break;
            case 17:
                PlayerPrefs.SetInt("CardSnowEnemy", 1);
                break;
            case 18:
                PlayerPrefs.SetInt("CardSnowBullet", 1);
                break;
            case 19:
                PlayerPrefs.SetInt("CardSheildTime", 1);
                break;
            case 20:
                PlayerPrefs.SetInt("CardBombDamage", 1);
                break;
            default:
                {
                    return;
                }
        }
    }

    private void ConsumeGoldCallBack(bool result)
    {
        if (result)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("Done", null, "Clan");
            // The item is granted only after the server confirms the deduction, and Check runs
            // last so the refreshed label and entries reflect this purchase.
            AddItem();
            Check();
        }
    }

    private void ConsumeGoldCallBack(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
}
