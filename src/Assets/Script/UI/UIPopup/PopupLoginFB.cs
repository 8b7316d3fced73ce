/*
 * Facebook login prompt. The login button starts the login through FBManager with an empty result
 * callback and hides at once, without waiting for the result. The close button only plays a click
 * and hides.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class PopupLoginFB : SingletonPopup<PopupLoginFB>
{
    public Button btnLogin;
    public Button btnClose;

    void Start()
    {
        btnLogin.onClick.AddListener(() => { ClickLogin(); } );
        btnClose.onClick.AddListener(() => { ClickClose(); } );
    }

    public void Show()
    {
        Show(null);
    }

    void ClickLogin()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonGame<FBManager>.Instance.OnLoginClick(delegate(bool callback)
        {
           
        });
        Hide();
    }

    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
