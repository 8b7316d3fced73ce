/*
 * Message popup with a Yes button and an optional No button; each button runs the action given to
 * Show, if there is one, and then calls ClanHomeManager.BackAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ABIPlugins;

public class PopupNotification : PopupClan
{
    public Text txtNotification;
    public Button btnYes, btnNo;
    private Action actionYes, actionNo;
    public void Show(string notification, Action onYesAction = null, Action onNoAction = null)
    {
        txtNotification.text = notification;
        btnYes.gameObject.SetActive(true);
        btnNo.gameObject.SetActive(false);
        // Both actions are cleared first so a callback from an earlier Show cannot fire for this
        // message.
        actionYes = null;
        actionNo = null;
        if (onYesAction != null)
        {
            actionYes = onYesAction;
        }
        // The No button appears only when a No action is passed.
        if (onNoAction != null)
        {
            btnNo.gameObject.SetActive(true);
            actionNo = onNoAction;
        }
        base.Show();
    }

    public void ButtonYes()
    {
        if (actionYes != null)
        {
            actionYes();
        } Singleton<ClanHomeManager>.Instance.BackAction();
    }

    public void ButtonNo()
    {
        if (actionNo != null)
        {
            actionNo();
        }
        Singleton<ClanHomeManager>.Instance.BackAction();
    }
}
