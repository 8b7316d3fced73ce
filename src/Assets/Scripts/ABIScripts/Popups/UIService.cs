/*
 * Service menu popup: Start wires each button to a handler, and most handlers play the click
 * sound, report a sub-menu index to analytics and open another popup or an external page. The home
 * avatar is hidden while this popup exists and shown again from OnDestroy. Facebook login state
 * decides between the invite or share action and the login popup. Whether the Facebook app is
 * installed, found through Android's package manager, decides between an app link and a web link
 * for the group page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ABIPlugins;
using Facebook.Unity;
using System.Collections;
using Localization;

public class UIService : ABIPlugins.SingletonPopup<UIService>
{
	public Button btnDailyGift;
	public Button btnInvite;
	public Button btnFanpage;
	public Button btnRate;
	public Button btnGift;
	public Button btnMore;
	public Button btnShareGame;
	public Button btnAbout;
	public Button btnYoutube;
	public Button btnSetting;

	private string shareSubject = "Hey my friend!";
	private string shareContent = "You will like this game: #Galaxy Attack Alien Shooter";
	private string gameLink = "https://short.example/share";
	private string imageName = "icon_512_v2.png";

	void Start ()
	{
		btnDailyGift.onClick.AddListener(ClickDailyGift);
		btnInvite.onClick.AddListener(ClickInviteFacebook);
		btnFanpage.onClick.AddListener(ClickFanpage);
		btnRate.onClick.AddListener(ClickRate);
		btnGift.onClick.AddListener(ClickGiftCode);
		btnMore.onClick.AddListener(ClickMore);
		btnShareGame.onClick.AddListener(ClickShareGame);
		btnAbout.onClick.AddListener(ClickAbout);
		btnYoutube.onClick.AddListener(ClickYoutube);
		btnSetting.onClick.AddListener(ClickSetting);
		Singleton<HomeController>.Instance.CheckShowAvatar(false);
	}
	void OnDestroy()
	{
		ItemManager.isHome = true;
		// isHome was just set to true, so the avatar comes back unless the VIP popup is showing.
		if(ItemManager.isHome && !ItemManager.isVipShow)
		{
			Singleton<HomeController>.Instance.CheckShowAvatar(true);
		}
	}
	public void Show()
	{
		base.Show(null, true, null);
	}
	void ClickYoutube()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		Application.OpenURL ("https://www.youtube.com/channel/CHANNEL_ID");
	}
	void ClickSetting()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		ABIPlugins.SingletonPopup<UISetting>.Instance.Show();
	}
	void ClickDailyGift()
	{
	    Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		ItemManager.isHome = true;
		ABIPlugins.SingletonPopup<UIDailyGiftNew>.Instance.Show(HomeController.dayReturn, true);
 		// Analytics sub-menu indices run from 1 to 7 across the daily gift, invite, fan page,
 		// rate, gift code, more and share handlers.
 		Singleton<AnalysticManager>.Instance.SubMenuAction(1);
	}

	public void ClickInviteFacebook()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        if (FB.IsLoggedIn)
        {
            SingletonPopup<UiInviteFr>.Instance.Show();
        }
        else
        {
            SingletonPopup<PopupLoginFB>.Instance.Show();
        }

         Singleton<AnalysticManager>.Instance.SubMenuAction(2);
    }

    /// <summary>
    /// Walks the installed package list through the Android Java bridge and returns true on the
    /// first package name equal to the argument, or false after the whole list; the
    /// AndroidJavaClass calls need the Android player.
    /// </summary>
    bool checkPackageAppIsPresent(string package){

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity  = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

		AndroidJavaObject appList= packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int num=appList.Call<int>("size");
		for(int i=0; i < num; i++)
		{
			AndroidJavaObject appInfo= appList.Call<AndroidJavaObject>("get", i);
			string packageNew = appInfo.Get<string>("packageName");

			if( packageNew.CompareTo(package) == 0 ) {
				return true;
			}
		}

		return false;
	}
	public void ClickFanpage()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		if (checkPackageAppIsPresent ("com.facebook.katana")) {
			Application.OpenURL("fb://group/GROUP_ID");
		} else {
			Application.OpenURL("https://www.facebook.com/groups/GROUP_ID");

		}
		Singleton<AnalysticManager>.Instance.SubMenuAction(3);
	}
	public void ClickRate()
	{
		Singleton<AnalysticManager>.Instance.SubMenuAction(4);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		Application.OpenURL("market://details?id=com.example.galaxyattack");
	}
	public void ClickGiftCode()
	{
	      Singleton<HomeController>.Instance.CheckShowAvatar(true);
		Singleton<AnalysticManager>.Instance.SubMenuAction(5);
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
 		// The gift code dialog opens in the hide callback, so it appears only after this popup has
 		// finished hiding.
 		Hide(()=>{
			ABIPlugins.SingletonPopup<UIDialogGiftCode>.Instance.Show();
		});
	}

	public void ClickMore()
	{
		ItemManager.isHome = true;
		Singleton<AnalysticManager>.Instance.SubMenuAction(6);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        ABIPlugins.SingletonPopup<ABIPlugins.MoreAdsControllerPopup>.Instance.Show();
	}

	public void ClickShareGame()
	{
		ItemManager.isHome = true;
		// Logged-in players share a link and earn progress on the social daily quest; other
		// players see the avatar again, and the login popup opens after this popup hides.
		if (FB.IsLoggedIn)
		{
			Singleton<AnalysticManager>.Instance.SubMenuAction(7);
			Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
			StartCoroutine(ShareScreenshot());
			DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 36);	
		}
		else
		{
			Hide(() => {
			Singleton<HomeController>.Instance.CheckShowAvatar(true);
				ABIPlugins.SingletonPopup<PopupLoginFB>.Instance.Show();
			});    
		}
	}

	public void ClickAbout()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
		ABIPlugins.SingletonPopup<AboutUs>.Instance.Show();
	}

	IEnumerator ShareScreenshot()
	{
		// Waits for the end of the frame before calling the Facebook share dialog; the result
		// callback only logs the error and the raw result.
		yield return new WaitForEndOfFrame ();
		string strLink = string.Empty; 
		strLink = "https://play.google.com/store/apps/details?id=com.example.galaxyattack&hl=en";

        FB.ShareLink( new System.Uri("http://blog.example/2018/07/galaxy-attack-alien-shooter.html"),
                     string.Empty, string.Empty,
                     new System.Uri("http://images.example/data/out/86/5918348-image.jpg"),
                 delegate (IShareResult result) {
                 Debug.Log( "Error " + result.Error );
                 Debug.Log( result.RawResult );
                 });
     }
		
	/// <summary>
	/// Returns a texture holding only the sprite's pixels. When the sprite's rect width differs
	/// from its texture's width, as for a sprite packed in an atlas, the textureRect region is
	/// copied into a new texture: a 64x64 sprite in a 1024x1024 atlas gives a new 64x64 texture.
	/// Otherwise the sprite's own texture object is returned; only the widths are compared.
	/// </summary>
	public static Texture2D textureFromSprite(Sprite sprite){
		if(sprite.rect.width != sprite.texture.width){
			Texture2D newText = new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
			Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,                     
				(int)sprite.textureRect.y,                             
				(int)sprite.textureRect.width,           
				(int)sprite.textureRect.height); 
			newText.SetPixels(newColors);
			newText.Apply(); 
			return newText;
		} else 
			return sprite.texture;
	}
}
