/*
 * Ends a boss-world attempt on the lose screen. Start records the attempt, shows the turn's damage
 * and time, and reveals the panel after a short delay. It adds the turn's damage to the running
 * boss-world total. For turns of at most 150000 damage it also awards clan points, sends the score
 * to the server and saves the total. It then writes a cooldown timestamp when the stored turn
 * count reaches the cap, and zeroes the turn damage only after every read of it. The Home button
 * runs the ad check first, then picks between the boss-world lobby and the home scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiLoseBossWorld : MonoBehaviour
{   
    public Text txtTime;
    public Text txtTotalDame;
    public GameObject Ui;
    public Button Home;
    /// <summary>
    /// Supplies the bonus time that ShowTotalTime writes into txtTime.
    /// </summary>
    public TimeController time;
    private void Awake()
    {
        Home.onClick.AddListener(()=>HomeBossWorld());
    }
    private void Start()
    {
        AchivermentManager.playWorldBoss++;
        Singleton<AchivermentManager>.Instance.UpdateData();
        // Both displays read totalDameInTurn, so they must run before Start zeroes it at the end.
        ShowTotalDame();
        ShowTotalTime();
        // The panel appears 0.4 s later; WaitForSeconds counts scaled time, so a time scale of
        // zero would hold it back.
        StartCoroutine(WaitShowUi());
        // This is added before the server push, so the total that is pushed and saved already
        // includes this turn.
        ItemManager.totalDameBossWorld += ItemManager.totalDameInTurn;
        GAMESTATE.isMaxTurnInBossWorld = false;
        Debug.Log("====="+(long)ItemManager.totalDameInTurn);        
        // A turn of exactly 150000 still enters this branch, while the win screen treats 150000 as
        // its reset case.
        if (ItemManager.totalDameInTurn <= 150000f)
        {
            // The cast happens before the division: 12345.6 damage becomes 12345, which gives 123
            // clan points.
            var pointClan = (int)ItemManager.totalDameInTurn / 100;
            Singleton<DungRequestBehaviour>.Instance.ContributeClanPoint(ClanPointSupply.BossWorld, pointClan);
            int time = PlayerPrefs.GetInt("TimePlayBossWorld", 0);
            
            // Without a user id nothing is sent, but the running total is still saved below.
            if (!string.IsNullOrEmpty(GAMESTATE.user_id))
            {
                Debug.Log($"====={(long)ItemManager.totalDameInTurn}==={GAMESTATE.bossWorld.id}==={GAMESTATE.bossWorld.id}");
                WorldBossUser worldBoss = new WorldBossUser(GAMESTATE.user_id,GAMESTATE.name,GAMESTATE.bossWorld.id, (long)ItemManager.totalDameInTurn, (long)ItemManager.totalDameBossWorld);
                DungRequestBehaviour.mPushDameUser.RequestDataBoss(worldBoss, (bool callback) =>
                {
                    
                });
            }
            PlayerPrefs.SetFloat("DamgeInBosWolrd", ItemManager.totalDameBossWorld);
        }
        
        // A cooldown is written only when the stored count equals the cap exactly: 4 for vip 11 or
        // above, 2 otherwise. A count above the cap writes nothing.
        int totalTurn = PlayerPrefs.GetInt("TotalTurnPlayBossMode", 0);
        int maxTurn = 0;
        if (ItemManager.vip >= 11)
        {
            maxTurn = 4;
            if (totalTurn == maxTurn)
            {
                // The cooldown ends 15 minutes after the time reported by TimeFromToGoogle and is
                // stored through WriteTimestamp.
                DateTime time = Singleton<TimeFromToGoogle>.Instance.Now().AddMinutes(15d);
                WriteTimestamp("IntervalTime", time);
                Debug.Log("time" + time);

            }
        }
        else
        {
            maxTurn = 2;
            if (totalTurn == maxTurn)
            {
                // Players below vip 11 wait 30 minutes instead of 15.
                DateTime time = Singleton<TimeFromToGoogle>.Instance.Now().AddMinutes(30d);
                WriteTimestamp("IntervalTime", time);
                Debug.Log("time" + time);
            }
        }
        
        // Cleared last so that the next turn starts counting from zero.
        ItemManager.totalDameInTurn = 0;
        
    }
    /// <summary>
    /// Ads are resolved here before any scene load happens.
    /// </summary>
    public void HomeBossWorld()
    { 
        CheckShowAdClickHome();
    }

    private void LoadLobbyOrHome()
    {
        // When offline, the server request is skipped and the player goes straight home with the
        // boss-world flag cleared.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GAMESTATE.isBossWorld = false;
            Singleton<WaitScene>.Instance.LoadScene("Home");
        }
        else
        {
            // A true result opens the boss-world lobby. A false result or the Error callback
            // clears the flag and returns home.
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
                    Singleton<WaitScene>.Instance.LoadScene("Home");

                }
            }, Error);
        }
    }

    void Error(string x)
    {
        GAMESTATE.isBossWorld = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<WaitScene>.Instance.LoadScene("Home");
    }

    public void CheckShowAdClickHome()
    {
        // The handler chooses between an interstitial, an in-app offer or nothing. Every branch
        // ends in LoadLobbyOrHome, called from the ad's close callback when an ad is shown.
        AdShowAction actionAds = Singleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
        if (actionAds == AdShowAction.AdmobShow)
        {
            if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
            {
                Singleton<IronSourceManager>.Instance.ShowInterAd(() =>
                {
                    LoadLobbyOrHome();
                });
            }
            else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
            {
                Singleton<AdmobManager>.Instance.ShowInterstitial(() =>
                {
                    LoadLobbyOrHome();
                });
            }
            else
            {
                LoadLobbyOrHome();
            }
        }
        else if (actionAds == AdShowAction.InApp_Skip)
        {
            UIGameplay.instance.CheckShowInapp(4);
            LoadLobbyOrHome();
        }
        else
        {
            LoadLobbyOrHome();
        }
    }
    
    void ShowTotalDame()
    {
        // The value is truncated toward zero and formatted with group separators, so 1234567.8
        // shows as 1,234,567 in a culture that uses commas.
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
    void WriteTimestamp(string key, DateTime time)
    {
        // The value is stored as the decimal string of DateTime.ToBinary because PlayerPrefs has
        // no long type; ReadTimestamp on the win screen parses it back.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
