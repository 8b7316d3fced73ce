/*
 * Checks the shipped JSON language tables against what the game shows. Texts reads a file straight
 * from Resources.Folder as the expected values. These are compared with on-screen labels and
 * LocalizationManager lookups at start, under the device or saved language, and after each choice
 * in the settings list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    // A language file as the game ships it.
    static Dictionary<string, string> Texts(LanguageSetting language) => JsonUtility
        .FromJson<LocalizationData>(File.ReadAllText(Path.Combine(Resources.Folder, language + ".json")))
        .items.ToDictionary(i => i.key, i => i.value);

    [Fact]
    public void LoadStartReadsTheLanguageTableIntoItsLabels()
    {
        Play.Fresh();
        SceneManager.Load("LoadStart");
        Text label = Play.Find<Text>("Loading");
        Assert.True(EngineLoop.RunUntil(() => TSingleton<LocalizationManager>.Instance.GetIsReady()));
        // Two frames after the table is ready let the scene's labels take their text.
        EngineLoop.Run(2);

        Assert.Equal("Level", label.text);
        LocalizationManager table = TSingleton<LocalizationManager>.Instance;
        Assert.Equal("Level 7", table.GetLocalizedValue(LocalizationKey.title_level_with_value, 7));
        // An unknown key returns this fixed text rather than throwing.
        Assert.Equal("Localized text not found", table.GetLocalizedValue("no_such_key"));
        Assert.Equal((int)LanguageSetting.English, PlayerPrefs.GetInt("Language"));
    }

    // A device in French starts in French; a saved choice (Japanese) wins over the device's language.
    [Fact]
    public void TheGameStartsInTheDevicesLanguageOrTheSavedOne()
    {
        // The device language is set before Home opens and reset in finally, so later tests start
        // in English even if an assertion fails.
        Application.systemLanguage = SystemLanguage.French;
        try
        {
            HomeController home = Play.Home();
            Assert.Equal(Texts(LanguageSetting.French)["title_firsttime"], home.txtFirsttime.text);
            Assert.Equal((int)LanguageSetting.French, PlayerPrefs.GetInt("Language"));

            // The prefs callback saves Japanese before Home loads, and the saved choice wins over
            // the French device language.
            home = Play.Home(prefs: () => PlayerPrefs.SetInt("Language", (int)LanguageSetting.Japanese));
            Assert.Equal(Texts(LanguageSetting.Japanese)["title_firsttime"], home.txtFirsttime.text);
        }
        finally { Application.systemLanguage = SystemLanguage.English; }
    }

    // Each language of the settings' list: its file holds every key of English.json, and Home's and the settings'
    // texts change to it.
    [Fact]
    public void EachLanguageChosenInTheSettingsHoldsEveryKeyAndChangesTheTexts()
    {
        HomeController home = Play.Home();
        home.btnService.onClick.Invoke();
        EngineLoop.Run(2);
        SingletonPopup<UIService>.Instance.btnSetting.onClick.Invoke();
        EngineLoop.Run(2);
        UISetting setting = SingletonPopup<UISetting>.Instance;
        setting.btnLanguage.onClick.Invoke();
        EngineLoop.Run(2);
        UIChooseLanguage list = SingletonPopup<UIChooseLanguage>.Instance;
        LocalizationManager table = TSingleton<LocalizationManager>.Instance;
        string[] keys = Texts(LanguageSetting.English).Keys.ToArray();

        foreach (LanguageSetting language in System.Enum.GetValues<LanguageSetting>())
        {
            // The list's index is one more than the language's enum value.
            list.ClickLanguage(1 + (int)language);
            Dictionary<string, string> texts = Texts(language);
            // Except leaves any English key missing from this language's file, so the list must
            // come back empty.
            Assert.Empty(keys.Except(texts.Keys));
            Assert.DoesNotContain(keys, k => table.GetLocalizedValue(k) == "Localized text not found");
            Assert.Equal(texts["title_firsttime"], home.txtFirsttime.text);
            // For Vietnamese the label must read "Tiếng Việt"; other languages use their
            // languageName entry.
            Assert.Equal(language == LanguageSetting.Vietnamese ? "Tiếng Việt" : table.languageName[(int)language], setting.txtLanguage.text);
        }
    }
}
