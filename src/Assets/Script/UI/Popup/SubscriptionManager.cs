using System;
using UnityEngine;

// The subscriptions: which one the shop offers, the purchase that starts one, and its award once a day for 30 days.
// A subscription is on while PlayerPrefs "<pref>" is 1; "TotalDayIn<name>Subscription" counts the awards given and
// the timestamp under the state's name is the time of the next award.
public class SubscriptionManager : Singleton<SubscriptionManager>
{
    /// The first subscription the player does not have; None when all three are on.
    public static SubscriptionState showSubscription
    {
        get
        {
            if (PlayerPrefs.GetInt(Pref(SubscriptionState.GoldenSubscription), 0) == 0) return SubscriptionState.GoldenSubscription;
            if (PlayerPrefs.GetInt(Pref(SubscriptionState.CrystalSubcription), 0) == 0) return SubscriptionState.CrystalSubcription;
            if (PlayerPrefs.GetInt(Pref(SubscriptionState.LegendarySubscription), 0) == 0) return SubscriptionState.LegendarySubscription;
            return SubscriptionState.None;
        }
    }

    static string Pref(SubscriptionState state)
    {
        switch (state)
        {
            case SubscriptionState.GoldenSubscription: return "Golden_Subscription";
            case SubscriptionState.CrystalSubcription: return "Crystal_Subcription";
            default: return "Legendary_Subscription";
        }
    }

    static string DayCounter(SubscriptionState state)
    {
        switch (state)
        {
            case SubscriptionState.GoldenSubscription: return "TotalDayInGoldSubscription";
            case SubscriptionState.CrystalSubcription: return "TotalDayInCrystalSubscription";
            default: return "TotalDayInLegendarySubscription";
        }
    }

    /// A bought subscription: on from now, its first award due at once.
    public void GetSubscription(SubscriptionState state)
    {
        if (state == SubscriptionState.None) return;
        PlayerPrefs.SetInt(Pref(state), 1);
        PlayerPrefs.SetInt(DayCounter(state), 0);
        WriteTimestamp(state.ToString(), DateTime.Now);
    }

    /// Whether the subscription's award of the day is due.
    public bool CheckSubscription(SubscriptionState state)
    {
        return PlayerPrefs.GetInt(Pref(state), 0) == 1 && ReadTimestamp(state.ToString(), DateTime.Now) <= DateTime.Now;
    }

    public void GetDailyAwardByGoldenSubscription()
    {
        Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.IAP);
        ItemManager.numPower += 1;
        Singleton<ItemManager>.Instance.UpdateNumPower(false);
        ItemManager.numSuper += 1;
        Singleton<ItemManager>.Instance.UpdateNumSuper(false);
        Awarded(SubscriptionState.GoldenSubscription);
    }

    public void GetDailyAwardByCrystalSubscription()
    {
        Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.IAP);
        ItemManager.numBoom += 1;
        Singleton<ItemManager>.Instance.UpdateNumBoom(false);
        ItemManager.numShield += 1;
        Singleton<ItemManager>.Instance.UpdateNumShield(false);
        Awarded(SubscriptionState.CrystalSubcription);
    }

    public void GetDailyAwardLegendarySubscription()
    {
        Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.IAP);
        Singleton<ItemManager>.Instance.AddEpicChest(1, CollectChest.IAP);
        ItemManager.numLife += 1;
        Singleton<ItemManager>.Instance.UpdateNumLife(false);
        Awarded(SubscriptionState.LegendarySubscription);
    }

    void Awarded(SubscriptionState state)
    {
        PlayerPrefs.SetInt(DayCounter(state), PlayerPrefs.GetInt(DayCounter(state), 0) + 1);
        WriteTimestamp(state.ToString(), DateTime.Now.AddDays(1));
    }

    public DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        long time = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        return time == 0 ? defaultValue : DateTime.FromBinary(time);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
