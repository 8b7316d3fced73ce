/*
 * Controls a falling pooled stone, or a falling enemy when chicken is set; chickens are destroyed
 * instead of pooled. OnEnable and SetInfo reset it through Init and CheckStoneSpecial. These roll
 * whether it may drop a bonus and set maxFireSpecial, the percent chance of firing fireSpecial
 * when it goes away. Update moves it down while the game is playing, and bullets, lasers and
 * TakeDame lower hp. Each death path awards points, hands out a pending power-up or a random
 * bonus, plays effects and sound, then calls Destroy, which despawns or destroys the object.
 */
using UnityEngine;
using DG.Tweening;

public class Stone : MonoBehaviour 
{
	public float hp;
	public float speed;
	public GameObject bonus;
	public bool dropBonus;
	public int percentBonus;
	public bool chicken;
	public int pointForDie;
	private bool checkTake;

	public GameObject effect;
	public Sprite[] sprites;
	public Collider2D[] bCol2D;
	public GameObject[] effectSub;

	private PlayerController mPlayerController;
	private Transform mTransform;
	public UbhShotCtrl fireSpecial;
	float maxFireSpecial;
	float randomSpawnQuest;
	int randomMini;
	int bonusMini;
	private int waveIndex;
	float dropQuestRate;
	float randomFireSpecial = -1f;

	/// <summary>
	/// Per-wave multipliers for maxFireSpecial in PVP, indexed by ItemManager.activeTourCP minus
	/// one, so activeTourCP must be 1..6.
	/// </summary>
	float[] percentSpecialPVP = new float[6]{0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1};

	/// <summary>
	/// Special Rate 
	/// 0.2% - 0.25% - 0.3% - 0.35% - 0.4% 
	/// </summary>
	float[] percentSpecialTour = new float[5]{0.2f, 0.25f, 0.3f, 0.35f, 0.4f};

    private Collider2D mCollider2D;
    private SpriteRenderer mSpriteRenderer;

