/*
 * Turns on the achievement notification when an achievement has an unclaimed tier whose goal is
 * met. Start refreshes the star totals, then walks SyncDataUtil.MAX_ACHIVEMENT achievements with
 * the same six-rows-per-achievement indexing as AchivementController, and stops at the first
 * success.
 */
using System;
using UnityEngine;

public class AchivementNotiController : Singleton<AchivementNotiController>
{

    public GameObject noti;
    public bool isActiveNoti;
    // Use this for initialization
    void Start()
    {
        Singleton<AchivermentManager>.Instance.UpdateCampaignStar();
        object[] maxNum = Singleton<AchivermentManager>.Instance.GetNumMax().ToArray(); 
        int[] perform = Singleton<AchivermentManager>.Instance.DataPerform();
        object[] ids = Singleton<AchivermentManager>.Instance.GetIds().ToArray();

        for (int i = 0; i < SyncDataUtil.MAX_ACHIVEMENT; i++)
        {
            int indexComplete = PlayerPrefs.GetInt(ids[i * 6].ToString(), 0);
            if (indexComplete < 6)
            {
                int tmpNum = Convert.ToInt32(maxNum[6 * i + indexComplete]);
                bool success = false;

                if (perform[i] >= tmpNum)
                {
                    success = true;
                }
                else if (perform[i] <= -1)
                {
                    int starCampain = 0;
                    // For star goals the StarBoss key uses tmpNum*4, or (tmpNum+1)*4 once tmpNum
                    // is 18 or more; for example, 18 reads "StarBoss76".
                    if (tmpNum >= 18)
                    {
                        starCampain = PlayerPrefs.GetInt("StarBoss" + (tmpNum + 1) * 4, 0);
                    }
                    else
                    {
                        starCampain = PlayerPrefs.GetInt("StarBoss" + tmpNum * 4, 0);
                    }
                    if (starCampain >= perform[i] * -1)
                    {
                        success = true;
                    }
                }
                if (success)
                {
                    // When no achievement qualifies, isActiveNoti stays false and the noti object
                    // is left as it was.
                    noti.SetActive(true);
                    isActiveNoti = true;
                    return;
                }
            }
        }
    }
}
