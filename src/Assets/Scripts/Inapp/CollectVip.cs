/*
 * Claim button for one VIP tier, chosen by vipIndex. Each tier's state lives in the
 * CollectVip{vipIndex} pref: the value picks a sprite from VipController.instance.sprClaim, values
 * below 2 show the claim label and 2 shows done. A click acts only when the state is 1: it marks
 * the tier claimed, tells VipController and analytics, plays a sound, then grants that tier's
 * gold, crystals, item counts, chests or card levels and lists them through UIRewardAll.
 * ClickGoCard is a separate public handler that leaves for the Card scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CollectVip : MonoBehaviour
{
    public Button btnClaim;
    public Text txtClaim;

    Image imgClaim;
    public int vipIndex;
    private void Awake()
    {
        // Awake caches the Image and wires the click listener, so both exist before OnEnable first
        // calls ChangeStatusButton.
        imgClaim = gameObject.GetComponent<Image>();
        btnClaim.onClick.AddListener(ClickClaim);
    }

    void OnEnable()
    {
        // Refreshes on every enable, so a state changed while the button was hidden shows when it
        // reappears.
        ChangeStatusButton(PlayerPrefs.GetInt("CollectVip" + vipIndex, 0));

    }

    private void ChangeStatusButton(int index)
    {
        Debug.Log(index);
        // The stored state is used directly as a sprite index, so sprClaim needs an entry for each
        // value 0 to 2.
        imgClaim.sprite = VipController.instance.sprClaim[index];
        if (txtClaim != null)
        {
            if (index < 2)
                txtClaim.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
            else
                txtClaim.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_done);
        }
    }

    public void ClickGoCard()
    {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Singleton<WaitScene>.Instance.LoadScene("Card");
    }

    void ClickClaim()
    {
        // States 0 and 2 both fall through with no effect, so clicking again after a claim grants
        // nothing.
        if (PlayerPrefs.GetInt("CollectVip" + vipIndex, 0) == 1)
        {
            // The claimed state is saved before any reward is handed out.
            PlayerPrefs.SetInt("CollectVip" + vipIndex, 2);
            ChangeStatusButton(2);
            VipController.instance.CheckCollectVip(vipIndex);
            Singleton<AnalysticManager>.Instance.VipGet(vipIndex);
            Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS, false);
            switch (vipIndex)
            {
                case 1:
                    Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.VIPreward);
                    // Card rewards only raise a card's level and never lower one already higher;
                    // CombatPowerManager reads these same keys, and level 4 is the top entry of
                    // its cardLevelCP table.
                    if (PlayerPrefs.GetInt("CardSheildTime", 0) < 1)
                    {
                        PlayerPrefs.SetInt("CardSheildTime", 1);
                    }
                    // ShowItem takes parallel arrays of item ids and amounts; the amounts mirror
                    // what this case granted, with 0 beside card entries.
                    UIRewardAll.instance.ShowItem(new int[] { 1, 29 }, new int[] { 1000, 0 });
                    break;
                case 2:
                    Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.VIPreward);
                    // ItemManager's static count is raised before the matching Update call runs.
                    ItemManager.numPower += 2;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    UIRewardAll.instance.ShowItem(new int[] { 2, 3 }, new int[] { 2, 2 });
                    break;
                case 3:
                    Singleton<GoldInapp>.Instance.UpdateGold(4000, CollectGold.VIPreward);
                    ItemManager.numSuper += 2;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    UIRewardAll.instance.ShowItem(new int[] { 1, 4 }, new int[] { 4000, 2 });
                    break;
                case 4:
                    Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.VIPreward);
                    ItemManager.numLife += 5;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    UIRewardAll.instance.ShowItem(new int[] { 2, 6 }, new int[] { 5, 5 });
                    break;
                case 5:
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.VIPreward);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(10, CollectCrystal.VIPreward);
                    UIRewardAll.instance.ShowItem(new int[] { 1, 2 }, new int[] { 10000, 10 });
                    break;
                case 6:
                    ItemManager.numShield += 5;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    if (PlayerPrefs.GetInt("CardSnowBullet", 0) < 1)
                    {
                        PlayerPrefs.SetInt("CardSnowBullet", 1);
                    }
                    UIRewardAll.instance.ShowItem(new int[] { 5, 30 }, new int[] { 5, 0 });
                    break;
                case 7:
                    Singleton<GoldInapp>.Instance.UpdateCrystal(30, CollectCrystal.VIPreward);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    UIRewardAll.instance.ShowItem(new int[] { 2, 5 }, new int[] { 30, 10 });
                    break;
                case 8:
                    Singleton<GoldInapp>.Instance.UpdateGold(50000, CollectGold.VIPreward);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(50, CollectCrystal.VIPreward);
                    UIRewardAll.instance.ShowItem(new int[] { 1, 2 }, new int[] { 50000, 50 });
                    break;
                case 9:
                    Singleton<GoldInapp>.Instance.UpdateGold(100000, CollectGold.VIPreward);
                    if (PlayerPrefs.GetInt("CardTimeSuper", 0) < 4)
                    {
                        PlayerPrefs.SetInt("CardTimeSuper", 4);
                    }
                    UIRewardAll.instance.ShowItem(new int[] { 1, 31 }, new int[] { 100000, 0 });
                    break;
                case 10:
                    Singleton<GoldInapp>.Instance.UpdateCrystal(100, CollectCrystal.VIPreward);
                    if (PlayerPrefs.GetInt("CardPower", 0) < 4)
                    {
                        PlayerPrefs.SetInt("CardPower", 4);
                    }
                    UIRewardAll.instance.ShowItem(new int[] { 2, 32 }, new int[] { 100, 0 });
                    break;
                //12 is epic
                case 11:
                    // Tiers 11 and 12 grant 30 chests instead of currency, plus a card raised to
                    // level 4.
                    Singleton<ItemManager>.Instance.AddNormalChest(30);
                    if (PlayerPrefs.GetInt("CardQuestDrop", 0) < 4)
                    {
                        PlayerPrefs.SetInt("CardQuestDrop", 4);
                    }
                    UIRewardAll.instance.ShowItem(new int[] { 24, 35 }, new int[] {  30, 0 });
                    break;
                case 12:
                    Singleton<ItemManager>.Instance.AddEpicChest(30);
                    if (PlayerPrefs.GetInt("CardDroneTime", 0) < 4)
                    {
                        PlayerPrefs.SetInt("CardDroneTime", 4);
                    }
                    UIRewardAll.instance.ShowItem(new int[] { 25, 36 }, new int[] { 30, 0 });
                    break;
            }

        }
    }
}
