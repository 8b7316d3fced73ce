/*
 * End-of-run screen. It shows wins and hearts from a freshly built controller. On claim it pays
 * the reward for the current counts and resets the run, then shows the loading overlay and reloads
 * ArenaHome two seconds later.
 */
using UnityEngine;
using ABIPlugins;
using UnityEngine.UI;


public class UIArenaEnd : MonoBehaviour
{
    public Text win;
    public GameObject[] hearts;

    private PVPArenaControler mPVPArenaControler;

    // Use this for initialization
    void Start()
    {
        mPVPArenaControler = new PVPArenaControler();
        win.text = mPVPArenaControler.GetTotalWin().ToString();
        ShowRemainHeart();
    }

    void ShowRemainHeart()
    {
        int remainHeart = mPVPArenaControler.GetRemainHeart();
        // Lights the first remainHeart icons in order. For example, 2 hearts with 3 icons
        // activates icons 0 and 1 and hides icon 2.
        for (int i = 0; i < hearts.Length; i++)
        {
            if(i < remainHeart)
            {
                hearts[i].SetActive(true);
            }
            else
            {
                hearts[i].SetActive(false);
            }
        }
    }

    public void OnClickClaim()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The reward must be read before ResetArena below, which sets 0 wins and 3 hearts;
        // swapping the order would pay the zero-win gold prize.
        ArenaReward reward = mPVPArenaControler.GetCurrentReward();
        if (reward.bonusType == BonusType.Crystal)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(reward.quality, CollectCrystal.PvPArena);
        }
        else
        {
            Singleton<GoldInapp>.Instance.UpdateGold(reward.quality, CollectGold.PvPArena);
        }
        mPVPArenaControler.ResetArena();
        Singleton<WaitScene>.Instance.ShowLoading();
        // Called by name, so renaming ReloadArena breaks the delayed reload silently.
        Invoke("ReloadArena", 2);
    }

    void ReloadArena()
    {
        Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
        Singleton<WaitScene>.Instance.HideLoading();
    }
}
