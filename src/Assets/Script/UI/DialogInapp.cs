/*
 * Runs the shop popup with four tabs (coins, packs, items and crystal) and a free gold reward
 * earned by watching a video. Start wires the tab buttons, reads a stored countdown, sets the VIP
 * banners, pulls remote config values and works out the gold range for the free reward. Show opens
 * a tab and preloads a video from the selected ad network. ClickFreeGold hands FreeGoldDone to
 * that network; FreeGoldDone picks the gold amount, stores a new countdown end and credits the
 * gold, while Update counts down and unlocks the button when the time runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class DialogInapp : SingletonPopup<DialogInapp>
{
    private Vector3 savePosition;
    public RectTransform goldTrans;
    public Button btnGold;
    public Button btnPack;
    public Button btnItem;
    public Button btnCrystal;
    public Sprite sprSelect, sprUnSelect;
    public Text txtCountVideo;
    public Button btnFreeGold;
    public Text txtContentFreeGold;
    public Sprite sprEnable;
    public Sprite sprDisable;
    public GameObject fxReceiveGold;       
    public Text txtGoldReceive;
    public List<RectTransform> rectInapp;
    /// <summary>
    /// Seconds the free gold button stays locked after a reward, which is five minutes.
    /// </summary>
    int timeResetVideo = 300;

    /// <summary>
    /// Base reward and its range; the final values are the range rounded down to whole hundreds and
    /// bound the free video payout.
    /// </summary>
    private int gold;
    private int maxGold;
    private int finalMaxGold;
    private int finalMinGold;

    private int minGold;

    /// <summary>
    /// End of the free gold countdown and the time left until it; UpdateTime keeps the two in step.
    /// </summary>
    private DateTime timeRemainVideo;
    private TimeSpan countDownVideo;
    /// <summary>
    /// Set once Update has unlocked the free gold button, so the countdown branch stops;
    /// FreeGoldDone clears it to start a new countdown.
    /// </summary>
    private bool isSetFreeGold;
    public GameObject groupCoins;
    public GameObject groupPacks;
    public GameObject groupItems;
    private int goldIndex;
    private float percentCrystal;
    private int rateCrystal;
    public GameObject groupCrystal;

    public GameObject gobShow;
    public bool checkShow;

    public Image imgGold;
    public Image imgPack;
    public Image imgItem;
    public Image imgCrystal;

    public GameObject banner;
    public GameObject firstBanner;
    public GameObject secondBanner;

    public Text txtSecondBanner;

    private int vipPoint;
    /// <summary>
    /// VIP point threshold per level. Start indexes it with ItemManager.vip, so that value must
    /// stay between 0 and 11.
    /// </summary>
    public int[] _pointVipMax = new int[] {1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 1500, 2000};
    void Start()
    {
        ItemManager.isDialogInappShow = true;
        ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
        savePosition = transform.position;
        btnGold.onClick.AddListener(() => HandClickCoins());
        btnPack.onClick.AddListener(() => HandClickPacks());
        btnItem.onClick.AddListener(() => HandClickItems());
        btnCrystal.onClick.AddListener(() => HandClickCrystal());

        UpdateTime();

        if (DailyQuestManager.isGoVideo)
        {
            // Opening from a daily quest video shortcut moves the gold list to a fixed position
            // once, then clears the flag so later openings start at the default place.
            goldTrans.localPosition = new Vector3(0, 648, 0);
            DailyQuestManager.isGoVideo = false;
        }

        btnFreeGold.interactable = false;
        // With no stored countdown, ReadTimestamp returns now, so the span is zero and the button
        // starts unlocked.
        if (countDownVideo.TotalSeconds <= 0)
        {
            txtCountVideo.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_free);
            btnFreeGold.interactable = true;
        }
        // Level 8 or more shows the first banner. Any VIP level hides it and, below VIP 12, shows
        // the second banner with the points still needed. For example, vip 2 with 3 points gives 5
        // - 3 = 2 points needed for VIP 3.
        if (PlayerPrefs.GetInt("Level",0) >= 8)
        {
             banner.SetActive(true);
             firstBanner.SetActive(true);
             if (PlayerPrefs.GetInt("Vip", 0) >= 1)
             {
                 banner.SetActive(false);
                 firstBanner.SetActive(false);
                 if (PlayerPrefs.GetInt("Vip", 0) < 12)
                 {
                     banner.SetActive(true);
                     secondBanner.SetActive(true);
                     vipPoint = PlayerPrefs.GetInt("PointVip", 0);
                     Debug.Log(ItemManager.vip);
                     int remain = _pointVipMax[ItemManager.vip] - vipPoint;
                     txtSecondBanner.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_need_x_vip_point_for_vip,remain, ItemManager.vip+1);
                 }
             }
        }
        // Spending and non-spending players read separate remote config keys for the gold
        // multiplier and the crystal values; the crystal percent is scaled by 100.
        if(TSingleton<FBRemoteConfigManager>.Instance.IsSpendUserGroup())
        {
            goldIndex = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.spend_users_gold_index);
            percentCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetFloatValue(RemoteConfigKey.spend_users_get_crystal_percent) *100f;
            rateCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.spend_users_get_crystal_downrate);
        }
        else
        {
            goldIndex = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.not_spend_users_gold_index);
            percentCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetFloatValue(RemoteConfigKey.not_spend_users_get_crystal_percent)  *100f;
            rateCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.not_spend_users_get_crystal_downrate);
        }

        // A multiplier of 0 would zero the reward, so it is raised to 1.
        if (goldIndex == 0) goldIndex = 1;

        EndGameGoldManager gold = new EndGameGoldManager();
        int level = PlayerPrefs.GetInt("Level",0);
        // Example: if LevelToGoldReward returns 1000 and goldIndex is 2, gold is 2000. The 30
        // percent spread gives a range of 1400 to 2600, and rounding down to hundreds keeps both
        // values. Only the upper bound appears in the offer text.
        this.gold = gold.LevelToGoldReward(level, 0, 10);
        this.gold = this.gold * goldIndex;
        maxGold = this.gold + (int)(this.gold * 0.3f);
        minGold = this.gold - (int)(this.gold * 0.3f);

        finalMinGold = (int)(minGold / 100f) * 100;
        finalMaxGold = (int)(maxGold / 100f) * 100;
        txtContentFreeGold.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_watch_video,TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_upto_gold, finalMaxGold));
    }

    void OnDestroy()
    {
        ItemManager.isDialogInappShow = false;
        Debug.Log("Des");
    }

    void UpdateTime()
    {
        timeRemainVideo = ReadTimestamp("CountDownFreeGold", Singleton<TimeFromToGoogle>.Instance.Now());

        countDownVideo = timeRemainVideo - Singleton<TimeFromToGoogle>.Instance.Now();
    }

    /// <summary>
    /// Timestamps are stored as the string form of DateTime.ToBinary. The stored default "0" means
    /// no countdown has been written and yields defaultValue.
    /// </summary>
    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
        {
            return defaultValue;
        }
        else
        {
            return DateTime.FromBinary(temp);
        }
    }

    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    /// <summary>
    /// Resets all four tab images and then marks the one for idTab; ids outside 0 to 3 leave every
    /// tab unselected.
    /// </summary>
    private void ChangeImageSelect(int idTab)
    {
        DisableAllImgTab();
        switch (idTab)
        {
            case 0:
                this.imgGold.sprite = sprSelect;
                break;
            case 1:
                this.imgPack.sprite = sprSelect;
                break;
            case 2:
                this.imgItem.sprite = sprSelect;
                break;
            case 3:
                this.imgCrystal.sprite = sprSelect;
                break;
        }
    }

    void DisableAllImgTab()
    {
        this.imgGold.sprite = sprUnSelect;
        this.imgPack.sprite = sprUnSelect;
        this.imgItem.sprite = sprUnSelect;
        this.imgCrystal.sprite = sprUnSelect;
    }


    /// <summary>
    /// indexShow 0 to 3 opens the matching tab, and each tab click also plays the click sound. The
    /// video is requested here so it can load before the free gold button is pressed.
    /// </summary>
    public void Show(int indexShow = 0, bool overlay = true)
    {
        checkShow = true;
        gobShow.SetActive(true);
        if (indexShow == 0)
        {
            HandClickCoins();
        }
        if (indexShow == 1)
        {
            HandClickPacks();
        }
        if (indexShow == 2)
        {
            HandClickItems();
        }
        if (indexShow == 3)
        {
            HandClickCrystal();
        }
        if (ItemManager.isHome)
        {
            Singleton<HomeController>.Instance.CheckShowAvatar(false);
        }

        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.LoadVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
             Singleton<AdmobManager>.Instance.RequestRewardBasedVideo();
        }
        base.Show(null, overlay);
    }

    public void OnClickNo()
    {
        Hide();
    }

    void HandClickCoins()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        DeactiveAll();
        groupCoins.SetActive(true);
        ChangeImageSelect(0);
    }
    void HandClickPacks()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        DeactiveAll();
        ChangeImageSelect(1);
        groupPacks.SetActive(true);
    }

    void HandClickItems()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        DeactiveAll();
        ChangeImageSelect(2);
        groupItems.SetActive(true);
    }

    void HandClickCrystal()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        DeactiveAll();
        ChangeImageSelect(3);
        groupCrystal.SetActive(true);
    }

    void DeactiveAll()
    {
        groupCrystal.SetActive(false);
        groupCoins.SetActive(false);
        groupPacks.SetActive(false);
        groupItems.SetActive(false);
    }

    public void ClickFreeGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        // The FreeGoldDone enumerator is registered with the ad manager before the video is shown.
        // ItemManager.typeAds picks the network, and any other value shows nothing.
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.AddAction(FreeGoldDone());
            Singleton<IronSourceManager>.Instance.ShowVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
             Singleton<AdmobManager>.Instance.AddAction(FreeGoldDone());
             Singleton<AdmobManager>.Instance.ShowVideo();
        }
    }

    /// <summary>
    /// isAnimGoldReceive stays true from the start of the effect until the gold is credited about
    /// 3.1 seconds later.
    /// </summary>
    IEnumerator FreeGoldDone()
    {
        
        yield return new WaitForSeconds(.2f);
        Singleton<AnalysticManager>.Instance.VideoWatching("FreeGold");

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_START,false);
        ItemManager.isAnimGoldReceive = true;
        DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 35);
        // Picks a multiple of 10 within the range. With 1400 and 2600, range is 120; Random.Range
        // with the exclusive upper bound range + 1 gives 0 to 120, so the reward runs from 1400 to
        // 2600 in steps of 10.
        int range = (int) ((finalMaxGold - finalMinGold)/ 10f);
        int randomIndex = UnityEngine.Random.Range(0, range + 1);
        int goldRandom = finalMinGold + 10 * randomIndex;
        // The countdown end is stored before the gold is credited, and UpdateTime then recomputes
        // the span from it; clearing isSetFreeGold lets Update count down again.
        timeRemainVideo = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeResetVideo);
        WriteTimestamp("CountDownFreeGold", timeRemainVideo);
        isSetFreeGold = false;
        UpdateTime();
      
        fxReceiveGold.SetActive(true);
        txtGoldReceive.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_get_gold_in_game,goldRandom);
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "Free Coin";
        SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", 100, parameters);
        yield return new WaitForSeconds(3.1f);
        txtCountVideo.gameObject.SetActive(true);
        btnFreeGold.interactable = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK_GETCOINDAILY,false);
        Singleton<GoldInapp>.Instance.UpdateGold(goldRandom,CollectGold.WatchVideoInShop);
        ItemManager.isAnimGoldReceive = false;
        fxReceiveGold.SetActive(false);
    }

    /// <summary>
    /// While the countdown runs, the label shows the hours, minutes and seconds of the remaining
    /// span. Once it reaches zero, or while isSetFreeGold is set, the button is unlocked with the
    /// free label and the enabled sprite.
    /// </summary>
    void Update()
    {
        if (!isSetFreeGold && countDownVideo.TotalSeconds > 0)
        {
            countDownVideo = timeRemainVideo - Singleton<TimeFromToGoogle>.Instance.Now();
            txtCountVideo.text = string.Format("{0:D2}:{1:D2}:{2:D2}", countDownVideo.Hours, countDownVideo.Minutes, countDownVideo.Seconds);
        }
        else
        {
            btnFreeGold.interactable = true;
            txtCountVideo.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_free);
            btnFreeGold.GetComponent<Image>().sprite = sprEnable;
            isSetFreeGold = true;
        }
    }

    public void ClickGoVip()
    {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        // The scene load is passed to Hide as its callback rather than run directly.
        Hide(() =>
        {
            Singleton<WaitScene>.Instance.LoadScene("Vip");
        });
    }

    public void ClickGoCard()
    {
        ItemManager.isHome = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        Hide(() =>
        {
            Singleton<WaitScene>.Instance.LoadScene("Card");
        });
    }
}
