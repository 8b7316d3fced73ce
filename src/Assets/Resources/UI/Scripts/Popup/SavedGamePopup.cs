/*
 * Shows a choice between two saved game states: the local one, read from PlayerPrefs in Start, and
 * an older one passed to SetData as SyncData. SetData stores the callback, fills the old-state
 * item and opens the popup. Restore reports true and Keep reports false, and each calls back only
 * after Hide has run its completion action.
 */
using System;
using UnityEngine;
using Localization;
using ABIPlugins;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class SavedGamePopup : SingletonPopup<SavedGamePopup>
{
    public GameStateItem oldGameStateItem;
    public GameStateItem currentGameStateItem;
    private Action<bool> callback;

    private void Start()
    {
        // Each of Level, Gold and TotalCrystal defaults to 1 when the key has never been saved, so
        // a fresh install shows 1/1/1 rather than zeros.
        int level = PlayerPrefs.GetInt("Level", 1);
        int gold = PlayerPrefs.GetInt("Gold", 1);
        int crystal = PlayerPrefs.GetInt("TotalCrystal", 1);
        currentGameStateItem.SetInfo(level, gold, crystal);
    }

    public void Show()
    {
        Show(null, true, null);
    }

    public void SetData(SyncData oldData, Action<bool> callback)
    {
        // Only the latest callback is kept, so calling SetData twice before a button is pressed
        // drops the first caller's callback.
        this.callback = callback;
        oldGameStateItem.SetInfo(oldData.level, oldData.gold, oldData.crystals);
        Show();
    }

    public void OnClickRestore()
    {
        // The result is sent from inside Hide's completion action, so the caller sees it only
        // after the popup has closed.
        Hide(() =>
        {
            if (callback != null)
            {
                callback(true);
            }
        });
    }

    public void OnClickKeep()
    {
        Hide(() =>
        {
            if (callback != null)
            {
                callback(false);
            }
        });
    }
}
