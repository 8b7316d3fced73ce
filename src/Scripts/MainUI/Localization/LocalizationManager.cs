/*
 * Loads the strings for the chosen language and returns them by key. The language index lives in
 * PlayerPrefs and is taken from the device language on first run; its LanguageSetting name is the
 * Resources text asset whose JSON JsonUtility reads into LocalizationData, then into a dictionary.
 * Start does the first load, after which isReady lets waiting components go on and
 * OnLanguageSettingChangeEvent tells them to refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    /// <summary>
    /// JsonUtility expects a root object with an items array of key and value pairs.
    /// </summary>
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }


    public class LocalizationManager : TSingleton<LocalizationManager>
    {
        public string[] languageName = new string[] { "English", "Bahasa Indonesia", "Português", "日本語", "中文", "Español", "Русский", "한국어", "Italiano", "Deutsch", "Français","Vietnamese","Thai","Turkish" };
        public const string PREFS_LANGUAGE_SETTING = "langSettings";
        public OnLanguageChangeDelegate OnLanguageSettingChangeEvent;
        Dictionary<string, string> localizedText;
        private bool isReady = false;

        string missingTextString = "Localized text not found";

        #region MonoBehaviour

        void Start()
        {
            string lang = LoadLanguageSetting();

            LoadLocalizedText(lang);
        }

        /// <summary>
        /// Only when no language is stored yet (-1) is the device language mapped; unlisted
        /// languages become English, and the choice is saved so later calls keep it.
        /// </summary>
        void CheckDeviceSetting()
        {
            if (GetLanguage() == -1)
            {
                LanguageSetting lang = LanguageSetting.English;
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.English:
                        lang = LanguageSetting.English;
                        break;

                    case SystemLanguage.Indonesian:
                        lang = LanguageSetting.Indonesian;
                        break;

                    case SystemLanguage.Portuguese:
                        lang = LanguageSetting.Portuguese;
                        break;

                    case SystemLanguage.Japanese:
                        lang = LanguageSetting.Japanese;
                        break;

                    case SystemLanguage.Chinese:
                        lang = LanguageSetting.Chinese;
                        break;

                    case SystemLanguage.Spanish:
                        lang = LanguageSetting.Spanish;
                        break;

                    case SystemLanguage.Russian:
                        lang = LanguageSetting.Russian;
                        break;

                    case SystemLanguage.Korean:
                        lang = LanguageSetting.Korean;
                        break;

                    case SystemLanguage.Italian:
                        lang = LanguageSetting.Italian;
                        break;

                    case SystemLanguage.German:
                        lang = LanguageSetting.German;
                        break;

                    case SystemLanguage.French:
                        lang = LanguageSetting.French;
                        break;

                    case SystemLanguage.Vietnamese:
                        lang = LanguageSetting.Vietnamese;
                        break;
                    case SystemLanguage.Thai:
                        lang = LanguageSetting.Thai;
                        break;
                    case SystemLanguage.Turkish:
                        lang = LanguageSetting.Turkish;
                        break;
                    default:
                        lang = LanguageSetting.English;
                        break;
                }
                SetLanguage((int)lang);
            }
        }
        #endregion

        #region PublicMethod

        public string GetLocalizedValue(LocalizationKey key)
        {
            return GetLocalizedValue(key.ToString());
        }
        
        /// <summary>
        /// Inserts up to two values into {0} and {1}; a null value inserts nothing, and text with a
        /// higher placeholder or unescaped braces throws FormatException.
        /// </summary>
        public string GetLocalizedValue(LocalizationKey key, object replaceValue = null, object replaceValue2 = null)
        {
            string result = GetLocalizedValue(key);
            result = string.Format(result, replaceValue, replaceValue2);
            return result;
        }

        /// <summary>
        /// Needs LoadLocalizedText to have run, since the dictionary is null before. A missing key
        /// logs an error and returns the fallback text, which has no placeholders.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string result = missingTextString;
            if (localizedText.ContainsKey(key))
            {
                result = localizedText[key];
            }
            else
            {
                Debug.LogError("Can not find localized text with key: " + key);
            }

            return result;
        }

        public string GetLocalizedValue(string key, object replaceValue = null, object replaceValue2 = null)
        {
            string result = GetLocalizedValue(key);
            result = string.Format(result, replaceValue, replaceValue2);
            return result;
        }

        public void ReloadLanguageData()
        {
            string lang = LoadLanguageSetting();
            LoadLocalizedText(lang);
        }

        /// <summary>
        /// The reload fires OnLanguageSettingChangeEvent, so subscribed LocalizedText components
        /// refresh.
        /// </summary>
        public void ChangeLaguage(LanguageSetting lang)
        {
            SetLanguage((int)lang);
            ReloadLanguageData();
        }

        /// <summary>
        /// Returns the enum name, for example Vietnamese, used as the resource file name; a stored
        /// index matching no member yields its digits.
        /// </summary>
        public string LoadLanguageSetting()
        {
            CheckDeviceSetting();
            return ((LanguageSetting)GetLanguage()).ToString();
        }

        public bool GetIsReady()
        {
            return isReady;
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// Load data from file
        /// </summary>
        /// <param name="jsonFileName"></param>
        void LoadLocalizedText(string jsonFileName)
        {
            // A new dictionary replaces the old one, so switching language drops every previous
            // key.
            localizedText = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(jsonFileName))
            {
                Debug.Log("A:"+ jsonFileName);
                // A missing asset makes pData null and reading text throws.
                TextAsset pData = Resources.Load<TextAsset>(jsonFileName);
                string dataAsJson = pData.text;
                LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

                //Convert data to dictionaries
                for (int i = 0; i < loadedData.items.Length; i++)
                {
                    // On duplicate keys the first entry is kept and later ones ignored.
                    if (!localizedText.ContainsKey(loadedData.items[i].key.ToString()))
                    {
                        localizedText.Add(loadedData.items[i].key.ToString(), loadedData.items[i].value);
                    }
                    else
                    {
                    }
                }

                if (OnLanguageSettingChangeEvent != null)
                {
                    OnLanguageSettingChangeEvent();
                }
            }
            else
            {
                Debug.LogError("Can not find file!" + jsonFileName);
            }
            // Set on the empty-name path too, so waiting components never block.
            isReady = true;
        }

        /// <summary>
        /// Stored under the Language key; GetLanguage returns -1 while nothing is stored.
        /// </summary>
        public void SetLanguage(int index)
        {
            PlayerPrefs.SetInt("Language", index);
        }

        public int GetLanguage()
        {
            int index = PlayerPrefs.GetInt("Language", -1);
            return index;
        }
        #endregion
    }
}
