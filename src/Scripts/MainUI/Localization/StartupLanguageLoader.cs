/*
 * Fixes the frame rate at 60, waits each frame until localization is ready, then enables the
 * achievement, item and daily quest managers and opens Level for a first-time tutorial player or
 * Home otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Localization
{
    public class StartupLanguageLoader : MonoBehaviour
    {
        public AchivermentManager achivermentManager;
        public ItemManager itemManager;
        public DailyQuestManager dailyQuestManager;
        public Rentmanager rentManager;
        public const float maxDelayTimeBeforeLoad = 3.0f;
        public string firstScenceName;

        private void Awake()
        {
            Application.targetFrameRate = 60;
        }

        private IEnumerator Start()
        {
            while (!TSingleton<LocalizationManager>.Instance.GetIsReady())
            {
                yield return null;
            }
            LoadNextScene();
        }

        private void LoadNextScene()
        {
            GameContext.Instance.isTutorial = Player.IsFirstToutorial();
            // These references come from the inspector and must be assigned; enabling them here
            // keeps them idle until localization is ready.
            achivermentManager.enabled = true;
            itemManager.enabled = true;
            dailyQuestManager.enabled = true;
            if (GameContext.Instance.isTutorial)
            {
                SceneManager.LoadScene("Level");
            }
            else
            {
                SceneManager.LoadScene("Home");
            }
        }
    }
}
