// Stand-in for the game's IronSource wrapper: the ad network is not here. An interstitial closes at once; a
// rewarded video completes at once, as a test ad does, and runs the reward actions queued with AddAction.
using System;
using System.Collections;
using System.Collections.Generic;

public class IronSourceManager : Singleton<IronSourceManager>
{
    readonly List<IEnumerator> rewards = new List<IEnumerator>();

    public void Init() { }

    public void LoadInterAd() { }

    public void LoadVideoAds() { }

    public void AddAction(IEnumerator reward) => rewards.Add(reward);

    public void ShowInterAd(Action closed = null) => closed?.Invoke();

    public void ShowVideoAds()
    {
        foreach (IEnumerator reward in rewards.ToArray()) StartCoroutine(reward);
        rewards.Clear();
    }
}
