/*
 * Fetches a JSON lookup and stores its "countryCode" field in PlayerPrefs. It also maps codes to
 * flag sprites under Resources "Flags/", where "unknown" stands in for a missing code or flag.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

// The player's country, found from a lookup address and kept in PlayerPrefs "countryCode", and the countries' flags.
public class FlagManager : TSingleton<FlagManager>
{
    public void LoadData(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            StartCoroutine(ILoadData(url));
        }
    }

    IEnumerator ILoadData(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        // On a network or HTTP error the stored code stays as it was.
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            yield break;
        }
        string code = JSON.Parse(www.downloadHandler.text)["countryCode"];
        // An empty or absent field leaves the earlier code in place.
        if (!string.IsNullOrEmpty(code))
        {
            PlayerPrefs.SetString("countryCode", code);
        }
    }

    public string GetMyContryCode()
    {
        return PlayerPrefs.GetString("countryCode", "unknown");
    }

    public Sprite GetCountryFlag(string countryCode)
    {
        // Lower-cased, so "US" loads "Flags/us".
        string code = string.IsNullOrEmpty(countryCode) ? "unknown" : countryCode.ToLower();
        return Resources.Load<Sprite>("Flags/" + code) ?? Resources.Load<Sprite>("Flags/unknown");
    }
}
