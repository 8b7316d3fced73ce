/*
 * Drives the level-select screen: it scrolls the campaign list to the player's level, turns list
 * items on or off by visibility as the list scrolls, switches between the campaign, endless and
 * boss tabs, mirrors tournament state from TournamentHandler events, and runs the weekly quest
 * panel. Start reads the stored "Level" preference and static flags on ItemManager, GAMESTATE and
 * DailyQuestManager to pick the scroll target and the opening tab, clearing most of the flags it
 * consumes. The weekly quest shares the fields timeWaittingQuest and countWaitting between
 * UpdateTime, CheckQuestAvailable, Update and ClaimWeekyQuest. UpdateTime must run before
 * CheckQuestAvailable so the wait is current, and ClaimWeekyQuest writes new timestamps and then
 * re-runs both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ABIPlugins;
using BraroTo;
using BraroTo.Data;
using Firebase.Analytics;
using Localization;


public class UIChooseLevel : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the most recently awakened instance, giving other code static access to this
    /// screen.
    /// </summary>
    public static UIChooseLevel instance;
    public Text TournamentState;
    public Text TournamentClock;
    public Sprite sprSelect;
    public Sprite sprUnselect;
    public Button btnCampaign;
    public Button btnEndless;
    public Button btnBoss;
    public GameObject groupCampaign;
    public GameObject groupEndless;
    public GameObject groupBoss;
    public Button btnTournament;
    public Image btnTournamentImage;
    public Button btnPlayEndless;
    public string[] listNameBoss;
    /// <summary>
    /// Campaign level items in order; entry i is level i+1, as WaitShowNextLv opens
    /// listLevel[level-1].
    /// </summary>
    public List<LevelItem> listLevel;
    /// <summary>
    /// CheckLevelSpecial deactivates one entry here for every six cleared levels.
    /// </summary>
    public List<GameObject> listLevelSpecial;
    public ScrollRect scrollRect;

    [Header("Weeky Quest")]
    public GameObject questDisable;
    public GameObject questObject;
    public Image iconQuest;
    public List<Sprite> listSprQuest;
    public Sprite sprHalloween;
    public Text txtQuest;
    public Text txtTimeQuest;
    public Text txtRewardTicket;
    public Text txtRewardCoin;
    public Image imgCoin;
    public GameObject rewardQuest;
    public Button btnClaimQuest;
    public Sprite sprCoin;
    public Sprite sprCrystal;
    private bool isCountTime;
    /// <summary>
    /// Moment the weekly quest becomes available again, read by UpdateTime from the
    /// "TimeWaittingQuest" timestamp.
    /// </summary>
    private DateTime timeWaittingQuest;
    /// <summary>
    /// Remaining wait until timeWaittingQuest; a positive value means the quest is locked.
    /// CheckQuestAvailable reads it and Update recounts it each frame.
    /// </summary>
    private TimeSpan countWaitting;
    private TimeSpan countTotalTime;
    /// <summary>
    /// Cached listLevel count from Awake, used as the loop bound in ListenerMethod.
    /// </summary>
    private int maxLevel;
    [Header("Level")]
    public GameObject level;

    private void Awake()
    {
        instance = this;
        // ListenerMethod is wired to scroll changes, so items only switch state when the scroll
        // position changes.
        maxLevel = listLevel.Count;
        scrollRect.onValueChanged.AddListener(ListenerMethod);
    }

    /// <summary>
    /// Keeps only level items near the view active: each item's world position, with the camera's
    /// z, is mapped to viewport space and kept on when its y lies between -0.2 and 1.2, a fifth of
    /// the screen of margin on each side. For example, y 1.1 stays on and y 1.3 is turned off.
    /// </summary>
    public void ListenerMethod(Vector2 value)
    {
        for (int i=0; i < maxLevel; i++)
        {
            Vector3 interacterPosition = listLevel[i].gameObject.transform.position;
            interacterPosition.z = Camera.main.transform.position.z;
            Vector2 viewportPos = Camera.main.WorldToViewportPoint(interacterPosition);

            if (viewportPos.y < 1.2f && viewportPos.y > -0.2)
            {
                listLevel[i].gameObject.SetActive(true);
            }
            else
            {
                listLevel[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places the list in two stages: the first block jumps the content near the target without
    /// animation, and the second tweens it onto the target with DOTween. The target comes from
    /// ItemManager.levelShowRecommend when returning to level select, from the stored level on the
    /// first scroll, and otherwise from GAMESTATE.recordlevelPlay.
    /// </summary>
    void Start () {
        int levelPlayer = PlayerPrefs.GetInt("Level", 1);
        if (ItemManager.isBackSelectLV)
        {
            if(levelPlayer > 4) {
                if(level.transform.localPosition.y <= 0 && ItemManager.levelShowRecommend > 8)
                {
                    // Jumps to the item four entries before the recommended one so the tween below
                    // has a short run; for example, levelShowRecommend 12 starts at listLevel[8].
                    // An item at local y 2400 puts the content at world y -24.
                    level.transform.position = new Vector3(level.transform.position.x,
                                                              listLevel[ItemManager.levelShowRecommend - 4].gameObject.transform.localPosition.y * -1 / 100,
                                                              level.transform.position.z);
                }
            }
        } else {
            if (GAMESTATE.scrollLevelFirstTime) {
                // On the first scroll above level 32, the content starts 29 entries before the
                // current level's item (listLevel[levelPlayer-30] against
                // listLevel[levelPlayer-1]), so the two-second tween below shows a long scroll.
                if (levelPlayer > 32) {
                    level.transform.position = new Vector3(level.transform.position.x,
                                                              listLevel[levelPlayer - 30].gameObject.transform.localPosition.y * -1 / 100,
                                                              level.transform.position.z);
                }
            } else {
                if (levelPlayer > 4) {
                    // Same four-entry head start, keyed on the last played level.
                    if(level.transform.localPosition.y <= 0 && GAMESTATE.recordlevelPlay > 8) {
                        level.transform.position = new Vector3(level.transform.position.x,
                                                              listLevel[GAMESTATE.recordlevelPlay - 4].gameObject.transform.localPosition.y * -1 / 100,
                                                              level.transform.position.z);
                    }
                }
            }
        }

        if (ItemManager.isBackSelectLV)
        {
            if(levelPlayer > 4) {
                if(level.transform.localPosition.y <= 0) {
                    // Tweens over one second to the recommended item. The flag is then cleared so
                    // the next opening of the screen takes the other path.
                    level.transform.DOMoveY(listLevel[ItemManager.levelShowRecommend].gameObject.transform.localPosition.y * -1 / 100, 1f).SetEase(Ease.OutQuad);
                }
            }
            ItemManager.isBackSelectLV = false;
        } else {
            if (levelPlayer > 4) {
                Vector3 myDestination0 = level.transform.position;
                if (GAMESTATE.scrollLevelFirstTime) {
                    // At SyncDataUtil.MAX_LEVEL the target moves back one entry.
                    if (levelPlayer != SyncDataUtil.MAX_LEVEL) {
                        level.transform.DOMoveY(listLevel[levelPlayer - 1].gameObject.transform.localPosition.y * -1 / 100, 2f).SetEase(Ease.OutQuad);
                    } else {
                        level.transform.DOMoveY(listLevel[levelPlayer - 2].gameObject.transform.localPosition.y * -1 / 100, 2f).SetEase(Ease.OutQuad);
                    }
                } else {
                    if(GAMESTATE.recordlevelPlay != SyncDataUtil.MAX_LEVEL) {
                        // Targets listLevel[recordlevelPlay], the entry after the recorded level's
                        // own item, or the recorded item itself at MAX_LEVEL.
                        level.transform.DOMoveY(listLevel[GAMESTATE.recordlevelPlay].gameObject.transform.localPosition.y * -1 / 100, 1f).SetEase(Ease.OutQuad);
                    } else {
                        level.transform.DOMoveY(listLevel[GAMESTATE.recordlevelPlay - 1].gameObject.transform.localPosition.y * -1 / 100, 1f).SetEase(Ease.OutQuad);
                    }
                }
            }
        }
        
        // Once the tournament config is read, this initialises TournamentHandler with a
        // leaderboard user id from FiBPvPLeaderBoard, the game user id, the stored name (or
        // "NoName") and the stored league.
        Singleton<RequestMananger>.Instance.ReadTournamentConfig.ReadConfig((TournamentConfig Config, List<TournamentReward> rewards) => {
            var player = string.Empty;
            FiBPvPLeaderBoard.GetOrRandomUserId(ref player);
            var name = PlayerPrefs.GetString("NameUser", "NoName");
            TSingleton<TournamentHandler>.Instance.Init(player, GAMESTATE.user_id, name, (LeagueType)ItemManager.tournamentLeague, false);
        });
        // Resets special-level state each time this screen starts.
        ItemManager.levelSpecial = 0;
        ItemManager.isSpecialMode = false;
        ItemManager.isSpecialSkin = false;
        Singleton<CrossAdsManager>.Instance.HideFloatAds();
        Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);
        // Listeners are added in Start, so they are attached once per lifetime of this object.
        btnCampaign.onClick.AddListener(() => ClickCampaign());
        btnEndless.onClick.AddListener(() => ClickEndless());
        btnBoss.onClick.AddListener(() => ClickBoss());
        btnTournament.onClick.AddListener(() => ClickTournament());
        btnPlayEndless.onClick.AddListener(() => ClickPlayEndless());
        btnClaimQuest.onClick.AddListener(() => ClaimWeekyQuest());
        // The tournament button stays hidden below stored level 10; ClickTournament separately
        // refuses entry below level 11.
        if (PlayerPrefs.GetInt("Level", 1) < 10)
        {
            btnTournament.gameObject.SetActive(false);
        }
        btnCampaign.GetComponent<Image>().sprite = sprSelect;
        CheckLevelSpecial();
        // The weekly quest exists only from level 4. UpdateTime comes first because
        // CheckQuestAvailable reads countWaitting.
        if (PlayerPrefs.GetInt("Level", 0) >= 4)
        {
            UpdateTime();
            CheckQuestAvailable();
        } else {
            questObject.SetActive(false);
        }
        // Only the first set flag in this chain is acted on; the first three flags are reset once
        // used.
        if (DailyQuestManager.isGoEndless)
        {
            ClickEndless();
            DailyQuestManager.isGoEndless = false;
        } else if (DailyQuestManager.isGoBoss)
        {
            ClickBoss();
            DailyQuestManager.isGoBoss = false;
        } else if (ItemManager.isBackBoss)
        {
            ClickBoss();
            ItemManager.isBackBoss = false;
        } else if (ItemManager.isPassCampaign)
        {
            // After a campaign pass, opens the next level after a short delay.
            StartCoroutine(WaitShowNextLv());
        }
        // From level 20, recommends the tournament while the GAMESTATE.FIRST_PLAY_TOURNAMENT
        // preference is still zero.
        if (PlayerPrefs.GetInt("Level", 0) >= 20 && PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_TOURNAMENT, 0) == 0)
        {
            SingletonPopup<UIRecommendPlay>.Instance.Show(TypeRecommendPlay.Tournament);
        }
        // The reinstall sync result arrives in OnCheckSyncCallback.
        TSingleton<SavedGameManager>.Instance.SyncOnReinstall(OnCheckSyncCallback);

    }

    void OnEnable()
    {
        // Subscriptions are paired with OnDisable so a disabled screen gets no tournament ticks
        // and handlers don't pile up across enables; any new event must be added to both methods.
        TSingleton<TournamentHandler>.Instance.OnTournamentStateChange += OnTournamentStateChange;
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent += onTickOnReward;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent += onTickEndTour;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent += onTickStartTour;
    }

    void OnDisable()
    {
        TSingleton<TournamentHandler>.Instance.OnTournamentStateChange -= OnTournamentStateChange;
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent -= onTickOnReward;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent -= onTickEndTour;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent -= onTickStartTour;
    }

    /// <summary>
    /// Tick while the tournament runs; data is the ready-formatted countdown written to the clock.
    /// </summary>
    public void onTickOnReward(string data)
    {
        TournamentState.text = "On Going";
        TournamentClock.text = data;
        btnTournament.interactable = true;
    }

    public void onTickEndTour(string data)
    {
        TournamentState.text = "On Rewarding";
        TournamentClock.text = data;
        btnTournament.interactable = true;
    }

    /// <summary>
    /// Before a tournament starts the button is disabled until an OnGoing state or a reward or end
    /// tick re-enables it.
    /// </summary>
    public void onTickStartTour(string data)
    {
        TournamentState.text = "Next Tour";
        TournamentClock.text = data;
        btnTournament.interactable = false;
    }
    
    /// <summary>
    /// Uses the same labels as the tick handlers but leaves the clock untouched. Any state other
    /// than the three named ones shows "Tour unavailable" and disables the button.
    /// </summary>
    void OnTournamentStateChange(EventState state, UITourInfo info)
    {
        if (state == EventState.OnGoing)
        {
            TournamentState.text = "On Going";
            btnTournament.interactable = true;
        }
        else if (state == EventState.OnRewarding)
        {
            TournamentState.text = "On Rewarding";
            btnTournament.interactable = true;
        }
        else if (state == EventState.Coming)
        {
            TournamentState.text = "Next Tour";
            btnTournament.interactable = false;
        }
        else
        {
            TournamentState.text = "Tour unavailable";
            btnTournament.interactable = false;
        }
    }

    public void UpdateTime() {
        // Defaults to now, so a missing timestamp gives a zero wait and counts as available.
        timeWaittingQuest = ItemManager.Instance.ReadTimestamp("TimeWaittingQuest", TimeFromToGoogle.Instance.Now());
        countWaitting = timeWaittingQuest - TimeFromToGoogle.Instance.Now();
        // A positive wait hides the reward and marks the quest unavailable; an elapsed wait sets
        // isQuestAvaiable but leaves rewardQuest for CheckQuestAvailable to decide.
        if (countWaitting.TotalSeconds > 0)
        {
            rewardQuest.SetActive(false);
            ItemManager.isQuestAvaiable = false;
        }
        else
        {
            ItemManager.isQuestAvaiable = true;
        }
    }

    /// <summary>
    /// Hides one listLevelSpecial entry per six cleared levels, capped at ten; for example, stored
    /// level 20 gives (20-1)/6 = 3 entries hidden. Integer division truncates toward zero, so level
    /// 0 or 1 hides none.
    /// </summary>
    void CheckLevelSpecial() {
        // This local shadows the level field.
        int level = PlayerPrefs.GetInt("Level", 0) - 1;
        int maxLevelSpecial = level / 6;
        if (maxLevelSpecial > 10)
        {
            maxLevelSpecial = 10;
        }
        if (maxLevelSpecial != 0) {
            for (int i = 0; i < maxLevelSpecial; i++)
            {
                listLevelSpecial[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes the weekly quest panel. The icon is chosen by week, which is 1-based, so week 3
    /// uses listSprQuest[2], unless it is Halloween. Progress is then compared with the current
    /// quest's target, again indexed as quest number minus one.
    /// </summary>
    public void CheckQuestAvailable()
    {
        ItemManager.Instance.UpdateTimeWeekyQuest();
        if (ItemManager.isHalloween) {
            iconQuest.sprite = sprHalloween;
        } else {
            iconQuest.sprite = listSprQuest[ItemManager.Instance.GetCurrentWeek() - 1];
        }
        iconQuest.SetNativeSize();

        // Below target, shows progress such as "3/10" and the countdown, with the claim area
        // hidden.
        if (ItemManager.Instance.GetItemWeekyQuest() < WeekyQuestManager.instance.listWeekyQuest[ItemManager.Instance.GetCurrentWeekyQuest() - 1].target)
        {
            txtQuest.text = ItemManager.Instance.GetItemWeekyQuest().ToString() + "/" + WeekyQuestManager.instance.listWeekyQuest[ItemManager.Instance.GetCurrentWeekyQuest() - 1].target.ToString();
            rewardQuest.SetActive(false);
            txtTimeQuest.gameObject.SetActive(true);
        } else
        {
            // At or above target, progress is shown as "target/target" and the rewards appear.
            // reward2 uses n0 grouping, so 15000 shows as "15,000" under English culture.
            txtQuest.text = WeekyQuestManager.instance.listWeekyQuest[ItemManager.Instance.GetCurrentWeekyQuest() - 1].target.ToString() + "/" + WeekyQuestManager.instance.listWeekyQuest[ItemManager.Instance.GetCurrentWeekyQuest() - 1].target.ToString();
            rewardQuest.SetActive(true);
            txtTimeQuest.gameObject.SetActive(false);
            txtRewardTicket.text = WeekyQuestManager.instance.listWeekyQuest[ItemManager.Instance.GetCurrentWeekyQuest() - 1].reward1.ToString();
            txtRewardCoin.text = WeekyQuestManager.instance.listWeekyQuest[ItemManager.Instance.GetCurrentWeekyQuest() - 1].reward2.ToString("n0");
            // Quests 11 and 12 pay crystals instead of coins, matching ClaimWeekyQuest.
            if (ItemManager.Instance.GetCurrentWeekyQuest() == 11 || ItemManager.Instance.GetCurrentWeekyQuest() == 12)
            {
                imgCoin.sprite = sprCrystal;
            } else {
                imgCoin.sprite = sprCoin;
            }
            imgCoin.SetNativeSize();
        }
        // The panel is hidden only on the first quest while a wait is pending, so countWaitting
        // must be fresh from UpdateTime.
        if (ItemManager.Instance.GetCurrentWeekyQuest() == 1 && countWaitting.TotalSeconds > 0) {
            questObject.SetActive(false);
        } else {
            questObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs each frame while the quest panel is shown from level 4. It keeps the weekly countdown
    /// current and updates the timer text, which shows the wait for the next quest when one is
    /// pending and otherwise the time to the week's end.
    /// </summary>
    void Update()
    {
        if (PlayerPrefs.GetInt("Level", 0) >= 4 && questObject.activeInHierarchy)
        {
            // An elapsed week countdown triggers a refresh of the week data and the panel; the
            // countdown is recomputed only while it is positive.
            if (ItemManager.countDownWeekyQuest.TotalSeconds <= 0)
            {
                ItemManager.Instance.UpdateTimeWeekyQuest();
                CheckQuestAvailable();
                isCountTime = false;
            }
            else
            {
                ItemManager.countDownWeekyQuest = ItemManager.timeRemainQuest - TimeFromToGoogle.Instance.Now();
            }
            // With no wait pending, the disabled overlay is removed and the timer counts down to
            // ItemManager.timeRemainQuest.
            if (countWaitting.TotalSeconds <= 0) {
                if (questDisable.activeInHierarchy)
                {
                    questDisable.SetActive(false);
                }
                if (txtTimeQuest.gameObject.activeInHierarchy)
                {
                    countTotalTime = ItemManager.timeRemainQuest - TimeFromToGoogle.Instance.Now();
                    // More than one whole day adds the day count and a localized label, so 2 days
                    // 3 h 4 m 5 s gives "02 <day> 03:04:05"; otherwise only "hh:mm:ss" is shown,
                    // for example "03:04:05".
                    if(countTotalTime.Days > 1)
                    {
                        txtTimeQuest.text = string.Format("{0:D2} {1} {2:D2}:{3:D2}:{4:D2}",
                                    countTotalTime.Days,
                                    LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_day),
                                    countTotalTime.Hours,
                                    countTotalTime.Minutes,
                                    countTotalTime.Seconds);
                    } else
                    {
                        txtTimeQuest.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                    countTotalTime.Hours, 
                                    countTotalTime.Minutes,
                                    countTotalTime.Seconds);
                    }
                }
            } else {
                // With a wait pending, the overlay is shown and countWaitting is recounted, so
                // once it reaches zero the next frame takes the branch above. It is only recounted
                // while the timer text is active.
                if (!questDisable.activeInHierarchy)
                {
                    questDisable.SetActive(true);
                }
                
                if (txtTimeQuest.gameObject.activeInHierarchy)
                {
                    countWaitting = timeWaittingQuest - TimeFromToGoogle.Instance.Now();
                    txtTimeQuest.text = string.Format("{0:D2}:{1:D2}:{2:D2}", countWaitting.Hours, countWaitting.Minutes, countWaitting.Seconds);
                }
            }
        }
    }

    /// <summary>
    /// Waits 1.2 s, then opens the item of the stored level; for example, level 7 opens
    /// listLevel[6].
    /// </summary>
    IEnumerator WaitShowNextLv()
    {
        yield return new WaitForSeconds(1.2f);
        int levelRequire = PlayerPrefs.GetInt("Level", 1);
        listLevel[levelRequire - 1].ClickLevel();
    }

    /// <summary>
    /// Handles the reinstall sync result; when success is false nothing happens and callback is not
    /// invoked. On success the saved-game popup is shown. Declining passes false to callback, while
    /// restoring passes true, reloads item and achievement data and asks for a restart.
    /// </summary>
    public void OnCheckSyncCallback(SyncData data, bool success, Action<bool> callback)
    {
        if (success)
        {
            SingletonPopup<SavedGamePopup>.Instance.Show();
            SingletonPopup<SavedGamePopup>.Instance.SetData(data, delegate (bool restore)
            {
                if (restore)
                {
                    if (callback != null)
                        callback(true);
                    ItemManager.Instance.UpdateData();
                    AchivermentManager.Instance.LoadData();
                    string noti = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_restart_game_update);
                    // Confirming runs SwipPrefShip.CheckSwipShip and quits; separately, the
                    // coroutine below quits after five seconds whatever the dialog does.
                    SingletonPopup<DialogConfirm>.Instance.Show(noti, null, delegate
                    {
                        SwipPrefShip swip = new SwipPrefShip();
                        swip.CheckSwipShip();
                        Application.Quit();
                    });
                    StartCoroutine(Util.IDelayForSecond(5f, delegate
                    {
                        Application.Quit();
                    }));
                }
                else
                {
                    if (callback != null)
                        callback(false);
                }
            });
        }
    }

    /// <summary>
    /// Checks entry conditions in order: level 11, network, then Facebook login. Only when all pass
    /// does it compute the CP range, resync internet time and load the Tournament scene through
    /// WaitScene.
    /// </summary>
    public void ClickTournament()
    {
        ItemManager.isLoginFBInvite = false;
        if (PlayerPrefs.GetInt("Level", 1) < 11)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 10));
        }
        else if(!ButtonController.IsNetworkAvailable)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_check_internet"));
        } else if (!FBManager.Instance.isLogin)
        {
            SingletonPopup<PopupLoginFB>.Instance.Show();
        }
        else
        {
            ItemManager.activeTourCP = RoomManager.CalcCPRange();
            AsynDateTime.Instance.AsynInternetTime();
            WaitScene.Instance.LoadScene("Tournament");
        }
    }

    /// <summary>
    /// Tab switch: exactly one of the three groups is active and only its button uses sprSelect.
    /// ClickEndless and ClickBoss follow the same pattern and also reset shipRecommend.
    /// </summary>
    void ClickCampaign()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupBoss.SetActive(false);
        groupCampaign.SetActive(true);
        groupEndless.SetActive(false);
        btnCampaign.GetComponent<Image>().sprite = sprSelect;
        btnEndless.GetComponent<Image>().sprite = sprUnselect;
        btnBoss.GetComponent<Image>().sprite = sprUnselect;
    }

    void ClickEndless()
    {
        ItemManager.shipRecommend = 0;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupBoss.SetActive(false);
        groupCampaign.SetActive(false);
        groupEndless.SetActive(true);
        btnCampaign.GetComponent<Image>().sprite = sprUnselect;
        btnEndless.GetComponent<Image>().sprite = sprSelect;
        btnBoss.GetComponent<Image>().sprite = sprUnselect;
    }

    void ClickBoss()
    {
        ItemManager.shipRecommend = 0;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupBoss.SetActive(true);
        groupCampaign.SetActive(false);
        groupEndless.SetActive(false);
        btnCampaign.GetComponent<Image>().sprite = sprUnselect;
        btnEndless.GetComponent<Image>().sprite = sprUnselect;
        btnBoss.GetComponent<Image>().sprite = sprSelect;
    }

    void ClickPlayEndless()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UICustomItem>.Instance.Show(true);
    }

    void ClickHelpEndless()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        string url = GAMESTATE.Url[GameManager.levelScene - 1];
        url = GAMESTATE.Url[140];
        if (url == string.Empty)
            return;

        Application.OpenURL(url);
    }

    public void ClickLogin()
    {
        FBManager.Instance.OnLoginClick(null);
    }

    /// <summary>
    /// Pays out the completed weekly quest and sets up the next one. Rewards come from
    /// listWeekyQuest[current-1]: reward1 tickets, clan points at 200 per ticket (5 tickets give
    /// 1000), and reward2 coins, or crystals for quests 11 and 12. UIRewardAll receives id and
    /// amount arrays paired by index.
    /// </summary>
    private void ClaimWeekyQuest() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        rewardQuest.SetActive(false);
        int current = ItemManager.Instance.GetCurrentWeekyQuest();
        ItemManager.Instance.SetTicketMiniship(WeekyQuestManager.instance.listWeekyQuest[current - 1].reward1);
        Singleton<DungRequestBehaviour>.Instance.ContributeClanPoint(ClanPointSupply.WeeklyQuest, 200 * WeekyQuestManager.instance.listWeekyQuest[current - 1].reward1);
        DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 7);
        if (current != 11 && current != 12) {
            GoldInapp.Instance.UpdateGold(WeekyQuestManager.instance.listWeekyQuest[current - 1].reward2, CollectGold.WeekyQuest);
            int[] myArray = { 34, 1 };
            int[] myArray1 = { WeekyQuestManager.instance.listWeekyQuest[current - 1].reward1, WeekyQuestManager.instance.listWeekyQuest[current - 1].reward2 };
            UIRewardAll.instance.ShowItem(myArray, myArray1);
        } else {
            GoldInapp.Instance.UpdateCrystal(WeekyQuestManager.instance.listWeekyQuest[current - 1].reward2, CollectCrystal.WeekyQuest);
            int[] myArray = { 34, 2 };
            int[] myArray1 = { WeekyQuestManager.instance.listWeekyQuest[current - 1].reward1, WeekyQuestManager.instance.listWeekyQuest[current - 1].reward2 };
            UIRewardAll.instance.ShowItem(myArray, myArray1);
        }
        // Reads the remaining cooldown before progress is reset; a missing timestamp defaults to
        // now, giving zero. This local shadows the countWaitting field.
        DateTime countWaitting = ItemManager.Instance.ReadTimestamp("CountDownWeekyQuest", TimeFromToGoogle.Instance.Now().AddSeconds(0));
        TimeSpan timeWaitting = countWaitting - TimeFromToGoogle.Instance.Now();
        ItemManager.Instance.SetItemWeekyQuest(0);
        AnalysticManager.Instance.CollectTicket(WeekyQuestManager.instance.listWeekyQuest[current - 1].reward1, CollectTicket.Quest.ToString());
        // After quest 12 the cycle restarts: a "Vip" value of 12 or more sets both timestamps to
        // now, otherwise the next quest waits until timeRemainQuest.
        if (Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() == 12) {
            ItemManager.Instance.SetCurrentWeekyQuest(true);
            if (PlayerPrefs.GetInt("Vip", 0) >= 12)
            {

                ItemManager.Instance.WriteTimestamp("TimeWeekyQuest", TimeFromToGoogle.Instance.Now());
                ItemManager.Instance.WriteTimestamp("TimeWaittingQuest", TimeFromToGoogle.Instance.Now());
            }
            else {
                countWaitting = ItemManager.timeRemainQuest;
                ItemManager.Instance.WriteTimestamp("TimeWaittingQuest", countWaitting);
            }
        }
        else {
            ItemManager.Instance.SetCurrentWeekyQuest(false);
            // For other quests, a "Vip" value of 12 or more writes the countdown as now. Otherwise
            // an expired cooldown starts a new one of timeCooldownQuest[current week] seconds, and
            // a running one is carried over into TimeWaittingQuest.
            if (PlayerPrefs.GetInt("Vip", 0) >= 12)
            {
                countWaitting = TimeFromToGoogle.Instance.Now().AddSeconds(0f);
                ItemManager.Instance.WriteTimestamp("CountDownWeekyQuest", countWaitting);
            }
            else if (timeWaitting.TotalSeconds <= 0) {
                countWaitting = TimeFromToGoogle.Instance.Now().AddSeconds(ItemManager.timeCooldownQuest[ItemManager.Instance.GetCurrentWeek()]);
                ItemManager.Instance.WriteTimestamp("CountDownWeekyQuest", countWaitting);
            } else {
                countWaitting = TimeFromToGoogle.Instance.Now().AddSeconds(timeWaitting.TotalSeconds);
                ItemManager.Instance.WriteTimestamp("TimeWaittingQuest", countWaitting);
            }
        }
        isCountTime = true;
        // Re-reads the timestamps just written so the countWaitting field and the panel match the
        // new state.
        UpdateTime();
        CheckQuestAvailable();
    }
}