    void Awake()
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        mCollider2D = GetComponent<Collider2D>();
        mPlayerController = PlayerController.Instance;
        mTransform = transform;
        // Quest drop chance in percent, compared against a 0..101 roll in SpawnQuest. A
        // dropRateQuest of 2 gives 1.3.
        dropQuestRate = 1f + 0.15f * ItemManager.dropRateQuest;
        // Awake runs once per instance, so chicken speed is doubled once even though OnEnable may
        // run many times.
        if (chicken)
            speed = speed * 2;
    }

    void OnEnable()
    {
        // Runs on every enable, including reuse from the pool. SetInfo runs Init again afterwards
        // with its own drop percent.
        Init();
        if (chicken == false)
            CheckStoneSpecial();
    }

	void Init()
	{
		if (dropBonus) 
		{
			// The drop is kept only when the 0..99 roll is at most percentBonus; with 30, a roll
			// of 45 clears it. Once cleared, it stays off until SetInfo sets it again.
			int random = Random.Range (0, 100);
			if (random > percentBonus) {
				dropBonus = false;
			}
		}
		// Reset for each life. A randomFireSpecial of -1 means no fire roll has been made yet,
		// which SpawnFxExplose and FireSpecial both check.
		maxFireSpecial = 0.0f;
		randomFireSpecial = -1f;
        if(chicken) {
            Invoke("StartAnim", Random.Range(0.3f, 2f));
            // Chickens use a trigger collider and start their animation after a random delay.
            mCollider2D.isTrigger = true;
        }
	}

	public void UpHp(int hpUp)
	{
		this.hp += hpUp;
	}

    public void SetInfo(int type, float hp, float speed, bool isDrop, int percentDrop, int point) 
    {
		// Hp scales with difficulty and wave. Base 10 at difficulty 2 and wave 3 gives 10 +
		// 0.2*2*3*10 = 22.
		this.hp = hp + 0.2f * GameManager.difficultLevelCampaign * SingletonGame<LevelManager>.Instance.GetWave() * hp;
        this.speed = speed;
        dropBonus = true;
        percentBonus = percentDrop;
        pointForDie = point;
        if (!ItemManager.isSpecialMode) {
            // type is 1..3 and enables the matching collider and effect, which Destroy turns off
            // again. It also picks sprite 2*type-2 or 2*type-1, so type 2 uses sprite 2 or 3.
            bCol2D[type - 1].enabled = true;
            effectSub[type - 1].SetActive(true);
            int random = Random.Range(type * 2 - 2, 2 * type);
            mSpriteRenderer.sprite = sprites[random];
        }
        Init();
        if(chicken == false)
            CheckStoneSpecial();
    }

	/// <summary>
	/// Sets maxFireSpecial, a percent compared with a 0..101 roll in FireSpecial. Campaign
	/// difficulty 1 gives 5 and difficulty 2 gives 10. Other campaign difficulties keep the 0 set
	/// by Init, so such stones do not fire.
	/// </summary>
	void CheckStoneSpecial()
	{
		if (ItemManager.isSpecialMode) 
		{
			maxFireSpecial = 30f;
			return;
		}
		GamePlayMode useItem = ItemManager.PlayMode;
		if (useItem == GamePlayMode.Campaign) 
		{
			if (GameManager.difficultLevelCampaign == 1) 
			{
				maxFireSpecial = 5f;
				return;
			} 
			else if (GameManager.difficultLevelCampaign == 2)
			{
				maxFireSpecial = 10f;
			}
			return;
		}
		else if (useItem == GamePlayMode.PVP) 
		{
			waveIndex = SingletonGame<LevelManager>.Instance.GetWave();
			// Grows with the wave without a cap: activeTourCP 3 at wave 10 gives 0.7*10 = 7.
			maxFireSpecial = percentSpecialPVP[(int)ItemManager.activeTourCP - 1] * waveIndex;
		}
		else if (useItem == GamePlayMode.Tournament) 
		{
			waveIndex = SingletonGame<LevelManager>.Instance.GetWave();
			// Capped at 20: activeTourCP 5 at wave 60 gives 24, which is clamped to 20.
			maxFireSpecial = percentSpecialTour [(int)ItemManager.activeTourCP - 1] * waveIndex;
            if (maxFireSpecial > 20)
                maxFireSpecial = 20;
		}        
		else if (useItem == GamePlayMode.None) 
		{
			waveIndex = SingletonGame<LevelManager>.Instance.GetWave();
			// Adds 0.1 per wave, so the cap of 20 is reached at wave 200.
			maxFireSpecial = 0.1f * SingletonGame<LevelManager>.Instance.GetWave ();
            if (maxFireSpecial > 20)
                maxFireSpecial = 20;
		}
	}

	void Update () 
	{
		if (GameManager.state != GameManager.State.Playing)
			return;
        if (chicken == false)
            mTransform.Translate(Vector3.down * Time.deltaTime * (speed + 2 * GameManager.difficultLevelCampaign));
        else
            mTransform.Translate(Vector3.down * Time.deltaTime * speed);

        // Falling below y -8 despawns through Destroy with no points or drops. FireSpecial also
        // needs y at or above -4, so these stones never fire.
        if (mTransform.localPosition.y <= -8) 
		{
			Destroy();
		}
	}

	public void TakeDamageByLaser(float dmg)
	{
        // Ignores hits on inactive or already dead objects, so the death handling runs once.
        if (!gameObject.activeSelf || hp <= 0)
			return;
		this.hp -= dmg;
		if (!checkTake && chicken)
			TakeDmg();
		if (hp <= 0) 
		{
			// Points count only in endless, event or tournament games.
			if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament) 
			{
				if (UIGameplay.instance.scoreController != null)
						UIGameplay.instance.scoreController.AddPoint(pointForDie);
			}
			// powerUp is a one-shot flag. The first kill while it is set drops bonus type 10 and
			// records the booster use, but only in single-player games that are not events or boss
			// campaigns. In other modes the flag is simply cleared.
			if (ItemManager.powerUp) 
			{
				if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP && !GameManager.Instance.isEvent && !GameManager.Instance.bossCampaign) 
				{
					Drop (10);			
					ItemManager.powerUp = false;
					AchivermentManager.coutBoosterUse++;
					Singleton<AchivermentManager>.Instance.UpdateData ();
					DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, 26);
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
					Drop (11);			
					ItemManager.superPower = false;
					AchivermentManager.coutBoosterUse++;
					Singleton<AchivermentManager>.Instance.UpdateData ();
					DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, 26);
				}
				else 
				{
					ItemManager.superPower = false;
				}
			}
			else if (dropBonus) 
			{
				// Unlike bullet kills, laser kills use GetRandomType and skip the quest and
				// mini-ship rolls. They also skip the percentBonus super-power upgrade and do not
				// count chicken kills.
				int type = BonusController.GetRandomType (mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
				bool drop = type != -1;
				if (drop) 
				{
					BonusController bonus = PoolUtils.Spawn<BonusController> ("Bonus", mTransform.position, Quaternion.identity);
					bonus.SetType (type);
					// Any bonus other than type 20 also stamps lastSpawShipTime with real time.
					if (type != 20)
						GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
				}
			}
            SpawnFxExplose();
            if(chicken) {
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
            } else {
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
            }                              
            Destroy();
		}
	}

	void SpawnQuest()
	{
		// A quest drop needs saved Level 4 or higher and quests available. The game must also be
		// single-player, not a boss world, and outside level scene 0.
		if (PlayerPrefs.GetInt ("Level", 0) < 4)
			return;
		if (!ItemManager.isQuestAvaiable)
			return;
		if (GameManager.Instance.multiPlayer || GameManager.Instance.bossWorld || GameManager.Instance.fourPvP || GameManager.levelScene == 0)
			return;
		randomSpawnQuest = Random.Range (0f, 101f);
		if (randomSpawnQuest < dropQuestRate) 
		{
			PoolUtils.Spawn ("BonusQuest", mTransform.position, Quaternion.identity);
		}
	}

	void SpawnMiniship()
	{
		if (ItemManager.countAvaiableMini == 0)
			return;
		if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign)
			return;
		// Integer roll 0..100, so a mini ship drops in 2 of 101 cases. Its kind is random below
		// countAvaiableMini, and kind 6 is skipped while the player's mini ship 6 is active.
		randomMini = Random.Range (0, 101);
		if (randomMini < 2) {
			bonusMini = Random.Range (0, ItemManager.countAvaiableMini);
			if (bonusMini == 6 && Player.Instance.miniShip[6].activeInHierarchy)
				return;			
			BonusMiniController mini = PoolUtils.Spawn<BonusMiniController> ("BonusMini", mTransform.position, Quaternion.identity);
			mini.SetType(bonusMini);
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (c.CompareTag ("destroyall")) 
		{
			Destroy ();
		}
        // Touching a ship-10 protective ball uses the ball up and lets ship10Controller recount.
        // It also kills this object with no points or drops.
        if (c.CompareTag("protect10"))
        {
            c.gameObject.SetActive(false);
            Player.Instance.ship10Controller.countBall--;
            Player.Instance.ship10Controller.CheckBallState();
            SpawnFxExplose();
            if (chicken) {
                AchivermentManager.coutChickenKill++;
                Singleton<AchivermentManager>.Instance.UpdateData();
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
            } else {
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
            }
            Destroy();
        }

		// The hp > 0 check keeps an already dead object from running the death path again.
		if (c.gameObject.tag == "bull" && hp > 0) 
		{
			BulletController bullet = c.gameObject.GetComponent<BulletController>();
			hp -= bullet.dmg;
			if (!checkTake && chicken)
				TakeDmg();
			if (hp <= 0) 
			{
				// Only bullet kills roll for quest and mini-ship drops.
				SpawnQuest ();
				SpawnMiniship ();
				if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament) 
				{
					if (UIGameplay.instance.scoreController != null)
						UIGameplay.instance.scoreController.AddPoint(pointForDie);
				}			
				if (ItemManager.powerUp) 
				{
					if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP && !GameManager.Instance.isEvent && !GameManager.Instance.bossCampaign) 
					{
						Drop (10);			
						ItemManager.powerUp = false;
						AchivermentManager.coutBoosterUse++;
						Singleton<AchivermentManager>.Instance.UpdateData ();
						DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, 26);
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
						Drop (11);			
						ItemManager.superPower = false;
						AchivermentManager.coutBoosterUse++;
						Singleton<AchivermentManager>.Instance.UpdateData ();
						DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, 26);
					}
					else 
					{
						ItemManager.superPower = false;
					}
				}
				else if (dropBonus) 
				{
					int type = BonusController.GetRandomTypeForStone (mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
					bool drop = type != -1;
					if (drop) 
					{
						BonusController bonus = PoolUtils.Spawn<BonusController> ("Bonus", mTransform.position, Quaternion.identity);
						bonus.SetType (type);
						// A drop percentage of 50 or more upgrades the dropped bonus with
						// SuperPower.
						if (percentBonus >= 50)
							bonus.SuperPower ();
						if (type != 20)
							GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
					}
				}
                SpawnFxExplose();
                if (chicken) {
                    AchivermentManager.coutChickenKill++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
                } else {
                    Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
                }                
				Destroy ();
			}
			// Runs whether or not the object died. Invisible bullets lose 30 damage and fly on,
			// type 31 and skill-10 bullets pass through, and every other bullet is removed.
			if (bullet.InvisibleBullet == true) 
			{
                bullet.DecreaseDamageAfterHitEnemy(30f);
			} 
            else if(bullet.GetTypeBullet() != 31 && bullet.isSkill10 == false)
			{
				bullet.Destroy ();
			}
		}
	}

	/// <summary>
	/// Chickens are destroyed for good, while stones go back to the pool. In special mode the fire
	/// roll always happens. Otherwise the type colliders and effects from SetInfo are turned off,
	/// and the roll is skipped when maxFireSpecial is 0.
	/// </summary>
	public virtual void Destroy()
	{
        if (chicken) {
            Destroy(gameObject);
        } else {
            if (ItemManager.isSpecialMode) {
                FireSpecial();
                PoolUtils.Despawn(transform, false);
            } else {
                bCol2D[0].enabled = false;
                bCol2D[1].enabled = false;
                bCol2D[2].enabled = false;
                effectSub[0].SetActive(false);
                effectSub[1].SetActive(false);
                effectSub[2].SetActive(false);
                if (maxFireSpecial != 0) {
                    FireSpecial();
                }
                PoolUtils.Despawn(transform, false);
            }
        }
	}

	private void FireSpecial()
	{
        if (chicken)
            return;
		// Only stones at or above y -4 roll. The float roll is 0..101 inclusive and fires when it
		// is at most maxFireSpecial; with 10, a roll of 7.3 starts fireSpecial's shot routine.
		if (this.transform.localPosition.y >= -4) 
		{
			randomFireSpecial = Random.Range (0f, 101f);
			if (randomFireSpecial <= maxFireSpecial && randomFireSpecial != -1) 
			{
				fireSpecial.StartShotRoutine ();
                PoolUtils.Despawn(mTransform, true);
            } else {
                PoolUtils.Despawn(mTransform, true);
            }
		}
	}

	void Drop(int index)
	{
		BonusController bonus = PoolUtils.Spawn<BonusController>("Bonus", this.transform.position, Quaternion.identity);
		bonus.SetType(index);
	}

	/// <summary>
	/// Direct damage entry. It clamps hp at 0, runs the shared death path, and returns the
	/// remaining hp, so callers see 0 on a kill.
	/// </summary>
	public float TakeDame(int _dame)
	{
		this.hp = this.hp - _dame;
		if (this.hp <= 0) 
		{
			this.hp = 0;
			CheckDie ();
		}
		return this.hp;
	}

	/// <summary>
	/// Same death handling as a bullet kill, without the quest and mini-ship rolls.
	/// </summary>
	void CheckDie()
	{
		if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament) 
		{
			if (UIGameplay.instance.scoreController != null)
				UIGameplay.instance.scoreController.AddPoint(pointForDie);
		}			
		if (ItemManager.powerUp) 
		{
			if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP && !GameManager.Instance.isEvent && !GameManager.Instance.bossCampaign) 
			{
				Drop (10);			
				ItemManager.powerUp = false;
				AchivermentManager.coutBoosterUse++;
				Singleton<AchivermentManager>.Instance.UpdateData ();
				DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, 26);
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
				Drop (11);			
				ItemManager.superPower = false;
				AchivermentManager.coutBoosterUse++;
				Singleton<AchivermentManager>.Instance.UpdateData ();
				DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, 26);
			}
			else 
			{
				ItemManager.superPower = false;
			}
		}
		else if (dropBonus) 
		{
			int type = BonusController.GetRandomTypeForStone (mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
			bool drop = type != -1;
			if (drop) 
			{
				BonusController bonus = PoolUtils.Spawn<BonusController> ("Bonus", mTransform.position, Quaternion.identity);
				bonus.SetType (type);
				if (percentBonus >= 50)
					bonus.SuperPower ();
				if (type != 20)
					GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
			}
		}
        SpawnFxExplose();
        if (chicken) {
            AchivermentManager.coutChickenKill++;
            Singleton<AchivermentManager>.Instance.UpdateData();
            Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
        } else {
		    Singleton<SoundManager>.Instance.PlaySoundFx (GAMESTATE.SOUND_STONE_EXPLOSE);
        }        
		Destroy();
	}

	void SpawnFxExplose()
	{
		// Uses the special explosion when a fire roll made this life succeeded, and the stone
		// explosion otherwise. Chickens always get the special explosion.
		if (randomFireSpecial != -1 && randomFireSpecial <= maxFireSpecial) 
		{
			PoolUtils.Spawn ("ExplosionSpecial", this.transform.position, Quaternion.identity);
		} 
		else if (!chicken) 
		{
			PoolUtils.Spawn ("ExStone", this.transform.position, Quaternion.identity);
		} 
		else 
		{
			PoolUtils.Spawn ("ExplosionSpecial", this.transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// checkTake blocks another hit reaction until the 0.2 second jump of child 0 ends in EndTake.
	/// This expects the object to have at least two children.
	/// </summary>
	void TakeDmg()
	{
		checkTake = true;
		transform.GetChild(0).DOLocalJump (transform.GetChild(0).localPosition, transform.GetChild(0).localPosition.y + 0.1f, 1, 0.2f, false).OnComplete(EndTake);
        transform.GetChild(1).DOLocalJump(transform.GetChild(1).localPosition, transform.GetChild(1).localPosition.y + 0.1f, 1, 0.2f, false);
        // Bullet type 8 adds a hit effect half a unit above the object.
        if (mPlayerController.typeBull == 8)
        {
            PoolUtils.Spawn("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
        }            
	}

	void EndTake()
	{
		checkTake = false;
	}

    void StartAnim()
    {
        // Switches the first child Animator found to state 1, if there is one.
        if(GetComponentInChildren<Animator>() != null) {
            GetComponentInChildren<Animator>().SetInteger("state", 1);
        }        
    }
}
