/*
 * Settings popup for sound, music, control mode, control position, language and cloud save. Start
 * wires the buttons, reads the sound and music preferences from the sound manager to pick each
 * toggle's sprite, and enables the position button only in drag mode. Control and position changes
 * go to the item manager and are shown through UpdateText, which also runs after every language
 * change so the labels follow the new language. The language popup calls back into ChangeLanguage
 * with the chosen language.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using ABIPlugins;
using Facebook.Unity;

public class UISetting : ABIPlugins.SingletonPopup<UISetting>
{

    public Button btnSound;
    public Button btnMusic;
    public Button btnControl;
    public Button btnPosition;
    public Button btnLanguage;
    public Button btnClose;
    public Button btnSaveData;
    public Button btnRestorePurchase;
    public GameObject restorePurchase;
    public Text txtControl;
    public Text txtPosition;
    public Sprite sprEnable;
    public Sprite sprDisable;
    public Text txtLanguage;

    /// <summary>
    /// Image components of the sound and music buttons, cached in Start so the toggles can swap
    /// between sprEnable and sprDisable.
    /// </summary>
    private Image imgSound;
    private Image imgMusic;
    private Image imgNotifications;
    /// <summary>
    /// Local copies of the sound and music preferences, where 0 means off; each click flips them
    /// and writes them back to the sound manager.
    /// </summary>
    private int soundSetting;
    private int musicSetting;

    void Start()
    {
        ((((this.btnSound.onClick)))).AddListener((() => { ClickSound(); }));
        ((((this.btnMusic.onClick)))).AddListener((() => { ClickMusic(); }));
        ((((this.btnControl.onClick)))).AddListener((() => { ClickControl(); }));
        ((((this.btnPosition.onClick)))).AddListener((() => { ClickPosition(); }));
        ((((this.btnLanguage.onClick)))).AddListener((() => { ClickLanguage(); }));
        ((((this.btnSaveData.onClick)))).AddListener((() => { OnClickSaveCloud(); }));
        ((((this.btnClose.onClick)))).AddListener((() => { ClickClose(); }));
        this.imgSound = this.btnSound.GetComponent<Image>();
        this.imgMusic = this.btnMusic.GetComponent<Image>();
        Singleton<ItemManager>.Instance.UpdateValue();
        this.soundSetting = Singleton<SoundManager>.Instance.GetSoundPref();
        this.musicSetting = Singleton<SoundManager>.Instance.GetMusicPref();
        if (this.soundSetting == 0)
        {
            this.imgSound.sprite = this.sprDisable;
        }
        else
        {
            this.imgSound.sprite = this.sprEnable;
        }
        if (this.musicSetting == 0)
        {
            this.imgMusic.sprite = this.sprDisable;
        }
        else
        {
            this.imgMusic.sprite = this.sprEnable;
        }
        if (!ItemManager.isDrag)
        {
            this.btnPosition.interactable = false;
        }
        else
        {
            this.btnPosition.interactable = true;
        }
        this.UpdateText();
        // Passing the current language re-applies it and fills the language label and the control
        // labels.
        this.ChangeLanguage(((LanguageSetting)(TSingleton<LocalizationManager>.Instance.GetLanguage())));
    }

    /// <summary>
    /// Starts a purchase restore through the in-app manager and at once shows a done dialog whose
    /// confirm closes this popup.
    /// </summary>
    void RestorePurchase()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Singleton<InAppManager>.Instance.RestorePurchases();
        SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("btn_done"), delegate ()
        {
            Hide();
        });
    }

    public void Show()
    {
        base.Show(null, true, null);
    }
    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        base.Hide();
    }
    void ClickControl()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // After ChangeDrag the position button follows ItemManager.isDrag and is usable only when
        // it is true; the labels are then refreshed.
        Singleton<ItemManager>.Instance.ChangeDrag();
        if (!ItemManager.isDrag)
        {
            this.btnPosition.interactable = false;
        }
        else
        {
            this.btnPosition.interactable = true;
        }

        UpdateText();
    }
    void ClickPosition()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Singleton<ItemManager>.Instance.ChangePositionDrag();
        UpdateText();
    }
    void ClickSound()
    {
        // Any non-zero value counts as on, so a click switches it to 0; the preference is stored
        // before the click sound plays.
        if (this.soundSetting == 0)
        {
            this.soundSetting = 1;
            this.imgSound.sprite = this.sprEnable;
        }
        else
        {
            this.soundSetting = 0;
            this.imgSound.sprite = this.sprDisable;
        }
        SoundManager.Instance.SetSoundPref(this.soundSetting);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
    }
    void ClickMusic()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Only 0 and 1 are toggled; any other value is left as it is but still written back.
        if (this.musicSetting == 0)
        {
            this.musicSetting = 1;
            this.imgMusic.sprite = this.sprEnable;
        }
        else if (this.musicSetting == 1)
        {
            this.musicSetting = 0;
            this.imgMusic.sprite = this.sprDisable;
        }
        SoundManager.Instance.SetMusicPref(this.musicSetting);
    }

    void ClickNotifications()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // In this preference 1 means notifications are off: turning it from 0 to 1 clears local
        // notifications, and turning it back to 0 pushes them again.
        int soundSetting = PlayerPrefs.GetInt("ReciveNotifications", 0);
        if (soundSetting == 0)
        {
            soundSetting = 1;
            this.imgNotifications.sprite = this.sprDisable;
            LocalNotification.ClearNotifications();
        }
        else if (soundSetting == 1)
        {
            soundSetting = 0;
            this.imgNotifications.sprite = this.sprEnable;
            Singleton<NotificationManager>.Instance.PushNotification();
        }
        PlayerPrefs.SetInt("ReciveNotifications", soundSetting);
    }
    void ClickLanguage()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<UIChooseLanguage>.Instance.Show();
    }
    public void ChangeLanguage(LanguageSetting indexLanguage)
    {
        txtLanguage.text = TSingleton<LocalizationManager>.Instance.languageName[(int)indexLanguage];
        // The name from languageName is replaced by its native spelling for display only; the
        // language passed on is unchanged.
        if (txtLanguage.text == "Vietnamese")
        {
            txtLanguage.text = "Tiếng Việt";
        }
        TSingleton<LocalizationManager>.Instance.ChangeLaguage(indexLanguage);
        UpdateText();
    }

    public void OnClickSaveCloud()
    {
        SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_confirm_save_cloud), () =>
        {
            // Uses the Facebook user id when an access token exists and an empty id otherwise,
            // then sends the sync, hides this popup and shows the success message once the popup
            // is hidden.
            AccessToken aceess = AccessToken.CurrentAccessToken;
            string facebookId = aceess != null ? aceess.UserId : string.Empty;
            TSingleton<SavedGameManager>.Instance.SendSyncData(facebookId, true);
            Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_success));
            });
        });


    }

    public void UpdateText()
    {
        // Outside drag mode the control label uses setting_drag and the position label is always
        // center; in drag mode the control label uses setting_touch and the position label shows
        // bottom or center according to ItemManager.isBottom.
        if (!ItemManager.isDrag)
        {
            txtControl.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.setting_drag);
            txtPosition.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.setting_center);
        }
        else
        {
            txtControl.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.setting_touch);
            if (ItemManager.isBottom)
            {
                txtPosition.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.setting_bottom);
            }
            else
            {
                txtPosition.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.setting_center);
            }
        }
    }
}
