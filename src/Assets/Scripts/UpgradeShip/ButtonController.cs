/*
 * Turns a 2D sprite with a collider into a clickable button whose action is picked by the
 * methodName field. The object scales up on hover and plays an optional sound on click. The click
 * sends the enum member's name to the GameObject with SendMessage, so the matching method on any
 * component of the object runs, private ones included. Most actions change shared static state on
 * ItemManager, GameManager, Context and PlayerPrefs, show popups through the singleton dialogs, or
 * load scenes through WaitScene, sometimes only after an interstitial ad finishes. Relife, Pause
 * and Escape work together: a relife shows DialogPauseAds, and ResumeAds later revives the player
 * and hides that dialog.
 */
using ABIPlugins;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonController : MonoBehaviour
{
    /// <summary>
    /// Each member's name must match a method name on this GameObject, because OnMouseUpAsButton
    /// sends methodName.ToString() with RequireReceiver; renaming a member or its method without
    /// the other makes the click log an error and do nothing.
    /// </summary>
    public enum Method
    {
        Home,
        HomeNotAds,
        Play,
        Replay,
        NextLevel,
        Relife,
        ExitGame,
        Resume,
        Pause,
        ChoseLevel,
        Setting,
        Invite,
        LeadBoard,

        Sound,
        Music,
        ClosePopup,
        CrossAds,
        StartGame,
        ActiveLife,
        ActivePower,
        ActiveSuper,
        InApp,
        YesPopup,
        NoPopup,
        Control,
        PositionDrag,
        EndLess,
        ShopUpgrade,

        ResumeAds,
        HomeVictory,
        NextVictory,
        ReplayVictory,

        RelifeGold,
        DoubleGold,
        DailyTask,
        Achiverment,

        FreeGold,
        ActiveShied,
        ActiveBoom,
        HomeLose,
        ShowProfile,
        RelileCrystal,
        Home4PvP,
        LeaveRoom4PvP,
        LeaderBoard,
        Vip,
        Event,
        Tournament,
        Fanpage,
        Rate,
        GiftCode,
        More,
        Tutorial,
        GameTournament,
        RankingPvP
    }

    [HideInInspector]
    public int level = 0;
    /// <summary>
    /// Chooses which action method a click calls, and which per-frame checks in Update and OnEnable
    /// apply to this button.
    /// </summary>
    public Method methodName;
    /// <summary>
    /// General target object whose role depends on methodName: a popup to show or hide, a mute
    /// indicator, a message receiver, or the holder of an UpdateTextValue.
    /// </summary>
    public GameObject gob;
    /// <summary>
    /// Optional; when set, it plays on every click before the action runs.
    /// </summary>
    public SoundFollow sound;
    /// <summary>
    /// Passed to DialogInapp.Show as the page to open, and Tutorial checks it for the value 81.
    /// </summary>
    public int indexShow;
    /// <summary>
    /// Marks a button used in endless mode. It makes StartGame load the endless loader and lets
    /// relife actions store the SaveGameNew flag.
    /// </summary>
    public bool endless = false;
    /// <summary>
    /// Makes ChoseLevel show an interstitial ad first and, together with endless, makes HomeNotAds
    /// update tournament details.
    /// </summary>
    public bool bossLevel = false;

    /// <summary>
    /// Extra targets used by the relife and item actions: gob2 holds the count label (TextMesh) or
    /// is moved after a relife, and gob3 is shown after a gold relife.
    /// </summary>
    public GameObject gob2, gob3;

    /// <summary>
    /// Resting scale recorded in Start. It stays Vector3.zero until then, and the restore code
    /// treats zero as "not captured yet".
    /// </summary>
    Vector3 saveScale = Vector3.zero;

    /// <summary>
    /// goldPower is the price charged by ActiveSuper's purchase and by RelifeGold, and goldSuper is
    /// the price charged by ActiveShied's purchase.
    /// </summary>
    public const int goldLife = 8000;
    public const int goldPower = 2000;
    public const int goldSuper = 3000;

    void Start()
    {
        BPDebug.LogMessage("" + Application.version, false);
        // Stores the scale the button was authored with, so hover growth and enable or disable can
        // always return to it.
        saveScale = transform.localScale;

        // The crystal relife button starts hidden, so it is never visible when the scene loads.
        if (methodName == Method.RelileCrystal)
        {
            transform.gameObject.SetActive(false);
        }
    }
    void OnEnable()
    {
        // OnEnable can run before Start on the first activation, when saveScale is still zero;
        // without this check the button would collapse to zero size.
        if (saveScale != Vector3.zero)
        {
            transform.localScale = saveScale;
        }

        // Hides the relife button again whenever it is enabled after a relife has already been
        // used in this level.
        if (methodName == Method.Relife && GameManager.relifeInlevel)
        {
            transform.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Resets any hover growth, so a button disabled while hovered comes back at its normal
        // size.
        if (saveScale != Vector3.zero)
        {
            transform.localScale = saveScale;
        }
    }
    void Update()
    {
        // Only the Pause button listens for Escape. If time is stopped it resumes, through
        // ResumeAds while a DialogPauseAds exists (the state after a relife) and through Resume
        // otherwise. If time runs it opens the pause UI, except during the tutorial.
        if (methodName == Method.Pause && Input.GetKeyUp(KeyCode.Escape))
        {
            if (Time.timeScale == 0)
            {
                if (SingletonPopup<DialogPauseAds>.Instance != null)
                {
                    ResumeAds();
                }
                else
                {
                    Resume();
                }
            }
            else
            if (!TSingleton<GameContext>.Instance.isTutorial)
            {
                SingletonPopup<UIPause>.Instance.PauseActive();
            }
        }

        if (methodName == Method.DoubleGold)
        {
            // Once the PlayerPrefs key x2Gold holds 1, the double-gold button is made invisible
            // and unclickable every frame.
            if (PlayerPrefs.GetInt("x2Gold", 0) == 1)
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
                gameObject.GetComponent<Collider2D>().enabled = false;
            }
        }
        if (methodName == Method.Sound)
        {
            // These checks run every frame but only ever turn the mute indicator on; Sound and
            // Music turn it off when the user re-enables the setting.
            if (Context.soundSetting == 0)
            {
                gob.SetActive(true);
            }
        }
        if (methodName == Method.Music)
        {
            if (Context.musicSetting == 0)
            {
                gob.SetActive(true);
            }
        }
    }

    public void OnMouseEnter()
    {
        // Hover growth is additive, not a multiplier: a saved scale of (1,1,1) becomes
        // (1.1,1.1,1.1), and (2,2,2) becomes (2.1,2.1,2.1).
        transform.localScale = saveScale + new Vector3(0.1f, 0.1f, 0.1f);
    }

    public void OnMouseExit()
    {
        transform.localScale = saveScale;
    }

    public void OnMouseUpAsButton()
    {
        if (sound != null)
        {
            sound.PlaySound();
        }
        // Restores the scale before dispatching, because the action may disable or reload the
        // button while it is still enlarged.
        transform.localScale = saveScale;
        // Dispatch by name: a methodName of Pause calls Pause() on every component of this
        // GameObject that has one.
        gameObject.SendMessage(methodName.ToString(), SendMessageOptions.RequireReceiver);
    }

    public void InApp()
    {
        // indexShow picks which page of the in-app purchase dialog opens.
        SingletonPopup<DialogInapp>.Instance.Show(indexShow, true);
    }

    public void YesPopup()
    {
        // Forwards the answer to the popup object in gob, and silently does nothing if it has no
        // OnClickYes handler.
        gob.SendMessage("OnClickYes", SendMessageOptions.DontRequireReceiver);
    }
    public void NoPopup()
    {
        gob.SendMessage("OnClickNo", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Toggles the extra-life item for the next run. Pressing it while active turns it off and adds
    /// one to the count. When inactive, it uses a stored life, or is free at VIP 10 or above, and
    /// otherwise offers to buy one for 5000 gold. Example: numLife 2 at VIP 3 becomes active with
    /// numLife 1. The same press at VIP 10 leaves numLife unchanged, and the label reads Unlimit.
    /// </summary>
    public void ActiveLife()
    {
        var img = GetComponent<ImageChange>();

        // Turning the item off always adds one to the count, whether that life came from stock,
        // from VIP or from a purchase.
        if (ItemManager.life)
        {
            ItemManager.life = false;
            img.ChangeImage(0);
            ItemManager.numLife = ItemManager.numLife + 1;
        }
        else
        {
            if (ItemManager.numLife > 0 || ItemManager.vip > 9)
            {
                ItemManager.life = true;
                img.ChangeImage(1);
                // At VIP 10 or above the item is activated without using up a stored life.
                if (ItemManager.vip < 10)
                {
                    ItemManager.numLife = ItemManager.numLife - 1;
                }
            }
            else
            {
                // The buy callback checks and spends gold, then activates the item without
                // changing numLife. If gold is short, it chains into a confirm dialog that opens
                // the shop.
                SingletonPopup<UIDialogBuyItem>.Instance.Show(2, 5000,
                () =>
                {
                    if (Singleton<GoldInapp>.Instance.CheckGold(5000))
                    {
                        Singleton<GoldInapp>.Instance.UpdateGold(-5000, SpendGold.ItemInGame);
                        ItemManager.life = true;
                        img.ChangeImage(1);

                    }
                    else
                    {
                        ShowDialog("Not enough gold.\n Buy more?", () =>
                        {
                            InApp();
                        });
                    }
                });
            }
        }
        // Runs after every branch so the stored count and the label match the current numLife.
        // Levels above the VIP threshold show Unlimit instead of a number.
        Singleton<ItemManager>.Instance.UpdateNumLife(false);
        if (ItemManager.vip > 9)
        {
            gob2.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            gob2.GetComponentInChildren<TextMesh>().text = "x" + ItemManager.numLife;
        }
    }

    /// <summary>
    /// Shared helper that routes every "not enough" prompt through DialogConfirm; NoAction defaults
    /// to null when only a Yes path is needed.
    /// </summary>
    public void ShowDialog(string mes, Action YesAction, Action NoAction = null)
    {
        SingletonPopup<DialogConfirm>.Instance.Show(mes, YesAction, NoAction);
    }
    /// <summary>
    /// Same toggle pattern as ActiveLife, but with no VIP exemption: activating always needs a
    /// stored power-up or a 1000-gold purchase, and the label always shows the count.
    /// </summary>
    public void ActivePower()
    {
        var img = GetComponent<ImageChange>();

        if (ItemManager.powerUp)
        {
            ItemManager.powerUp = false;
            img.ChangeImage(0);
            ItemManager.numPower = ItemManager.numPower + 1;
        }
        else
        {
            if (ItemManager.numPower > 0)
            {
                ItemManager.powerUp = true;
                img.ChangeImage(1);
                ItemManager.numPower = ItemManager.numPower - 1;
            }
            else
            {
                SingletonPopup<UIDialogBuyItem>.Instance.Show(0, 1000,
                () =>
                {
                    if (Singleton<GoldInapp>.Instance.CheckGold(1000))
                    {
                        Singleton<GoldInapp>.Instance.UpdateGold(-1000, SpendGold.ItemInGame);
                        ItemManager.powerUp = true;
                        img.ChangeImage(1);

                    }
                    else
                    {
                        ShowDialog("Not enough gold.\n Buy more?", () =>
                        {
                            InApp();
                        });
                    }
                });
            }
        }
        Singleton<ItemManager>.Instance.UpdateNumPower(false);
        gob2.GetComponentInChildren<TextMesh>().text = "x" + ItemManager.numPower;
    }

    /// <summary>
    /// Same toggle pattern as ActiveLife, with the free threshold at VIP 9 or above and a purchase
    /// price of goldPower.
    /// </summary>
    public void ActiveSuper()
    {
        var img = GetComponent<ImageChange>();

        if (ItemManager.superPower)
        {
            ItemManager.superPower = false;
            img.ChangeImage(0);
            ItemManager.numSuper = ItemManager.numSuper + 1;
        }
        else
        {
            if (ItemManager.numSuper > 0 || ItemManager.vip > 8)
            {
                ItemManager.superPower = true;
                img.ChangeImage(1);
                if (ItemManager.vip < 9)
                {
                    ItemManager.numSuper = ItemManager.numSuper - 1;
                }
            }
            else
            {
                SingletonPopup<UIDialogBuyItem>.Instance.Show(1, goldPower,
                () =>
                {
                    if (Singleton<GoldInapp>.Instance.CheckGold(goldPower))
                    {
                        Singleton<GoldInapp>.Instance.UpdateGold(-goldPower, SpendGold.ItemInGame);
                        ItemManager.superPower = true;
                        img.ChangeImage(1);

                    }
                    else
                    {
                        ShowDialog("Not enough gold.\n Buy more?", () =>
                        {
                            InApp();
                        });
                    }
                });
            }
        }
        Singleton<ItemManager>.Instance.UpdateNumSuper(false);
        if (ItemManager.vip > 8)
        {
            gob2.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            gob2.GetComponentInChildren<TextMesh>().text = "x" + ItemManager.numSuper;
        }
    }

    /// <summary>
    /// Clears every pre-run item flag and the pause flag and restores audio before going to the
    /// Home scene, so none of them carry into the next run.
    /// </summary>
    public void Home()
    {
        ItemManager.isPause = false;
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
        ItemManager.life = false;
        ItemManager.powerUp = false;
        ItemManager.superPower = false;
        AudioListener.volume = 1;
        Singleton<WaitScene>.Instance.LoadScene("Home");
    }
    /// <summary>
    /// Only clears the item and pause flags; unlike Home, it neither restores volume nor loads a
    /// scene.
    /// </summary>
    public void HomeLose()
    {
        ItemManager.isPause = false;
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
        ItemManager.life = false;
        ItemManager.powerUp = false;
        ItemManager.superPower = false;
    }
    /// <summary>
    /// Like Home, but also resets campaign difficulty to NORMAL. It loads Home through SceneManager
    /// directly instead of WaitScene. Endless boss buttons first push tournament details.
    /// </summary>
    public void HomeNotAds()
    {
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
        ItemManager.life = false;
        ItemManager.powerUp = false;
        ItemManager.superPower = false;
        AudioListener.volume = 1;
        ItemManager.isPause = false;
        GameManager.difficultLevelCampaign = GameManager.DIFFICULT_LEVEL.NORMAL;
        // Both flags must be set on the button for the tournament update to run.
        if (endless && bossLevel)
        {
            TSingleton<TournamentHandler>.Instance.UpdateOnlyTournamentDetail();
        }
        SceneManager.LoadScene("Home");
    }
    void EndReplay()
    {
        // Hides the grandparent of the button, which is the result panel this button sits in.
        transform.parent.parent.gameObject.SetActive(false);
        // In a boss campaign the level restarts through the LoadingBoss scene. Otherwise the
        // in-scene object in gob is shown. Both paths clear relifeInlevel so the relife button can
        // appear again.
        if (GameManager.Instance.bossCampaign)
        {
            GameManager.relifeInlevel = false;
            Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
        }
        else
        {
            GameManager.relifeInlevel = false;
            gob.SetActive(true);
        }
    }
    /// <summary>
    /// Only clears the bomb and shield flags.
    /// </summary>
    public void Replay()
    {
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
    }
    /// <summary>
    /// Advances the campaign level counter without loading a scene. At MAX_LEVEL the counter stays
    /// put and the player is sent home instead.
    /// </summary>
    public void NextLevel()
    {
        GameManager.difficultLevelCampaign = GameManager.DIFFICULT_LEVEL.NORMAL;
        if (GameManager.levelScene < SyncDataUtil.MAX_LEVEL)
        {
            GameManager.levelScene = GameManager.levelScene + 1;
        }
        else
        {
            HomeNotAds();
        }
    }
    /// <summary>
    /// Spends goldPower gold to revive. It closes the lose panel, moves gob2, shows gob3 and hides
    /// gob, then opens DialogPauseAds. ResumeAds, from that dialog's button or from Escape,
    /// performs the actual GameManager.Relife.
    /// </summary>
    public void RelifeGold()
    {

        if (Singleton<GoldInapp>.Instance.CheckGold(goldPower))
        {
            Singleton<GoldInapp>.Instance.UpdateGold(-goldPower, SpendGold.Relife);
            Singleton<EventBackButton>.Instance.endGameSuccess = false;
            transform.parent.gameObject.SetActive(false);
            gob2.transform.localPosition = new Vector3(-2.1f, -4.17f, 0);
            gob3.SetActive(true);
            // Endless runs outside a tournament record SaveGameNew as 1 after a relife; StartGame
            // resets it to 0 for a new endless game.
            if (endless && !GameManager.Instance.isTournament)
            {
                PlayerPrefs.SetInt("SaveGameNew", 1);
            }
            gob.SetActive(false);

            SingletonPopup<DialogPauseAds>.Instance.Show();

            var parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "Relife";
            SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", goldPower, parameters);
        }
        else
            ShowDialog("Not enough gold.\n Buy more?", () =>
            {
                InApp();
            });

    }

    /// <summary>
    /// Coroutine that does the same panel changes as a gold relife but charges nothing and logs a
    /// TimesShowVideo event. The zero-second wait defers the work to the next frame after it is
    /// started.
    /// </summary>
    IEnumerator RelifeDone()
    {
        yield return new WaitForSeconds(0f);
        transform.parent.gameObject.SetActive(false);
        gob2.transform.localPosition = new Vector3(-2.1f, -4.17f, 0);
        gob3.SetActive(true);
        Singleton<EventBackButton>.Instance.endGameSuccess = false;

        if (endless && !GameManager.Instance.isTournament)
        {
            PlayerPrefs.SetInt("SaveGameNew", 1);
        }
        SingletonPopup<DialogPauseAds>.Instance.Show();
        gob.SetActive(false);

        var parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "Relife";

        // A failure in the analytics call is logged and swallowed, so the relife UI changes made
        // above stay in place.
        try
        {
            SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", 1, parameters);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Set after the first crystal relife on this button instance, and not reset by any code here.
    /// It switches later presses to the two-crystal price.
    /// </summary>
    bool checkRLC = false;

    public void RelileCrystal()
    {
        // Second crystal relife, which only VIP 5 or above can reach because lower levels hide the
        // button after the first. It costs 2 crystals and then hides the button. Example at VIP 5:
        // the first press costs 1 and shows x2, the second costs 2, for 3 crystals in total.
        if (checkRLC && ItemManager.vip > 4)
        {
            if (Singleton<GoldInapp>.Instance.CheckCrystal(2))
            {

                Singleton<GoldInapp>.Instance.UpdateCrystal(-2, SpendCrystal.Relife);

                Singleton<EventBackButton>.Instance.endGameSuccess = false;
                gameObject.SetActive(false);
                if (endless && !GameManager.Instance.isTournament)
                {
                    PlayerPrefs.SetInt("SaveGameNew", 1);
                }
                gob.SetActive(false);
                SingletonPopup<DialogPauseAds>.Instance.Show();
            }
            else
            {
                ShowDialog("Not enough crystal.\n Buy more?", () =>
                {
                    SingletonPopup<DialogInapp>.Instance.Show(3, true);
                });
            }
            // Returns in every case, so a failed second relife never falls through to the cheaper
            // one-crystal path.
            return;
        }

        if (Singleton<GoldInapp>.Instance.CheckCrystal(1))
        {
            checkRLC = true;
            Singleton<GoldInapp>.Instance.UpdateCrystal(-1, SpendCrystal.Relife);

            Singleton<EventBackButton>.Instance.endGameSuccess = false;
            // Below VIP 5 the button disappears after one use. At VIP 5 or above it stays and its
            // label reads x2 to show the next price.
            if (ItemManager.vip < 5)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gob2.GetComponent<TextMesh>().text = "x2";
            }

            if (endless && !GameManager.Instance.isTournament)
            {
                PlayerPrefs.SetInt("SaveGameNew", 1);
            }
            gob.SetActive(false);

            SingletonPopup<DialogPauseAds>.Instance.Show();

            var parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "Relife";

            SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", goldPower, parameters);
        }
        else
            ShowDialog("Not enough crystal.\n Buy more?", () =>
            {
                SingletonPopup<DialogInapp>.Instance.Show(3, true);
            });
    }

    /// <summary>
    /// Clears the bomb, shield and life flags, the starting ship index and the campaign difficulty,
    /// then asks the application to quit.
    /// </summary>
    public void ExitGame()
    {
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
        ItemManager.life = false;

        ItemManager.startShip = 0;
        GameManager.difficultLevelCampaign = GameManager.DIFFICULT_LEVEL.NORMAL;
        Application.Quit();
    }

    /// <summary>
    /// Hides the pause popup and undoes everything Pause set: time scale, pause flag and audio
    /// volume.
    /// </summary>
    public void Resume()
    {
        gob.SetActive(false);
        Time.timeScale = 1f;
        ItemManager.isPause = false;
        AudioListener.volume = 1;
    }
    public void Pause()
    {
        // Pausing is ignored outside the Playing state, so the menu cannot freeze a win, loss or
        // loading screen.
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        gob.SetActive(true);
        // A time scale of 0 is also the signal Update reads from Escape to decide between resuming
        // and pausing.
        Time.timeScale = 0f;
        ItemManager.isPause = true;
        AudioListener.volume = 0;
    }
    public void LeadBoard()
    {
    }
    public void Setting()
    {
        gob.SetActive(true);
    }
    /// <summary>
    /// Boss-level buttons show an interstitial from the configured ad network and load ChoseLevel
    /// only in the ad's callback. Other buttons, or a setting with neither network, load it at
    /// once.
    /// </summary>
    public void ChoseLevel()
    {
        if (bossLevel)
        {
            if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
            {

                Singleton<IronSourceManager>.Instance.ShowInterAd(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                });
            }
            else
            if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
            {
                Singleton<AdmobManager>.Instance.ShowInterstitial(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                });
            }
            else
            {
                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
            }
        }
        else
        {
            Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
        }
    }
    /// <summary>
    /// Flips the sound setting between 0 and 1 and stores it under the Sound key. The setting 0
    /// goes with the indicator in gob being shown, which matches what Update enforces.
    /// </summary>
    public void Sound()
    {
        if (Context.soundSetting == 0)
        {
            Context.soundSetting = 1;
            gob.SetActive(false);
        }
        else
        {
            Context.soundSetting = 0;
            gob.SetActive(true);
        }
        PlayerPrefs.SetInt("Sound", Context.soundSetting);
    }
    /// <summary>
    /// Same toggle as Sound, stored under the Music key.
    /// </summary>
    public void Music()
    {
        if (Context.musicSetting == 0)
        {
            Context.musicSetting = 1;
            gob.SetActive(false);
        }
        else
        {
            Context.musicSetting = 0;
            gob.SetActive(true);
        }
        PlayerPrefs.SetInt("Music", Context.musicSetting);
    }
    public void ClosePopup()
    {
        gob.SetActive(false);
    }
    public void CrossAds()
    {
        // Passes the click to the object in gob; a missing OnClickFloatAds handler is ignored.
        gob.SendMessage("OnClickFloatAds", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Both modes set DialogItemManager.check before loading. Endless mode also clears the
    /// saved-game flag and the per-level relife flag so the new run starts fresh.
    /// </summary>
    public void StartGame()
    {
        if (endless)
        {
            DialogItemManager.check = true;
            PlayerPrefs.SetInt("SaveGameNew", 0);
            GameManager.relifeInlevel = false;
            Singleton<WaitScene>.Instance.LoadScene("LoadingEndLess");
        }
        else
        {
            DialogItemManager.check = true;
            Singleton<WaitScene>.Instance.LoadScene("Loading");
        }
    }

    /// <summary>
    /// Switches the drag control mode on ItemManager and then refreshes the UpdateTextValue text in
    /// gob so the label shows the new mode.
    /// </summary>
    public void Control()
    {
        Singleton<ItemManager>.Instance.ChangeDrag();
        gob.GetComponent<UpdateTextValue>().UpdateText();
    }
    public void PositionDrag()
    {
        Singleton<ItemManager>.Instance.ChangePositionDrag();
        gob.GetComponent<UpdateTextValue>().UpdateText();
    }
    public void ShopUpgrade()
    {
        Singleton<WaitScene>.Instance.LoadScene("Upgrade");
    }
    public void EndLess()
    {
        Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
    }
    /// <summary>
    /// Unpauses time and performs the revive that the relife actions only prepared, then hides
    /// DialogPauseAds. Audio volume is not touched here.
    /// </summary>
    public void ResumeAds()
    {
        ItemManager.isPause = false;
        Time.timeScale = 1f;
        GameManager.Instance.Relife();
        SingletonPopup<DialogPauseAds>.Instance.Hide();
    }
    /// <summary>
    /// Level 0 goes to Upgrade. Otherwise it may ask for a rating before going Home: only for a
    /// first-game player at levels 4, 7 or 10 who has not answered before. Example: levelScene 7
    /// with RateGame 0 shows the dialog, and both answers load Home.
    /// </summary>
    void HomeVictory()
    {
        GameManager.difficultLevelCampaign = GameManager.DIFFICULT_LEVEL.NORMAL;
        if (GameManager.levelScene == 0)
        {
            Singleton<WaitScene>.Instance.LoadScene("Upgrade");
        }
        else
        {
            ItemManager.isPause = false;
            AudioListener.volume = 1;
            if (ItemManager.statusFirstGame)
            {
                if (GameManager.levelScene == 4 || GameManager.levelScene == 7 || GameManager.levelScene == 10)
                {
                    if (PlayerPrefs.GetInt("RateGame", 0) == 0)
                    {
                        ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_do_you_like_game), () =>
                        {
                            // Yes sets RateGame to 1 so the prompt never returns, then opens the
                            // store page before leaving.
                            PlayerPrefs.SetInt("RateGame", 1);
                            Application.OpenURL("market://details?id=com.alien.shooter.galaxy.attack");
                            Singleton<WaitScene>.Instance.LoadScene("Home");
                        }, () =>
                        {
                            Singleton<WaitScene>.Instance.LoadScene("Home");

                        });
                        // Without this return the Home load below would run right away, under the
                        // open dialog.
                        return;
                    }
                }
            }
            Singleton<WaitScene>.Instance.LoadScene("Home");

        }
    }
    /// <summary>
    /// Like HomeVictory, but each non-final path adds one to levelScene and goes to ChoseLevel.
    /// Example: levelScene 4 with the prompt shown becomes 5 after either answer. At MAX_LEVEL it
    /// hands off to HomeNotAds.
    /// </summary>
    void NextVictory()
    {
        GameManager.difficultLevelCampaign = GameManager.DIFFICULT_LEVEL.NORMAL;
        if (GameManager.levelScene == 0)
        {
            Singleton<WaitScene>.Instance.LoadScene("Upgrade");
        }
        else
        {
            if (GameManager.levelScene < SyncDataUtil.MAX_LEVEL)
            {

                if (ItemManager.statusFirstGame)
                {
                    if (GameManager.levelScene == 4 || GameManager.levelScene == 7 || GameManager.levelScene == 10)
                    {

                        if (PlayerPrefs.GetInt("RateGame", 0) == 0)
                        {
                            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_do_you_like_game), () =>
                            {
                                PlayerPrefs.SetInt("RateGame", 1);
                                Application.OpenURL("market://details?id=com.alien.shooter.galaxy.attack");
                                // The level is advanced inside each dialog callback, because the
                                // method returns before the dialog is answered.
                                GameManager.levelScene = GameManager.levelScene + 1;

                                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                            }, () =>
                            {
                                GameManager.levelScene = GameManager.levelScene + 1;

                                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                            });
                            return;
                        }
                        else
                        {
                            GameManager.levelScene = GameManager.levelScene + 1;
                        }
                    }
                    else
                    {
                        GameManager.levelScene = GameManager.levelScene + 1;
                    }
                }
                else
                {
                    GameManager.levelScene = GameManager.levelScene + 1;
                }
                Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
            }
            else
            {
                HomeNotAds();
            }
        }
    }
    /// <summary>
    /// Replays from the victory screen by hiding the grandparent panel and showing gob. It uses the
    /// same level 0 redirect and rating prompt as the other victory buttons, and both answers lead
    /// to the replay.
    /// </summary>
    void ReplayVictory()
    {
        if (GameManager.levelScene == 0)
        {
            Singleton<WaitScene>.Instance.LoadScene("Upgrade");
        }
        else
        {
            if (ItemManager.statusFirstGame)
            {
                if (GameManager.levelScene == 4 || GameManager.levelScene == 7 || GameManager.levelScene == 10)
                {
                    if (PlayerPrefs.GetInt("RateGame", 0) == 0)
                    {
                        ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_do_you_like_game), () =>
                        {
                            PlayerPrefs.SetInt("RateGame", 1);
                            Application.OpenURL("market://details?id=com.alien.shooter.galaxy.attack");
                            transform.parent.parent.gameObject.SetActive(false);
                            gob.SetActive(true);
                        }, () =>
                        {
                            transform.parent.parent.gameObject.SetActive(false);
                            gob.SetActive(true);

                        });
                        return;
                    }
                }
            }
            transform.parent.parent.gameObject.SetActive(false);
            gob.SetActive(true);
        }
    }

    public void DoubleGold()
    {
    }

    /// <summary>
    /// Coroutine that starts the gold doubling view and logs a TimesShowVideo event carrying the
    /// gold earned in the level. The zero wait defers it by one frame.
    /// </summary>
    IEnumerator DoubleGoldDone()
    {
        yield return new WaitForSeconds(0f);
        Singleton<GoldDoubleView>.Instance.RunDouble();
        var parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "x2 Coin";
        SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", GameManager.goldMake, parameters);
    }

    public void DailyTask()
    {
        Singleton<WaitScene>.Instance.LoadScene("DailyTask");
    }
    public void Achiverment()
    {
        Singleton<WaitScene>.Instance.LoadScene("Achivement");
    }
    /// <summary>
    /// Registers the reward coroutine with the ad manager before showing the rewarded video. If
    /// neither network is configured, nothing happens.
    /// </summary>
    public void FreeGold()
    {
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.AddAction(FreeGoldDone());
            Singleton<IronSourceManager>.Instance.ShowVideoAds();
        }
        else
        if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.AddAction(FreeGoldDone());
            Singleton<AdmobManager>.Instance.ShowVideo();
        }
    }

    /// <summary>
    /// Reward step that only logs a TimesShowVideo event for free gold.
    /// </summary>
    IEnumerator FreeGoldDone()
    {
        yield return new WaitForSeconds(0f);
        var parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "Free Coin";
        SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", 100f, parameters);
    }

    /// <summary>
    /// Same toggle pattern as ActiveLife for the bomb item, free at VIP 7 or above and priced at
    /// 4000 gold.
    /// </summary>
    public void ActiveBoom()
    {
        var img = GetComponent<ImageChange>();

        if (ItemManager.activeBoom)
        {
            ItemManager.activeBoom = false;
            img.ChangeImage(0);
            ItemManager.numBoom = ItemManager.numBoom + 1;
        }
        else
        {
            if (ItemManager.numBoom > 0 || ItemManager.vip > 6)
            {
                ItemManager.activeBoom = true;
                img.ChangeImage(1);
                if (ItemManager.vip < 7)
                {
                    ItemManager.numBoom = ItemManager.numBoom - 1;
                }
            }
            else
            {
                SingletonPopup<UIDialogBuyItem>.Instance.Show(3, 4000,
                () =>
                {
                    if (Singleton<GoldInapp>.Instance.CheckGold(4000))
                    {
                        Singleton<GoldInapp>.Instance.UpdateGold(-4000, SpendGold.ItemInGame);
                        img.ChangeImage(1);
                        ItemManager.activeBoom = true;

                    }
                    else
                    {
                        ShowDialog("Not enough gold.\n Buy more?", () =>
                        {
                            InApp();
                        });
                    }
                });
            }
        }
        Singleton<ItemManager>.Instance.UpdateNumBoom(false);

        if (ItemManager.vip > 6)
        {
            gob2.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            gob2.GetComponentInChildren<TextMesh>().text = "x" + ItemManager.numBoom;
        }
    }

    /// <summary>
    /// Same toggle pattern for the shield, which sets activeInvi. It is free at VIP 8 or above and
    /// priced at goldSuper.
    /// </summary>
    public void ActiveShied()
    {
        var img = GetComponent<ImageChange>();

        if (ItemManager.activeInvi)
        {
            ItemManager.activeInvi = false;
            img.ChangeImage(0);
            ItemManager.numShield = ItemManager.numShield + 1;
        }
        else
        {
            if (ItemManager.numShield > 0 || ItemManager.vip > 7)
            {
                ItemManager.activeInvi = true;
                img.ChangeImage(1);

                if (ItemManager.vip < 8)
                {
                    ItemManager.numShield = ItemManager.numShield - 1;
                }
            }
            else
            {
                SingletonPopup<UIDialogBuyItem>.Instance.Show(4, goldSuper,
               () =>
               {
                   if (Singleton<GoldInapp>.Instance.CheckGold(goldSuper))
                   {
                       Singleton<GoldInapp>.Instance.UpdateGold(-goldSuper, SpendGold.ItemInGame);
                       ItemManager.activeInvi = true;
                       img.ChangeImage(1);
                   }
                   else
                   {
                       ShowDialog("Not enough gold.\n Buy more?", () =>
                       {
                           InApp();
                       });
                   }
               });
            }
        }
        Singleton<ItemManager>.Instance.UpdateNumShield(false);
        if (ItemManager.vip > 7)
        {
            gob2.GetComponentInChildren<TextMesh>().text = "Unlimit";
        }
        else
        {
            gob2.GetComponentInChildren<TextMesh>().text = "x" + ItemManager.numShield;
        }
    }

    public void ShowProfile()
    {

    }

    /// <summary>
    /// Leaving the PvP room waits for the interstitial's callback, and the Home scene loads only
    /// once LeaveRoom reports completion; with no ad network both steps run at once.
    /// </summary>
    public void Home4PvP()
    {
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.ShowInterAd(() =>
            {
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("Home");
                });
            });
        }
        else
        if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.ShowInterstitial(() =>
            {
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("Home");
                });
            });
        }
        else
        {
            TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(() =>
            {
                Singleton<WaitScene>.Instance.LoadScene("Home");
            });
        }

    }

    /// <summary>
    /// Leaves the PvP room and, after that completes, returns to the EndLessChose scene.
    /// </summary>
    public void LeaveRoom4PvP()
    {
        TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(() =>
        {
            Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
        });
    }
    public void LeaderBoard()
    {
        Singleton<WaitScene>.Instance.LoadScene("LeaderBroad");
    }
    public void Vip()
    {
        Singleton<WaitScene>.Instance.LoadScene("Vip");
    }

    /// <summary>
    /// Shows an interstitial from the configured ad network before loading the Event scene, and
    /// loads it directly when neither network is set.
    /// </summary>
    public void Event()
    {
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.ShowInterAd(() =>
            {
                Singleton<WaitScene>.Instance.LoadScene("Event");
            });
        }
        else
        if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.ShowInterstitial(() =>
            {
                Singleton<WaitScene>.Instance.LoadScene("Event");
            });
        }
        else
        {
            Singleton<WaitScene>.Instance.LoadScene("Event");
        }
    }

    public void Tournament()
    {
        // Reads the stored campaign level, which defaults to 1. Values up to 10 are refused, so
        // Level 11 is the first one allowed in.
        if (PlayerPrefs.GetInt("Level", 1) < 11)
        {
            SingletonPopup<DialogConfirm>.Instance.Show("Please pass 10 levels in campaign mode first!");
        }
        else
        {
            // Needs network reachability and a logged-in FBManager. Without login it shows the
            // object in gob instead of loading the scene.
            if (IsNetworkAvailable)
            {
                if (SingletonGame<FBManager>.Instance.isLogin)
                {
                    Singleton<WaitScene>.Instance.LoadScene("Tournament");
                }
                else
                {
                    gob.SetActive(true);
                }
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show("Check Internet \n connection!");
            }
        }
    }

    /// <summary>
    /// Only reports whether the device has some network route; it does not test that a server can
    /// actually be reached.
    /// </summary>
    public static bool IsNetworkAvailable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
    /// <summary>
    /// Enters the Tournament scene behind an interstitial from the configured network, with the
    /// same fallback as Event.
    /// </summary>
    public void GameTournament()
    {
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.ShowInterAd(() =>
            {
                Singleton<WaitScene>.Instance.LoadScene("Tournament");
            });
        }
        else
        if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.ShowInterstitial(() =>
            {
                Singleton<WaitScene>.Instance.LoadScene("Tournament");
            });
        }
        else
        {
            Singleton<WaitScene>.Instance.LoadScene("Tournament");
        }
    }

    public void Fanpage()
    {
        // Opens a fixed web link.
        Application.OpenURL("https://www.facebook.com/example.game.page/");
    }

    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void GiftCode()
    {
        // Only shows a placeholder message.
        SingletonPopup<DialogConfirm>.Instance.Show("Comming Soon!");
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.alien.shooter.galaxy.attack");
    }


    /// <summary>
    /// Opens the tutorial link for the current level, read from a 0-based list, so levelScene 3
    /// reads Url[2]. A button with indexShow 81 always reads Url[80]. An empty entry means no link,
    /// so it logs and stops.
    /// </summary>
    public void Tutorial()
    {
        var url = GAMESTATE.Url[GameManager.levelScene - 1];
        if (indexShow == 81)
        {
            url = GAMESTATE.Url[80];
        }
        if (url == "")
        {
            Debug.Log("Link is not availale");
            return;
        }
        Application.OpenURL(url);
    }

    public void RankingPvP()
    {
        Singleton<WaitScene>.Instance.LoadScene("PvPRanking");
    }
}
