/*
 * Reward display that plays a short item animation (uiReward) for 1.2 seconds and then, unless
 * only the animation was asked for, opens a result panel (uiRewardResult) listing each reward with
 * its amount. ShowGold, ShowCrystal and ShowItem fill the slots; ShowOnlyAnim plays the animation
 * without a result. Claiming closes the result and may chain into a daily subscription reward.
 * ShowRewardSubscription checks PlayerPrefs flags for three tiers in order and shows at most one
 * tier per call, each tier at most once per instance, so repeated claims step through the active
 * tiers one by one. Awake stores the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardAll : MonoBehaviour
{
    public static UIRewardAll instance;
    [Header("Reward")]
    public GameObject uiReward;
    public List<Image> imgItem;
    /// <summary>
    /// sprItem is indexed by item type minus 1. Type 1 uses sprItem[0], the sprite ShowGold uses,
    /// and type 2 uses sprItem[1], as in ShowCrystal.
    /// </summary>
    public List<Sprite> sprItem;

    [Header("Subscription")]
    public GameObject topSub;
    public Text txtTitleSub, txtTimeSub;

    [Header("Result")]
    public GameObject uiRewardResult;
    public List<ItemRewardAll> itemReward;

    Vector3 endPos = Vector3.zero;
    /// <summary>
    /// One WaitForSeconds object, built in Awake, is reused by both coroutines.
    /// </summary>
    WaitForSeconds timeWait;

    int numberSubActive;
    /// <summary>
    /// Nothing in this class sets this flag; ShowRewardSubscription does nothing while it is false.
    /// </summary>
    public bool isAllowShowSub;
    /// <summary>
    /// Each flag records that its tier's daily reward was already shown by this instance; nothing
    /// here resets them.
    /// </summary>
    bool isShowSub1;
    bool isShowSub2;
    bool isShowSub3;

    /// <summary>
    /// Blocks ClickSkipAnim during ShowOnlyAnim, where there is no result panel to jump to.
    /// </summary>
    bool isAllowSkip;

    void Awake()
    {
        instance = this;
        timeWait = new WaitForSeconds(1.2f);
    }

    public void ShowOnlyAnim(TypeRewardAll typeReward)
    {
        isAllowSkip = false;
        DisableAll();
        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            // The TypeRewardAll value is cast to int and shifted to 0-based, so enum value 1 picks
            // sprItem[0]. Every imgItem slot gets the same sprite.
            imgItem[i].sprite = sprItem[(int)typeReward - 1];
        }
        StartCoroutine(WaitHideAnim());
    }

    public void ShowGold(int value, bool isOnlyAnim = false)
    {
        isAllowSkip = true;
        DisableAll();
        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[0];
        }
        itemReward[0].gameObject.SetActive(true);
        itemReward[0].imgItem.sprite = sprItem[0];
        itemReward[0].imgItem.SetNativeSize();
        // "n0" formats with group separators and no decimals, so 1000 shows as 1,000 in an English
        // culture.
        itemReward[0].txtValue.text = value.ToString("n0");
        StartCoroutine(WaitShowReward(isOnlyAnim));
    }

    public void ShowCrystal(int value, bool isOnlyAnim = false)
    {
        isAllowSkip = true;
        DisableAll();
        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[1];
        }
        itemReward[0].gameObject.SetActive(true);
        itemReward[0].imgItem.sprite = sprItem[1];
        itemReward[0].imgItem.SetNativeSize();
        itemReward[0].txtValue.text = "x" + value.ToString();
        StartCoroutine(WaitShowReward(isOnlyAnim));
    }

    /// <summary>
    /// Fills one slot for each entry of itemType. valueItem must be at least as long, and neither
    /// may exceed the imgItem or itemReward counts. With isRewardSub set, the header shows the tier
    /// title for typeSub 1 to 3 and the days left joined with timeSub.
    /// </summary>
    public void ShowItem(int[] itemType, int[] valueItem, bool isRewardSub = false, bool isOnlyAnim = false, int typeSub = 0, string timeSub = null, int dayLeft = 0)
    {
        isAllowSkip = true;
        DisableAll();
        if (isRewardSub)
        {
            topSub.SetActive(true);
            switch (typeSub)
            {
                case 1:
                    txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_goldsub);
                    break;
                case 2:
                    txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_crystalsub);
                    break;
                case 3:
                    txtTitleSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_legendarysub);
                    break;
            }
            txtTimeSub.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_day, dayLeft) + " - " + timeSub;
        }
        for (int i = 0; i < itemType.Length; i++)
        {
            imgItem[i].gameObject.SetActive(true);
            imgItem[i].sprite = sprItem[itemType[i] - 1];
            imgItem[i].SetNativeSize();

            itemReward[i].gameObject.SetActive(true);
            itemReward[i].imgItem.sprite = sprItem[itemType[i] - 1];
            itemReward[i].imgItem.SetNativeSize();
            // A value of 0 shows the unlock label instead of a number. Type 1 uses grouped digits,
            // and any other type shows "x" and the count, so type 3 with value 1 shows x1.
            if (valueItem[i] == 0)
            {
                itemReward[i].txtValue.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_unlock);
            }
            else if (itemType[i] == 1)
            {
                itemReward[i].txtValue.text = valueItem[i].ToString("n0");
            }
            else
            {
                itemReward[i].txtValue.text = "x" + valueItem[i].ToString();
            }
        }
        StartCoroutine(WaitShowReward(isOnlyAnim));
    }

    void DisableAll()
    {
        // The loop runs over imgItem.Count and indexes itemReward with the same i, so itemReward
        // needs at least as many entries as imgItem.
        for (int i = 0; i < imgItem.Count; i++)
        {
            imgItem[i].gameObject.SetActive(false);
            itemReward[i].gameObject.SetActive(false);
        }
        topSub.SetActive(false);
    }

    public void ClickClaim()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // ShowRewardSubscription may start a new ShowItem, whose coroutine turns the result panel
        // back on after the wait. Hiding the panel right afterwards therefore does not cancel the
        // next reward.
        ShowRewardSubscription();
        uiRewardResult.SetActive(false);
    }

    public void ShowRewardSubscription()
    {
        if (isAllowShowSub)
        {
            Debug.Log(PlayerPrefs.GetInt("Golden_Subscription")   +": Gold"   + PlayerPrefs.GetInt("Crystal_Subcription") + ":Crystal"+ PlayerPrefs.GetInt("Legendary_Subscription") + ":Legendary");
            // Tiers are checked in the order Golden, Crystal, Legendary. The else-if chain acts
            // only on the first active tier not yet shown.
            if (!isShowSub1 && 
                PlayerPrefs.GetInt("Golden_Subscription") == 1)
            {
                ShowSubscription(1);
                uiRewardResult.SetActive(false);
                isShowSub1 = true;
            }
            else if (!isShowSub2 &&
                     PlayerPrefs.GetInt("Crystal_Subcription") == 1)
            {
                ShowSubscription(2);
                uiRewardResult.SetActive(false);
                isShowSub2 = true;
            }
            else if (!isShowSub3 &&
                     PlayerPrefs.GetInt("Legendary_Subscription") == 1)
            {
                ShowSubscription(3);
                uiRewardResult.SetActive(false);
                isShowSub3 = true;
            }
        }
    }

    void ShowSubscription(int typeSub)
    {
        switch (typeSub)
        {
            case 1:
                // The reward needs 30 or fewer recorded days and a passing CheckSubscription. Days
                // left are shown as 30 minus the recorded days, so 12 days gives 18. Above 30 the
                // Golden flag is cleared instead, which ends this tier's rewards.
                if (PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0) <= 30)
                {
                    if (PlayerPrefs.GetInt("Golden_Subscription") == 1
                        && Singleton<SubscriptionManager>.Instance.CheckSubscription(SubscriptionState.GoldenSubscription)
                    )
                    {
                        // The award is granted through SubscriptionManager before anything is
                        // shown. ShowItem only displays the amounts: 1000 of type 1 and one each
                        // of types 3 and 4.
                        Singleton<SubscriptionManager>.Instance.GetDailyAwardByGoldenSubscription();
                        var itemType = new int[] {1, 3, 4};
                        var valueItem = new int[] {1000, 1, 1};
                        // Remaining time is the stored timestamp minus now. Hours, Minutes and
                        // Seconds are joined without padding, so 1 h 5 min 3 s reads 1:5:3, and
                        // whole days are dropped.
                        var timeLeft = Singleton<SubscriptionManager>.Instance.ReadTimestamp(SubscriptionState.GoldenSubscription.ToString(), DateTime.Now) - DateTime.Now;
                        string time = timeLeft.Hours + ":" + timeLeft.Minutes + ":" + timeLeft.Seconds;
                        ShowItem(itemType, valueItem, true, false, 1, time, 30 - PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0));
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("Golden_Subscription", 0);
                }

                break;
            case 2:
                // Same 30-day rule and flag clearing as the golden tier, using the crystal keys
                // and rewards.
                if (PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0) <= 30)
                {
                    if (PlayerPrefs.GetInt("Crystal_Subcription") == 1
                        && Singleton<SubscriptionManager>.Instance.CheckSubscription(SubscriptionState.CrystalSubcription)
                    )
                    {
                        Singleton<SubscriptionManager>.Instance.GetDailyAwardByCrystalSubscription();
                        var itemType = new int[] {2, 7, 5};
                        var valueItem = new int[] {5, 1, 1};
                        var timeLeft = Singleton<SubscriptionManager>.Instance.ReadTimestamp(SubscriptionState.CrystalSubcription.ToString(), DateTime.Now) - DateTime.Now;
                        string time = timeLeft.Hours + ":" + timeLeft.Minutes + ":" + timeLeft.Seconds;
                        ShowItem(itemType, valueItem, true, false, 2, time, 30 - PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0));
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("Crystal_Subcription", 0);
                }

                break;
            case 3:
                // Same 30-day rule as the other tiers, using the legendary keys and rewards.
                if (PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0) <= 30)
                {
                    if (PlayerPrefs.GetInt("Legendary_Subscription") == 1
                        && Singleton<SubscriptionManager>.Instance.CheckSubscription(SubscriptionState.LegendarySubscription)
                    )
                    {
                        Singleton<SubscriptionManager>.Instance.GetDailyAwardLegendarySubscription();
                        var itemType = new int[] {24, 25, 6};
                        var valueItem = new int[] {1, 1, 1};
                        var timeLeft = Singleton<SubscriptionManager>.Instance.ReadTimestamp(SubscriptionState.LegendarySubscription.ToString(), DateTime.Now) - DateTime.Now;
                        string time = timeLeft.Hours + ":" + timeLeft.Minutes + ":" + timeLeft.Seconds;
                        ShowItem(itemType, valueItem, true, false, 3, time, 30 - PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0));
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("Legendary_Subscription", 0);
                }

                break;
        }
    }

    /// <summary>
    /// Plays the start sound and shows the animation for the shared 1.2-second wait. It then
    /// reveals the result panel unless onlyAnim is set, and hides the animation.
    /// </summary>
    IEnumerator WaitShowReward(bool onlyAnim = false)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_START);
        uiReward.SetActive(true);
        yield return timeWait;
        if (!onlyAnim)
        {
            uiRewardResult.SetActive(true);
        }
        uiReward.SetActive(false);
    }

    IEnumerator WaitHideAnim()
    {
        uiReward.SetActive(true);
        yield return timeWait;
        uiReward.SetActive(false);
    }

    public void ClickSkipAnim()
    {
        if (!isAllowSkip)
        {
            return;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Stopping all coroutines cuts the pending wait so the result shows at once. It also stops
        // any other coroutine running on this component.
        StopAllCoroutines();
        uiReward.SetActive(false);
        uiRewardResult.SetActive(true);
    }

}
