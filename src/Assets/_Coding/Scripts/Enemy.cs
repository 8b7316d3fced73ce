/*
 * Controls one enemy or boss: its health, the damage it takes, its special attacks, its death
 * effects and drops, and whether it goes back to the pool or is destroyed. SetInfo loads the
 * per-spawn stats, and StartNew then rolls which special attacks this spawn gets and scales maxHp
 * from the current health, so SetInfo must run first. Hits arrive through OnTriggerEnter2D or
 * TakeDamageByLazer and lower health through the property setter. TakeDmg plays the hit hop, and
 * CheckDie or the laser path runs the death sequence, which ends in Des or BossDes. The looping
 * attack coroutines share isCheckReturn, protectByShield and posReturn, and each one restarts
 * itself to repeat.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public MGProgressBar healthBar;

	public GameObject parentDes;

	public SpriteRenderer sprBody;
	public SpriteRenderer sprLeft;
	public SpriteRenderer sprRight;

	public float hp;

  /// <summary>
  /// Base maximum HP captured by the first SetHealthMult call, so later multipliers apply to it
  /// rather than to an already scaled value.
  /// </summary>
  float oriMaxHP = 0;
  public float maxHp;

  UbhSpaceship spaceShip;

  public bool dropBonus;

	public int percentBonus;

	/// <summary>
	/// Set while the hit hop from TakeDmg is playing, so further hits in that window do not start
	/// another hop.
	/// </summary>
	[HideInInspector]
	public bool checkTake;

	public int pointForDie;

  public bool boss;

  public bool BossWorld;

  public bool enemy18;

  /// <summary>
  /// 0 starts the idle animation after 0.7–2 s, -1 skips it in Start, and any other value is used
  /// as the upper bound of the random delay.
  /// </summary>
  public float timeDelayAnim;

  public GameObject hpBoss;

  public float speedBullet;

  public float delayStartFire;
  public bool isFire;

  public bool isLoop;

  public float timeLoop;

	[Header("Shield")]
  public bool isShield;

  public float delayTimeShield;

  public GameObject objShield;

  /// <summary>
  /// When true, OnTriggerEnter2D ignores player bullets; set during the shield window and during
  /// the fast-attack dive.
  /// </summary>
  bool protectByShield = false;

	public bool enemyOld;

	public int typeEnemy;

	private float randomTimeShot;

	protected Transform mTransform;

	private PlayerController mPlayerController;

	private Animator mAnimatior;

	private EnemyFly eFly;

	private static int checkTypeDuration;

	private Transform hpTransform;

	private Coroutine ICheckUpdateHP;

	private WaitForSeconds waitDelayShield;

	private EnemySpecial enemySpecial;

	public BossMove bossMove;

	/// <summary>
	/// Fraction taken off enemy bullet speed in Fire, read from the CardSnowBullet preference in
	/// Awake.
	/// </summary>
	private float speedSlowPer = 0f;

	[Header("Special Attack")]
	public bool isFast;

	private float delayFastAttack = 1f;

	private WaitForSeconds waitFastAttack;

	private WaitForSeconds waitStartFastAttack;

	private float loopFastAttack;

	public Vector3 posReFastAttack;

	public Color red;

	public Color white;

	public Transform posReturn;

	private Vector3 posReturnUpdate;

	/// <summary>
	/// While true, Update keeps tweening the enemy toward posReturn; attack coroutines clear it
	/// when they leave and set it once the return tween finishes.
	/// </summary>
	private bool isCheckReturn = false;

	[Header("Frozen")]
	public GameObject frozenObj;

	public SpriteRenderer frozenSpr;

	public Sprite[] sprFrozen;

	private int randomFrozen;

	public bool checkFrozen;

	[Header("Frozen Attack")]
	public bool isFrozenAttack;

  public GameObject fxFrozenAtt;

	[Header("Tele Attack")]
	public bool isTeleAttack;

	private WaitForSeconds waitTeleAttack;

	private Coroutine waitTeleCouroutine;

	private Transform childrenTrans;

	private Vector3 newPosTele;

	private BoxCollider2D boxCollider;

	[Header("Bullet Aim Attack")]
	public UbhShotCtrl ubhAimFire;

	[Header("Fly Attack")]
	public UbhShotCtrl flyWeapon;

	public bool isFlyAttack;
	
	private WaitForSeconds waitFlyAttack;

	/// <summary>
	/// Fire and fast-attack chance per wave in PvP modes, indexed by ItemManager.activeTourCP - 1,
	/// so that value must be 1–6.
	/// </summary>
	private float[] percentSpecialPVP = new float[6]
	{
		0.5f,
		0.6f,
		0.7f,
		0.8f,
		0.9f,
		1f
	};

	/// <summary>
	/// Fire chance per wave in tournaments, indexed by ItemManager.activeTourCP - 1, so that value
	/// must be 1–5.
	/// </summary>
	private float[] percentSpecialTour = new float[5]
	{
		0.2f,
		0.25f,
		0.3f,
		0.35f,
		0.4f
	};

  Coroutine waitFlyAttCouroutine;

  private List<Vector3> paths;

  private Vector3 newPos1;

  private Vector3 newPos2;

  private Vector3 newPos3;

  private Vector3 newPos4;

  private Vector3 newPos5;

	[Header("Other")]
  public GameObject fxFire;

	public UbhShotCtrl fireSpecial;

	private float maxRandomFire;

	private float maxFastAttack;

	private float maxTeleAttack;

  private float maxFlyAttack;

	private int typeAttack;

	/// <summary>
	/// The random* rolls use -1 to mean not rolled this spawn; StartNew resets them, and Des checks
	/// for -1 before it fires the special shot.
	/// </summary>
	private float randomFireSpecial = -1f;

	private float randomFastAttack = -1f;

	private float randomTeleAttack = -1f;

	private float randomFrozenAttack = -1f;

  private float randomFlyAttack = -1f;

  private float randomFireEndless = -1f;

  private int waveIndex;

	private float randomSpawnQuest;

	/// <summary>
	/// Roll for the double quest drop from bosses; below 5 out of 0–100 spawns two quest items.
	/// </summary>
	private int randomQuestBoss;

	/// <summary>
	/// Seconds (1 to maxRandomMiniByBoss - 1) that AllowMiniShipByBoss waits before a boss may drop
	/// a mini bonus.
	/// </summary>
	private int randomMini;

	private int bonusMini;

	/// <summary>
	/// Set by AllowMiniShipByBoss; the next hit on a boss spawns a mini bonus, clears it and starts
	/// a new wait.
	/// </summary>
	private bool isAllowSpawn = false;

	private float dropQuestEnemy;

	private float dropQuestBoss;

	private Coroutine waitFastAttackCouroutine;

	private float distanceToPlayer;

	private int maxRandomMiniByBoss;

  private static string ANIM_DAMAGE_TRIGGER = "Damage";

	WaitForSeconds waitSpawnMini;

	/// <summary>
	/// All writes go through the setter, which updates the health bar, so assigning health rather
	/// than hp keeps the bar in sync.
	/// </summary>
	public float health
	{
		get
		{
			return hp;
		}
		set
		{
			// OnHpChanged gets the change, not the new value; the base returns hp + delta, so with
			// hp 100 and a new value of 70 the delta is -30 and the result is 70. Subclasses can
			// scale or block the change.
			value = OnHpChanged(value - hp);
			hp = value;
			if (healthBar != null && healthBar.gameObject.activeSelf)
			{
				// The bar shows hp/maxHp, e.g. 70/100 = 0.7, and is hidden once hp reaches 0.
				healthBar.progress = hp / maxHp;
				if (hp <= 0f)
				{
					healthBar.gameObject.SetActive(false);
				}
			}
		}
	}

	protected virtual float OnHpChanged(float delta)
	{
		return hp + delta;
	}

	/// <summary>
	/// Rescales HP while keeping the same fraction. With maxHp 200, hp 150 and a multiplier of 1.5:
	/// oriMaxHP = 200, the fraction is 0.75, maxHp = 300 and hp = 225. If hp is above maxHp, the
	/// fraction is 1 and hp ends at the new maximum.
	/// </summary>
	public void SetHealthMult(float healthMult)
	{
		if (oriMaxHP == 0)
		{
			oriMaxHP = maxHp >= hp ? maxHp : hp;
		}
		float hpPct = maxHp >= hp ? hp/maxHp : 1f;
		maxHp = oriMaxHP * healthMult;
		hp = hpPct * maxHp;
	}

	protected virtual void Awake()
	{
		mTransform = transform;
		mPlayerController = PlayerController.Instance;
		mAnimatior = mTransform.GetComponentInChildren<Animator>();
		if (mAnimatior != null)
		{
			childrenTrans = mAnimatior.GetComponent<Transform>();
		}
		eFly = GetComponent<EnemyFly>();
		// A world boss takes its current and starting HP from the shared GAMESTATE.bossWorld
		// state, not from the prefab values.
		if (boss)
		{
			if (hpBoss != null)
			{
				hpTransform = hpBoss.transform;
			}
			if (BossWorld)
			{
				health = GAMESTATE.bossWorld.currHp;
				maxHp = GAMESTATE.bossWorld.startHp;
			}
		}
		// Only plain enemies keep the collider reference; the teleport attack and Des toggle it.
		if (!boss && !enemy18 && !enemyOld && GetComponent<BoxCollider2D>() != null)
		{
			boxCollider = GetComponent<BoxCollider2D>();
		}
		// Wind-up time before each fast-attack dive, rolled once per instance between 3 and 6 s.
		loopFastAttack = UnityEngine.Random.Range(3f, 6f);

		// Levels 1–4 of the card slow enemy bullets by 10%, 15%, 20% and 25%; any other value
		// leaves them at full speed.
		switch (PlayerPrefs.GetInt("CardSnowBullet", 0))
		{
			case 1: speedSlowPer = 0.1f; break;
			case 2: speedSlowPer = 0.15f; break;
			case 3: speedSlowPer = 0.2f; break;
			case 4: speedSlowPer = 0.25f; break;
			default: break;
		}
	}

	protected virtual void OnEnable()
	{
    if(boss)
    {
			// Starts the HP-bar scale loop for bosses; OnDisable stops it through this handle.
			ICheckUpdateHP = StartCoroutine(CheckUpdateHP());
		}
		// Pooled enemies may come back tinted red from a fast attack or frozen, so the colours,
		// frozen overlay and scale are reset on each enable.
		if (sprBody != null && sprBody.color != white)
		{
			sprBody.color = white;
			sprLeft.color = white;
			sprRight.color = white;
		}
		if((frozenObj != null) && frozenObj.activeInHierarchy) {
			frozenObj.SetActive(false);
		}

		// Undoes the 1.2 scale set during the fast attack; bosses and enemy18 keep their own
		// scale.
		if(!enemy18 && !boss) mTransform.localScale = Vector3.one;
	}

	private void OnDisable()
	{
		// Restores the animator in case ShowFrozen stopped it before the enemy was disabled.
		if(mAnimatior != null) mAnimatior.speed = 1f;

		if(checkFrozen) checkFrozen = false;

		if (waitFastAttackCouroutine != null)
		{
			StopCoroutine(waitFastAttackCouroutine);
		}

		if (waitTeleCouroutine != null)
		{
			StopCoroutine(waitTeleCouroutine);
		}

    if(boss) StopCoroutine(ICheckUpdateHP);
	}

	protected virtual void Start()
	{
		waitFlyAttack = new WaitForSeconds(1f);
		waitStartFastAttack = new WaitForSeconds(0.4f);
		waitFastAttack = new WaitForSeconds(delayFastAttack);
		// Quest drop chances as percentages against a 0–101 roll. With dropRateQuest 2, enemies
		// get 2.6 and bosses about 65.
		dropQuestEnemy = 2f + 0.3f * ItemManager.dropRateQuest;
		dropQuestBoss = 50f + 7.5000005f * ItemManager.dropRateQuest;
		maxRandomMiniByBoss = 50;
		bossMove = GetComponent<BossMove>();

		// Objects with a BossMove are counted in SpawnEnemy.count.
		if (bossMove != null)
		{
			SpawnEnemy.count++;
		}
		enemySpecial = base.gameObject.GetComponent<EnemySpecial>();

		checkTake = false;

    if(boss) {
      waitDelayShield = new WaitForSeconds(delayTimeShield);
      if (isShield)
      {
        StartCoroutine(WaitDelayShield());
      }
      spaceShip = GetComponent<UbhSpaceship>();

      // Non-world bosses treat their configured health as the maximum; world bosses already got
      // maxHp in Awake.
      if(!BossWorld) {
				maxHp = this.health;
			}

			randomMini = UnityEngine.Random.Range(1, maxRandomMiniByBoss);

			StartCoroutine(AllowMiniShipByBoss());

    } else if(!boss&&enemyOld) {
      spaceShip = GetComponent<UbhSpaceship>();
    }

		if (timeDelayAnim == 0)
		{
			Invoke("StartAnim", UnityEngine.Random.Range(0.7f, 2f));
		} 
		else if(timeDelayAnim != -1f)
		{
			Invoke("StartAnim", UnityEngine.Random.Range(0.7f, timeDelayAnim));
		}
	}

  /// <summary>
  /// Starts the repeating teleport cycle; it does nothing unless this spawn rolled isTeleAttack and
  /// is active.
  /// </summary>
  public void StartTeleAttack() {
    if (!isTeleAttack || !gameObject.activeInHierarchy) return;
    waitTeleCouroutine = StartCoroutine(WaitAttackTele());
  }

  /// <summary>
  /// One teleport cycle: wait 3 s, hide, vanish with the collider off, move to a random point with
  /// x in [-3, 3] and y between -6 and -2, show a warning, reappear with the collider on, then
  /// tween back to posReturn. It then starts a new cycle.
  /// </summary>
  private IEnumerator WaitAttackTele() {
		yield return new WaitForSeconds(3f);

		isCheckReturn = false;

		mAnimatior.SetInteger("state", 2);
		
		mAnimatior.SetBool("isHide", true);

		yield return new WaitForSeconds(1f);

		SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_TELEPORT);
	
		BulletController.SpawnImpact("FxEnemyTele", mTransform.position, Quaternion.identity, ImpactType.BulletImpact);

		// With the collider off, bullets pass through while the enemy is hidden.
		boxCollider.enabled = false;

		newPosTele.Set(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-2f, -6f), 0f);

		if(isFrozenAttack) {
      fxFrozenAtt.SetActive(false);
		}

		yield return new WaitForSeconds(0.6f);

		mTransform.position = newPosTele;
		
		yield return new WaitForSeconds(1.5f);

		// The warning effect appears 1 s before the enemy reappears at the same point.
		PoolUtils.Spawn("FxNotiTele", newPosTele, Quaternion.identity);
	
		yield return new WaitForSeconds(1f);
		
		boxCollider.enabled = true;

		SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_TELEPORT);
	
		BulletController.SpawnImpact("FxEnemyTele", newPosTele, Quaternion.identity, ImpactType.BulletImpact);
		
		mTransform.position = newPosTele;

		mAnimatior.SetBool("isShow", true);

		if(isFrozenAttack) {
      fxFrozenAtt.SetActive(true);
		}

		yield return new WaitForSeconds(0.6f);

		mAnimatior.SetInteger("state", 1);
		mAnimatior.SetBool("isHide", false);
		mAnimatior.SetBool("isShow", false);

		yield return new WaitForSeconds(1f);

		// isCheckReturn is set only after the 1 s return tween, so Update does not fight this
		// tween.
		mTransform.DOMove(posReturn.position, 1f).SetEase(Ease.Linear).OnComplete(delegate
		{
			isCheckReturn = true;
		});

    StartCoroutine(WaitAttackTele());
  }

  /// <summary>
  /// Freezes the enemy in place: one of the first three frozen sprites is shown and the animator is
  /// stopped until StartAnim or OnDisable resets its speed.
  /// </summary>
  public void ShowFrozen() {
    randomFrozen = UnityEngine.Random.Range(0, 3);
    frozenSpr.sprite = sprFrozen[randomFrozen];
    frozenObj.SetActive(true);
    StopAnim();
  }

	public void StartFastAttack() {
    if (!isFast || !gameObject.activeInHierarchy) return;
		
		StartCoroutine(WaitStartFastAttack());
  }

	/// <summary>
	/// The short 0.4 s delay comes before isCheckReturn is cleared, so the enemy settles before the
	/// dive loop takes control of its position.
	/// </summary>
	private IEnumerator WaitStartFastAttack() {
    yield return waitStartFastAttack;
    isCheckReturn = false;
		waitFastAttackCouroutine = StartCoroutine(WaitFastAttack());
	}

	/// <summary>
	/// Shield cycle: off for delayTimeShield seconds, on for delayTimeShield seconds, then repeat
	/// while isShield is true. Des clears isShield, which ends the loop after the current cycle.
	/// </summary>
	private IEnumerator WaitDelayShield()
	{	
		yield return waitDelayShield;
		objShield.SetActive(true);
		protectByShield = true;
		yield return waitDelayShield;
		objShield.SetActive(false);
		protectByShield = false;
		if (isShield)
		{
			StartCoroutine(WaitDelayShield());
		}
	}

	public void StartFlyAttack() {
    if(!gameObject.activeInHierarchy) return;

		waitFlyAttCouroutine = StartCoroutine(WaitFlyAttack());
  }

  /// <summary>
  /// Fly-attack cycle: after 1 s the fly weapon starts firing, and the enemy follows a Catmull-Rom
  /// path through five random points below its current height for 5 s, then takes 1.5 s to return
  /// to posReturn. After 7 s the weapon is turned off, and after 2 s more the cycle repeats.
  /// </summary>
  private IEnumerator WaitFlyAttack() {
    yield return waitFlyAttack;

    flyWeapon.gameObject.SetActive(true);
    flyWeapon.StartShotRoutine();

			// Each point has a random x in [-4, 4]; the ranges go deeper for later points, down to
			// 12 units below the start.
			newPos1 = new Vector3(UnityEngine.Random.Range(-4f, 4f), mTransform.position.y + UnityEngine.Random.Range(-1f, -4f), 0);
			newPos2 = new Vector3(UnityEngine.Random.Range(-4f, 4f), mTransform.position.y + UnityEngine.Random.Range(-2f, -6f), 0);
			newPos3 = new Vector3(UnityEngine.Random.Range(-4f, 4f), mTransform.position.y + UnityEngine.Random.Range(-1f, -8f), 0);
			newPos4 = new Vector3(UnityEngine.Random.Range(-4f, 4f), mTransform.position.y + UnityEngine.Random.Range(-4f, -10f), 0);
			newPos5 = new Vector3(UnityEngine.Random.Range(-4f, 4f), mTransform.position.y + UnityEngine.Random.Range(-4f, -12f), 0);


    paths = new List<Vector3>();

    paths.Add(newPos1);

    paths.Add(newPos2);

    paths.Add(newPos3);

    paths.Add(newPos4);

    paths.Add(newPos5);

    mTransform.DOPath(paths.ToArray(), 5, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.Linear).OnComplete(delegate {

      mTransform.DOMove(posReturn.position, 1.5f).SetEase(Ease.Linear).OnComplete(delegate
        {
          isCheckReturn = true;
        });
      });

    yield return new WaitForSeconds(7f);

    flyWeapon.gameObject.SetActive(false);

    // Clears the flag set by the return tween so Update stops steering between cycles.
    isCheckReturn = false;
    
    yield return new WaitForSeconds(2f);
    
    StartCoroutine(WaitFlyAttack());
  }
	
  /// <summary>
  /// Applies integer damage through the health setter, clamps at 0 and runs the death check, then
  /// returns the remaining health.
  /// </summary>
  public virtual float TakeDame(int _dame)
	{
		health = health - _dame;
   
		if (health <= 0f)
		{
			health = 0f;
			CheckDie();
		}
    
		return health;
	}

	/// <summary>
	/// Adds a level-based bonus with integer division. Level 25: 10 + (2 - 1) * 3 - 5 = 8. Level 5:
	/// 10 + (0 - 1) * 3 - 5 = 2. The result becomes the new maximum.
	/// </summary>
	public void UpHp(int lvl)
	{
		int num = 10 + (lvl / 10 - 1) * 3 - lvl % 10;
		health += num;
		maxHp = health;
	}

	/// <summary>
	/// Prepares a pooled enemy for a new wave after SetInfo: it sets the sprites and animation,
	/// starts firing and the shield cycle, rerolls the special attacks for the current mode and
	/// wave, and sets maxHp and health to the scaled maximum.
	/// </summary>
	public void StartNew(float timeFlyEnd, int color = 0)
  {
		// Enemies of type 12 never shoot and are also left out of the fast and teleport rolls
		// below.
		if(typeEnemy == 12) {
			isFire = false;
		}

    ((ImageChange)mTransform.GetChild(0).GetChild(0).GetComponent(typeof(ImageChange)))
    .ChangeAll(typeEnemy);

		if (timeDelayAnim == 0)
		{
			Invoke("StartAnim", UnityEngine.Random.Range(0.7f, 2f));
		}
		else
		{
      Invoke("StartAnim", UnityEngine.Random.Range(0.7f, timeDelayAnim));
		}
    if(isFire) {
      StartCoroutine(StartFire(timeFlyEnd));
    }
    
    // Clears any shield left from a previous life before a new shield cycle starts.
    if(objShield.activeInHierarchy) {
      objShield.SetActive(false);
      protectByShield = false;
    }

    waitDelayShield = new WaitForSeconds(delayTimeShield);
    
    if (isShield)
    {
      StartCoroutine(WaitDelayShield());
    }

		// Resets the previous spawn's rolls so a reused enemy does not keep its old special
		// attacks.
		maxRandomFire = 0f;
		maxFastAttack = 0f;
		maxTeleAttack = 0f;
		maxFlyAttack = 0f;
		randomFireSpecial = -1f;
		randomFastAttack = -1f;
		randomTeleAttack = -1f;
		randomFrozenAttack = -1f;
		isFast = false;
		isTeleAttack = false;
		isCheckReturn = false;

		waveIndex = LevelManager.Instance.GetWave();

		if (GameManager.Instance.isCampaign)
		{
			// Later campaign levels unlock the teleport attack and raise the fire chance: 121–128
			// gives 5/7, 129–132 gives 10/10, and above 132 gives 15/12.
			if (GameManager.levelScene > 120 && GameManager.levelScene <= 128)
			{
				maxTeleAttack = 5;
				maxRandomFire = 7;
			}
			else if (GameManager.levelScene > 128 && GameManager.levelScene <= 132)
			{
				maxTeleAttack = 10;
				maxRandomFire = 10;
			}
			else if(GameManager.levelScene > 132)
			{
				maxTeleAttack = 15;
				maxRandomFire = 12;
			}

			// Difficulty overrides the fire chance set by level; on difficulty 2 the attack type
			// is 0 or 1, and 0 also gives a fast-attack chance of 14.
			if (GameManager.difficultLevelCampaign == 1)
			{
				maxRandomFire = 7;
			}
			else if (GameManager.difficultLevelCampaign == 2)
			{
				maxRandomFire = 14;
				typeAttack = UnityEngine.Random.Range(0, 2);
				if (typeAttack == 0)
				{
					maxFastAttack = 14;
				}
			}
		}
		else if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
			// PvP chances grow with the wave. Tier 3 (0.7) at wave 10 gives 7.
			maxFastAttack = percentSpecialPVP[(int)ItemManager.activeTourCP - 1] * waveIndex;
			maxRandomFire = percentSpecialPVP[(int)ItemManager.activeTourCP - 1] * waveIndex;
		}
		else if (GameManager.Instance.isTournament)
		{
			// Tournament example: tier 5 (0.4) at wave 100 gives 40, which is capped to 30.
			maxRandomFire = percentSpecialTour[(int)ItemManager.activeTourCP - 1] * waveIndex;
			if (maxRandomFire > 30f)
			{
				maxRandomFire = 30f;
			}
		}
		else if (GameManager.Instance.endless)
		{
			// Endless chances are 0.2 per wave, capped at 20, e.g. wave 50 gives 10.
			maxFastAttack = 0.2f * LevelManager.Instance.GetWave();
			if (maxFastAttack > 20f)
			{
				maxFastAttack = 20f;
			}
			maxRandomFire = 0.2f * LevelManager.Instance.GetWave();
			if (maxRandomFire > 20f)
			{
				maxRandomFire = 20f;
			}
		}

		if (!ItemManager.isSpecialMode)
		{
			if (maxRandomFire != 0f)
			{
				// Each roll is uniform on [0, 101), so a chance value of 7 succeeds about 7 times
				// in 101. The fire roll shows fxFire now, and Des fires the special shot later.
				randomFireSpecial = UnityEngine.Random.Range(0f, 101f);
				if (randomFireSpecial <= maxRandomFire && randomFireSpecial != -1f)
				{
					fxFire.SetActive(true);
				}
			}

			if (maxFastAttack != 0f && typeEnemy != 12)
			{
				randomFastAttack = UnityEngine.Random.Range(0f, 101f);
				if (randomFastAttack <= maxFastAttack)
				{
					isFast = true;
				}
			}

			if (maxTeleAttack != 0f && typeEnemy != 12)
			{
				randomTeleAttack = UnityEngine.Random.Range(0f, 101f);
				if (randomTeleAttack <= maxTeleAttack)
				{
					isTeleAttack = true;
				}
			}

			if (maxFlyAttack != 0f)
			{
				randomFlyAttack = UnityEngine.Random.Range(0f, 101f);
				if (randomFlyAttack <= maxFlyAttack)
				{
					isFlyAttack = true;
				}
			}
		}

		// The maximum is rebuilt from the health given by SetInfo. With health 100 and difficulty
		// 2: 100 + 0.4 * 2 * 100 = 180. A frozen attacker doubles that to 360, and the special
		// skin adds 15%, giving 414.
		maxHp = health;
    maxHp = maxHp + 0.4f * (GameManager.difficultLevelCampaign * maxHp);

    if(isFrozenAttack) {
      maxHp = maxHp * 2;
      fxFrozenAtt.SetActive(true);
    }

    if(ItemManager.isSpecialSkin) {
      maxHp = maxHp + maxHp * 0.15f;
    }

    // Goes through the setter, so the health bar shows full.
    health = maxHp;
  }

  /// <summary>
  /// One dive: wind up for loopFastAttack seconds while growing to 1.2 and turning red, then return
  /// to normal colour and scale, raise the shield and dive to y = -8. The enemy then jumps to
  /// posReFastAttack and tweens back to posReturn.
  /// </summary>
  private IEnumerator WaitFastAttack() {
    yield return new WaitForSeconds(loopFastAttack);

    mTransform.DOScale(1.2f, 1f);

    sprBody.DOColor(red, 1f);
    sprLeft.DOColor(red, 1f);
    sprRight.DOColor(red, 1f);

    yield return waitFastAttack;

    sprBody.DOColor(white, 0.2f);
    sprLeft.DOColor(white, 0.2f);
    sprRight.DOColor(white, 0.2f);
    mTransform.DOScale(1f, 0.2f);
    objShield.SetActive(true);

    protectByShield = true;

    // The shield stays up until the enemy is back at posReturn, so the enemy cannot be hit during
    // the dive and return.
    mTransform.DOMoveY(-8f, 0.8f).SetEase(Ease.InQuad).OnComplete(delegate {
			mTransform.localPosition = posReFastAttack;

			mTransform.DOMove(posReturn.position, 1.5f).SetEase(Ease.Linear).OnComplete(delegate
			  {
          isCheckReturn = true;

          protectByShield = false;
          objShield.SetActive(false);

          // If posReturn lies outside x in [-4, 4], the enemy is removed instead of diving again.
          if(posReturn.position.x < -4f || posReturn.position.x > 4f) {
            Des();
          }  else {
            StartFastAttack();
          }
          
        });
    });

	}

	public void FireAimAttack() {
		if(!gameObject.activeInHierarchy) return;

		ubhAimFire.StartShotRoutine();
		
  }

	/// <summary>
	/// Keeps steering toward posReturn while isCheckReturn is set, since posReturn may move with
	/// its formation; it starts a short tween when the local x differs from the world x of
	/// posReturn.
	/// </summary>
	protected virtual void Update()
	{
		if (isCheckReturn)
		{
			if (mTransform.localPosition.x != posReturn.position.x)
			{
				mTransform.DOMove(posReturn.position, 0.2f).SetEase(Ease.Linear);
			}
		}
	}

	/// <summary>
	/// Waits delayStartFire plus the caller's extra delay, then fires once or starts the repeating
	/// fire.
	/// </summary>
	private IEnumerator StartFire(float delaytime)
	{		
		yield return new WaitForSeconds(delayStartFire + delaytime);
		if (isLoop)
		{
			FireLoop();
		}
		else
		{
			Fire();
		}
	}

  public void ActiveFire()
  {
    StartCoroutine(StartFire(0f));
  }

  /// <summary>
  /// Loads per-spawn stats from wave data; call before StartNew, which turns the health set here
  /// into maxHp.
  /// </summary>
  public void SetInfo(int hp,
  
  int percentDrop, int point, float delayFireStart, 
  
  float speedBullet, bool isFire, bool isLoop, float timeLoop, bool isShield, float timeDelayShield, bool isFrozenAttack, int typeEnemy = 0, float randomTimeShot = 0f)
  {
    health = hp;

    dropBonus = true;
    
    percentBonus = percentDrop;

    pointForDie = point;

    this.speedBullet = speedBullet;
    
    this.isFire = isFire;

    this.isLoop = isLoop;

    this.timeLoop = timeLoop;

    this.isShield = isShield;

    this.delayTimeShield = timeDelayShield;

    this.timeLoop = timeLoop;

    this.isFrozenAttack = isFrozenAttack;

    this.delayStartFire = delayFireStart;

    this.typeEnemy = typeEnemy;

    this.checkTake = false;

		// Random offset to the fire interval, between -randomTimeShot and +randomTimeShot; when
		// the parameter is 0 the field keeps its value.
		if(randomTimeShot != 0) {
			this.randomTimeShot = UnityEngine.Random.Range(-randomTimeShot, randomTimeShot);
		}

		// Keeps the jittered interval at 2 s or more: with timeLoop 1.5 and an offset of 0.3, 1.8
		// < 2, so timeLoop becomes 1.7 and the sum is 2.
		if(timeLoop + this.randomTimeShot < 2f && randomTimeShot != 0) {
			this.timeLoop = 2f - this.randomTimeShot;
		}
  }

	private void Fire()
	{
		if (!isFire)
		{
			return;
		}

		EBull iBull = PoolUtils.Spawn<EBull>("BullEnemy", mTransform.position, Quaternion.identity);

		// Difficulty raises bullet speed and the slow card lowers it. With speed 5, difficulty 1
		// and slow 0.1: 5 + 0.3 * 5 - 0.5 = 6. The int (d * 2 + 1) is divided by 10f, so nothing
		// is truncated.
		iBull.speed = speedBullet + ((GameManager.difficultLevelCampaign * 2 + 1) / 10f) * speedBullet - speedBullet * speedSlowPer;
	}

	private void FireLoop()
	{
		if (!isFire)
		{
			return;
		}

    // The interval has a floor of 0.1 s so InvokeRepeating always gets a positive rate; Des
    // cancels it with CancelInvoke.
    float forInvoke = timeLoop + this.randomTimeShot;

    if(forInvoke <= 0.1f) {
      forInvoke = 0.1f;
    }

		InvokeRepeating("Fire", 0f, forInvoke);
	}

	public void StartAnim()
	{
		if (mAnimatior != null)
		{
			mAnimatior.SetInteger("state", 1);
			mAnimatior.speed = 1f;
		}
	}

	private void StopAnim()
	{
		if (mAnimatior != null)
		{
			mAnimatior.speed = 0f;
		}
	}

	/// <summary>
	/// Runs every frame for a boss, clamping negative health to 0 and scaling the HP bar's x to
	/// health/maxHp.
	/// </summary>
	public IEnumerator CheckUpdateHP()
	{
		while (true)
		{
			yield return null;
			if (health < 0f)
			{
				health = 0f;
			}
			float tmpHp = health;
			if (hpTransform != null)
			{
				hpTransform.localScale = new Vector3(tmpHp / maxHp, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Copies only health and drop/score settings from another enemy; attack settings are not
	/// copied.
	/// </summary>
	public void SetAll(Enemy ene)
	{
		health = ene.health;
		dropBonus = ene.dropBonus;
		percentBonus = ene.percentBonus;
		pointForDie = ene.pointForDie;
	}

	/// <summary>
	/// Laser damage path. An active shield object or a dead or inactive enemy ignores it. For
	/// bosses a non-zero percent replaces the flat damage, e.g. maxHp 5000 at 2% gives 100. On
	/// death it runs its own sequence instead of CheckDie.
	/// </summary>
	public void TakeDamageByLazer(float dmg, float dmgPercentatePerBoss = 0f)
	{
		if (objShield != null && objShield.activeInHierarchy)
		{
			return;
		}
		if (!gameObject.activeSelf || health <= 0f)
		{
			return;
		}
		if (eFly != null)
		{
			eFly.TakeDmg();
		}

		float percentDmg = maxHp * dmgPercentatePerBoss / 100f;
		if (boss && percentDmg != 0f)
		{
			dmg = percentDmg;
		}

		health -= dmg;
		if (BossWorld)
		{
			// World boss damage is added to the running total for this turn.
			ItemManager.totalDameInTurn = dmg + ItemManager.totalDameInTurn;
		}

		if (!checkTake)
		{
			TakeDmg();
		}

		// A boss hit after the mini wait has passed drops a mini bonus and starts a new random
		// wait.
		if (isAllowSpawn)
		{
			SpawnMiniByBoss();
			randomMini = UnityEngine.Random.Range(1, maxRandomMiniByBoss);
			StartCoroutine(AllowMiniShipByBoss());
			isAllowSpawn = false;
		}

		if (health > 0f)
		{
			return;
		}

		SpawnMiniship();
		if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament)
		{
			if (UIGameplay.instance.scoreController != null)
			{
				UIGameplay.instance.scoreController.AddPoint(pointForDie);
			}
		}

		if (!boss && !enemyOld)
		{
			if (ItemManager.isSpecialMode)
			{
				PoolUtils.Spawn("ExplosionSpecial", mTransform.position, Quaternion.identity);
			}
			else
			{
				BulletController.SpawnImpact("Explosion", mTransform.position, Quaternion.identity, ImpactType.DeadExplosion);
			}
		}
		else
		{
			SpaceshipExplode();
		}

		if (boss)
		{
			GameObject.Find("BossKill");
		}
		Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);

		// A pending power-up or super power is dropped in place of the normal bonus when the mode
		// allows it; the flag is cleared either way so it is used only once.
		if (ItemManager.powerUp)
		{
			bool canDrop = !GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP && !GameManager.Instance.isEvent && !GameManager.Instance.bossCampaign;
			if (canDrop)
			{
				Drop(10);
			}
			ItemManager.powerUp = false;
			if (canDrop)
			{
				AchivermentManager.coutBoosterUse++;
				Singleton<AchivermentManager>.Instance.UpdateData();
				DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 26);
			}
		}
		else if (ItemManager.superPower)
		{
			bool canDrop = !GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP;
			if (canDrop)
			{
				Drop(11);
			}
			ItemManager.superPower = false;
			if (canDrop)
			{
				AchivermentManager.coutBoosterUse++;
				Singleton<AchivermentManager>.Instance.UpdateData();
				DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 26);
			}
		}
		else if (dropBonus)
		{
			Drop();
		}

		if (boss)
		{
			BossDes();
		}
		else
		{
			Des();
		}
	}

	/// <summary>
	/// Handles four trigger tags: player bullets, the ship-10 protect balls, the destroy-all
	/// effect, and the enemy destroy-all effect, which does partial damage.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D c)
	{
		// Bullets count only during play, on a living enemy and outside a shield window.
		if (c.CompareTag("bull") && GameManager.state == GameManager.State.Playing)
		{
			if (health > 0f)
			{
				if (!protectByShield)
				{
					DoCollideWithBullet(c);
				}
			}
		}
		if (c.CompareTag("protect10"))
		{
			BulletController.SpawnImpact("Explosion", mTransform.position, Quaternion.identity, ImpactType.DeadExplosion);


			// The ball is used up on contact, and the ship's ball count and state are updated.
			c.gameObject.SetActive(false);
			Player.Instance.ship10Controller.countBall--;
			Player.Instance.ship10Controller.CheckBallState();
			// Objects with a BossMove take the ball's damage; others are removed at once.
			if (bossMove != null)
			{
				BallProtectShip10 component = c.gameObject.GetComponent<BallProtectShip10>();
				health -= component.dmg;

				if (!checkTake)
				{
					TakeDmg();
				}
				CheckDie();
			}
			else
			{
				Des();
			}
		}
		if (c.CompareTag("destroyall") && bossMove == null)
		{
			if(ItemManager.isSpecialMode) {
        PoolUtils.Spawn("ExplosionSpecial", mTransform.position, Quaternion.identity);
      }
      else
      {
        BulletController.SpawnImpact("Explosion", mTransform.position, Quaternion.identity, ImpactType.DeadExplosion);
      }
			Des();
		}
		if (c.CompareTag("enemydestroyall") && bossMove == null)
		{
			// Enemies at 10 HP or less die; others lose 30% of their current health, e.g. 100
			// drops to 70.
			if (health <= 10f)
			{
				health = 0f;
			}
			else
			{
				health -= health * 0.3f;
			}

			CheckDie();
		}
	}

	/// <summary>
	/// Applies a player bullet's damage according to the player's bullet type, spawns the hit
	/// effect for bosses and enemy18, then decides whether the bullet is used up.
	/// </summary>
	protected virtual void DoCollideWithBullet(Collider2D c)
	{
		BulletController component = c.gameObject.GetComponent<BulletController>();

		if(PlayerController.Instance.typeBull == 8) {
			// With no percentage set, bullet type 8 uses dmgPerEnemy on non-bosses when it is
			// non-zero and falls back to dmg otherwise.
			if(component.dmgPercentagePerEnemy == 0f && component.dmgPercentagePerBoss == 0f) {
				if(!boss && component.dmgPerEnemy != 0f) {
					health -= component.dmgPerEnemy;
				} else {
					health -= component.dmg;
					if(BossWorld)
						{
              		ItemManager.totalDameInTurn = component.dmg + ItemManager.totalDameInTurn;
            		}
				}
			} else {
				float dmg = 0;
				if(boss) {
					// Percent damage is based on the target's maxHp, e.g. a boss with 2000 HP hit
					// at 1.5% takes 30, then CalculateCardDamage may adjust the value through the
					// ref.
					dmg = component.dmgPercentagePerBoss * maxHp / 100;
				} else {
					dmg = component.dmgPercentagePerEnemy * maxHp / 100;
				}

				BulletController.CalculateCardDamage(ref dmg);

				health -= dmg;
				if(BossWorld)
				{
          ItemManager.totalDameInTurn = (float)dmg + ItemManager.totalDameInTurn;
        }
			}
		}
		else if (PlayerController.Instance.typeBull == 9){
			if(!boss) {
					health -= component.dmg;
				} else {
					health -= component.dmg;
					if(BossWorld)
						{
              ItemManager.totalDameInTurn = component.dmg + ItemManager.totalDameInTurn;
            }
				}
		}
		else
		{
      health -= component.dmg;
			if (BossWorld)
			{
        ItemManager.totalDameInTurn = component.dmg + ItemManager.totalDameInTurn;
      }
		}

		if (boss)
		{
			if (PlayerController.Instance.typeBull == 8)
			{
				BulletController.SpawnImpact("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3f, Quaternion.identity, ImpactType.BulletImpact);
			}
      else if(PlayerController.Instance.typeBull == 6 && ItemManager.indexSkinSpaceship7 == 2)
      {
        BulletController.SpawnImpact("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3f, Quaternion.identity, ImpactType.BulletImpact);
      }
			else
			{
				BulletController.SpawnImpact("EffBossHit", c.gameObject.transform.position + Vector3.up / 3f, Quaternion.identity, ImpactType.BulletImpact);
			}
		}

    if (enemy18)
    {
      if (PlayerController.Instance.typeBull == 8)
      {
        BulletController.SpawnImpact("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3f, Quaternion.identity, ImpactType.BulletImpact);
      }
      else if (PlayerController.Instance.typeBull == 6 && ItemManager.indexSkinSpaceship7 == 2)
      {
        BulletController.SpawnImpact("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3f, Quaternion.identity, ImpactType.BulletImpact);
      }
      else
      {
        BulletController.SpawnImpact("EffBossHit", c.gameObject.transform.position + Vector3.up / 3f, Quaternion.identity, ImpactType.BulletImpact);
      }
    }
		
		if (!checkTake)
		{
			TakeDmg();
		}
		CheckDie();

		if (isAllowSpawn)
		{
			SpawnMiniByBoss();
			randomMini = UnityEngine.Random.Range(1, maxRandomMiniByBoss);
			StartCoroutine(AllowMiniShipByBoss());
			isAllowSpawn = false;
		}

		// Bosses use up normal bullets; for others, invisible bullets lose 30 damage and keep
		// going, type 101 is weakened, and other bullets are used up. Type 31 and skill-10 bullets
		// are never used up here.
		if (boss)
		{
			if (component.GetTypeBullet() != 31 && !component.isSkill10)
			{
				component.Destroy();
			}
		}
		else if (component.InvisibleBullet)
		{
			component.DecreaseDamageAfterHitEnemy(30f);
		}
		else if (component.GetTypeBullet() == 101)
		{
			component.ReduceDmgMini7();
			BulletController.SpawnImpact("EffHitBull8Skin1", mTransform.position, Quaternion.identity, ImpactType.BulletImpact);
		}
		else if (component.GetTypeBullet() != 31 && !component.isSkill10)
		{
			component.Destroy();
		}
		else if (boss && component.GetTypeBullet() != 31 && !component.isSkill10)
		{
			component.Destroy();
		}
	}

	/// <summary>
	/// May drop quest items on death. This requires a saved Level of at least 4, quests available,
	/// a mode other than multiplayer, boss world or four-player PvP, and a level scene other than
	/// 0.
	/// </summary>
	private void SpawnQuest()
	{
		if (PlayerPrefs.GetInt("Level", 0) < 4)
		{
			return;
		}

		if(!ItemManager.isQuestAvaiable) return;

		if (GameManager.Instance.multiPlayer || GameManager.Instance.bossWorld || GameManager.Instance.fourPvP || GameManager.levelScene == 0)
		{
			return;
		}

		if (boss)
		{
			// A boss passes when the 0–101 roll is at most dropQuestBoss; then a 0–100 int roll
			// below 5 drops two quest items instead of one.
			randomSpawnQuest = UnityEngine.Random.Range(0f, 101f);
			if (randomSpawnQuest <= dropQuestBoss)
			{
				randomQuestBoss = UnityEngine.Random.Range(0, 101);
				if (randomQuestBoss < 5)
				{
					PoolUtils.Spawn("BonusQuest", mTransform.position, Quaternion.identity);
          PoolUtils.Spawn("BonusQuest", mTransform.position, Quaternion.identity);
				}
				else
				{
					PoolUtils.Spawn("BonusQuest", mTransform.position, Quaternion.identity);
				}
			}
		}
		else
		{
			randomSpawnQuest = UnityEngine.Random.Range(0f, 101f);
			if (randomSpawnQuest < dropQuestEnemy)
			{
        PoolUtils.Spawn("BonusQuest", mTransform.position, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Non-boss enemies have a 2-in-101 chance to drop a random mini bonus below 6 unless no mini
	/// bonuses are available; type 6 is skipped while that mini ship is already active.
	/// </summary>
	private void SpawnMiniship()
	{
		if (ItemManager.countAvaiableMini == 0)
		{
			return;
		}

		if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign)
		{
			return;
		}

		if (!boss)
		{
			randomMini = UnityEngine.Random.Range(0, 101);
			if (randomMini < 2)
			{
				bonusMini = UnityEngine.Random.Range(0, ItemManager.countAvaiableMini);
				if (bonusMini == 6 && Player.Instance.miniShip[6].activeInHierarchy)
				{
					return;
				}
				BonusMiniController bonusMiniController = PoolUtils.Spawn<BonusMiniController>("BonusMini", mTransform.position + Vector3.up / 2f, Quaternion.identity);
				bonusMiniController.SetType(bonusMini);
			}
		}
	}

	/// <summary>
	/// Waits randomMini whole seconds, then lets the next hit on the boss drop a mini bonus.
	/// </summary>
	private IEnumerator AllowMiniShipByBoss()
	{
    yield return new WaitForSeconds(randomMini);
    isAllowSpawn = true;
	}

	private void SpawnMiniByBoss()
	{
		if (!boss)
		{
			return;
		}
		
    if (ItemManager.countAvaiableMini == 0)
    {
      return;
    }

    if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign)
    {
      return;
    }

    bonusMini = UnityEngine.Random.Range(0, ItemManager.countAvaiableMini);

		BonusMiniController bonusMiniController2 = PoolUtils.Spawn<BonusMiniController>("BonusMini", mTransform.position, Quaternion.identity);
		bonusMiniController2.SetType(bonusMini);
		
	}

	protected virtual void SpaceshipExplode()
	{
		if (spaceShip != null)
		{
			spaceShip.Explosion();
		}
	}

	/// <summary>
	/// Death sequence for hits other than lasers: quest and mini drops, score in endless, event and
	/// tournament modes, an explosion, a sound, a booster or bonus drop, then destruction for
	/// bosses or despawn for others.
	/// </summary>
	public void CheckDie()
	{
		if (health <= 0f)
		{
			SpawnQuest();
			SpawnMiniship();
			if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament)
      {
        if (UIGameplay.instance.scoreController != null)
        {
          UIGameplay.instance.scoreController.AddPoint(pointForDie);
        }
			}
      
			// Plain enemies spawn a pooled explosion; bosses and enemyOld use their spaceship's
			// explosion.
			if (!boss && !enemyOld)
			{
        if(ItemManager.isSpecialMode) {
          PoolUtils.Spawn("ExplosionSpecial", mTransform.position, Quaternion.identity);
        }
        else
        {
          BulletController.SpawnImpact("Explosion", mTransform.position, Quaternion.identity, ImpactType.DeadExplosion);
        }
			}
			else if (boss || enemyOld)
			{
				SpaceshipExplode();
			}
      
			if (boss && GameObject.Find("BossKill") != null)
			{
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
			}
			else
			{
        Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
			}
			// With the power-up pending and a mode that allows drops, it drops type 10 and counts
			// a booster use; otherwise the flag is just cleared.
			if (ItemManager.powerUp)
			{
				if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP && !GameManager.Instance.isEvent && !GameManager.Instance.bossCampaign)
				{
					Drop(10);
					ItemManager.powerUp = false;
					AchivermentManager.coutBoosterUse++;
          Singleton<AchivermentManager>.Instance.UpdateData();
					DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 26);
				}
				else
				{
					ItemManager.powerUp = false;
				}
			}
			else if (ItemManager.superPower)
			{
				if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP)
				{
					Drop(11);
					ItemManager.superPower = false;
					AchivermentManager.coutBoosterUse++;
          Singleton<AchivermentManager>.Instance.UpdateData();
					DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 26);
				}
				else
				{
					ItemManager.superPower = false;
				}
			}
			else if (dropBonus)
			{
				Drop();
			}
			if (boss)
			{
				BossDes();
			}
			else
			{
				Des();
			}
		}
	}

	/// <summary>
	/// Boss death: kill achievement, an endless daily quest, a camera shake, immediate destruction,
	/// then a crystal drop.
	/// </summary>
	protected virtual void BossDes()
	{
    AchivermentManager.timesKillboss++;
    Singleton<AchivermentManager>.Instance.UpdateData();
    if(GameManager.Instance.endless) {
      DailyQuestManager.UpdateData(1, TypeDailyQuest.ENDLESS, 16);
    }
		UIGameplay.instance.mCamera.ShakeCamera();

    ObjBossDes(false, 0f);

    GameManager.Instance.DropCrystal();
	}

	/// <summary>
	/// With no parentDes, it either only hides (parent first) with an optional delayed destroy, or
	/// destroys now or after destroyDelay; with parentDes, it destroys the boss HP bar's parent and
	/// parentDes instead.
	/// </summary>
	protected virtual void ObjBossDes(bool disableOnly = false, float destroyDelay = 0f)
	{
		if (parentDes == null)
		{
			if (disableOnly)
			{
				if (mTransform.parent != null)
				{
					mTransform.parent.gameObject.SetActive(value: false);
				}
				else
				{
					mTransform.gameObject.SetActive(value: false);
				}
				if (destroyDelay > 0f)
				{
					// Delayed destroys run on ItemManager because coroutines on this object stop
					// once it is inactive.
					Singleton<ItemManager>.Instance.StartCoroutine(DelayDestroy(destroyDelay));
				}
			}
			else if (destroyDelay == 0f)
			{
				InstantDestroy();
			}
			else
			{
				Singleton<ItemManager>.Instance.StartCoroutine(DelayDestroy(destroyDelay));
			}
		}
		else
		{
			if (hpBoss != null)
			{
				Destroy(hpBoss.transform.parent.gameObject);
			}
			Destroy(parentDes);
		}
	}

	private IEnumerator DelayDestroy(float delay)
	{
		yield return new WaitForSeconds(delay);
		InstantDestroy();
	}

	private void InstantDestroy()
	{
		if (mTransform.parent != null)
		{
			Destroy(mTransform.parent.gameObject);
		}
		else
		{
			Destroy(mTransform.gameObject);
		}
	}

	/// <summary>
	/// Removes a non-boss enemy: reattaches posReturn, may freeze the player, stops attack loops,
	/// updates achievements and quests, may fire the special death shot, then despawns to the pool
	/// (enemyOld is destroyed instead).
	/// </summary>
	public virtual void Des()
	{
    if (boss)
    {
      return;
    }

    if(typeEnemy == 11) {
			BulletController.SpawnImpact("FxEnemyBombDestroy", mTransform.position, Quaternion.identity, ImpactType.BulletImpact);
		}

		if (isFast)
		{
			DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 6);
			// Puts posReturn back under this transform at its origin so the next use of the pooled
			// enemy starts from its own position.
			posReturn.SetParent(mTransform);
			posReturn.localPosition = Vector3.zero;
		}
		if (isTeleAttack)
		{
			posReturn.SetParent(mTransform);
			posReturn.localPosition = Vector3.zero;
			childrenTrans.localScale = Vector3.one;
			boxCollider.enabled = true;
		}

    if(isFlyAttack) {
        flyWeapon.gameObject.SetActive(false);
		    posReturn.SetParent(mTransform);
			  posReturn.localPosition = Vector3.zero;
    }

		// Killing a frozen attacker freezes the player unless the player is already frozen, and
		// starts the player's unfreeze cooldown.
		if (isFrozenAttack && !mPlayerController.isFrozen)
		{
			mPlayerController.fxBeFrozen.SetActive(true);
			mPlayerController.isFrozen = true;
      fxFrozenAtt.SetActive(false);
			mPlayerController.StartCooldownFrozen();
		}

		if (waitFastAttackCouroutine != null)
		{
			StopCoroutine(waitFastAttackCouroutine);
		}

		if (waitTeleCouroutine != null)
		{
			StopCoroutine(waitTeleCouroutine);
		}

    if (!TSingleton<GameContext>.Instance.isTutorial)
		{
			AchivermentManager.coutChickenKill++;
      Singleton<AchivermentManager>.Instance.UpdateData();
      DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 4);
		}

    if(isShield) {
      DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 6);
    }

    if(enemyOld) {
      Destroy(gameObject);
      return;
    }

		// Stops the repeating Fire and any pending StartAnim before the object goes back to the
		// pool.
		CancelInvoke();

    if(objShield != null && objShield.activeInHierarchy)
    {
        objShield.SetActive(false);
        protectByShield = false;
    }

    if(fxFire != null && fxFire.activeInHierarchy) {
      fxFire.SetActive(false);
    }

    isShield = false;
    
    // In special mode the fire roll is made now: chance 10 up to level 7, 25 above. Otherwise the
    // roll from StartNew is reused.
    if(ItemManager.isSpecialMode) {
      if(ItemManager.levelSpecial <= 3) {
        maxRandomFire = 10;
      }
      else if(ItemManager.levelSpecial >= 4 && ItemManager.levelSpecial <= 7)
      {
        maxRandomFire = 10;
      } else {
        maxRandomFire = 25;
      }

			randomFireSpecial = UnityEngine.Random.Range(0f, 101f);

			if (randomFireSpecial <= maxRandomFire)
			{
				distanceToPlayer = Vector3.Distance(mTransform.position, mPlayerController.transform.position);
				// The special shot fires only when the player is more than 3 units away.
				if (distanceToPlayer > 3f)
				{
					fireSpecial.StartShotRoutine();
					DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 5);
				}
			}
		}
		else
		{
			if (randomFireSpecial != -1f && randomFireSpecial <= maxRandomFire)
			{
				distanceToPlayer = Vector3.Distance(mTransform.position, mPlayerController.transform.position);
				if (distanceToPlayer > 3f)
				{
					fireSpecial.StartShotRoutine();
					DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 5);
				}
			}

		}

		// Decrements the count only on the pooled path; enemyOld returned earlier.
		PoolUtils.Despawn(mTransform, delegated: true);
    SpawnEnemy.count--;
	}

	/// <summary>
	/// Non-bosses do a quick 0.2 s single hop of their first child in place; EndTake clears
	/// checkTake when it finishes.
	/// </summary>
	protected virtual void TakeDmg()
	{
    checkTake = true;

		if (!boss)
		{
			mTransform.GetChild(0).DOLocalJump(new Vector3(mTransform.GetChild(0).localPosition.x, mTransform.GetChild(0).localPosition.y, mTransform.GetChild(0).localPosition.z), mTransform.GetChild(0).localPosition.y + 0.1f, 1, 0.2f).OnComplete(EndTake);

      if (mPlayerController.typeBull == 8) {
        BulletController.SpawnImpact("EffHitBull8", mTransform.position + Vector3.up / 2f, Quaternion.identity, ImpactType.BulletImpact);
      }
		}
	}

	private void EndTake()
	{
    checkTake = false;
	}

	private void Drop(int index)
	{
		BonusController bonusController = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
		bonusController.SetType(index);
	}

	/// <summary>
	/// Normal bonus drop, skipped in boss campaign. A -1 type means nothing may drop and also
	/// clears dropBonus. Otherwise the fixed wave-9 ship drop wins; failing that, a 0–99 roll below
	/// percentBonus drops a bonus.
	/// </summary>
	private void Drop()
	{
		if (!GameManager.Instance.bossCampaign)
		{
			int type = BonusController.GetRandomType(mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
			
			dropBonus = !(type == -1);
			if (dropBonus)
			{
				if (DropBonusTryShip())
				{
          TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
					return;
				}
				int r = UnityEngine.Random.Range(0, 100);

				if (r < percentBonus)
				{
					// High-chance enemies (50 or more) give a super power or type 10 with equal
					// odds, instead of the rolled type.
					if (percentBonus >= 50)
					{
						int rand = UnityEngine.Random.Range(0, 100);
						BonusController bonusController = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
            if(rand < 50)
              bonusController.SuperPower();
            else
              bonusController.SetType(10);
					}
					else
					{
            TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
						BonusController bonusController2 = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
						bonusController2.SetType(type);
					}
				}
			}
		}
	}

	/// <summary>
	/// On wave 9 of levels 5, 13, 21, 29, 36, 48 and 61, drops bonus types 3 to 9 in that order.
	/// ItemManager.checkDrop limits it to one drop until that flag is cleared.
	/// </summary>
	private bool DropBonusTryShip()
	{
		if (LevelManager.Instance.GetWave() == 9 && !ItemManager.checkDrop)
		{
			if (GameManager.levelScene == 5)
			{
				Drop(3);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 13)
			{
				Drop(4);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 21)
			{
				Drop(5);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 29)
			{
				Drop(6);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 36)
			{
				Drop(7);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 48)
			{
				Drop(8);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 61)
			{
				Drop(9);
				ItemManager.checkDrop = true;
				return true;
			}
		}
		return false;
	}
}
