/*
 * While the boss-world flag is set, plays the transform sound every five seconds by restarting its
 * own Start coroutine. Disabling the object during a boss fight sets the game state to WaitWin.
 */
using System.Collections;
using UnityEngine;

public class BossCampain : MonoBehaviour
{
	private WaitForSeconds waitSound;

	private void Awake()
	{
		waitSound = new WaitForSeconds(5f);
	}

	private IEnumerator Start()
	{
		yield return waitSound;
		if (GameManager.Instance.isBossWorld)
		{
			Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_TRANSFORM10);
			StartCoroutine(Start());
		}
	}

	private void OnDisable()
	{
		if (GameManager.Instance.bossCampaign || GameManager.Instance.isBossWorld)
		{
			GameManager.state = GameManager.State.WaitWin;
		}
	}
}
