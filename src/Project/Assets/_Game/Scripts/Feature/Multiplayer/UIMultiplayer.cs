/*
 * Runs the multiplayer hub screen. Start wires each button to a click handler, asks for a player
 * name when needed, shows the PvP reward badge and settles the chat state, and a coroutine turns
 * on the hub effect after a delay. The match handlers follow one pattern: play the click sound,
 * return early if the RoomManager connection check fails, then set the static
 * ItemManager.maxPlayer before the next popup opens. The ranking and arena buttons leave for other
 * scenes through WaitScene, and the arena load waits behind the loading overlay.
 */
using ABIPlugins;
using BraroTo;
using Localization;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMultiplayer : MonoBehaviour
{
    public Button btnHelpCp;
    public Button btnArena;
    public Button btnPVPRanking;
    public GameObject fxMulti;
    [Header("1vs1")]
    public Button btnQuickMatch1vs1;
    public Button btnCreate1vs1;
    public Button btnJoin1vs1;
    public Button btnHelp1vs1;

    [Header("1vs3")]
    public Button btnQuickMatch1vs3;
    public Button btnHelp1vs3;

    [Header("Chat World")]
    public Button btnChatWorld;

    public GameObject notiRewardPVP;

    void Start()
    {
        ItemManager.isHome = false;

        btnPVPRanking.onClick.AddListener(() => { ClickPVPRanking(); });

        //1vs1
        btnQuickMatch1vs1.onClick.AddListener(() => { ClickQuickMatch1vs1(); });
        btnCreate1vs1.onClick.AddListener(() => { ClickCreate1vs1(); });
        btnJoin1vs1.onClick.AddListener(() => { ClickJoin1vs1(); });
        btnHelp1vs1.onClick.AddListener(() => { ClickHelp(true); });
        btnHelpCp.onClick.AddListener(() => { ClickHelpCp(); });


        btnArena.onClick.AddListener(() => { ClickArena(); });

        //1vs3
        btnQuickMatch1vs3.onClick.AddListener(() => { ClickQuickMatch1vs3(); });
        btnHelp1vs3.onClick.AddListener(() => { ClickHelp(false); });

        // The name prompt appears only for players not logged in through FBManager whose saved
        // NameUser is empty or still "NoName".
        if (!FBManager.Instance.isLogin)
        {
            if (PlayerPrefs.GetString("NameUser", string.Empty) == string.Empty || PlayerPrefs.GetString("NameUser", string.Empty) == "NoName")
            {
                SingletonPopup<UIInputName>.Instance.Show();
            }
        }

        CheckNotiRewardPVP();

        StartCoroutine(WaitShowFxMulti());

        // isGoChat is cleared right after the PVP daily quest update, so the progress counts once
        // per arrival instead of on every later Start.
        if (DailyQuestManager.isGoChat)
        {
            DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 24);
            DailyQuestManager.isGoChat = false;
        }

        // Arriving with fromChat reopens the chat panel and clears the flag; any other arrival
        // disconnects the chat handler.
        if (ItemManager.fromChat)
        {
            ItemManager.fromChat = false;
            ChatPanelManager.Instance.OnClickShow();
        }
        else ChatHandler.Instance.Disconnected();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so fxMulti stays off while Time.timeScale is zero.
    /// </summary>
    IEnumerator WaitShowFxMulti()
    {
        yield return new WaitForSeconds(1.5f);
        fxMulti.SetActive(true);
    }

    /// <summary>
    /// Looks through levels 2 up to the level derived from the saved RankPoint for the first one
    /// whose GetRewardPVPRank is 0, and shows the badge if it finds one; level 1 is never checked.
    /// Example: if rank points give level 4, levels 2 and 3 return nonzero and level 4 returns 0,
    /// the search stops at 4 and the badge appears. This method only ever switches the badge on.
    /// </summary>
    void CheckNotiRewardPVP()
    {
        int maxLevel = PVPPointCalculator.GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0));
        if (maxLevel > 1)
        {
            int levelWithoutReward = 0;
            for (int i = 2; i <= maxLevel; i++)
            {
                if (Singleton<ItemManager>.Instance.GetRewardPVPRank(i) == 0)
                {
                    levelWithoutReward = i;
                    break;
                }
            }
            if (levelWithoutReward != 0)
            {
                notiRewardPVP.SetActive(true);
            }
        }
    }

    void ClickPVPRanking()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!RoomManager.CheckConnection()) return;
        Singleton<WaitScene>.Instance.LoadScene("PvPRanking");
    }

    void ClickQuickMatch1vs1()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!RoomManager.CheckConnection()) return;
        ItemManager.maxPlayer = 2;
        Singleton<WaitScene>.Instance.ShowLoading();
        // The success flag is not read: once Connect calls back, the overlay is hidden and the
        // popup opens in quick-play mode.
        TSingleton<PvPGameFlowHandler>.Instance.Connect((bool sucess) =>
        {
            Singleton<WaitScene>.Instance.HideLoading();
            SingletonPopup<UIQuickPlay1vs1>.Instance.Show(false);
        });
    }

    /// <summary>
    /// Same flow as the quick match, except that the popup opens in create-room mode, where its bet
    /// buttons create a room with a code.
    /// </summary>
    void ClickCreate1vs1()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!RoomManager.CheckConnection()) return;
        ItemManager.maxPlayer = 2;
        Singleton<WaitScene>.Instance.ShowLoading();
        TSingleton<PvPGameFlowHandler>.Instance.Connect((bool sucess) =>
        {
            Singleton<WaitScene>.Instance.HideLoading();
            SingletonPopup<UIQuickPlay1vs1>.Instance.Show(true);
        });
    }

    void ClickJoin1vs1()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!RoomManager.CheckConnection()) return;
        ItemManager.maxPlayer = 2;
        // Unlike the quick and create paths, this one opens the join dialog without calling
        // Connect first.
        SingletonPopup<UIDialogJoin>.Instance.Show();
    }

    void ClickQuickMatch1vs3()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (!RoomManager.CheckConnection()) return;
        // A room size of 4 is set before the 1vs3 popup opens.
        ItemManager.maxPlayer = 4;
        SingletonPopup<UIQuickPlay1vs3>.Instance.Show();
    }

    void ClickHelp(bool twoPlayer)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (twoPlayer)
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_each_type_pvp_double));
        else
            SingletonPopup<DialogConfirm>
                .Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_each_type_pvp_x4, "X"));
    }

    void ClickHelpCp()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<PanelCPInfo>.Instance.Show();
    }

    void ClickArena()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        ShowLoading();
        // nameof keeps the Invoke target in step if LoadArenaHome is renamed; the scene load
        // starts two seconds after the overlay appears.
        Invoke(nameof(LoadArenaHome), 2);
    }
    void LoadArenaHome()
    {
        // Removes the overlay opened by ClickArena before WaitScene starts the scene load.
        HideLoading();
        Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
    }

    void ShowLoading()
    {
        Singleton<WaitScene>.Instance.ShowLoading();
    }

    void HideLoading()
    {
        Singleton<WaitScene>.Instance.HideLoading();
    }
}
