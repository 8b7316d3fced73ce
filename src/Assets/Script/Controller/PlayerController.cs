/*
 * Drives the player's ship every frame: it reads touch or pointer input to move the ship inside a
 * clamped area, counts down the timers for debuffs, the slowed ItemInGamePlay menu and the timed
 * super state, and fires the current weapon at a rate set by its type and level. Shoot picks a
 * delay and calls Fire, which plays the sound and dispatches by typeBull to a per-type method.
 * That method lays out a volley for levelBull, or level 13 under super, and calls spawn helpers.
 * The helpers take bullets from PoolUtils, add percentage bonuses read from PlayerPrefs and skin
 * indexes, then configure each bullet through setBull. Types 4 and 9 also damage targets directly
 * through Physics2D raycasts. Much state is shared through static ItemManager and GameManager
 * fields, and GameManager.Instance.countMove gates the phases: TouchMove runs only at 1 or 2, and
 * Shoot only at 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Pointer down and up arrive through the EventSystem interfaces, but those handlers act only when
/// ItemManager.isDrag is set; otherwise TouchMove polls Input directly each frame.
/// </summary>
public class PlayerController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    /// <summary>
    /// Upper bound for the ship's world y in Move; the lower bound there is the literal -6.4 and x
    /// is held within ±3.6.
    /// </summary>
    public const float MAX_MOVE_Y = 6.4f;
    public const float UPGRADE_DAMAGE_PERCENTAGE = 9f;
    /// <summary>
    /// Scales two damage values: the level-0 side shots of FireBull6 (1.0 × 0.55 = 0.55) and every
    /// per-enemy damage value of FireBull9Main.
    /// </summary>
    public const float MAIN_DAMAGE_DECREASE_RATIO = 0.55f;
    /// <summary>
    /// Passed as a trailing setBull argument by many spawn helpers; skins 1 and 2 of
    /// ItemManager.indexSkinSpaceship8 replace it with 100 in FireBull8 and in the right-hand shot
    /// of FireSub8.
    /// </summary>
    public const int DECREASE_DAMAGE_AFTER_HIT_ENEMY = 30;

    /// <summary>
    /// Screen overlays are loaded from Resources on first use, under screenEffectPath plus the enum
    /// name. Each one is parented to the main camera and reused on later calls.
    /// </summary>
    private Dictionary<ScreenEffect, GameObject> screenEffects = new Dictionary<ScreenEffect, GameObject>();
    private string screenEffectPath = "MG/ScreenEffect/";
    /// <summary>
    /// True while a debuff is active. Awake adds an entry for every PlayerDebuff value, so Move can
    /// index Disoriented without a key check.
    /// </summary>
    private Dictionary<PlayerDebuff, bool> debuffStatus = new Dictionary<PlayerDebuff, bool>();
    /// <summary>
    /// Seconds left for each debuff that has been applied at least once; -1 marks a debuff that has
    /// been removed. Only ApplyDebuff creates entries here.
    /// </summary>
    private Dictionary<PlayerDebuff, float> debuffDuration = new Dictionary<PlayerDebuff, float>();
    /// <summary>
    /// Holds one particle system per debuff type. Each is created once and parented to the ship,
    /// then played and stopped as its debuff starts and ends.
    /// </summary>
    private Dictionary<PlayerDebuff, ParticleSystem> debuffEffects = new Dictionary<PlayerDebuff, ParticleSystem>();
    private string debuffEffectPath = "MG/Debuffs/";
    /// <summary>
    /// Scratch vector that CheckShowItem fills with the pointer's movement for the frame before it
    /// calls Move.
    /// </summary>
    private Vector2 tempVec2 = Vector2.zero;
    public Vector2 maxXAndY;
    public Vector2 minXAndY;
    public float xMargin = 1f;
    public float yMargin = 1f;
    public float xSmooth = 8f;
    public float ySmooth = 8f;

    /// <summary>
    /// Visual for the frozen state; WaitHideFrozen and BreakFrozen both turn it off when the freeze
    /// ends.
    /// </summary>
    [Header("Frozen")] public GameObject fxBeFrozen;

    /// <summary>
    /// While true, Shoot returns at once, so no weapon fires. WaitHideFrozen clears it after three
    /// seconds, or BreakFrozen clears it at once.
    /// </summary>
    public bool isFrozen = false;
    public Coroutine frozenCoroutine;
    public bool isFireSheildStart { get; set; }
    [HideInInspector] public int countBull = 15;
    /// <summary>
    /// Muzzles for the type-4 side volley. FireLaze passes this transform and posFireRight to
    /// FireTwoSubBullet5 once levelBull reaches 2.
    /// </summary>
    [Header("Ship5")] public Transform posFireLeft;

    public Transform posFireRight;
    [HideInInspector] public PointerEventData eventData;
    /// <summary>
    /// OnPointerDown sets it, and OnPointerUp or SetDefaut clears it. While it is set, Update moves
    /// the ship to the stored pointer position every frame.
    /// </summary>
    bool checkPoint;
    /// <summary>
    /// True from a press until release. CheckShowItem moves the ship only on held frames where it
    /// is set; Update also waits for it before leaving tutorial mode.
    /// </summary>
    public bool checkTouch = false;
    /// <summary>
    /// Pointer world position from the previous frame. CheckShowItem writes it at the end of every
    /// call, as 0 on frames with no press, so the first held frame after a press measures from the
    /// press point.
    /// </summary>
    private float lastX;
    private float lastY;

    public Image image;

    // lay danh sach tu do cac trong map
    public LayerMask maskCheck;
    GameObject[] bulletsRed;
    GameObject[] bulletsGreen;
    GameObject[] bulletsYellow;
    /// <summary>
    /// Weapon type, 0 to 9 in Fire's switch, also used as the index into clip. In special mode
    /// Update sets it from ItemManager.levelSpecial - 1 every frame.
    /// </summary>
    [Range(0, 10)] public int typeBull;
    /// <summary>
    /// Weapon level. Every per-level table here has 14 entries, so it must stay within 0–13; level
    /// 13 is also the layout fired under super. The level methods fire nothing for a value with no
    /// matching case.
    /// </summary>
    [Range(0, 13)] public int levelBull;
    /// <summary>
    /// Shoot recomputes it on every call from typeBull, levelBull and super, so the value set in
    /// Start is replaced on the first call.
    /// </summary>
    public float shootDelay;
    /// <summary>
    /// Seconds since the last volley; Shoot fires once it reaches shootDelay and then resets it to
    /// 0.
    /// </summary>
    float sec = 0;
    /// <summary>
    /// Limits how often the fire sound replays for types 2 and 8. Update counts it down; Fire
    /// replays the clip only at or below 0, then sets it to 0.12 or 0.651.
    /// </summary>
    float timeplaySound = 0.3f;
    /// <summary>
    /// Raycast damage per hit for type 4, by level. Entries 0–12 rise by a fixed 1.815 each; the
    /// last entry, 37.8125, is used for super shots as well as level 13.
    /// </summary>
    float[] dmgLaze = new float[] {
        1.815f, 3.63f, 5.445f, 7.26f, 9.075f, 10.89f, 12.705f, 14.52f, 16.335f, 18.15f, 19.965f, 21.78f, 23.595f,
        37.8125f
    };

    /// <summary>
    /// Per-level damage of the type-4 side shots. Levels 0 and 1 hold 0, and FireLaze fires those
    /// shots only from level 2.
    /// </summary>
    float[] dmgSubShip5 = new float[] { 0, 0, 2.0f, 2.2f, 2.4f, 2.6f, 2.8f, 3f, 3.2f, 3.4f, 3.6f, 3.8f, 4f, 4.2f };

    float[] dmgLazeShip9 = new float[] { 1.2f, 2.4f, 3.6f, 4.8f, 6f, 7.2f, 8.4f, 9.6f, 10.8f, 12f, 13.2f, 14.4f, 15.6f, 25f };

    float[] bullet9SheildDamage = new float[] { 1.2f, 2.4f, 3.6f, 4.8f, 6f, 7.2f, 8.4f, 9.6f, 10.8f, 12f, 13.2f, 14.4f, 15.6f, 25f};
    /// <summary>
    /// Seconds between the spread bursts of FireSubBullet9, shrinking from 5.0 at level 0 to 3.6 at
    /// level 13.
    /// </summary>
    float[] bullet9SubDuration = new float[] { 5.0f, 4.9f, 4.8f, 4.7f, 4.6f, 4.5f, 4.4f, 4.3f, 4.2f, 4.1f, 4.0f, 3.8f, 3.7f, 3.6f };
    /// <summary>
    /// Seconds between rocket salvos in FireSubAimBull9, from 4.0 at level 0 down to 1.0 at level
    /// 13. The table is indexed by levelBull, so super does not shorten the interval.
    /// </summary>
    float[] bullet9SubArmDuration = new float[] { 4.0f, 3.8f, 3.6f, 3.4f, 3.2f, 3.0f, 2.8f, 2.6f, 2.4f, 2.2f, 2.0f, 1.8f, 1.6f, 1.0f };
    /// <summary>
    /// Base rocket damage by levelBull, rising by 0.3 per level before FireAimBull9 adds its bonus.
    /// </summary>
    float[] bullet9RocketDamage = new float[] { 3f, 3.3f, 3.6f, 3.9f, 4.2f, 4.5f, 4.8f, 5.1f, 5.4f, 5.7f, 6f, 6.3f, 6.6f, 6.9f };

    /// <summary>
    /// First damage value of the type-8 main bullet, indexed by level (13 under super) and
    /// multiplied by dmgSuperWing under super.
    /// </summary>
    float[] bullet9MainDamage = new float[]
        { 2.05f, 4.39f, 5.76f, 9.28f, 13.09f, 14.57f, 17.05f, 19.49f, 23.08f, 24.12f, 26.34f, 26.80f, 31.76f, 47.13f };

    /// <summary>
    /// Second damage value for the same main bullet. FireBull9Main scales it by
    /// MAIN_DAMAGE_DECREASE_RATIO and the upgrade bonus, then passes it as the last setBull
    /// argument.
    /// </summary>
    float[] bullet9MainDamageForEnemy = new float[]
    {
        1.364f, 2.893f, 4.037f, 5.995f, 8.14f, 9.9f, 11.33f, 13.096f, 14.81f, 16.52f, 17.413f, 18.59f, 21.67f, 31.834f
    };

    /// <summary>
    /// Bullet damage for type 9 by level. FireBull10 doubles it, so level 3 gives 10 × 2 = 20
    /// before the fixed 10% bonus.
    /// </summary>
    float[] dmgBullet10 = new float[]
        { 2.5f, 5f, 7.5f, 10, 12.5f, 15, 17.5f, 20, 22.5f, 25f, 27.5f, 30f, 32.5f, 50f };

    /// <summary>
    /// Raycast damage for type 9. Normal shots use 60% of the level's entry; super shots use entry
    /// 13 in full, which is 50.
    /// </summary>
    float[] dmgLaze10 = new[]
        { 2.4f, 4.8f, 7.2f, 9.6f, 12f, 14.4f, 16.8f, 19.2f, 21.6f, 24f, 26.4f, 28.8f, 31.2f, 50.0f };

    /// <summary>
    /// Number of spread bullets per burst in FireSubBullet9, rising in steps from 4 at level 0 to
    /// 12 at level 13.
    /// </summary>
    int[] maxSubBullet = new[] { 4, 4, 4, 6, 6, 6, 8, 8, 8, 8, 10, 10, 10, 12 };

    /// <summary>
    /// How many seconds before each blast PreparceShieldEffect turns the shield back on. With the
    /// default 2 and a wait of 17, the shield returns 15 seconds after the previous blast.
    /// </summary>
    public float delayBeforeFireShield = 2;
    /// <summary>
    /// Cycle clock for the type-6 side shots. Update adds frame time to it and resets it to -0.07
    /// once it passes a level-based threshold. FireAimBull7 and FireSubBull7Skill fire only while
    /// it is at or below 0, which is the first 0.07 seconds of each cycle.
    /// </summary>
    float secCD = -0.07f;
    /// <summary>
    /// Countdown that closes the slowed item menu, drained at 20 per game second. At 0 it restores
    /// normal speed and hides the items. HiddenItem and presses park it at 10000, which would take
    /// 500 game seconds to drain.
    /// </summary>
    float secSlow = 5f;

    float secBulet9 = 0f;
    /// <summary>
    /// Seconds since the last type-8 rocket salvo, compared with bullet9SubArmDuration.
    /// </summary>
    float secSubAimBulet9 = 0f;
    /// <summary>
    /// Seconds since the last type-8 spread burst, compared with bullet9SubDuration.
    /// </summary>
    float secSubBulet9 = 0f;
    float secSubBulet7 = 0f;
    /// <summary>
    /// Seconds since the last type-4 side volley, compared with 2 - levelBull / 10 in
    /// FireTwoSubBullet5.
    /// </summary>
    float secSubBulet5 = 0f;
    /// <summary>
    /// Timed boosted state. While it is set, Shoot uses fixed short delays and the weapons fire
    /// their level-13 layout or top table entry. Update clears it when timesuper runs out.
    /// </summary>
    public bool super;
    /// <summary>
    /// Game seconds spent in the super state; reset to 0 when the state ends.
    /// </summary>
    [HideInInspector] public float timesuper = 0;

    /// <summary>
    /// Awake overwrites it from the CrossAdsManager config when a config is present.
    /// </summary>
    public float minDropBonusDuration = 6f;
    /// <summary>
    /// Makes sure Update starts the end-of-super blink only once, rather than on every frame past
    /// the threshold.
    /// </summary>
    private bool checkFade = false;
    /// <summary>
    /// Seconds of super before the blink starts; Start raises it to 10 when GetSuperWingUsing()
    /// returns 3. Each point of CardTimeSuper in PlayerPrefs adds 2 more seconds.
    /// </summary>
    float timeEndSuper = 8;
    /// <summary>
    /// Number of FadeSuper calls in the current blink; the chain stops once this passes 3.
    /// </summary>
    int timeFade = 0;
    /// <summary>
    /// Fire sounds indexed by typeBull, so the array needs an entry for every weapon type that can
    /// fire.
    /// </summary>
    public AudioClip[] clip;
    /// <summary>
    /// Handle to the running IFireSheildBomb loop, kept so FireSheildBomb can stop an old loop
    /// before starting a new one.
    /// </summary>
    private Coroutine bull9FireShieldCoroutine;

    Player player;
    /// <summary>
    /// Level kept across weapon switches. LevelBullUp raises it together with levelBull, and
    /// UpdateLevelBull restores levelBull from it, capped by the new type's limit.
    /// </summary>
    [HideInInspector] public int levelBulletSave;
    /// <summary>
    /// Played by PreparceShieldEffect as the warning before each shield blast.
    /// </summary>
    public ParticleSystem preparceShieldEffect;
    /// <summary>
    /// Enabled only from PreparceShieldEffect until the next blast in IFireSheildBomb, and disabled
    /// again when that loop ends.
    /// </summary>
    public CircleCollider2D sheildCollider;
    /// <summary>
    /// Set when FireSub8 fires its pair and cleared by EndSub. The pair therefore fires at most
    /// once per EndSub delay, however often the main volley fires.
    /// </summary>
    private bool checkFire;
    private Transform mTransform;
    private AudioSource mAudioSource;
    /// <summary>
    /// Pointer world position sampled this frame by CheckShowItem; it stays at 0 on frames with no
    /// press.
    /// </summary>
    private float xPos = 0f, yPos = 0f;
    private CameraFollow mCameraFollow;
    /// <summary>
    /// Last type sent to Player.ChangePlayer in special mode, so the ship model is swapped only
    /// when the type actually changes.
    /// </summary>
    private int currentTypeBullet;
    /// <summary>
    /// Copied from GameContext in Awake. While true, Update does nothing past TouchMove until the
    /// first touch.
    /// </summary>
    private bool isTutorial;
    private bool levelBulletSet = false;

    static PlayerController mInstance;

    /// <summary>
    /// Returns the component registered in Awake. If it is read before any Awake has run, it
    /// searches the scene once.
    /// </summary>
    public static PlayerController Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<PlayerController>();
            }

            return (mInstance);
        }
    }

    public bool CheckTouch => checkTouch;

    // Use this for initialization
    void Awake()
    {
        // Marks every debuff inactive, so later debuffStatus lookups never miss a key.
        foreach (PlayerDebuff debuff in System.Enum.GetValues(typeof(PlayerDebuff)))
        {
            debuffStatus[debuff] = false;
        }

        // Zero-length wait cached for Shooting8, which yields it before spawning.
        waitShot8 = new WaitForSeconds(0);
        // Registers this component for Instance right away, so the getter never needs its scene
        // search after Awake has run.
        mInstance = this;
        mTransform = transform;
        mAudioSource = GetComponent<AudioSource>();
        player = GetComponent<Player>();
        mCameraFollow = FindObjectOfType<CameraFollow>();
        // The config may be null; in that case the inspector value of minDropBonusDuration stays.
        CrossAdsConfig config = ABIPlugins.Singleton<CrossAdsManager>.Instance.Config;
        if (config != null) {
            minDropBonusDuration = config.minDropBonusDuration;
        }
        isTutorial = TSingleton<GameContext>.Instance.isTutorial;
    }

    void Start()
    {
        // Super wing 3 lengthens super from 8 to 10 seconds before the blink.
        if (Singleton<ItemManager>.Instance.GetSuperWingUsing() == 3) {
            timeEndSuper = 10f;
        }

        shootDelay = 0.12f;

        // Boss campaign starts at level 9 plus the value stored under the key LimitPower1, built
        // by string-and-int concatenation, with 12 kept for later switches.
        if (GameManager.Instance.bossCampaign)
        {
            levelBull = 9 + PlayerPrefs.GetInt("LimitPower" + 1, 0);
            levelBulletSave = 12;
        }

        // PvP full-skill mode starts at the top level, 13.
        if (ItemManager.isPvpFullSkill)
        {
            levelBull = 13;
            levelBulletSave = 12;
        }

        // Outside multiplayer, boss campaign and events, this runs when ItemManager.activeBoom or
        // activeInvi is already set at start. It opens the item menu with time slowed to 0.1.
        if (IsCanShowInGameItem())
        {
            ItemManager.isInvi = false;
            if (ItemManager.activeBoom || ItemManager.activeInvi)
            {
                Time.timeScale = 0.1f;
                ShowItem2();
            }
        }

        // In the tutorial the hand hint stays until the first touch, when Update hides it.
        if (!isTutorial) {
            GameManager.Instance.HideHand();
        }
        // When GetSuperWingUsing() returns 2, damage values multiplied by dmgSuperWing grow by
        // 20%; any other value leaves the multiplier at 1.
        if (Singleton<ItemManager>.Instance.GetSuperWingUsing() == 2) {
            dmgSuperWing = 1.2f;
        }
        else {
            dmgSuperWing = 1.0f;
        }
    }

    /// <summary>
    /// One half of the end-of-super blink. It shows the first grandchild of each child that has
    /// more than three children, then after 0.3 game seconds FadeSuper2 hides it and calls this
    /// again. On the fourth call timeFade passes 3, so the chain ends with the effect shown about
    /// 1.8 seconds after it began; Update hides it at the 2-second mark.
    /// </summary>
    private void FadeSuper()
    {
        timeFade++;
      
        for (int i = 0; i < mTransform.childCount; i++)
        {
          
            if (mTransform.GetChild(i).childCount > 3)
            {
                mTransform.GetChild(i).GetChild(0).gameObject.SetActive(true);
              
            }
        }

        if (timeFade > 3)
        {
            return;
        }

        Invoke("FadeSuper2", 0.3f);
    }

    /// <summary>
    /// Counterpart of FadeSuper: hides the same grandchildren and schedules FadeSuper 0.3 game
    /// seconds later.
    /// </summary>
    private void FadeSuper2()
    {
        for (int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).childCount > 3)
            {
                mTransform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }

        Invoke("FadeSuper", 0.3f);
    }

    /// <summary>
    /// Game seconds left before a press that restored normal speed also hides the items; 0 means no
    /// hide is pending.
    /// </summary>
    private float timeHideItem = 0f;
    private const float timeDurationItem = 0.5f;

    // Update is called once per frame
    void Update()
    {
        // Counts down a pending hide. The != 0 test keeps HiddenItem from being called again once
        // the timer has been zeroed.
        if (timeHideItem != 0) {
            timeHideItem -= Time.deltaTime;
            if (timeHideItem <= 0) {
                HiddenItem();
                timeHideItem = 0;
            }
        }
        // countMove is a shared phase value. At 0 it moves to 2; at 3 the ship tweens 100 units
        // down and then moves to 4; at 4 it tweens to local y 1300 and then moves to 5.
        if (GameManager.Instance.countMove == 0)
        {
            GameManager.Instance.countMove = 2;
        }
        else if (GameManager.Instance.countMove == 3)
        {
            mTransform.DOLocalMoveY(mTransform.localPosition.y - 100, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameManager.Instance.countMove = 4;
            });
        }
        else if (GameManager.Instance.countMove == 4)
        {
            mTransform.DOLocalMoveY(1300, 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameManager.Instance.countMove = 5;
            });
        }
        // In special mode the weapon type follows ItemManager.levelSpecial every frame
        // (levelSpecial 3 gives type 2). The ship model is swapped only on a change.
        if (ItemManager.isSpecialMode)
        {
            typeBull = ItemManager.levelSpecial - 1;
            if (typeBull != currentTypeBullet)
            {
                currentTypeBullet = typeBull;
                player.ChangePlayer(typeBull);
            }
        }

        timeplaySound -= Time.deltaTime;
        // TouchMove runs before the tutorial check, and it is what sets checkTouch on the first
        // press so the tutorial can start.
        TouchMove();
        // Until the first touch nothing below runs, so the ship neither fires nor counts timers.
        // On that touch the LevelTutorial prefab is loaded from Resources and spawned at the
        // origin.
        if (isTutorial)
        {
            if (!checkTouch)
            {
                return;
            }

            isTutorial = false;
            GameManager.Instance.HideHand();
            var levelTutorial = (GameObject)Resources.Load("LevelTutorial");
            Instantiate(levelTutorial, Vector3.zero, Quaternion.identity);
        }

        // In Win, Win4Pvp or None state, all timers, firing, pointer following and debuff
        // countdowns stop for the frame.
        if (GameManager.state == GameManager.State.Win || GameManager.state == GameManager.State.None ||
            GameManager.state == GameManager.State.Win4Pvp)
            return;

        // Example: ShowItem sets 5 with time scale 0.1. Game time then runs at a tenth of real
        // time, so the menu closes after about 2.5 real seconds (0.25 game seconds × 20 = 5).
        secSlow -= Time.deltaTime * 20;
        secCD += Time.deltaTime;
        // The side-shot cycle is (14 - level) × 0.15 seconds, using level 13 under super: 1.5 s at
        // level 4 and 0.15 s under super. Skin 2 on ship type 6 uses 0.075 instead, so
        // FireTwoSubBullet7 fires twice as often.
        if (ItemManager.indexSkinSpaceship7 == 2 && player.GetTypeShip() == 6)
        {
            if (secCD > (14 - (!super ? levelBull : 13)) * 0.075f)
            {
                secCD = -0.07f;
            }
        }
        else
        {
            if (secCD > (14 - (!super ? levelBull : 13)) * 0.15f)
            {
                secCD = -0.07f;
            }
        }

        // This branch runs once per countdown, because HiddenItem sets secSlow back to 10000 and
        // the next frame skips it.
        if (secSlow <= 0)
        {
            Time.timeScale = 1;
            HiddenItem();
        }

        // Example with CardTimeSuper 1 and timeEndSuper 8: the blink starts at 10 game seconds and
        // super ends at 12. PlayerPrefs is read on every frame of super.
        if (this.super)
        {
            timesuper += Time.deltaTime;
            if (timesuper >= (this.timeEndSuper + PlayerPrefs.GetInt("CardTimeSuper", 0) * 2)&&checkFade==false)
            {
                checkFade = true;
                timeFade = 0;
                FadeSuper();
            }

            // When super ends, the raycast display flags for types 4 and 9 are reset and the power
            // text is refreshed if its controller exists. The first grandchild of every child that
            // has children is then hidden, which ends anything FadeSuper left visible.
            if (timesuper > this.timeEndSuper + 2 + PlayerPrefs.GetInt("CardTimeSuper", 0) * 2)
            {
                this.super = false;
                if (typeBull == 4)
                {
                    Player.Instance.SetLevelLaze(false);
                }

                if (typeBull == 9)
                {
                    Player.Instance.SetLevelLaze10(false);
                }

                if (SingletonGame<PowerController>.Instance != null)
                {
                    SingletonGame<PowerController>.Instance.UpdateText();
                }

                timesuper = 0;
                for (int i = 0; i < mTransform.childCount; i++)
                {
                    if (mTransform.GetChild(i).childCount > 0)
                    {
                        mTransform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    }
                }
            }
        }

        // All fire timers accumulate here, after the state check. They therefore pause in Win and
        // None states and while the tutorial waits.
        sec += Time.deltaTime;
        secBulet9 += Time.deltaTime;
        secSubAimBulet9 += Time.deltaTime;
        secSubBulet9 += Time.deltaTime;
        secSubBulet7 += Time.deltaTime;
        secSubBulet5 += Time.deltaTime;
        
        // Timers keep running outside phase 2, so the first volley after entering phase 2 fires as
        // soon as sec already exceeds the delay.
        if (GameManager.Instance.countMove == 2)
        {
            Shoot();
        }

        // Drag mode: while a pointer is held, the ship jumps to the pointer's world position every
        // frame, 0.8 higher when ItemManager.isBottom is set. With drag mode off the method
        // returns here, which also skips the debuff countdown for that frame.
        if (this.checkPoint == true)
        {
            if (!ItemManager.isDrag)
            {
                return;
            }

            Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(this.eventData.position.x, this.eventData.position.y, 0));
            if (ItemManager.isBottom)
            {
                v.y += 0.8f;
            }

            this.mTransform.position = new Vector3(v.x, v.y, this.mTransform.position.z);
        }

        // A positive duration counts down. Once it reaches 0 or less, RemoveDebuff sets it to -1,
        // which matches neither branch, so the removal happens only once.
        foreach (PlayerDebuff key in debuffKeys)
        {
            if (debuffDuration[key] > 0)
            {
                debuffDuration[key] -= Time.deltaTime;
            }
            else if (debuffDuration[key] > -1)
            {
                RemoveDebuff(key);
            }
        }
    }

    /// <summary>
    /// Copy of debuffDuration's keys that Update loops over, so the dictionary's values can be
    /// written during the loop. ApplyDebuff rebuilds it on every call.
    /// </summary>
    List<PlayerDebuff> debuffKeys = new List<PlayerDebuff>();

    /// <summary>
    /// Starts or extends a debuff, plays its particle effect and shows the matching screen overlay
    /// for Disoriented and Jammed.
    /// </summary>
    public void ApplyDebuff(PlayerDebuff type, float duration = 4f)
    {
        // Durations only grow. With 3 s left, applying 4 gives 4; with 5 s left, applying 4 keeps
        // 5. A removed debuff holds -1, so any positive duration replaces it.
        if (!debuffDuration.ContainsKey(type) || debuffDuration[type] < duration)
        {
            debuffDuration[type] = duration;
        }

        debuffStatus[type] = true;
        // The effect prefab is loaded from Resources by enum name under debuffEffectPath on the
        // first application and reused afterwards.
        if (!debuffEffects.ContainsKey(type))
        {
            debuffEffects[type] = Instantiate(Resources.Load<GameObject>(debuffEffectPath + type)).GetComponent<ParticleSystem>();
            debuffEffects[type].transform.SetParent(transform);
            debuffEffects[type].transform.localPosition = Vector3.zero;
        }

        debuffEffects[type].Play();

        debuffKeys = new List<PlayerDebuff>(debuffDuration.Keys);

        switch (type)
        {
                case PlayerDebuff.Disoriented:
                    ShowScreenEffect(ScreenEffect.Blind);
                    break;
                case PlayerDebuff.Jammed:
                    ShowScreenEffect(ScreenEffect.Frozen);
                    break;
        }
    }

    /// <summary>
    /// Clears the flag and sets the duration to -1 so Update stops calling this. It stops the
    /// particle effect if one exists and leaves any screen overlay as it is.
    /// </summary>
    public void RemoveDebuff(PlayerDebuff type)
    {
        debuffStatus[type] = false;
        debuffDuration[type] = -1;
        if (debuffEffects.ContainsKey(type))
        {
            debuffEffects[type].Stop();
        }
    }

    /// <summary>
    /// Creates the overlay on first use, then restarts the Animator state named Effect at time 0 on
    /// layer -1, so repeated calls replay it from the start.
    /// </summary>
    public void ShowScreenEffect(ScreenEffect type)
    {
        if (!screenEffects.ContainsKey(type))
        {
            screenEffects[type] = Instantiate(Resources.Load<GameObject>(screenEffectPath + type));
            screenEffects[type].transform.SetParent(Camera.main.transform);
            screenEffects[type].transform.localPosition = Vector3.zero;
        }

        Animator anim = screenEffects[type].GetComponentInChildren<Animator>();
        if (anim != null)
        {
            anim.Play("Effect", -1, 0f);
        }
    }

    /// <summary>
    /// True outside multiplayer, boss campaign and event play; it applies the same test as
    /// IsCanShowInGameItem.
    /// </summary>
    bool IsCanShowItem()
    {
        return !GameManager.Instance.multiPlayer && !GameManager.Instance.bossCampaign && !GameManager.Instance.isEvent;
    }

    bool IsCanShowInGameItem()
    {
        return !GameManager.Instance.multiPlayer && !GameManager.Instance.bossCampaign && !GameManager.Instance.isEvent;
    }

    /// <summary>
    /// Plays the broken-gun sound and schedules the end of the freeze three game seconds later.
    /// </summary>
    public void StartCooldownFrozen()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BROKEN_GUN);
        frozenCoroutine = StartCoroutine(WaitHideFrozen());
    }

    /// <summary>
    /// Ends a freeze early, but only when a cooldown coroutine has been stored.
    /// </summary>
    public void BreakFrozen()
    {
        if (isFrozen)
        {
            if (frozenCoroutine != null)
            {
                StopCoroutine(frozenCoroutine);
                isFrozen = false;
                fxBeFrozen.SetActive(false);
            }
        }
    }

    /// <summary>
    /// After three seconds of scaled game time, hides the frozen effect and clears isFrozen.
    /// </summary>
    IEnumerator WaitHideFrozen()
    {
        yield return new WaitForSeconds(3f);
        fxBeFrozen.SetActive(false);
        isFrozen = false;
    }

    /// <summary>
    /// Reads mouse or touch input on each frame where countMove is 1 or 2. In drag mode it only
    /// manages the item menu and leaves movement to the pointer handlers. Otherwise it checks pause
    /// and game state before calling CheckShowItem.
    /// </summary>
    void TouchMove()
    {
        if (GameManager.Instance.countMove < 1 || GameManager.Instance.countMove > 2)
        {
            return;
        }

        // On a press in drag mode, normal speed returns and the items are hidden 0.5 game seconds
        // later. On a release, if activeBoom or activeInvi is set and isInvi is not, time slows to
        // 0.1 and the items are shown.
        if (ItemManager.isDrag)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (IsCanShowInGameItem())
                {
                    Time.timeScale = 1;
                    secSlow = 10000f;
                    timeHideItem = timeDurationItem;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (IsCanShowInGameItem() && !ItemManager.isInvi)
                {
                    if (ItemManager.activeBoom || ItemManager.activeInvi)
                    {
                        Time.timeScale = 0.1f;
                        ShowItem();
                    }
                }
            }

            return;
        }

        if (ItemManager.isPause)
        {
            return;
        }

        // Relative movement runs only in the Playing and WaitWin states.
        if (GameManager.state != GameManager.State.Playing && GameManager.state != GameManager.State.WaitWin)
        {
            return;
        }

        CheckShowItem();
    }

    /// <summary>
    /// Moves the ship by how far the pointer moved since the last frame and opens or closes the
    /// item menu around presses. Example: a press at (1, 2) followed by (1.3, 2.1) on the next
    /// frame gives Move((0.3, 0.1)).
    /// </summary>
    void CheckShowItem()
    {
        // Reset on every call, so frames with no press leave lastX and lastY at 0, and the press
        // frame then stores the real start point.
        xPos = 0f;
        yPos = 0f;
        if (Input.GetMouseButtonDown(0))
        {

            // The press frame only records the position; movement starts on the next held frame.
            checkTouch = true;
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            xPos = v.x;
            yPos = v.y;

            if (IsCanShowInGameItem())
            {
                Time.timeScale = 1;
                secSlow = 10000f;
                timeHideItem = timeDurationItem;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            xPos = v.x;
            yPos = v.y;
            // Only holds that began with a press seen here move the ship, so a hold carried over
            // from a paused frame does nothing.
            if (checkTouch)
            {
                tempVec2.x = xPos - lastX;
                tempVec2.y = yPos - lastY;
                Move(tempVec2);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            {
                // Release stops movement. Outside multiplayer, boss campaign and events, with
                // activeBoom or activeInvi set and isInvi clear, time slows to 0.1 and the items
                // open.
                checkTouch = false;
                if (IsCanShowInGameItem() && !ItemManager.isInvi)
                {
                    if (ItemManager.activeBoom || ItemManager.activeInvi)
                    {
                        Time.timeScale = 0.1f;
                        ShowItem();
                    }
                }
            }
        }

        lastX = xPos;
        lastY = yPos;
    }

    /// <summary>
    /// Shows the items and starts the secSlow countdown of 5 that closes them. When isInvi is set,
    /// normal speed returns instead of the 0.1 that callers set just before.
    /// </summary>
    public void ShowItem()
    {
        if (ItemManager.isInvi)
        {
            Time.timeScale = 1;
        }

        Singleton<ItemInGamePlay>.Instance.ShowItem();
        secSlow = 5f;
    }

    /// <summary>
    /// Same as ShowItem without the isInvi check; Start uses it for items already active at launch.
    /// </summary>
    public void ShowItem2()
    {
        Singleton<ItemInGamePlay>.Instance.ShowItem();
        secSlow = 5;
    }

    /// <summary>
    /// Hides the items and parks secSlow at 10000, so Update's auto-close branch stops running.
    /// </summary>
    void HiddenItem()
    {
        Singleton<ItemInGamePlay>.Instance.HiddenItem();
        secSlow = 10000;
    }


    /// <summary>
    /// Shifts the ship by a world-space offset and clamps it to x in [-3.6, 3.6] and y in [-6.4,
    /// MAX_MOVE_Y]. Disoriented reverses the offset, so dragging right moves the ship left.
    /// </summary>
    private void Move(Vector2 direction)
    {
        Vector2 min;
        min.x = -3.6f;
        min.y = -6.4f;

        Vector2 max;
        max.x = 3.6f;
        max.y = MAX_MOVE_Y;

        Vector2 pos = (Vector2)mTransform.position;

        if (debuffStatus[PlayerDebuff.Disoriented])
        {
            direction = -direction;
        }
        pos = pos + direction;

        // Example: at x = 3.5, an offset of 0.3 would give 3.8, which is clamped to 3.6.
        pos.x = Mathf.Clamp(pos.x, min.x, max.x);
        pos.y = Mathf.Clamp(pos.y, min.y, max.y);

        mTransform.position = pos;
    }

    /// <summary>
    /// In drag mode, tweens the ship to a point over 0.5 seconds, 0.5 higher when isBottom is set;
    /// outside drag mode it does nothing.
    /// </summary>
    void MoveTo(Vector3 newPos)
    {
        if (!ItemManager.isDrag)
        {
            return;
        }

        if (ItemManager.isBottom)
        {
            newPos.y += 0.5f;
        }

        mTransform.DOMove(newPos, 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Stops Update from following the pointer without waiting for a pointer-up.
    /// </summary>
    public void SetDefaut()
    {
        this.checkPoint = false;
    }

    #region IPointerDownHandler, IPointerUpHandler

    /// <summary>
    /// Release in drag mode stops following and clears checkTouch. The items open only when
    /// IsCanShowItem is false and isInvi is clear, with time slowed to 0.1.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData ped)
    {
        if (!ItemManager.isDrag)
        {
            return;
        }

        this.checkPoint = false;

        this.checkTouch = false;
        if (IsCanShowItem())
        {
            return;
        }

        if (ItemManager.isInvi)
        {
            return;
        }

        if (ItemManager.activeBoom || ItemManager.activeInvi)
        {
            Time.timeScale = 0.1f;
            ShowItem();
        }
    }

    /// <summary>
    /// Press in drag mode, accepted only when not paused and in the Playing state. It stores the
    /// event for Update to follow; when IsCanShowItem is false it also restores normal speed and
    /// schedules the items to hide.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData ped)
    {
        if (!ItemManager.isDrag)
        {
            return;
        }

        if (ItemManager.isPause)
        {
            return;
        }

        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        this.eventData = ped;
        this.checkPoint = true;
        if (IsCanShowItem())
        {
            return;
        }

        Time.timeScale = 1;
        timeHideItem = timeDurationItem;
    }

    #endregion

    /// <summary>
    /// Raises the weapon level by up, capped at 9 plus the LimitPower value for the current type
    /// (key LimitPower followed by typeBull + 1). Example: a limit of 2 on type 2 gives a cap of
    /// 11. With levelBulletSave at 10, both levels rise to 11, and the next call only sets
    /// levelBull to 11.
    /// </summary>
    public void LevelBullUp(int up = 1)
    {
        if (levelBulletSave >= 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0))
        {
            levelBull = 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0);
        }
        else
        {
            levelBull += up;
            levelBulletSave += up;
        }
    }

    /// <summary>
    /// Sets the current and saved level together, without any cap.
    /// </summary>
    public void DownBull(int levelb)
    {
        levelBull = levelb;
        levelBulletSave = levelb;
    }

    /// <summary>
    /// Switches weapon type. The old type's counter in GAMESTATE.turnDropSpaceShip is zeroed before
    /// typeBull changes. The level is then restored from levelBulletSave, capped at 9 plus the new
    /// type's LimitPower value.
    /// </summary>
    public void UpdateLevelBull(int type)
    {
        GAMESTATE.turnDropSpaceShip[typeBull] = 0;
        typeBull = type;
        if (levelBulletSave >= 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0))
        {
            levelBull = 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0);
        }
        else
        {
            levelBull = levelBulletSave;
        }
    }

    /// <summary>
    /// Paces firing: it picks the delay for the current type and mode, and calls Fire once sec
    /// reaches it. A frozen ship skips both the check and the reset, so sec keeps growing until the
    /// freeze ends.
    /// </summary>
    void Shoot()
    {
        if (isFrozen)
            return;

        // Super delays are fixed per type: 0.05 for type 2, 0.108 for type 0, 0.07 for types 5 and
        // 8, 0.08 for types 6 and 7, 0.225 for type 9, and 0.12 for the rest.
        if (this.super)
        {
            this.shootDelay = 0.12f;
            if (typeBull == 2)
            {
                this.shootDelay = 0.05f;
            }

            if (typeBull == 0)
            {
                this.shootDelay = 0.108f;
            }

            if (typeBull == 5)
            {
                this.shootDelay = 0.07f;
            }

            if (typeBull == 6)
            {
                this.shootDelay = 0.08f;
            }

            if (typeBull == 7)
            {
                this.shootDelay = 0.08f;
            }

            if (typeBull == 8)
            {
                this.shootDelay = 0.07f;
            }

            if (typeBull == 9)
            {
                this.shootDelay = 0.225f;
            }

            if (sec < this.shootDelay)
                return;
            Fire(true);
            sec = 0;
        }
        else
        {
            // Normal delays default to 0.115; types 2, 5 and 9 shorten with level, and the others
            // are fixed.
            this.shootDelay = 0.115f;
            if (typeBull == 2)
            {
                if (levelBull > 4)
                {
                    // typeBull is 2 here, so the last factor is 1. Level 8 gives 0.12 - 0.0075 × 4
                    // = 0.09.
                    this.shootDelay = 0.12f - (0.0075f * (levelBull - 4)) * ((float)typeBull / 2);
                }
            }

            if (typeBull == 0)
            {
                this.shootDelay = 0.108f;
            }

            if (typeBull == 3)
            {
                this.shootDelay = 0.08f;
            }

            if (typeBull == 5)
            {
                // Example: level 10 gives 0.15 - 0.05 = 0.10 seconds.
                this.shootDelay = 0.15f - (levelBull * 0.005f);
            }

            if (typeBull == 6)
            {
                this.shootDelay = 0.08f;
            }

            if (typeBull == 7)
            {
                this.shootDelay = 0.08f;
            }

            if (typeBull == 8)
            {
                this.shootDelay = 0.07f;
            }

            if (typeBull == 9)
            {
                // Example: level 10 gives 0.45 - 0.15 = 0.30 seconds, and level 13 gives 0.255,
                // which is slower than the 0.225 used under super.
                this.shootDelay = 0.45f - (levelBull * 0.015f);
            }

            if (sec < this.shootDelay)
                return;
            Fire();
            sec = 0;
        }
    }

    /// <summary>
    /// Spawns one type-0 bullet turned rot degrees about z. Damage gains 9% of the base per point
    /// of PowerUpShip1, plus 25%, 50% or 100% of the base for skins 1, 2 and 3. Example: base 1,
    /// power 5 and skin 2 give 1 + 0.45 + 0.5 = 1.95.
    /// </summary>
    void FireRed(Vector3 posFire, float rot, float dmg = 1f, float speed = 14f)
    {
        // The key is the string PowerUpShip1; the int is appended to the text, not added.
        int levelPower = PlayerPrefs.GetInt("PowerUpShip" + 1, 0);

        BulletController bulletC = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0, rot)));

        float dmgCalculator = dmg;
        dmgCalculator = dmgCalculator + dmg * 9f * levelPower / 100;
        var skin = ItemManager.indexSkinSpaceship1;
        var skillStepIndex = 0;

        if (skin == 1)
        {
            dmgCalculator = dmgCalculator + dmg * 0.25f;
            skillStepIndex = 24;
        }

        if (skin == 2)
        {
            dmgCalculator = dmgCalculator + dmg * 0.5f;
            skillStepIndex = 25;
        }

        if (skin == 3)
        {
            dmgCalculator = dmgCalculator + dmg * 1f;
            skillStepIndex = 26;
        }

        bulletC.setBull(skin == 0 ? 0 : skillStepIndex, 8, dmgCalculator, speed);
    }

    /// <summary>
    /// Lays out a type-0 volley 1 unit above the ship. Levels 0–2 place 1–3 straight bullets side
    /// by side. From level 3 the bullets share one point and fan out by angle, one more per level,
    /// up to 13 at level 12. Odd levels from 3 upward have no centre shot.
    /// </summary>
    void FireRed(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 1;
        if (level == 0)
        {
            FireRed(posFire, 0, 1f);
        }

        if (level == 1)
        {
            FireRed(posFire + new Vector3(0.08f, 0, 0), 0, 1f);
            FireRed(posFire + new Vector3(-0.08f, 0, 0), 0, 1f);
        }

        if (level == 2)
        {
            FireRed(posFire + new Vector3(0, 0.1f, 0), 0, 1f);
            FireRed(posFire + new Vector3(-0.16f, 0, 0), 0, 1f);
            FireRed(posFire + new Vector3(0.16f, 0, 0), 0, 1f);
        }

        if (level == 3)
        {
            FireRed(posFire, 2, 1f);
            FireRed(posFire, -2, 1f);
            FireRed(posFire, 5, 1f);
            FireRed(posFire, -5, 1f);
        }

        if (level == 4)
        {
            FireRed(posFire, 2.5f, 1f);
            FireRed(posFire, -2.5f, 1f);
            FireRed(posFire, 5, 1f);
            FireRed(posFire, -5, 1f);
            FireRed(posFire, 0, 1f);
        }

        if (level == 5)
        {
            FireRed(posFire, 2, 1f);
            FireRed(posFire, -2, 1f);
            FireRed(posFire, 4, 1f);
            FireRed(posFire, -4, 1f);
            FireRed(posFire, 6, 1f);
            FireRed(posFire, -6, 1f);
        }

        if (level == 6)
        {
            FireRed(posFire, 2.5f, 1f);
            FireRed(posFire, -2.5f, 1f);
            FireRed(posFire, 5, 1f);
            FireRed(posFire, -5, 1f);
            FireRed(posFire, 0, 1f);
            FireRed(posFire, 7.5f, 1f);
            FireRed(posFire, -7.5f, 1f);
        }

        if (level == 7)
        {
            FireRed(posFire, 2, 1f);
            FireRed(posFire, -2, 1f);
            FireRed(posFire, 4, 1f);
            FireRed(posFire, -4, 1f);
            FireRed(posFire, 6, 1f);
            FireRed(posFire, -6, 1f);
            FireRed(posFire, 8, 1f);
            FireRed(posFire, -8, 1f);
        }

        if (level == 8)
        {
            FireRed(posFire, 2.5f, 1f);
            FireRed(posFire, -2.5f, 1f);
            FireRed(posFire, 5, 1f);
            FireRed(posFire, -5, 1f);
            FireRed(posFire, 0, 1f);
            FireRed(posFire, 7.5f, 1f);
            FireRed(posFire, -7.5f, 1f);
            FireRed(posFire, 10, 1f);
            FireRed(posFire, -10, 1f);
        }

        if (level == 9)
        {
            FireRed(posFire, 2, 1f);
            FireRed(posFire, -2, 1f);
            FireRed(posFire, 4, 1f);
            FireRed(posFire, -4, 1f);
            FireRed(posFire, 6, 1f);
            FireRed(posFire, -6, 1f);
            FireRed(posFire, 8, 1f);
            FireRed(posFire, -8, 1f);
            FireRed(posFire, 10, 1f);
            FireRed(posFire, -10, 1f);
        }

        if (level == 10)
        {
            FireRed(posFire, 2.5f, 1f);
            FireRed(posFire, -2.5f, 1f);
            FireRed(posFire, 5, 1f);
            FireRed(posFire, -5, 1f);
            FireRed(posFire, 0, 1f);
            FireRed(posFire, 7.5f, 1f);
            FireRed(posFire, -7.5f, 1f);
            FireRed(posFire, 10f, 1f);
            FireRed(posFire, -10f, 1f);
            FireRed(posFire, 12.5f, 1f);
            FireRed(posFire, -12.5f, 1f);
        }

        if (level == 11)
        {
            FireRed(posFire, 1.5f, 1f);
            FireRed(posFire, -1.5f, 1f);
            FireRed(posFire, 3.5f, 1f);
            FireRed(posFire, -3.5f, 1f);
            FireRed(posFire, 5.5f, 1f);
            FireRed(posFire, -5.5f, 1f);
            FireRed(posFire, 7.5f, 1f);
            FireRed(posFire, -7.5f, 1f);
            FireRed(posFire, 9.5f, 1f);
            FireRed(posFire, -9.5f, 1f);
            FireRed(posFire, 11.5f, 1f);
            FireRed(posFire, -11.5f, 1f);
        }

        if (level == 12)
        {
            FireRed(posFire, 1.5f, 1f);
            FireRed(posFire, -1.5f, 1f);
            FireRed(posFire, 3.5f, 1f);
            FireRed(posFire, -3.5f, 1f);
            FireRed(posFire, 5.5f, 1f);
            FireRed(posFire, -5.5f, 1f);
            FireRed(posFire, 0, 1f);
            FireRed(posFire, 7.5f, 1f);
            FireRed(posFire, -7.5f, 1f);
            FireRed(posFire, 9.5f, 1f);
            FireRed(posFire, -9.5f, 1f);
            FireRed(posFire, 11.5f, 1f);
            FireRed(posFire, -11.5f, 1f);
        }

        // Top layout, used under super: 11 bullets out to ±12.5 degrees, each at twice the base
        // damage times dmgSuperWing, at speed 16.
        if (level == 13)
        {
            FireRed(posFire, 2.5f, 2f * dmgSuperWing, 16f);
            FireRed(posFire, -2.5f, 2f * dmgSuperWing, 16f);
            FireRed(posFire, 5, 2f * dmgSuperWing, 16f);
            FireRed(posFire, -5, 2f * dmgSuperWing, 16f);
            FireRed(posFire, 0, 2f * dmgSuperWing, 16f);
            FireRed(posFire, 7.5f, 2f * dmgSuperWing, 16f);
            FireRed(posFire, -7.5f, 2f * dmgSuperWing, 16f);
            FireRed(posFire, 10, 2f * dmgSuperWing, 16f);
            FireRed(posFire, -10, 2f * dmgSuperWing, 16f);
            FireRed(posFire, 12.5f, 2f * dmgSuperWing, 16f);
            FireRed(posFire, -12.5f, 2f * dmgSuperWing, 16f);
        }
    }

    /// <summary>
    /// Plays the fire sound and dispatches to the weapon method for typeBull. Under super the
    /// bullet weapons fire level 13, and the raycasts of types 4 and 9 take entry 13 of their
    /// damage tables.
    /// </summary>
    void Fire(bool super = false)
    {

        // Sound plays only when the sound preference is 1. Types 2 and 8 replay at most every 0.12
        // and 0.651 seconds; the other types restart the clip on every volley.
        if (Singleton<SoundManager>.Instance.GetSoundPref() == 1)
        {
            mAudioSource.clip = clip[typeBull];
            if (typeBull == 2)
            {
                if (timeplaySound <= 0)
                {
                    mAudioSource.Play();
                    timeplaySound = 0.12f;
                }
            }
            else if (typeBull == 8)
            {
                if (timeplaySound <= 0)
                {
                    timeplaySound = 0.651f;
                    mAudioSource.Play();
                }
            }
            else
            {
                mAudioSource.Play();
            }
        }

        // Each type calls the method whose suffix is one higher: typeBull 3 uses FireBull4, 5 uses
        // FireBull6, and so on up to 9, which uses FireBull10. Type 4 uses FireLaze.
        switch (this.typeBull)
        {
            case 0:
                if (super)
                {
                    FireRed(13);
                }
                else
                {
                    FireRed(levelBull);
                }

                break;
            case 1:
                if (super)
                {
                    FireGreen(13);
                }
                else
                {
                    FireGreen(levelBull);
                }

                break;
            case 2:
                if (super)
                {
                    FireYellow(13);
                }
                else
                {
                    FireYellow(levelBull);
                }

                break;
            case 3:
                if (super)
                {
                    FireBull4(13);
                }
                else
                {
                    FireBull4(levelBull);
                }

                break;
            // Type 4 spawns no main bullets; FireLaze damages whatever its raycasts hit on each
            // volley.
            case 4:
                if (super)
                {
                    FireLaze(dmgLaze, true);
                }
                else
                {
                    FireLaze(dmgLaze);
                }

                break;
            case 5:
                if (super)
                {
                    FireBull6(13);
                }
                else
                {
                    FireBull6(levelBull);
                }

                break;
            case 6:
                if (super)
                {
                    FireBull7(13);
                }
                else
                {
                    FireBull7(levelBull);
                }

                break;
            case 7:
                if (super)
                {
                    FireBull8(13);
                }
                else
                {
                    FireBull8(levelBull);
                }

                break;
            case 8:
                if (super)
                {
                    FireBull9(13);
                }
                else
                {
                    FireBull9(levelBull);
                }

                break;
            case 9:
                // Type 9 fires nothing while its ship controller forbids attacks; the sound above
                // has already played by then.
                if (!Player.Instance.ship10Controller.isAllowAttack)
                {
                    return;
                }

                if (super)
                {
                    FireBull10(13);
                    FireLazeBull10(dmgLaze10, true);
                }
                else
                {
                    FireBull10(levelBull);
                    FireLazeBull10(dmgLaze10);
                }

                break;
                
        }
    }

    /// <summary>
    /// Side pair for type 7, fired at most once per 0.8 - level × 0.05 game seconds (0.3 at level
    /// 10, 0.15 at level 13) through checkFire and EndSub. Damage is level + 1 before FireBull6's
    /// bonuses, and the right shot is also multiplied by the skin rate.
    /// </summary>
    void FireSub8(int level)
    {
        if (!checkFire)
        {
            {
                Vector3 posFire = mTransform.position;
                posFire.y += 0.7f;
                Vector3 posFireMiniL = posFire;
                posFireMiniL.x -= 0.38f;
                posFireMiniL.y -= 0.2f;
                Vector3 posFireMiniR = posFire;
                posFireMiniR.x += 0.38f;
                posFireMiniR.y -= 0.2f;
                var rate = 1.0f;
                var imgIndex = 23;
                var endLevel = DECREASE_DAMAGE_AFTER_HIT_ENEMY;
                // Skins 1 and 2 raise the rate to 1.2 and 1.4 and change the image and the
                // trailing argument.
                if (ItemManager.indexSkinSpaceship8 == 2)
                {
                    rate = 1.4f;
                    imgIndex = 64;
                    endLevel = 100;
                }
                else if (ItemManager.indexSkinSpaceship8 == 1)
                {
                    rate = 1.2f;
                    imgIndex = 78;
                    endLevel = 100;
                }

                FireBull6(posFireMiniR, (1 * level + 1) * rate, 30, imgIndex, 8, endLevel);
                FireBull6(posFireMiniL, 1 * level + 1, 30, imgIndex, 8, DECREASE_DAMAGE_AFTER_HIT_ENEMY);
                checkFire = true;
                Invoke("EndSub", 0.8f - (level * 0.05f));
            }
        }
    }

    /// <summary>
    /// Re-arms FireSub8 when the Invoke delay set there runs out.
    /// </summary>
    void EndSub()
    {
        checkFire = false;
    }

    /// <summary>
    /// Type 8 volley: a main bullet on every call, rockets and a spread burst each on its own
    /// timer, and the shield-bomb loop, which starts only once.
    /// </summary>
    void FireBull9(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 0.7f;
       
        FireBull9Main(level);
        FireSubAimBull9(posFire);
        FireSubBullet9(posFire, level);
        FireSheildBomb();
    }

    /// <summary>
    /// When the salvo timer passes bullet9SubArmDuration for levelBull, fires four rockets. Two are
    /// level with the muzzle at ±1 x and turned ±30 degrees; two are one unit lower and turned ±120
    /// degrees. Left rockets target getDirLeft and right ones getDirRight. Example: levelBull 5
    /// gives a salvo every 3 seconds at 4.5 base damage each.
    /// </summary>
    void FireSubAimBull9(Vector3 posFire)
    {
        if (secSubAimBulet9 > bullet9SubArmDuration[levelBull])
        {
            {
                Vector3 posFireMiniL = posFire;
                posFireMiniL.x -= 1;
                posFireMiniL.y = posFireMiniL.y;
                Vector3 posFireMiniR = posFire;
                posFireMiniR.x += 1;
                posFireMiniR.y = posFireMiniR.y;
                FireAimBull9(posFireMiniL, bullet9RocketDamage[levelBull], 30, getDirLeft());
                FireAimBull9(posFireMiniR, bullet9RocketDamage[levelBull], -30, getDirRight());

                Vector3 posFireMiniBotL = posFire;
                posFireMiniBotL.x -= 1;
                posFireMiniBotL.y -= 1;
                Vector3 posFireMiniBotR = posFire;
                posFireMiniBotR.x += 1;
                posFireMiniBotR.y -= 1;
                FireAimBull9(posFireMiniBotL, bullet9RocketDamage[levelBull], 120, getDirLeft());
                FireAimBull9(posFireMiniBotR, bullet9RocketDamage[levelBull], -120, getDirRight());
                secSubAimBulet9 = 0;
            }
        }
    }

    /// <summary>
    /// Spawns a rocket from the Rocket pool and adds 8% of its base damage per point of the
    /// GetSpaceShipPrefs(9) value. Example: 4.5 at 5 points gives 4.5 + 1.8 = 6.3.
    /// </summary>
    void FireAimBull9(Vector3 posFire, float damage, float rot, Transform dir)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(9), 0);
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("Rocket", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        float dmg = damage;
        dmg = dmg + levelPower * 10 * dmg / 100 * 0.8f;
        bulletC.setBulletRocket(dmg, 10, dir, DECREASE_DAMAGE_AFTER_HIT_ENEMY, 5);
    }

    /// <summary>
    /// Starts the shield-bomb loop the first time type 8 fires. Later calls see isFireSheildStart
    /// set and do nothing.
    /// </summary>
    void FireSheildBomb()
    {
        if (!isFireSheildStart)
        {
            isFireSheildStart = true;
            if (bull9FireShieldCoroutine != null)
            {
                StopCoroutine(bull9FireShieldCoroutine);
            }

            bull9FireShieldCoroutine = StartCoroutine(IFireSheildBomb());
        }
    }

    /// <summary>
    /// While the weapon stays type 8, it spawns a fireball blast above the ship, hides the shield,
    /// then waits a random 13–21 seconds. The shield comes back delayBeforeFireShield seconds
    /// before the next blast. When the loop ends, it hides the shield and cancels the pending
    /// warning.
    /// </summary>
    IEnumerator IFireSheildBomb()
    {
        while (isFireSheildStart && typeBull == 8)
        {
            if (typeBull != 8)
            {
                isFireSheildStart = false;
            }

            int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(9), 0);
            int size = levelBull;
            if (super)
            {
                size = 13;
            }

            Vector3 posFire = mTransform.position;
            posFire.y += 1;
            BulletController bulletC =
                PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.identity);
            FireBallParticle sr =
                PoolUtils.Spawn<FireBallParticle>("fireball", posFire, Quaternion.identity);
            // The shield goes off at each blast, and PreparceShieldEffect turns it back on before
            // the next one.
            player.ActiveShieldBomb(false);
            sheildCollider.enabled = false;
            // Parenting the particle to the bullet makes the fireball visual travel with the
            // bullet.
            sr.transform.parent = bulletC.RefTransform;
            float dmg = 0.5f;
            float speed = 4;
            int type = 31;
            // Base 0.5 plus 8% of it per point of the GetSpaceShipPrefs(9) value; 5 points give
            // 0.7.
            dmg = dmg + levelPower * 10 * dmg / 100 * 0.8f;
            // BossWorld mode passes 0.000001 instead of 3 as the eighth setBull argument.
            if (GameManager.Instance.GetGameMode() == GamePlayMode.BossWorld)
            {
                bulletC.setBull(39, 9, dmg, speed, null, type, levelBull, 0.000001f, 10, 0);
            }
            else
            {
                bulletC.setBull(39, 9, dmg, speed, null, type, levelBull, 3f, 10, 0);
            }

            // Random.Range with int arguments excludes the upper bound, so the wait is a whole
            // number from 13 to 21.
            float nextFire = Random.Range(13, 22);
            CancelInvoke("PreparceShieldEffect");
            // Example: a wait of 17 with the default delay of 2 shows the shield 15 seconds from
            // now. Cancelling first keeps only one warning pending.
            Invoke("PreparceShieldEffect", nextFire - delayBeforeFireShield);

            yield return new WaitForSeconds(nextFire);
        }

        sheildCollider.enabled = false;
        player.ActiveShieldBomb(false);
        CancelInvoke("PreparceShieldEffect");
    }

    /// <summary>
    /// Warning before a shield blast: plays the effect and enables the shield visuals and collider.
    /// </summary>
    void PreparceShieldEffect()
    {
        preparceShieldEffect.Play();
        player.ActiveShieldBomb(true);
        sheildCollider.enabled = true;
    }

    /// <summary>
    /// Type 7 volley: it calls Player.ActiveShield on every call and fires 1 to 7 main bullets in
    /// rows that step 0.15 down and outward. It then tries the side pair in FireSub8.
    /// </summary>
    void FireBull8(int level)
    {
        Player.Instance.ActiveShield();

        Vector3 posFire = mTransform.position;

        switch (level)
        {
            case 0:
                FireBull8(posFire, 1.9f, 20);
                FireSub8(level);
                break;
            case 1:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 1.9f, 25);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 1.9f, 25);

                FireSub8(level);
                break;
            case 2:

                FireBull8(posFire, 1.5f, 25);
                FireBull8(posFire + new Vector3(0.1f, -0.15f, 0), 1.5f, 25);
                FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0), 2, 25);

                FireSub8(level);
                break;
            case 3:

                FireBull8(posFire, 2.5f, 30);
                FireBull8(posFire + new Vector3(0.1f, -0.15f, 0), 2.5f, 30);
                FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0), 2.5f, 30);

                FireSub8(level);
                break;
            case 4:

                FireBull8(posFire, 3, 30);
                FireBull8(posFire + new Vector3(0.1f, -0.15f, 0), 4, 30);
                FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0), 3, 30);

                FireSub8(level);
                break;
            case 5:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 3, 35);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 3, 35);

                FireBull8(posFire + new Vector3(0.15f, -0.15f, 0), 3, 35);
                FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0), 3, 35);

                FireSub8(level);
                break;
            case 6:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 3.5f, 35);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 3.5f, 35);

                FireBull8(posFire + new Vector3(0.15f, -0.15f, 0), 3.5f, 35);
                FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0), 3.5f, 35);

                FireSub8(level);
                break;
            case 7:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 4, 35);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 4, 35);

                FireBull8(posFire + new Vector3(0.15f, -0.15f, 0), 4, 35);
                FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0), 4, 35);

                FireSub8(level);
                break;
            case 8:

                FireBull8(posFire, 4f, 40);
                FireBull8(posFire + new Vector3(0.1f, -0.15f, 0), 4, 40);
                FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0), 4, 40);

                FireBull8(posFire + new Vector3(0.2f, -0.3f, 0), 4, 40);
                FireBull8(posFire + new Vector3(-0.2f, -0.3f, 0), 2, 40);

                FireSub8(level);
                break;
            case 9:

                FireBull8(posFire, 3.5f, 40);
                FireBull8(posFire + new Vector3(0.1f, -0.15f, 0), 4, 40);
                FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0), 4, 40);

                FireBull8(posFire + new Vector3(0.2f, -0.3f, 0), 4, 40);
                FireBull8(posFire + new Vector3(-0.2f, -0.3f, 0), 4, 40);

                FireSub8(level);
                break;
            case 10:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 3, 45);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 3, 45);

                FireBull8(posFire + new Vector3(0.15f, -0.15f, 0), 3, 45);
                FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0), 3, 45);

                FireBull8(posFire + new Vector3(0.25f, -0.3f, 0), 3.4f, 45);
                FireBull8(posFire + new Vector3(-0.25f, -0.3f, 0), 3.4f, 45);

                FireSub8(level);
                break;
            case 11:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 3, 45);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 3, 45);

                FireBull8(posFire + new Vector3(0.15f, -0.15f, 0), 3, 45);
                FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0), 3, 45);

                FireBull8(posFire + new Vector3(0.25f, -0.3f, 0), 3, 45);
                FireBull8(posFire + new Vector3(-0.25f, -0.3f, 0), 4, 45);


                FireSub8(level);
                break;
            case 12:

                FireBull8(posFire + new Vector3(0.05f, 0, 0), 3.5f, 45);
                FireBull8(posFire + new Vector3(-0.05f, 0, 0), 3.5f, 45);

                FireBull8(posFire + new Vector3(0.15f, -0.15f, 0), 3.5f, 45);
                FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0), 3.5f, 45);

                FireBull8(posFire + new Vector3(0.25f, -0.3f, 0), 4f, 45);
                FireBull8(posFire + new Vector3(-0.25f, -0.3f, 0), 4f, 45);

                FireSub8(level);
                break;
            // Top layout: seven bullets at speed 60, with damage scaled by dmgSuperWing.
            case 13:

                FireBull8(posFire, 4f * dmgSuperWing, 60);
                FireBull8(posFire + new Vector3(0.1f, -0.15f, 0), 4f * dmgSuperWing, 60);
                FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0), 4f * dmgSuperWing, 60);

                FireBull8(posFire + new Vector3(0.2f, -0.3f, 0), 4f * dmgSuperWing, 60);
                FireBull8(posFire + new Vector3(-0.2f, -0.3f, 0), 5f * dmgSuperWing, 60);

                FireBull8(posFire + new Vector3(0.3f, -0.45f, 0), 5f * dmgSuperWing, 60);
                FireBull8(posFire + new Vector3(-0.3f, -0.45f, 0), 5f * dmgSuperWing, 60);

                FireSub8(level);
                break;
        }
    }

    /// <summary>
    /// Created once in Awake and reused, so Shooting8 does not allocate a new wait per shot.
    /// </summary>
    private WaitForSeconds waitShot8;

    /// <summary>
    /// Spawns one main bullet after yielding the cached zero-length wait, adding 8% of its damage
    /// per point of the GetSpaceShipPrefs(8) value.
    /// </summary>
    IEnumerator Shooting8(Vector3 posFire, float dmg, float speed)
    {
        yield return waitShot8;

        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8), 0);
        int size = levelBull;
        if (super)
        {
            size = 13;
        }

        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.identity);

        dmg = dmg + levelPower * 10 * dmg / 100 * 0.8f;
        bulletC.setBull(22, 8, dmg, speed, null, DECREASE_DAMAGE_AFTER_HIT_ENEMY);
    }

    /// <summary>
    /// Spawns one type-7 main bullet straight up. Damage gains 8% of the base per point of the
    /// GetSpaceShipPrefs(8) value, then the skin rate applies. Example: base 3 at 5 points gives 3
    /// + 1.2 = 4.2, or 5.88 with skin 2. Skins 1 and 2 also change the image and pass 100 as the
    /// last argument.
    /// </summary>
    private void FireBull8(Vector3 posFire, float dmg, float speed)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8), 0);
        int size = this.levelBull;
        var rate = 1.0f;
        var imgIndex = 22;
        var endLevel = DECREASE_DAMAGE_AFTER_HIT_ENEMY;
        if (ItemManager.indexSkinSpaceship8 == 2)
        {
            rate = 1.4f;
            imgIndex = 63;
            endLevel = 100;
        }
        else if (ItemManager.indexSkinSpaceship8 == 1)
        {
            rate = 1.2f;
            imgIndex = 77;
            endLevel = 100;
        }
        
        if (super)
        {
            size = 13;
        }

        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.identity);

        dmg = dmg + levelPower * 10 * dmg / 100 * 0.8f;
        bulletC.setBull(imgIndex, 8, dmg * rate, speed,null,endLevel);
    }

    /// <summary>
    /// Spawns one type-6 main bullet after a delay. The caller's random delay spreads a volley over
    /// up to 0.1 seconds, and each bullet gets a random whole-degree tilt. Damage adds 8% per point
    /// of the GetSpaceShipPrefs(type) value, then 25% for skin 1 or 50% for skin 2.
    /// </summary>
    IEnumerator Shooting7(Vector3 posFire, float dmg, float speed, float timedelay, int type)
    {
        yield return new WaitForSeconds(timedelay);

        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(type), 0);

        // levelBull / 3 is integer division, and the int overload of Random.Range excludes its
        // upper bound, so level 9 gives a tilt from -7 to 6 degrees.
        BulletController bulletC = PoolUtils.Spawn<BulletController>(
            "BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0,
                Random.Range(-4 - levelBull / 3, 4 + levelBull / 3))));

        dmg = dmg + levelPower * 10 * dmg / 100 * 0.8f;
        var skin = ItemManager.indexSkinSpaceship7;
        var skillStepIndex = 0;
        if (skin == 2)
        {
            dmg = dmg + dmg * 0.5f;
            skillStepIndex = 21;
        }
        else if (skin == 1)
        {
            dmg = dmg + dmg * 0.25f;
        }

        // Type 7 uses setBullet. Other types use setBull with image 22, or 43 for skin 2.
        if (type == 7)
        {
            bulletC.setBullet(dmg, speed, null, 20, 15);
        }
        else
        {
            bulletC.setBull(skin == 0 ? 22 : 22 + skillStepIndex, 8, dmg, speed, null, DECREASE_DAMAGE_AFTER_HIT_ENEMY);
        }
    }

    /// <summary>
    /// Wraps Shooting7 in a coroutine so each bullet waits out its own delay.
    /// </summary>
    private void FireBull7(Vector3 posFire, float dmg, float speed, float timedelay, int type = 7)
    {
        StartCoroutine(Shooting7(posFire, dmg, speed, timedelay, type));
    }
    
    /// <summary>
    /// Side shot for type 6 aimed at dir, fired only while secCD is at or below 0. Damage adds 8%
    /// per point of the GetSpaceShipPrefs(7) value, then 50% for skin 2. It comes from the
    /// BullPlayerNew2 pool.
    /// </summary>
    private void FireAimBull7(Vector3 posFire, float damage, float rot, Transform dir, float speed = 10f)
    {
        if (secCD > 0)
        {
            return;
        }

        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(7), 0);
        damage = damage + levelPower * 10 * damage / 100 * 0.8f;
        var skinIndex = ItemManager.indexSkinSpaceship7;
        if (skinIndex == 2)
        {
            damage = damage + damage * 0.5f;
        }
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayerNew2", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        bulletC.setBullet(damage, speed, dir, 21, 15);
    }

    /// <summary>
    /// Straight side shot, gated by secCD like FireAimBull7. Damage adds 8% per point of the
    /// GetSpaceShipPrefs(7) value; for skin 1 the result is scaled by 1.5 × 0.5 = 0.75.
    /// </summary>
    private void FireSubBull7Skill(Vector3 posFire, float damage, float speed = 10f)
    {
        if (secCD > 0)
        {
            return;
        }

        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(7), 0);
        damage = damage + levelPower * 10 * damage / 100 * 0.8f;
        var skinIndex = ItemManager.indexSkinSpaceship7;
        if (skinIndex == 1)
        {
            damage = damage + damage * 0.5f;
            damage *= 0.5f;
        }
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, 0)));
        bulletC.setBull(44, 0, damage, speed);
    }

    /// <summary>
    /// Type 6 volley 1.3 units above the ship: 1 to 9 main bullets with random tilts and delays,
    /// plus a side pair. Skin 2 fires straight side shots from ±0.6, 0.5 lower. Other skins fire
    /// aimed side shots of damage 1–8 from ±0.5, 0.2 lower, rotated 90 and -90 degrees.
    /// </summary>
    void FireBull7(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 1.3f;
        Vector3 posFireMiniL = posFire;
        if (ItemManager.indexSkinSpaceship7 == 2)
        {
            posFireMiniL.x -= 0.6f;
            posFireMiniL.y += -0.5f;
        }
        else
        {
            posFireMiniL.x -= 0.5f;
            posFireMiniL.y -= 0.2f;
        }
        

        Vector3 posFireMiniR = posFire;
        if (ItemManager.indexSkinSpaceship7 == 2)
        {
            posFireMiniR.x += 0.6f;
            posFireMiniR.y += -0.5f;
        }
        else
        {
            posFireMiniR.x += 0.5f;
            posFireMiniR.y -= 0.2f;
        }

        switch (level)
        {
            case 0:

                FireBull7(posFire, 1.6f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 1, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 1, -90, getDirRight());
                }

                break;
            case 1:

                FireBull7(posFire, 1.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 1.6f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 2, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 2, -90, getDirRight());
                }

                break;
            case 2:

                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 3, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 3, -90, getDirRight());
                }

                break;
            case 3:

                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 1.5f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 4, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 4, -90, getDirRight());
                }

                break;
            case 4:

                FireBull7(posFire, 2.25f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.25f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.25f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.25f, 30, Random.Range(0, 0.1f));

                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 5, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 5, -90, getDirRight());
                }

                break;
            case 5:

                FireBull7(posFire, 2.2f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.2f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.2f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.2f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.2f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 6, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 6, -90, getDirRight());
                }

                break;
            case 6:

                FireBull7(posFire, 2.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.5f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.5f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 6, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 6, -90, getDirRight());
                }

                break;
            case 7:

                FireBull7(posFire, 2.3f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.3f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.3f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.3f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.3f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.3f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 6, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 6, -90, getDirRight());
                }

                break;
            case 8:

                FireBull7(posFire, 2.7f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.7f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.7f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.7f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.7f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.7f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 6, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 6, -90, getDirRight());
                }

                break;
            case 9:

                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 6, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 6, -90, getDirRight());
                }

                break;
            case 10:

                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.6f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 6, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 6, -90, getDirRight());
                }

                break;
            case 11:

                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 2.8f, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 7, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 7, -90, getDirRight());
                }

                break;
            case 12:

                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, 8, 90, getDirLeft());
                    FireAimBull7(posFireMiniR, 8, -90, getDirRight());
                }

                break;
            // Top layout: nine main bullets and aimed side shots of 8, all scaled by dmgSuperWing;
            // the straight skin-2 side shots keep damage 1.
            case 13:

                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                FireBull7(posFire, 3f * dmgSuperWing, 30, Random.Range(0, 0.1f));
                if (ItemManager.indexSkinSpaceship7 == 2)
                {
                    FireTwoSubBullet7(posFireMiniL, posFireMiniR, level);
                }
                else
                {
                    FireAimBull7(posFireMiniL, (8f * dmgSuperWing), 90, getDirLeft());
                    FireAimBull7(posFireMiniR, (8f* dmgSuperWing), -90, getDirRight());
                }

                break;
        }
    }

    /// <summary>
    /// Fires one straight shot from each side muzzle at damage 1 and speed 30.
    /// </summary>
    void FireTwoSubBullet7(Vector3 posFireMiniL, Vector3 posFireMiniR, int level)
    {
        FireSubBull7Skill(posFireMiniL, 1, 30);
        FireSubBull7Skill(posFireMiniR, 1, 30);
    }

    /// <summary>
    /// Type-4 side volley. When the timer passes 2 - levelBull / 10 seconds (1.5 at level 5), it
    /// fires three shots from each muzzle at speeds 32, 26 and 20. The left shots are turned 10
    /// degrees and the right ones -10, then the timer resets.
    /// </summary>
    void FireTwoSubBullet5(Vector3 posFireMiniL, Vector3 posFireMiniR, int level)
    {
        float secDuration = 2 - levelBull / 10f;
        var dmg = dmgSubShip5[level];
        if (secSubBulet5 > secDuration)
        {
            FireSubBull5Skill(posFireMiniL, dmg, 32, 10, level);
            FireSubBull5Skill(posFireMiniL, dmg, 26, 10, level);
            FireSubBull5Skill(posFireMiniL, dmg, 20, 10, level);
            
            FireSubBull5Skill(posFireMiniR, dmg, 32, -10, level);
            FireSubBull5Skill(posFireMiniR, dmg, 26, -10, level);
            FireSubBull5Skill(posFireMiniR, dmg, 20, -10, level);
            secSubBulet5 = 0;
        }
    }

    /// <summary>
    /// Damage comes from dmgSubShip5 by level. Skin 1 scales it by 1.4 × 0.4 = 0.56 and skin 2 by
    /// 1.7 × 0.7 = 1.19, each with its own image. Example: the level-4 base of 2.4 gives 1.344 or
    /// 2.856.
    /// </summary>
    void FireSubBull5Skill(Vector3 posFire, float damage, float speed = 10f, float rot = 0,  int level = 0)
    {
        damage = dmgSubShip5[level];
        var skin = ItemManager.indexSkinSpaceship5;
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        if (skin == 1)
        {
            damage = damage + damage * 0.4f;
            damage *= 0.4f;
            bulletC.setBull(73, 0, damage, speed);
        }
        else if (skin == 2)
        {
            damage = damage + damage * 0.7f;
            damage *= 0.7f;
            bulletC.setBull(74, 0, damage, speed);
        }
        else
        {
            bulletC.setBull(72, 0, damage, speed);
        }
    }

    /// <summary>
    /// Type 5 volley 0.7 above the ship: two side bullets at ±0.52 and a centre bullet whose
    /// trailing argument is level + 1, or 16 at level 13. Higher levels raise damage and speed and
    /// change images. Skin 1 replaces all seven image indexes.
    /// </summary>
    void FireBull6(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 0.7f;
        Vector3 posFireMiniL = posFire;
        posFireMiniL.x -= 0.52f;
        Vector3 posFireMiniR = posFire;
        posFireMiniR.x += 0.52f;
        var mainImgIndex = 16;
        var subImgIndex = 17;
        var mainSkillImgIndex = 18;
        var subImgIndex6 = 11;
        var subImgIndex8 = 12;
        var subImgIndex10 = 13;
        var mainSkillImgIndex5 = 14;
        if (ItemManager.indexSkinSpaceship6 == 1)
        {
            mainImgIndex = 65;
            subImgIndex = 66;
            mainSkillImgIndex = 67;
            subImgIndex6 = 68;
            subImgIndex8 = 69;
            subImgIndex10 = 70;
            mainSkillImgIndex5 = 71;
        }
        switch (level)
        {
            case 0:
                // Level-0 side shots are scaled by MAIN_DAMAGE_DECREASE_RATIO: 1.0 × 0.55 = 0.55.
                FireBull6(posFireMiniL, 1.0f * MAIN_DAMAGE_DECREASE_RATIO, 10, mainImgIndex, 7, 0);
                FireBull6(posFireMiniR, 1.0f * MAIN_DAMAGE_DECREASE_RATIO, 10, mainImgIndex, 7, 0);
                FireBull6(posFire, 1.1f, 20, subImgIndex6, 6, 1);

                break;
            case 1:

                FireBull6(posFireMiniL, 1.1f, 10, mainImgIndex, 7, 0);
                FireBull6(posFireMiniR, 1.1f, 10, mainImgIndex, 7, 0);
                FireBull6(posFire, 2.2f, 20, subImgIndex6, 6, 2);

                break;
            case 2:

                FireBull6(posFireMiniL, 1.65f, 10, mainImgIndex, 7, 0);
                FireBull6(posFireMiniR, 1.65f, 10, mainImgIndex, 7, 0);

                FireBull6(posFire, 3.3f, 20, subImgIndex6, 6, 3);

                break;
            case 3:

                FireBull6(posFireMiniL, 2.2f, 15, mainImgIndex, 7, 0);
                FireBull6(posFireMiniR, 2.2f, 15, mainImgIndex, 7, 0);

                FireBull6(posFire, 4.4f, 25, subImgIndex8, 6, 4);

                break;
            case 4:

                FireBull6(posFireMiniL, 2.75f, 15, subImgIndex, 7, 0);
                FireBull6(posFireMiniR, 2.75f, 15, subImgIndex, 7, 0);

                FireBull6(posFire, 5.5f, 25, subImgIndex8, 6, 5);

                break;
            case 5:

                FireBull6(posFireMiniL, 2.75f, 15, subImgIndex, 7, 0);
                FireBull6(posFireMiniR, 2.75f, 15, subImgIndex, 7, 0);

                FireBull6(posFire, 6.6f, 25, subImgIndex8, 6, 6);

                break;
            case 6:

                FireBull6(posFireMiniL, 2.75f, 20, subImgIndex, 7, 0);
                FireBull6(posFireMiniR, 2.75f, 20, subImgIndex, 7, 0);

                FireBull6(posFire, 7.7f, 25, subImgIndex10, 6, 7);

                break;
            case 7:

                FireBull6(posFireMiniL, 2.75f, 20, subImgIndex, 7, 0);
                FireBull6(posFireMiniR, 2.75f, 20, subImgIndex, 7, 0);

                FireBull6(posFire, 8.25f, 25, subImgIndex10, 6, 8);

                break;
            case 8:

                FireBull6(posFireMiniL, 2.75f, 20, mainSkillImgIndex, 7, 0);
                FireBull6(posFireMiniR, 2.75f, 20, mainSkillImgIndex, 7, 0);

                FireBull6(posFire, 8.8f, 25, subImgIndex10, 6, 9);

                break;
            case 9:
                FireBull6(posFireMiniL, 3.30f, 25, mainSkillImgIndex, 7, 0);
                FireBull6(posFireMiniR, 3.30f, 25, mainSkillImgIndex, 7, 0);

                FireBull6(posFire, 8.8f, 30, mainSkillImgIndex5, 6, 10);
                break;
            case 10:
                FireBull6(posFireMiniL, 3.30f, 25, mainSkillImgIndex, 7, 0);
                FireBull6(posFireMiniR, 3.30f, 25, mainSkillImgIndex, 7, 0);

                FireBull6(posFire, 9.35f, 30, mainSkillImgIndex5, 6, 11);
                break;
            case 11:
                FireBull6(posFireMiniL, 3.85f, 25, mainSkillImgIndex, 7, 0);
                FireBull6(posFireMiniR, 3.85f, 25, mainSkillImgIndex, 7, 0);

                FireBull6(posFire, 9.35f, 30, mainSkillImgIndex5, 6, 12);
                break;
            case 12:
                FireBull6(posFireMiniL, 3.85f, 30, mainSkillImgIndex, 7, 0);
                FireBull6(posFireMiniR, 3.85f, 30, mainSkillImgIndex, 7, 0);

                FireBull6(posFire, 9.9f, 30, mainSkillImgIndex5, 6, 13);
                break;
            case 13:
                FireBull6(posFireMiniL, 4.40f * dmgSuperWing, 40, mainSkillImgIndex, 7, 0);
                FireBull6(posFireMiniR, 4.40f * dmgSuperWing, 40, mainSkillImgIndex, 7, 0);

                FireBull6(posFire, 13.2f * dmgSuperWing, 40, mainSkillImgIndex5, 6, 16);
                break;
        }
    }

    /// <summary>
    /// Type 8 main bullet 0.7 above the ship. The setBull box argument is 8 below level 5, 10 for
    /// levels 5–9 and 11 from level 10 up. Under super the first damage value is multiplied by
    /// dmgSuperWing; the per-enemy value is always the table entry × 0.55.
    /// </summary>
    void FireBull9Main(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 0.7f;
     

        var endLevel = 8;
        if (level >= 5)
        {
            endLevel = 10;
        }

        if (level > 9)
        {
            endLevel = 11;
        }

        if (super)
        {
            FireBull9Main(posFire, bullet9MainDamage[level] * dmgSuperWing
            , bullet9MainDamageForEnemy[level] * MAIN_DAMAGE_DECREASE_RATIO, 15, 41, endLevel, 35);
        }
        else
        {
            FireBull9Main(posFire, bullet9MainDamage[level]
            , bullet9MainDamageForEnemy[level] * MAIN_DAMAGE_DECREASE_RATIO, 15, 41, endLevel, 35);
        }

        // The Player's type-8 raycast flag is on for level 13, which includes every super shot,
        // and off otherwise.
        player.SetLevelLaze9(level == 13);
    }

    /// <summary>
    /// When the burst timer passes bullet9SubDuration for the level, fires maxSubBullet[level]
    /// spread bullets. They alternate between a random left angle (-45 to -1) and a random right
    /// angle (0 to 44), with a random speed of 15 to 19, all from the int overload of Random.Range.
    /// Example: level 6 fires 8 bullets every 4.4 seconds.
    /// </summary>
    void FireSubBullet9(Vector3 posFire, int level)
    {
        if (secSubBulet9 > bullet9SubDuration[level])
        {
            for (int i = 0; i < maxSubBullet[level]; i++)
            {
                FireBull9Rotate(posFire,
                    i % 2 == 0 ? Random.Range(-1 * 45, 0 * 45) : Random.Range(0 * 45, 45), 1, Random.Range(15, 20));
            }

            secSubBulet9 = 0;
        }
    }

    /// <summary>
    /// Spawns the type-8 main bullet and parents it to the ship, so it moves with the ship. Both
    /// damage values gain 8% per point of the GetSpaceShipPrefs(9) value.
    /// </summary>
    void FireBull9Main(Vector3 posFire, float dmg, float dmgPerEnemy, float speed, int img = 41, int box = 7,
        int type = 35)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(9), 0);
        BulletController bulletC = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0, 0)));
        dmg = dmg + levelPower * 10 * dmg / 100 * 0.8f;
        dmgPerEnemy = dmgPerEnemy + levelPower * 10 * dmgPerEnemy / 100 * 0.8f;
        bulletC.setBull(img, box, dmg, speed, null, type, levelBull, 0, 0, dmgPerEnemy);
        bulletC.RefTransform.parent = this.mTransform;
    }

    /// <summary>
    /// Spread bullet that adds 9% of its damage per point of PowerUpShip1, the same key that
    /// FireRed reads.
    /// </summary>
    void FireBull9Rotate(Vector3 posFire, float rot, float dmg = 1f, float speed = 14f)
    {
        int levelPower = PlayerPrefs.GetInt("PowerUpShip" + 1, 0);

        BulletController bulletC = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0, rot)));

        float dmgCalculator = dmg;
        dmgCalculator = dmgCalculator + dmg * 9f * levelPower / 100;
        bulletC.setBull(40, 0, dmgCalculator, speed);
    }

    /// <summary>
    /// Shared spawner for type 5 and FireSub8. Damage gains 8.5% per point of the
    /// GetSpaceShipPrefs(6) value, then × 1.3 for ItemManager.indexSkinSpaceship6 1. Example: 2.2
    /// at 4 points gives 2.2 + 0.748 = 2.948, or 3.8324 with the skin.
    /// </summary>
    void FireBull6(Vector3 posFire, float dmg, float speed, int img = 11, int box = 6, int type = 1)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(6), 0);
        BulletController bulletC = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0, 0)));
        dmg = dmg + levelPower * 10 * dmg / 100 * 0.85f;
        var dmgCalculation = 1.0f;
        if (ItemManager.indexSkinSpaceship6 == 1)
        {
            dmgCalculation = 1.3f;
        }
        bulletC.setBull(img, box, dmg * dmgCalculation, speed, null, type); // 11 / 6 / 1
    }

    /// <summary>
    /// Type 3 volley 0.7 above the ship: one main bullet of type 6 to 9, which sets its image and
    /// box. From level 2 it adds aimed side shots in mirrored pairs at ±15, ±30, ±5, ±45 and ±60
    /// degrees as the level rises.
    /// </summary>
    void FireBull4(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 0.7f;

        switch (level)
        {
            case 0:
                FireBull4(posFire, 0, 6, 1, 40);
                break;
            case 1:
                FireBull4(posFire, 0, 7, 2, 40);
                break;
            case 2:
                FireBull4(posFire, 0, 6, 1, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                break;
            case 3:
                FireBull4(posFire, 0, 7, 2, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                break;
            case 4:
                FireBull4(posFire, 0, 8, 3, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                break;
            case 5:
                FireBull4(posFire, 0, 9, 4, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                break;
            case 6:
                FireBull4(posFire, 0, 8, 3, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());
                break;
            case 7:
                FireBull4(posFire, 0, 9, 4, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());
                break;
            case 8:
                FireBull4(posFire, 0, 9, 5, 40);
                FireAim(posFire + new Vector3(0.5f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());
                break;
            case 9:

                FireBull4(posFire, 0, 8, 4, 40);
                FireAim(posFire + new Vector3(0.6f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.6f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());

                FireAim(posFire + new Vector3(0.5f, 0, 0), -5, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 5, getDirLeft());
                break;
            case 10:
                FireBull4(posFire, 0, 9, 5, 40);
                FireAim(posFire + new Vector3(0.6f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.6f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());

                FireAim(posFire + new Vector3(0.5f, 0, 0), -5, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 5, getDirLeft());
                break;
            case 11:
                FireBull4(posFire, 0, 8, 4, 40);
                FireAim(posFire + new Vector3(0.6f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.6f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());

                FireAim(posFire + new Vector3(0.5f, 0, 0), -5, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 5, getDirLeft());
                FireAim(posFire + new Vector3(0.8f, 0, 0), -45, getDirRight());
                FireAim(posFire + new Vector3(-0.8f, 0, 0), 45, getDirLeft());
                break;
            case 12:
                FireBull4(posFire, 0, 9, 5, 40);
                FireAim(posFire + new Vector3(0.6f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.6f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());

                FireAim(posFire + new Vector3(0.5f, 0, 0), -5, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 5, getDirLeft());
                FireAim(posFire + new Vector3(0.8f, 0, 0), -45, getDirRight());
                FireAim(posFire + new Vector3(-0.8f, 0, 0), 45, getDirLeft());
                break;
            case 13:
                // Top layout: main damage 11 × dmgSuperWing and five pairs of side shots.
                FireBull4(posFire, 0, 9, 11f * dmgSuperWing, 40);
                FireAim(posFire + new Vector3(0.6f, 0, 0), -15, getDirRight());
                FireAim(posFire + new Vector3(-0.6f, 0, 0), 15, getDirLeft());
                FireAim(posFire + new Vector3(0.7f, 0, 0), -30, getDirRight());
                FireAim(posFire + new Vector3(-0.7f, 0, 0), 30, getDirLeft());

                FireAim(posFire + new Vector3(0.5f, 0, 0), -5, getDirRight());
                FireAim(posFire + new Vector3(-0.5f, 0, 0), 5, getDirLeft());
                FireAim(posFire + new Vector3(0.8f, 0, 0), -45, getDirRight());
                FireAim(posFire + new Vector3(-0.8f, 0, 0), 45, getDirLeft());
                FireAim(posFire + new Vector3(0.8f, 0, 0), -60, getDirRight());
                FireAim(posFire + new Vector3(-0.8f, 0, 0), 60, getDirLeft());

                break;
        }
    }

    /// <summary>
    /// Type-3 side shot at speed 15, aimed at dir. levelPower / 10 is integer division, so base
    /// damage is 1 for 0–9 points and 2 for 10–19. Skins add 50% or 100% and move the image from 10
    /// to 38 or 49.
    /// </summary>
    void FireAim(Vector3 posFire, float rot, Transform dir)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(4), 0);
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        float dmg = 1 + levelPower / 10;
        var skin = ItemManager.indexSkinSpaceship4;
        var endSkinLevel = 10;
        var skillStepIndex = 0;
        if (skin == 1)
        {
            dmg = dmg + 0.5f * dmg;
            skillStepIndex = 28;
        }

        if (skin == 2)
        {
            dmg = dmg + 1 * dmg;
            skillStepIndex = 39;
        }

        var imgIndex = skin == 0 ? endSkinLevel : endSkinLevel + skillStepIndex;

        if (super)
        {
            bulletC.setBull(imgIndex, 3, dmg * dmgSuperWing, 15,
                dir); // 10 / 3
        }
        else
        {
            bulletC.setBull(imgIndex, 3, dmg, 15,
                dir); // 10 / 3
        }
    }

    /// <summary>
    /// Main bullet for type 3. Damage gains 8% of the base per point of the GetSpaceShipPrefs(4)
    /// value, plus 50% or 100% of the base for skins 1 and 2. The box argument is (type - 5) / 2 in
    /// integer math: type 6 gives 0, types 7 and 8 give 1, and type 9 gives 2. Speed is set to 23.
    /// </summary>
    void FireBull4(Vector3 posFire, float rot, int type, float dmg, float speed)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(4), 0);
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        float dmgPoint = dmg;
        dmgPoint = dmgPoint + levelPower * 10 * dmg / 100 * 0.8f;
        var skin = ItemManager.indexSkinSpaceship4;
        var skillStepIndex = 0;
        if (skin == 1)
        {
            dmgPoint = dmgPoint + 0.5f * dmg;
            skillStepIndex = 28;
        }

        if (skin == 2)
        {
            dmgPoint = dmgPoint + 1 * dmg;
            skillStepIndex = 39;
        }

        bulletC.setBull(skin == 0 ? type : type + skillStepIndex, (type - 5) / 2, dmgPoint, 23);
    }

    /// <summary>
    /// Finds a target for right-hand aimed shots. It casts a 7.2-radius circle from one unit right
    /// of the ship, 12.8 units along the ship's up axis, against maskCheck. It returns the first
    /// hit's transform, or null when nothing is in range.
    /// </summary>
    Transform getDirRight()
    {
        RaycastHit2D hit = Physics2D.CircleCast((Vector2)(mTransform.position + Vector3.right), 7.2f,
            (Vector2)mTransform.up, 12.8f, maskCheck);

        if (hit.collider != null)
        {
            return hit.collider.transform;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Mirror of getDirRight, casting from one unit left of the ship.
    /// </summary>
    Transform getDirLeft()
    {
        RaycastHit2D hit = Physics2D.CircleCast((Vector2)(mTransform.position + Vector3.left), 7.2f,
            (Vector2)mTransform.up, 12.8f, maskCheck);

        if (hit.collider != null)
        {
            return hit.collider.transform;
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// Type 4 raycast weapon. It casts three 12.8-unit rays up the ship against maskCheck and
    /// damages only the first that hits, checking centre, then left, then right. Damage comes from
    /// dmgLaze, plus 70% for ship-5 skin 1, 9% per point of PowerUpShip5, card bonuses and, under
    /// super, dmgSuperWing. Example: level 4 with skin 1 and 2 points gives 9.075 × 1.7 × 1.18 ≈
    /// 18.2 before cards.
    /// </summary>
    private void FireLaze(float[] dmgLaze, bool sp = false)
    {
        RaycastHit2D hit = Physics2D.Raycast((Vector2)(mTransform.position + Vector3.up / 2), (Vector2)mTransform.up,
            12.8f, maskCheck);
        // The side rays start one unit up and widen with level, at ±(0.15 + 0.03 × level), so
        // ±0.45 at level 10.
        RaycastHit2D hitLeft =
            Physics2D.Raycast((Vector2)(mTransform.position + new Vector3(-0.15f - 0.03f * levelBull, 1, 0)),
                (Vector2)mTransform.up, 12.8f, maskCheck), hitRight = Physics2D.Raycast(
                    (Vector2)(mTransform.position + new Vector3(0.15f + 0.03f * levelBull, 1, 0)),
                    (Vector2)mTransform.up, 12.8f, maskCheck);

        Player.Instance.SetLevelLaze(false);
        var dmg = dmgLaze[levelBull];
        if (sp)
        {
            dmg = dmgLaze[13];
        }

        if (ItemManager.indexSkinSpaceship5 == 1) {
            dmg = dmg + dmg * 0.7f;
        }
        
        // The side volley uses levelBull even under super.
        if (levelBull >= 2)
        {
            FireTwoSubBullet5(posFireLeft.position, posFireRight.position, levelBull);
        }

        int key = PlayerPrefs.GetInt("PowerUpShip" + 5, 0);
        dmg = dmg + key * 9f * dmg / 100;
        // BulletController applies the card modifiers in place, before the super multiplier.
        BulletController.CalculateCardDamage(ref dmg);
        if (super)
        {
            dmg = dmg * dmgSuperWing;
        }
       
        if (hit.collider != null)
        {
            CheckHitRaycast(hit, dmg);
        }
        else if (hitLeft.collider != null)
        {
            CheckHitRaycast(hitLeft, dmg);
        }
        else
        {
            CheckHitRaycast(hitRight, dmg);
        }
    }

    /// <summary>
    /// Spawns one straight type-2 bullet. Damage gains 9% per point of PowerUpShip3; skin 1 then
    /// adds 50% of that result and uses image 42 instead of 5. Example: 1.15 at 4 points gives
    /// 1.564, or 2.346 with skin 1.
    /// </summary>
    private void FireYellow(Vector3 posFire, float dmg, float speed)
    {
        int levelPower = PlayerPrefs.GetInt("PowerUpShip" + 3, 0);
        BulletController bulletC = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0, 0)));

        dmg = dmg + dmg * 9f * levelPower / 100;
        var skin = ItemManager.indexSkinSpaceship3;
        var imgIndex = 5;
        if (skin == 1)
        {
            dmg = dmg + dmg * 0.5f;
            imgIndex = 42;
        }
        bulletC.setBull(imgIndex, 0, dmg, speed); // 5 / 0
    }

    /// <summary>
    /// Type 2 volley 0.7 above the ship: 1 to 7 parallel bullets in a shallow arc. Some levels give
    /// individual bullets 2.3 or 1.75 damage instead of 1.15, and speed climbs from 14 to 23, then
    /// 28 at level 13.
    /// </summary>
    void FireYellow(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 0.7f;

        if (level == 0)
        {
            FireYellow(posFire, 1.15f, 14);
        }

        if (level == 1)
        {
            FireYellow(posFire + new Vector3(-0.1f, 0, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(0.1f, 0, 0), 1.15f, 14);
        }

        if (level == 2)
        {
            FireYellow(posFire + new Vector3(0, 0, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(0.28f, -0.1f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.28f, -0.1f, 0), 1.15f, 14);
        }

        if (level == 3)
        {
            FireYellow(posFire + new Vector3(0.08f, 0, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.08f, 0, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(0.28f, -0.1f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.28f, -0.1f, 0), 1.15f, 14);
        }

        if (level == 4)
        {
            FireYellow(posFire + new Vector3(0f, 0.03f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(0.15f, 0, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.15f, 0, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(0.28f, -0.1f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.28f, -0.1f, 0), 1.15f, 14);
        }

        if (level == 5)
        {
            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 14);
        }

        if (level == 6)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 14);
        }

        if (level == 7)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 2.3f, 14);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 14);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 14);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 14);
        }

        if (level == 8)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 2.3f, 16);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 16);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 16);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 16);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 16);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 16);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 16);
        }

        if (level == 9)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 1.15f, 18);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 18);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 18);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 18);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 18);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 18);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 18);
        }

        if (level == 10)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 2.3f, 20);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 20);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 20);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 20);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 20);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 20);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 20);
        }

        if (level == 11)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 2.3f, 22);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 2.3f, 22);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 22);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 22);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 22);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 22);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f, 22);
        }

        if (level == 12)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 2.3f, 23);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 1.15f, 23);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 1.15f, 23);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 1.15f, 23);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f, 23);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f, 23);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.75f, 23);
        }

        if (level == 13)
        {
            FireYellow(posFire + new Vector3(0f, 0.15f, 0), 2.3f * dmgSuperWing, 28);

            FireYellow(posFire + new Vector3(0.15f, 0.1f, 0), 2.3f * dmgSuperWing, 28);
            FireYellow(posFire + new Vector3(-0.15f, 0.1f, 0), 2.3f * dmgSuperWing, 28);

            FireYellow(posFire + new Vector3(0.32f, 0.05f, 0), 2.3f * dmgSuperWing, 28);
            FireYellow(posFire + new Vector3(-0.32f, 0.05f, 0), 1.15f * dmgSuperWing, 28);

            FireYellow(posFire + new Vector3(0.47f, 0f, 0), 1.15f * dmgSuperWing, 28);
            FireYellow(posFire + new Vector3(-0.47f, 0f, 0), 1.15f * dmgSuperWing, 28);
        }
    }

    /// <summary>
    /// Spawns one type-1 bullet turned rot degrees. Damage gains 9% of the base per point of
    /// PowerUpShip2, plus 50% or 100% of the base for skins 1 and 2. The image uses integer math:
    /// skin 0 gives 1 + 0 = 1, skin 1 gives 1 + 1 × 28 = 29, and skin 2 uses 76.
    /// </summary>
    private void FireGreen(Vector3 posFire, float rot, int type, float dmg, float speed)
    {
        int levelPower = PlayerPrefs.GetInt("PowerUpShip" + 2, 0);
        BulletController bulletC = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
            Quaternion.Euler(new Vector3(0, 0, rot)));

        float dmgCalculation = dmg;
        dmgCalculation = dmgCalculation + levelPower * 9f * dmg / 100;
        var skin = ItemManager.indexSkinSpaceship2;
        if (skin == 1)
        {
            dmgCalculation = dmgCalculation + dmg * 0.5f;
            bulletC.setBull(1 + (27 + skin) / 28 * (skin + 27), 1, dmgCalculation, speed);
        }
        else if (skin == 2)
        {
            dmgCalculation = dmgCalculation + dmg * 1;
            bulletC.setBull(76, 1, dmgCalculation, speed); 
        }
        else
        {
            bulletC.setBull(1 + (27 + skin) / 28 * (skin + 27), 1, dmgCalculation, speed);
        }
    }

    /// <summary>
    /// Type 1 volley 1 unit above the ship. Levels 0–2 fire 1–3 straight bullets; higher levels add
    /// angled pairs from offsets up to ±0.85, reaching 13 bullets at level 12 and 15 at level 13.
    /// </summary>
    void FireGreen(int level)
    {
        Vector3 posFire = mTransform.position;
        posFire.y += 1;
        if (level == 0)
        {
            FireGreen(posFire, 0, 1, 1.2f, 14);
        }

        if (level == 1)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), 0, 1, 1.452f, 14);
        }

        if (level == 2)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), 0, 1, 1.452f, 14);
        }

        if (level == 3)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 7.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -7.5f, 1, 1.452f, 14);
        }

        if (level == 4)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0f, 0f, 0), 0, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 1.452f, 14);
        }

        if (level == 5)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 6.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -6.5f, 1, 1.452f, 14);
        }

        if (level == 6)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 6.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0f, 0f, 0), 0, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -6.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
        }

        if (level == 7)
        {
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 6.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -6.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
        }

        if (level == 8)
        {
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0f, 0f, 0), 0, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -15, 1, 1.452f, 14);
        }

        if (level == 9)
        {
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -15, 1, 1.452f, 14);
        }

        if (level == 10)
        {
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -15, 1, 1.452f, 14);
        }

        if (level == 11)
        {
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.075f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -15, 1, 1.452f, 14);
        }

        if (level == 12)
        {
            FireGreen(posFire + new Vector3(-0.85f, -0.4f, 0), 15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 0, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 1.452f, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -15, 1, 1.452f, 14);
            FireGreen(posFire + new Vector3(0.85f, -0.4f, 0), -15, 1, 1.452f, 14);
        }
        
        // Top layout: damage of 1.452, 2.52 or 2.64 depending on position, each × dmgSuperWing.
        if (level == 13)
        {
            FireGreen(posFire + new Vector3(-0.85f, -0.4f, 0), 15, 1, 1.452f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.85f, -0.4f, 0), 20, 1, 1.452f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 15, 1, 1.452f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.65f, -0.1f, 0), 10, 1, 1.452f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 10, 1, 2.52f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.25f, 0f, 0), 5, 1, 2.52f * dmgSuperWing, 14);

            FireGreen(posFire + new Vector3(0.075f, 0f, 0), -2.5f, 1, 2.64f* dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 0, 1, 2.64f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(-0.075f, 0f, 0), 2.5f, 1, 2.64f * dmgSuperWing, 14);

            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -5, 1, 2.64f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(0.25f, 0f, 0), -10, 1, 2.64f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -10, 1, 2.64f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(0.65f, -0.1f, 0), -15, 1, 1.452f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(0.85f, -0.4f, 0), -15, 1, 1.452f * dmgSuperWing, 14);
            FireGreen(posFire + new Vector3(0.85f, -0.4f, 0), -20, 1, 1.452f * dmgSuperWing, 14);
        }
    }

    /// <summary>
    /// Spawns one type-9 bullet. The bonus is a fixed 10%, because levelPower is the constant 1
    /// rather than a PlayerPrefs value. The image is 50 + type, or 57 + type when the ship-10
    /// controller reports isRelife.
    /// </summary>
    void FireBull10(Vector3 posFire, float rot, int type, float dmg, float speed)
    {
        int levelPower = 1;
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        float dmgCalculation = dmg;
        dmgCalculation = dmgCalculation + levelPower * 10 * dmg / 100;
        if (!Player.Instance.ship10Controller.isRelife)
        {
            bulletC.setBull(50 + type, 13, dmgCalculation, speed, null, 50);
        }
        else
        {
            bulletC.setBull(50 + 7 + type, 13, dmgCalculation, speed, null, 50);
        }
    }

    /// <summary>
    /// Type-9 bullet aimed at dir. levelPower / 10 is integer division, so damage is 1 below 10
    /// points. isRelife switches the image from 55 to 62.
    /// </summary>
    public void FireSubBull10(Vector3 posFire, float rot, Transform dir)
    {
        int levelPower = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(10), 0);
        BulletController bulletC =
            PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        float dmg = 1 + levelPower / 10;
        if (!Player.Instance.ship10Controller.isRelife)
        {
            bulletC.setBull(55, 1, dmg, 15, dir);
        }
        else
        {
            bulletC.setBull(62, 1, dmg, 15, dir);
        }
    }

    /// <summary>
    /// Type 9 raycasts use two beams, running from the ship-10 controller's left and right start
    /// points toward their end points. Each beam is cast as a centre ray plus two rays shifted one
    /// unit up and ±(0.1 + 0.02 × level) sideways, all 10 units long. Unlike FireLaze, every one of
    /// the six hits takes damage, so a target crossed by several rays is hit several times.
    /// </summary>
    private void FireLazeBull10(float[] dmgLaze, bool sp = false)
    {
        var ship10Controller = Player.Instance.ship10Controller;
        RaycastHit2D hit = Physics2D.Raycast(ship10Controller.posStartLeft.position,
            (ship10Controller.posEndLeft.position - ship10Controller.posStartLeft.position).normalized,
            10, maskCheck);
        RaycastHit2D hitLeft = Physics2D.Raycast(
            ship10Controller.posStartLeft.position + new Vector3(-0.1f - 0.02f * levelBull, 1, 0),
            (ship10Controller.posEndLeft.position - ship10Controller.posStartLeft.position).normalized,
            10, maskCheck), hitRight = Physics2D.Raycast(
                ship10Controller.posStartLeft.position + new Vector3(0.1f + 0.02f * levelBull, 1, 0),
                (ship10Controller.posEndLeft.position - ship10Controller.posStartLeft.position)
                .normalized,
                10, maskCheck);
        RaycastHit2D hit1 = Physics2D.Raycast(ship10Controller.posStartRight.position,
                (ship10Controller.posEndRight.position - ship10Controller.posStartRight.position)
                .normalized,
                10, maskCheck),
            hitLeft1 = Physics2D.Raycast(
                ship10Controller.posStartRight.position + new Vector3(-0.1f - 0.02f * levelBull, 1, 0),
                (ship10Controller.posEndRight.position - ship10Controller.posStartRight.position)
                .normalized,
                10, maskCheck),
            hitRight1 = Physics2D.Raycast(
                ship10Controller.posStartRight.position + new Vector3(0.1f + 0.02f * levelBull, 1, 0),
                (ship10Controller.posEndRight.position - ship10Controller.posStartRight.position)
                .normalized,
                10, maskCheck);

        Player.Instance.SetLevelLaze10(false);
        // Normal shots deal 60% of the table value (level 5: 14.4 × 0.6 = 8.64); super uses entry
        // 13 without that cut. Then 9% per point of PowerUpShip10, cards and dmgSuperWing apply.
        var dmg = dmgLaze[levelBull] * 0.6f;
        if (sp)
        {
            dmg = dmgLaze[13];
        }

        int key = PlayerPrefs.GetInt("PowerUpShip" + 10, 0);
        dmg = dmg + key * 9f * dmg / 100;
        BulletController.CalculateCardDamage(ref dmg);
        if (super)
        {
            dmg = dmg * dmgSuperWing;
        }

        CheckHitRaycast(hit, dmg);
        CheckHitRaycast(hitLeft, dmg);
        CheckHitRaycast(hitRight, dmg);

        CheckHitRaycast(hit1, dmg);
        CheckHitRaycast(hitLeft1, dmg);
        CheckHitRaycast(hitRight1, dmg);
    }

    /// <summary>
    /// Applies raycast damage to the hit collider's Enemy and Stone components, each only if
    /// present; a ray that hit nothing is ignored.
    /// </summary>
    void CheckHitRaycast(RaycastHit2D hit, float dmg)
    {
        if (hit.collider != null)
        {
            Enemy enemy = hit.collider.gameObject.GetComponent<Enemy>();
            Stone stone = hit.collider.gameObject.GetComponent<Stone>();

            if (enemy != null)
            {
                enemy.TakeDamageByLazer(dmg);
            }

            if (stone != null)
            {
                stone.TakeDamageByLaser(dmg);
            }
        }
    }

    /// <summary>
    /// Type 9 main bullet 1 unit up at speed 40. Damage is twice the level's dmgBullet10 entry. The
    /// image step is 0 for levels 0–2, 1 for 3–4, 2 for 5–6, 3 for 7–8 and 4 from 9. Example: level
    /// 6 gives damage 35 and step 2.
    /// </summary>
    void FireBull10(int level)
    {
        Vector3 posFire = this.mTransform.position;
        posFire.y += 1;
        float dmg = dmgBullet10[level] * 2f;
        float speed = 40;
        int typeImg = 0;
        if (level <= 2)
        {
            typeImg = 0;
        }
        else if (level > 2 && level <= 4)
        {
            typeImg = 1;
        }
        else if (level > 4 && level <= 6)
        {
            typeImg = 2;
        }
        else if (level > 6 && level <= 8)
        {
            typeImg = 3;
        }
        else if (level > 8)
        {
            typeImg = 4;
        }

        if (super)
        {
            FireBull10(posFire, 0, typeImg, dmg * dmgSuperWing, speed);
        }
        else
        {
            FireBull10(posFire, 0, typeImg, dmg, speed);
        }
    }

    #region khai cung

    public Transform TransformPref => mTransform;
    /// <summary>
    /// Read by the level-13 layouts, both raycast weapons and FireAim under super; Start chooses
    /// its value.
    /// </summary>
    private float dmgSuperWing;

    /// <summary>
    /// Drops a pending shield warning scheduled by IFireSheildBomb; the loop itself keeps running.
    /// </summary>
    public void CancelPrepareSheild()
    {
        CancelInvoke("PreparceShieldEffect");
    }

    #endregion
}
