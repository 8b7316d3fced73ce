/*
 * Runs the chest screen: opening normal and epic chests, buying them with crystals, and a cooldown
 * after each opening. Start sets the cooldown length, wires the buttons and restores any running
 * countdowns from end times kept in PlayerPrefs. Update redraws the countdowns each frame and
 * re-enables an open button when its countdown ends. Opening a chest stores a new end time, takes
 * one chest and starts WaitShowItem, which grants and reveals one slot at a time through
 * RandomSlotChest. ClickClose works only after the last slot is revealed, and then resets the
 * slots; CheckStateOpen refreshes buttons and counters after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIChestController : MonoBehaviour
{
	public UIChestController()
	{
	}

	private void Start()
	{
		// The cooldown is in hours: 0.5 by default, 0.25 with the subscription flag. The VIP check
		// comes second, so VIP 11 or more gives 0 even with the subscription. With 0, the stored
		// end time is the moment of opening and Update ends the countdown on the next frame.
		bool flag = PlayerPrefs.GetInt("Legendary_Subscription") == 1;
		if (flag)
		{
			this.timeCountDownOpenChest = 0.25f;
		};
		bool flag2 = PlayerPrefs.GetInt("Vip", 0) >= 11;
		if (flag2)
		{
			this.timeCountDownOpenChest = 0f;
		};
		this.btnOpenNormal.onClick.AddListener(delegate()
		{
			this.ClickOpenNormal();
		});
		this.btnOpenEpic.onClick.AddListener(delegate()
		{
			this.ClickOpenEpic();
		});
		this.btnBuyNormal.onClick.AddListener(delegate()
		{
			this.ClickBuyNormal();
		});
		this.btnBuyEpic.onClick.AddListener(delegate()
		{
			this.ClickBuyEpic();
		});
		this.btnCloseItem.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ClickClose));
		// UpdateTime must run before the two checks below, which decide from the restored end
		// times whether each countdown is still running after the screen reopens or the app
		// restarts.
		this.UpdateTime();
		bool flag3 = this.countDownEpic.TotalSeconds > 0.0;
		if (flag3)
		{
			this.timeEpic.SetActive(true);
			this.startCountEpic = true;
		}
		else
		{
			this.timeEpic.SetActive(false);
		};
		bool flag4 = this.countDownNormal.TotalSeconds > 0.0;
		if (flag4)
		{
			this.timeNormal.SetActive(true);
			this.startCountNormal = true;
		}
		else
		{
			this.timeNormal.SetActive(false);
		};
		// timeWait is shared by every reveal step and by ShowAnimGetPiece, so it must exist before
		// any chest is opened.
		this.timeWait = new WaitForSeconds(1f);
		// Runs after the startCount flags are set, because a running countdown keeps that chest's
		// open button disabled.
		this.CheckStateOpen();
		base.StartCoroutine(this.WaitOffAnim());
	}

	/// <summary>
	/// Recomputes both countdowns as stored end time minus now; an end stored as 14:30 read at
	/// 14:10 gives 00:20:00. A missing key falls back to now itself, so the result is zero or just
	/// below, which Start and Update treat as not counting.
	/// </summary>
	private void UpdateTime()
	{
		this._S_time_remaing_NormalChest = this.ReadTimestamp("CountDownNormalChest", Singleton<TimeFromToGoogle>.Instance.Now());
		this.countDownNormal = this._S_time_remaing_NormalChest - Singleton<TimeFromToGoogle>.Instance.Now();
		this._S_time_remaing_EpicChest = this.ReadTimestamp("CountDownEpicChest", Singleton<TimeFromToGoogle>.Instance.Now());
		this.countDownEpic = this._S_time_remaing_EpicChest - Singleton<TimeFromToGoogle>.Instance.Now();
	}

	/// <summary>
	/// A countdown advances only while its startCount flag is set. The &gt; 0 test uses the value
	/// from the previous frame before it is recomputed. Once it is zero or less, the flag is
	/// cleared and the timer hidden, so nothing runs for that chest until the next opening.
	/// </summary>
	private void Update()
	{
		bool flag = this.startCountNormal;
		if (flag)
		{
			bool flag2 = this.countDownNormal.TotalSeconds > 0.0;
			if (flag2)
			{
				this.countDownNormal = this._S_time_remaing_NormalChest - Singleton<TimeFromToGoogle>.Instance.Now();
				string str;
				// Each part is padded to two digits and Hours excludes whole days, so 0:05:07 left
				// shows as 00:05:07.
				bool flag3 = this.countDownNormal.Hours < 10;
				if (flag3)
				{
					str = "0" + this.countDownNormal.Hours.ToString();
				}
				else
				{
					str = this.countDownNormal.Hours.ToString();
				}
				string str2;
				bool flag4 = this.countDownNormal.Minutes < 10;
				if (flag4)
				{
					str2 = "0" + this.countDownNormal.Minutes.ToString();
				}
				else
				{
					str2 = this.countDownNormal.Minutes.ToString();
				}
				string str3;
				bool flag5 = this.countDownNormal.Seconds < 10;
				if (flag5)
				{
					str3 = "0" + this.countDownNormal.Seconds.ToString();
				}
				else
				{
					str3 = this.countDownNormal.Seconds.ToString();
				}
				this.txtTimeNormal.text = string.Format("{0}:{1}:{2}", str, str2, str3);
			}
			else
			{
				// When the cooldown ends, the open button comes back only if a normal chest is
				// left; otherwise it keeps the state CheckStateOpen last gave it.
				bool flag6 = Singleton<ItemManager>.Instance.GetNormalChest() > 0;
				if (flag6)
				{
					this.btnOpenNormal.interactable = true;
					this.btnOpenNormal.GetComponent<Image>().sprite = this.sprEnable;
				};
				this.startCountNormal = false;
				this.timeNormal.SetActive(false);
			}
		};
		// Same steps as the normal chest, on the epic fields.
		bool flag7 = this.startCountEpic;
		if (flag7)
		{
			bool flag8 = this.countDownEpic.TotalSeconds > 0.0;
			if (flag8)
			{
				this.countDownEpic = this._S_time_remaing_EpicChest - Singleton<TimeFromToGoogle>.Instance.Now();
				string str4;
				bool flag9 = this.countDownEpic.Hours < 10;
				if (flag9)
				{
					str4 = "0" + this.countDownEpic.Hours.ToString();
				}
				else
				{
					str4 = this.countDownEpic.Hours.ToString();
				}
				string str5;
				bool flag10 = this.countDownEpic.Minutes < 10;
				if (flag10)
				{
					str5 = "0" + this.countDownEpic.Minutes.ToString();
				}
				else
				{
					str5 = this.countDownEpic.Minutes.ToString();
				}
				string str6;
				bool flag11 = this.countDownEpic.Seconds < 10;
				if (flag11)
				{
					str6 = "0" + this.countDownEpic.Seconds.ToString();
				}
				else
				{
					str6 = this.countDownEpic.Seconds.ToString();
				}
				this.txtTimeEpic.text = string.Format("{0}:{1}:{2}", str4, str5, str6);
			}
			else
			{
				bool flag12 = Singleton<ItemManager>.Instance.GetEpicChest() > 0;
				if (flag12)
				{
					this.btnOpenEpic.interactable = true;
					this.btnOpenEpic.GetComponent<Image>().sprite = this.sprEnable;
				};
				this.startCountEpic = false;
				this.timeEpic.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Turns off this object's Animator 0.6 seconds after Start, so the animation stops driving the
	/// screen from then on.
	/// </summary>
	private IEnumerator WaitOffAnim()
	{
		yield return new WaitForSeconds(0.6f);
		this.gameObject.GetComponent<Animator>().enabled = false;
		yield break;
	}

	/// <summary>
	/// Ignored until WaitShowItem sets isClose after the last slot. Only the dialog that is showing
	/// has its slots reset (3 for normal, 5 for epic). countItem goes back to 1 so the next opening
	/// starts at the first slot with the extra first wait.
	/// </summary>
	private void ClickClose()
	{
		bool flag = !this.isClose;
		if (flag)
		{
			return;
		};
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		bool activeInHierarchy = this.dialogItemNormal.activeInHierarchy;
		if (activeInHierarchy)
		{
			for (int i = 0; i < 3; i++)
			{
				this.listItemNormal[i].SetDefault();
			};
			this.dialogItemNormal.SetActive(false);
		};
		bool activeInHierarchy2 = this.dialogItemEpic.activeInHierarchy;
		if (activeInHierarchy2)
		{
			for (int j = 0; j < 5; j++)
			{
				this.listItemEpic[j].SetDefault();
			};
			this.dialogItemEpic.SetActive(false);
		};
		this.countItem = 1;
		this.btnCloseItem.gameObject.SetActive(false);
		Singleton<HomeController>.Instance.isOpenChest = false;
		this.isClose = false;
	}

	/// <summary>
	/// Order matters here. The new end time is written before UpdateTime, which reads it back into
	/// countDownNormal. startCountNormal is set before CheckStateOpen so the open button turns off.
	/// The reveal coroutine waits one second before granting the first reward.
	/// </summary>
	private void ClickOpenNormal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		DailyQuestManager.UpdateData(1, TypeDailyQuest.ENDLESS, 19);
		// Opened at 10:00 with the default 0.5 hours, the end time is 10:30.
		this._S_time_remaing_NormalChest = Singleton<TimeFromToGoogle>.Instance.Now().AddHours(this.timeCountDownOpenChest);
		this.WriteTimestamp("CountDownNormalChest", this._S_time_remaing_NormalChest);
		this.UpdateTime();
		this.startCountNormal = true;
		this.timeNormal.SetActive(true);
		this.dialogItemNormal.SetActive(true);
		base.StartCoroutine(this.WaitShowItem(TypeChest.NormalChest));
		this.btnCloseItem.gameObject.SetActive(true);
		Singleton<ItemManager>.Instance.AddNormalChest(-1);
		Singleton<AnalysticManager>.Instance.ChestNormalOpen();
		this.CheckStateOpen();
	}

	/// <summary>
	/// Same sequence as ClickOpenNormal for the epic chest, whose reveal runs five slots instead of
	/// three.
	/// </summary>
	private void ClickOpenEpic()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		DailyQuestManager.UpdateData(1, TypeDailyQuest.ENDLESS, 19);
		this._S_time_remaing_EpicChest = Singleton<TimeFromToGoogle>.Instance.Now().AddHours(this.timeCountDownOpenChest);
		this.WriteTimestamp("CountDownEpicChest", this._S_time_remaing_EpicChest);
		this.UpdateTime();
		this.startCountEpic = true;
		this.timeEpic.SetActive(true);
		this.dialogItemEpic.SetActive(true);
		base.StartCoroutine(this.WaitShowItem(TypeChest.EpicChest));
		this.btnCloseItem.gameObject.SetActive(true);
		Singleton<ItemManager>.Instance.AddEpicChest(-1);
		Singleton<AnalysticManager>.Instance.ChestEpicOpen();
		this.CheckStateOpen();
	}

	/// <summary>
	/// Costs 8 crystals, checked against the stored TotalCrystal value. With 7 or fewer, nothing is
	/// spent and a confirm dialog appears instead. After a purchase, CheckStateOpen refreshes the
	/// counter and may enable the open button.
	/// </summary>
	private void ClickBuyNormal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		bool flag = PlayerPrefs.GetInt("TotalCrystal", 0) >= 8;
		if (flag)
		{
			Singleton<GoldInapp>.Instance.UpdateCrystal(-8, SpendCrystal.BuyChest);
			Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.Buy);
			int[] itemsRequest = new int[]{ 24 };
			int[] numItemRequest = new int[]{ 1 };
			UIRewardAll.instance.ShowItem(itemsRequest, numItemRequest, false, false, 0, null, 0);
			this.CheckStateOpen();
		}
		else
		{
			// On confirm, SpinController is hidden first; its hide callback then sets
			// ItemManager.isHome and shows DialogInapp with 3.
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate()
			{
				ABIPlugins.SingletonPopup<SpinController>.Instance.Hide(delegate()
				{
					ItemManager.isHome = true;
					ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(3, false);
				});
			}, null, string.Empty);
		}
	}

	/// <summary>
	/// Same as ClickBuyNormal for the epic chest, at 20 crystals.
	/// </summary>
	private void ClickBuyEpic()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		bool flag = PlayerPrefs.GetInt("TotalCrystal", 0) >= 20;
		if (flag)
		{
			Singleton<GoldInapp>.Instance.UpdateCrystal(-20, SpendCrystal.BuyChest);
			Singleton<ItemManager>.Instance.AddEpicChest(1, CollectChest.Buy);
			int[] itemsRequest = new int[]{ 25 };
			int[] numItemRequest = new int[]{ 1 };
			UIRewardAll.instance.ShowItem(itemsRequest, numItemRequest, false, false, 0, null, 0);
			this.CheckStateOpen();
		}
		else
		{
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate()
			{
				ABIPlugins.SingletonPopup<SpinController>.Instance.Hide(delegate()
				{
					ItemManager.isHome = true;
					ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(3, false);
				});
			}, null, string.Empty);
		}
	}

	/// <summary>
	/// An open button is enabled only with at least one chest and no running countdown for it;
	/// disabling changes interactable alone and leaves the sprite as it is. Counters read as the
	/// localized txt_quantity text, a space and the count.
	/// </summary>
	private void CheckStateOpen()
	{
		bool flag = Singleton<ItemManager>.Instance.GetNormalChest() > 0 && !this.startCountNormal;
		if (flag)
		{
			this.btnOpenNormal.interactable = true;
			this.btnOpenNormal.GetComponent<Image>().sprite = this.sprEnable;
		}
		else
		{
			this.btnOpenNormal.interactable = false;
		};
		bool flag2 = Singleton<ItemManager>.Instance.GetEpicChest() > 0 && !this.startCountEpic;
		if (flag2)
		{
			this.btnOpenEpic.interactable = true;
			this.btnOpenEpic.GetComponent<Image>().sprite = this.sprEnable;
		}
		else
		{
			this.btnOpenEpic.interactable = false;
		};
		this.txtNumberNormal.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_quantity") + " " + Singleton<ItemManager>.Instance.GetNormalChest().ToString();
		this.txtNumberEpic.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_quantity") + " " + Singleton<ItemManager>.Instance.GetEpicChest().ToString();
		this.txtPiece.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
	}

	/// <summary>
	/// Reveals one slot per call and chains itself: after filling slot countItem it increments
	/// countItem and starts a new coroutine for the next slot. This goes up to 3 slots for normal
	/// and 5 for epic, then isClose is set. The first slot waits one extra second, so slots appear
	/// about 2, 3, 4... seconds after opening. Each reward is granted by RandomSlotChest before the
	/// reveal wait.
	/// </summary>
	private IEnumerator WaitShowItem(TypeChest typeChest)
	{
		bool flag = this.countItem == 1;
		if (flag)
		{
			yield return this.timeWait;
		};
		// numberItem and isPiece are cleared before RandomSlotChest sets them for this slot.
		this.numberItem = 0;
		Singleton<HomeController>.Instance.isOpenChest = true;
		bool flag2 = typeChest == TypeChest.NormalChest;
		if (flag2)
		{
			this.isPiece = false;
			this.randomItem = this.RandomSlotChest(this.countItem);
			yield return this.timeWait;
			Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS, false);
			// countItem is 1-based, hence the -1. The slot's animator is stopped before its sprite
			// and count appear; SetDefault turns it back on when closing.
			this.listItemNormal[this.countItem - 1].anim.enabled = false;
			this.listItemNormal[this.countItem - 1].SetInfo(this.listSprItem[this.randomItem], this.isPiece);
			this.listItemNormal[this.countItem - 1].txtNumber.gameObject.SetActive(true);
			// Amounts of 1000 or more drop the x and use group separators, so 3000 shows as 3,000
			// in a culture using commas; smaller amounts show as x1.
			bool flag3 = this.numberItem >= 1000;
			if (flag3)
			{
				this.listItemNormal[this.countItem - 1].txtNumber.text = this.numberItem.ToString("N0");
			}
			else
			{
				this.listItemNormal[this.countItem - 1].txtNumber.text = "x" + this.numberItem.ToString();
			};
			this.countItem++;
			bool flag4 = this.countItem <= 3;
			if (flag4)
			{
				base.StartCoroutine(this.WaitShowItem(TypeChest.NormalChest));
			}
			else
			{
				this.isClose = true;
			}
		}
		else
		{
			bool flag5 = typeChest == TypeChest.EpicChest;
			if (flag5)
			{
				this.isPiece = false;
				this.randomItem = this.RandomSlotChest(this.countItem);
				yield return this.timeWait;
				Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS, false);
				this.listItemEpic[this.countItem - 1].anim.enabled = false;
				this.listItemEpic[this.countItem - 1].SetInfo(this.listSprItem[this.randomItem], this.isPiece);
				this.listItemEpic[this.countItem - 1].txtNumber.gameObject.SetActive(true);
				// Here large amounts show as plain digits, such as 3000, without the x.
				bool flag6 = this.numberItem >= 1000;
				if (flag6)
				{
					this.listItemEpic[this.countItem - 1].txtNumber.text = this.numberItem.ToString();
				}
				else
				{
					this.listItemEpic[this.countItem - 1].txtNumber.text = "x" + this.numberItem.ToString();
				};
				this.countItem++;
				bool flag7 = this.countItem <= 5;
				if (flag7)
				{
					base.StartCoroutine(this.WaitShowItem(TypeChest.EpicChest));
				}
				else
				{
					this.isClose = true;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Grants the reward for a slot and returns the listSprItem index of its sprite, setting
	/// numberItem and, for a piece, isPiece. Range(int, int) excludes its upper bound, so the roll
	/// is 1 to 5. Returned indexes reach 14, so listSprItem needs at least 15 sprites. Slots 4 and
	/// 5 are reached only by epic chests. A Slot outside 1 to 5 grants nothing and returns the raw
	/// roll.
	/// </summary>
	public int RandomSlotChest(int Slot)
	{
		int i = UnityEngine.Random.Range(1, 6);
		bool flag = Slot == 1;
		if (flag)
		{
			// Slot 1 gives one of five consumables: the static counter is raised, then the
			// matching ItemManager update is called. Sprites 0 to 4.
			switch (i)
			{
				case 1:
					ItemManager.numPower++;
					Singleton<ItemManager>.Instance.UpdateNumPower(false);
					i = 0;
					this.numberItem = 1;
					break;
				case 2:
					ItemManager.numSuper++;
					Singleton<ItemManager>.Instance.UpdateNumSuper(false);
					i = 1;
					this.numberItem = 1;
					break;
				case 3:
					ItemManager.numShield++;
					Singleton<ItemManager>.Instance.UpdateNumShield(false);
					i = 2;
					this.numberItem = 1;
					break;
				case 4:
					ItemManager.numBoom++;
					Singleton<ItemManager>.Instance.UpdateNumBoom(false);
					i = 3;
					this.numberItem = 1;
					break;
				case 5:
					ItemManager.numLife++;
					Singleton<ItemManager>.Instance.UpdateNumLife(false);
					i = 4;
					this.numberItem = 1;
					break;
			}
		}
		else
		{
			bool flag2 = Slot == 2;
			if (flag2)
			{
				// Slot 2 gives one ship of id 4 to 8, shown with sprite id plus 3 (7 to 11).
				switch (i)
				{
					case 1:
						Singleton<ItemManager>.Instance.AddNumSpaceShip(4, 1);
						i = 7;
						this.numberItem = 1;
						break;
					case 2:
						Singleton<ItemManager>.Instance.AddNumSpaceShip(5, 1);
						i = 8;
						this.numberItem = 1;
						break;
					case 3:
						Singleton<ItemManager>.Instance.AddNumSpaceShip(6, 1);
						i = 9;
						this.numberItem = 1;
						break;
					case 4:
						Singleton<ItemManager>.Instance.AddNumSpaceShip(7, 1);
						i = 10;
						this.numberItem = 1;
						break;
					case 5:
						Singleton<ItemManager>.Instance.AddNumSpaceShip(8, 1);
						i = 11;
						this.numberItem = 1;
						break;
				}
			}
			else
			{
				bool flag3 = Slot == 3;
				if (flag3)
				{
					// Slot 3 gives 1000 to 4000 gold in steps of 1000 on rolls 1 to 4, all with
					// sprite 6, or one piece on 5. A roll of 2 grants 2000 gold, sets numberItem
					// to 2000 and returns 6.
					switch (i)
					{
						case 1:
							Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.Chest);
							i = 6;
							this.numberItem = 1000;
							break;
						case 2:
							Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.Chest);
							i = 6;
							this.numberItem = 2000;
							break;
						case 3:
							Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.Chest);
							i = 6;
							this.numberItem = 3000;
							break;
						case 4:
							Singleton<GoldInapp>.Instance.UpdateGold(4000, CollectGold.Chest);
							i = 6;
							this.numberItem = 4000;
							break;
						case 5:
							Singleton<ItemManager>.Instance.AddPiece(1);
							// The piece counter animation also waits timeWait, so it plays about
							// when this slot is revealed.
							base.StartCoroutine(this.ShowAnimGetPiece());
							i = 14;
							this.numberItem = 1;
							this.isPiece = true;
							break;
					}
				}
				else
				{
					bool flag4 = Slot == 4;
					if (flag4)
					{
						// Slot 4 gives one ship of id 6 to 10 (sprites 9 to 13), sharing ids 6 to
						// 8 with slot 2.
						switch (i)
						{
							case 1:
								Singleton<ItemManager>.Instance.AddNumSpaceShip(6, 1);
								i = 9;
								this.numberItem = 1;
								break;
							case 2:
								Singleton<ItemManager>.Instance.AddNumSpaceShip(7, 1);
								i = 10;
								this.numberItem = 1;
								break;
							case 3:
								Singleton<ItemManager>.Instance.AddNumSpaceShip(8, 1);
								i = 11;
								this.numberItem = 1;
								break;
							case 4:
								Singleton<ItemManager>.Instance.AddNumSpaceShip(9, 1);
								i = 12;
								this.numberItem = 1;
								break;
							case 5:
								Singleton<ItemManager>.Instance.AddNumSpaceShip(10, 1);
								i = 13;
								this.numberItem = 1;
								break;
						}
					}
					else
					{
						bool flag5 = Slot == 5;
						if (flag5)
						{
							// Slot 5 gives 1 to 3 crystals with sprite 5, or a piece on rolls 4
							// and 5, a 2 in 5 chance against 1 in 5 in slot 3.
							switch (i)
							{
								case 1:
									Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.Chest);
									i = 5;
									this.numberItem = 1;
									break;
								case 2:
									Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.Chest);
									i = 5;
									this.numberItem = 2;
									break;
								case 3:
									Singleton<GoldInapp>.Instance.UpdateCrystal(3, CollectCrystal.Chest);
									i = 5;
									this.numberItem = 3;
									break;
								case 4:
									Singleton<ItemManager>.Instance.AddPiece(1);
									base.StartCoroutine(this.ShowAnimGetPiece());
									i = 14;
									this.numberItem = 1;
									this.isPiece = true;
									break;
								case 5:
									Singleton<ItemManager>.Instance.AddPiece(1);
									base.StartCoroutine(this.ShowAnimGetPiece());
									i = 14;
									this.numberItem = 1;
									this.isPiece = true;
									break;
							}
						}
					}
				}
			}
		};
		return i;
	}

	/// <summary>
	/// Waits one second, then refreshes the piece count text and plays the GetPiece state.
	/// </summary>
	private IEnumerator ShowAnimGetPiece()
	{
		yield return this.timeWait;
		this.txtPiece.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
		this.animPiece.Play("GetPiece");
		yield break;
	}

	/// <summary>
	/// Times are kept as the string form of DateTime.ToBinary, which holds the Kind with the ticks.
	/// A missing key reads as "0" and returns defaultValue; a stored value that is not a number
	/// makes Convert.ToInt64 throw FormatException.
	/// </summary>
	private DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		long num = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
		bool flag = num == 0L;
		DateTime result;
		if (flag)
		{
			result = defaultValue;
		}
		else
		{
			result = DateTime.FromBinary(num);
		};
		return result;
	}

	/// <summary>
	/// Counterpart of ReadTimestamp, used with the CountDownNormalChest and CountDownEpicChest
	/// keys.
	/// </summary>
	private void WriteTimestamp(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}

	/// <summary>
	/// These four show or hide each chest type's info panel, with a click sound.
	/// </summary>
	public void OpenAboutNormal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		this.aboutNormal.SetActive(true);
	}

	public void OpenAboutEpic()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		this.aboutEpic.SetActive(true);
	}

	public void CloseAboutNormal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		this.aboutNormal.SetActive(false);
	}

	public void CloseAboutEpic()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		this.aboutEpic.SetActive(false);
	}

	private const int costNormal = 8;

	private const int costEpic = 20;

	public Button btnOpenNormal;

	public Button btnOpenEpic;

	public Button btnBuyNormal;

	public Button btnBuyEpic;

	public Text txtNumberNormal;

	public Text txtNumberEpic;

	public Button btnCloseItem;

	public Sprite sprEnable;

	public Text txtTimeNormal;

	public Text txtTimeEpic;

	public GameObject timeNormal;

	public GameObject timeEpic;

	public Text txtPiece;

	public Animator animPiece;

	public GameObject aboutNormal;

	public GameObject aboutEpic;

	/// <summary>
	/// End times of each cooldown, set on opening and read back by UpdateTime.
	/// </summary>
	private DateTime _S_time_remaing_EpicChest;

	private DateTime _S_time_remaing_NormalChest;

	private TimeSpan countDownEpic;

	private TimeSpan countDownNormal;

	/// <summary>
	/// True while that chest's cooldown runs; CheckStateOpen keeps its open button disabled
	/// meanwhile.
	/// </summary>
	public bool startCountNormal;

	public bool startCountEpic;

	/// <summary>
	/// 1-based number of the slot WaitShowItem reveals next.
	/// </summary>
	private int countItem = 1;

	public GameObject dialogItemNormal;

	public GameObject dialogItemEpic;

	/// <summary>
	/// Need at least 3 and 5 entries, the counts WaitShowItem and ClickClose index.
	/// </summary>
	public List<UIItemChest> listItemNormal;

	public List<UIItemChest> listItemEpic;

	public List<Sprite> listSprItem;

	private int randomItem;

	private WaitForSeconds timeWait;

	/// <summary>
	/// Set after the last slot is revealed; ClickClose does nothing while it is false.
	/// </summary>
	private bool isClose;

	private int numberItem;

	private bool isPiece;

	/// <summary>
	/// Cooldown length in hours, lowered in Start by subscription or VIP level.
	/// </summary>
	private float timeCountDownOpenChest = 0.5f;
}
