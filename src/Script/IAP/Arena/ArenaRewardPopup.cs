/*
 * Popup listing each arena reward tier, with the claim button enabled only on the tier matching
 * the player's current wins and hearts. Claiming credits the current reward, resets the arena and
 * loads the arena home or main home scene, depending on how Show was called.
 */
using UnityEngine;
using ABIPlugins;

public class ArenaRewardPopup : SingletonPopup<ArenaRewardPopup>
{
    public ArenaRewardItem[] listItem;

    bool resetArena;

    PVPArenaControler mPVPArenaControler;

    public void Show(bool enableClaim = false, bool resetArena = true)
    {
        this.resetArena = resetArena;
        mPVPArenaControler = new PVPArenaControler();

        bool canClaim = false;
        int currentWin = mPVPArenaControler.GetTotalWin();
        int currentHeart = mPVPArenaControler.GetRemainHeart();

        for (int i = 0; i < listItem.Length; i++)
        {
            // Rows 0 to 11 stand for that many wins with one heart. Rows 12, 13 and 14 all stand
            // for 12 wins, with one, two and three hearts. Later rows keep 12 wins and one heart.
            int win = i;
            int heart = 1;

            if (i >= 12)
            {
                win = 12;

                if (i == 12)
                {
                    heart = 1;
                }
                else if (i == 13)
                {
                    heart = 2; 
                }
                else if (i == 14)
                {
                    heart = 3;
                }

                // At 12 wins the heart count must match too, e.g. 12 wins with 2 hearts enables
                // only row 13.
                canClaim = (enableClaim && currentWin == win && currentHeart == heart);
            }
            else
            {
                canClaim = (enableClaim && currentWin == win);
            }

            ArenaReward reward = mPVPArenaControler.GetReward(i, heart);

            listItem[i].SetData(i, win, reward.quality, reward.bonusType, canClaim);
            // Removing the listener before adding it keeps repeated Show calls from claiming more
            // than once per click.
            listItem[i].claimButton.onClick.RemoveListener(OnClaimClick);
            listItem[i].claimButton.onClick.AddListener(OnClaimClick);
        }

        base.Show(null, true, null);
    }

    public void OnClaimClick()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Clears the PvP mode before the reward is paid and the arena is reset.
        ItemManager.pvpMode = PvPMode.None;

        // The payout is the controller's current reward, not looked up from the clicked row.
        ArenaReward reward = mPVPArenaControler.GetCurrentReward();

        if (reward.bonusType == BonusType.Crystal)
        {
            GoldInapp.Instance.UpdateCrystal(reward.quality, CollectCrystal.PvPArena);
        }
        else
        {
            GoldInapp.Instance.UpdateGold(reward.quality, CollectGold.PvPArena);
        }

        mPVPArenaControler.ResetArena();

        Hide(() =>
        {
            if (resetArena)
            {
                Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
            }
            else
            {
                Singleton<WaitScene>.Instance.LoadScene("Home");
            }
        });
    }
}
