/*
 * One slot in an event exchange shop that trades event coins, priced at acoinexchange, for a
 * reward chosen by task. review shows the exchageDone object in place of the slot when the slot is
 * already claimed or its item is already owned. Otherwise it shows the deactive overlay while
 * currentAcoin is below the price. ClickExchange checks the stored coin balance, marks the slot
 * claimed, grants the task's reward, and calls exchange. exchange stores the new balance and
 * passes it to manager.reload.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Firebase.Database;

public class ExchangeAward : MonoBehaviour
{
	public Text AcoinExchange;
	public int acoinexchange;
	public int currentAcoin;
	public GameObject deactive;
	public GameObject exchageDone;
	public Manager manager;
	public int task;

	void Start()
	{
		AcoinExchange.text = acoinexchange.ToString();
	}

	void OnEnable()
	{
		// The price label is refreshed on every enable as well as at Start.
		AcoinExchange.text = acoinexchange.ToString();
	}

	public void exchange()
	{
		// The price is subtracted from currentAcoin, not from the stored balance, so currentAcoin
		// must hold the current balance. Example: 25000 - 20000 stores 5000 under "coin" plus the
		// event name.
		int newacon = currentAcoin - acoinexchange;

		PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, newacon);
		Debug.Log(newacon);
		manager.reload(newacon);
	}

	public void review()
	{
		// The claim key joins "PackEvent", the event name and the price, so claims are tracked per
		// event and per price. A missing key reads 0, meaning unclaimed.
		if (PlayerPrefs.GetInt("PackEvent" + GAMESTATE.nameEvent + acoinexchange) == 0)
		{
			if (currentAcoin < acoinexchange)
			{
				deactive.SetActive(true);
			}
			else
			{
				deactive.SetActive(false);
			}
		}
		else
		{
			exchageDone.SetActive(true);
			this.gameObject.SetActive(false);
		}

		// Even without the claim flag, the slots priced 20000, 30000 and 50000 are hidden once
		// super wing 2, Skin22 or Skin81 is owned, which are the items tasks 8 to 10 grant.
		switch (acoinexchange)
		{
			case 20000:
				if (Singleton<ItemManager>.Instance.GetSuperWing(2) == 1)
				{
					exchageDone.SetActive(true);
					this.gameObject.SetActive(false);
				}
				break;
			case 30000:
				if (PlayerPrefs.GetInt("Skin22") == 1)
				{
					exchageDone.SetActive(true);
					this.gameObject.SetActive(false);
				}
				break;
			case 50000:
				if (PlayerPrefs.GetInt("Skin81") == 1)
				{
					exchageDone.SetActive(true);
					this.gameObject.SetActive(false);
				}
				break;
		}
	}

	public void ClickExchange()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// The gate reads the stored balance. The claim flag is written before the reward, so a
		// task outside 1 to 10 marks the slot claimed without granting anything or deducting
		// coins.
		if (PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent) >= acoinexchange)
		{

			Singleton<AnalysticManager>.Instance.CollectAwardEvent(task);
			PlayerPrefs.SetInt("PackEvent" + GAMESTATE.nameEvent + acoinexchange, 1);

			switch (task)
			{
				case 1:
					Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.Event);
					ItemManager.numPower += 1;
					Singleton<ItemManager>.Instance.UpdateNumPower(false);
					exchange();
					// ShowItem takes parallel arrays: the first holds reward ids and the second
					// holds the matching amounts, in the same order.
					UIRewardAll.instance.ShowItem(new int[] { 1, 3 }, new int[] { 1000, 1 });
					break;
				case 2:
					Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.Event);
					ItemManager.numBoom += 2;
					Singleton<ItemManager>.Instance.UpdateNumBoom(false);
					exchange();
					UIRewardAll.instance.ShowItem(new int[] { 2, 33 }, new int[] { 2, 2 });
					break;
				case 3:
					Singleton<GoldInapp>.Instance.UpdateGold(4000, CollectGold.Event);
					ItemManager.numShield += 3;
					Singleton<ItemManager>.Instance.UpdateNumShield(false);
					exchange();
					UIRewardAll.instance.ShowItem(new int[] { 1, 5 }, new int[] { 4000, 3 });
					break;
				case 4:
					Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.Event);
					ItemManager.numLife += 5;
					Singleton<ItemManager>.Instance.UpdateNumLife(false);
					exchange();
					UIRewardAll.instance.ShowItem(new int[] { 2, 6 }, new int[] { 5, 5 });
					break;
				case 5:
					Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.Event);
					Singleton<GoldInapp>.Instance.UpdateCrystal(10, CollectCrystal.Event);
					exchange();
					UIRewardAll.instance.ShowItem(new int[] { 2, 1 }, new int[] { 10, 10000 });
					break;
				case 6:
					Singleton<GoldInapp>.Instance.UpdateCrystal(15, CollectCrystal.Event);
					Singleton<ItemManager>.Instance.AddNormalChest(2);
					exchange();
					UIRewardAll.instance.ShowItem(new int[] { 2, 24 }, new int[] { 15, 2 });
					break;
				case 7:
					Singleton<GoldInapp>.Instance.UpdateCrystal(30, CollectCrystal.Event);
					Singleton<ItemManager>.Instance.AddEpicChest(2);
					exchange();
					UIRewardAll.instance.ShowItem(new int[] { 2, 25 }, new int[] { 30, 2 });
					break;
				case 8:
					// Tasks 8 to 10 grant a cosmetic and confirm with a localized done dialog
					// instead of the reward panel. For task 8, the balance is written before the
					// wing is set and equipped.
					exchange();
					Singleton<ItemManager>.Instance.SetSuperWing(2, 1);
					Singleton<ItemManager>.Instance.SetSuperWingUsing(2);
					ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done));
					break;
				case 9:
					PlayerPrefs.SetInt("Skin22", 1);
					exchange();
					ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done));
					break;
				case 10:
					PlayerPrefs.SetInt("Skin81", 1);
					exchange();
					ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_done));
					break;
			}
		}
	}
}
