// The start, the player's state, Home, popups, back key, settings, loading and the reward overlay.
using System;
using System.Linq;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// The name of the scene that is active right now. The tests poll it to see where a button led.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    static HomeController StartAtHome(int level = 5) => Play.Home(level);

    /// <summary>
    /// Each popup type is one instance kept by ABIPlugins.SingletonPopup, so the same object is
    /// read before and after it shows.
    /// </summary>
    static T Popup<T>() where T : MonoBehaviour => ABIPlugins.SingletonPopup<T>.Instance;

    [Fact]
    public void StartGoesHomeAfterTheLanguageTableOrToTheTutorialLevelTheFirstTime()
    {
        HomeController home = StartAtHome();
        Assert.True(TSingleton<LocalizationManager>.Instance.GetIsReady());
        // The history holds exactly these two scenes, so nothing came between the start and Home.
        Assert.Equal(new[] { "LoadStart", "Home" }, SceneManager.History);
        Assert.True(Play.Find<ItemManager>().enabled);
        Assert.Equal("Lv 5", home.txtLevelMax.text);

        // Fresh resets the state that StartAtHome created. A new player starting from LoadStart is
        // taken to the tutorial Level, not to Home.
        Play.Fresh();
        SceneManager.LoadScene("LoadStart");
        Play.Until(() => Scene == "Level");
        Assert.True(GameContext.Instance.isTutorial);
    }

    [Fact]
    public void GoldAndCrystalChangeThroughGoldInappAndASpendBeyondTheBalanceIsRefused()
    {
        StartAtHome();
        PlayerPrefs.SetInt("Gold", 1000);
        GoldInapp gold = Play.Find<GoldInapp>();
        // 1000 - 400 leaves 600. CheckGold(601) is false, and a spend of 601 changes nothing.
        gold.UpdateGold(-400, SpendGold.Spin);
        Assert.Equal(600, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("600", gold.txtGold.text);
        Assert.False(gold.CheckGold(601));
        gold.UpdateGold(-601, SpendGold.Spin);
        Assert.Equal(600, PlayerPrefs.GetInt("Gold"));
        gold.UpdateCrystal(5, CollectCrystal.DailyGift);
        Assert.True(gold.CheckCrystal(5));

        // Encoded values keep what was written, and a missing one reads as none.
        ItemManager items = Play.Find<ItemManager>();
        items.AddEpicChest(3);
        Assert.Equal(3, items.GetEpicChest());
        // The stored string differs from the plain number, yet GetEpicChest reads back 3.
        Assert.NotEqual("3", PlayerPrefs.GetString("EpicChest"));
        Assert.Equal(0, items.ReadCode("NoSuchKey"));
    }

    [Fact]
    public void HomeCountsTheDailyReturnOpensTheDailyGiftAndItsButtonsLoadTheirScenes()
    {
        DateTime now = DateTime.Now;
        HomeController home = Play.Home(5, () =>
        {
            // The last visit is set to yesterday, so this start counts as a new day: DayReturn
            // goes from 3 to 4 and DayNew becomes today.
            PlayerPrefs.SetInt("YearNew", now.AddDays(-1).Year);
            PlayerPrefs.SetInt("DayNew", now.AddDays(-1).DayOfYear);
            PlayerPrefs.SetInt("DayReturn", 3);
        });
        Assert.Equal(4, PlayerPrefs.GetInt("DayReturn"));
        Assert.Equal(now.DayOfYear, PlayerPrefs.GetInt("DayNew"));
        Assert.Equal(1, PlayerPrefs.GetInt("AllDayReturn"));
        Assert.True(Popup<UIDailyGiftNew>().gameObject.activeSelf);

        home.btnClan.onClick.Invoke();
        Assert.True(Popup<DialogConfirm>().gameObject.activeSelf);
        // A level 5 player is kept on Home with this message. The clan tests start at 40.
        Assert.Equal("Pass level 20 of the campaign first!", Popup<DialogConfirm>().txtMessage.text);
        Assert.Equal("Home", Scene);

        home.btnDailyTask.onClick.Invoke();
        Play.Until(() => Scene == "DailyTask");
    }

    [Fact]
    public void PopupsKeepTheirStackAndTheConfirmAndWaitingDialogsRunTheirActions()
    {
        StartAtHome();
        var stack = ABIPlugins.PopupManager.Instance.popupStacks;
        int yes = 0, no = 0;
        Popup<UIWating>().Show();
        Assert.True(GAMESTATE.isWaitting);
        // The confirmation stacks on top of the waiting popup. Pressing No runs only the no action
        // and leaves the waiting popup on top.
        Popup<DialogConfirm>().Show("Sure?", () => yes++, () => no++);
        Assert.Same(Popup<DialogConfirm>(), stack.Peek());
        Popup<DialogConfirm>().btnNo.onClick.Invoke();
        Assert.Equal((0, 1), (yes, no));
        Assert.Same(Popup<UIWating>(), stack.Peek());

        // An error hides the waiting popup and shows it; its OK runs the caller's action.
        Popup<UIWating>().Hide("Server down", () => yes++);
        Assert.False(GAMESTATE.isWaitting);
        Assert.Equal("Server down", Popup<DialogConfirm>().txtMessage.text);
        Popup<DialogConfirm>().btnYes.onClick.Invoke();
        Assert.Equal(1, yes);
        Assert.Empty(stack);
    }

    [Fact]
    public void BackKeyOnHomeAsksToQuitAndElsewhereGoesBack()
    {
        StartAtHome();
        // The key is held up for one frame and then cleared, so it is read as one press.
        Input.KeysUp.Add(KeyCode.Escape);
        EngineLoop.Run(1);
        Input.KeysUp.Clear();
        Assert.Equal("Do you want to quit the game?", Popup<DialogConfirm>().txtMessage.text);
        Popup<DialogConfirm>().btnYes.onClick.Invoke();
        Assert.True(Application.QuitRequested);

        Play.Find<HomeController>().btnDailyTask.onClick.Invoke();
        Play.Until(() => Scene == "DailyTask");
        EngineLoop.Run(2);
        // Two frames first let DailyTask finish loading. Escape there goes back to Home instead of
        // asking to quit.
        Input.KeysUp.Add(KeyCode.Escape);
        EngineLoop.Run(1);
        Input.KeysUp.Clear();
        Play.Until(() => Scene == "Home");
    }

    [Fact]
    public void SettingsTurnSoundOffAndTheLanguageChangesTheTextsOnScreen()
    {
        HomeController home = StartAtHome();
        home.btnService.onClick.Invoke();
        EngineLoop.Run(2);
        UIService service = Popup<UIService>();
        service.btnRate.onClick.Invoke();
        service.btnFanpage.onClick.Invoke();
        Assert.Contains("market://details?id=com.example.galaxyattack", Application.OpenedUrls);
        Assert.Contains("https://www.facebook.com/groups/GROUP_ID", Application.OpenedUrls);
        service.btnSetting.onClick.Invoke();
        EngineLoop.Run(2);
        UISetting setting = Popup<UISetting>();
        // Sound off is stored as 0 and sets the mixer's SFX_Volume to -80 dB.
        setting.btnSound.onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Singleton<SoundManager>.Instance.mixer.GetFloat("SFX_Volume", out float sfx);
        Assert.Equal(-80f, sfx);
        bool drag = ItemManager.isDrag;
        // The control button flips the stored IsTouch value against ItemManager.isDrag. The
        // position button is usable only when the new value is not drag.
        setting.btnControl.onClick.Invoke();
        Assert.Equal(drag ? 0 : 1, PlayerPrefs.GetInt("IsTouch"));
        Assert.Equal(!drag, setting.btnPosition.interactable);

        // A label created after the language table is ready still shows the current language's
        // text for its key.
        LocalizedText label = new GameObject("Label", typeof(Text)).AddComponent<LocalizedText>();
        label.key = "btn_buy";
        EngineLoop.Run(2);
        Assert.Equal("Buy", label.GetComponent<Text>().text);
        setting.btnLanguage.onClick.Invoke();
        EngineLoop.Run(2);
        // The language list is offset by one from LanguageSetting, so choosing Vietnamese passes
        // its value plus one. The stored Language value is the enum value itself.
        Popup<UIChooseLanguage>().ClickLanguage(1 + (int)LanguageSetting.Vietnamese);
        Assert.Equal("Mua", label.GetComponent<Text>().text);
        Assert.Equal("Tiếng Việt", setting.txtLanguage.text);
        Assert.Equal((int)LanguageSetting.Vietnamese, PlayerPrefs.GetInt("Language"));
    }

    [Fact]
    public void LoadingShowsItsProgressAndOpensItsScene()
    {
        Play.Fresh();
        Play.Scene("LoadingBoss");
        Image bar = Play.Find<LoadingController>().GetComponent<Image>();
        EngineLoop.Run(1);
        // One frame in, the bar is partly filled: more than 1% and less than 99%.
        Assert.InRange(bar.fillAmount, 0.01f, 0.99f);
        Play.Until(() => Scene == "BossCampaign");
    }

    [Fact]
    public void RewardOverlayShowsTheRewardAfterItsAnimationAndClosesOnClaim()
    {
        StartAtHome();
        UIRewardAll reward = UIRewardAll.instance;
        reward.ShowGold(2500);
        Assert.True(reward.uiReward.activeSelf);
        // The result panel appears only after the animation, which is over within 1.5 seconds.
        EngineLoop.RunSeconds(1.5f);
        Assert.True(reward.uiRewardResult.activeSelf);
        // The 2500 gold reward is shown as "2,500".
        Assert.Equal("2,500", reward.itemReward[0].txtValue.text);
        reward.ClickClaim();
        Assert.False(reward.uiRewardResult.activeSelf);
    }
}
