/*
 * Panel for a run in progress. It shows wins and hearts and marks the mode as arena. On Play it
 * sends a matching request with the user id, wins, hearts and combat power. When the request
 * returns, it builds a 1v1 crystal game config from the returned index or a locally computed range
 * and starts quick play.
 */
using UnityEngine;
using ABIPlugins;
using UnityEngine.UI;
using Localization;

public class UIArenaProgress : MonoBehaviour
{
    public Text win;
    public GameObject[] hearts;

    public Button playButton;
    public Button leaveButton;

    private PVPArenaControler mPVPArenaControler;

    // Use this for initialization
    void Start()
    {
        playButton.onClick.AddListener(() => { OnClickPlay(); });

        // Set early so that code reading pvpMode during this scene sees arena mode.
        ItemManager.pvpMode = PvPMode.PVPArena;

        mPVPArenaControler = new PVPArenaControler();
        ShowTotalWin();
        ShowRemainHeart();
    }

    void ShowRemainHeart()
    {
        int remainHeart = mPVPArenaControler.GetRemainHeart();
        // The first remainHeart icons are shown and the rest hidden, as on the end screen.
        for (int i = 0; i < hearts.Length; i++)
        {
            if (i < remainHeart)
            {
                hearts[i].SetActive(true);
            }
            else
            {
                hearts[i].SetActive(false);
            }
        }
    }

    void ShowTotalWin()
    {
        int totalWin = mPVPArenaControler.GetTotalWin();
        win.text = totalWin.ToString();
    }

    void OnClickPlay()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        string FPUID = "";
        // Fills FPUID through the ref argument; the empty string is only its starting value.
        FiBPvPLeaderBoard.GetOrRandomUserId(ref FPUID);
        Singleton<WaitScene>.Instance.ShowLoading();
        Singleton<BraroTo.RequestMananger>.Instance.PvPArenaMatchingBehaviour.Request(FPUID, mPVPArenaControler.GetTotalWin(),
            mPVPArenaControler.GetRemainHeart(), ItemManager.combatPower, (returnIndex) =>
        {
            Singleton<WaitScene>.Instance.HideLoading();
            PvPGameConfig mCurGameConfig = null;
            // -1 means the server gave no index. Otherwise the single returned value becomes the
            // range, so 3 becomes {3}.
            if (returnIndex != -1)
            {

                int[] oldCPIndexRange = new int[] { returnIndex };
                mCurGameConfig = UIQuickPlay1vs1.CreateGameConfig(2, 0, BetType.Crystal, oldCPIndexRange, string.Empty);
            }
            else
            {
                // Fallback: derives a range from the local combat power and splits it through
                // RoomManager.
                int cpRange = (int)RoomManager.CalcCPRange();
                int[] newCpIndexRange = RoomManager.CalcDevideCPRange(true, cpRange);
                mCurGameConfig = UIQuickPlay1vs1.CreateGameConfig(2, 0, BetType.Crystal, newCpIndexRange, string.Empty);
            }

            // Set again right before QuickPlay, so the match starts in arena mode even if pvpMode
            // changed while the request was pending.
            ItemManager.pvpMode = PvPMode.PVPArena;
            PvPGameFlowHandler.Instance.QuickPlay(mCurGameConfig);
        });
    }
}
