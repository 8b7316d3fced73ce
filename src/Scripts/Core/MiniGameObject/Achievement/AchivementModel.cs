/*
 * Controls one achievement row. AchivementController fills it with SetUpData for the current tier,
 * which only takes effect when indexAchieve equals this row's index, or with SetUpFull once all
 * six tiers are claimed. A reached tier makes the claim button pulse. ClickGetButton then raises
 * the claimed-tier count saved under the achievement id, pays the crystals and has the controller
 * redraw every row.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class AchivementModel : MonoBehaviour
{
    /// <summary>
    /// Must equal the achievement's position in the controller's list for SetUpData to apply.
    /// </summary>
    public int index;
    public Text title;
    public Button btnGet;
    public GameObject imgDone;
    public Image percent;
    public Text txtCrystal;
    public int crystal;
    /// <summary>
    /// PlayerPrefs key holding how many tiers of this achievement are claimed; SetUpData sets it.
    /// </summary>
    string idData;
    public Text txtMax;
    public Text txtCurrent;
    public GameObject[] listStar;
    bool success;
    public GameObject effectTake;
    public GameObject stampV6;
    public Image[] imgDialog;
    public Sprite sprDisable;

    // Use this for initialization
    void Start()
    {
        btnGet.onClick.AddListener(ClickGetButton);

        // The VIP stamp appears only for VIP above 5, and only when the button is already hidden,
        // as it is after SetUpFull.
        if (ItemManager.vip>5 && !btnGet.gameObject.activeSelf)
        {
            stampV6.SetActive(true);
        }
        else
        {
            stampV6.SetActive(false);
        }
    }

    public void ClickGetButton()
    {
        if (!success) return;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK_GETCOINDAILY);
        Instantiate(effectTake, btnGet.transform.position, Quaternion.identity);
        btnGet.GetComponent<ImageChange>().ChangeImageUI(0);
        btnGet.transform.DOKill();
        // Claiming moves to the next tier: the stored count rises by one, so the next UpdateData
        // reads the following row.
        PlayerPrefs.SetInt(idData, PlayerPrefs.GetInt(idData, 0) + 1);
        int indexComplete = PlayerPrefs.GetInt(idData, 0);
        // VIP above 5 adds one crystal; for example, a 10-crystal tier pays 11.
        if (ItemManager.vip>5)
        {
            crystal = crystal + 1;
        }
        Singleton<GoldInapp>.Instance.UpdateCrystal(crystal, CollectCrystal.Achievement);
        UIRewardAll.instance.ShowCrystal(crystal);
        Singleton<AchivementController>.Instance.UpdateData();

        //noti
        UIQuest.instance.CheckNotiAchievement();
        
        Dictionary<string, object> mParam = new Dictionary<string, object>();
        mParam["fb_description"] = title.text;

        // Analytics exceptions are caught and logged, so they do not interrupt a claim that has
        // already been saved.
        try
        {
            SingletonGame<FBManager>.Instance.PutEventFB(Facebook.Unity.AppEventName.UnlockedAchievement,1, mParam);
            Singleton<AnalysticManager>.Instance.Achievement(idData, PlayerPrefs.GetInt(idData));
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public string GetId()
    {
        return idData;
    }

    public string GetTitle()
    {
        return title.text;
    }

    /// <summary>
    /// Shows an achievement with all tiers claimed: no crystal text, a full bar, all six stars and
    /// sprBgDialog[5].
    /// </summary>
    public void SetUpFull(string title,int max)
    {
        txtCrystal.text = string.Empty;
        this.title.text = LocalizationManager.Instance.GetLocalizedValue(title, max);
        percent.fillAmount = 1;
        txtCurrent.text = max.ToString("n0");
        txtMax.text = "/ " + (max).ToString("n0");
        imgDone.SetActive(true);
        btnGet.gameObject.SetActive(false);
        for (int i = 0; i < 6; i++)
        {
            listStar[i].SetActive(true);
        }
        for (int i = 0; i < 3; i++)
        {
            imgDialog[i].sprite = Singleton<AchivementController>.Instance.sprBgDialog[5];
        }
    }

    public void SetUpData(int indexAchieve, string id, int crystal, string title, int percentFinish, int max,int coutStar,bool success)
    {
        if (index == indexAchieve)
        {
            this.crystal = crystal;
            txtCrystal.text = crystal + string.Empty;
            this.title.text = LocalizationManager.Instance.GetLocalizedValue(title, max);
            idData = id;
            // Negative progress marks a star goal, so it is drawn as 0 before the fill is
            // computed; for example, 30 of 120 fills 0.25.
            if (percentFinish < 0)
            {
                percentFinish = 0;
            }
            percent.fillAmount = percentFinish * 1f / (max * 1f);
            // Rows 1 to 3 are shown as a single 0/1 or 1/1 step instead of a numeric count.
            if (index >= 1 && index <= 3)
            {
                txtCurrent.text = "0";
                txtMax.text = "/ 1";
            }
            else
            {
                txtMax.text = "/ " + (max).ToString("n0");
                txtCurrent.text = percentFinish.ToString("n0");
            }
            // Shows one star per claimed tier; coutStar also indexes sprBgDialog.
            for (int i = 0; i < coutStar; i++)
            {
                listStar[i].SetActive(true);
            }
            for (int i = 0; i < 3; i++)
            {
                imgDialog[i].sprite = Singleton<AchivementController>.Instance.sprBgDialog[coutStar];
            }
            this.success = success;
            if (success)
            {
                Debug.Log("index:" + index);
                btnGet.GetComponent<ImageChange>().ChangeImageUI(1);
                // Pulses to 1.2 scale over 0.7 s in yoyo for 1000 loops; ClickGetButton kills the
                // tween.
                btnGet.transform.DOScale(1.2f, 0.7f).SetLoops(1000, LoopType.Yoyo);
                percent.fillAmount = 1;
                if (index >= 1 && index <= 3)
                {
                    txtCurrent.text = "1";
                    txtMax.text = "/ 1";
                }
                else
                {
                    txtCurrent.text = (max).ToString("n0");
                }
            }
            else
            {
                btnGet.interactable = false;
                btnGet.GetComponent<Image>().sprite = sprDisable;
            }
        }
    }
}
