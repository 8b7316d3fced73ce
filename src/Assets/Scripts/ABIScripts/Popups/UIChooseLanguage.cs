/*
 * Shows every language with a selection marker on the current one. When a language button is
 * pressed it moves the marker and passes the choice to the settings popup, which updates its label
 * and the localization manager. It then asks the home controller to recheck the starter pack sale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Localization;
public class UIChooseLanguage : ABIPlugins.SingletonPopup<UIChooseLanguage>{
	public Button btnClose;
	public List<GameObject> listImgSelect;
	public List<Text> listName;
	private int maxLanguage = 14; 
    void Start () {
        ((((this.btnClose.onClick)))).AddListener((()=>{this.ClickClose();}));
        this.listImgSelect[TSingleton<LocalizationManager>.Instance.GetLanguage()].SetActive(true);
        for(int i = 0; i < listName.Count; i ++)
        {
            listName[i].text = TSingleton<LocalizationManager>.Instance.languageName[i];
        }
    }
    public void Show() {
        base.Show(null, true, null);
    }
    void ClickClose(){
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        base.Hide();
    }
    /// <summary>
    /// indexLanguage is one-based: a button passing 3 selects listImgSelect[2] and LanguageSetting
    /// value 2.
    /// </summary>
    public void ClickLanguage(int indexLanguage){
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        DisableSelect();
        listImgSelect[indexLanguage-1].SetActive(true);
        ABIPlugins.SingletonPopup<UISetting>.Instance.ChangeLanguage(((LanguageSetting)(indexLanguage - 1)));
		Singleton<HomeController>.Instance.CheckStartpackSale ();
    }
    void DisableSelect(){
        for (int i = 0; i < maxLanguage; i++)
        {
            // The loop stops at the first active marker, so it relies on only one marker being
            // active at a time.
            if (listImgSelect[i].activeInHierarchy)
            {
                listImgSelect[i].SetActive(false);
                break;
            }
        }
    }
}
