/*
 * Drives the daily quest panel. On Start it refreshes quest data through DailyQuestManager. It
 * then fills each quest row with its localized name, a progress fill, and a button whose look
 * follows a per-quest PlayerPrefs state (0 go, 1 claim, 2 done). Clicking a row either leaves for
 * the scene or page tied to that quest, or grants the quest reward and marks it done.
 * CheckComplete counts quests in state 2 to light the progress markers and unlock tier rewards at
 * 1, 3 and 5 completions; those tier claims are stored under a second set of PlayerPrefs keys.
 * Every claim also asks UIQuest to recompute its notification badge.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyQuest : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake, so it points at the most recently awakened panel.
    /// </summary>
    public static UIDailyQuest instance;
    /// <summary>
    /// Quest rows in display order. Row i uses PlayerPrefs suffix i+1 and indexQuest[i], so there
    /// can be at most six rows.
    /// </summary>
    public List<QuestItem> listQuest;
    public Sprite sprBtnGo;
    public Sprite sprBtnClaim;
    public Sprite sprBtnDone;

    public Button btnClaimStep1;
    public Button btnClaimStep3;
    public Button btnClaimStep5;

    public Text txtClaimStep1;
    public Text txtClaimStep3;
    public Text txtClaimStep5;

    public Text txtGoldReward1;
    public Text txtGoldReward3;
    public Text txtGoldReward5;
    public Text txtCrystalReward3;
    public Text txtCrystalReward5;

    public GameObject vip;

    public Text txtQuestComplete;
    /// <summary>
    /// Completion markers. CheckComplete touches indices 0 to 4, so this list needs at least five
    /// entries.
    /// </summary>
    public List<GameObject> questCompleted;

    /// <summary>
    /// Quest table from the loaded JSON. Quest ids are 1-based, so id n sits at position n-1.
    /// </summary>
    private List<DailyQuest> dailyQuest;
    /// <summary>
    /// Selected quest id per category, in row order: campaign, boss, endless, pvp, other, social.
    /// </summary>
    private List<int> indexQuest;
    /// <summary>
    /// Destination code per row, copied from the quest table. ClickClaimItemQuest passes it to
    /// GoToScene when the row is still in state 0.
    /// </summary>
    public List<int> goScene;

    #region Unity

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // VIP levels above 9 show the VIP badge and overwrite the reward labels, matching the
        // doubled grants in ClickClaimDailyQuest.
        if(ItemManager.vip > 9)
        {
            vip.SetActive(true);
            txtGoldReward1.text = "1000";
            txtGoldReward3.text = "3000";
            txtGoldReward5.text = "2";
            txtCrystalReward3.text = "2";
            txtCrystalReward5.text = "2";
        }

        // Runs before LoadDataToUI, so the quest ids and values read there come after this check.
        DailyQuestManager.instance.CheckTimePlay();
        LoadDataToUI();
    }

    #endregion

    /// <summary>
    /// Rebuilds indexQuest and goScene from scratch on each call, so calling it again does not
    /// append duplicates.
    /// </summary>
    public void LoadDataToUI()
    {
        dailyQuest = LoadDataJson.instance.listDailyQuest;
        indexQuest = new List<int>();
        goScene = new List<int>();

        //Add index
        indexQuest.Add(DailyQuestManager.campain_Quest);
        indexQuest.Add(DailyQuestManager.boss_Quest);
        indexQuest.Add(DailyQuestManager.endless_Quest);
        indexQuest.Add(DailyQuestManager.pvp_Quest);
        indexQuest.Add(DailyQuestManager.other_Quest);
        indexQuest.Add(DailyQuestManager.social_Quest);


        // For each row, the quest id indexes dailyQuest at id-1. For example, campain_Quest 4
        // reads dailyQuest[3].
        for (int i = 0; i < listQuest.Count; i++)
        {
            goScene.Add(dailyQuest[indexQuest[i] - 1].go);
            // The first five rows pass their requirement as a formatting argument using "n0",
            // which adds group separators with no decimals (1500 becomes "1,500" in an English
            // culture). The social row is localized without an argument.
            if (i < 5)
            {
                listQuest[i].txtNameQuest.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(dailyQuest[indexQuest[i] - 1].name, dailyQuest[indexQuest[i] - 1].require.ToString("n0"));
            }
            else
            {
                listQuest[i].txtNameQuest.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(dailyQuest[indexQuest[i] - 1].name);
            }

            // GetInt without a default returns 0 for a missing key, so a quest with no saved state
            // shows as "go". Values outside 0 to 2 leave the row as it was set up in the scene.
            switch (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (i + 1).ToString()))
            {
                case 0:
                    listQuest[i].btnClaim.GetComponent<Image>().sprite = sprBtnGo;
                    listQuest[i].btnClaim.interactable = true;
                    listQuest[i].txtClaim.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_go);

                    // Only unfinished quests show partial progress. Image.fillAmount is clamped to
                    // 0..1, so values above the requirement display as full.
                    listQuest[i].imgProgress.fillAmount = GetProgressByQuest(i + 1);
                    break;
                case 1:
                    listQuest[i].btnClaim.GetComponent<Image>().sprite = sprBtnClaim;
                    listQuest[i].btnClaim.interactable = true;
                    listQuest[i].txtClaim.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
                    listQuest[i].imgProgress.fillAmount = 1;
                    listQuest[i].animClaim.enabled = true;
                    break;
                case 2:
                    listQuest[i].btnClaim.GetComponent<Image>().sprite = sprBtnDone;
                    listQuest[i].btnClaim.interactable = false;
                    listQuest[i].txtClaim.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
                    listQuest[i].imgProgress.fillAmount = 1;
                    break;
            }
        }

        // Refreshes markers and tier buttons after every row has been set.
        CheckComplete();
    }

    /// <summary>
    /// Takes a 1-based category number, not a quest id. It divides the category's current value by
    /// its quest's requirement, using a float cast so the result is not truncated. For example,
    /// campain_Value 3 with require 10 gives 0.3. Any other number returns 0.
    /// </summary>
    private float GetProgressByQuest(int indexTypeQuest)
    {
        float progressQuest = 0;
        switch (indexTypeQuest)
        {
            case 1:
                progressQuest = (float)DailyQuestManager.campain_Value / dailyQuest[DailyQuestManager.campain_Quest - 1].require;
                break;
            case 2:
                progressQuest = (float)DailyQuestManager.boss_Value / dailyQuest[DailyQuestManager.boss_Quest - 1].require;
                break;
            case 3:
                progressQuest = (float)DailyQuestManager.endless_Value / dailyQuest[DailyQuestManager.endless_Quest - 1].require;
                break;
            case 4:
                progressQuest = (float)DailyQuestManager.pvp_Value / dailyQuest[DailyQuestManager.pvp_Quest - 1].require;
                break;
            case 5:
                // When the selected other quest id is 30, the stored value is divided by 60 before
                // being compared with the requirement. For example, 1800 becomes 30, which against
                // require 60 gives 0.5.
                if (DailyQuestManager.other_Quest == 30)
                {
                    float time = (float)DailyQuestManager.other_Value / 60;
                    progressQuest = time / dailyQuest[DailyQuestManager.other_Quest - 1].require;
                }
                else
                {
                    progressQuest = (float)DailyQuestManager.other_Value / dailyQuest[DailyQuestManager.other_Quest - 1].require;
                }
                break;
            case 6:
                progressQuest = (float)DailyQuestManager.social_Value / dailyQuest[DailyQuestManager.social_Quest - 1].require;
                break;
        }

        return progressQuest;
    }

    #region Click

    /// <summary>
    /// Index is 1-based and matches both the PlayerPrefs suffix and listQuest[index-1]. State 0
    /// navigates and state 1 claims; state 2 and any other value do nothing.
    /// </summary>
    public void ClickClaimItemQuest(int index)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        int statusButton = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + index.ToString(), 0);
        switch (statusButton)
        {
            case 0:
                GoToScene(goScene[index - 1]);
                break;
            case 1:
                // The state is written as done before any reward is granted. CountQuestDone inside
                // CheckComplete then already counts this quest.
                PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + index.ToString(), 2);
                listQuest[index - 1].animClaim.enabled = false;
                listQuest[index - 1].btnClaim.interactable = false;
                listQuest[index - 1].btnClaim.GetComponent<Image>().sprite = sprBtnDone;
                listQuest[index - 1].txtClaim.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
                // Each quest pays 500 gold and 100 clan points, shown through UIRewardAll.
                Singleton<GoldInapp>.Instance.UpdateGold(500, CollectGold.DailyQuest);
                UIRewardAll.instance.ShowGold(500);
                Singleton<DungRequestBehaviour>.Instance.ContributeClanPoint(ClanPointSupply.DailyQuest, 100);
                CheckComplete();
                UIQuest.instance.CheckNotiDailyQuest();
                break;
        }
    }

    /// <summary>
    /// Maps a destination code from the quest table to an action. Several cases set a static flag
    /// on DailyQuestManager first; static fields survive the scene load that follows. Social cases
    /// report quest progress through UpdateData, open an external page, and store a one-off
    /// PlayerPrefs flag. Unknown codes do nothing.
    /// </summary>
    void GoToScene(int scene)
    {
        switch (scene)
        {
            case 1:// Chien dich
                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                break;
            case 2: // Boss
                DailyQuestManager.isGoBoss = true;
                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                break;
            case 3: // Vo tan
                DailyQuestManager.isGoEndless = true;
                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                break;
            case 4: // Dau truong
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                break;
            case 5: // Tang cap
                Singleton<WaitScene>.Instance.LoadScene("Upgrade");
                break;
            case 6: // Spin
                DailyQuestManager.isGoSpin = true;
                Singleton<WaitScene>.Instance.LoadScene("Home");
                break;
            case 7: // Like Facebook
                DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 32);

                // Opens the page in the installed app when its package is found, and otherwise in
                // the browser.
                if (checkPackageAppIsPresent("com.facebook.katana"))
                {
                    Application.OpenURL("fb://page/100000000000000");
                }
                else
                {
                    Application.OpenURL("https://www.facebook.com/page/100000000000000");
                }
                PlayerPrefs.SetInt("LikeFacebookFanpage", 1);
                break;
            case 8: // Moi ban be
                DailyQuestManager.isGoInvite = true;
                Singleton<WaitScene>.Instance.LoadScene("Home");
                break;
            case 9: // Xem video
                DailyQuestManager.isGoVideo = true;
                // Opens the in-app dialog on the gold tab instead of loading a scene.
                ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(Enum.Tab.Gold.GetHashCode(), true);
                break;
            case 10: // Mo nhieu ru
                DailyQuestManager.isGoChest = true;
                Singleton<WaitScene>.Instance.LoadScene("Home");
                break;
            case 11: // +20% gold
                ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(Enum.Tab.Gold.GetHashCode(), true);
                break;
            case 12: // huan luyen
                DailyQuestManager.isGoMiniship = true;
                Singleton<WaitScene>.Instance.LoadScene("Upgrade");
                break;
            case 13: // giat tem
                Singleton<WaitScene>.Instance.LoadScene("Home");
                break;
            case 14: // boss the gioi
                DailyQuestManager.isGoBossWorld = true;
                Singleton<WaitScene>.Instance.LoadScene("Home");
                break;
            case 15: // chat
                DailyQuestManager.isGoChat = true;
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                break;
            case 16: // join the fb group
                DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 37);

                if (checkPackageAppIsPresent("com.facebook.katana"))
                {
                    Application.OpenURL("fb://group/200000000000000");
                }
                else
                {
                    Application.OpenURL("https://www.facebook.com/groups/200000000000000");
                }
                PlayerPrefs.SetInt("JoinFacebookGroup", 1);
                break;
            case 17: // Rate game store
                DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 39);
                Application.OpenURL("market://details?id=com.example.spacegame");
                PlayerPrefs.SetInt("RateGameStore", 1);
                break;
            case 18: // Subcribe youtube
                DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 38);
                Application.OpenURL("https://www.youtube.com/channel/UC0000000000000000000000");
                PlayerPrefs.SetInt("SubcribeYoutube", 1);
                break;
            case 19:
                ABIPlugins.SingletonPopup<ABIPlugins.MoreAdsControllerPopup>.Instance.Show();
                DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 40);
                break;
        }
    }

    /// <summary>
    /// Uses the Android player's current activity to list installed packages, then scans them
    /// linearly. It returns true on the first package name that compares equal, and false after the
    /// full scan. It relies on the Android Java bridge, so it only works in an Android player.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = appList.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");

            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Step is the tier number 1, 3 or 5, not a list index. VIP levels above 9 get each grant
    /// applied twice, and the displayed totals reflect the sum. For example, step 3 gives 1500+1500
    /// gold and 1+1 crystal, shown as 3000 and 2. Other step values only refresh the notification.
    /// </summary>
    public void ClickClaimDailyQuest(int step)
    {
        switch (step)
        {
            case 1:
                Singleton<GoldInapp>.Instance.UpdateGold(500, CollectGold.DailyQuest);
                if (ItemManager.vip > 9)
                {
                    
                     Singleton<GoldInapp>.Instance.UpdateGold(500, CollectGold.DailyQuest); //nhan them bonus
                     UIRewardAll.instance.ShowGold(1000);
                }
                else
                {
                    UIRewardAll.instance.ShowGold(500);
                }

                // Marks the tier as claimed, which CheckComplete reads to keep the button in its
                // done state on later refreshes.
                PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString(), 1);
                btnClaimStep1.interactable = false;
                btnClaimStep1.GetComponent<Image>().sprite = sprBtnDone;
                txtClaimStep1.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
                break;
            case 3:
                Singleton<GoldInapp>.Instance.UpdateGold(1500, CollectGold.DailyQuest);
                Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.DailyQuest);
                if (ItemManager.vip > 9)
                {
                
                    Singleton<GoldInapp>.Instance.UpdateGold(1500, CollectGold.DailyQuest); //nhan them mo rong thuong
                    Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.DailyQuest);
                    int[] idVip = { (int)TypeGame.GOLD, (int)TypeGame.CRYSTAL };
                    int[] quantityVip = { 3000, 2 };
                    UIRewardAll.instance.ShowItem(idVip, quantityVip);
                }
                else
                {
                    int[] idItem = { (int)TypeGame.GOLD, (int)TypeGame.CRYSTAL };
                    int[] quantityItem = { 1500, 1 };
                    UIRewardAll.instance.ShowItem(idItem, quantityItem);
                }

                PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString(), 1);
                btnClaimStep3.interactable = false;
                btnClaimStep3.GetComponent<Image>().sprite = sprBtnDone;
                txtClaimStep3.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
                break;
            case 5:
                Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.DailyQuest);
                Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.DailyQuest);
                if (ItemManager.vip > 9)
                {
                
                    Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.DailyQuest); 
                    Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.DailyQuest);
                    int[] idVip = { (int)IdItemType.NORMAL_CHEST, (int)TypeGame.CRYSTAL };
                    int[] quantityVip = { 2, 2 };
                    UIRewardAll.instance.ShowItem(idVip, quantityVip);
                }
                else
                {
                    int[] idItem = { (int)IdItemType.NORMAL_CHEST, (int)TypeGame.CRYSTAL };
                    int[] quantityItem = { 1, 1 };
                    UIRewardAll.instance.ShowItem(idItem, quantityItem);
                }

                PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString(), 1);
                btnClaimStep5.interactable = false;
                btnClaimStep5.GetComponent<Image>().sprite = sprBtnDone;
                txtClaimStep5.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
                break;
        }

        UIQuest.instance.CheckNotiDailyQuest();
    }

    #endregion

    /// <summary>
    /// Counts rows whose state is above 1, meaning rewards already claimed. Quests that are
    /// finished but unclaimed (state 1) do not count.
    /// </summary>
    private int CountQuestDone()
    {
        int counter = 0;
        for(int i = 1; i <= 6; i++)
        {
            if(PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString()) > 1)
            {
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Marker layout depends on the done count. With 0 done, only the first marker animates. With 5
    /// or more, the first five are lit and still. Otherwise, markers before the count are lit and
    /// the one at the count animates as the next target.
    /// </summary>
    private void CheckComplete()
    {
        txtQuestComplete.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_quest_completed) + " " + CountQuestDone();

        if (CountQuestDone() == 0)
        {
            questCompleted[0].SetActive(true);
            questCompleted[0].GetComponent<Animator>().enabled = true;
        }
        else if (CountQuestDone() >= 5)
        {
            for(int i = 0; i < 5; i++)
            {
                questCompleted[i].SetActive(true);
                questCompleted[i].GetComponent<Animator>().enabled = false;
                questCompleted[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            // Each pass animates marker i, and the next pass turns it static. For example, with
            // count 2: pass 1 lights [0] and animates [1], then pass 2 lights [1] and animates
            // [2].
            for(int i = 1; i <= CountQuestDone(); i++)
            {
                questCompleted[i - 1].SetActive(true);
                questCompleted[i - 1].GetComponent<Animator>().enabled = false;
                questCompleted[i - 1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

                questCompleted[i].SetActive(true);
                questCompleted[i].GetComponent<Animator>().enabled = true;
            }
        }
       
        // Labels are reset to "claim" first. Tiers already claimed then switch back to "done"
        // below, while tiers not yet reached keep the label with their button untouched.
        txtClaimStep1.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
        txtClaimStep3.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
        txtClaimStep5.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
        
        // Tier thresholds are 1, 3 and 5 claimed quests. Each tier opens only while its own claim
        // flag is still 0.
        if (CountQuestDone() >= 1)
        {
            if(PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString(), 0) == 0)
            {
                btnClaimStep1.interactable = true;
                btnClaimStep1.GetComponent<Image>().sprite = sprBtnClaim;
                btnClaimStep1.GetComponent<Animator>().enabled = true;
            }
            else
            {
                btnClaimStep1.interactable = false;
                txtClaimStep1.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
            }
        }
        if (CountQuestDone() >= 3)
        {
            if(PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString(), 0) == 0)
            {
                btnClaimStep3.interactable = true;
                btnClaimStep3.GetComponent<Image>().sprite = sprBtnClaim;
                btnClaimStep3.GetComponent<Animator>().enabled = true;
            }
            else
            {
                btnClaimStep3.interactable = false;
                txtClaimStep3.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
            }
        }
        if(CountQuestDone() >= 5)
        {
            if(PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString(), 0) == 0)
            {
                btnClaimStep5.interactable = true;
                btnClaimStep5.GetComponent<Image>().sprite = sprBtnClaim;
                btnClaimStep5.GetComponent<Animator>().enabled = true;
            }
            else
            {
                btnClaimStep5.interactable = false;
                txtClaimStep5.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done);
            }
        }
    }
}
