/*
 * Drives one pooled player bullet. A set method picks its sprite, collider, damage and motion;
 * then Update, the trigger callback and the two destroy methods end its flight and return it to
 * the pool. Damage gets a shared card bonus read from PlayerPrefs unless
 * ItemManager.isPvpFullSkill is set. Motion is a straight Rigidbody2D velocity, a launch under
 * negative gravity, or the MoveDir coroutine that turns the bullet toward a target each frame.
 * Every set method sets typeBull, which selects the impact effect and the extra behaviour on
 * destroy and on trigger, so a set method must run before the bullet flies.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public const int NIGHT_MARE = 31;
    public const int BULLET_SKILL10 = 56;
    public float dmg, dmgPerEnemy;
    public float dmgPercentagePerBoss, dmgPercentagePerEnemy;
    public float speed;
    private Vector3 localPosition;
    /// <summary>
    /// True only when setBull is given image index 41.
    /// </summary>
    public bool InvisibleBullet { get; private set; }

    private bool isMove;
    public Sprite[] imageBull;
    public Sprite[] imageBullMini;
    public Collider2D[] coll;
    /// <summary>
    /// Set by every set method and read by Update, OnTriggerEnter2D, Destroy and Destroy2 to choose
    /// behaviour.
    /// </summary>
    private int typeBull;
    public const int BULLET_MINISHIP7 = 101;
    public const int BULLET_MINISHIP6 = 200;
    public int GetTypeBullet() { return typeBull; }
    /// <summary>
    /// sec acts as a one-shot flag: setBull sets it to 1 for image 15, and Update schedules the
    /// timed Destroy and clears it.
    /// </summary>
    private float sec, y, x;
    public ParticleSystem effect;
    private Transform mTransform;
    private SpriteRenderer mSpriteRenderer;
    private Rigidbody2D mRigidbody2D;
    private bool hasEffect;
    /// <summary>
    /// Static, so all bullets share one value; -1 means it has not been read from PlayerPrefs yet.
    /// </summary>
    private static int dameCard = -1;
    private BoxCollider2D bullet9Box;
    public LayerMask maskCheck;
    public GameObject fxSkill10;
    public bool isSkill10;

    /// <summary>
    /// Height at which types 50 to 54 burst; it is picked again each time the pooled object is
    /// enabled.
    /// </summary>
    private float randomY10;

    private void Awake()
    {
        mTransform = transform;
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        mRigidbody2D = GetComponent<Rigidbody2D>();
        dameCard = PlayerPrefs.GetInt("CardDamage", 0);
    }

    private void OnEnable()
    {
        randomY10 = Random.Range(3f, 6f);
    }

    public void ReduceDmgMini7()
    {
        // Cuts damage by 40%, so 100 becomes 60.
        dmg -= dmg * 0.4f;
    }

    private void ChangeMainBullet9BoxSize(int box, int levelBullet)
    {
    }

    public static void CalculateCardDamage(ref float damage)
    {
        // Reload lazily because OnDestroy of any bullet puts the shared value back to -1.
        if (dameCard == -1)
        {
            dameCard = PlayerPrefs.GetInt("CardDamage", 0);
        }

        // Card levels above 4 count as 0, so the bonus ranges from 0% to 20%.
        if (dameCard > 4)
        {
            dameCard = 0;
        }

        // Each card level adds 5% of the base damage; with 100 damage and level 3 the result is
        // 100 + 5 * 3 = 115.
        damage += (damage / 20f) * dameCard;
    }

    #region set method
    /// <summary>
    /// Bắn đạn gốc
    /// </summary>
    /// <param name="img">Số thứ tự trong mảng ImagenBull</param>
    /// <param name="box">Số thứ tự trong mảng collBullet</param>
    /// <param name="damage">Sát thương đạn</param>
    /// <param name="sp">Tốc độ đạn</param>
    /// <param name="dir">Transform đối tượng</param>
    public void setBull(int img, int box, float damage, float sp, Transform dir = null, int type = 0, int levelBullet = 0,
        float dmgPercentagePerBoss = 0, float dmgPercentagePerEnemy = 0, float damagePerEnemy = 0)
    {
        isSkill10 = false;
        InvisibleBullet = img == 41;
        // Only coll[box] is enabled here; the destroy methods disable every collider, so a reused
        // bullet starts with just this one active.
        mSpriteRenderer.sprite = imageBull[img];
        coll[box].enabled = true;
        if (InvisibleBullet)
        {
            ChangeMainBullet9BoxSize(box, levelBullet);
        }

        this.dmgPercentagePerBoss = dmgPercentagePerBoss;
        this.dmgPercentagePerEnemy = dmgPercentagePerEnemy;

        if (!ItemManager.isPvpFullSkill)
        {
            CalculateCardDamage(ref damage);
            CalculateCardDamage(ref damagePerEnemy);
        }

        dmg = damage;
        dmgPerEnemy = damagePerEnemy;
        speed = sp;
        typeBull = type;
        if (img == 15)
        {
            sec = 1;
        }
        // A pooled object may still show the skill effect from an earlier use, so it is hidden for
        // every other type.
        if (type != BULLET_SKILL10 && fxSkill10.activeInHierarchy)
        {
            fxSkill10.SetActive(false);
        }
        // Types 30 and NIGHT_MARE get negative gravity, which keeps speeding them upward, and they
        // return early, so they never home in on dir.
        if (type == 30)
        {
            mRigidbody2D.gravityScale = -5f;
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.3f;
            return;
        }
        else if (type == NIGHT_MARE)
        {
            mRigidbody2D.gravityScale = -0.05f;
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.3f;
            return;
        }
        else if (type == BULLET_SKILL10)
        {
            isSkill10 = true;
            fxSkill10.SetActive(true);
            // The skill-10 type sets its velocity here and still falls through, so a non-null dir
            // replaces this velocity with homing.
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
        }
        else
        {
            mRigidbody2D.gravityScale = 0f;
        }

        if (dir != null)
        {
            StartCoroutine(MoveDir(dir));
        }
        else
        {
            // Straight shots move at half of speed, while MoveDir moves at full speed.
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
        }

    }
    /// <summary>
    /// Bắn đạn con
    /// </summary>
    /// <param name="img">Số thứ tự trong mảng ImagenBullMini</param>
    /// <param name="box">Số thứ tự trong mảng collBullet</param>
    /// <param name="damage">Sát thương đạn</param>
    /// <param name="sp">Tốc độ đạn</param>
    /// <param name="dir">Transform đối tượng</param>
    public void setBullMini(int img, int box, float damage, float sp, Transform dir = null, int type = 0, int levelBullet = 0)
    {
        mSpriteRenderer.sprite = imageBullMini[img];
        coll[box].enabled = true;
        if (!ItemManager.isPvpFullSkill)
        {
            CalculateCardDamage(ref damage);
        }

        dmg = damage;
        speed = sp;
        typeBull = type;
        if (typeBull == BULLET_MINISHIP7)
        {
            // This type starts at 1/20 of its size and grows to full size over 1.5 seconds through
            // DOTween.
            mTransform.localScale = Vector3.one / 20f;
            mTransform.DOScale(1, 1.5f);
        }
        mRigidbody2D.gravityScale = 0f;
        if (dir != null)
        {
            StartCoroutine(MoveDir(dir));
        }
        else
        {
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
        }
    }

    public void setBullet(float dmg, float sp, Transform dir = null, int type = 20, float dirMaxDelta = 15f)
    {
        typeBull = type;
        this.dmg = dmg;
        if (!ItemManager.isPvpFullSkill)
        {
            // The card bonus is applied to the parameter and then stored, so this.dmg ends up
            // holding the boosted value.
            CalculateCardDamage(ref dmg);
        }
        this.dmg = dmg;
        if (ItemManager.indexSkinSpaceship7 == 2)
            dmg = dmg + (dmg * 0.5f);
        if (type == 20)
        {
            if (ItemManager.indexSkinSpaceship7 == 2)
            {
                mSpriteRenderer.sprite = imageBull[43];
            }
            else if (ItemManager.indexSkinSpaceship7 == 1)
            {
                mSpriteRenderer.sprite = imageBull[75];
            }
            else
            {
                mSpriteRenderer.sprite = imageBull[21];
            }
            
            coll[8].enabled = true;
        }
        else
        {
            if (ItemManager.indexSkinSpaceship7 == 2)
            {
                mSpriteRenderer.sprite = imageBull[0];
            }
            coll[0].enabled = true;
        }
        speed = sp;
        if (dir != null)
            StartCoroutine(MoveDir(dir, dirMaxDelta));
        else
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }
    public void DecreaseDamageAfterHitEnemy(float downPercentage)
    {
        // Both damage values fall by the same percentage; with 25, a dmg of 100 becomes 75.
        dmgPerEnemy -= dmgPerEnemy * downPercentage / 100f;
        dmg -= dmg * downPercentage / 100f;
        // The bullet is removed once either value reaches zero. A dmgPerEnemy that was never set
        // stays 0, so the first call removes the bullet.
        if (dmg <= 0 || dmgPerEnemy <= 0)
        {
            Destroy();
        }
    }
    public void setBulletRocket(float dmg, float sp, Transform dir = null, int type = 30, float dirMaxDelta = 15)
    {
        typeBull = type;
        this.dmg = dmg;
        if (!ItemManager.isPvpFullSkill)
        {
            // Same card bonus rule as CalculateCardDamage, written out inline.
            if (dameCard == -1)
            {
                dameCard = PlayerPrefs.GetInt("CardDamage", 0);
            }
            if (dameCard > 4)
            {
                dameCard = 0;
            }
            dmg += (dmg / 20f) * dameCard;
        }
        this.dmg = dmg;

        mSpriteRenderer.sprite = imageBull[0];
        if (type == 20)
            coll[8].enabled = true;
        else
            coll[0].enabled = true;
        speed = sp;
        if (dir != null)
            StartCoroutine(MoveDir(dir, dirMaxDelta));
        else
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }
    Vector3 scaleBullet;
    public void setBulletRocketMini(float dmg, float sp, Transform dir = null, float valueScale = .5f, int type = 60, float dirMaxDelta = 15f)
    {
        typeBull = type;
        this.dmg = dmg;
        if (!ItemManager.isPvpFullSkill)
        {
            if (dameCard == -1)
            {
                dameCard = PlayerPrefs.GetInt("CardDamage", 0);
            }
            if (dameCard > 4)
            {
                dameCard = 0;
            }
            dmg += (dmg / 20f) * dameCard;
        }
        this.dmg = dmg;

        mSpriteRenderer.sprite = imageBullMini[0];
        // Scales x and y evenly and keeps z at 1.
        scaleBullet.Set(valueScale, valueScale, 1);
        mTransform.localScale = scaleBullet;
        coll[0].enabled = true;
        // Speed is halved when it is stored, so the straight launch below uses it as is, and
        // MoveDir also flies at this halved value.
        speed = sp / 2;
        if (dir != null)
        {
            StartCoroutine(MoveDir(dir, dirMaxDelta));
        }
        else
            mRigidbody2D.velocity = mTransform.up.normalized * speed;
    }

    #endregion

    #region coroutine method
    /// <summary>
    /// Runs until the coroutine is stopped. Each frame the bullet turns at most dirMaxDelta degrees
    /// toward the target and its velocity is set along its new up at full speed. Without a live
    /// target it snaps straight up.
    /// </summary>
    IEnumerator MoveDir(Transform dir, float dirMaxDelta = 15f)
    {
        while (true)
        {
            if (dir != null && dir.gameObject.activeSelf)
            {
                float z = GetZangleFromTwoPosition(mTransform, dir);
                float z2 = 0;
                z2 = mTransform.eulerAngles.z;
                float z3 = Mathf.MoveTowardsAngle(z2, z, dirMaxDelta);
                mTransform.SetEulerAnglesZ(z3);
            }
            else
            {
                mTransform.SetEulerAnglesZ(0);
            }
            mRigidbody2D.velocity = (mTransform.up.normalized * speed);
            yield return 0;
        }

    }
    #endregion

    #region cal angle method
    public float GetZangleFromTwoPosition(Transform fromTrans, Transform toTrans)
    {
        if (fromTrans == null || toTrans == null)
            return 0;

        float dx = toTrans.position.x - fromTrans.position.x;
        float dy = toTrans.position.y - fromTrans.position.y;

        // Atan2(dx, dy) measures the angle clockwise from up, and the minus sign turns it into
        // Unity's counter-clockwise z. A target to the right gives 90, so z is -90. A target
        // up-left gives -45, which becomes 315 and then -315, the same as 45.
        float z = Mathf.Atan2(dx, dy) * Mathf.Rad2Deg;
        z = -Get360Angle(z);
        return z;
    }
    /// <summary>
    /// Wraps the angle into 0 to 360; -90 becomes 270 and 370 becomes 10, while exactly 360 is left
    /// as is.
    /// </summary>
    public float Get360Angle(float angle)
    {
        while (angle < 0f)
        {
            angle += 360f;
        }
        while (360f < angle)
        {
            angle -= 360f;
        }
        return angle;
    }
    #endregion
    private void LookRotationObj()
    {

    }
    #region unity method
    private void Update()
    {
        if (sec == 1f)
        {
            // The delay grows with the type: type 2 waits 0.21 s and type 0 waits 0.19 s.
            Invoke("Destroy", 0.2f + 0.01f * (typeBull - 1));
            sec = 0f;
        }
        y = mTransform.position.y;
        x = mTransform.position.x;
        // Types 50 to 54 burst, through Destroy, once they climb to their random height.
        if (typeBull >= 50 && typeBull <= 54 && y >= randomY10)
        {
            Destroy();
        }
        // Leaving the camera's vertical range or going beyond x of ±10 returns the bullet quietly,
        // because auto = true skips the impact effect.
        if (y <= -ItemManager.sizeYCamera - 1 || y >= ItemManager.sizeYCamera || x >= 10 || x <= -10)
            Destroy2(true);
    }
    #endregion

    void FireSubBullet(Vector3 posFire, float rot, float damage)
    {
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)));
        // Sub-bullets use image 15, so each one removes itself shortly after spawning through the
        // timer in Update.
        bullet.setBull(15, 5, damage, 10);
    }

    void FireSubBullet()
    {
        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", mTransform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
        bullet.setBull(15, 7, dmg * 0.5f, speed, null, 2);
    }

    #region onTrigger method
    private void OnTriggerEnter2D(Collider2D c)
    {

        // A shield hit despawns the bullet in any game state, and the code below still runs for
        // it.
        if (c.CompareTag("ShieldEnemy") && typeBull != NIGHT_MARE)
        {
            SpawnImpact("EffHitShield", mTransform.position, Quaternion.identity, ImpactType.BulletImpact);
            PoolUtils.Despawn(mTransform);
        }
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        if (typeBull > 0 && typeBull < 20 && c.CompareTag("Ebull") && c.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // The number of sub-bullets grows with the type: types 1 to 7 give 6, types 8 to 14
            // give 8, and types 15 to 19 give 10.
            int level = 6 + ((typeBull - 1) / 7) * 2;
            for (int i = 0; i < level; i++)
            {
                // Sub-bullets are spread evenly around a circle and share the damage; with 8 of
                // them they are 45 degrees apart, each with dmg / 8.
                FireSubBullet(mTransform.position, 360f / level * i, dmg / level);
            }
        }

    }
    #endregion

    #region stop move method
    private void Stop()
    {
        if (!isMove)
        {
            return;
        }
        isMove = false;
        mRigidbody2D.velocity = Vector2.zero;
    }
    private void Move()
    {
        if (isMove)
        {
            return;
        }

        isMove = true;
        mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }
    #endregion

    /// <summary>
    /// Returns null without spawning when MGEffectManager reports that the limit for this impact
    /// type is reached.
    /// </summary>
    public static Transform SpawnImpact(string prefabName,
        Vector3 position, Quaternion rotation, ImpactType iType = ImpactType.BulletImpact)
    {
        if (!MGEffectManager.isMaxImpactCount(iType))
        {
            return PoolUtils.Spawn(prefabName, position, rotation);
        }
        return null;
    }

    #region destroy method
    /// <summary>
    /// Cleanup without the random or burst effects of Destroy; with auto set it also skips the
    /// impact effects for types 20 to 30.
    /// </summary>
    public void Destroy2(bool auto = false)
    {
        if (typeBull >= 20 && typeBull < 30)
        {
            if (!auto)
                SpawnImpact("EffHitBull7", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);
        }
        else if (typeBull == 30)
        {
            if (!auto)
                SpawnImpact("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);
        }
        else if (typeBull == NIGHT_MARE)
        {
            DestryFireBallParticle();
        }
        // Every collider is disabled and the rotation and velocity are reset, so the pooled object
        // comes back neutral before a set method enables one collider again.
        for (int i = 0; i < coll.Length; i++)
            coll[i].enabled = false;
        mTransform.rotation = Quaternion.Euler(Vector3.zero);
        mRigidbody2D.velocity = Vector2.zero;

        PoolUtils.Despawn(mTransform, 0);
    }

    private void DestryFireBallParticle()
    {
        // Returns only the first FireBallParticle found among the children to the pool.
        FireBallParticle fireBall = GetComponentInChildren<FireBallParticle>();
        if(fireBall != null)
        {
            PoolUtils.Despawn(fireBall.transform, false);
        }
    }

    public void Destroy()
    {
        if (typeBull >= 20 && typeBull < 30)
        {
            SpawnImpact("EffHitBull7", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);
        }
        else if (typeBull == 30)
        {
            // Random.Range with ints excludes the upper bound, so the impact shows on about half
            // of the hits.
            if (Random.Range(0, 2) == 0)
            {
                SpawnImpact("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);
            }
        }
        else if (typeBull == 100)
        {
            if (Random.Range(0, 2) == 0)
            {
                SpawnImpact("EffHitBull8Skin1", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);
            }
        }
        else if (typeBull == NIGHT_MARE)
        {
            DestryFireBallParticle();
        }
        else if (typeBull >= 50 && typeBull <= 54)
        {
            SpawnImpact("EffHitBull10", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);

            SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_BULLET10);

            // Fires ten sub-bullets in mirrored pairs at ±5 to ±60 degrees. Each right-side bullet
            // gets a target from getDirRight and each left-side bullet from getDirLeft.
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.6f, 0, 0), -15, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.6f, 0, 0), 15, getDirLeft());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.7f, 0, 0), -30, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.7f, 0, 0), 30, getDirLeft());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.5f, 0, 0), -5, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.5f, 0, 0), 5, getDirLeft());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.8f, 0, 0), -45, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.8f, 0, 0), 45, getDirLeft());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.8f, 0, 0), -60, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.8f, 0, 0), 60, getDirLeft());
        }
        else if (typeBull == 60)
        {
            SpawnImpact("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity, ImpactType.BulletImpact);
        }

        for (int i = 0; i < coll.Length; i++)
            coll[i].enabled = false;

        mTransform.rotation = Quaternion.Euler(Vector3.zero);
        mRigidbody2D.velocity = Vector2.zero;

        PoolUtils.Despawn(mTransform, 0);
    }

    Transform getDirRight()
    {
        // A circle of radius 7.2, starting one unit to the right and cast 12.8 units along the
        // bullet's up against maskCheck; the first hit is returned, or null if nothing is hit.
        RaycastHit2D hit = Physics2D.CircleCast(mTransform.position + Vector3.right, 3.6f * 2, mTransform.up, 12.8f, maskCheck);
        if (hit.collider != null)
        {
            return hit.collider.transform;
        }
        return null;
    }
    Transform getDirLeft()
    {
        RaycastHit2D hit = Physics2D.CircleCast(mTransform.position + Vector3.left, 3.6f * 2, mTransform.up, 12.8f, maskCheck);
        if (hit.collider != null)
        {
            return hit.collider.transform;
        }
        return null;
    }
    #endregion

    public Transform RefTransform { get { return mTransform; } }

    private void OnDestroy()
    {
        // Any bullet being destroyed makes every bullet read CardDamage again on its next use.
        dameCard = -1;
    }
}
