/*
 * Coordinates a boss made of child modules grouped into phases. Start builds per-phase shot lists,
 * per-phase main-shot lists and a map from each shot index to the modules that keep that shot
 * alive, then scales health and applies the speed multipliers. Shots are picked at random from
 * phaseShotRandom without repeats, skipping indices held in tmpDisabledShots. When a child dies,
 * OnChildDie prunes those lists, clears animator toggles, may queue a shot to be re-enabled, and
 * moves to the next phase once every module of the current phase is dead. When the boss itself is
 * destroyed, debris pieces are detached and flung, then destroyed after four seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using System;
using PathologicalGames;

public class MGBossController : MGBaseModule
{
	/// <summary>
	/// Set to the last controller that ran Awake.
	/// </summary>
	public static MGBossController	instance;
	/// <summary>
	/// Number of shot patterns per phase; Start expands a count n into the indices 0..n-1 in
	/// listPhaseShots.
	/// </summary>
	public	int[]						phaseShots = new int[3] {1,1,1};
	/// <summary>
	/// Per phase, the shot indices still available; OnChildDie removes an index once no module
	/// keeping it alive remains.
	/// </summary>
	public	List<int>[]						listPhaseShots;
	/// <summary>
	/// Per phase, maps a shot index to the modules whose disableShotsOnDes lists it; a shot is
	/// dropped only when its list becomes empty.
	/// </summary>
	public	Dictionary<int, List<MGBaseModule>>[]	listPhaseShotModules;
	/// <summary>
	/// DisableJumping replaces this with a fresh all-zero array.
	/// </summary>
	public	float[]						jumpRate = new float[3];
	/// <summary>
	/// Modules flagged isJumper; jumping is disabled when the last one dies.
	/// </summary>
	private	List<MGBaseModule>			jumpers;
	public	Animator anim;
	public	int currentPhase ;
	/// <summary>
	/// Start adds phase0Objs, phase1Objs and phase2Objs in that order, so the list index is the
	/// phase number.
	/// </summary>
	public	List<MGBaseModule[]>	phaseObjects = new List<MGBaseModule[]>();
	public	MGBaseModule[] phase0Objs;
	public	MGBaseModule[] phase1Objs;
	public	MGBaseModule[] phase2Objs;
	[Header("[ BOSS CONTROLLER ]")]
	public	AudioSource			asIntro;
	public	AudioSource			asShotSwitch;
	public	AudioSource			asShotSwitchBack;
	public	List<PrefabPool>	objsToPool = new List<PrefabPool>();
	public	GameObject[] deadExpPieces;
	public	float		expForce = 4f;
	public	Transform	explosionCenter;
	public	ParticleSystem effectDeadExplosion;
	[HideInInspector]
	public	MGBossMove	mgBossMove;
	[HideInInspector]
	public	MGAnimEvent	animEvent;
	[HideInInspector]
	public	MGSpawner[] spawners;
	/// <summary>
	/// Per phase, the modules whose phaseMainShot names that phase; a module is removed when it
	/// dies.
	/// </summary>
	public	List<List<MGBaseModule>>	phaseMainShots = new List<List<MGBaseModule>>();

	[Header("STAT MULT")]
	[Tooltip("Dynamic values that will modify maxHP, bullet speed, animation speed of each component")]
	public	float	healthMult = 1f;
	public	float	bulletSpeedMult = 1f;
	public	float	animSpeedMult = 1f;
	public	int		minMainShotCount = 3;
	/// <summary>
	/// Applied once in Start to the serialized hp before that hp is split among the children.
	/// </summary>
	private	float	hpMult = 1.8f;
	public	bool	isJumping;
	/// <summary>
	/// Seconds DelayEnableShot waits before a temporarily disabled shot can be picked again.
	/// </summary>
	private	float	enableShotDelay = 5f;

	/// <summary>
	/// Bag of shot indices for the current phase; GetNextShotIndex removes each pick, so every
	/// index is drawn once before the bag is refilled.
	/// </summary>
	public	List<int>	phaseShotRandom;
	/// <summary>
	/// Indices left out of random picks until DelayEnableShot removes them; ChangePhase clears the
	/// list.
	/// </summary>
	public	List<int>	tmpDisabledShots = new List<int>();
	public	bool		manualMainShot;
	[HideInInspector]
	public	int		mainShotCount;

	public	float	dropItemLoopDelay = 10f;

	public	float switchShotChance = 0.25f;
	[Space]
	public	bool		isUsingBeam;
	/// <summary>
	/// Component caches, filled the first time a multiplier is applied.
	/// </summary>
	private	UbhBaseShot[] baseShots;
	/// <summary>
	/// The ori* fields hold the values seen on the first call, so later multipliers scale from the
	/// base values and not from values already scaled; zero means not yet captured.
	/// </summary>
	private	float		oriAnimSpeed;
	private	float		oriMoveDurMult;
	private	float		oriJumpDur;
	private	AudioSource[] audioSources;
	private	BossMinimove miniMove;
	private	float		oriRotSpeed;
	private	float		oriNonLerp;
	private	UbhShotCtrl[] shotCtrls;
	private	MGAnimGroup[] animGrps;
	private	MGAnimFire[] animFires;

	/// <summary>
	/// Animator state name and index of the last shot played by SwitchShotType; OnChildDie uses
	/// them to play the matching _Out state.
	/// </summary>
	private	string	currentShotTypeName;
	private	int		currentShotTypeIndex;

	/// <summary>
	/// Called with no arguments, each setter reapplies its stored multiplier without changing it.
	/// </summary>
	public	void	ApplyStatMult()
	{
		SetHPMult();
		SetBulletSpeedMult();
		SetAnimSpeedMult();
	}

	/// <summary>
	/// A value of zero or less keeps the current healthMult. After each child is scaled, the boss's
	/// maxHp and hp become the sums over its children; for example, children at 100/100 and 50/80
	/// give hp 150 and maxHp 180.
	/// </summary>
	public	void	SetHPMult(float mult = 0f)
	{
		if (mult > 0f)
		{
			healthMult = mult;
		}
		float totHP = 0f;
		float currentHP = 0f;
		foreach (MGBaseModule baseMod in childModules)
		{
			baseMod.SetHealthMult(healthMult);
			totHP += baseMod.maxHp;
			currentHP += baseMod.hp;
		}
		maxHp = totHP;
		hp = currentHP;
		foreach(MGSpawner spawner in spawners)
		{
			spawner.healthMult = healthMult;
		}
	}

	/// <summary>
	/// Only negative values keep the current multiplier, so zero is accepted here. Inactive
	/// children are included in the cache.
	/// </summary>
	public	void	SetBulletSpeedMult(float spdMult = -1f)
	{
		if (spdMult >= 0f)
		{
			bulletSpeedMult = spdMult;
		}
		if (baseShots == null || baseShots.Length == 0)
		{
			baseShots = GetComponentsInChildren<UbhBaseShot>(true);
		}
		foreach (UbhBaseShot baseShot in baseShots)
		{
			baseShot.SetSpeedMult(bulletSpeedMult);
		}
	}

	/// <summary>
	/// Delay multipliers become 2 - animSpeedMult, so 1.25 gives 0.75 and shots fire with shorter
	/// gaps. moveDurMult becomes 1 + original - mult, so an original of 1 with mult 1.25 gives
	/// 0.75. The jump duration is then the original jump duration times that result.
	/// </summary>
	public	void	SetAnimSpeedMult(float spdMult = 0f)
	{
        if (spdMult > 0f)
        {
			animSpeedMult = spdMult;
        }
		if (oriAnimSpeed == 0f)
		{
			oriAnimSpeed = anim.speed;
		}
		anim.speed = oriAnimSpeed * animSpeedMult;

		if (shotCtrls == null || shotCtrls.Length == 0)
		{
			shotCtrls = GetComponentsInChildren<UbhShotCtrl>();
		}
		foreach (UbhShotCtrl shotCtrl in shotCtrls)
		{
			shotCtrl.shotDelayMult = 2f - animSpeedMult;
		}
		if (animGrps == null || animGrps.Length == 0)
		{
			animGrps = GetComponentsInChildren<MGAnimGroup>();
		}
		foreach (MGAnimGroup group in animGrps)
		{
			group.shotDelayMult = 2f - animSpeedMult;
		}
		if (animFires == null || animFires.Length == 0)
		{
			animFires = GetComponentsInChildren<MGAnimFire>();
		}
		foreach (MGAnimFire fire in animFires)
		{
			fire.shotDelayMult = 2f - animSpeedMult;
		}

		if (bossMove == null)
		{
			bossMove = GetComponentInChildren<BossMove>(true);
		}
		if (oriMoveDurMult == 0f)
		{
			oriMoveDurMult = bossMove.moveDurMult;
		}
		bossMove.moveDurMult = 1f + oriMoveDurMult - animSpeedMult;

		if (mgBossMove == null)
		{
			mgBossMove = GetComponentInChildren<MGBossMove>(true);
		}
		if (oriJumpDur == 0f)
		{
			oriJumpDur = mgBossMove.jumpDuration;
		}
		mgBossMove.jumpDuration = oriJumpDur * bossMove.moveDurMult;

		// Audio sources are routed to the SFX mixer group only when the cache is first filled.
		if (audioSources == null || audioSources.Length == 0)
		{
			audioSources = GetComponentsInChildren<AudioSource>(true);
			foreach (AudioSource aSource in audioSources)
			{
				aSource.outputAudioMixerGroup = SoundManager.instance.mixerGroupSFX;
			}
		}
		foreach (AudioSource aSource in audioSources)
		{
			aSource.pitch *= animSpeedMult;
		}

		if (miniMove == null)
		{
			miniMove = GetComponentInChildren<BossMinimove>();
		}
		// BossMinimove is optional; its rotation speeds are scaled only when one exists.
		if (miniMove != null)
		{
			if (oriRotSpeed == 0f)
			{
				oriRotSpeed = miniMove.rotSpeed;
			}
			miniMove.rotSpeed = oriRotSpeed * animSpeedMult;
			if (oriNonLerp == 0f)
			{
				oriNonLerp = miniMove.nonLerpDegPerSec;
			}
			miniMove.nonLerpDegPerSec = oriNonLerp * animSpeedMult;
		}
	}

	/// <summary>
	/// Splits the boss's current hp among the children by parentHealthShare; children with a share
	/// of zero or less keep their own health. For example, hp 1000 and a share of 0.25 give 250 for
	/// both max and current hp.
	/// </summary>
	public	void	DistributeHealth()
	{
		Debug.Log("DISTRIBUTE HEALTH");
		foreach (MGBaseModule baseMod in childModules)
		{
			if (baseMod.parentHealthShare > 0f)
			{
				baseMod.maxHp = hp * baseMod.parentHealthShare;
				baseMod.hp = baseMod.maxHp;
				Debug.Log(baseMod.name + ": " + baseMod.hp);
			}
		}
	}

	/// <summary>
	/// Sets each child's parentHealthShare to its fraction of the summed hp, so DistributeHealth
	/// can reproduce the same split later.
	/// </summary>
	public	void	DebugSetHealthShare()
	{
		float totHP = 0f;
		foreach (MGBaseModule baseMod in childModules)
		{
			totHP += baseMod.hp;
		}
		Debug.Log("HEALTH SHARE: TOTAL HP: " + totHP);
		foreach (MGBaseModule baseMod in childModules)
		{
			baseMod.parentHealthShare = baseMod.hp / totHP;
			Debug.Log(baseMod.name + ": " + baseMod.parentHealthShare.ToString("F3"));
		}
		hp = totHP;
		maxHp = totHP;
	}

	/// <summary>
	/// Rebuilds the bag from the phase's remaining shot indices but leaves out index 0, so index 0
	/// is never picked at random.
	/// </summary>
	public	void	InitPhaseShotRandom()
	{
		phaseShotRandom = new List<int>();
		foreach (int shotIndex in listPhaseShots[currentPhase])
		{
			if (shotIndex != 0)
			{
				phaseShotRandom.Add(shotIndex);
			}
		}
	}

	/// <summary>
	/// Bag entries come from distinct indices, so one Remove per disabled index is enough.
	/// </summary>
	public	void	FilterTmpDisabledShots()
	{
		if (phaseShotRandom != null)
		{
			foreach (int disabledShotIndex in tmpDisabledShots)
			{
				if (phaseShotRandom.Contains(disabledShotIndex))
				{
					phaseShotRandom.Remove(disabledShotIndex);
				}
			}
		}
	}

	/// <summary>
	/// The bag is refilled only if it is already empty. It is then filtered, and the method returns
	/// -1 if nothing is left, for example when every remaining shot is temporarily disabled. With a
	/// bag of {1,2,3}, three calls return each value once in random order.
	/// </summary>
	public	int		GetNextShotIndex()
	{
		int nextShotIndex = 0;
		if (phaseShotRandom == null || phaseShotRandom.Count == 0)
		{
			InitPhaseShotRandom();
		}
		FilterTmpDisabledShots();
		if (phaseShotRandom.Count == 0)
		{
			return -1;
		}
		int randIndex = UnityEngine.Random.Range(0, phaseShotRandom.Count);
		nextShotIndex = phaseShotRandom[randIndex];
		phaseShotRandom.RemoveAt(randIndex);
		return nextShotIndex;
	}

	/// <summary>
	/// Spawners must be collected here because SetHPMult iterates over them during Start.
	/// </summary>
	protected	override	void Awake()
	{
		base.Awake();
		instance = this;
		if (mgBossMove == null)
		{
			mgBossMove = GetComponentInChildren<MGBossMove>(true);
		}
		if (mgBossMove != null)
		{
			mgBossMove.owner = this;
			if (mgBossMove.miniMove == null)
			{
				mgBossMove.miniMove = GetComponentInChildren<BossMinimove>();
			}
		}

		if (animEvent == null)
		{
			animEvent = GetComponentInChildren<MGAnimEvent>(true);
		}
		if (animEvent != null)
		{
			animEvent.owner = this;
		}

		spawners = GetComponentsInChildren<MGSpawner>(true);
		foreach(MGSpawner spawner in spawners)
		{
			spawner.owner = this;
		}
	}

	protected override void Start()
	{
		base.Start();
		currentPhase = 0;
		phaseObjects.Add(phase0Objs);
		phaseObjects.Add(phase1Objs);
		phaseObjects.Add(phase2Objs);
		// Every phase starts with all of its indices; for example, phaseShots {3,2,1} gives
		// {0,1,2}, {0,1} and {0}.
		listPhaseShots = new List<int>[phaseShots.Length];
		for (int i = 0; i < phaseShots.Length; i++)
        {
			listPhaseShots[i] = new List<int>();
			for (int j = 0; j < phaseShots[i]; j++)
			{
				listPhaseShots[i].Add(j);
			}
		}
		//boss health
		hp = maxHp = hpMult * hp;

		DistributeHealth();
		
		ApplyStatMult();

		jumpers = new List<MGBaseModule>();
		float totHP = 0f;

		phaseMainShots = new List<List<MGBaseModule>>();

		listPhaseShotModules = new Dictionary<int, List<MGBaseModule>>[listPhaseShots.Length];
		for (int i = 0; i < listPhaseShotModules.Length; i++)
		{
			listPhaseShotModules[i] = new Dictionary<int, List<MGBaseModule>>();
		}

		for (int i = 0; i < phaseObjects.Count; i++)
		{
			phaseMainShots.Add(new List<MGBaseModule>());
		}

		// Registers each phase module: links it to this controller, passes down the burning prefab
		// when the module has none, and indexes it as a jumper, a main shot and a shot keeper.
		for (int i = 0; i < phaseObjects.Count; i++)
        {
			foreach (MGBaseModule t in phaseObjects[i])
			{
				t.parentBossController = this;
				totHP += t.health;
				if (prefabBurning != null && t.prefabBurning == null)
				{
					t.prefabBurning = prefabBurning;
				}
				if (t.isJumper)
				{
					jumpers.Add(t);
				}
				if (t.phaseMainShot >= 0)
				{
					// phaseMainShot must be below phaseObjects.Count, because phaseMainShots has
					// one list per phase.
					phaseMainShots[t.phaseMainShot].Add(t);
				}
				foreach (int shotIndex in t.disableShotsOnDes)
                {
					if (!listPhaseShotModules[i].ContainsKey(shotIndex))
                    {
						listPhaseShotModules[i].Add(shotIndex, new List<MGBaseModule>());
                    }
					listPhaseShotModules[i][shotIndex].Add(t);
				}
			}
		}
		health = totHP;
		maxHp = health;
		// Drops once immediately, then repeats for as long as this object runs coroutines.
		StartCoroutine(LoopDropItem());

		InitPool();

		if (asIntro != null)
		{
			asIntro.Play(2205);
		}
	}

	/// <summary>
	/// Entries without a prefab are skipped; each of the others is built from its inspector
	/// settings before it is registered with the pool.
	/// </summary>
	private	void	InitPool()
	{
		for (int i = 0; i < objsToPool.Count; i++)
		{
			if (objsToPool[i].prefab == null)
			{
				continue;
			}
			objsToPool[i].inspectorInstanceConstructor();
			PoolUtils.AddToPool(objsToPool[i]);
		}
	}

	public	void	ReleaseAllAnimOverrides()
	{
		foreach (MGBaseModule[] phaseModules in phaseObjects)
        {
			foreach(MGBaseModule module in phaseModules)
            {
				module.ReleaseAnimOverride();
            }
        }
	}

	public	void	StopAllWeapons()
    {
		UbhBaseShot[] guns = GetComponentsInChildren<UbhBaseShot>();
		foreach(UbhBaseShot gun in guns)
        {
			gun.enabled = false;
        }
    }

	public	void	StopAllMovements()
    {
		BossMove[] moveScripts = GetComponentsInChildren<BossMove>();
		foreach (BossMove moveScript in moveScripts)
		{
			moveScript.enabled = false;
		}
		BossMinimove[] miniMoves = GetComponentsInChildren<BossMinimove>();
		foreach (BossMinimove miniMove in miniMoves)
		{
			miniMove.enabled = false;
		}
	}

	/// <summary>
	/// Empty when the animator's object is inactive or no clip is playing on layer 0; otherwise the
	/// name of the first clip on layer 0.
	/// </summary>
	public	string currentClipName
    {
		get
        {
			if (!anim.gameObject.activeSelf)
            {
				return string.Empty;
            }
			AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
			if (clipInfo.Length > 0)
            {
				return clipInfo[0].clip.name;
            }
			return string.Empty;
        }
    }

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Ignored when the target phase does not exist or has no modules, so a death in the last phase
	/// leaves currentPhase unchanged. Otherwise resets the main-shot count, passes the phase to the
	/// animator, activates the phase's modules and restarts the shot bag with no disabled shots.
	/// </summary>
	public	void	ChangePhase(int toPhase)
	{
		if (phaseObjects.Count <= toPhase || phaseObjects[toPhase].Length == 0)
		{
			return;
		}
		mainShotCount = 0;
		anim.SetInteger("phase", toPhase);
		ReleaseAllAnimOverrides();
		if (phaseObjects != null && 
			phaseObjects.Count >= toPhase + 1 && 
			phaseObjects[toPhase] != null)
		{
			foreach (MGBaseModule phaseObj in phaseObjects[toPhase])
			{
				phaseObj.gameObject.SetActive(true); 
			}
		}

		currentPhase = toPhase;
		tmpDisabledShots = new List<int>();
		InitPhaseShotRandom();
	}

	public	void	DisableJumping()
    {
		jumpRate = new float[3];
		isJumping = false;
    }

	/// <summary>
	/// Re-enables the shot only if the phase has not changed during the wait, because a phase
	/// change already clears the disabled list.
	/// </summary>
	IEnumerator	DelayEnableShot(int shotIndex, int phaseIndex)
	{
		yield return new WaitForSeconds(enableShotDelay);
		if (phaseIndex == currentPhase)
		{
			if (tmpDisabledShots.Contains(shotIndex))
			{
				tmpDisabledShots.Remove(shotIndex);
			}
		}
	}

	public	override	void	OnChildDie(MGBaseModule child)
	{
        base.OnChildDie(child);
		// An animator bool named after the child is cleared if the animator has one.
		if (anim.HasParameter(child.name))
        {
			anim.SetBool(child.name, false);
		}
		if (child.isJumper)
		{
			if (jumpers.Contains(child))
			{
				jumpers.Remove(child);
			}
			if (jumpers.Count == 0)
			{
				DisableJumping();
			}
		}
		if (child.phaseMainShot >= 0 && phaseMainShots[child.phaseMainShot].Contains(child))
        {
			phaseMainShots[child.phaseMainShot].Remove(child);
        }
		
		string clipName = currentClipName;
		// For each shot this child kept alive, the child is removed from that shot's keepers. Once
		// no keeper remains, the shot leaves the phase, its P{phase}_S{shot} toggle is cleared and
		// the bag is rebuilt. For example, shot 2 kept by modules A and B stays after A dies and
		// is removed after B dies.
		foreach (int shotIndex in child.disableShotsOnDes)
		{
            if (listPhaseShotModules[currentPhase][shotIndex].Contains(child))
            {
				listPhaseShotModules[currentPhase][shotIndex].Remove(child);
            }
			if (listPhaseShots[currentPhase].Contains(shotIndex) && 
				listPhaseShotModules[currentPhase][shotIndex].Count == 0)
			{
				listPhaseShots[currentPhase].Remove(shotIndex);
				string toggleName = "P" + currentPhase + "_S" + shotIndex;
                if (anim.HasParameter(toggleName))
                {
					anim.SetBool(toggleName, false);
				}
				// If the removed shot is the one playing and the child has autoDesAnim set, its
				// _Out state is played unless it is already running.
				if (child.autoDesAnim && currentShotTypeIndex == shotIndex && clipName != (currentShotTypeName + "_Out"))
				{
					anim.Play(currentShotTypeName + "_Out");
				}
				InitPhaseShotRandom();
			}
		}
		// A re-enable is queued only for shots that are currently disabled.
		if (child.enableShotOnDes >= 0)
		{
			if (tmpDisabledShots.Contains(child.enableShotOnDes))
			{
				StartCoroutine(DelayEnableShot(child.enableShotOnDes, currentPhase));
			}
		}
		if (!string.IsNullOrEmpty(child.playAnimOnDes) && clipName != child.playAnimOnDes)
		{
			anim.Play(child.playAnimOnDes);
		}
		// Checked last, so all the cleanup above runs against the phase that was current when the
		// child died.
		if (isAllPhaseChildrenDead())
		{
			ChangePhase(currentPhase + 1);
		}
    }

	/// <summary>
	/// Returns true for a phase with no modules.
	/// </summary>
	public	bool	isAllPhaseChildrenDead()
     {
		bool isAllDead = true;
		foreach (MGBaseModule baseModule in phaseObjects[currentPhase])
         {
			if (!baseModule.isDead)
             {
				isAllDead = false;
				break;
             }
         }
		return isAllDead;
     }

	/// <summary>
	/// Stops weapons, movement and animation, moves the debris pieces under the parent of the
	/// destroy target, gives each one a random impulse, a spin and a four-second shrink, then calls
	/// the base with disableOnly true and a delay of 0.01. Any exception is logged, shown in the
	/// debug hotkey text when that exists, and the game is paused.
	/// </summary>
	protected override void ObjBossDes(bool disableOnly = false, float destroyDelay = 0f)
	{
		try
		{
			ReleaseAllAnimOverrides();
			StopAllWeapons();
			StopAllMovements();
			anim.enabled = false;

			if (explosionCenter == null)
            {
				explosionCenter = transform;
			}

			Transform parentDesTransform = parentDes == null ? mTransform.parent : parentDes.transform;
            foreach(GameObject deadExpPiece in deadExpPieces)
            {
				deadExpPiece.transform.SetParent(parentDesTransform.parent);
            }

			foreach(GameObject piece in deadExpPieces)
            {
				Rigidbody2D body = piece.GetOrAddComponent<Rigidbody2D>();
				body.gravityScale = 0;
				
				Vector3 v3 = new Vector3(MGUtils.GetRandomPosOrNeg(0.5f, 1f), MGUtils.GetRandomPosOrNeg(0.5f, 1f));
				v3.z += UnityEngine.Random.Range(-20, 20);
				body.AddForce(v3 * expForce * UnityEngine.Random.Range(0.7f, 1f), ForceMode2D.Impulse);
				body.AddTorque(UnityEngine.Random.value > 0.5f ? UnityEngine.Random.Range(2, 3) : UnityEngine.Random.Range(-2, -3), ForceMode2D.Impulse);

				DOTween.To(() => piece.transform.localScale, 
					x => piece.transform.localScale = x, 
					Vector3.one * 0.001f, 4).SetEase(Ease.InQuad);
            }

			if (effectDeadExplosion != null)
            {
				effectDeadExplosion.transform.SetParent(parentDesTransform.parent);
				effectDeadExplosion.gameObject.SetActive(true);
			}

			// Runs on GameManager, so the cleanup still happens after this object is disabled.
			GameManager.Instance.StartCoroutine(CleanUpExplosion());
			base.ObjBossDes(true, 0.01f);
		}
		catch (Exception e)
		{
			Debug.LogError("EXCEPTION > ObjBossDes: " + name + " :: " + e);
			if (MGDebugHotkey.instance != null)
			{
				MGDebugHotkey.instance.txtError.text = "ERROR: ObjBossDes: " + name + " :: " + e.ToString();
				Time.timeScale = 0;
			}
		}
	}

	/// <summary>
	/// Waits for the four-second shrink tween before destroying the pieces and the explosion
	/// effect.
	/// </summary>
	IEnumerator	CleanUpExplosion()
    {
		yield return new WaitForSeconds(4f);
		foreach(GameObject deadExpPiece in deadExpPieces)
        {
			Destroy(deadExpPiece);
        }
		if (effectDeadExplosion != null)
        {
			Destroy(effectDeadExplosion.gameObject);
        }
	}
	public	void	KillCurrentPhase()
    {
		foreach (MGBaseModule baseModule in phaseObjects[currentPhase])
		{
			baseModule.Kill();
		}
	}

	IEnumerator	LoopDropItem()
	{
		DropItem();
		yield return new WaitForSeconds(dropItemLoopDelay);
		StartCoroutine(LoopDropItem());
	}

	/// <summary>
	/// In endless or four-player mode, the drop chance in percent is 100 minus 10 per
	/// GetLevelBullPlayer level, so level 3 gives 70%, and the bonus gets type 10. In boss campaign
	/// mode, the chance is 51% and a ship type is chosen from the unlocked ships. Both paths also
	/// require the minimum bonus interval to have passed, and both record the spawn time.
	/// </summary>
	public	void	DropItem()
	{
		int limitHealth;
		if (GameManager.Instance.endless || GameManager.Instance.fourPvP)
		{
			int chance = UnityEngine.Random.Range(0, 100);
			limitHealth = 100 - 10 * GameManager.Instance.GetLevelBullPlayer();
			if (chance < limitHealth && BonusController.IsDropBonusTimePass(PlayerController.Instance.minDropBonusDuration))
			{
				TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
				BonusController bonusCtrl = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
				bonusCtrl.SetType(10);
			}
		}
		if (GameManager.Instance.bossCampaign)
		{
			int chance2 = UnityEngine.Random.Range(0, 100);
			limitHealth = 51;
			if (chance2 < limitHealth && BonusController.IsDropBonusTimePass(PlayerController.Instance.minDropBonusDuration))
			{
				TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
				List<int> list = BonusController.GetUnlockedShips();
				RandomBonusManager randomBonusManager = new RandomBonusManager(list);
				ShipType shipTypeToDrop = randomBonusManager.GetRandomShip(Player.Instance.GetTypeShip() + 1);
				if (shipTypeToDrop != ShipType.NoThing)
				{
					BonusController bonusCtrl = PoolUtils.Spawn<BonusController>(
						"Bonus", mTransform.position, Quaternion.identity);
					// The bonus type is the ship enum value minus one.
					bonusCtrl.SetType((int)shipTypeToDrop - 1);
				}
			}
		}
	}

	/// <summary>
	/// With no index given, the shot is drawn from the bag, and nothing happens if the draw returns
	/// -1. The state name is P{phase}_S{index}{postFix}; for example, phase 1, index 2 and an empty
	/// postFix play P1_S2. No switch sound plays for index 0.
	/// </summary>
	public	void	SwitchShotType(int typeIndex = -1, string postFix = "")
    {
		if (typeIndex < 0)
        {
			typeIndex = GetNextShotIndex();
		}
		if (typeIndex < 0) return;
		currentShotTypeIndex = typeIndex;
		currentShotTypeName = "P" + currentPhase + "_S" + typeIndex + postFix;
		anim.Play(currentShotTypeName);
		if (typeIndex > 0 && asShotSwitch != null)
        {
			asShotSwitch.Play();
        }
    }
}
