using UnityEngine;

// A falling drone bonus from a killed enemy or stone: the player who catches it gets that drone for this game.
public class BonusMiniController : MonoBehaviour
{
	public int type;

	public Sprite[] sprites;

	public float speed = 2f;

	private Transform mTransform;

	private void Awake()
	{
		mTransform = base.transform;
	}

	// typeMini: the drone's index among the player's drones, from 0.
	public void SetType(int typeMini)
	{
		type = typeMini;
		SpriteRenderer render = GetComponent<SpriteRenderer>();
		if (render != null && type >= 0 && type < sprites.Length)
		{
			render.sprite = sprites[type];
		}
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
			Player.Instance.ChangeMiniShip(type + 1);
			Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
			PoolUtils.Despawn(mTransform, 0f);
		}
	}
}
