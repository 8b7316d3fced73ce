/*
 * Waiting overlay whose visibility is mirrored in GAMESTATE.isWaitting: Show sets the flag and
 * both Hide overloads clear it. The overload with an error message opens a confirm dialog after
 * hiding and passes the same callback to both of its actions.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using ABIPlugins;
using DG.Tweening;

public class UIWating : ABIPlugins.SingletonPopup<UIWating>
{
    public void Show()
    {
        GAMESTATE.isWaitting = true;
        base.Show(null, true, null);
    }
    public void Hide(string error, System.Action yes = null, string titile = "")
    {
        GAMESTATE.isWaitting = false;
        Hide(() =>
        {
            SingletonPopup<DialogConfirm>.Instance.Show(error, yes, yes, titile);
        });
    }
    public void Hide()
    {
        GAMESTATE.isWaitting = false;
        base.Hide();
    }
}
