/*
 * Moves a boss through a chain of DOTween tweens in which each OnComplete starts the next leg, so
 * movement never ends on its own. Start eases the boss to startPoint first. It then either sweeps
 * the boss coutMove either side of that point, loops a small square for minibosses, or, with
 * NewBossMove, jumps between random waypoints captured in Awake. moveDurMult scales every duration
 * and moveOffset shifts every target.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossMove : MonoBehaviour{
	public Transform startPoint;

	public float speed;

	public float coutMove;

	private float rightX;

	private float leftX;

	public bool miniboss;

	public bool NewBossMove;

	private float after_x;

	private float after_y;

	public int CountPoint;

	public int BeforePoint;

	public int CurrrentPoint;

	public Transform mTransform;

	public Vector3 moveOffset;

	public Tweener currentMove;

	public float moveDurMult = 1f;

	public List<Transform> listtranform = new List<Transform>();

	private List<Vector3> listvector = new List<Vector3>();

	protected virtual void Awake(){
		// Waypoint positions are copied once here, so moving the listed transforms later does not
		// change the route.
		CountPoint = listtranform.Count;
		for (int i = 0; i < CountPoint; i++){
			listvector.Add(listtranform[i].position);
		}
		mTransform = base.transform;
	}

	protected virtual void Start(){
		// Without a startPoint, no tween starts at all.
		if (startPoint == null)
		{
			return;
		}
		if (speed == 0f)
		{
			speed = 3f;
		}
		if (!NewBossMove)
		{
			rightX = startPoint.position.x + coutMove;
			leftX = startPoint.position.x - coutMove;
			currentMove = mTransform.DOMove(startPoint.position, speed * moveDurMult).SetEase(Ease.OutQuint).OnComplete(Move);
		}
		else
		{
			currentMove = mTransform.DOMove(startPoint.position, speed * moveDurMult).SetEase(Ease.OutQuint)
				.OnComplete(OnCompleteMove);
		}
	}

	private void NewMove(){
		do
		{
			// The roll repeats until it differs from the previous index, so at least two waypoints
			// are required. Because BeforePoint starts at 0, the first pick also avoids index 0.
			CurrrentPoint = UnityEngine.Random.Range(0, CountPoint);
		}
		while (CurrrentPoint == BeforePoint);
		BeforePoint = CurrrentPoint;
		currentMove = mTransform.DOMove(listvector[CurrrentPoint] + moveOffset, 2f * moveDurMult).SetEase(Ease.OutCubic).OnComplete(OnCompleteMove);
	}

	protected virtual void OnCompleteMove()
	{
		NewMove();
	}

	private void Move()
	{
		if (miniboss)
		{
			after_x = mTransform.position.x;
			after_y = mTransform.position.y;
			move2_1();
		}
		else
		{
			// The first sweep covers half the distance in 3 s; Move2 and Move3 then alternate full
			// 6 s sweeps. For example, startPoint x 0 and coutMove 2 sweep between 2 and -2.
			currentMove = mTransform.DOMoveX(rightX + moveOffset.x, 3f * moveDurMult).SetEase(Ease.Linear).OnComplete(Move2);
		}
	}

	private void Move2(){
		currentMove = mTransform.DOMoveX(leftX + moveOffset.x, 6f * moveDurMult).SetEase(Ease.Linear).OnComplete(Move3);
	}

	private void Move3(){
		currentMove = mTransform.DOMoveX(rightX + moveOffset.x, 6f * moveDurMult).SetEase(Ease.Linear).OnComplete(Move2);
	}

	private void move2_1(){
		// The miniboss square goes right 1, up 1, back left and back down, at 1.5 s per leg. Move
		// then restarts it from where it ended, so a non-zero moveOffset shifts the square on each
		// lap.
		currentMove = mTransform.DOMoveX(after_x + 1f + moveOffset.x, 1.5f * moveDurMult).SetEase(Ease.Linear).OnComplete(move2_2);
	}

	private void move2_2(){
		currentMove = mTransform.DOMoveY(after_y + 1f + moveOffset.y, 1.5f * moveDurMult).SetEase(Ease.Linear).OnComplete(move2_3);
	}

	private void move2_3(){
		currentMove = mTransform.DOMoveX(after_x + moveOffset.x, 1.5f * moveDurMult).SetEase(Ease.Linear).OnComplete(move2_4);
	}

	private void move2_4(){
		currentMove = mTransform.DOMoveY(after_y + moveOffset.y, 1.5f * moveDurMult).SetEase(Ease.Linear).OnComplete(Move);
	}
}
