/*
 * Decides what a destroyed enemy or stone drops, and drives the falling bonus pickup.
 * GetRandomType and GetRandomTypeForStone return a ship index (the ShipType value minus one), -1
 * for no drop, or 20. They share GetUnlockedShips and IsDropBonusTimePass, which reads the last
 * ship spawn time kept in GameContext. Once a bonus is spawned, SetType picks its sprite and
 * clamps its x position. Update then moves it down and despawns it below y = -10, and
 * OnTriggerEnter2D applies it to the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusController : MonoBehaviour
{
	/// <summary>
	/// The indices below select entries in sprites; indices 0 to 9 also index
	/// GAMESTATE.turnDropSpaceShip in SetType.
	/// </summary>
	public const int SHIP_1_INDEX = 0;

	public const int SHIP_2_INDEX = 1;

	public const int SHIP_3_INDEX = 2;

	public const int SHIP_4_INDEX = 3;

	public const int SHIP_5_INDEX = 4;

	public const int SHIP_6_INDEX = 5;

	public const int SHIP_7_INDEX = 6;

	public const int SHIP_8_INDEX = 7;

	public const int SHIP_9_INDEX = 8;

	public const int SHIP_10_INDEX = 9;

	public const int BULLET_ITEM_INDEX = 10;

	public const int SUPER_ITEM_INDEX = 11;

	public int type;

	public Sprite[] sprites;

	private SpriteRenderer render;

	public float speed;

	private bool super;

	private int totalShip;

	private Transform mTransform;

	private PlayerController mPlayerController;

	private Player mPlayer;

	private Vector3 posLeftBorder;

	private Vector3 posRightBorder;

	public float minDropDuration = 4f;

	private void Awake()
	{
		mTransform = base.transform;
		mPlayerController = Object.FindObjectOfType<PlayerController>();
		mPlayer = Object.FindObjectOfType<Player>();
	}

	/// <summary>
	/// Builds one flag per ship slot 1 to 10, stored at index 0 to 9. Full-skill PvP unlocks all
	/// ten; otherwise the first three are always 1 and the rest come from the saved upgrade prefs.
	/// </summary>
	public static List<int> GetUnlockedShips()
	{
		List<int> list = new List<int>();
		int lastIndex = BULLET_ITEM_INDEX;
		if (ItemManager.isPvpFullSkill)
		{
			for (int i = 1; i <= lastIndex; i++)
			{
				list.Add(1);
			}
		}
		else
		{
			list.Add(1);
			list.Add(1);
			list.Add(1);
			for (int j = 4; j <= lastIndex; j++)
			{
				if (Rentmanager._is_count_time && GAMESTATE.isPvP)
				{
					// Skipping the rented slot makes the list nine entries long, so every later
					// slot moves down one position.
					if (j != Rentmanager.instance._current_minirent.index)
					{
						list.Add(PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(j)));
					}
				}
				else
				{
					list.Add(PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(j)));
				}
			}
		}
		return list;
	}

	public void CheckRentGun(int _index)
	{
	}

	public static int GetRandomType(int typeBullet, int levelBullet, float duration)
	{
		bool flag = true;
		// The flag stays true only when the bullet level reaches 9 plus the saved LimitPower for
		// this bullet type (type + 1 in the key). For example, a limit of 2 needs level 11.
		if (levelBullet < 9 + PlayerPrefs.GetInt("LimitPower" + (typeBullet + 1)))
		{
			flag = false;
		}
		int result = 20;
		// The first campaign level and special mode never drop ships and always return 20.
		if ((GameManager.levelScene == 0 && GameManager.Instance.isCampaign) || ItemManager.isSpecialMode)
		{
			result = 20;
			return result;
		}
		// num runs from 0 to 99, so 40 to 99 (60%) take the ship branch and 0 to 39 return 20.
		int num = Random.Range(0, 100);
		List<int> unlockedShips = GetUnlockedShips();
		// A boss campaign or a maxed bullet skips the roll and tries for a ship whenever the
		// cooldown has passed; before that, the result is -1.
		if (GameManager.Instance.bossCampaign || flag)
		{
			if (IsDropBonusTimePass(duration))
			{
				RandomBonusManager randomBonusManager = new RandomBonusManager(unlockedShips);
				ShipType randomShip = randomBonusManager.GetRandomShip(typeBullet + 1);
				if (randomShip != ShipType.NoThing)
				{
					// Each returned index is one below its ShipType value, and NoThing gives -1.
					return (int)randomShip - 1;
				}
				return -1;
			}
			result = -1;
		}
		else if (num > 39)
		{
			if (IsDropBonusTimePass(duration))
			{
				RandomBonusManager randomBonusManager2 = new RandomBonusManager(unlockedShips);
				ShipType randomShip2 = randomBonusManager2.GetRandomShip(typeBullet + 1);
				if (randomShip2 != ShipType.NoThing)
				{
					return (int)randomShip2 - 1;
				}
				return -1;
			}
			result = -1;
		}
		else
		{
			result = 20;
		}
		return result;
	}

	public static int GetRandomTypeForStone(int typeBullet, int levelBullet, float duration)
	{
		bool flag = true;
		if (levelBullet < 9 + PlayerPrefs.GetInt("LimitPower" + (typeBullet + 1)))
		{
			flag = false;
		}
		int result = 20;
		// Unlike GetRandomType, level 0 blocks drops here whether or not this is a campaign.
		if ((GameManager.levelScene == 0) || ItemManager.isSpecialMode)
		{
			result = 20;
			return result;
		}
		List<int> unlockedShips = GetUnlockedShips();
		if (GameManager.Instance.bossCampaign || flag)
		{
			if (IsDropBonusTimePass(duration))
			{
				RandomBonusManager randomBonusManager = new RandomBonusManager(unlockedShips);
				ShipType randomShip = randomBonusManager.GetRandomShip(typeBullet + 1);
				if (randomShip != ShipType.NoThing)
				{
					return (int)randomShip - 1;
				}
				return -1;
			}
			result = -1;
		}
		else
		{
			// Only rolls below 39 (39%) try for a ship; the rest return 20, which reverses the
			// split used in GetRandomType.
			float num = Random.Range(0, 100);
			if (num < 39f)
			{
				if (IsDropBonusTimePass(duration))
				{
					RandomBonusManager randomBonusManager2 = new RandomBonusManager(unlockedShips);
					ShipType randomShip2 = randomBonusManager2.GetRandomShip(typeBullet + 1);
					if (randomShip2 != ShipType.NoThing)
					{
						return (int)randomShip2 - 1;
					}
					return -1;
				}
				result = -1;
			}
			else
			{
				result = 20;
			}
		}
		return result;
	}

	public static bool IsDropBonusTimePass(float duration)
	{
		// realtimeSinceStartup ignores timeScale. For example, with the last spawn at 100 s and a
		// duration of 4, the cooldown passes from 104 s.
		if (Time.realtimeSinceStartup - TSingleton<GameContext>.Instance.lastSpawShipTime >= duration)
		{
			return true;
		}
		return false;
	}

	private void Update()
	{
		// Items 10 and 11 fall at the base speed; ships fall 10% faster.
		if (type == 10 || type == 11)
		{
			mTransform.Translate(Vector3.down * Time.deltaTime * speed);
		}
		else
		{
			mTransform.Translate(Vector3.down * Time.deltaTime * speed * 1.1f);
		}
		if (mTransform.position.y <= -10f)
		{
			PoolUtils.Despawn(mTransform, 0f);
		}
	}

	public void SetType(int typeBonus)
	{
		// Each ship drop is counted per ship index before the type is stored.
		if (typeBonus >= 0 && typeBonus <= 9)
		{
			GAMESTATE.turnDropSpaceShip[typeBonus]++;
		}
		type = typeBonus;
		if (typeBonus >= 20)
		{
			// Values from 20 upward count back from the end of sprites: 20 gives sprites.Length -
			// 2 and 21 gives sprites.Length - 3.
			type = sprites.Length - (typeBonus - 18);
		}
		render = GetComponent<SpriteRenderer>();
		// A negative type keeps whatever sprite is already shown.
		if (type >= 0)
		{
			render.sprite = sprites[type];
		}
		// A bonus at x ±3.7 or beyond is moved in to ±3.6, keeping its y.
		if (mTransform.position.x >= 3.7f)
		{
			posRightBorder.Set(3.6f, mTransform.position.y, 0f);
			mTransform.position = posRightBorder;
			return;
		}
		if (mTransform.position.x <= -3.7f)
		{
			posLeftBorder.Set(-3.6f, mTransform.position.y, 0f);
			mTransform.position = posLeftBorder;
		}
	}

	public void SuperPower()
	{
		super = true;
		// Rolls 51 to 99 (49 of 100) give item 11 and the other 51 give item 10.
		int num = Random.Range(0, 100);
		if (num > 50)
		{
			type = 11;
		}
		else
		{
			type = 10;
		}
		render = GetComponent<SpriteRenderer>();
		render.sprite = sprites[type];
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			int num = 10;
			// Matching the bullet type in use, or taking item 10, raises the bullet level by one.
			// Any other type except 11 switches the player's ship, and in PvP modes it sends the
			// new ship and its skill.
			if (mPlayerController.typeBull == type || type == num)
			{
				mPlayerController.LevelBullUp(1);
			}
			else if (type != 11)
			{
				mPlayerController.UpdateLevelBull(type);
				mPlayer.ChangePlayer(type);
				if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
				{
					// ownedShip is stored one above typeBull.
					PvPGameManager.playerData.ownedShip = mPlayerController.typeBull + 1;
					PvPGameManager.playerData.shipSkill = RoomManager.GetSkillSpaceShip(mPlayerController.typeBull);
					TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
				}
			}
			// Item 11 leaves the bullet unchanged and grants the player's super power.
			if (type == 11)
			{
				mPlayer.SuperPower();
			}
			if (SingletonGame<PowerController>.Instance != null)
			{
				SingletonGame<PowerController>.Instance.UpdateText();
			}
			Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
			mPlayer.SpawEffectTakeBonus();
			PoolUtils.Despawn(mTransform, 0f);
		}
	}
}
