/*
 * Extends BossMove so that, when a move leg ends, the boss may jump instead of continuing its
 * path, and so it can be sent back to a start point. OnCompleteMove picks one of four outcomes:
 * jump, move on, queue a jump or queue a move. Update retries a queued choice every frame until
 * the animation clip and shot count, or the beam state, allow it. With hasJumpPre, Jump only plays
 * a JumpPre clip. Otherwise ActualJump tweens the boss out, EndJump tweens it back to its saved
 * local position, and base movement then resumes.
 */
using UnityEngine;
using DG.Tweening;

public class MGBossMove : BossMove
{
    public BossMinimove miniMove;
    public Transform oriPoint;
    public MGBossController owner;
    public GameObject debugObj;

    Vector3 preJumpPos;
    float safeJumpOffsetToEdge = -2f;

    float jumpDistance = 4f;
    Vector3 bottomVector;

    bool isJumpQueued = false;
    bool isMoveQueued = false;

    public bool hasJumpPre;
    public int minMainToJump = 1;

    // Duration of the jump
    public float jumpDuration = 1f;

    bool isMoveEnabled = true;

    private void Update()
    {
        // Queued jumps or moves are checked again every frame, because OnCompleteMove clears its
        // flag only when it acts.
        if (isJumpQueued || isMoveQueued)
        {
            OnCompleteMove();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        bottomVector = new Vector3(1f, -6.4f);
    }

    protected override void OnCompleteMove()
    {
        try
        {
            // Jump chance for the current phase; phases beyond the end of owner.jumpRate get 0.
            // E.g. jumpRate {0.2, 0.5} with currentPhase 1 gives 0.5.
            float jumpRate = owner.jumpRate.Length >= owner.currentPhase + 1 ? owner.jumpRate[owner.currentPhase] : 0f;

            // A pending move blocks jumping. Otherwise a jump is chosen if one is already queued,
            // or if the player is more than 1 unit below the boss, the local z euler angle reads
            // between -30 and 30, and the random roll passes.
            if (!isMoveQueued && (isJumpQueued ||
                (PlayerController.Instance != null && PlayerController.Instance.transform.position.y < mTransform.position.y - 1f
                && owner.transform.localRotation.eulerAngles.z > -30f && owner.transform.localRotation.eulerAngles.z < 30f
                && jumpRate >= Random.value)))
            {
                // The jump starts only while the current clip name contains "_S0" and at least
                // minMainToJump main shots have fired; otherwise it stays queued for Update.
                if (owner.currentClipName.Contains("_S0") && owner.mainShotCount >= minMainToJump)
                {
                    Jump();
                }
                else
                {
                    isJumpQueued = true;
                }
            }
            else if (isMoveEnabled && !owner.isUsingBeam)
            {
                isMoveQueued = false;
                base.OnCompleteMove();
            }
            else
            {
                // Movement is disabled or the beam is in use, so the move is remembered for Update
                // to retry.
                isMoveQueued = true;
            }
        }
        catch(System.Exception exc)
        {
            // Exceptions are logged rather than thrown, so a failing check does not stop later
            // Update calls.
            Debug.LogError(exc);
        }
    }

    public void Jump()
    {
        if (hasJumpPre)
        {
            owner.anim.Play("P" + owner.currentPhase + "_JumpPre");
        }
        else
        {
            ActualJump();
        }
    }

    public void ActualJump()
    {
        isJumpQueued = false;
        preJumpPos = mTransform.localPosition;

        var player = PlayerController.Instance;
        if (player != null)
        {
            // Jump length is the distance from the boss to the cross product of its up axis and
            // bottomVector, plus 2 because safeJumpOffsetToEdge is -2.
            Vector3 crossPosition = Vector3.Cross(transform.up, bottomVector) - transform.position;
            float rawDistance = (crossPosition).magnitude;
            jumpDistance = rawDistance - safeJumpOffsetToEdge;

            // Jumps along the negative up axis by jumpDistance, with jump power equal to the
            // boss's y + 1, one hop, over jumpDuration; EndJump runs when it completes.
            mTransform.DOJump(transform.position - transform.up * jumpDistance, transform.position.y + 1, 1, jumpDuration)
                .SetEase(Ease.OutSine)
                .OnComplete(EndJump);

            owner.anim.Play("P" + owner.currentPhase + "_Jump");
        }
    }

    void EndJump()
    {
        // Goes back to the local position saved in ActualJump over 1 second, then hands control to
        // base movement.
        mTransform.DOLocalMove(preJumpPos, 1f).OnComplete(OnCompleteJump);
    }

    void OnCompleteJump()
    {
        base.OnCompleteMove();
    }

    public void ReturnToStart()
    {
        StopMoving();
        // The path index is reset to 0 before tweening to oriPoint; on completion the tween goes
        // through OnCompleteMove, so a jump can still be chosen there.
        CurrrentPoint = 0;
        currentMove = mTransform.DOMove(oriPoint.position, speed * moveDurMult).SetEase(Ease.OutQuint).OnComplete(OnComplete_ReturnToStart);
    }

    public void OnComplete_ReturnToStart()
    {
        OnCompleteMove();
    }

    public void StopMoving()
    {
        if (isMoving)
        {
            // A tween is only killed while it is playing; a paused or finished tween stays
            // referenced.
            currentMove.Kill();
            currentMove = null;
        }
    }

    public bool isMoving
    {
        get
        {
            return currentMove != null && currentMove.IsPlaying();
        }
    }

    public void KeepStraight(bool isOn)
    {
        if (miniMove != null)
        {
            miniMove.keepStraight = isOn;
        }
    }
}
