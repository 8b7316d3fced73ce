namespace Localization
{
    // The order of LocalizationManager.languageName; the name is the language file under Resources.
    public enum LanguageSetting
    {
        English,
        Indonesian,
        Portuguese,
        Japanese,
        Chinese,
        Spanish,
        Russian,
        Korean,
        Italian,
        German,
        French,
        Vietnamese,
        Thai,
        Turkish
    }
}
