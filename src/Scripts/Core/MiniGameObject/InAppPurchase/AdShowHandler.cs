/*
 * Decides what to show at each ad opportunity. While the first-open pref is 1, the first
 * maxDelayCountToEnableShowAd calls return Nothing, and the last of them clears the pref. After
 * that, each call takes the next entry of a pattern parsed from the config string and wraps back
 * to the start.
 */
using UnityEngine;

public class AdShowHandler
{
    private int delayShowCount;
    string config = "ianiannn";
    int maxDelayCountToEnableShowAd = 3;
    public AdShowHandler(string handler,int maxDelayCountToEnableShowAd = 3)
    {
        config = handler;
        this.maxDelayCountToEnableShowAd = maxDelayCountToEnableShowAd;
    }

    public AdShowAction GetNextAdShowAction()
    {
        // With the default of 3, calls 1 to 3 return Nothing and call 3 sets the pref to 0, so
        // call 4 reaches the pattern.
        if (PlayerPrefs.GetInt("checkAdShowFirstOpen", 1) == 1 && delayShowCount <= maxDelayCountToEnableShowAd)
        {
            delayShowCount ++;
            if (delayShowCount == maxDelayCountToEnableShowAd)
            {
                PlayerPrefs.SetInt("checkAdShowFirstOpen", 0);
            }
            return AdShowAction.Nothing;
        }
    
        if (_adShowAction == null)
        {
            _adShowAction = ParseAdShowActionConfig(config);
        }

        AdShowAction adShowAction = AdShowAction.AdmobShow;

        if(_adShowAction.Length > 0)
            adShowAction = _adShowAction[_adShowActionIndex];
            
        _adShowActionIndex ++;
        if (_adShowActionIndex >= _adShowAction.Length)
        {
            _adShowActionIndex = 0;
        }

       
        return adShowAction;
    }

    AdShowAction[] _adShowAction;
    int _adShowActionIndex;


    /// <summary>
    /// Maps each character: 'i' to InappPopup, 'a' to AdmobShow, and anything else to Nothing. For
    /// example, "ain" gives AdmobShow, InappPopup, Nothing; null or empty gives AdmobShow alone.
    /// </summary>
    AdShowAction[] ParseAdShowActionConfig(string config)
    {
        if (string.IsNullOrEmpty(config))
            return new AdShowAction[] { AdShowAction.AdmobShow };

        char[] chars = config.ToCharArray();

        AdShowAction[] result = new AdShowAction[chars.Length];

        for (int i = 0; i < chars.Length; i++)
        {
            char c = chars[i];
            if (c == 'i')
                result[i] = AdShowAction.InappPopup;
            else if (c == 'a')
                result[i] = AdShowAction.AdmobShow;
            else
                result[i] = AdShowAction.Nothing;
        }

        return result;
    }
}
