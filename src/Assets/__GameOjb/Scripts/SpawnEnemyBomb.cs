/*
 * Spawns pooled EnemyBomb enemies at random times, but only while the special skin is active;
 * StopAction ends the spawn loop and StartAction starts it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnEnemyBomb : MonoBehaviour {

	public static SpawnEnemyBomb instance;

	Vector3 posSpawn;

	Transform mTransform;

	float randomTime;
	WaitForSeconds waitTime;
	// Use this for initialization
	void Awake () {
		instance = this;
		mTransform = gameObject.transform;
	}

	void Start(){
		StartAction ();
	}
	public void StopAction(){
		StopAllCoroutines ();
	}

	public void StartAction(){
		if (ItemManager.isSpecialSkin) {
			StartCoroutine (WaitSpawnBomb ());
		}
		Debug.Log ("STart");
	}

	float randomPosX;
	/// <summary>
	/// Each cycle picks a 0–7 s delay and an x in [-3.2, 3.2] at this object's height before
	/// waiting, then spawns and schedules the next cycle.
	/// </summary>
	IEnumerator WaitSpawnBomb(){
		randomTime = Random.Range (0f,7f);
		waitTime = new WaitForSeconds (randomTime);
		randomPosX = Random.Range (-3.2f, 3.2f);
		posSpawn.Set(randomPosX,mTransform.position.y,0f);
		yield return waitTime;

		Enemy enemyBomb = PoolUtils.Spawn<Enemy>("EnemyBomb", posSpawn, Quaternion.identity);

		StartCoroutine (WaitSpawnBomb ());
	}
}
