/*
 * Drives the player ship's lifecycle in a Unity scene: choosing and showing the ship model at
 * start, handling enemy-bullet hits, and scaling laser visuals to the current bullet level. Start
 * reads static ItemManager and GameManager state to pick the starting ship, then applies it
 * through PlayerController and ChangePlayer. OnTriggerEnter2D is the damage entry point. It checks
 * several protection flags, then spends an extra life, an endless or PvP life, a one-time revive
 * for ship type 9, or a tutorial respawn before it finally kills the player. Temporary
 * invulnerability is shared state: safeLife is raised by the shield, safe-zone and invisibility
 * paths and cleared by whichever Invoke or coroutine finishes last.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TwoDLaserPack;

public class Player : MonoBehaviour
{
    private PlayerController playerCtrl;
    /// <summary>
    /// Seconds left in the post-revive fade window. Update counts it down only while fade is true,
    /// and Relife resets it to 3.
    /// </summary>
    private float fadeTime = 2f;
    /// <summary>
    /// When false, enemy bullets only play the explosion effect and bump the debug death counter.
    /// The player is never harmed.
    /// </summary>
    public bool canDie = true;
    public GameObject explo;
    /// <summary>
    /// One child object per ship type, indexed by PlayerController.typeBull. ChangePlayer keeps
    /// exactly one of them active.
    /// </summary>
    public GameObject[] playerType;
    public GameObject exTakeBonus;
    /// <summary>
    /// Indexed by ChangeMiniShip's type minus one, because type 0 means no mini ship.
    /// </summary>
    public GameObject[] miniShip;
    [Header("Ship5")]
    public LineRenderer[] lazeMain;
    public LineRenderer[] lazeVien;
    public GameObject[] laserSkills;
    [Header("Ship9")]
    public Transform ship9MainFire;
    public Transform ship9HeadFire;
    [Header("Ship10")]
    public Ship10Controller ship10Controller;
    public LineRenderer lazeMainLeft10;
    public LineRenderer lazeMainRight10;

    public LineRenderer lazeVienLeft10;
    public LineRenderer lazeVienRight10;
    /// <summary>
    /// Set only on a real death in OnTriggerEnter2D or DieInEndless, and cleared by Relife. While
    /// true, further hits are ignored.
    /// </summary>
    public bool isDie;
    private bool fade;
    private static Player mInstance;
    private Vector3 savePosition;
    private Transform mTransform;

    public GameObject safeZone;
    public GameObject safeSpaceShip8;


    /// <summary>
    /// Copied once in Start, so later changes to GameManager.endless are not seen here.
    /// </summary>
    bool endless = false;
    /// <summary>
    /// Blocks the ship-8 shield from re-triggering until ReCheckShieldShip8 clears it after the
    /// random cooldown.
    /// </summary>
    bool checkActive = false;

    /// <summary>
    /// While true, enemy bullet hits are ignored. Set by ActiveShield, Invisiable and
    /// ActiveSafeZone. Cleared by DeactiveShield or WaitHideSafe, whichever runs first.
    /// </summary>
    bool safeLife = false;
    bool safeLifeShieldBomb = false;
    /// <summary>
    /// Falls back to a scene search if accessed before Awake has stored the instance.
    /// </summary>
    public static Player Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Player>();
            }
            return Player.mInstance;
        }
    }

    public bool SafeLife => safeLife;

    /// <summary>
    /// Explosion object reused across hits while canDie is false, so repeated hits do not spawn new
    /// objects.
    /// </summary>
    GameObject objExp;
    /// <summary>
    /// Stores the singleton and caches the controller. In the tutorial it grants one power-up and
    /// one super power, which PassFirstToutorial later clears.
    /// </summary>
    private void Awake()
    {
        mTransform = base.transform;
        mInstance = this;
        this.playerCtrl = PlayerController.Instance;
        startPos = mTransform.position;
        if (GameContext.Instance.isTutorial)
        {
            ItemManager.powerUp = true;
            ItemManager.numPower = 1;
            ItemManager.superPower = true;
            ItemManager.numSuper = 1;
        }

    }
    void Start()
    {
        GameManager.Instance.startShip = ItemManager.startShip;

        if (ItemManager.isSpecialMode != false)
        {

            if (!ItemManager.isSpecialSkin)
            {
                ItemManager.indexSkinSpaceship1 = 0;
                ItemManager.indexSkinSpaceship2 = 0;
                ItemManager.indexSkinSpaceship3 = 0;
                ItemManager.indexSkinSpaceship4 = 0;
                ItemManager.indexSkinSpaceship5 = 0;
                ItemManager.indexSkinSpaceship6 = 0;
                ItemManager.indexSkinSpaceship7 = 0;
                ItemManager.indexSkinSpaceship8 = 0;
            }

            // levelSpecial is 1-based and startShip is 0-based. For example, levelSpecial 3
            // selects ship index 2.
            ItemManager.startShip = ItemManager.levelSpecial - 1;
        }
        else
        if (GameManager.Instance.isCampaign && GameManager.levelScene == 0 && ItemManager.shipTryNow != 0)
        {
            // Same 1-based to 0-based shift for a trial ship, applied only in campaign scene 0.
            ItemManager.startShip = ItemManager.shipTryNow - 1;
        }

        endless = GameManager.Instance.endless;
        // Boss-campaign, multiplayer, four-player PvP and event modes skip applying the start ship
        // here.
        if (!GameManager.Instance.bossCampaign
            && !GameManager.Instance.multiPlayer
            && !GameManager.Instance.fourPvP
            && !GameManager.Instance.isEvent
            )
        {
            // Counts a booster use only when a non-default ship starts outside level scene 0.
            if (ItemManager.startShip != 0 && GameManager.levelScene != 0)
            {
                AchivermentManager.coutBoosterUse++;
                AchivermentManager.Instance.UpdateData();
                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 26);
            }

            this.playerCtrl.UpdateLevelBull(ItemManager.startShip);
            this.ChangePlayer(ItemManager.startShip);


            if (ItemManager.startShip != 0)
            {
                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 29);
            }
            this.ChangeMiniShip(ItemManager.miniShipTryNow);
            // Reset so that later scenes fall back to ship 0 unless something sets it again.
            ItemManager.startShip = 0;
        }

        // Respawn point used by RealiveOnTutorial.
        this.savePosition = this.mTransform.localPosition;
        // The extra-life item is discarded in modes that skip the start-ship setup. Otherwise the
        // safe zone is shown for the protected start.
        if (ItemManager.life)
        {
            if (GameManager.Instance.multiPlayer
            || GameManager.Instance.fourPvP
            || GameManager.Instance.bossCampaign
            || GameManager.Instance.isEvent)
            {
                ItemManager.life = false;
            }
            else
            {
                Debug.Log("A");
                this.safeZone.SetActive(true);
                AchivermentManager.coutBoosterUse++;
                AchivermentManager.Instance.UpdateData();
                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 26);
            }
        }

        // Raises the bullet level by the stored card power, which defaults to 0 when the key is
        // absent.
        this.playerCtrl.LevelBullUp(PlayerPrefs.GetInt("CardPower", 0));
    }

    /// <summary>
    /// Shows the ship-8 shield for 4 seconds and makes the player invulnerable during it. A second
    /// call is ignored until the cooldown coroutine resets checkActive.
    /// </summary>
    public void ActiveShield()
    {
        if (checkActive == false)
        {
            Debug.Log("Shield 8 Active");
            safeSpaceShip8.SetActive(true);
            Invoke("DeactiveShield", 4f);
            // The int overload of Random.Range excludes the upper bound, so the cooldown is a
            // whole number from 14 to 21 seconds.
            cooldownShield8 = UnityEngine.Random.Range(14, 22);
            waitShowShield8 = new WaitForSeconds(cooldownShield8);
            WaitShield8 = StartCoroutine(ReCheckShieldShip8());

            checkActive = true;
            safeLife = true;
        }
    }

    /// <summary>
    /// While true, OnTriggerEnter2D ignores all enemy bullets. ChangePlayer resets it for every
    /// ship except type 8.
    /// </summary>
    public void ActiveShieldBomb(bool safe)
    {
        safeLifeShieldBomb = safe;
    }


    void DeactiveShield()
    {
        safeSpaceShip8.SetActive(false);
        safeLife = false;
    }

    /// <summary>
    /// Gives 2 seconds of invulnerability with no visual, reusing DeactiveShield to end it.
    /// </summary>
    public void Invisiable()
    {
        safeLife = true;
        Invoke("DeactiveShield", 2f);
    }
    Vector3 startPos;
    float cooldownShield8;
    WaitForSeconds waitShowShield8;
    Coroutine WaitShield8;
    /// <summary>
    /// Re-enables ActiveShield once the cooldown chosen in ActiveShield has passed.
    /// </summary>
    IEnumerator ReCheckShieldShip8()
    {
        yield return waitShowShield8;
        checkActive = false;
    }

    /// <summary>
    /// Only ends the fade window. WaitHideSafe reads fade to decide whether the safe zone stays
    /// visible.
    /// </summary>
    void Update()
    {
        if (this.fade)
        {
            this.fadeTime -= Time.deltaTime;
            if (this.fadeTime <= 0f)
            {
                this.fade = false;
            }
        }
    }

    /// <summary>
    /// Restores a ship type and bullet level, also recording the level as levelBulletSave. Laser
    /// widths are then refreshed for the laser ship types 4, 8 and 9.
    /// </summary>
    public void SetShip(int type, int level)
    {
        playerCtrl.typeBull = type;
        playerCtrl.levelBull = level;
        playerCtrl.levelBulletSave = level;
        ChangePlayer(playerCtrl.typeBull);
        if (playerCtrl.typeBull == 4)
        {
            SetLevelLaze(false);
        }

        if (playerCtrl.typeBull == 9)
        {
            // A stored value of 2 means the type-9 revive was already spent in endless mode, so
            // ChangeLife is replayed to match.
            if (PlayerPrefs.GetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1) == 2)
            {
                ship10Controller.ChangeLife();
            }
            SetLevelLaze10(false);
        }
        if (playerCtrl.typeBull == 8)
        {
            SetLevelLaze9(false);

        }
    }



    public int GetPower()
    {
        return this.playerCtrl.levelBull;
    }

    /// <summary>
    /// Re-fetches PlayerController if the cached reference is gone, so it can be called before
    /// Awake.
    /// </summary>
    public int GetTypeShip()
    {

        if (this.playerCtrl != null)
            return this.playerCtrl.typeBull;
        else
            this.playerCtrl = PlayerController.Instance;
        return this.playerCtrl.typeBull;
    }

    /// <summary>
    /// Maps a ship type plus a skill variant to a sprite index. Unknown types leave 0, and skill
    /// values with no case keep the base ship index.
    /// </summary>
    public static int GetPvPShipImageIndex(int typeSpaceShip, int skill, bool twoPlayer)
    {
        int result = 0;
        switch (typeSpaceShip)
        {
            case 0: //Ship1
                result = 0;
                if (skill == 1) //Ship17
                {
                    result = 17;
                }

                if (skill == 2) //Super
                {
                    result = 9;
                }

                if (skill == 3) //Bonus
                {
                    result = 10;
                }

                break;
            case 1: //Ship2
                result = 1;
                if (skill == 1)  //Ship12
                {
                    result = 11;
                }

                break;
            case 2: //Ship3
                result = 2;
                if (skill == 1)  //Ship13
                {
                    result = 12;
                }

                break;
            case 3: //Ship4
                result = 3;
                if (skill == 1)  //Ship15
                {
                    result = 15;
                }

                break;
            case 4: //Ship5
                result = 4;
                if (skill == 1)
                {
                    result = 13;
                }

                if (skill == 2)  //Ship16
                {
                    result = 16;
                }

                break;
            case 5: //Ship6
                result = 5;
                break;
            case 6: //Ship7
                result = 6;
                if (skill == 1)  //Ship14
                {
                    result = 14;
                }

                break;
            case 7: //Ship8
                result = 7;
                break;
            case 8: //Ship9
                result = 8;
                break;
            case 9: //Ship10
                result = 18;
                break;
        }

        // Single-player images sit one slot after the two-player ones. For example, type 4 with
        // skill 2 gives 16, or 17 when twoPlayer is false.
        if (twoPlayer == false)
            result++;
        return result;
    }

    /// <summary>
    /// Restores the player after a death: default controller state, the ship-8 shield made
    /// available again, a fresh fade window and a 3-second safe zone.
    /// </summary>
    public void Relife()
    {
        playerCtrl.SetDefaut();
        fade = true;
        checkActive = false;
        // ActiveSafeZone calls CancelInvoke, so the ReCheck invoke must be scheduled after it or
        // it would be cancelled.
        ActiveSafeZone();
        fadeTime = 3f;
        Invoke("ReCheck", 3f);
        isDie = false;
        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }



    }

    /// <summary>
    /// Hides the safe zone and preloads an interstitial ad from whichever ad provider ItemManager
    /// selects.
    /// </summary>
    public void ReCheck()
    {
        if (safeZone != null)
            safeZone.SetActive(false);
        else
        {
            Debug.LogError("safeZone nullllllllllllllllll");
        }
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            IronSourceManager.Instance.LoadInterAd();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            AdmobManager.Instance.RequestInterstitial();
        }
    }


    public void EndLife()
    {
        this.Invisiable();
    }

    /// <summary>
    /// Re-enables the collider so hits register again. The safe zone is hidden only in endless
    /// mode.
    /// </summary>
    public void EndLife2()
    {
        if (endless)
        {
            safeZone.SetActive(false);
        }
        base.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for missing keys, so a fresh install counts as the first
    /// tutorial.
    /// </summary>
    public static bool IsFirstToutorial()
    {

        return PlayerPrefs.GetInt("firstTutorialPass") == 0
                && PlayerPrefs.GetInt("Level") == 0;
    }
    /// <summary>
    /// Undoes the tutorial power-ups granted in Awake and stores both flags so IsFirstToutorial
    /// returns false afterwards.
    /// </summary>
    public static void PassFirstToutorial()
    {
        ItemManager.powerUp = false;
        ItemManager.numPower = 0;
        ItemManager.superPower = false;
        ItemManager.numSuper = 0;
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("firstTutorialPass", 1);
    }
    /// <summary>
    /// check die on tutorial ~ hồi sinh trực tiếp
    /// </summary>
    void DieOnTutorial()
    {
        SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
        Instantiate(explo, mTransform.position, Quaternion.identity);
        gameObject.SetActive(false);

        Invoke(nameof(RealiveOnTutorial), 1);
    }
    /// <summary>
    /// Respawns at the position saved in Start and sets countMove to 2 before re-enabling the
    /// object and its safe zone.
    /// </summary>
    void RealiveOnTutorial()
    {
        mTransform.localPosition = savePosition;
        GameManager.Instance.countMove = 2;
        gameObject.SetActive(true);
        this.ActiveSafeZone();
    }
    /// <summary>
    /// Handles an enemy bullet, tagged "Ebull". The hit is ignored during the shield bomb, the
    /// WaitWin or Win4Pvp states, after death, under ItemManager.isInvi, or while safeLife is set.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag == "Ebull" && !safeLifeShieldBomb && GameManager.state != GameManager.State.WaitWin && !isDie && !ItemManager.isInvi && !safeLife && GameManager.state != GameManager.State.Win4Pvp)
        {
            if (this.canDie == false)
            {
                if (objExp == null)
                {
                    objExp = Instantiate(explo, this.mTransform.position, Quaternion.identity);
                }
                objExp.transform.position = this.mTransform.position;
                objExp.GetComponentInChildren<ParticleSystem>().Play(true);
                SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
                // Debug hotkey death counter: an empty text becomes "1", otherwise the parsed
                // number is incremented.
                if (MGDebugHotkey.instance != null)
                    if (string.IsNullOrEmpty(MGDebugHotkey.instance.txtDeaths.text))
                        MGDebugHotkey.instance.txtDeaths.text = "1";
                    else
                        MGDebugHotkey.instance.txtDeaths.text = (int.Parse(MGDebugHotkey.instance.txtDeaths.text) + 1) + string.Empty;
                return;
            }
            playerCtrl.isFireSheildStart = false;
            // The extra-life item absorbs the hit first, except in the tutorial where the player
            // respawns instead.
            if (ItemManager.life == true)
            {
                if (GameContext.Instance.isTutorial)
                {
                    DieOnTutorial();
                    return;
                }
                this.safeZone.SetActive(false);
                ItemManager.life = false;
                EndLife();
            }
            else
            {
                var gameMode = GameManager.Instance.GetGameMode();
                if (endless)
                {
                    // Endless branch with lives left. When no lives remain, control drops to the
                    // death code further down.
                    if (GameManager.Instance.endlessLife > 0 || (gameMode == GamePlayMode.PVP && PvPGameManager.playerData.life > 0))
                    {
                        // Ship type 9 first spends its one revive, storing 2 in the endless pref,
                        // and loses no life. After that, its skill restarts and a life is taken
                        // normally.
                        if (playerCtrl.typeBull == 9)
                        {
                            ship10Controller.DisableSkill();
                            if (!ship10Controller.isRelife)
                            {
                                PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, 2);
                                ship10Controller.ChangeLife();
                                this.ActiveSafeZone();
                                return;
                            }
                            else
                            {
                                ship10Controller.StopSkill();
                                ship10Controller.ReStartSkill();
                            }
                        }
                        if (GameContext.Instance.isTutorial)
                        {
                            DieOnTutorial();
                            return;
                        }
                        this.ActiveSafeZone();
                        if (gameMode == GamePlayMode.PVP)
                        {
                            PvPGameManager.playerData.life--;
                            PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
                        }
                        else
                        {
                            GameManager.Instance.LoseLife();
                            GameManager.Instance.SaveLife();
                        }
                        Instantiate(explo, this.mTransform.position, Quaternion.identity);
                        SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
                        // Roughly halves the bullet level downward, using integer division. Level
                        // 5 gives 6/2-1 = 2, and level 0 gives 0/2... 1/2-1 = -1, which is clamped
                        // to 0.
                        int num = (this.playerCtrl.levelBull + 1) / 2 - 1;
                        if (num < 0)
                        {
                            num = 0;
                        }
                        this.playerCtrl.DownBull(num);
                        if (playerCtrl.typeBull == 4)
                        {
                            SetLevelLaze(false);
                        }

                        this.EndLife();
                        if (SingletonGame<PowerController>.Instance != null)
                        {
                            SingletonGame<PowerController>.Instance.UpdateText();
                        }
                        // If lives remain the player survives. Otherwise single-player sets
                        // GameOver, and execution continues into the death code below.
                        if (gameMode == GamePlayMode.PVP)
                        {
                            if (PvPGameManager.playerData.life > 0)
                                return;
                        }
                        else if (GameManager.Instance.endlessLife > 0)
                            return;
                        if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP)
                        {
                            GameManager.state = GameManager.State.GameOver;
                        }
                    }
                }
                // Outside endless mode, ship type 9 gets one free revive before dying.
                if (!endless && playerCtrl.typeBull == 9)
                {
                    ship10Controller.DisableSkill();
                    if (!ship10Controller.isRelife)
                    {
                        ship10Controller.ChangeLife();
                        this.ActiveSafeZone();
                        return;
                    }
                }
                if (GameContext.Instance.isTutorial)
                {
                    DieOnTutorial();
                    return;
                }
                // Real death: explosion, the player object disabled, frozen state broken, and in
                // multiplayer a Death event sent to peers.
                SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
                Instantiate(explo, this.mTransform.position, Quaternion.identity);
                this.isDie = true;

                gameObject.SetActive(false);
                this.playerCtrl.BreakFrozen();
                if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
                {

                    PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.Death, null);
                }
                // Four-player PvP and endless mode do not set GameOver here. Endless reaches this
                // line only after its own lives check.
                if (!endless && !GameManager.Instance.fourPvP)
                    GameManager.state = GameManager.State.GameOver;
            }
        }
    }

    /// <summary>
    /// PvP variant of losing a life. It always takes a life, downgrades the bullet level as above,
    /// and dies only when PvP lives reach 0.
    /// </summary>
    private void DieInEndless()
    {
        if (GameContext.Instance.isTutorial)
        {
            DieOnTutorial();
            return;
        }
        this.ActiveSafeZone();
        PvPGameManager.playerData.life--;
        GameManager.Instance.SaveLife();
        Instantiate(explo, this.mTransform.position, Quaternion.identity);
        SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
        int num = (this.playerCtrl.levelBull + 1) / 2 - 1;
        if (num < 0)
        {
            num = 0;
        }
        this.playerCtrl.DownBull(num);
        if (playerCtrl.typeBull == 4)
        {
            SetLevelLaze(false);
        }
        if (playerCtrl.typeBull == 9)
        {
            SetLevelLaze10(false);
        }
        this.EndLife();
        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }
        if (PvPGameManager.playerData.life > 0) return;

        {
            isDie = true;
            playerCtrl.BreakFrozen();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the player invulnerable for 3 seconds and restarts that timer if it is already
    /// running.
    /// </summary>
    public void ActiveSafeZone()
    {
        safeLife = true;
        // Cancels every pending Invoke on this component, including DeactiveShield, ReCheck and
        // RealiveOnTutorial.
        CancelInvoke();
        Debug.Log("Active");
        if (safeZone != null)
            safeZone.SetActive(true);
        else
        {
            Debug.LogError("safeZone nullllllllllllllllll");
        }
        if (DeActiveSafe != null)
            StopCoroutine(DeActiveSafe);
        DeActiveSafe = StartCoroutine(WaitHideSafe());
    }
    Coroutine DeActiveSafe = null;

    /// <summary>
    /// Ends the safe-zone invulnerability after 3 seconds.
    /// </summary>
    IEnumerator WaitHideSafe()
    {
        yield return new WaitForSeconds(3);
        if (safeZone != null)
            safeZone.SetActive(fade);
        else
        {
            Debug.LogError("safeZone nullllllllllllllllll");
        }
        safeLife = false;
        Debug.Log("DeActive");
    }
    /// <summary>
    /// Parents the effect to the player so it follows the ship.
    /// </summary>
    public void SpawEffectTakeBonus()
    {
        GameObject x = Instantiate(this.exTakeBonus, this.mTransform.position, Quaternion.identity);
        x.transform.parent = this.mTransform;
    }

    /// <summary>
    /// Configures the type-4 laser. It shows the skin selected by indexSkinSpaceship5 and sets the
    /// beam width from the bullet level, treating super mode as level 13.
    /// </summary>
    public void SetLevelLaze(bool sp = false)
    {
        for (int i = 0; i < laserSkills.Length; i++)
        {
            laserSkills[i].SetActive(false);
        }
        laserSkills[ItemManager.indexSkinSpaceship5].SetActive(true);


        int lv = playerCtrl.levelBull;
        if (sp || playerCtrl.super)
            lv = 13;
        float main = 0;
        float vien = 0;
        // Level 4 gives a width of 0.3 + 0.6 = 0.9. Super (level 13) gives 2.25, and skin 1 adds
        // 0.2 to the main width.
        main = 0.3f + 0.15f * (lv);
        vien = 0.1f + 0.01f * (lv);

        if (ItemManager.indexSkinSpaceship5 == 1)
        {
            main = 0.5f + 0.15f * (lv);
            vien = 0.2f + 0.01f * (lv);
        }
        lazeMain[ItemManager.indexSkinSpaceship5].startWidth = main;
        lazeMain[ItemManager.indexSkinSpaceship5].endWidth = main;
        if (sp || playerCtrl.super)
        {
            // Super mode uses sub-list 11 and a fixed arc. The normal path widens the arc by 0.02
            // per level around ±0.15.
            LineBasedLaser las = this.playerType[playerCtrl.typeBull].GetComponentInChildren<LineBasedLaser>();
            las.ActiveSubList(11);
            las.SetArcY(-0.37f, 0.37f);
        }
        else if (!playerCtrl.super)
        {
            LineBasedLaser las = this.playerType[playerCtrl.typeBull].GetComponentInChildren<LineBasedLaser>();
            las.SetArcY(-0.15f - 0.02f * playerCtrl.levelBull, 0.15f + 0.02f * playerCtrl.levelBull);
            las.ActiveSubList(playerCtrl.levelBull);
        }
    }

    /// <summary>
    /// Scales the type-8 fire. An explicit sp request forces width 1.4, while super alone uses
    /// level 13: 0.5 + 0.975 = 1.475. The head scale is always main + 0.7.
    /// </summary>
    public void SetLevelLaze9(bool sp = false)
    {
        int lv = playerCtrl.levelBull;
        if (sp || playerCtrl.super)
            lv = 13;
        float main = 0;
        if (sp)
            main = 1.4f;
        else
            main = 0.5f + 0.075f * lv;
        ship9MainFire.localScale = new Vector3(main, ship9MainFire.localScale.y, ship9MainFire.localScale.z);

        float headfire = 0.7f + main;
        ship9HeadFire.localScale = new Vector3(headfire, headfire, headfire);
    }

    /// <summary>
    /// Type-9 variant of SetLevelLaze. Both beams get width 0.6 + 0.1 × level, for example 1.9 at
    /// super level 13. The LineBasedLaser lookup is null-checked.
    /// </summary>
    public void SetLevelLaze10(bool sp = false)
    {
        for (int i = 0; i < laserSkills.Length; i++)
        {
            laserSkills[i].SetActive(false);
        }
        laserSkills[ItemManager.indexSkinSpaceship5].SetActive(true);


        int lv = playerCtrl.levelBull;
        if (sp || playerCtrl.super)
            lv = 13;
        float main = 0;
        float vien = 0;
        main = 0.6f + 0.1f * (lv);
        vien = 0.2f + 0.005f * (lv);

        lazeMainLeft10.startWidth = main;
        lazeMainLeft10.endWidth = main;
        lazeMainRight10.startWidth = main;
        lazeMainRight10.endWidth = main;
        if (sp || playerCtrl.super)
        {
            LineBasedLaser las = this.playerType[playerCtrl.typeBull].GetComponentInChildren<LineBasedLaser>();
            if (las != null)
            {
                las.ActiveSubList(11);
                las.SetArcY(-0.37f, 0.37f);
            }
        }
        else if (!playerCtrl.super)
        {
            LineBasedLaser las = this.playerType[playerCtrl.typeBull].GetComponentInChildren<LineBasedLaser>();
            if (las != null)
            {
                las.SetArcY(-0.15f - 0.02f * playerCtrl.levelBull, 0.15f + 0.02f * playerCtrl.levelBull);
                las.ActiveSubList(playerCtrl.levelBull);
            }
        }
    }

    /// <summary>
    /// Shows only the requested ship model and refreshes laser visuals for laser types. Any type
    /// other than 8 drops the shield bomb and cancels a pending shield preparation.
    /// </summary>
    public void ChangePlayer(int type)
    {
        for (int i = 0; i < playerType.Length; i++)
        {
            playerType[i].SetActive(false);
        }

        playerType[type].SetActive(true);
        if (type == 4)
        {
            SetLevelLaze(false);
        }

        if (type == 9)
        {
            SetLevelLaze10(false);
        }
        if (type == 8)
        {
            playerCtrl.isFireSheildStart = false;
            SetLevelLaze9(false);
        }
        else
        {
            ActiveShieldBomb(false);
            playerCtrl.CancelPrepareSheild();
        }
    }

    /// <summary>
    /// Type 0 leaves the current mini ships untouched. Otherwise it shows the 1-based selection in
    /// front position with a very long lifetime.
    /// </summary>
    public void ChangeMiniShip(int type)
    {
        if (type == 0)
            return;
        for (int i = 0; i < miniShip.Length; i++)
        {
            miniShip[i].SetActive(false);
        }

        miniShip[type - 1].SetActive(true);
        miniShip[type - 1].GetComponent<MiniShipController>().posOrder = 1;
        miniShip[type - 1].GetComponent<MiniShipController>().timeLife = 100000;
    }

    /// <summary>
    /// Turns on super mode and restarts its timer. It enables the first grandchild of every child
    /// object that has more than three children, then resizes lasers for ship types 4 and 9.
    /// </summary>
    public void SuperPower()
    {
        playerCtrl.super = true;
        playerCtrl.timesuper = 0;
        for (int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).childCount > 3)
                mTransform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
        if (playerCtrl.typeBull == 4)
        {
            SetLevelLaze(true);
        }
        if (playerCtrl.typeBull == 9)
        {
            SetLevelLaze10(true);
        }
    }

    public bool IsDeath => isDie;

}
