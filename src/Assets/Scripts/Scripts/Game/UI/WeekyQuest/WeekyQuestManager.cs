/*
 * Loads the weekly quest table from a Resources JSON file into listWeekyQuest when Start runs.
 * Other scripts, such as UIQuestProgress, read the list through the static instance.
 */
using System.Collections.Generic;
using ABIPlugins;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class WeekyQuestManager : MonoBehaviour
{
    public static WeekyQuestManager instance;

    public List<WeekyQuest> listWeekyQuest;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        LoadDataWeekyQuest();
    }

    /// <summary>
    /// Returns null when no TextAsset exists at the path, and otherwise returns the parsed LitJson
    /// tree.
    /// </summary>
    public static JsonData loadData(string fileName)
    {
        TextAsset asset = (TextAsset)Resources.Load(fileName);
        if (asset != null)
        {
            return JsonMapper.ToObject(asset.text);
        }
        return null;
    }

    private void LoadDataWeekyQuest()
    {
        // The list is replaced before parsing, so a failure leaves it holding only the rows read
        // so far.
        listWeekyQuest = new List<WeekyQuest>();
        try
        {
            JsonData dataJson = loadData("01 QuarelixJson/WeekyQuest");
            // A null result from loadData throws here. The exception is caught and logged, and the
            // list stays empty.
            for (int i = 0; i < dataJson.Count; i++)
            {
                WeekyQuest neww = new WeekyQuest();
                // Each field is read as text and parsed, so a missing key or non-numeric value
                // throws and stops loading at that row.
                neww.questID = int.Parse(dataJson[i]["questID"].ToString());
                neww.questName = dataJson[i]["questName"].ToString();
                neww.target = int.Parse(dataJson[i]["target"].ToString());
                neww.reward1 = int.Parse(dataJson[i]["reward1"].ToString());
                neww.reward2 = int.Parse(dataJson[i]["reward2"].ToString());
                listWeekyQuest.Add(neww);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

}
