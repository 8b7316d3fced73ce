/*
 * Wraps Firebase Remote Config for the game. Init checks Firebase dependencies once and, if they
 * are available, sets the editor database URL and moves on to InitRemoteConfig. InitRemoteConfig
 * registers in-app defaults. It then either activates the last successful fetch, if it is younger
 * than reloadCycleInDay days, or starts a new fetch, and it runs the stored completion callback in
 * either case. Typed getters read values by the enum member's name; if the read throws, they log
 * an analytics event and fall back to empty, false or zero. IsSpendUserGroup compares one string
 * value against the default handler constant.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Firebase.Unity.Editor;
using UnityEngine;

public class FBRemoteConfigManager : TSingleton<FBRemoteConfigManager>
{
    /// <summary>
    /// Default for both ad-handler keys; IsSpendUserGroup treats any other value of the spend key
    /// as the spend group.
    /// </summary>
    public const string DEFAUT_SHOW_ADS_HANDLER = "nainan";

    /// <summary>
    /// Set before the dependency check starts, so a second Init call is ignored even if the first
    /// check ends without initializing.
    /// </summary>
    private bool isInited;
    /// <summary>
    /// Stored by InitRemoteConfig and invoked by FetchAsync's continuation, so a direct FetchAsync
    /// call uses whichever callback was stored last, possibly none.
    /// </summary>
    private Action OnFetchCompleted;
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    public void Init(string firebaseUrl, int reloadCycleInDay, Action OnFetchCompleted)
    {
        try
        {
            if (!isInited)
            {
                isInited = true;
                // The rest of initialization happens only inside this continuation, after the
                // asynchronous check completes; the status is read again through CheckDependencies
                // rather than from the task result.
                FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith((Task<DependencyStatus> task) =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == DependencyStatus.Available)
                    {
                        InitializeFirebase(firebaseUrl, reloadCycleInDay, OnFetchCompleted);
                    }
                    else
                    {
                        Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                        FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "DependencyStatus", dependencyStatus.ToString());
                    }
                });
            }
        }
        catch (Exception)
        {
            // Only exceptions thrown while starting the check reach this block; anything thrown
            // inside the continuation does not.
            FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "Exception", 1);
        }
    }

    public void InitDefault()
    {
        // Registered on every InitRemoteConfig call, so the getters return these values before any
        // fetch or when no fetched value exists for a key.
        Dictionary<string, object> defaults = new Dictionary<string, object>
        {
            { RemoteConfigKey.spend_users_show_ads_handler.ToString(), DEFAUT_SHOW_ADS_HANDLER },
            { RemoteConfigKey.not_spend_users_show_ads_handler.ToString(), DEFAUT_SHOW_ADS_HANDLER },
            { RemoteConfigKey.spend_users_get_crystal_percent.ToString(), 0.1f },
            { RemoteConfigKey.not_spend_users_get_crystal_percent.ToString(), 0.1f },
            { RemoteConfigKey.spend_users_get_crystal_downrate.ToString(), 2 },
            { RemoteConfigKey.not_spend_users_get_crystal_downrate.ToString(), 2 },
            { RemoteConfigKey.not_spend_users_gold_index.ToString(), 2 },
            { RemoteConfigKey.spend_users_gold_index.ToString(), 2 },
            { RemoteConfigKey.admob_mediation_show_percentage.ToString(), 50 }
        };
        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    private void InitializeFirebase(string firebaseUrl, int reloadCycleInDay, Action OnFetchCompleted)
    {
        FirebaseApp app = FirebaseApp.DefaultInstance;
        // The passed URL is set first and then replaced whenever the app options carry a URL, so
        // firebaseUrl only takes effect when the options have none.
        app.SetEditorDatabaseUrl(firebaseUrl);
        if (app.Options.DatabaseUrl != null)
        {
            app.SetEditorDatabaseUrl(app.Options.DatabaseUrl);
        }
        InitRemoteConfig(reloadCycleInDay, OnFetchCompleted);
    }

    public void InitRemoteConfig(int reloadCycleInDay, Action OnFetchCompleted)
    {
        this.OnFetchCompleted = OnFetchCompleted;
        InitDefault();

        bool needFetch = false;
        // Example: with reloadCycleInDay 1 and a successful fetch at 10:00 yesterday, a call at
        // 10:01 today is past FetchTime plus one day and starts a fetch, while a call at 09:59
        // activates the cached values instead.
        if (FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success)
        {
            if (DateTime.Compare(DateTime.Now, FirebaseRemoteConfig.Info.FetchTime + new TimeSpan(reloadCycleInDay, 0, 0, 0)) > 0)
            {
                needFetch = true;
            }
            else
            {
                FirebaseRemoteConfig.ActivateFetched();
            }
        }
        else
        {
            // Any status other than Success, such as no fetch yet or a failed fetch, forces a
            // fetch.
            needFetch = true;
        }

        if (needFetch)
        {
            FetchAsync();
        }
        else if (OnFetchCompleted != null)
        {
            // The callback fires here, synchronously, only when no fetch is needed; otherwise
            // FetchAsync's continuation calls it.
            OnFetchCompleted();
        }
    }

    public void FetchAsync()
    {
        try
        {
            // The continuation runs whether the fetch succeeded or failed and activates only on
            // success, so the callback still fires after a failure and callers then see defaults
            // or earlier values.
            FirebaseRemoteConfig.FetchAsync(FirebaseRemoteConfig.DefaultCacheExpiration).ContinueWith((Task task) =>
            {
                ConfigInfo info = FirebaseRemoteConfig.Info;
                if (info.LastFetchStatus == LastFetchStatus.Success)
                {
                    FirebaseRemoteConfig.ActivateFetched();
                }

                if (OnFetchCompleted != null)
                {
                    OnFetchCompleted();
                }
            });
        }
        catch (Exception)
        {
            FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "Exception", "FetchAsync");
        }
    }

    public string GetStringValue(RemoteConfigKey key)
    {
        try
        {
            // Lookup uses the enum member's name, so enum names must match both the remote keys
            // and the keys in InitDefault.
            ConfigValue value = FirebaseRemoteConfig.GetValue(key.ToString(), null);
            return value.StringValue;
        }
        catch (Exception)
        {
            FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "Exception", "GetStringValue");
            return string.Empty;
        }
    }

    public bool GetBoolValue(RemoteConfigKey key)
    {
        try
        {
            ConfigValue value = FirebaseRemoteConfig.GetValue(key.ToString(), null);
            return value.BooleanValue;
        }
        catch (Exception)
        {
            FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "Exception", "GetBoolValue");
            return false;
        }
    }

    public int GetIntValue(RemoteConfigKey key)
    {
        try
        {
            ConfigValue value = FirebaseRemoteConfig.GetValue(key.ToString(), null);
            // LongValue is narrowed to int by an unchecked cast, so values outside the int range
            // lose their high bits.
            return (int)value.LongValue;
        }
        catch (Exception)
        {
            FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "Exception", "GetIntValue");
            return 0;
        }
    }

    public float GetFloatValue(RemoteConfigKey key)
    {
        try
        {
            ConfigValue value = FirebaseRemoteConfig.GetValue(key.ToString(), null);
            return (float)value.DoubleValue;
        }
        catch (Exception)
        {
            FirebaseAnalytics.LogEvent("FBRemoteConfigManager", "Exception", "GetFloatValue");
            return 0f;
        }
    }

    public bool IsSpendUserGroup()
    {
        // Any value other than the default constant counts as the spend group, including the empty
        // string that GetStringValue returns when a read throws.
        return !GetStringValue(RemoteConfigKey.spend_users_show_ads_handler).Equals(DEFAUT_SHOW_ADS_HANDLER);
    }
}
