/*
 * A damageable boss part that scales incoming damage, passes its HP changes up to a parent module,
 * flashes red on hits, and on destruction shuts off its collider, weapon and listed objects. Start
 * calls Init, which links each child back to this module and hides the flash sprites. OnEnable
 * replays the awake tweens and adds a shot index to the boss controller's temporary disabled list.
 * BossDes sends modules that have a parent to DisableModule and the root to the base death. Then
 * it zeroes any living children. A critical module's destruction calls its parent's BossDes.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using MGUnityExtension;

public class MGBaseModule : Enemy {
	/// <summary>
	/// White at zero alpha, so the flash sprites start invisible until FlashOnHit tints them.
	/// </summary>
	public static Color COLOR_FLASH_OFF = new Color(1f, 1f, 1f, 0f);

	[Header("[ BASE MODULE ]")]
	public MGBaseModule[] pairedModules;
    public float parentHealthShare = 0.0f;
	public bool isDead = false;
	public bool isCritical = false;
	[HideInInspector] public bool isDestroyed = false;
	[HideInInspector] public MGBaseModule parentModule = null;
	public MGBaseModule[] childModules;
	public SpriteRenderer hitFlash;
	public SpriteRenderer hitFlash2;
	public Collider2D hitBox;
	public GameObject objDisabled;
	public GameObject prefabBurning;
	public ParticleSystem effectBurning;
	public Transform placeholderBurning;
	public GameObject weapon;
	public MGAttachTransform[] phaseDisableAnimOverride;
	public MGBossController parentBossController;
    public MGTweener[] awakeTweens;
    public MonoBehaviour[] disableOnDes;
    public GameObject[] deactivateOnDes;
	public GameObject[] activateOnDes;
	public bool isJumper = false;
	public int[] disableShotsOnDes;
    public string playAnimOnDes;
    public bool autoDesAnim = false;

    private Tweener twnFlash;
	private Tweener twnFlash2;
	private MGAttachTransform currentAnimOverride;

    public bool onlyDisableOnDead = true;

    public float dmgRecvMult = 1f;

    public int disableShotOnEnable = -1;
    public int enableShotOnDes = -1;

    [Tooltip("If this is greater than -1, it will be included as a main shot of such phase, the less main shots remain, the less chance boss is gonna switch back to main shots")]
    public int phaseMainShot = -1;

    protected override void Start()
    {
        base.Start();
		Init();
	}

	public void Init()
	{
		// Children find their parent through this loop, so damage forwarding and DesChildren
		// depend on Init having run.
		foreach(var module in childModules)
		{
			module.parentModule = this;
		}
		if (hitBox == null)
		{
			hitBox = gameObject.GetComponent<Collider2D>();
		}
		// The fallback takes this object's own sprite only when its name contains "Flash".
		if (hitFlash == null && name.Contains("Flash"))
		{
			hitFlash = GetComponent<SpriteRenderer>();
		}

		if (hitFlash != null) hitFlash.color = COLOR_FLASH_OFF;
        if (hitFlash2 != null) hitFlash2.color = COLOR_FLASH_OFF;
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        foreach(var twn in awakeTweens)
        {
            twn.PlayForward(true);
        }

        // The Contains check keeps repeated enables from adding the same shot twice.
        if (disableShotOnEnable >= 0 && !parentBossController.tmpDisabledShots.Contains(disableShotOnEnable))
        {
            parentBossController.tmpDisabledShots.Add(disableShotOnEnable);
        }
    }

    protected override float OnHpChanged(float delta)
    {
        // Only damage is scaled; healing passes through unchanged. With delta -10 and dmgRecvMult
        // 0.5, both base and parent receive -5.
        if (delta < 0)
        {
            delta *= this.dmgRecvMult;
        }

        float ret = base.OnHpChanged(delta);
        if(parentModule != null)
        {
            // The parent takes the already scaled delta, so hurting a child also drains the
            // parent's HP.
            parentModule.hp += delta;
        }
		if (delta < 0)
		{
			FlashOnHit();
		}
		return ret;
	}

	protected override void BossDes()
	{
		if (parentModule != null)
		{
			DisableModule();
		}
		else
		{
			base.BossDes();
		}
		// Children are zeroed in both branches, after this module's own death handling.
		DesChildren();
	}

	public void FlashOnHit()
	{
		if (hitFlash == null) return;
		// Killing the running tween lets a new hit restart the flash at full red.
		if (twnFlash != null) twnFlash.Kill();
		hitFlash.color = Color.red;
		// The fade changes only alpha, to 0 over 0.2 seconds, so the sprite stays red but becomes
		// invisible.
		twnFlash = DOTween.ToAlpha(() => hitFlash.color, x => hitFlash.color = x, 0, 0.2f);

		if (hitFlash2 != null && hitFlash2.gameObject.activeInHierarchy)
		{
			if (twnFlash2 != null) twnFlash2.Kill();
			hitFlash2.color = Color.red;
			twnFlash2 = DOTween.ToAlpha(() => hitFlash2.color, x => hitFlash2.color = x, 0, 0.2f);
		}
	}

	public void ReleaseAnimOverride()
	{
		if(currentAnimOverride != null)
		{
			currentAnimOverride.enabled = false;
			currentAnimOverride = null;
		}
	}

	public void DesChildren()
	{
		foreach(var module in childModules)
		{
			// Dead or already empty children are skipped; the rest are set to zero HP and go
			// through CheckDie.
			if(!module.isDead && module.hp > 0)
			{
				module.hp = 0;
				module.CheckDie();
			}
		}
	}

	public void DisableModule(bool nonRemote = true)
	{// nonRemote: 파괴되는게 발사체 맞은건지(true) 부모에게 맞은건지(false). 파괴되고나서 [파괴] 액션을 취할지 판가름.
        try{
            // The isDead guard turns repeated calls into no-ops, because death can be reached
            // through both CheckDie and DesChildren.
            if (isDead) return;
            isDead = true;

            if (hitBox != null) hitBox.enabled = false;
            // The override array is indexed by the current phase. A short array or a null entry
            // means this phase has no override.
            if(parentBossController != null && phaseDisableAnimOverride.Length > parentBossController.currentPhase && phaseDisableAnimOverride[parentBossController.currentPhase] != null)
            {
                currentAnimOverride = phaseDisableAnimOverride[parentBossController.currentPhase];
                currentAnimOverride.enabled = true;
            }

            if(nonRemote)
            {
                Transform boom = BulletController.SpawnImpact("Explosion", transform.position, Quaternion.identity, ImpactType.DeadExplosion);
                boom.localScale = new Vector3(4,4,4);
                // The burning effect is created on demand, parented to this module so it moves
                // with it.
                if(prefabBurning != null && effectBurning == null)
                {
                    effectBurning = GameObject.Instantiate(prefabBurning).GetComponent<ParticleSystem>();
                    effectBurning.transform.SetParent(transform);
                    if(placeholderBurning != null)
                        effectBurning.transform.position = placeholderBurning.position;
                    else
                        effectBurning.transform.localPosition = Vector3.zero;
                }
                if(effectBurning != null) effectBurning.Play(true);
            }

            if (objDisabled != null) objDisabled.SetActive(true);
            if (!onlyDisableOnDead)
            {
                gameObject.SetActive(false);
            }

            // Only a hit from a projectile tells the parent through OnChildDie.
            if(nonRemote)
                parentModule.OnChildDie(this);

            // The HP bar is hidden by deactivating the object two levels above hpBoss.
            if (hpBoss != null) hpBoss.transform.parent.parent.gameObject.SetActive(false);
            if (weapon != null)
                weapon.SetActive(false);
            foreach(var comp in disableOnDes)
            {
                comp.enabled = false;
            }
            foreach(var go in deactivateOnDes)
            {
                go.SetActive(false);
            }
			foreach (var go in activateOnDes)
			{
				go.SetActive(true);
			}

            // A critical part brings down its parent, whose BossDes then zeroes every other living
            // child.
            if(isCritical)
            {
                parentModule.BossDes();
            }
		}
		catch(System.Exception e)
		{
			// The error is always logged. When the debug hotkey object exists, it is also shown on
			// screen and the game is frozen with timeScale 0.
			Debug.LogError("> EXCEPTION: DisableModule: " + name + " :: " + e);
            if(MGDebugHotkey.instance != null)
            {
                MGDebugHotkey.instance.txtError.text = "ERROR: DisableModule: " + name + " :: " + e;
                Time.timeScale = 0f;
            }
		}
    }

	/// <summary>
	/// Empty hook that subclasses override to react to a child's destruction.
	/// </summary>
	public virtual void OnChildDie(MGBaseModule child)
	{
	}

	public virtual void Kill()
	{
		// This sets health, not hp, and then leaves the death handling to CheckDie.
		health = 0;
		CheckDie();
	}
}
