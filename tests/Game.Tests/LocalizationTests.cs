using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void LoadStartReadsTheLanguageTableIntoItsLabels()
    {
        Play.Fresh();
        SceneManager.Load("LoadStart");
        Text label = Play.Find<Text>("Loading");
        Assert.True(EngineLoop.RunUntil(() => TSingleton<LocalizationManager>.Instance.GetIsReady()));
        EngineLoop.Run(2);

        Assert.Equal("Level", label.text);
        LocalizationManager table = TSingleton<LocalizationManager>.Instance;
        Assert.Equal("Level 7", table.GetLocalizedValue(LocalizationKey.title_level_with_value, 7));
        Assert.Equal("Localized text not found", table.GetLocalizedValue("no_such_key"));
        Assert.Equal((int)LanguageSetting.English, PlayerPrefs.GetInt("Language"));
    }
}
