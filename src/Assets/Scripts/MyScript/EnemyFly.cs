/*
 * Moves an enemy with DOTween tweens on its own transform. StartFly resets state and sends the
 * enemy along a waypoint path. When the path ends, EndMove hands control to an attack on the
 * linked Enemy if the enemy stopped within x -3.5 to 3.5; otherwise it chases the player, waits
 * for a hit, or schedules jumps. Each jump returns to where it started and re-arms through
 * EndMoveLocal, while bullet hits can set off a jump, a stun or a freeze.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyFly : MonoBehaviour
{
    public Enemy enemy;
    public Vector3[] paths;
    public bool loopPath;
    public bool isCuver;
    public float durationMove;
    public bool hitTofly;
    public float durationHit;
    public bool jumpToChar;
    public float delayJump;
    public bool moveToChar;
    public float durationMoveToChar;
    public bool newType;
    public float delayTimeStart;
    public float flyEndless;
    public float delayFlyEndless;

    private bool checkStun;
    /// <summary>
    /// When set, the next bullet hit or TakeDmg call causes one jump and clears the flag.
    /// </summary>
    private bool checkHit;
    /// <summary>
    /// Becomes true when the path ends, and stun bullets only take effect after that.
    /// </summary>
    private bool startCheckStun;
    private Vector3 localPos;
    private Transform mTransform;
    private float speedEnemySlow;
    private bool isHaveFire;

    void Awake()
    {
        mTransform = transform;
        // The saved card level sets the slow factor: 1 gives 0.1, rising to 0.25 at 4. The default
        // 0, or any other value, leaves it at 0 and adds nothing to jump duration.
        switch (PlayerPrefs.GetInt("CardSnowEnemy", 0))
        {
            case 1:
                speedEnemySlow = 0.1f;
                break;

            case 2:
                speedEnemySlow = 0.15f;
                break;

            case 3:
                speedEnemySlow = 0.2f;
                break;

            case 4:
                speedEnemySlow = 0.25f;
                break;
        }
    }

    public void StartFly(Vector3[] paths, bool loopPath, bool isCuver, float durationMove,
            bool hitTofly, float durationHit, bool jumpToChar, float delayJump,
            bool moveToChar, float durationMoveToChar, bool newType, float delayTimeStart,
            float flyEndless = 0, float timedelayFlyEndless = 5)
    {
        // Stops the tweens and pending Invokes of an earlier flight, such as EndMove or Jump, so
        // they cannot fire into this one.
        mTransform.DOKill();
        CancelInvoke();
        checkHit = false;
        checkStun = false;
        this.paths = paths;
        this.delayTimeStart = delayTimeStart;
        this.loopPath = loopPath;
        this.isCuver = isCuver;
        this.durationMove = durationMove;
        this.hitTofly = hitTofly;
        this.durationHit = durationHit;
        this.jumpToChar = jumpToChar;
        this.delayJump = delayJump;
        this.moveToChar = moveToChar;
        this.durationMoveToChar = durationMoveToChar;
        this.newType = newType;
        this.flyEndless = flyEndless;
        this.delayFlyEndless = timedelayFlyEndless;
        startCheckStun = false;
        isHaveFire = false;
        // Starts at the first waypoint, so an empty paths array throws here.
        mTransform.position = paths[0];
        Move();
    }

    void Move()
    {
        PathType pathType = PathType.Linear;
        if (isCuver) pathType = PathType.CatmullRom;

        if (loopPath)
        {
            // EndMove runs only after all 1000 loops finish.
            mTransform.DOPath(paths, durationMove, pathType).SetEase(Ease.Linear).SetLoops(1000).OnComplete(EndMove);
        }
        else
        {
            mTransform.DOPath(paths, durationMove, pathType).SetEase(Ease.Linear).OnComplete(EndMove);
        }
    }

    void EndMove()
    {
        // Type 12 only does an aimed fire attack, and no later branch runs.
        if (enemy.typeEnemy == 12) //enemy type fire
        {
            enemy.FireAimAttack();
            return;
        }
        // The fast, teleport and fly attacks each take over only if the enemy stops between x -3.5
        // and 3.5, and posReturn is reparented first. Stopping at x 4 skips all three.
        if (enemy.isFast)
        {
            if (mTransform.position.x >= -3.5f && mTransform.position.x <= 3.5f)
            {
                if (enemy.posReturn != null)
                {
                    enemy.posReturn.SetParent(mTransform.parent);
                }
                enemy.StartFastAttack();
                return;
            }
        }

        if (!enemy.isShield && enemy.isTeleAttack)
        {
            if (mTransform.position.x >= -3.5f && mTransform.position.x <= 3.5f)
            {
                if (enemy.posReturn != null)
                {
                    enemy.posReturn.SetParent(mTransform.parent);
                }
                enemy.StartTeleAttack();
                return;
            }
        }

        if (enemy.isFlyAttack)
        {
            if (mTransform.position.x >= -3.5f && mTransform.position.x <= 3.5f)
            {
                if (enemy.posReturn != null)
                {
                    enemy.posReturn.SetParent(mTransform.parent);
                }
                enemy.StartFlyAttack();
                return;
            }
        }
        startCheckStun = true;
        if (moveToChar)
        {
            MoveToChar();
            return;
        }
        // hitTofly wins over jumpToChar, so only one of them is armed here.
        if (hitTofly)
        {
            checkHit = true;
        }
        else if (jumpToChar)
        {
            Invoke("Jump", delayJump);
        }

        // This extra jump is scheduled whatever the modes above are, flyEndless plus one seconds
        // later: a flyEndless of 2 jumps after 3 seconds.
        if (flyEndless > 0)
        {
            Invoke("Jump", flyEndless + 1);
        }
    }

    /// <summary>
    /// Each DOMove calls MoveToChar again on completion, so the enemy keeps chasing the player's
    /// latest position. Without a player it retries every 3 seconds.
    /// </summary>
    void MoveToChar()
    {
        PlayerController player = PlayerController.Instance;
        if (player != null)
        {
            if (newType)
            {
                Vector3 target = player.TransformPref.position;
                // Aims 3 units above the player and pulls the target down to 6.2 when it passes
                // 6.4: a player at y 4 gives 7, which is clamped to 6.2.
                target.y += 3f;
                if (target.y > 6.4f)
                {
                    target.y = 6.2f;
                }
                target.x += UnityEngine.Random.Range(-0.8f, 0.8f);
                // Integer Random.Range(-1, 1) returns -1 or 0, so each leg takes
                // durationMoveToChar or one second less.
                mTransform.DOMove(target, durationMoveToChar + UnityEngine.Random.Range(-1, 1)).SetEase(Ease.InOutQuad).OnComplete(MoveToChar);
            }
            else
            {
                mTransform.DOMove(player.TransformPref.position, durationMoveToChar + UnityEngine.Random.Range(-1, 1)).SetEase(Ease.Linear).OnComplete(MoveToChar);
            }
        }
        else
        {
            Invoke("MoveToChar", 3f);
        }
    }

    void Jump()
    {
        localPos = mTransform.localPosition;
        PlayerController player = PlayerController.Instance;
        if (player != null)
        {
            // Duration is durationHit times (1 + speedEnemySlow - 0.2 * difficulty). For
            // durationHit 2, slow 0.1 and difficulty 1 that gives 0.2 + 2 - 0.4 = 1.8 seconds.
            // With no player nothing runs and the jump chain stops.
            mTransform.DOJump(player.TransformPref.position,
                mTransform.position.y + 1, 1, durationHit * speedEnemySlow + durationHit - GameManager.difficultLevelCampaign * 2 / 10f * durationHit).SetEase(Ease.OutSine).OnComplete(EndJump);
        }
    }

    /// <summary>
    /// Pauses every tween on this transform. A second stun while already stunned is ignored and
    /// does not extend the delay.
    /// </summary>
    public void Stun(float delay)
    {
        if (checkStun) return;
        mTransform.DOPause();
        checkStun = true;
        Invoke("CancelStun", delay);
    }

    public void CancelStun()
    {
        mTransform.DOPlay();
        checkStun = false;
    }

    /// <summary>
    /// The Enemy's own checkFrozen flag makes repeated freezes do nothing until CancelFrozen runs.
    /// Bosses pause bossMove's transform instead of this one and show no frozen visual. A running
    /// fire is switched off and remembered in isHaveFire.
    /// </summary>
    public void BeFrozen(float delay)
    {
        if (enemy.checkFrozen) return;
        PoolUtils.Spawn("EffHitBull8Skin1", mTransform.position + Vector3.up / 2, Quaternion.identity);
        if (enemy.isFire)
        {
            isHaveFire = true;
            enemy.isFire = false;
        }
        if (enemy.boss)
        {
            enemy.bossMove.mTransform.DOPause();
        }
        else
        {
            mTransform.DOPause();
            enemy.ShowFrozen();
        }
        enemy.checkFrozen = true;
        Invoke("CancelFrozen", delay);
    }

    public void CancelFrozen()
    {
        // If the enemy's object is inactive, nothing resumes and checkFrozen stays true.
        if (!enemy.gameObject.activeInHierarchy) return;
        mTransform.DOPlay();
        PoolUtils.Spawn("EffHitBull7", mTransform.position, Quaternion.identity);
        if (isHaveFire)
        {
            enemy.isFire = true;
            enemy.ActiveFire();
        }
        if (enemy.boss)
        {
            enemy.bossMove.mTransform.DOPlay();
        }
        else
        {
            enemy.frozenObj.SetActive(false);
            enemy.StartAnim();
        }
        enemy.checkFrozen = false;
    }

    void EndJump()
    {
        mTransform.DOLocalMove(localPos, 1).OnComplete(EndMoveLocal);
    }

    /// <summary>
    /// Re-arms after a jump. Unlike EndMove, jumpToChar and hitTofly can both be armed here, and
    /// the endless jump waits delayFlyEndless seconds.
    /// </summary>
    void EndMoveLocal()
    {
        if (jumpToChar)
        {
            Invoke("Jump", delayJump);
        }
        if (hitTofly)
        {
            checkHit = true;
        }
        if (flyEndless > 0)
        {
            Invoke("Jump", delayFlyEndless);
        }
    }
    /// <summary>
    /// Only objects tagged "bull" count, and they must carry a BulletController. Any of them sets
    /// off an armed hit jump. Type 20 stuns once the path has ended, for 1, 1.5 or 0.5 seconds by
    /// skin index 1, 2 or other. Type 200 freezes bosses for 2 seconds and other enemies for 3.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("bull"))
        {
            BulletController bulletController = collider.gameObject.GetComponent<BulletController>();
            if (checkHit)
            {
                Jump();
                checkHit = false;
            }
            if (bulletController.GetTypeBullet() == 20 && startCheckStun)
            {
                int skinIndex = ItemManager.indexSkinSpaceship7;
                if (skinIndex == 1)
                {
                    Stun(1f);
                }
                else if (skinIndex == 2)
                {
                    Stun(1.5f);
                }
                else
                {
                    Stun(0.5f);
                }
            }
            else if (bulletController.GetTypeBullet() == 200)
            {
                if (enemy.boss)
                {
                    BeFrozen(2);
                }
                else
                {
                    BeFrozen(3);
                }
            }
        }
    }

    public void TakeDmg()
    {
        if (!checkHit) return;
        Jump();
        checkHit = false;
    }
}
