/*
 * Loads the daily quest table from a JSON resource into listDailyQuest on Start and exposes it
 * through a static instance that survives scene loads. DailyQuestManager.UpdateData reads require
 * values from this list, so the list must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LoadDataJson : MonoBehaviour
{
    #region Instance
    public static LoadDataJson instance;
    #endregion
    #region Data
    public List<DailyQuest> listDailyQuest;
    #endregion

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start ()
    {
        LoadDataDailyQuest();
	}

    /// <summary>
    /// Loads a Resources TextAsset by its path without extension and parses it with LitJson;
    /// returns null when no TextAsset is found.
    /// </summary>
    public static JsonData loadData(string fileName)
    {
        TextAsset jsonFile = Resources.Load(fileName) as TextAsset; // open file
        if (jsonFile != null)
        {
            return JsonMapper.ToObject(jsonFile.text); // return loaded json data
        }
        return null; // not found
    }

    #region Load Data
    /// <summary>
    /// Each JSON entry must hold id, name, reward, require and go, and the numbers go through
    /// ToString and int.Parse. List order matters because callers index the list by quest ID minus
    /// 1. Any exception, including one from a missing resource, is logged and leaves the list with
    /// the entries parsed so far.
    /// </summary>
    void LoadDataDailyQuest()
    {
        listDailyQuest = new List<DailyQuest>();
        try
        {
            JsonData jsonListDailyQuest = loadData("01 QuarelixJson/DailyQuest");
            for (int i = 0; i < jsonListDailyQuest.Count; i++)
            {
                DailyQuest itemQuest = new DailyQuest();
                itemQuest.id = int.Parse(jsonListDailyQuest[i]["id"].ToString());
                itemQuest.name = jsonListDailyQuest[i]["name"].ToString();
                itemQuest.reward = int.Parse(jsonListDailyQuest[i]["reward"].ToString());
                itemQuest.require = int.Parse(jsonListDailyQuest[i]["require"].ToString());
                itemQuest.go = int.Parse(jsonListDailyQuest[i]["go"].ToString());
                listDailyQuest.Add(itemQuest);
            }
        }
        catch(System.Exception e)
        {
            Debug.Log((e).ToString());
        }
    }
    #endregion

}
