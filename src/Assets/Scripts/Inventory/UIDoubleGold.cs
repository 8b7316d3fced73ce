/*
 * Offers an end-of-level video reward: either doubling the gold earned this level, or a randomized
 * gold bonus with a chance of one crystal. Show reads remote-config tuning and derives a gold
 * baseline for the level. It enables one button only when the stored cooldown timestamp has
 * passed. A click passes a reward coroutine to the active ad network's manager and shows a video.
 * The coroutine grants the reward, and SetTime then writes a new cooldown timestamp that the next
 * Show reads. GetGoldBonus has to run before BonusGoldDone because it sets the range the bonus is
 * drawn from.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Localization;
using System;
using System.Collections.Generic;
using ABIPlugins;

public class UIDoubleGold : MonoBehaviour
{
    public Text txtDoubleGold;
    public Text txtBonusGold;
    public Text txtBonusCrystal;
	public Button btnDouble;
    public Button btnBonus;
    public GameObject objCrystal;
    private int gold = 0;
    private int minGold = 0;
    private int maxGold = 0;
    private int finalMaxGold;
    private int finalMinGold;
    private DateTime timeResetVideo;
    private TimeSpan timeRemain;
    private int goldIndex;
    private float percentCrystal = 0;
    private int rateCrystal = 0;
    private bool isHaveCrystal = false;
    /// <summary>
    /// Caps the bonus baseline, and is also the goldMake level at or above which the bonus is
    /// offered instead of doubling.
    /// </summary>
    private int maxBonus = 5000;
    /// <summary>
    /// Cooldown in seconds between offers; Show overwrites it from the ad config before anything
    /// else, even in the tutorial.
    /// </summary>
    private int secondReset = 300;

    public void Show()
    {
        secondReset = CrossAdsManager.Instance.Config.timeDelayVideoDoubleGold;
        if (GameContext.Instance.isTutorial)
        {
            return;
        }
        if (FBRemoteConfigManager.Instance.IsSpendUserGroup())
        {
           goldIndex = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.spend_users_gold_index);
           percentCrystal = FBRemoteConfigManager.Instance.GetFloatValue(RemoteConfigKey.spend_users_get_crystal_percent) * 100f;
           rateCrystal = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.spend_users_get_crystal_downrate);
        }
        else
        {
           goldIndex = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.not_spend_users_gold_index);
           percentCrystal = FBRemoteConfigManager.Instance.GetFloatValue(RemoteConfigKey.not_spend_users_get_crystal_percent) * 100f;
           rateCrystal = FBRemoteConfigManager.Instance.GetIntValue(RemoteConfigKey.not_spend_users_get_crystal_downrate);
        }

        GetMinGoldCurrentLV();
        // With no stored timestamp the default is now, so the remaining time is about zero and the
        // offer is made.
        timeResetVideo = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownDoubleGold", Singleton<TimeFromToGoogle>.Instance.Now());
        timeRemain = timeResetVideo - Singleton<TimeFromToGoogle>.Instance.Now();

        if (timeRemain.TotalSeconds <= 0)
        {
            if (PlayerPrefs.GetInt("x2Gold") == 1)
            {
                GetGoldBonus();
                btnBonus.gameObject.SetActive(true);
                btnBonus.onClick.AddListener(() => { ClickBonusGold(); });
            }
            else
            {
                // Without x2Gold, doubling is offered only when goldMake lies strictly between the
                // level baseline and maxBonus; otherwise the bonus is offered.
                if (GameManager.goldMake >= maxBonus || GameManager.goldMake <= gold)
                {
                    Singleton<AnalysticManager>.Instance.ShowBonus();
                    GetGoldBonus();
                    btnBonus.gameObject.SetActive(true);
                    btnBonus.onClick.AddListener(() => { ClickBonusGold(); });
                }
                else
                {
                    Singleton<AnalysticManager>.Instance.ShowDoubleGold();
                    GetGoldDouble();
                    btnDouble.gameObject.SetActive(true);
                    btnDouble.onClick.AddListener(() => { ClickDoubleGold(); });
                }

            }
        }
    }
    
    /// <summary>
    /// The baseline is twice the level's gold reward times goldIndex, with a goldIndex of 0 treated
    /// as 1; for example, a reward of 150 and goldIndex 3 gives 900.
    /// </summary>
    private void GetMinGoldCurrentLV()
    {
        EndGameGoldManager endGolManager = new EndGameGoldManager();
        int minGoldOneLevel = endGolManager.LevelToGoldReward(GameManager.levelScene, 0, 10) * 2;
        if(goldIndex == 0)
        {
            goldIndex = 1;
        }
        gold = minGoldOneLevel * goldIndex;        
    }

    private void GetGoldDouble()
    {
        // Raises goldMake to at least the baseline, so both the label and the amount
        // DoubleGoldDone later grants are at least that baseline.
        if(GameManager.goldMake <= gold)
        {
            GameManager.goldMake = gold;
        }
        txtDoubleGold.text = "+" + GameManager.goldMake.ToString("n0");
    }

    private void GetGoldBonus()
    {
        if(gold >= maxBonus)
        {
            gold = maxBonus;
            maxGold = maxBonus;
        }

        // The range is the baseline plus or minus 30%, rounded down to hundreds. A baseline of 900
        // gives 630..1170, kept as 600..1100; a capped 5000 gives 3500..6500.
        maxGold = gold + (int)(gold * 0.3f);
        minGold = gold - (int)(gold * 0.3f);

        finalMinGold = (minGold / 100) * 100;
        finalMaxGold = (maxGold / 100) * 100;
        // A small baseline can round both ends to the same hundred (50 gives 0 and 0), so the top
        // is pushed 100 higher.
        if(finalMinGold == finalMaxGold)
        {
            finalMaxGold = finalMinGold + 100;
        }

        txtBonusGold.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_upto_gold, finalMaxGold.ToString("n0"));

        // The crystal row is hidden when GetTimeReceiveCrystal is nonzero and rateCrystal is 0,
        // when percentCrystal is 0, or when GetTimeReceiveCrystal is 2 or more; otherwise it shows
        // the drop percent.
        if (Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() != 0 && rateCrystal == 0)
        {
            objCrystal.SetActive(false);
        }

        if(percentCrystal == 0)
        {
            objCrystal.SetActive(false);
        }
        else if(Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() < 2)
        {
            txtBonusCrystal.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_drop, percentCrystal);
        }

        else
        {
            objCrystal.SetActive(false);
        }
       
    }

    private void ClickDoubleGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickDoubleGold();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            // Calling DoubleGoldDone only creates the iterator; its body runs only when the ad
            // manager iterates it.
            Singleton<IronSourceManager>.Instance.AddAction(DoubleGoldDone());
            Singleton<IronSourceManager>.Instance.ShowVideoAds();
        }
        else if(ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.AddAction(DoubleGoldDone());
            Singleton<AdmobManager>.Instance.ShowVideo();
        }
    }

    private void ClickBonusGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickBonus();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.AddAction(BonusGoldDone());
            Singleton<IronSourceManager>.Instance.ShowVideoAds();
        }
        else if(ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.AddAction(BonusGoldDone());
            Singleton<AdmobManager>.Instance.ShowVideo();
        }
    }

    IEnumerator BonusGoldDone()
    {
        // event log
        Singleton<AnalysticManager>.Instance.VideoWatching("BonusGold");
        // Integer Random.Range excludes its max, so the index runs 0..rangeValue and the result
        // covers both range ends in steps of 10; for 600..1100 that is 51 possible values.
        int rangeValue = ( finalMaxGold - finalMinGold) / 10;
        int randomIndex  = UnityEngine.Random.Range(0, rangeValue +1);
        int goldRandom = finalMinGold + 10 * randomIndex;
        
        if(percentCrystal != 0)
        {
            // Integer draw from 1 to 100, so a percentCrystal of 25 succeeds for 25 of the 100
            // values.
            float x = UnityEngine.Random.Range(1, 101);
            if (x <= percentCrystal)
            {
                isHaveCrystal = true;
            }
        }         
      
        yield return new WaitForSeconds(0.1f);
        btnBonus.gameObject.SetActive(false);
        
        // GetTimeReceiveCrystal is checked again at grant time, and each crystal grant increments
        // it by one.
        if(isHaveCrystal && Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() < 2)
        {
            UIRewardAll.instance.ShowItem(new int[] { 1, 2 }, new int[] { goldRandom, 1 },false,false);
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.VideoReward);
            Singleton<ItemManager>.Instance.SetTimeReceiveCrystal(Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() + 1);
        }
        else
        {
            UIRewardAll.instance.ShowGold(goldRandom, false);
        }

        // Gold is granted in both branches; the crystal branch only adds the crystal and the
        // combined display.
        Singleton<GoldInapp>.Instance.UpdateGold(goldRandom, CollectGold.WatchVideoBonus);
        SetTime();
    }

    IEnumerator DoubleGoldDone()
    {
        yield return new WaitForSeconds(0.0f);
        // event log
        Singleton<AnalysticManager>.Instance.VideoWatching("DoubleGold");
        btnDouble.gameObject.SetActive(false);
        // Grants goldMake, which GetGoldDouble has already raised to at least the baseline.
        Singleton<GoldInapp>.Instance.UpdateGold(GameManager.goldMake, CollectGold.WatchVideoX2);
        Singleton<GoldDoubleView>.Instance.RunDouble();

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "x2 Coin";
        // Send event FB log
        SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo",GameManager.goldMake, parameters);
        SetTime();
    }

    void SetTime()
    {
        // The next offer is allowed once this moment has passed, per the comparison in Show.
        timeResetVideo = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(secondReset);
        Singleton<ItemManager>.Instance.WriteTimestamp("CountDownDoubleGold", timeResetVideo);
    }
}
