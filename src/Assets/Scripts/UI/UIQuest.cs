/*
 * Drives a quest screen with two tabs, daily tasks and achievements, and a notification badge for
 * each. Start wires the tab buttons and refreshes both badges. Each tab click shows one panel,
 * hides the other and swaps the button sprites. The badge checks are public, so other code can
 * call them again through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using JsonFx.Json;
using System.Linq;
using Firebase.Analytics;

public class UIQuest : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it points to the most recently awakened UIQuest.
    /// </summary>
    public static UIQuest instance;
    public Button btnDailyTask;
    public Button btnAchievement;
    public Sprite sprEnable;
    public Sprite sprDisable;
    public GameObject panelDailyTask;
    public GameObject panelAchievement;
    public GameObject notiDailyQuest;
    public GameObject notiAchievement;

    public void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
        btnDailyTask.onClick.AddListener(ClickDailyTask);
        btnAchievement.onClick.AddListener(ClickAchievement);
        CheckNotiAchievement();
        CheckNotiDailyQuest();
    }

    private void ClickDailyTask()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        panelDailyTask.SetActive(true);
        panelAchievement.SetActive(false);
        btnDailyTask.GetComponent<Image>().sprite = sprEnable;
        btnAchievement.GetComponent<Image>().sprite = sprDisable;
    }

    private void ClickAchievement()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        panelDailyTask.SetActive(false);
        panelAchievement.SetActive(true);
        btnAchievement.GetComponent<Image>().sprite = sprEnable;
        btnDailyTask.GetComponent<Image>().sprite = sprDisable;
    }

    /*--------------------------------------------*/

    public void CheckNotiDailyQuest()
    {
        if (DailyQuestManager.GetNotifiCation())
        {
            notiDailyQuest.SetActive(true);
        }
        else
        {
            notiDailyQuest.SetActive(false);
        }
    }

    public void CheckNotiAchievement()
    {
        object[] nummax = Singleton<AchivermentManager>.Instance.GetNumMax().ToArray();
        int[] numperform = Singleton<AchivermentManager>.Instance.DataPerform();
        object[] keyToId = Singleton<AchivermentManager>.Instance.GetIds().ToArray();

        for (int i = 0; i < SyncDataUtil.MAX_ACHIVEMENT; i++)
        {
            // Ids and thresholds are stored six entries per achievement, and the first id's
            // PlayerPrefs value is how many tiers have been claimed. A value of 6 means every tier
            // is finished, so that achievement is skipped.
            int cur = PlayerPrefs.GetInt(keyToId[i * 6].ToString(), 0);
            if (cur < 6)
            {
                int nextNummax = System.Convert.ToInt32(nummax[i * 6 + cur]);
                bool isDone = false;
                if (numperform[i] >= nextNummax)
                    isDone = true;
                else if (numperform[i] <= -1)
                {
                    // Multiplication binds before string concatenation, so a threshold of 5 reads
                    // "StarBoss20" and 18 reads "StarBoss76". A negative perform value is the
                    // required star count, negated.
                    int star = PlayerPrefs.GetInt("StarBoss" + (nextNummax >= 18 ? nextNummax + 1 : nextNummax) * 4, 0);
                    if (star >= numperform[i] * -1)
                        isDone = true;
                }

                if (isDone == true)
                {
                    // Returns at the first claimable tier, so that tier alone sets the badge.
                    notiAchievement.SetActive(true);
                    return;
                }
                else
                {
                    // If every achievement is fully claimed, no branch runs and the badge keeps
                    // its previous state.
                    notiAchievement.SetActive(false);
                }
            }
        }
    }
}
