/*
 * Switches the level-select screen among the campaign, endless and boss groups. Each switch shows
 * one group and gives its button ImageChange index 1, while the other buttons get 0. Start opens
 * the tab chosen by the static indexBeginShow: 0 is campaign, 1 is endless and anything else is
 * boss. Button handlers are attached only after a two-second delay. The boss tab and the endless
 * start button both require a saved Level of at least 4. Starting endless offers to continue when
 * SaveGameNew is 1, resets state otherwise, and then loads the LoadingEndLess scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ABIPlugins;
using Localization;

public class ChoselevelManager : MonoBehaviour
{

    public GameObject groupBoss;
    public GameObject groupCampaign;

    public EventClickButton btnBoss;
    public EventClickButton btnCampaign;

    

    public GameObject groupEndless;
    public EventClickButton btnEndless;

    public EventClickButton startEndless;

    /// <summary>
    /// Static, so the value stays set across scene loads; assign it before this scene starts to
    /// pick the opening tab.
    /// </summary>
    public static int indexBeginShow = 0;



    void Start()
    {
        // The opening tab goes through the same handler as a click, so it plays the click sound.
        // With indexBeginShow above 1 and Level under 4, only the dialog appears and no group is
        // switched.
        switch (indexBeginShow)
        {
            case 0:
                HandleEventManagerOnClickCampaign();
                break;
            case 1:
                HandleEventManagerOnClickEndless();
                break;
            default:
                HandleEventManagerOnClickBoss();
                break;
        }
        StartCoroutine(ActiveClick());
    }
    IEnumerator ActiveClick()
    {
        // Clicks during the first two seconds reach no handler, because the subscriptions are
        // added only after the wait.
        yield return new WaitForSeconds(2);

        btnBoss.OnClickButton += HandleEventManagerOnClickBoss;
        btnCampaign.OnClickButton += HandleEventManagerOnClickCampaign;
        btnEndless.OnClickButton += HandleEventManagerOnClickEndless;
        startEndless.OnClickButton += HandleEventManagerOnClickOffline;
    }

    public void HandleEventManagerOnClickBoss()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // PlayerPrefs.GetInt returns 0 for an unset key, so a new player gets the message asking
        // them to pass 3 campaign levels.
        if (PlayerPrefs.GetInt("Level") < 4)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 3));
            return;
        }
        groupBoss.SetActive(true);
        groupCampaign.SetActive(false);
        groupEndless.SetActive(false);
        btnBoss.gameObject.GetComponent<ImageChange>().ChangeImage(1);
        btnCampaign.gameObject.GetComponent<ImageChange>().ChangeImage(0);
        btnEndless.gameObject.GetComponent<ImageChange>().ChangeImage(0);
    }
    public void HandleEventManagerOnClickCampaign()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        groupBoss.SetActive(false);
        groupCampaign.SetActive(true);
        groupEndless.SetActive(false);
        btnBoss.gameObject.GetComponent<ImageChange>().ChangeImage(0);
        btnCampaign.gameObject.GetComponent<ImageChange>().ChangeImage(1);
        btnEndless.gameObject.GetComponent<ImageChange>().ChangeImage(0);
    }
    public void HandleEventManagerOnClickEndless()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        groupBoss.SetActive(false);
        groupCampaign.SetActive(false);
        groupEndless.SetActive(true);
        btnBoss.gameObject.GetComponent<ImageChange>().ChangeImage(0);
        btnCampaign.gameObject.GetComponent<ImageChange>().ChangeImage(0);
        btnEndless.gameObject.GetComponent<ImageChange>().ChangeImage(1);
    }


    private void HandleEventManagerOnClickOffline()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (PlayerPrefs.GetInt("Level") < 4)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 3));
        }
        else
        {
            // SaveGameNew 1 marks a saved endless run. Confirming keeps it and loads the scene.
            // Declining clears the flag and resets DialogItemManager.check and relifeInlevel
            // before loading.
            if(PlayerPrefs.GetInt("SaveGameNew",0)==1){
                SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_you_want_continue"), delegate
                {
                    PlayerPrefs.SetInt("SaveGameNew", 1);
                    Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
                }, delegate
                {
                    Debug.Log("Nooooooo");
                    DialogItemManager.check = true;
                    PlayerPrefs.SetInt("SaveGameNew", 0);
                    GameManager.relifeInlevel = false;
                    Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
                });
            }else{
                // With no saved run the same reset happens, and difficultLevelCampaign is also set
                // to 0.
                DialogItemManager.check = true;
                PlayerPrefs.SetInt("SaveGameNew", 0);
                GameManager.relifeInlevel = false;
                GameManager.difficultLevelCampaign = 0;
                Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
            }
        }
    }
}
