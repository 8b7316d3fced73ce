/*
 * Shows a popup for raising the clan's member limit by one, or a maximum-reached panel when
 * GAMESTATE.expandCost is zero or below. Clicking expand checks the cost against the clan's gold
 * locally, then sends the request through DungRequestBehaviour.mExpandClan with a waiting
 * indicator up. Success hides the indicator and reloads the clan through InitClan.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupExpandClan : PopupClan
{
    public GameObject Maximun, Expand;

    [Header("Expand")]
    public Text currentMember, nexttMember, valueExpand;
    public Button btnExpand;

    private void Start()
    {
        btnExpand.onClick.AddListener(ClickExpand);
        if (GAMESTATE.expandCost <= 0)
        {
            Maximun.SetActive(true);
            Expand.SetActive(false);
        }
        else
        {
            Maximun.SetActive(false);
            Expand.SetActive(true);
            currentMember.text = GAMESTATE.clanInfo.maxSize.ToString();
            nexttMember.text = (GAMESTATE.clanInfo.maxSize + 1).ToString();
            // "N0" formats with group separators and no decimals, so a cost of 12500 shows as
            // "12,500" under an English culture.
            valueExpand.text = GAMESTATE.expandCost.ToString("N0");
        }
    }

    private void ClickExpand()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (GAMESTATE.expandCost > GAMESTATE.clanInfo.clanGold)
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show("Not enough Clan Gold", null, null, "Clan");
        }
        else
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mExpandClan.Request(CallBack, CallBack);
        }
    }

    private void CallBack(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }

    /// <summary>
    /// The two CallBack overloads are matched to the request's parameters by delegate type. A false
    /// result does nothing here; on failure the string overload hides the waiting indicator
    /// instead.
    /// </summary>
    private void CallBack(bool result)
    {
        if (result)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
            Singleton<DungRequestBehaviour>.Instance.InitClan();
        }
    }
}
