/*
 * Runs the lucky-spin popup, which also holds a chest tab. Start picks the normal or VIP wheel
 * from combat power, sets the gold price, and restores the free-spin, video and spin-count state
 * from PlayerPrefs. A spin can be earned by paying gold, by the timed free button or by a rewarded
 * video; each route adds one to numSpin and then calls ClickSpin. ClickSpin spends one spin, draws
 * a weighted slice and rotates the wheel with DOTween, setting HomeController.isSpinning so the
 * other buttons are blocked until EndRotate grants the slice's reward. Update refreshes the notice
 * badges and the free-spin countdown every frame.
 */
using ABIPlugins;
using DG.Tweening;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinController : SingletonPopup<SpinController>
{
    public GameObject panelSpin;
    public GameObject panelChest;
    public Button btnTabSpin;
    public Button btnTabChest;
    public Sprite sprTabEnable;
    public Sprite sprTabDisable;
    public GameObject aboutSpin;
    public Transform spinTrans;
    public Transform bgSpin;
    public Button btnClose;
    public Button btnSpin;
    public Text txtNumSpin;
    public Button btnGoldSpin;
    public Button btnFreeSpin;
    public Button btnVideoAds;
    public Sprite sprDisableFree;
    public Sprite sprEnableFree;
    public Sprite sprDisableVideo;
    public Sprite sprEnableVideo;
    public Text coutDownFree;
    public Text txtFree;
    public Animator animIconSpin;
    public GameObject btnAbout;
    public GameObject aboutNormal;
    public GameObject aboutVip;
    public GameObject bgSpinNormal;
    public GameObject bgSpinVip;

    /// <summary>
    /// Spin balance shown as "x" plus the count. Every change is written straight back to the
    /// "NumSpin" PlayerPrefs key so the balance survives closing the popup.
    /// </summary>
    public int numSpin = 0;
    private bool checkAds;
    private bool isRunTime = false;
    public GameObject noticeSpin;
    public GameObject noticeChest;

    /// <summary>
    /// Hold the stored chest-ready times and the time left until each one. Update recomputes them
    /// every frame, so they only feed the chest badge.
    /// </summary>
    private DateTime _S_time_remaing_NormalChest;
    private DateTime _S_time_remaing_EpicChest;
    private TimeSpan countDownNormal;
    private TimeSpan countDownEpic;
    /// <summary>
    /// Gold price of one spin, set once in Start from combat power and VIP level; ClickGold both
    /// checks and deducts this amount.
    /// </summary>
    private int costSpin;

    public RectTransform rectTrans;

    private static Action ast;

    void Start()
    {
        // Moves the content down 60 units on devices flagged as iPhone X.
        if (ItemManager.isIphoneX)
        {
            rectTrans.localPosition -= new Vector3(0, 60, 0);
        }
        // These flags are set while the popup is open and reversed in OnDestroy, so the home
        // screen state is restored however the popup closes.
        ItemManager.isHome = false;
        ItemManager.isSpinChest = true;
        Singleton<HomeController>.Instance.CheckShowAvatar(false);
        btnTabSpin.onClick.AddListener(ClickTabSpin);
        btnTabChest.onClick.AddListener(ClickTabChest);
        numSpin = PlayerPrefs.GetInt("NumSpin", 0);
        txtNumSpin.text = "x" + numSpin;
        btnVideoAds.onClick.AddListener(delegate { ClickVideoAds(); });
        btnFreeSpin.onClick.AddListener(delegate { ClickFree(); });
        btnGoldSpin.onClick.AddListener(delegate { ClickGold(); });
        btnClose.onClick.AddListener(delegate { ClickClose(); });
        btnSpin.onClick.AddListener(()=> { ClickSpin(); });

        // Preloads a rewarded video from whichever ad network is configured, so ClickVideoAds can
        // show it later. With any other ad type nothing is loaded.
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.LoadVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.RequestRewardBasedVideo();
        }
        spinTrans.localScale = Vector3.one;
        // Pulses the spin icon: it scales between 1 and 0.7 and back on a one-second yoyo loop.
        spinTrans.DOScale(new Vector3(0.7f, 0.7f, 0), 1).SetLoops(1000, LoopType.Yoyo).SetEase(Ease.OutQuad);
        txtFree.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_free);
        // ClaimVideoNew is 0 (the default) while the video reward is still available, and 1 once
        // it has been used.
        if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0)
        {
            btnVideoAds.GetComponent<Image>().sprite = sprEnableVideo;
        }
        else
        {
            btnVideoAds.GetComponent<Image>().sprite = sprDisableVideo;
        }
        // CheckFreeNew defaults to 1 here, so on first launch the free spin is offered. When it is
        // 0 the button is greyed and the countdown text is shown.
        if (PlayerPrefs.GetInt("CheckFreeNew", 1) == 1)
        {
            btnFreeSpin.GetComponent<Image>().sprite = sprEnableFree;
            coutDownFree.gameObject.SetActive(false);
        }
        else
        {
            btnFreeSpin.GetComponent<Image>().sprite = sprDisableFree;
            coutDownFree.gameObject.SetActive(true);
        }
        bgSpinNormal.SetActive(false);

        // Combat power above 150000 selects the VIP wheel; otherwise the normal wheel is used. VIP
        // level above 4 lowers the price: 4000 instead of 5000 on the VIP wheel, and 2000 instead
        // of 2500 on the normal one. ClickSpin and EndRotate later tell the wheels apart only by
        // bgSpinVip being active, so this choice fixes the slice odds and rewards for the session.
        if (ItemManager.combatPower > 150000)
        {
            bgSpinVip.SetActive(true);
            aboutVip.SetActive(true);
            if (ItemManager.vip > 4)
            {
                costSpin = 4000;
            }
            else
            {
                costSpin = 5000;
            }
        }
        else
        {
            bgSpinNormal.SetActive(true);
            aboutNormal.SetActive(true);
            if (ItemManager.vip > 4)
            {
                costSpin = 2000;
            }
            else
            {
                costSpin = 2500;
            }
        }
        // "n0" formats the cost with group separators and no decimals, e.g. 2500 becomes "2,500"
        // in an English culture.
        btnGoldSpin.transform.GetComponentInChildren<Text>().text = costSpin.ToString("n0");

        // A daily quest can ask for the chest tab to open. The flag is consumed here, so it opens
        // the chest tab only once.
        if (DailyQuestManager.isGoChest)
        {
            ClickTabChest();
            DailyQuestManager.isGoChest = false;
        }
    }

    void OnDestroy()
    {
        ItemManager.isSpinChest = false;
        ItemManager.isHome = true;
        Singleton<HomeController>.Instance.CheckShowAvatar(true);
    }

    void ClickTabSpin()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        btnTabSpin.GetComponent<Image>().sprite = sprTabEnable;
        btnTabChest.GetComponent<Image>().sprite = sprTabDisable;
        panelSpin.SetActive(true);
        panelChest.SetActive(false);
    }
    void ClickTabChest()
    {
        // Switching to the chest tab is refused while the wheel turns, so the spin panel stays
        // visible until EndRotate. Switching back to the spin tab has no such guard.
        if (Singleton<HomeController>.Instance.isSpinning) return;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        btnTabSpin.GetComponent<Image>().sprite = sprTabDisable;
        btnTabChest.GetComponent<Image>().sprite = sprTabEnable;
        panelSpin.SetActive(false);
        panelChest.SetActive(true);
    }

    public void Show()
    {
        Show(null, true, null);
    }

    void Update()
    {
        // ReadTimestamp falls back to the current time when the key is missing. That gives a zero
        // countdown, so a chest with no stored time counts as ready.
        _S_time_remaing_NormalChest = ReadTimestamp("CountDownNormalChest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownNormal = _S_time_remaing_NormalChest - Singleton<TimeFromToGoogle>.Instance.Now();
        _S_time_remaing_EpicChest = ReadTimestamp("CountDownEpicChest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownEpic = _S_time_remaing_EpicChest - Singleton<TimeFromToGoogle>.Instance.Now();
        // The chest badge shows when at least one chest type has finished its countdown and the
        // player owns at least one chest of that type.
        if ((countDownNormal.TotalSeconds <= 0 && Singleton<ItemManager>.Instance.GetNormalChest() > 0) || (countDownEpic.TotalSeconds <= 0 && Singleton<ItemManager>.Instance.GetEpicChest() > 0))
        {
            noticeChest.SetActive(true);
        }
        else
        {
            noticeChest.SetActive(false);
        }
        // The spin badge shows whenever the free-spin timer is not running (zero or below).
        if (Singleton<ItemManager>.Instance.secFreeSpin > 0)
        {
            noticeSpin.SetActive(false);
        }
        else
        {
            noticeSpin.SetActive(true);
        }
        // IsCountSpin is set to 1 by ClickFree when the cooldown starts. While it is set, this
        // block formats the remaining time, and once the timer runs out it restores the free and
        // video offers.
        if (PlayerPrefs.GetInt("IsCountSpin", 0) == 1)
        {
            if (Singleton<ItemManager>.Instance.secFreeSpin > 0)
            {
                // Formats secFreeSpin as minutes:seconds, adding a leading zero to either part
                // when it is under 10. For example, 605 gives 10 and 5, shown as "10:05", and 305
                // gives "05:05". Minutes are not capped at 59, so 3600 shows as "60:00".
                if (Singleton<ItemManager>.Instance.secFreeSpin / 60 >= 10)
                {
                    if (Singleton<ItemManager>.Instance.secFreeSpin % 60 >= 10)
                    {
                        coutDownFree.text = (Singleton<ItemManager>.Instance.secFreeSpin / 60) + ":" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    }
                    else
                    {
                        coutDownFree.text = (Singleton<ItemManager>.Instance.secFreeSpin / 60) + ":0" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    }
                }
                else
                {
                    if (Singleton<ItemManager>.Instance.secFreeSpin % 60 >= 10)
                    {
                        coutDownFree.text = "0" + (Singleton<ItemManager>.Instance.secFreeSpin / 60) + ":" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    }
                    else
                    {
                        coutDownFree.text = "0" + (Singleton<ItemManager>.Instance.secFreeSpin / 60) + ":0" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    }
                }
                if (PlayerPrefs.GetInt("CheckFreeNew", 0) == 0)
                {
                    btnFreeSpin.GetComponent<Image>().sprite = sprDisableFree;
                }
                else
                {
                    btnFreeSpin.GetComponent<Image>().sprite = sprEnableFree;
                }
            }
            else
            {
                // The cooldown has ended. The free spin and the video reward are re-enabled
                // together, both in PlayerPrefs and on the buttons, and IsCountSpin is cleared so
                // this reset runs only once.
                coutDownFree.gameObject.SetActive(false);
                PlayerPrefs.SetInt("CheckFreeNew", 1);
                btnFreeSpin.GetComponent<Image>().sprite = sprEnableFree;
                PlayerPrefs.SetInt("ClaimVideoNew", 0);
                btnVideoAds.GetComponent<Image>().sprite = sprEnableVideo;
                PlayerPrefs.SetInt("IsCountSpin", 0);
            }
        }
    }

    void ClickGold()
    {
        if (Singleton<HomeController>.Instance.isSpinning) return;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The price is deducted and the purchased spin is added before ClickSpin runs, so
        // ClickSpin's numSpin check passes and spends that spin at once. If gold is short, the
        // confirm dialog's callback opens the in-app shop.
        if (Singleton<GoldInapp>.Instance.CheckGold(costSpin))
        {
            Singleton<GoldInapp>.Instance.UpdateGold(-costSpin, SpendGold.Spin);
            numSpin++;
            PlayerPrefs.SetInt("NumSpin", numSpin);
            txtNumSpin.text = "x" + numSpin;
            ShowAnimIconSpin();
            ClickSpin();
        }
        else
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => {
                DialogInapp.Instance.Show(0);
            });
        }
    }

    private void ShowAnimIconSpin()
    {
        // Plays the "StartScale" trigger on the spin-count icon. Every route that adds a spin
        // calls this.
        animIconSpin.SetTrigger("StartScale");
    }

    void ClickVideoAds()
    {
        if (Singleton<HomeController>.Instance.isSpinning) return;
        // Only reacts while the video reward is unclaimed. The spin is not granted here:
        // FreeSpinDone is handed as an enumerator to the ad manager's AddAction and only grants
        // the spin when that manager runs it. If the ad type is neither network, only the click
        // counter is updated.
        if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0)
        {
            Singleton<ItemManager>.Instance.SetCountClickVideoReward();
            if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
            {
                Singleton<IronSourceManager>.Instance.AddAction(FreeSpinDone());
                Singleton<IronSourceManager>.Instance.ShowVideoAds();
            }
            else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
            {
                Singleton<AdmobManager>.Instance.AddAction(FreeSpinDone());
                Singleton<AdmobManager>.Instance.ShowVideo();
            }
        }
    }

    void ClickFree()
    {
        if (Singleton<HomeController>.Instance.isSpinning) return;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The free spin is only available when the timer is not running. The cooldown is 1800
        // seconds for VIP level above 1 and 3600 otherwise. Starting it also sets IsCountSpin and
        // CheckFreeNew to 0, which drives the countdown display in Update.
        if (Singleton<ItemManager>.Instance.secFreeSpin <= 0)
        {
            if (ItemManager.vip > 1)
            {
                Singleton<ItemManager>.Instance.secFreeSpin = 1800;
            }
            else
            {
                Singleton<ItemManager>.Instance.secFreeSpin = 3600;
            }
            PlayerPrefs.SetInt("IsCountSpin", 1);
            numSpin++;
            PlayerPrefs.SetInt("NumSpin", numSpin);
            txtNumSpin.text = "x" + numSpin;
            ShowAnimIconSpin();
            PlayerPrefs.SetInt("CheckFreeNew", 0);
            coutDownFree.gameObject.SetActive(true);
            ClickSpin();
        }
    }

    void ClickClose()
    {
        // Closing is blocked while the wheel turns, so EndRotate can still reach this popup's
        // objects and grant the reward.
        if (Singleton<HomeController>.Instance.isSpinning) return;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    /// <summary>
    /// Reward callback for a watched video. It waits one yield, logs the view, marks the video as
    /// claimed (ClaimVideoNew = 1) so it stays unavailable until Update's cooldown reset, then adds
    /// one spin and spends it through ClickSpin.
    /// </summary>
    IEnumerator FreeSpinDone()
    {
        yield return new WaitForSeconds(0);
        Singleton<AnalysticManager>.Instance.VideoWatching("FreeSpin");
        btnVideoAds.GetComponent<Image>().sprite = sprDisableVideo;
        PlayerPrefs.SetInt("ClaimVideoNew", 1);
        numSpin++;
        PlayerPrefs.SetInt("NumSpin", numSpin);
        txtNumSpin.text = "x" + numSpin;
        ShowAnimIconSpin();
        ClickSpin();
    }


    /// <summary>
    /// Wheel slice from 1 to 14 chosen by ClickSpin. EndRotate reads it when the tween finishes, so
    /// it must not change between the two calls.
    /// </summary>
    private int indexQuay = 1;
    public void ClickSpin()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // With no spins left, only the click sound and an out-of-turns message happen; nothing is
        // counted or rotated.
        if (numSpin < 1)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_out_of_turn));
            return;
        }

        AchivermentManager.timesRollLuckySpin += 1;
        Singleton<AchivermentManager>.Instance.UpdateData();

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_SPIN);
        numSpin--;
        PlayerPrefs.SetInt("NumSpin", numSpin);
        txtNumSpin.text = "x" + numSpin;

        // The spin button is hidden for the whole rotation, which stops ClickSpin being started
        // twice; EndRotate shows it again.
        btnSpin.gameObject.SetActive(false);
        if (!bgSpinVip.activeInHierarchy)
        {
            // Weighted draw on the normal wheel: Random.Range(0, 322) returns 0 to 321, and each
            // branch covers a band whose width is that slice's weight. The widths are 10, 15, 6,
            // 12, 12, 20, 30, 60, 20, 60, 15, 30, 12 and 20, which sum to 322. For example, temp =
            // 100 falls in 75..104 and gives slice 7 (30/322, about 9%). The last band ends at
            // 322, so a slice is always chosen.
            int temp = UnityEngine.Random.Range(0, 322);

            if (temp < 10)
            {
                indexQuay = 1;
            }
            else if (temp < 25)
            {
                indexQuay = 2;
            }
            else if (temp < 31)
            {
                indexQuay = 3;
            }
            else if (temp < 43)
            {
                indexQuay = 4;
            }
            else if (temp < 55)
            {
                indexQuay = 5;
            }
            else if (temp < 75)
            {
                indexQuay = 6;
            }
            else if (temp < 105)
            {
                indexQuay = 7;
            }
            else if (temp < 165)
            {
                indexQuay = 8;
            }
            else if (temp < 185)
            {
                indexQuay = 9;
            }
            else if (temp < 245)
            {
                indexQuay = 10;
            }
            else if (temp < 260)
            {
                indexQuay = 11;
            }
            else if (temp < 290)
            {
                indexQuay = 12;
            }
            else if (temp < 302)
            {
                indexQuay = 13;
            }
            else if (temp < 322)
            {
                indexQuay = 14;
            }
            // Each of the 14 slices spans about 25.714 degrees (360 / 14). The rotation added is
            // the target angle minus the current angle, minus 4 or 5 full turns (Random.Range(4,
            // 6) excludes 6), so the wheel always stops at (indexQuay - 1) * 25.714 modulo 360.
            // For example, slice 3, current z 100 and 4 turns adds 51.428 - 100 - 1440 =
            // -1488.572, ending at 51.428. The turn lasts 5 seconds with an OutQuart ease, and
            // EndRotate runs when it completes.
            bgSpin.DORotate(new Vector3(0, 0, (indexQuay - 1) * 25.714f - bgSpin.localEulerAngles.z - (360 * UnityEngine.Random.Range(4, 6))), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart).OnComplete(EndRotate);
        }
        else
        {
            // The VIP wheel uses the same scheme over 0 to 348. The band widths are 12, 30, 24,
            // 24, 15, 12, 30, 40, 24, 8, 20, 30, 40 and 40, which sum to 349. Slice 10 is the
            // rarest at 8/349.
            int temp = UnityEngine.Random.Range(0, 349);

            if (temp < 12)
            {
                indexQuay = 1;
            }
            else if (temp < 42)
            {
                indexQuay = 2;
            }
            else if (temp < 66)
            {
                indexQuay = 3;
            }
            else if (temp < 90)
            {
                indexQuay = 4;
            }
            else if (temp < 105)
            {
                indexQuay = 5;
            }
            else if (temp < 117)
            {
                indexQuay = 6;
            }
            else if (temp < 147)
            {
                indexQuay = 7;
            }
            else if (temp < 187)
            {
                indexQuay = 8;
            }
            else if (temp < 211)
            {
                indexQuay = 9;
            }
            else if (temp < 219)
            {
                indexQuay = 10;
            }
            else if (temp < 239)
            {
                indexQuay = 11;
            }
            else if (temp < 269)
            {
                indexQuay = 12;
            }
            else if (temp < 309)
            {
                indexQuay = 13;
            }
            else if (temp < 349)
            {
                indexQuay = 14;
            }
            bgSpinVip.transform.DORotate(new Vector3(0, 0, (indexQuay - 1) * 25.714f - bgSpinVip.transform.localEulerAngles.z - (360 * UnityEngine.Random.Range(4, 6))), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart).OnComplete(EndRotate);
        }
        // Set after the tween starts and cleared in EndRotate. Most buttons and the about panel
        // check this shared HomeController flag.
        Singleton<HomeController>.Instance.isSpinning = true;
        Debug.Log("A");
    }

    public void EndRotate()
    {
        // Completion callback of the wheel tween. It counts the spin for the daily quest, clears
        // isSpinning and logs the slice before granting the reward.
        DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 28);
        Singleton<HomeController>.Instance.isSpinning = false;
        Singleton<AnalysticManager>.Instance.Spin(indexQuay);
        Singleton<SoundManager>.Instance.StopSoundUI();
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS);
        string msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " x1";

        // Uses the same active-wheel test as ClickSpin, so the reward table matches the wheel that
        // was drawn. Each case updates the stored count (a PlayerPrefs key, an ItemManager
        // counter, gold or crystal) and then shows a reward popup with the same id and amount.
        if (!bgSpinVip.activeInHierarchy)
        {
            switch (indexQuay)
            {
                case 1:
                    PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 1);
                    int[] fighter1 = new int[] { 14 };
                    int[] fighter1Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter1, fighter1Num, false);
                    break;
                case 2:
                    ItemManager.numBoom++;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    int[] boom = new int[] { 7 };
                    int[] boomNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(boom, boomNum, false);
                    break;
                case 3:
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 10000";
                    UIRewardAll.instance.ShowGold(10000, false);
                    break;
                case 4:
                    ItemManager.numLife++;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    int[] life = new int[] { 6 };
                    int[] lifeNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(life, lifeNum, false);
                    break;
                case 5:
                    PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
                    int[] fighter2 = new int[] { 13 };
                    int[] fighter2Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter2, fighter2Num, false);
                    break;
                case 6:
                    Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 3000";
                    UIRewardAll.instance.ShowGold(3000, false);
                    break;
                case 7:
                    PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
                    int[] fighter3 = new int[] { 10 };
                    int[] fighter3Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter3, fighter3Num, false);
                    break;
                case 8:
                    ItemManager.numPower++;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    int[] power = new int[] { 3 };
                    int[] powerNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(power, powerNum, false);
                    break;
                case 9:
                    PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                    int[] fighter4 = new int[] { 11 };
                    int[] fighter4Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter4, fighter4Num, false);
                    break;
                case 10:
                    Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 1000";
                    UIRewardAll.instance.ShowGold(1000, false);
                    break;
                case 11:
                    PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
                    int[] fighter5 = new int[] { 12 };
                    int[] fighter5Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter5, fighter5Num, false);
                    break;
                case 12:
                    ItemManager.numSuper++;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    int[] super = new int[] { 4 };
                    int[] superNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(super, superNum, false);
                    break;
                case 13:
                    Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 5000";
                    UIRewardAll.instance.ShowGold(5000, false);
                    break;
                case 14:
                    ItemManager.numShield++;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] shield = new int[] { 5 };
                    int[] shieldNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(shield, shieldNum, false);
                    break;
            }
        }
        else
        {
            switch (indexQuay)
            {
                case 1:
                    PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) + 1);
                    int[] fighter6 = new int[] { 16 };
                    int[] fighter6Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter6, fighter6Num, false);
                    break;
                case 2:
                    ItemManager.numBoom++;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    int[] boom = new int[] { 33 };
                    int[] boomNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(boom, boomNum, false);
                    break;
                case 3:
                    Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 5000";
                    UIRewardAll.instance.ShowGold(5000, false);
                    break;
                case 4:
                    ItemManager.numLife++;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    int[] life = new int[] { 6 };
                    int[] lifeNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(life, lifeNum, false);
                    break;
                case 5:
                    PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) + 1);
                    int[] fighter7 = new int[] { 15 };
                    int[] fighter7Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter7, fighter7Num, false);
                    break;
                case 6:
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 10000";
                    UIRewardAll.instance.ShowGold(10000, false);
                    break;
                case 7:
                    PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
                    int[] fighter8 = new int[] { 12 };
                    int[] fighter8Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter8, fighter8Num, false);
                    break;
                case 8:
                    // Unlike the normal wheel, VIP slice 8 grants three of this item and slice 12
                    // grants two. The count array passed to ShowItem matches the amount added.
                    ItemManager.numPower += 3;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    int[] power = new int[] { 3 };
                    int[] powerNum = new int[] { 3 };
                    UIRewardAll.instance.ShowItem(power, powerNum, false);
                    break;
                case 9:
                    PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
                    int[] fighter9 = new int[] { 13 };
                    int[] fighter9Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter9, fighter9Num, false);
                    break;
                case 10:
                    // Slice 10 on the VIP wheel is the only reward paid in crystal.
                    Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.Spin);
                    UIRewardAll.instance.ShowCrystal(1, false);
                    break;
                case 11:
                    PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 1);
                    int[] fighter10 = new int[] { 14 };
                    int[] fighter10Num = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(fighter10, fighter10Num, false);
                    break;
                case 12:
                    ItemManager.numSuper += 2;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    int[] super = new int[] { 4 };
                    int[] superNum = new int[] { 2 };
                    UIRewardAll.instance.ShowItem(super, superNum, false);
                    break;
                case 13:
                    Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.Spin);
                    msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_reward_congratulations) + " 3000";
                    UIRewardAll.instance.ShowGold(3000, false);
                    break;
                case 14:
                    ItemManager.numShield++;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] shield = new int[] { 5 };
                    int[] shieldNum = new int[] { 1 };
                    UIRewardAll.instance.ShowItem(shield, shieldNum, false);
                    break;
            }
        }

        // Brings the spin button back only after the reward is granted, so a new spin can start
        // only once this spin has finished.
        btnSpin.gameObject.SetActive(true);
    }

    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // Timestamps are stored as the string form of DateTime.ToBinary. A missing key reads as
        // "0" and returns the caller's default instead of a decoded date.
        long tmp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (tmp == 0)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(tmp);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        // Writes a time in the format ReadTimestamp expects: the ToBinary value as a decimal
        // string.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    public void OpenAbout()
    {
        // The about panel cannot open during a spin. isStaySpin is set while it is open and
        // cleared by CloseAbout.
        if (Singleton<HomeController>.Instance.isSpinning) return;
        aboutSpin.SetActive(true);
        Singleton<HomeController>.Instance.isStaySpin = true;
    }

    public void CloseAbout()
    {
        aboutSpin.SetActive(false);
        Singleton<HomeController>.Instance.isStaySpin = false;
    }
}
