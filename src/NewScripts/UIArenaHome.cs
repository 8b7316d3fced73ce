/*
 * Arena hub screen. Start asks a new controller for the state and shows exactly one of four
 * panels, playing arena music only for a run in progress. While enabled, it handles the JoinArena
 * event raised by the intro button. The handler checks connection, campaign level and a prior PvP1
 * match, spends the entry crystals, connects and reloads this scene so Start picks the new state.
 * Reward buttons open ArenaRewardPopup with different flags.
 */
using UnityEngine;
using ABIPlugins;
using Localization;

public class UIArenaHome : MonoBehaviour
{
    public GameObject introArena;
    public GameObject progressArena;
    public GameObject victoryArena;
    public GameObject defeatedArena;

    private PVPArenaControler mPVPArenaControler;

    // Use this for initialization
    void Start()
    {
        mPVPArenaControler = new PVPArenaControler();

        ArenaState currentState = mPVPArenaControler.GetCurrentState();
        if (currentState == ArenaState.Joinable)
        {
            ShowIntro();
        }
        else if (currentState == ArenaState.InProgess)
        {
            SoundManager.instance.PlayMusic(GAMESTATE.MUSIC_ARENA, true);
            ShowProgress();
        }
        else if (currentState == ArenaState.WinFinish)
        {
            ShowVictory();
        }
        else
        {
            // LoseFinish and any other state fall here.
            ShowDefeated();
        }
    }

    /// <summary>
    /// Each Show method sets all four panels, so switching never leaves two visible.
    /// </summary>
    void ShowIntro()
    {
        introArena.SetActive(true);
        progressArena.SetActive(false);
        victoryArena.SetActive(false);
        defeatedArena.SetActive(false);
    }

    void ShowProgress()
    {
        introArena.SetActive(false);
        progressArena.SetActive(true);
        victoryArena.SetActive(false);
        defeatedArena.SetActive(false);
    }

    void ShowVictory()
    {
        introArena.SetActive(false);
        progressArena.SetActive(false);
        defeatedArena.SetActive(false);
        victoryArena.SetActive(true);
    }

    void ShowDefeated()
    {
        introArena.SetActive(false);
        progressArena.SetActive(false);
        defeatedArena.SetActive(true);
        victoryArena.SetActive(false);
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so an inactive hub ignores join requests.
        EventManager.AddListener(EventName.JoinArena, OnJoinArenaEvent);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(EventName.JoinArena, OnJoinArenaEvent);
    }

    void OnJoinArenaEvent(object data)
    {
        if (!RoomManager.CheckConnection())
        {
            return;
        }

        // A missing "Level" key reads as 0, so a new player is stopped here. The message receives
        // 8 as its parameter.
        if (PlayerPrefs.GetInt("Level") < 9)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8), null, null);
            return;
        }

        // Requires the "PvP1Played" flag to be non-zero; it defaults to 0.
        if (PlayerPrefs.GetInt("PvP1Played", 0) == 0)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.text_noti_play_pvp1_first), null, null);
            return;
        }

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Crystals are spent before Connect. The callback reloads ArenaHome without checking the
        // success flag, so the paid join flag stays set either way.
        if (mPVPArenaControler.JoinArena())
        {
            Singleton<AnalysticManager>.Instance.PlayArena();
            Singleton<WaitScene>.Instance.ShowLoading();
            PvPGameFlowHandler.Instance.Connect((sucess) =>
            {
                Singleton<WaitScene>.Instance.HideLoading();
                Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
            });
            
        }
        else
        {
            // Confirming the shortage dialog opens the in-app store dialog.
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_crystal"), () =>
            {
                DialogInapp.Instance.Show(3, true);
            });
        }
        return;
    }

    public void OnLeaderboard()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<WaitScene>.Instance.LoadScene("ArenaLeaderBoard");
    }

    public void OnClickReward()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ArenaRewardPopup.Instance.Show(false, true);
    }

    public void OnClickClaimAndReset()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ArenaRewardPopup.Instance.Show(true, true);
    }

    public void OnClickLeave()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Leaving asks for confirmation first, then opens the same popup as claim with a different
        // second flag.
        DialogConfirm.Instance.Show("Do you want to leave soon with reward?", () =>
        {
            ArenaRewardPopup.Instance.Show(true, false);
        });
    }

    void ReloadArena()
    {
        Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
        Singleton<WaitScene>.Instance.HideLoading();
    }
}
