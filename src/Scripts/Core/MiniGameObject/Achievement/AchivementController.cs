/*
 * Fills the achievement list UI from flat arrays cached from the AchivermentManager singleton.
 * Each achievement takes six consecutive tier entries in the id, reward, title and threshold
 * arrays, but only one progress value in perform. Awake caches the arrays and refreshes owned
 * drones and skins before calling UpdateData.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AchivementController : Singleton<AchivementController>
{
    public RectTransform rectContent;
    public AchivementModel[] listAchivement;

    public Sprite[] sprBgDialog;

    object[] ids;
    object[] crystal;
    object[] titles;
    object[] maxNum;
    int[] perform;

    void Awake()
    {
        crystal = Singleton<AchivermentManager>.Instance.GetGoldSuccess().ToArray();
        titles = Singleton<AchivermentManager>.Instance.GetContent().ToArray();
        ids = Singleton<AchivermentManager>.Instance.GetIds().ToArray();
        maxNum = Singleton<AchivermentManager>.Instance.GetNumMax().ToArray();
        perform = Singleton<AchivermentManager>.Instance.DataPerform();


        Singleton<AchivermentManager>.Instance.UpdateOwnDrone();
        Singleton<AchivermentManager>.Instance.UpdateOwnSkin();

        UpdateData(); 


        var ratio = (float)Screen.height / Screen.width;
        // A 2160x1080 screen gives a ratio of 2.0, so the content's bottom edge moves down 140
        // units.
        if (ratio > 1.8f && ratio < 2.16f)
        {
            rectContent.SetBottom(rectContent.GetBottom() - 140);
        }
    }

    void OnEnable()
    {        
        Singleton<AchivermentManager>.Instance.UpdateData();
    }

    public void UpdateData()
    {
        int length = ids.Length / 6;
        Debug.Log(length);
        for (int i = 0; i < length; i++)
        {
            // Tier index saved under the achievement's first id: 0 when unsaved, 6 once all tiers
            // are done.
            int indexComplete = PlayerPrefs.GetInt(ids[i * 6].ToString(), 0);
            if (indexComplete==6)
            {
                // With all six tiers done, the last tier (offset 5) is shown as full.
                listAchivement[i].SetUpFull(titles[i * 6 + indexComplete - 1].ToString(), Convert.ToInt32(maxNum[i * 6 + indexComplete - 1]));
            }
            else {
                int tmpNum = Convert.ToInt32(maxNum[6 * i + indexComplete]);
                bool success = false;
                Debug.Log("perform[i]:" + perform[i]);
                Debug.Log("tmpNum" + tmpNum);

                if (perform[i] >= tmpNum)
                {
                    success = true;
                }
                else if (perform[i] <= -1)
                {
                    int starCampain = 0;
                    starCampain = PlayerPrefs.GetInt("StarBoss" + (tmpNum >= 18 ? tmpNum + 1 : tmpNum) * 4, 0);
                    if (starCampain >= perform[i] * -1)
                    {
                        success = true;
                    }
                }
                listAchivement[i].SetUpData(i, ids[i * 6].ToString(),
                    int.Parse(crystal[i * 6 + indexComplete].ToString()), titles[i * 6 + indexComplete].ToString(),
                    perform[i], tmpNum, indexComplete, success);
            }            
        }
    }
}
