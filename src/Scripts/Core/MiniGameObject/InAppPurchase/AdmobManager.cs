// Stand-in for the game's AdMob wrapper: the ad network is not here. An interstitial closes at once; a rewarded
// video completes at once, as a test ad does, and runs the reward actions queued with AddAction.
using System;
using System.Collections;
using System.Collections.Generic;

public class AdmobManager : Singleton<AdmobManager>
{
    // Which ad the game shows at each chance, from the remote config's default.
    public AdShowHandler handler = new AdShowHandler(FBRemoteConfigManager.DEFAUT_SHOW_ADS_HANDLER);
    // The CP ranges open to 1vs3 quick play, one digit each (0 = closed).
    public int pvp4 = 1111;
    readonly List<IEnumerator> rewards = new List<IEnumerator>();

    // Kept across scenes, as the ad wrapper is: the ad chances run on from one level's end to the next.
    void Awake() => DontDestroyOnLoad(gameObject);

    public void Init() { }

    public void RequestInterstitial() { }

    public void RequestRewardBasedVideo() { }

    public void AddAction(IEnumerator reward) => rewards.Add(reward);

    public void ShowInterstitial(Action closed = null) => closed?.Invoke();

    public void ShowVideo()
    {
        foreach (IEnumerator reward in rewards.ToArray()) StartCoroutine(reward);
        rewards.Clear();
    }
}
