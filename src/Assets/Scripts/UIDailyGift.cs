/*
 * Runs two daily login gift popups: the seven-day UIDailyGift and the 28-day UIDailyGiftNew. A
 * Show call marks earlier days as claimed, starts the animator on the claimable day cell and opens
 * the popup. One claim per instance is then allowed, guarded by a bool that is never reset here.
 * Claiming grants that day's reward plus VIP-tier bonuses through GoldInapp, ItemManager and
 * PlayerPrefs counters, then hides the popup and, in the hide callback, may open a sale or start
 * pack offer and log to Firebase. When claiming, both classes read the day from
 * HomeController.dayReturn, so it must match the value given to Show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using ABIPlugins;
using Localization;
using Facebook.Unity;

/// <summary>
/// Seven-day gift popup that uses the day value directly as a 0-based cell index.
/// </summary>
public class UIDailyGift : SingletonPopup<UIDailyGift>
{
    /// <summary>
    /// Day cells, one per day. Show and HanderAcceptButton index this array by day, so it needs at
    /// least seven entries.
    /// </summary>
    public Image[] listChange;
    public Button btnAccept;
    public Sprite sprReceived;
    /// <summary>
    /// Set on the first accept and never cleared in this class, so later clicks on the same
    /// instance only play the click sound and grant nothing.
    /// </summary>
    private bool showDaily;
    /// <summary>
    /// Base gold per day, indexed by HomeController.dayReturn. Days 3 and 6 give 0 gold here and
    /// grant crystals and items in the switch instead.
    /// </summary>
    int[] goldGift = new int[] { 500, 1000, 1000, 0, 1000, 2000, 0 };
    
    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        // Hooks the accept button once, when the component starts.
        btnAccept.onClick.AddListener(HanderAcceptButton);
    }

    public void Show(int dayReturn)
    {
        // Example for dayReturn 2: cells 0 and 1 get the received sprite and cell 2 starts
        // animating. With dayReturn 7 or more, every cell is marked and none animates.
        for (int i = 0; i < 7; i++)
        {
            if (i < dayReturn)
            {
                listChange[i].sprite = sprReceived;
            }
            if (i == dayReturn)
            {
                listChange[i].gameObject.GetComponent<Animator>().enabled = true;
            }
        }
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        base.Show();
    }

    void HanderAcceptButton()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (showDaily)
        {
            return;
        }
        showDaily = true;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_SUCCESS);
        // Uses HomeController.dayReturn, not the value passed to Show, to pick the cell whose
        // highlight is stopped and whose sprite is swapped.
        listChange[HomeController.dayReturn].gameObject.GetComponent<Animator>().enabled = false;
        listChange[HomeController.dayReturn].sprite = sprReceived;
        // Records today's day of the year under the "Day" key.
        PlayerPrefs.SetInt("Day", DateTime.Now.DayOfYear);
        // VIP bonuses stack on the base gold. For vip 9 on day 0 the gold is 500 + 1000 + 500 =
        // 2000, plus 1 crystal, and the switch below then adds 2 NumSpaceship4 instead of 1.
        GoldInapp.Instance.UpdateGold(goldGift[HomeController.dayReturn], CollectGold.DailyGift);
        if (ItemManager.vip > 0)
        {
            GoldInapp.Instance.UpdateGold(1000, CollectGold.DailyGift);
        }
        if (ItemManager.vip > 3)
        {
            GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.DailyGift);
        }
        if (ItemManager.vip > 8)
        {
            GoldInapp.Instance.UpdateGold(goldGift[HomeController.dayReturn], CollectGold.DailyGift);
        }
        // Day-specific item rewards. A VIP above 8 gets each item twice, and on days 3 and 6 the
        // crystal grant is doubled as well.
        switch (HomeController.dayReturn)
        {
            case 0:
                if (ItemManager.vip > 8)
                {
                    PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 2);
                }
                else
                {
                    PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
                }
                break;
            case 1:
                ItemManager.numPower++;
                if (ItemManager.vip > 8)
                {
                    ItemManager.numPower++;
                }    
                ItemManager.Instance.UpdateNumPower(false);
                break;
            case 2:
                ItemManager.numSuper++;
                if (ItemManager.vip > 8)
                {
                    ItemManager.numSuper++;
                }
                ItemManager.Instance.UpdateNumSuper(false);
                break;
            case 3:
                GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.DailyGift);
                ItemManager.numShield++;
                if (ItemManager.vip > 8)
                {
                    ItemManager.numShield++;
                    GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.DailyGift);
                }
                ItemManager.Instance.UpdateNumShield(false);
                break;
            case 4:
                ItemManager.numBoom++;
                if (ItemManager.vip > 8)
                {
                    ItemManager.numBoom++;
                }
                ItemManager.Instance.UpdateNumBoom(false);
                break;
            case 5:
                PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                if (ItemManager.vip > 8)
                {
                    PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                }
                break;
            case 6:
                GoldInapp.Instance.UpdateCrystal(2, CollectCrystal.DailyGift);
                ItemManager.numLife++;
                if (ItemManager.vip > 8)
                {
                    GoldInapp.Instance.UpdateCrystal(2, CollectCrystal.DailyGift);
                    ItemManager.numLife++;
                }
                ItemManager.Instance.UpdateNumLife(false);
                break;
        }
        // Hides the popup first. The sale pack and the analytics event run in the hide callback,
        // logging dayReturn as the value.
        Hide(()=> {
            HomeController.Instance.ActiveSalePack();
            FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
        });
    }
}

/// <summary>
/// 28-day gift popup. Here HomeController.dayReturn is 1-based, so the cell index is dayReturn - 1.
/// </summary>
public class UIDailyGiftNew : SingletonPopup<UIDailyGiftNew>
{
    public Image[] listDayBg;
    public Sprite sprReceived;
    public GameObject vipObj;
    public List<GameObject> contentV9;
    public GameObject contentV1;
    public GameObject contentV2;
    public GameObject contentV4;
    public GameObject contentV7;
    public GameObject contentV8;
    /// <summary>
    /// Badge showing the current VIP level image. Start and Update switch it with ChangeImage.
    /// </summary>
    public ImageChange showVip;
    /// <summary>
    /// When true, Update keeps the badge in step with ItemManager.vip while the popup is open.
    /// </summary>
    public bool isLocalVip;
    [Header("Gift28")]
    public GameObject skinShip1;
    public GameObject cardSlowEnemy;
    public GameObject cardSlowBullet;
    public GameObject cardBombDamage;
    public GameObject crystal10;
    /// <summary>
    /// Dark overlays for the 28 cells. Show turns them on for days before the current one.
    /// </summary>
    public List<GameObject> listBgBlack;
    [Header("Reward Gift")]
    public List<Sprite> listSprReward;
    public GameObject panelReward;
    public Text txtReward;
    public Image iconReward;
    public GameObject rewardCardSlowEnemy;
    public GameObject rewardCardSlowBullet;
    public GameObject rewardCardBombDamage;
    public GameObject rewardSkinShip1;
    /// <summary>
    /// Last VIP level drawn on the badge, which Update compares with ItemManager.vip. It stays 0
    /// when Start finds vip 0.
    /// </summary>
    private int x;
    /// <summary>
    /// Reward multiplier set on each claim: 2 for VIP above 8, otherwise 1.
    /// </summary>
    private int x2GiftVip9;
    /// <summary>
    /// Blocks a second claim from the same popup instance. It is never cleared here.
    /// </summary>
    private bool isGot;
    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        // VIP rows are cumulative. For example, vip 4 turns on contentV1, contentV2 and contentV4.
        if (ItemManager.vip > 0)
        {
            vipObj.SetActive(true);
            showVip.ChangeImage(ItemManager.vip);
            showVip.GetComponent<Image>().SetNativeSize();
            x = ItemManager.vip;     
            contentV1.SetActive(true);
            if(ItemManager.vip > 1)
            {
                contentV2.SetActive(true);
            }
            if (ItemManager.vip > 3)
            {
                contentV4.SetActive(true);
            }
            if (ItemManager.vip > 6)
            {
                contentV7.SetActive(true);
            }
            if (ItemManager.vip > 7)
            {
                contentV8.SetActive(true);
            }
            if (ItemManager.vip > 8)
            {
                // contentV9 must hold at least 27 entries. They are shown only at the VIP level
                // above 8, the same level that doubles rewards in ClickGetDailyGift.
                for (int i = 0; i < 27; i++)
                {
                    contentV9[i].SetActive(true);
                }
            }
        }
        // Same order as case 27: the skin while none of Skin11, Skin12 and Skin13 is owned, then
        // each card not yet held, otherwise the crystal preview.
        if (PlayerPrefs.GetInt("Skin11", 0) == 0 && PlayerPrefs.GetInt("Skin12", 0) == 0 && PlayerPrefs.GetInt("Skin13", 0) == 0)
        {
            skinShip1.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("CardSnowEnemy", 0) < 1)
        {
            cardSlowEnemy.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("CardSnowBullet", 0) < 1)
        {
            cardSlowBullet.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("CardBombDamage", 0) < 1)
        {
            cardBombDamage.SetActive(true);
        }
        else
        {
            crystal10.SetActive(true);
        }
    }

    void Update()
    {
        // Redraws only when the level has changed, so ChangeImage is not called every frame.
        if(x != ItemManager.vip && isLocalVip)
        {
            showVip.ChangeImage(ItemManager.vip);
            x = ItemManager.vip;         
        }
    }
    public void Show(int dayReturn,bool isShowClose = false)
    {
        // a is the index of the first cell that is not blacked out.
        int a = 0;
        if (!isShowClose)
        {
            // Claim mode sets the shared isShowDailyGift flag, which OnDisable and OnDestroy
            // clear. It also allows the subscription offer and resets the crystal receive timer
            // with 0.
            ItemManager.isShowDailyGift = true;
            a = dayReturn - 1;
            UIRewardAll.instance.isAllowShowSub = true;
            ItemManager.Instance.SetTimeReceiveCrystal(0);
        }
        else
        {
            // Close mode shows the calendar after a claim: today's cell falls inside the blacked
            // range and no cell is made clickable.
            a = dayReturn ;
            UIRewardAll.instance.isAllowShowSub = false;
        }
      
        // Example with dayReturn 3: in claim mode cells 0 and 1 are blacked and cell 2 is
        // clickable and animated. In close mode cells 0 to 2 are blacked.
        for (int i = 0; i < 28; i++)
        {
            if (i < a)
            {
                listBgBlack[i].SetActive(true);
                listDayBg[i].GetComponent<Button>().interactable = false;
            }
            if (i == a && !isShowClose)
            {
                listDayBg[i].GetComponent<Button>().interactable = true;
                listDayBg[i].gameObject.GetComponent<Animator>().enabled = true;
            }
        }
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        // Calls the base popup's parameterless Show only after the cells are set.
        Show();
    }
    public void ClickGetDailyGift(int index)
    {
        // Only today's cell responds. Clicks on other cells are ignored without any sound.
        if(index != HomeController.dayReturn - 1)
        {
            return;
        }
        if (isGot)
        {
            return;
        }
        isGot = true;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_SUCCESS);
        // Uses dayReturn - 1 as the cell index, the same index the guard above accepted.
        listDayBg[HomeController.dayReturn - 1].gameObject.GetComponent<Animator>().enabled = false;
        listDayBg[HomeController.dayReturn - 1].sprite = sprReceived;
        // Repeats the timer reset done in Show's claim mode, before any reward is granted.
        ItemManager.Instance.SetTimeReceiveCrystal(0);
        ItemManager.Instance.SetDayPlayed();

        // VIP daily extras stack by threshold on top of the day reward. For example, vip 8 gets
        // 1000 gold, one spin, a normal chest, a crystal, a miniship ticket and an epic chest.
        if (ItemManager.vip > 0)
        {
            GoldInapp.Instance.UpdateGold(1000, CollectGold.VIPdailyreward);
            PlayerPrefs.SetInt("NumSpin", PlayerPrefs.GetInt("NumSpin", 0) + 1);

        }
        if (ItemManager.vip > 1)
        {
            ItemManager.Instance.AddNormalChest(1, CollectChest.DailyVipReward);
        }
        if (ItemManager.vip > 3)
        {
            GoldInapp.Instance.UpdateCrystal(1, CollectCrystal.VIPdailyReward);
        }
        if (ItemManager.vip > 6)
        {
            ItemManager.Instance.SetTicketMiniship(1);
        }
        if (ItemManager.vip > 7)
        {
            ItemManager.Instance.AddEpicChest(1, CollectChest.DailyVipReward);
        }
        // VIP above 8 doubles every day reward below, including the 10 crystals of the day-28
        // fallback.
        if (ItemManager.vip > 8)
        {
            x2GiftVip9 = 2;
        }
        else
        {
            x2GiftVip9 = 1;
        }
        //Analysis
        AnalysticManager.Instance.DailyGift(HomeController.dayReturn);
        // AF track Daily day3 & day 7
        if (HomeController.dayReturn == 3 && PlayerPrefs.GetInt("TrackDaily3", 0) == 0)
        {
            // The TrackDaily flags make each of these two events fire at most once while
            // PlayerPrefs keeps the flag.
            FBManager.Instance.AppsFlyerTrackEvent("Daily_Gift3");
            PlayerPrefs.SetInt("TrackDaily3", 1);
        }
        if (HomeController.dayReturn == 7 && PlayerPrefs.GetInt("TrackDaily7", 0) == 0)
        {
            FBManager.Instance.AppsFlyerTrackEvent("Daily_Gift7");
            PlayerPrefs.SetInt("TrackDaily7", 1);
        }

        // Pass3Days is set from the fourth day on and never cleared here. The hide callback below
        // uses it to choose between the sale pack and the start pack offers.
        if (HomeController.dayReturn >= 4)
        {
            PlayerPrefs.SetInt("Pass3Days", 1);
        }
        // Cases are 0-based day indices. Each grants its amount times x2GiftVip9, then passes
        // ShowItem two one-element arrays, the second holding the amount just granted. For
        // example, day index 1 at vip 9 adds 6 to numPower and shows 6.
        switch (HomeController.dayReturn - 1)
        {
            //Pulse Blast ,1000 gold
            case 0:                   
                GoldInapp.Instance.UpdateGold(1000* x2GiftVip9, CollectGold.DailyGift);
                // gift and values are declared in case 0 and reassigned in later cases, because
                // all switch sections share one scope.
                int[] gift = new int[1] { 1 };
                int[] values = new int[1] { 1000 * x2GiftVip9};
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Freeze Time x 3
            case 1:
                FirebaseAnalytics.LogEvent("Gift_Day2", "parameter", 0);
                ItemManager.numPower += 3 * x2GiftVip9;
                ItemManager.Instance.UpdateNumPower(false);
                gift = new int[1] { 3 };
                values = new int[1] { 3 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Gear Shield x 2
            case 2:
                FirebaseAnalytics.LogEvent("Gift_Day3", "parameter", 0);
                ItemManager.numSuper += 2 * x2GiftVip9;
                ItemManager.Instance.UpdateNumSuper(false);
                gift = new int[1] { 4 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //1 Crystal
            case 3:
                FirebaseAnalytics.LogEvent("Gift_Day4", "parameter", 0);
                GoldInapp.Instance.UpdateCrystal(x2GiftVip9, CollectCrystal.DailyGift);
                gift = new int[1] { 2 };
                values = new int[1] { 1*x2GiftVip9};
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 2
            case 4:
                FirebaseAnalytics.LogEvent("Gift_Day5", "parameter", 0);
                PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 2*x2GiftVip9);
                gift = new int[1] { 10 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Time Shield x 1
            case 5:
                FirebaseAnalytics.LogEvent("Gift_Day6", "parameter", 0);
                ItemManager.numShield += x2GiftVip9;
                ItemManager.Instance.UpdateNumShield(false);
                gift = new int[1] { 5 };
                values = new int[1] { x2GiftVip9};
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //2 Crystal
            case 6:
                FirebaseAnalytics.LogEvent("Gift_Day7", "parameter", 0);
                GoldInapp.Instance.UpdateCrystal(2*x2GiftVip9, CollectCrystal.DailyGift);
                gift = new int[1] { 2 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 3
            case 7:
                FirebaseAnalytics.LogEvent("Gift_Day8", "parameter", 0);
                PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 2 * x2GiftVip9);
                gift = new int[1] { 11 };
                values = new int[1] { 2* x2GiftVip9};
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Pulse Blast 2000
            case 8:
                FirebaseAnalytics.LogEvent("Gift_Day9", "parameter", 0);
                GoldInapp.Instance.UpdateGold(2000 * x2GiftVip9, CollectGold.DailyGift);
                gift = new int[1] { 1 };
                values = new int[1] { 2000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Ice Mine x 1
            case 9:
                FirebaseAnalytics.LogEvent("Gift_Day10", "parameter", 0);
                ItemManager.numBoom += x2GiftVip9;
                ItemManager.Instance.UpdateNumBoom(false);
                gift = new int[1] { 7 };
                values = new int[1] { x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Block MIssile x 1
            case 10:
                ItemManager.numLife += x2GiftVip9;
                ItemManager.Instance.UpdateNumLife(false);
                gift = new int[1] { 6 };
                values = new int[1] { x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 4
            case 11:
                PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 2*x2GiftVip9);
                gift = new int[1] { 12 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Gear Shield x 3
            case 12:
                ItemManager.numSuper += 3*x2GiftVip9;
                ItemManager.Instance.UpdateNumSuper(false);
                gift = new int[1] { 4 };
                values = new int[1] { 3* x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Crystal 2
            case 13:
                GoldInapp.Instance.UpdateCrystal(2 * x2GiftVip9, CollectCrystal.DailyGift);
                gift = new int[1] { 2 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Time Shield x 2
            case 14:
                ItemManager.numShield += 2 * x2GiftVip9;
                ItemManager.Instance.UpdateNumShield(false);
                gift = new int[1] { 5 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Pulse Blast 3000
            case 15:
                GoldInapp.Instance.UpdateGold(3000 * x2GiftVip9, CollectGold.DailyGift);
                gift = new int[1] { 1 };
                values = new int[1] { 3000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 5
            case 16:
                PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 2 * x2GiftVip9);
                gift = new int[1] { 13 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Ice Mine x 2
            case 17:
                ItemManager.numBoom += 2 * x2GiftVip9;
                ItemManager.Instance.UpdateNumBoom(false);
                gift = new int[1] { 7 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Block MIssile x 2
            case 18:
                ItemManager.numLife += 2 * x2GiftVip9;
                ItemManager.Instance.UpdateNumLife(false);
                gift = new int[1] { 6 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 6
            case 19:
                PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 2*x2GiftVip9);
                gift = new int[1] { 14 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Crystal 3
            case 20:
                GoldInapp.Instance.UpdateCrystal(3*x2GiftVip9, CollectCrystal.DailyGift);
                gift = new int[1] { 2 };
                values = new int[1] { 3 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //2 Super-Chest
            case 21:
                ItemManager.Instance.AddNormalChest(2 * x2GiftVip9, CollectChest.DailyGift);
                gift = new int[1] { 24 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 7
            case 22:
                PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) + 2 * x2GiftVip9);
                gift = new int[1] { 15 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Pulse Blast 5000
            case 23:
                GoldInapp.Instance.UpdateGold(5000 * x2GiftVip9, CollectGold.DailyGift);
                gift = new int[1] { 1 };
                values = new int[1] { 5000 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Crystal 4
            case 24:
                GoldInapp.Instance.UpdateCrystal(4 * x2GiftVip9, CollectCrystal.DailyGift);
                gift = new int[1] { 2 };
                values = new int[1] { 4 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Skin 8
            case 25:
                PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) + 2 * x2GiftVip9);
                gift = new int[1] { 16 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Rainbow Chest x 2
            case 26:
                ItemManager.Instance.AddEpicChest(2 * x2GiftVip9, CollectChest.DailyGift);
                gift = new int[1] { 25 };
                values = new int[1] { 2 * x2GiftVip9 };
                UIRewardAll.instance.ShowItem(gift, values, false, true);
                break;
            //Gift Skin or card
            case 27:
                // Grants the first item not yet owned, in the same order Start used for the
                // preview, and turns on its reward object. The crystal fallback reuses the shared
                // icon with listSprReward[3] instead.
                if (PlayerPrefs.GetInt("Skin11", 0) == 0 && PlayerPrefs.GetInt("Skin12", 0) == 0 && PlayerPrefs.GetInt("Skin13", 0) == 0)
                {
                    PlayerPrefs.SetInt("Skin11", 1);
                    iconReward.gameObject.SetActive(false);
                    rewardSkinShip1.SetActive(true);
                    SetTextReward("Pulse Blast Gain");
                }
                else if (PlayerPrefs.GetInt("CardSnowEnemy", 0) < 1)
                {
                    PlayerPrefs.SetInt("CardSnowEnemy", 1);
                    iconReward.gameObject.SetActive(false);
                    rewardCardSlowEnemy.SetActive(true);
                    SetTextReward(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_slowdown_bronze));
                }
                else if (PlayerPrefs.GetInt("CardSnowBullet", 0) < 1)
                {
                    PlayerPrefs.SetInt("CardSnowBullet", 1);
                    iconReward.gameObject.SetActive(false);
                    rewardCardSlowBullet.SetActive(true);
                    SetTextReward(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_bullet_slow_bronze));
                }
                else if (PlayerPrefs.GetInt("CardBombDamage", 0) < 1)
                {
                    PlayerPrefs.SetInt("CardBombDamage", 1);
                    iconReward.gameObject.SetActive(false);
                    rewardCardBombDamage.SetActive(true);
                    SetTextReward(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_bombDamage_bronze));
                }
                else
                {
                    GoldInapp.Instance.UpdateCrystal(10 * x2GiftVip9, CollectCrystal.DailyGift);
                    iconReward.sprite = listSprReward[3];
                    SetTextReward(10 * x2GiftVip9);
                }
                // Day 28 is hidden by WaitHide after its reward panel, so the Hide call below is
                // skipped for it.
                StartCoroutine(WaitHide());  
                break;
        }
        // Holds for days 1 to 27. Day 28 is handled by WaitHide.
        if(HomeController.dayReturn< 28)
        {
            Hide(() => {
                Debug.Log(HomeController.dayReturn);
                // Day 1 closes with no follow-up offer or analytics event.
                if (HomeController.dayReturn == 1)
                {
                    return;
                }
                // From the fourth day on, the sale pack always follows the gift.
                if (PlayerPrefs.GetInt("Pass3Days", 0) == 1)
                {
                    HomeController.Instance.ActiveSalePack();
                    FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
                }
                else
                {
                    // Not show startpack if x9 special pack
                    if (GAMESTATE.isBestSale)
                    {
                        // When the best-sale flag is set, the start pack offer is skipped
                        // entirely.
                        return;
                    }
                    // If the saved flag for start pack i + 1 is 1, the current pack is advanced
                    // and the next one is offered. For example, i = 2 with StartPackNew3 set
                    // becomes 3. From index 5 on, the sale pack is shown instead.
                    int i = ItemManager.Instance.GetCurrentStartPack();
                    if (PlayerPrefs.GetInt("StartPackNew" + (i + 1), 0) == 1)
                    {
                        ItemManager.Instance.SetCurrentStartPack();
                        i += 1;
                    }
                    if (i >= 5)
                    {
                        HomeController.Instance.ActiveSalePack();
                        FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
                    }
                    else
                    {
                        UIRecommendStartpack.Instance.Show(i, null);
                    }                   
                }
            });
        }
        // Runs on every accepted claim, whatever the day, right after Hide is requested, so it
        // does not wait for the hide callback.
        UIRewardAll.instance.ShowRewardSubscription();
    }
    //make function string + number
    void SetTextReward(int value)
    {
        // Builds the localized "msg_" text followed by " x" and the count. For example, 10
        // crystals doubled at vip 9 end in " x20".
        txtReward.text = LocalizationManager.Instance.GetLocalizedValue("msg_") + " x" + value;
    }
    void SetTextReward(string strValue)
    {
        // String overload that joins the localized prefix and the reward name with a space.
        txtReward.text = LocalizationManager.Instance.GetLocalizedValue("msg_") + " " + strValue;
    }

    /// <summary>
    /// Shows the day-28 panel for 2.5 s, waits 0.2 s more, then hides the popup. This is about 2.7
    /// s after the claim, and the callback always opens the sale pack and logs the day.
    /// </summary>
    IEnumerator WaitHide()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK_GETCOINDAILY);
        panelReward.SetActive(true);
        iconReward.SetNativeSize();
        yield return new WaitForSeconds(2.5f);
        panelReward.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Hide(() =>
        {
            HomeController.Instance.ActiveSalePack();
            FirebaseAnalytics.LogEvent("DailyGift", "Value", HomeController.dayReturn);
        });
    }  
    /// <summary>
    /// Both teardown paths clear the flag that Show sets in claim mode, so it is not left set once
    /// the popup is gone.
    /// </summary>
    void OnDestroy()
    {
        ItemManager.isShowDailyGift = false;
    }
    private void OnDisable()
    {
        ItemManager.isShowDailyGift = false;
    }
}
