using UnityEngine;

// A falling weekly quest item from a killed enemy or stone: the player who catches it adds one to the weekly quest.
public class BonusQuestController : MonoBehaviour
{
	public float speed = 2f;

	private Transform mTransform;

	private void Awake()
	{
		mTransform = base.transform;
	}

	private void Update()
	{
		mTransform.Translate(Vector3.down * Time.deltaTime * speed);
		if (mTransform.position.y <= -10f)
		{
			PoolUtils.Despawn(mTransform, 0f);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			Singleton<ItemManager>.Instance.SetItemWeekyQuest(1);
			Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
			PoolUtils.Despawn(mTransform, 0f);
		}
	}
}
