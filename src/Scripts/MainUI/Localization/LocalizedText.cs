/*
 * Shows the localized string for key, with up to two replace values, in a Text or TextMesh on the
 * same object. It subscribes to the manager's change event while enabled, and Start waits each
 * frame until the manager is ready before the first update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    public class LocalizedText : MonoBehaviour
    {
        public string key;
        public string replaceValue;
        public string replaceValue2;
        private Text text;
        private TextMesh textMesh;

        #region MonoBehaviour

        /// <summary>
        /// OnEnable runs before Start, so a change event may arrive before the components are
        /// cached; ChangeText's null checks cover that.
        /// </summary>
        private void OnEnable()
        {
            TSingleton<LocalizationManager>.Instance.OnLanguageSettingChangeEvent += OnLanguageChange;

        }

        private void OnDisable()
        {
            TSingleton<LocalizationManager>.Instance.OnLanguageSettingChangeEvent -= OnLanguageChange;

        }

        private IEnumerator Start()
        {
            text = GetComponent<Text>();
            textMesh = GetComponent<TextMesh>();
            while (!TSingleton<LocalizationManager>.Instance.GetIsReady())
            {
                yield return null;
            }
            ChangeText(key, replaceValue, replaceValue2);
        }
        #endregion
        #region PublicMethod

        public void OnLanguageChange()
        {
            ChangeText(key, replaceValue, replaceValue2);
        }
        private void ChangeText(string key, string replaceValue, string replaceValue2)
        {
            string Localixt = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(key, replaceValue, replaceValue2);
            // The missing-key fallback is not empty, so it is shown like a real value.
            if (text != null && !string.IsNullOrEmpty(Localixt))
            {
                text.text = Localixt;
            }
            if (textMesh != null && !string.IsNullOrEmpty(Localixt))
            {
                textMesh.text = Localixt;
            }
        }
        #endregion
    }
}
