/*
 * Fills and drives the end-of-level results panel. OnEnable runs each time the panel is enabled.
 * It writes the mode, level, time and gold labels, starts WaitShowUI and, outside the tutorial,
 * asks ShipRecommender for a ship to suggest. Start, which Unity calls once after the first
 * OnEnable, plays the win or lose music and records quests, achievements and analytics, so isWin
 * must already be set by then. WaitShowUI reveals the panel after a short delay, may show a ship
 * popup and offers the video gold reward; OnDisable clears the labels and hides everything again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ABIPlugins;
using Localization;

public class UIEndgameController : Singleton<UIEndgameController>
{
    public Text txtTime;    
    public Text txtGold;
    public Text txtGoldBoss;
    public Text txtTotalGold;
    public Text txtMode;
    public Text txtLevel;
    public GameObject ui;
    public TimeController time;
    public Button btnShare;
    public bool isWin = false;

    void Start()
    {
        if (isWin)
        {
            // Only on firstWinLevelBoss are the floating ads hidden and the share button shown.
            if (GameManager.Instance.firstWinLevelBoss)
            {
                
                CrossAdsManager.Instance.HideFloatAds();
                btnShare.gameObject.SetActive(true);
                btnShare.onClick.AddListener(() => { ShareAction(); });
            }
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2, false);
            if (GameContext.Instance.isTutorial)
            {
                // In the tutorial the home button takes the Next button's place, and Next and
                // Replay are hidden.
                UIGameplay.instance.btnHomeWin.transform.position = UIGameplay.instance.btnNext.transform.position;
                UIGameplay.instance.btnNext.gameObject.SetActive(false);
                UIGameplay.instance.btnReplayWin.gameObject.SetActive(false);
            }
            else
            {
                DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 2);
                AchivermentManager.timesVictoryCampaign++;
                Singleton<AchivermentManager>.Instance.UpdateData();
            }
            if(GameManager.goldMake>0)
            {
                UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.GOLD);
            }           

            if (GameManager.levelScene == 3)
            {
                // The PlayerPrefs flag makes the Level_Win3 event fire only once for the saved
                // preferences, not on every win of level 3.
                if (PlayerPrefs.GetInt("TrackLevelWin3", 0) == 0)
                {
                    SingletonGame<FBManager>.Instance.AppsFlyerTrackEvent("Level_Win3");
                    PlayerPrefs.SetInt("TrackLevelWin3", 1);
                }
            }
            // typeBull is passed plus one, so ship type 0 is reported as 1.
            Singleton<AnalysticManager>.Instance.UseSpaceshipWinCampaign(GameManager.levelScene, PlayerController.Instance.typeBull + 1);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT, false);
                    Singleton<AnalysticManager>.Instance.UseSpaceshipLoseCampaign(GameManager.levelScene, PlayerController.Instance.typeBull + 1);
        }
        // Runs for wins and losses alike, passing the wave reached.
        DailyQuestManager.UpdateData(SingletonGame<LevelManager>.Instance.GetWave(), TypeDailyQuest.CAMPAIN, 3);
    }
    void ShareAction()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<Share>.Instance.ShareScreenshotWithText(" Hey, This is my game progress in Alien Shooter \nhttp://share.example/progress.html");
    }
    void OnEnable()
    {
        UIGameplay.instance.bgDark.SetActive(true);

        // Only 0, 1 and 2 set a label; any other difficulty leaves txtMode with its previous text.
        switch (GameManager.difficultLevelCampaign)
        {
        	case 0:
        		txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_medium);
        		break;
        	case 1:
        		txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_hard);
        		break;
        	case 2:
        		txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_crazy_mode);
        		break;
        }

        txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_level) + " " + GameManager.levelScene;

        ShowTime();
        ShowGold();
        ShowGoldBossKill();
        ShowGoldTotal();
        StartCoroutine(WaitShowUI());
        if (!GameContext.Instance.isTutorial)
        {
            // NoThing means no suggestion, and then floating ads show only when the saved Level is
            // above 3. Otherwise the suggestion panel replaces the ads and its ship id is stored
            // in shipRecommend.
            ShipType recommendship = ShipRecommender.Instance.GetRecommendShip(GameManager.levelScene, (GameMode)GameManager.difficultLevelCampaign, ItemManager.startShip, isWin);
            Debug.Log("typeRecommend:" + recommendship);

            if (recommendship == ShipType.NoThing)
            {
                if (PlayerPrefs.GetInt("Level") > 3)
                {
                    CrossAdsManager.Instance.ShowFloatAds();
                }
            }

            else
            {
                CrossAdsManager.Instance.HideFloatAds();
                UIGameplay.instance.uiRecommend.ShowRecommend((int)recommendship);
                ItemManager.shipRecommend = (int)recommendship;
            }
        }
    }

    void OnDisable()
    {
        // Labels go back to 0, and the panel, suggestion panel and dark background are hidden,
        // undoing what OnEnable and WaitShowUI turned on.
        DeactiveAll();
        CrossAdsManager.Instance.HideFloatAds();
    }

    void DeactiveAll()
    {
        txtTime.text = "0";
        txtGold.text = "0";
        txtGoldBoss.text = "0";
        txtTotalGold.text = "0";
        ui.SetActive(false);
        UIGameplay.instance.uiRecommend.panelRecommend.SetActive(false);
        UIGameplay.instance.bgDark.SetActive(false);
    }

    void ShowTime()
    {
        txtTime.text = time.timebonus.ToString();
    }

    void ShowGold()
    {
        if(!GameContext.Instance.isTutorial)
        {
            DailyQuestManager.UpdateData(GameManager.goldMake, TypeDailyQuest.CAMPAIN, 1);
        }

        // Level gold excludes boss gold only when goldMake exceeds it: 500 and 200 shows 300,
        // while 200 and 200 shows 200.
        if (GameManager.goldMake >GameManager.goldBossMake)
        {
            txtGold.text = (GameManager.goldMake - GameManager.goldBossMake).ToString("n0");
        }
        else
        {
            txtGold.text = GameManager.goldMake.ToString("n0");
        }

    }

    void ShowGoldBossKill()
    {
        txtGoldBoss.text = GameManager.goldBossMake.ToString("n0");
    }

    void ShowGoldTotal()
    {
        if(PlayerPrefs.GetInt("x2Gold") == 1)
        {
            // With x2Gold on, half is shown first and AutoDoubleGold runs 2 seconds later; Invoke
            // finds that method by name, so renaming it breaks the call.
            txtTotalGold.text = (GameManager.goldMake / 2).ToString("n0");
            Invoke("AutoDoubleGold", 2f);
        }
        else
        {
            txtTotalGold.text = GameManager.goldMake.ToString("n0");
        }
    }

    void AutoDoubleGold()
    {
        Singleton<GoldDoubleView>.Instance.AutoRunDouble();
    }

    IEnumerator WaitShowUI()
    {
        yield return new WaitForSeconds(0.4f);

        // Level 0 never shows the panel, but the double-gold offer below still runs.
        if (GameManager.levelScene == 0)
        {
            ui.SetActive(false);
        }
        else
        {
            ui.SetActive(true);


            //////Check Drop 
            if (ItemManager.checkDrop)
            {
                Debug.Log("CheckDrop");
                // Each listed level maps to one ship id; on any other level shipRecommend keeps
                // its earlier value, possibly the one set in OnEnable.
                if (GameManager.levelScene == 5)
                {

                    ItemManager.shipRecommend = 4;
                }
                else if (GameManager.levelScene == 13)
                {

                    ItemManager.shipRecommend = 5;
                }
                else if (GameManager.levelScene == 21)
                {
                    ItemManager.shipRecommend = 6;
                }
                else if (GameManager.levelScene == 29)
                {
                    ItemManager.shipRecommend = 7;
                }
                else if (GameManager.levelScene == 36)
                {
                    ItemManager.shipRecommend = 8;
                }
                else if (GameManager.levelScene == 48)
                {
                    ItemManager.shipRecommend = 9;
                }
                else if (GameManager.levelScene == 61)
                {
                    ItemManager.shipRecommend = 10;
                }
                Debug.Log(ItemManager.shipRecommend);
                // A per-ship PlayerPrefs key limits the popup to once for each ship id.
                if (PlayerPrefs.GetInt("ShipRecommendNew" + ItemManager.shipRecommend, 0) == 0)
                {
                    SingletonPopup<UIRecommnedGun>.Instance.Show();
                    Debug.Log("Show Recommend");
                    PlayerPrefs.SetInt("ShipRecommendNew" + ItemManager.shipRecommend, 1);
                }
            }
           
            
        }
        // The offer needs a saved Level of 4 or more, or a difficulty other than 0; Show itself
        // still returns early in the tutorial.
        if (PlayerPrefs.GetInt("Level", 0) >= 4 || GameManager.difficultLevelCampaign != 0)
        {
            UIGameplay.instance.uiDoubleGold.Show();
        }
        // Set last, after the 0.4 second wait, so endGameSuccess turns true only after the panel
        // logic above has run.
        Singleton<EventBackButton>.Instance.endGameSuccess = true;
    }

}
