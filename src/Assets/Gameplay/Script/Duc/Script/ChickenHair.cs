/*
 * Drifts the object in an endless chain of DOTween moves. AutoMove picks a 2 to 2.5 second
 * duration, moves one unit along x in the current direction while y shifts by -2 to 0.1, and
 * EndMove rotates the directions and calls it again. The x ease depends on whether the direction
 * is changing. EndRot reuses that first duration for a yoyo swing to -90 degrees, so AutoMove must
 * run before it.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class ChickenHair : MonoBehaviour
{
	public float timeChangeTrend;

	public float angleTrend;

	public float speedMove;

	private float time;

	private int prevDir;

	private int dir;

	private int nextDir;

	private Transform mTransform;

	private void Awake()
	{
		mTransform = base.transform;
	}

	private void Start()
	{
		AutoMove();
		EndRot();
	}

	private void AutoMove()
	{
		time = UnityEngine.Random.Range(2f, 2.5f);
		nextDir = UnityEngine.Random.Range(0, 2);
		// Within 2 units of the x edges at ±3.6 the next direction is forced inward: 0 moves left
		// and 1 moves right.
		if (mTransform.position.x + 2f > 3.6f)
		{
			nextDir = 0;
		}
		if (mTransform.position.x - 2f < -3.6f)
		{
			nextDir = 1;
		}
		if (nextDir == dir && prevDir == dir)
		{
			// 2 * dir - 1 maps dir 0 to -1 and dir 1 to +1.
			mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.Linear).OnComplete(EndMove);
		}
		if (nextDir == dir && prevDir != dir)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.InQuad).OnComplete(EndMove);
		}
		if (nextDir != dir && prevDir != dir)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.InOutQuad).OnComplete(EndMove);
		}
		if (nextDir != dir && prevDir == dir)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.OutQuad).OnComplete(EndMove);
		}
		mTransform.DOMoveY(mTransform.position.y + UnityEngine.Random.Range(-2f, 0.1f), time).SetEase(Ease.Linear);
	}

	private void EndMove()
	{
		prevDir = dir;
		dir = nextDir;
		AutoMove();
	}

	private void EndRot()
	{
		mTransform.DORotate(new Vector3(0f, 0f, -90f), time).SetEase(Ease.Linear).SetLoops(1000, LoopType.Yoyo);
	}
}
