/*
 * Ends a boss-world attempt on the win screen. Start shows the turn's damage and time, clears the
 * boss-world flag and adds the turn to the running total. If the turn reached 150000 it resets
 * that total; otherwise it sends the score to the server. It then saves the total, sets a cooldown
 * while fewer than three turns are stored, and zeroes the turn damage. The Home button asks the
 * server for boss data and opens the boss-world lobby whatever the answer.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiWinBossWorld : MonoBehaviour
{
    public Text txtTime;
    public Text txtTotalDame;
  
    public GameObject Ui;
    public Button Home;
    public TimeController time;
    private void Awake()
    {
        Home.onClick.AddListener(() => HomeBossWorld());
    }
    private void Start()
    {
        ShowTotalDame();
        ShowTotalTime();
        GAMESTATE.isBossWorld = false;
        ItemManager.totalDameBossWorld += ItemManager.totalDameInTurn;
        int time = PlayerPrefs.GetInt("TimePlayBossWorld", 0);
        string timeString = GAMESTATE.user_id + time;
        // A turn of 150000 or more resets the running total to 0 instead of sending it, so the
        // value saved below becomes 0.
        if (ItemManager.totalDameInTurn >= 150000f)
        {
            ItemManager.totalDameBossWorld = 0;
        }
        else
        {
            // Without a user id nothing is sent to the server.
            if (!string.IsNullOrEmpty(GAMESTATE.user_id))
            {
                WorldBossUser worldBoss = new WorldBossUser(GAMESTATE.user_id,GAMESTATE.name,GAMESTATE.bossWorld.id, (long)ItemManager.totalDameInTurn, (long)ItemManager.totalDameBossWorld);
                DungRequestBehaviour.mPushDameUser.RequestDataBoss(worldBoss, (bool callback) =>
                {

                });
            }
            PlayerPrefs.SetFloat("DamgeInBosWolrd", ItemManager.totalDameBossWorld);

        }
        // This runs after both branches, so a reset is stored as 0.
        PlayerPrefs.SetFloat("DamgeInBosWolrd", ItemManager.totalDameBossWorld);
        
        int totalTurn = PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0);
        // The cooldown lasts GAMESTATE.timeWaitForOneTurn minutes and is written only while the
        // stored turn count is below 3.
        if (totalTurn < 3)
        {
            DateTime nextTime = Singleton<TimeFromToGoogle>.Instance.Now().AddMinutes(GAMESTATE.timeWaitForOneTurn);
            WriteTimestamp("IntervalTime", nextTime);
            Debug.Log("time" + nextTime);
        }
        ItemManager.totalDameInTurn = 0;
    }
    public void HomeBossWorld()
    {
        // Success, failure and the Error callback all load BossWorldLoopy. They differ only in
        // whether isBossWorld is cleared first, and Start has already cleared it.
        DungRequestBehaviour.mReadDataBossWorld.RequestDataBoss((bool callback) =>
        {
            if (callback)
            {
                Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
            }
            else
            {

                GAMESTATE.isBossWorld = false;
                Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");

            }
        }, Error);
    }
    void Error(string x)
    {
        GAMESTATE.isBossWorld = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
    }
    void ShowTotalDame()
    {
        txtTotalDame.text = ((int)ItemManager.totalDameInTurn).ToString("n0");
    }
    void ShowTotalTime()
    {
        txtTime.text = time.timebonus.ToString();
    }

    IEnumerator WaitShowUi()
    {
        yield return new WaitForSeconds(0.4f);
        Ui.SetActive(true);
    }

  
    /// <summary>
    /// This is the inverse of WriteTimestamp: a missing key reads as "0" and returns defaultValue;
    /// any other value is turned back into a DateTime by DateTime.FromBinary.
    /// </summary>
    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
            return defaultValue;
        else
            return DateTime.FromBinary(temp);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
