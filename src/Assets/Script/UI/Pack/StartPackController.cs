/*
 * Start-pack popup built on SingletonPopup. Show opens it through the base Show overload. Hide is
 * wired to the close button in Start and plays a click sound before the base hide.
 */
using ABIPlugins;
using Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartPackController : SingletonPopup<StartPackController>
{
    public List<UIElementStartpack> listPack;
    public Button btnClose;
    private List<int> listPackBuyed;
    bool isEnough;
    int random;

    // Use this for initialization
    void Start()
    {
        btnClose.onClick.AddListener(Hide);
    }
    public void Show()
    {
        Show (null, true, null);
    }
	
    public void Hide()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        base.Hide();
    }
}
