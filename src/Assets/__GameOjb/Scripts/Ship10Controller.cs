/*
 * Runs a ship's ball-firing skill as a loop of coroutines. WaitReActiveSkill resets the five balls
 * through DisableSkill, waits timeSkill, then ReStartSkill shows the skill and starts
 * WaitAttackSkill. Each interval, that coroutine fires from the first active ball and hides it,
 * until countBall reaches zero and the reset cycle repeats. Balls fire only after ChangeLife sets
 * isRelife; ChangeLife also cuts the interval from 5 to 4 seconds, reskins the balls and plays the
 * relife effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Ship10Controller : MonoBehaviour {

	public GameObject skillShip10;
	public GameObject[] ballShip10;
	public Animator animShip10;
	public GameObject fxRelife;
	public Sprite sprBallSkin2;

	Animator animSkill10;

	public Transform posStartLeft,posEndLeft;

	public Transform posStartRight,posEndRight;
	public bool isRelife = false;

	WaitForSeconds timeSkill;
	float[] dmgSkill = {10, 15,20,25,30,35,40,45,50,55,60,65,70,80};
	public float[] dmgBall = {10, 15,20,25,30,35,40,45,50,55,60,65,70,75};

	Transform mTransform;

	public bool isAllowAttack = true;
	public int countBall = 5;
	void Awake(){
		mTransform = gameObject.transform;
		animSkill10 = skillShip10.GetComponent<Animator>();
		timeSkill = new WaitForSeconds (5f);
		timeFxBullet = new WaitForSeconds (0.2f);
	}

	void OnEnable(){
		
		animSkill10.Play ("SkillGun10Start");
		isAllowAttack = true;
		StartCoroutine (WaitReActiveSkill ());
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	WaitForSeconds timeFxBullet;
	IEnumerator WaitAttackSkill(){
		
		// Without isRelife no ball fires and countBall stays the same, so the loop keeps waiting.
		// The break limits firing to one ball per interval, so a full set of five takes five
		// intervals to empty.
		yield return timeSkill;
		if (isRelife) {
			foreach (GameObject ball in ballShip10) {
				if (ball.activeInHierarchy) {
					// levelBull indexes dmgSkill directly, so it must stay within 0 to 13.
					FireSkill (ball.transform.position, dmgSkill [PlayerController.Instance.levelBull]);

					ball.SetActive (false);
					countBall--;
					break;
				}
			}
		}
		if(countBall>0){
		StartCoroutine (WaitAttackSkill ());
		}else
			StartCoroutine (WaitReActiveSkill ());
	}

	IEnumerator WaitReActiveSkill(){
		DisableSkill();
		yield return timeSkill;
		ReStartSkill ();
	}

	public void CheckBallState ()
	{
		if(countBall <= 0){
			skillShip10.SetActive (false);
		}
	}


	public void DisableSkill(){
		skillShip10.SetActive (false);
		for (int i = 0; i < 5; i++) {
			ballShip10 [i].SetActive (true);
		}
		countBall = 5;
	}

	public void ChangeLife ()
	{
		StopAllCoroutines ();
		// countBall is not reset here, so the restarted loop continues with whatever balls remain,
		// now at the shorter interval.
		timeSkill = new WaitForSeconds (4f);
		if(!isRelife){
			isRelife = true;
		}
		for (int i = 0; i < 5; i++) {
			ballShip10 [i].GetComponent<Image> ().sprite = sprBallSkin2;
		}
		StartCoroutine (ShowFxRelife ());

		animShip10.enabled = true;

		ReStartSkill ();
	}

	public void StopSkill(){
		StopAllCoroutines ();
	}
	public void ReStartSkill(){
		skillShip10.SetActive (true);
		StartCoroutine (WaitAttackSkill ());
	}

	IEnumerator ShowFxRelife(){
		// Attacks are blocked for the first 1.5 s of the effect, and the effect stays visible for
		// one more timeSkill after that.
		isAllowAttack = false;
		fxRelife.SetActive (true);
		StartCoroutine (PlaySoundRelife ());
		yield return new WaitForSeconds (1.5f);
		isAllowAttack = true;
		yield return timeSkill;
		fxRelife.SetActive (false);
	}

	IEnumerator PlaySoundRelife(){
		
		Singleton<SoundManager>.Instance.PlaySoundFx (GAMESTATE.SOUND_BOMB);
		yield return new WaitForSeconds(0.35f);
		Singleton<SoundManager>.Instance.PlaySoundFx (GAMESTATE.SOUND_TRANSFORM10);
	}

	void FireSkill (Vector3 posFire, float dmg)
	{
		int levelPower = PlayerPrefs.GetInt ("PowerUpShip"+10, 0);
		var bullet = PoolUtils.Spawn<BulletController>("BullPlayer",posFire, Quaternion.Euler(Vector3.zero));
		float dmgPlayer = dmg;
		// Each power-up level adds 9% of the base damage: dmg 20 at level 3 gives 20 + 3*9*20/100
		// = 25.4.
		dmgPlayer += levelPower * 9 * dmg / 100f;
	
		bullet.setBull (56, 14, dmgPlayer,17);
	}

}
