using UnityEngine;
using UnityEngine.UI;

// The player's gold and crystal (PlayerPrefs "Gold" and "TotalCrystal") and the counters that show them.
// A spend beyond the balance is refused.
public class GoldInapp : Singleton<GoldInapp>
{
    public Text txtGold;
    public Text txtCrystal;
    public GameObject saleGold;
    public GameObject saleCrystal;
    public Text txtGoldUp;
    public int loginGold = 1000;

    void OnEnable()
    {
        ShowValues();
    }

    public int Gold => PlayerPrefs.GetInt("Gold", 0);
    public int Crystal => PlayerPrefs.GetInt("TotalCrystal", 0);

    public bool CheckGold(int value) => Gold >= value;

    public bool CheckCrystal(int value) => Crystal >= value;

    public void UpdateGold(int value, SpendGold reason)
    {
        if (Change("Gold", value)) Singleton<AnalysticManager>.Instance.Spend(reason, -value);
    }

    public void UpdateGold(int value, CollectGold reason)
    {
        if (Change("Gold", value)) Singleton<AnalysticManager>.Instance.Collect(reason, value);
    }

    public void UpdateCrystal(int value, SpendCrystal reason)
    {
        if (Change("TotalCrystal", value)) Singleton<AnalysticManager>.Instance.Spend(reason, -value);
    }

    public void UpdateCrystal(int value, CollectCrystal reason)
    {
        if (Change("TotalCrystal", value)) Singleton<AnalysticManager>.Instance.Collect(reason, value);
    }

    bool Change(string key, int value)
    {
        int balance = PlayerPrefs.GetInt(key, 0);
        if (balance + value < 0)
        {
            Debug.LogError("Refused: " + key + " " + balance + " cannot pay " + (-value));
            return false;
        }
        PlayerPrefs.SetInt(key, balance + value);
        PlayerPrefs.Save();
        ShowValues();
        return true;
    }

    public void ShowValues()
    {
        if (txtGold != null) txtGold.text = Gold.ToString("n0");
        if (txtCrystal != null) txtCrystal.text = Crystal.ToString("n0");
    }

    // The gold a PvP win brought: paid, and shown rising over the counter.
    public void ShowGoldUp(int gold)
    {
        UpdateGold(gold, CollectGold.PvP);
        if (txtGoldUp == null) return;
        txtGoldUp.gameObject.SetActive(true);
        txtGoldUp.text = "+" + gold.ToString("n0");
    }

    // The sale marks on the counters' shop buttons.
    public void ActiveSpriteSale()
    {
        if (saleGold != null) saleGold.SetActive(true);
        if (saleCrystal != null) saleCrystal.SetActive(true);
    }

    // The gold of the first Facebook login, once.
    public void ReceiveGoldLogin()
    {
        if (PlayerPrefs.GetInt("ReceiveGoldLogin", 0) == 1) return;
        PlayerPrefs.SetInt("ReceiveGoldLogin", 1);
        UpdateGold(loginGold, CollectGold.InviteFriends);
    }
}
