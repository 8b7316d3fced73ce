using DG.Tweening;
using System;
using UnityEngine;

public class ChickenHair : MonoBehaviour
{
	public float timeChangeTrend;

	public float angleTrend;

	public float speedMove;

	private float time;

	private int x;

	private int x1;

	private int x2;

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
		x2 = UnityEngine.Random.Range(0, 2);
		if (mTransform.position.x + 2f > 3.6f)
		{
			x2 = 0;
		}
		if (mTransform.position.x - 2f < -3.6f)
		{
			x2 = 1;
		}
		if (x2 == x1 && x == x1)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.Linear).OnComplete(EndMove);
		}
		if (x2 == x1 && x != x1)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.InQuad).OnComplete(EndMove);
		}
		if (x2 != x1 && x != x1)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.InOutQuad).OnComplete(EndMove);
		}
		if (x2 != x1 && x == x1)
		{
			mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.OutQuad).OnComplete(EndMove);
		}
		mTransform.DOMoveY(mTransform.position.y + UnityEngine.Random.Range(-2f, 0.1f), time).SetEase(Ease.Linear);
	}

	private void EndMove()
	{
		x = x1;
		x1 = x2;
		AutoMove();
	}

	private void EndRot()
	{
		mTransform.DORotate(new Vector3(0f, 0f, -90f), time).SetEase(Ease.Linear).SetLoops(1000, LoopType.Yoyo);
	}
}
