/*
 * Shows the price of one exchange pack on a shop entry, wires its buy button to the shop popup,
 * and greys the entry out through the inActice overlay. Start formats the price, binds the button
 * and runs Check once. Check shows the overlay when the member's gold is below the price, or when
 * the PlayerPrefs flag tied to idpack is non-zero. The purchase itself is handed to PopupShop with
 * the same idpack and price.
 */
using UnityEngine;
using UnityEngine.UI;
public class ExchangeIteClan : MonoBehaviour
{
    /// <summary>
    /// Overlay that marks the entry as unavailable; Check only toggles this object and does not
    /// touch btnBuy.
    /// </summary>
    public GameObject inActice;
    public Text txtPrice;
    public Button btnBuy;
    /// <summary>
    /// Cost in gold, used for the label, the affordability test and the Purchase call alike.
    /// </summary>
    public int price;
    /// <summary>
    /// Selects which PlayerPrefs key Check reads; packs 1 and 2, and any value outside 1 to 20, are
    /// decided by the gold test alone.
    /// </summary>
    public int idpack;
    private void Start()
    {
        // N0 groups thousands with no decimals, e.g. 12500 shows as "12,500" under a culture using
        // commas.
        txtPrice.text = price.ToString("N0");
        btnBuy.onClick.AddListener(ExchangeItem);
        // Runs only once here, so later gold changes need another Check call before the overlay
        // reflects them.
        Check();
    }
    public void Check()
    {
        // The gold test runs first, and the switch below can only turn the overlay on, never off.
        // Example: price 500, gold 800, idpack 3 with Skin12 = 1 gives overlay off here, then on
        // again in case 3.
        if (price > GAMESTATE.memberInfo.gold)
        {
            inActice.SetActive(true);
        }
        else
        {
            inActice.SetActive(false);
        }
        switch (idpack)
        {
            // Packs 1 and 2 have no ownership flag, so only the gold test decides them.
            case 1:
                break;
            case 2:
                break;
            case 3:
                // Any stored value other than 0 counts as already owned; a missing key reads as 0
                // through the default argument.
                if (PlayerPrefs.GetInt("Skin12",0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("Skin21", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("Skin31", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("Skin41", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("Skin51", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("Skin61", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("Skin71", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 10:
                if (PlayerPrefs.GetInt("Skin81", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 11:
                if (PlayerPrefs.GetInt("Skin13", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 12:
                if (PlayerPrefs.GetInt("Skin22", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 13:
                if (PlayerPrefs.GetInt("Skin42", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 14:
                if (PlayerPrefs.GetInt("Skin52", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 15:
                if (PlayerPrefs.GetInt("Skin72", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 16:
                if (PlayerPrefs.GetInt("Skin82", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            // Cases 17 to 20 read card keys instead of skin keys, with the same non-zero rule.
            case 17:
                if (PlayerPrefs.GetInt("CardSnowEnemy", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 18:
                if (PlayerPrefs.GetInt("CardSnowBullet",0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 19:
                if (PlayerPrefs.GetInt("CardSheildTime",0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            case 20:
                if (PlayerPrefs.GetInt("CardBombDamage", 0) != 0)
                {
                    inActice.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the click sound and forwards this entry's idpack and price; whatever charge or
    /// delivery follows is up to PopupShop.Purchase.
    /// </summary>
    private void ExchangeItem()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        PopupShop.Instance.Purchase(idpack, price);
    }
}
