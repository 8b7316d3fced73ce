/*
 * Create-clan popup. It checks that all four input fields are filled, then hands them to
 * ClanHomeManager.CreatClan along with an avatar index and GAMESTATE.avatarVIP. The avatar is
 * ClanHomeManager.chooseAvatar unless the static checkClaimAccum is nonzero, in which case
 * checkClaimAccum plus 6 is used.
 */
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Clan;

public class PopupCreatClan : PopupClan
{
    #region variable
    [HeaderAttribute("Normal")]
    public InputField nameCreateClan;
    public InputField desCreateClan;
    public InputField levelRequireCreateClan;

    public InputField feeJoinCreateClan;
    #endregion
    #region Button events
    /// <summary>
    /// Raises the back button event.
    /// </summary>
    public void OnClickBack()
    {
        Hide();
    }
    /// <summary>
    /// Raises the create clan button event.
    /// </summary>
    public void OnClickCreatClan()
    {
        if (ClanHomeManager.checkClaimAccum == 0)
        { 
        OnClickCreatClan(ClanHomeManager.chooseAvatar);
        }
        else
        {
            // For example, a checkClaimAccum of 2 sends avatar 8.
            OnClickCreatClan(ClanHomeManager.checkClaimAccum+6);
        }
    }
    #endregion
    #region private Methods
    /// <summary>
    /// Check point request.
    /// </summary>
    private bool CheckPointRequest()
    {
        // Returns true after showing the fill-correctly message when any field is empty. Only
        // emptiness is checked here.
        if (string.IsNullOrEmpty(nameCreateClan.text) || string.IsNullOrEmpty(desCreateClan.text)
            || string.IsNullOrEmpty(levelRequireCreateClan.text)
            || string.IsNullOrEmpty(feeJoinCreateClan.text))
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_you_must_fill_field_correctly), null, null, "Clan");
            return true;
        }


        return false;
    }
    /// <summary>
    /// Creates the clan with the given avatar.
    /// </summary>
    private void OnClickCreatClan(int avatar)
    {
        if (CheckPointRequest())
        {
            Debug.Log("Not enough");
            return;
        }
        Debug.Log("Create");
        // Convert.ToInt32 throws a FormatException if the level or fee field holds non-numeric
        // text.
        ClanHomeManager.Instance.CreatClan(nameCreateClan.text, desCreateClan.text, System.Convert.ToInt32(levelRequireCreateClan.text),
                                            System.Convert.ToInt32(feeJoinCreateClan.text), avatar, GAMESTATE.avatarVIP);
    }
    #endregion
}
