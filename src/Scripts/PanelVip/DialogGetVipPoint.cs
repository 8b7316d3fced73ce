/*
 * Popup that shows how many VIP points the player received and their current VIP level, with one
 * button to close it and one to open the Vip scene.
 */
using ABIPlugins;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogGetVipPoint : ABIPlugins.SingletonPopup<DialogGetVipPoint>
{
    public Button btnOk;
    public Button btnDetail;
    public Text txtGetPoint;
    public Text txtVip;

    void Start ()
    {
	    btnOk.onClick.AddListener(() =>
        {
            ClickOk();
        });
	    btnDetail.onClick.AddListener(() =>
        {
            ClickDetail();
        });
	}

    public void Show(int vipPoint)
    {
        txtGetPoint.text =
            Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip, vipPoint);
        // The level is read from the Vip preference and defaults to 0 when that preference was
        // never set.
        txtVip.text = "Vip " + PlayerPrefs.GetInt("Vip", 0).ToString();
        Show(null,true);
    }
    void ClickOk()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    void ClickDetail()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The scene loads only after this dialog has finished hiding. When the in-app dialog is
        // flagged as shown, the load also waits until that dialog has hidden.
        Hide(()=>
        {
            ItemManager.isHome = false;
            if (ItemManager.isDialogInappShow)
            {
                SingletonPopup<DialogInapp>.Instance.Hide(()=>
                {
                    Singleton<WaitScene>.Instance.LoadScene("Vip");
                });
            }
            else
                Singleton<WaitScene>.Instance.LoadScene("Vip");
        });
    }
}
