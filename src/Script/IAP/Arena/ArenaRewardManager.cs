/*
 * Shows the player's current arena reward on start, unless showRewardOnStart is off. The reward's
 * bonus type decides whether the gold or the crystal group is visible, and its quantity is shown
 * as "X" plus the number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaRewardManager : MonoBehaviour 
{
    public Text goldReward;

    public Text crystalsReward;

    public bool showRewardOnStart = true;

    PVPArenaControler mPVPArenaControler;

	void Start () 
    {
        mPVPArenaControler = new PVPArenaControler();

        if (showRewardOnStart)
        {
            ShowReward();
        }
	}

    void ShowReward()
    {
        ArenaReward reward = mPVPArenaControler.GetCurrentReward();

        if (reward.bonusType == BonusType.Crystal)
        {
            // The texts' parent objects are toggled so the whole gold or crystal group hides with
            // its label.
            goldReward.transform.parent.gameObject.SetActive(false);
            crystalsReward.transform.parent.gameObject.SetActive(true);

            crystalsReward.text = "X" + reward.quality;
        }
        else
        {
            goldReward.transform.parent.gameObject.SetActive(true);
            crystalsReward.transform.parent.gameObject.SetActive(false);

            goldReward.text = "X" + reward.quality;
        }
    }
}
