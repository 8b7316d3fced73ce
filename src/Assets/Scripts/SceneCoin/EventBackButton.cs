/*
 * Handles back presses for each scene from one method, with the branch chosen by the inspector-set
 * type field; Update also calls that method when Escape is released, and it is public so a UI
 * button can call it too. HandlerClick first plays the click sound and runs steps shared by every
 * type: it ignores the press during a gold animation or the daily gift, and closes either reward
 * panel. It then takes the branch for the current type. Most branches call
 * PopupManager.SequenceHidePopup and leave the scene through WaitScene only when that call returns
 * false, so one press closes a popup and a later press navigates. Branches read and write static
 * state on ItemManager, GameManager, RoomManager and DailyQuestManager that other scenes also use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Localization;
using ABIPlugins;
using Firebase.Analytics;

public class EventBackButton : Singleton<EventBackButton>
{
	/// <summary>
	/// Selects the branch in HandlerClick. Values 0 to 18 each have a branch, with 1 and 4 sharing
	/// one. Any other value makes a press do nothing beyond the shared steps before the type
	/// checks.
	/// </summary>
	public int type = 0;
	public GameObject[] listObj;
	/// <summary>
	/// Read only by types 3 and 11. When true, a press after the game has left the Playing state
	/// may leave the scene. When false, type 3 only takes the save-me path and type 11 loads
	/// nothing.
	/// </summary>
	public bool endGameSuccess = false;
	public SoundFollow sound;

    bool CloseObjInList()
    {
        for (int i = 0; i < listObj.Length; i++)
        {
            if (listObj[i].activeSelf)
            {
                listObj[i].SetActive(false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each guard that returns ends the press, so the order of the checks decides which layer one
    /// press closes. The reward panels come before any type-specific popup or scene change.
    /// </summary>
    public void HandlerClick()
    {
        // The click sound plays before any guard, so a press that is ignored is still audible.
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // While a gold-receive animation or the daily gift is showing, back is ignored entirely.
        if (ItemManager.isAnimGoldReceive)
            return;

        if (ItemManager.isShowDailyGift)
            return;
        // The two reward panels close one per press, uiReward first, before the type is looked at.
        if (UIRewardAll.instance.uiReward.activeInHierarchy)
        {
            UIRewardAll.instance.uiReward.SetActive(false);
            return;
        }

        if (UIRewardAll.instance.uiRewardResult.activeInHierarchy)
        {
            UIRewardAll.instance.uiRewardResult.SetActive(false);
            return;
        }

        // Type 0 checks, in order, the chat panel, the spin and chest states and the popups, and
        // only then asks to quit.
        if (type == 0)
        {
            if (ChatPanelManager.Instance.isShowed)
            {
                ChatPanelManager.Instance.OnHideClick();
                return;
            }

            // Spinning and chest opening block back, while just staying on the spin screen makes
            // back close it.
            if (HomeController.Instance.isSpinning)
                return;

            if (HomeController.Instance.isOpenChest)
                return;

            if (HomeController.Instance.isStaySpin)
            {
                SingletonPopup<SpinController>.Instance.CloseAbout();
                return;
            }

            if (GAMESTATE.isWaitting)
                return;

            // Only when SequenceHidePopup returns false is the quit dialog shown. Application.Quit
            // runs only from that dialog's confirm delegate.
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.popup_quit_game), delegate
                {
                    Application.Quit();
                });
            }
        }
        else if (type == 1 || type == 4)
        {
            // When shipRecommend is non-zero and UIChooseLevel.instance exists, the press goes to
            // the recommend-gun popup's ClickClose instead of leaving to Home.
            if (ItemManager.shipRecommend != 0 && UIChooseLevel.instance != null)
            {
                SingletonPopup<UIRecommnedGun>.Instance.ClickClose();
                return;
            }
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("Home");
            }

        }
        else if (type == 2)
        {
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                // Type 2 zeroes the three try-now values on every press that gets past the popups,
                // before deciding whether a skin panel or the scene closes.
                ItemManager.skinTryNow = 0;
                ItemManager.shipTryNow = 0;
                ItemManager.miniShipTryNow = 0;
                Debug.Log("Back");
                // Only the first active skin panel, in the order 1, 2, 3, 5, 4, 6, 7, 8, is hidden
                // per press, together with HideUiMainSkin. A press with none of them active leaves
                // the upgrade scene.
                if (Singleton<IconPickUpgrade>.Instance.skin1.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin1.SetActive(false);
                    
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin2.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin2.SetActive(false);
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin3.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin3.SetActive(false);
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin5.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin5.SetActive(false);
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin4.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin4.SetActive(false);
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin6.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin6.SetActive(false);
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin7.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin7.SetActive(false);
                }
                else if (Singleton<IconPickUpgrade>.Instance.skin8.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin8.SetActive(false);
                }
                else
                {
                    // isBackSelectLV picks where the press returns: true goes to ChoseLevel and
                    // false goes to Home. isInUpgrade is cleared either way.
                    if (ItemManager.isBackSelectLV)
                    {
                        Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                    }
                    else
                    {
                        Singleton<WaitScene>.Instance.LoadScene("Home");
                    }
                    ItemManager.isInUpgrade = false;
                }

            }
               
        }
        else if (type == 3)
        {
            Debug.Log("UNITYBUG VAO DAY 1");
            // Type 3 ignores back completely during the tutorial.
            if (GameContext.Instance.isTutorial)
            {
                Debug.Log("UNITYBUG VAO DAY 2");
                return;
            }

            Debug.Log("UNITYBUG VAO DAY 3" + ABIPlugins.PopupManager.Instance.popupStacks.Count);
            // If a popup other than UIPause is on top of the ABIPlugins stack, only that popup is
            // handled: a DialogPauseAds resumes through its ClickResume, and any other popup is
            // hidden. An empty stack or a UIPause on top falls through to the gameplay checks.
            if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0 && ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<UIPause>() == null)
            {
                if (ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<DialogPauseAds>() != null)
                {
                    var dialog = ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<DialogPauseAds>();
                    dialog.ClickResume();
                }
                else
                {
                    ABIPlugins.PopupManager.Instance.popupStacks.Peek().Hide();
                }
                

            }
            else
            {
                Debug.Log("UNITYBUG VAO DAY 5");
                // An open save-me dialog is skipped through UISaveMe, and the press ends there.
                if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
                {
                    Debug.Log("UNITYBUG VAO DAY 6");
                    UISaveMe.instance.ClickSkip();
                    return;
                }
                Debug.Log("UNITYBUG VAO DAY 7");
                // Leaving is considered only once GameManager.state is no longer Playing, and only
                // with endGameSuccess set.
                if (GameManager.state != GameManager.State.Playing)
                {
                    Debug.Log("UNITYBUG VAO DAY 8");
                    if (endGameSuccess)
                    {
                        Debug.Log("UNITYBUG VAO DAY 8");
                        CrossAdsManager.Instance.HideFloatAds();
                        Debug.Log("UNITYBUG VAO DAY 9");
                        // A win in endless mode goes back to ChoseLevel without the popup step. It
                        // first sets the SaveGameNew pref to 0 and sets
                        // DailyQuestManager.isGoEndless.
                        if (GameManager.Instance.isWinEndless)
                        {
                            
                            Debug.Log("UNITYBUG VAO DAY 10");
                            PlayerPrefs.SetInt("SaveGameNew", 0);
                            DailyQuestManager.isGoEndless = true;
                            Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                            return;
                        }

                        if (!PopupManager.Instance.SequenceHidePopup())
                        {
                            Debug.Log("UNITYBUG VAO DAY 11");
                            // Multiplayer and four-player matches leave the PvP room first.
                            // EndLessChose loads only from the LeaveRoom callback, so the scene
                            // change waits for the room exit.
                            if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
                            {

                                Debug.Log("UNITYBUG VAO DAY 12");
                                PvPGameFlowHandler.Instance.LeaveRoom(delegate()
                                {
                                    Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                                });
                            }
                            else
                            {
                                Debug.Log("UNITYBUG VAO DAY 13");
                                Singleton<WaitScene>.Instance.LoadScene("Home");
                            }

                        }

                    }
                    else
                    {
                        Debug.Log("UNITYBUG VAO DAY 14");
                        if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
                        {
                            Debug.Log("UNITYBUG VAO DAY 15");
                            if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0)
                            {
                                ABIPlugins.PopupManager.Instance.popupStacks.Peek().Hide();
                            }
                            UISaveMe.instance.ResumeCountDown();
                        }
                    }
                       

                }
                    
                // This runs after the branches above. A press that falls through while the state
                // is Playing, for example with UIPause on top of the stack, therefore calls
                // GameManager.SaveEndless.
                if (GameManager.state == GameManager.State.Playing)
                {
                    GameManager.Instance.SaveEndless();
                }
            }

        }
        else if (type == 5)
        {
            // Type 5 leaves the PvP room only when RoomManager.isCanLeaveRoom is true. Otherwise
            // the press does nothing.
            if (RoomManager.isCanLeaveRoom)
            {
                PvPGameFlowHandler.Instance.LeaveRoom(delegate()
                {
                    Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                });
            }
        }
        else if (type == 6)
        {
            // Type 6 blocks back until the player has either a non-empty NameUser pref or a
            // Facebook login.
            if (PlayerPrefs.GetString("NameUser", string.Empty) == string.Empty && !SingletonGame<FBManager>.Instance.isLogin)
                return;
            if (ChatPanelManager.Instance.isShowed)
            {
                ChatPanelManager.Instance.OnHideClick();
                return;
            }
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("Home");
            }
        }
        else if (type == 7)
        {
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                // Type 7 stores the current CalcCPRange result in ItemManager.activeTourCP, and
                // type 9 later compares against it.
                ItemManager.activeTourCP = RoomManager.CalcCPRange();
                Singleton<WaitScene>.Instance.LoadScene("Tournament");
            }
        }
        else if (type == 8)
        {
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
            }
        }
        else if (type == 9)
        {
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                // If the range computed now differs from the value stored by type 7, the press
                // returns to TournamentLeague. If the two are equal, it goes to ChoseLevel.
                if (ItemManager.activeTourCP != RoomManager.CalcCPRange())
                {
                    Singleton<WaitScene>.Instance.LoadScene("TournamentLeague");
                }
                else
                {
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                }
            }
        }
        else if (type == 10)
        {
            // Type 10 hands the press to Manager.Instance.Back when a Manager exists, and ignores
            // it otherwise.
            if (Manager.Instance != null)
            {
                Manager.Instance.Back();
            }
        }
        else if (type == 11)
        {
            // Type 11 repeats type 3's top-of-stack handling. Once the game is not Playing and
            // SequenceHidePopup returns false, it loads Event only when endGameSuccess is set.
            if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0 && ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<UIPause>() == null)
            {
                if (ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<DialogPauseAds>() != null)
                {
                    var dialog = ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<DialogPauseAds>();
                    dialog.ClickResume();
                }
                else
                {
                    ABIPlugins.PopupManager.Instance.popupStacks.Peek().Hide();
                }
            }
            else
            {
                if (GameManager.state != GameManager.State.Playing)
                {
                    if (!PopupManager.Instance.SequenceHidePopup())
                    {
                        if (endGameSuccess)
                        {
                            CrossAdsManager.Instance.HideFloatAds();
                            Singleton<WaitScene>.Instance.LoadScene("Event");

                        }
                    }
                    
                }
                
            }
        }

        else if (type == 12)
        {
            // Type 12 closes the boss reward list first. It leaves by calling
            // SceneManager.LoadScene for Home directly rather than going through WaitScene.
            if (GameManagerBossWord.instance.listReward.activeInHierarchy)
            {
                GameManagerBossWord.instance.listReward.SetActive(false);
                return;
            }
            if (!PopupManager.Instance.SequenceHidePopup())
            {

                SceneManager.LoadScene("Home");
            }
        }
        else if (type == 13)
        {
            // The && short-circuits, so SequenceHidePopup is not called at all while the game is
            // Playing. Leaving resets totalDameInTurn to 0 before BossWorldLoopy loads.
            if (GameManager.state != GameManager.State.Playing && !PopupManager.Instance.SequenceHidePopup())
            {
                ItemManager.totalDameInTurn = 0.0f;
                Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
            }
        }
        else if (type == 14)
        {
            // Type 14 calls WaitScene.HideLoading on every press, before the popups are
            // considered.
            Singleton<WaitScene>.Instance.HideLoading();
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
            }
        }
        else if (type == 15)
        {
            // Type 15 opens the pause popup instead of navigating, except when the state is
            // WaitWin.
            if (GameManager.state != GameManager.State.WaitWin)
            {
                Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
                SingletonPopup<UIPause>.Instance.PauseActive();
            }
        }
        else if (type == 16)
        {
            Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
            // In type 16, a UIWating popup on top blocks back, and any other top popup is hidden.
            // ClanHomeManager.BackAction runs only when the stack is empty.
            if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0 && ABIPlugins.PopupManager.Instance.popupStacks.Peek().gameObject.GetComponent<UIWating>() != null)
            {
                return; //Neu dialog waiting -> return luon ko dong
            }
            if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0)
            {
                ABIPlugins.PopupManager.Instance.popupStacks.Peek().Hide();
                return;
            }
            Singleton<ClanHomeManager>.Instance.BackAction();
        }
        else if (type == 17)
        {
            Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                // Type 17 also resets pvpMode to None and switches the music to MUSIC_MENU1 along
                // with the scene load.
                ItemManager.pvpMode = PvPMode.None;
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                SoundManager.instance.PlayMusic(GAMESTATE.MUSIC_MENU1,true);
            }

           
        }
        else if (type == 18)
        {
            Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
            if (!PopupManager.Instance.SequenceHidePopup())
            {
                // Type 18 returns to ArenaHome once SequenceHidePopup returns false.
                Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
            }


        }
    }

    void Update()
    {
        
        // GetKeyUp fires once per release. Unity reports the Android back button as Escape, so the
        // hardware key takes the same path as the on-screen button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            
            HandlerClick();
        }
    }
}
