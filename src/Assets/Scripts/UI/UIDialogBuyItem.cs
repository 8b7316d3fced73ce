/*
 * Confirmation popup for buying an item. Show stores the yes and no callbacks and displays the
 * item sprite and the gold price. Each button plays a click sound, hides the popup and runs its
 * callback once hidden.
 */
using ABIPlugins;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDialogBuyItem : SingletonPopup<UIDialogBuyItem> {
    public Text txtGold;
    public Image imgItem;
    public List<Sprite> listSprItem;
    private Action YesAction;
    private Action NoAction;

    public void Show(int item, int gold, Action OnYesAction, Action OnNoAction = null)
    {
        // Each call replaces the previous callbacks, and a null action only hides the popup. The
        // price uses n0 grouping, so 1500 shows as "1,500" under English culture.
        YesAction = OnYesAction;
        NoAction = OnNoAction;
        imgItem.sprite = listSprItem[item];
        imgItem.SetNativeSize();
        txtGold.text = gold.ToString("n0");
        Show();
    }

    public void OnClickNo()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(() =>
        {
            if (NoAction != null) {
                NoAction();
            }
        });
    }

    public void OnClickYes()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(() =>
        {
            if (YesAction != null)
            {
                YesAction();
            }
        });
    }
}
