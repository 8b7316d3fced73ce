/*
 * Drives the event menu screen. On enable it reads the event's saved level and coin total from
 * PlayerPrefs, under keys suffixed with GAMESTATE.nameEvent, picks the level-progress or gift
 * panel from TimeEvent.status, and fills the main panel. Button handlers switch among the main,
 * leaderboard, exchange and purchase panels and record the active one in gamestatus. Back, also
 * run by the Escape key, uses that value to return to the main panel or load the Home scene. The
 * in-memory Acoin mirrors the saved coin total: purchases and UpdateEventCoin add to it and write
 * it back, and reload pushes it to every exchange entry.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Localization;
using ABIPlugins;
using UnityEngine.Purchasing;
using Firebase.Analytics;

public class Manager : Singleton<Manager>
{
    /// <summary>
    /// Records which panel is showing; Back branches on it, and MainEnable resets it to Main.
    /// </summary>
    GameStatus gamestatus;
    public GameObject Main;
    public GameObject Exchange;
    public GameObject Leadboard;
    public GameObject Levelframe;
    public GameObject GiveGift;
    public Text framecoin;
    public Text GiftCoin;
    public Text GifCrystal;
    public Text Title;
    public GameObject Iap;
    public Text[] pricepack;

    /// <summary>
    /// Saved event level as text, captured in OnEnable and shown only on the user's leaderboard
    /// row.
    /// </summary>
    private string levelevent;
    /// <summary>
    /// Per-level rewards, read at level minus one: x is shown as the level reward and y as the wave
    /// reward.
    /// </summary>
    public Vector2[] ListAward = new Vector2[15];
    public int Acoin;

    private int CurrentLevel;

    GameObject soundclick;
    public Image levelframe;
    public Text ProcessGame;
    public Text RewardLevel;
    public Text RewardWave;
    public GameObject fxEvent;
    public TopEvent[] topeventleader;
    public TopEvent[] topeventMain = new TopEvent[3];
    public TopEvent user;
    public ExchangeAward[] exchange;

    DateTime timeWaittingQuest;
    TimeSpan countWaitting;
    /// <summary>
    /// Store product ids in the same order as the pricepack labels, so label i shows the price of
    /// skuPack[i].
    /// </summary>
    private string[] skuPack =
        {
        "ecoin199",
        "ecoin499",
        "ecoin999",
        "ecoin1999",
        "ecoin4999",
    };
    /// <summary>
    /// Claim rewards by leaderboard rank, read at rank minus one: rank 3 gives index 2, so 30000
    /// gold and 30 crystals. Both tables hold 20 entries, so only ranks 1 to 20 have a reward.
    /// </summary>
    private int[] goldReward = new int[] { 100000, 50000, 30000, 20000, 15000, 10000, 9000, 8000, 7000, 6000, 5000, 5000, 4000, 4000, 3000, 3000, 2000, 2000, 1000, 1000 };
    private int[] crystalReward = new int[] { 100, 50, 30, 20, 15, 10, 9, 8, 7, 6, 5, 5, 4, 4, 3, 3, 2, 2, 1, 1 };
    void OnEnable()
    {
        
        CrossAdsManager.Instance.HideFloatAds();
        // Both values are read before MainEnable runs below, which shows Acoin in the coin frame.
        levelevent = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent).ToString();
        Acoin = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent);

        Debug.Log(TimeEvent.status + "sTatus" + GAMESTATE.CheckClamGive);
        // Status 2 shows the level-progress frame; status 3 swaps it for the gift panel, whose
        // contents depend on CheckClamGive.
        if (TimeEvent.status == 2)
        {
            GiveGift.SetActive(false);
            Levelframe.SetActive(true);
        }
        else if (TimeEvent.status == 3)
        {
            GiveGift.SetActive(true);
            Levelframe.SetActive(false);
            // 0 hides both reward texts under a good-luck title. 1 shows the reward for
            // GAMESTATE.rank. 2, the value ClamGiveEvent sets, shows the gift title without
            // amounts.
            if (GAMESTATE.CheckClamGive == 0)
            {
                GifCrystal.gameObject.SetActive(false);
                GiftCoin.gameObject.SetActive(false);
                Title.text = LocalizationManager.Instance.GetLocalizedValue("ev_goodluck");
            }
            else if (GAMESTATE.CheckClamGive == 1)
            {
                Debug.Log(GAMESTATE.rank + "");
                GiftCoin.text = goldReward[(GAMESTATE.rank - 1)].ToString() ;
                GifCrystal.text = crystalReward[(GAMESTATE.rank - 1)].ToString();
                Title.text = LocalizationManager.Instance.GetLocalizedValue("title_reward");
            }
            else if (GAMESTATE.CheckClamGive == 2)
            {
                GifCrystal.gameObject.SetActive(false);
                GiftCoin.gameObject.SetActive(false);
                Title.text = LocalizationManager.Instance.GetLocalizedValue("ev_givegift");
            }
        }

        MainEnable();
    }
    void Start()
    {
        // Quest availability is settled before anything else in Start runs.
        CheckAvaiableQuest();
        if (GameObject.Find("SoundClick") != null)
            soundclick = GameObject.Find("SoundClick");

        SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);
        int currentCoin = PlayerPrefs.GetInt("coin"+GAMESTATE.nameEvent);
        int maxLevel =PlayerPrefs.GetInt("Level"+GAMESTATE.nameEvent);
        // Sends the coin total and level read fresh from PlayerPrefs, not from Acoin.
        DungRequestBehaviour.mPushEvent.Requestt(currentCoin, maxLevel);
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }

    }
    public void Back()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // From the main panel Back leaves for Home; from any other panel it returns to Main and
        // turns the event effect back on.
        if (gamestatus == GameStatus.Main)
        {
            Singleton<WaitScene>.Instance.LoadScene("Home");
        }
        else if (gamestatus == GameStatus.Exchange)
        {
            gamestatus = GameStatus.Main;
            // Acoin is reloaded from PlayerPrefs on leaving the exchange, so the saved total
            // replaces the in-memory value.
            Acoin = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent);
            Main.SetActive(true);
            Exchange.SetActive(false);
            fxEvent.SetActive(true);
        }
        else if (gamestatus == GameStatus.LeaderBoard)
        {
            gamestatus = GameStatus.Main;
            Leadboard.SetActive(false);
            fxEvent.SetActive(true);
            Main.SetActive(true);

        }
        else if (gamestatus == GameStatus.Iap)
        {
            gamestatus = GameStatus.Main;
            Iap.SetActive(false);
            Main.SetActive(true);
            fxEvent.SetActive(true);
        }

    }
    /// <summary>
    /// Hides the amounts and switches the title, then sets CheckClamGive to 2 so a later OnEnable
    /// shows the given state. It sends the claim request with an empty callback and grants the gold
    /// and crystals for the current rank without waiting for that request.
    /// </summary>
    public void ClamGiveEvent()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        GifCrystal.gameObject.SetActive(false);
        GiftCoin.gameObject.SetActive(false);
        Title.text = LocalizationManager.Instance.GetLocalizedValue("ev_givegift");
        GAMESTATE.CheckClamGive = 2;
        DungRequestBehaviour.clamAwardEvent.RequestAwardEvent((bool callback) => { });
        GoldInapp.Instance.UpdateGold(goldReward[(GAMESTATE.rank - 1)], CollectGold.Event);
        GoldInapp.Instance.UpdateCrystal(crystalReward[(GAMESTATE.rank - 1)],CollectCrystal.Event);
    }
    public void OnpenIap()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        gamestatus = GameStatus.Iap;
        Main.SetActive(false);
        Exchange.SetActive(false);
        Leadboard.SetActive(false);
        Iap.SetActive(true);
        fxEvent.SetActive(false);
        // A label keeps its current text when the store returns null for its product. pricepack
        // may hold no more labels than skuPack has ids.
        for (int i = 0; i < pricepack.Length; i++)
        {
            if (InAppManager.Instance.GetPrice(skuPack[i]) !=null)
                pricepack[i].text = InAppManager.Instance.GetPrice(skuPack[i]);
        }
    }
    /// <summary>
    /// Maps a coin amount to its product. Only 400, 2000, 5000, 12000 and 40000 start a purchase;
    /// any other amount returns with nothing bought. On success the amount is added to Acoin, saved
    /// and shown. On failure a payment-failed dialog appears and the coins stay unchanged.
    /// </summary>
    public void inappp(int acoin)
    {
        string packnname;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Text pricepackk;
        if (acoin == 400)
        {
            packnname = "ecoin199";
            pricepackk = pricepack[0];

        }
        else if (acoin == 2000)
        {
            pricepackk = pricepack[1];
            packnname = "ecoin499";
        }
        else if (acoin == 5000)
        {
            pricepackk = pricepack[2];
            packnname = "ecoin999";
        }
        else if (acoin == 12000)
        {
            pricepackk = pricepack[3];
            packnname = "ecoin1999";
        }
        else if (acoin == 40000)
        {
            pricepackk = pricepack[4];
            packnname = "ecoin4999";
        }
        else
            return;

        InAppManager.Instance.PurchaseProduct(packnname, 100, IapStatus.Event, (Action<PurchaseCallBack>)(succsess =>
       {
           if (succsess.success)
           {
               Acoin += acoin;
               PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, Acoin);
               framecoin.text = Acoin.ToString();
               FirebaseAnalytics.LogEvent("IappEvent" + packnname, "Play_Event", 0);
           }
           else
           {
               DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail));
           }
       }));

    }
    /// <summary>
    /// Sets the CheckEvent flag in PlayerPrefs and clears the pending event award.
    /// </summary>
    public void ButtonGiveGift()
    {
        PlayerPrefs.SetInt("CheckEvent", 1);
        GAMESTATE.awardevent = null;
    }

    public void MainEnable()
    {
        framecoin.text = Acoin.ToString();
        gamestatus = GameStatus.Main;
        // The level defaults to 1 and is capped at 20. A saved level of 7 gives fillAmount 0.35,
        // the text 7/20 and rewards from ListAward[6].
        CurrentLevel = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent, 1);
        if (CurrentLevel > 20)
            CurrentLevel = 20;
        levelframe.fillAmount = CurrentLevel / 20f;
        ProcessGame.text = CurrentLevel.ToString() + "/20";
        RewardLevel.text = ListAward[CurrentLevel - 1].x.ToString();
        RewardWave.text = ListAward[CurrentLevel - 1].y.ToString();
        Debug.Log(GAMESTATE.EV.Count);
        // Turns on one top-three slot per GAMESTATE.EV entry, up to three; slots past the count
        // keep their current state.
        for (int j = 0; j < 3; j++)
        {
            if (j < GAMESTATE.EV.Count)
            {
                topeventMain[j].gameObject.SetActive(true);
            }
        }
    }
    public void StartEventGame()
    {
        Singleton<AnalysticManager>.Instance.PlayEvent(CurrentLevel);
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The scene level is read straight from PlayerPrefs with a default of 1, not from the
        // capped CurrentLevel, so a saved level above 20 passes through unchanged.
        GameManager.levelScene = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent, 1);
        Singleton<WaitScene>.Instance.LoadScene("LoadingEvent");
    }
    public void ButtonLeaderBoard()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        gamestatus = GameStatus.LeaderBoard;
        Leadboard.SetActive(true);
        Main.SetActive(false);
        Exchange.SetActive(false);
        Iap.SetActive(false);
        LeaderBoardEnable();
        fxEvent.SetActive(false);
    }
    public void ButtonExchange()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        gamestatus = GameStatus.Exchange;
        Leadboard.SetActive(false);
        Main.SetActive(false);
        Iap.SetActive(false);
        Exchange.SetActive(true);
        ExchangeEnable();
        fxEvent.SetActive(false);
    }
    public void LeaderBoardEnable()
    {
        int count = GAMESTATE.EV.Count;
        // Turns on the first count rows, at most 50, so topeventleader needs at least as many
        // entries as GAMESTATE.EV holds.
        for (int i = 0; i < 50; i++)
        {

            if (i < count)
            {
                topeventleader[i].gameObject.SetActive(true);
            }

        }
        user.Name.text = GAMESTATE.name;
        user.Acoin.text = Acoin.ToString();
        user.Level.text = levelevent;
        // Sprite.Create cuts a 100 by 100 rect from the avatar texture, so the texture must be at
        // least that size.
        user.Avatar.sprite = Sprite.Create(GAMESTATE.avatar, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

    }
    public void ExchangeEnable()
    {

        Debug.Log(Acoin);
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        int item = exchange.Length;
        for (int i = 0; i < item; i++)
        {
            exchange[i].currentAcoin = Acoin;
        }
        // The loop above already wrote the total to every entry; reload writes it again and also
        // calls review on each entry.
        reload(Acoin);

    }
    /// <summary>
    /// Adopts the coin total it is given as Acoin. The parameter shadows the field, hence
    /// this.Acoin. The value is not saved to PlayerPrefs here.
    /// </summary>
    public void reload(int Acoin)
    {

        this.Acoin = Acoin;

        framecoin.text = Acoin.ToString();

        int item = exchange.Length;
        for (int i = 0; i < item; i++)
        {
            exchange[i].currentAcoin = Acoin;

            exchange[i].review();

        }

    }
    /// <summary>
    /// Adds acoin to the total, saves it under the event's key and updates the label.
    /// </summary>
    public void UpdateEventCoin(int acoin)
    {
        Acoin += acoin;
        PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, Acoin);
        framecoin.text = Acoin.ToString();
    }
    public void CheckAvaiableQuest()
    {
        // With no saved timestamp the default is now, so the wait is about zero and the quest
        // counts as available. A saved time 300 seconds ahead gives a wait of 300 seconds, and the
        // quest stays unavailable until that moment passes.
        timeWaittingQuest = ItemManager.Instance.ReadTimestamp("TimeWaittingQuest", TimeFromToGoogle.Instance.Now());
        countWaitting = timeWaittingQuest - TimeFromToGoogle.Instance.Now();
        if (countWaitting.TotalSeconds > 0)
        {
            ItemManager.isQuestAvaiable = false;
        }
        else
        {
            ItemManager.isQuestAvaiable = true;
        }
    }
    /// <summary>
    /// The panels gamestatus can name; Back and the button handlers move between them.
    /// </summary>
    enum GameStatus
    {
        Main,
        LeaderBoard,
        Exchange,
        Iap,
    }
}
