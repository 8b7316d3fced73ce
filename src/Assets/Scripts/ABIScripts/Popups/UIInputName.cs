/*
 * Asks for a name, turning away an empty one or "NoName". It keeps the name in PlayerPrefs
 * "NameUser", makes a "currentID" when none exists, and copies both into GAMESTATE before closing.
 */
using System;
using Localization;
using UnityEngine;
using UnityEngine.UI;

// Asks a player who has no Facebook name for a name, and gives the player an id when it has none.
public class UIInputName : ABIPlugins.SingletonPopup<UIInputName>
{
    public InputField inputName;
    public Button btnOk;
    public Button btnClose;

    void Awake()
    {
        btnOk.onClick.AddListener(ClickOk);
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show()
    {
        inputName.text = PlayerPrefs.GetString("NameUser", string.Empty);
        base.Show(null, true, null);
    }

    void ClickOk()
    {
        // Trimmed, so a name of only spaces counts as empty.
        string name = inputName.text.Trim();
        if (string.IsNullOrEmpty(name) || name == "NoName")
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_you_must_fill_field_correctly));
            return;
        }
        PlayerPrefs.SetString("NameUser", name);
        // An existing id is kept; a new one is a Guid written as 32 hex digits with no dashes.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("currentID")))
        {
            PlayerPrefs.SetString("currentID", Guid.NewGuid().ToString("N"));
        }
        GAMESTATE.name = name;
        GAMESTATE.user_id = PlayerPrefs.GetString("currentID");
        // Writes the prefs to disk now instead of when the app quits.
        PlayerPrefs.Save();
        Hide();
    }
}
