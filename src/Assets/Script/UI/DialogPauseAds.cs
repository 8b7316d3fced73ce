/*
 * Popup shown while play is paused for an ad. Enabling it sets GAMESTATE.isPauseAds, and showing
 * it counts toward a daily boss quest. ClickResume restores the time scale, calls Relife, restarts
 * the bomb spawner for special skins and clears isPauseAds through the Hide callback.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class DialogPauseAds  : SingletonPopup<DialogPauseAds>
{
    public Button btnResume;

    private bool isClickResume;
    private void Start()
    {
        btnResume.onClick.AddListener(()=> ClickResume());
    }

    private void OnEnable()
    {
        GAMESTATE.isPauseAds = true;
    }

    public void Show()
    {
        DailyQuestManager.UpdateData(1, TypeDailyQuest.BOSS, 13);
        base.Show();
    }

    public void ClickResume()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        ItemManager.isPause = false;
        Time.timeScale = 1.0f;
        GameManager.Instance.Relife();
        isClickResume = true;
        if(ItemManager.isSpecialSkin)
            {
                SpawnEnemyBomb.instance.StartAction();
            }
        Hide(()=>GAMESTATE.isPauseAds = false);
    }
}
