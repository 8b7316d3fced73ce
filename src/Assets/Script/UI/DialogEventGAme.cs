/*
 * Shows the result of an event stage: the time bonus, the coins earned in play, a stage bonus and
 * their total. OnEnable runs the display steps in order, and ShowGoldTotal also adds the total to
 * a per-event coin sum in PlayerPrefs and sends that sum, with the event level, through
 * DungRequestBehaviour. Start picks the music and the gold animation from isWin, so isWin must be
 * set before the object starts. OnDisable clears the texts and hides the dark background and the
 * gameplay ui.
 */
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class DialogEventGAme : MonoBehaviour
{
    public Text time;
    public Text eventCoin;
    public Text bonus;
    public Text total;
    public bool isWin;
    public GameObject ui;
    public TimeController timeC;
    private bool checkRLC;
    /// <summary>
    /// Bonus per stage, read at index levelScene - 1, so levelScene must lie between 1 and 20;
    /// stage 3 gives 200.
    /// </summary>
    private int[] eventCoinAward = new int[]
    {
        100, 150, 200, 250, 300, 400, 500, 600, 750, 900, 1050, 1200, 1400, 1600, 1800, 2000, 2250, 2500, 2750, 3000
    };
    void Start()
    {
        Singleton<EventBackButton>.Instance.endGameSuccess=true;
        if (!isWin)
        {

            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT,false);
        }
        else
        {

            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2,false);
            UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.GOLD);
        }
    }

    private void OnEnable()
    {
        // The achievement join counter goes up only the first time each event name is seen,
        // guarded by a stored flag.
        if (PlayerPrefs.GetInt("JoinEvent" + GAMESTATE.nameEvent, 0) == 0)
        {
            AchivermentManager.timeJoinEvent++;
            Singleton<AchivermentManager>.Instance.UpdateData();
            PlayerPrefs.SetInt("JoinEvent"+GAMESTATE.nameEvent, 1);
        }
        
        UIGameplay.instance.bgDark.SetActive(true);
        ShowTime();
        ShowGold();
        ShowGoldBossKill();
        ShowGoldTotal();
        StartCoroutine(ShowUI());
        if (PlayerPrefs.GetInt("Level") > 3)
        {
                 ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.ShowFloatAds();
        }

        if (GameManager.relifeInlevel)
        {
        }
    }

    private void OnDisable()
    {
        DeactiveAll();
        ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
    }

    void DeactiveAll()
    {
        UIGameplay.instance.bgDark.SetActive(false);
        time.text = string.Empty;
        eventCoin.text = string.Empty;
        bonus.text = string.Empty;
        total.text = string.Empty;
        UIGameplay.instance.uiObj.SetActive(false);
    }

    private void ShowTime()
    {
        time.text = timeC.timebonus + "";
    }

    private void ShowGold()
    {
        eventCoin.text = GameManager.goldMake.ToString("n0");
    }

    private void ShowGoldBossKill()
    {
        if (isWin)
        {
            // While the event is not fully passed, the bonus is shown on every win. After that it
            // is shown once more, guarded by the FirstTimeBonus flag, and otherwise the text is
            // left as it was.
            if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
            {
                 bonus.text = eventCoinAward[GameManager.levelScene -1].ToString("n0");
            }
            
           else     if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent + "FirstTimeBonus", 0) == 0)
            {
                bonus.text = eventCoinAward[GameManager.levelScene -1].ToString("n0");
                if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent + "FirstTimeBonus", 0) == 0)
                {
                    PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent + "FirstTimeBonus", 1);
                }
            }
        }
        else
        {
            bonus.text = "0";
        }
    }

    void ShowGoldTotal()
    {
        int tm = GameManager.goldMake;
        if (isWin)
        {
            // Uses its own FirstTime flag, separate from the one in ShowGoldBossKill. For example,
            // a win at levelScene 3 before PassAll is set, with goldMake 1500, gives 1500 + 200 =
            // 1700.
            if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
            {
                tm += eventCoinAward[GameManager.levelScene  - 1];
            }
            else if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent + "FirstTime", 0) == 0)
            {
                tm += eventCoinAward[GameManager.levelScene  - 1];
                PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent + "FirstTime", 1);
            }
        }

        total.text = tm.ToString("n0");
        // The total is added to the stored event coin sum each time the dialog is enabled, and the
        // new sum is read back before it is sent.
        PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent,PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent) + tm);
        int cScore = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent);
        int cLevel = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent);
        DungRequestBehaviour.mPushEvent.Requestt(cScore, cLevel);
        DungRequestBehaviour.mGetTopEvent.Request();

    }

    IEnumerator ShowUI()
    {
        yield return new WaitForSeconds(1);
        Singleton<EventBackButton>.Instance.endGameSuccess=true;
    }
}
