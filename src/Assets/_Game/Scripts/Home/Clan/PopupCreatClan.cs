/*
 * Form for founding a clan, where the player picks an avatar, name, description, minimum level and
 * joining fee before submitting. The level and the fee are chosen by stepping an index through
 * reqLevel and reqGol with paired arrow buttons, and CheckReqLevel and CheckJoinGold hide the
 * arrow at either end of its list. Creat checks for 50,000 gold and 5 crystals (15 for avatar type
 * 1), requires a name, and passes the values to ClanHomeManager.CreatClan. Avatar picking opens
 * ClanHomeManager's PopupChooseAvatar, and ChangeAvatar(int, int) applies an image and toggles the
 * shine effect by type.
 */
using System;
using System.Collections.Generic;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopupCreatClan : PopupClan
{
	public InputField clanName;

	public InputField descripttion;

	public Text requirelevel;

	public Text feeJoint;

	public Button btnCreat;

	public Button btnChangeAvatar;

	public int Avatar;

	public int typeAvatar;

	public Image avatar;

	public Text notiText;

	public GameObject notiOb;

	/// <summary>
	/// Allowed minimum levels in steps of 10, built in Start from the saved player level.
	/// </summary>
	public List<int> reqLevel = new List<int>();

	/// <summary>
	/// Joining fees by index. joinFeeValue selects one, from 0 at index 0 up to 100,000 at index
	/// 10.
	/// </summary>
	private int[] reqGol = new int[11]
	{
		0,
		10000,
		20000,
		30000,
		40000,
		50000,
		60000,
		70000,
		80000,
		90000,
		100000
	};

	public Button btnTraiLevel;

	public Button btnPhaiLevel;

	public Button btnTraiJoinFee;

	public Button btnPhaiJoinFee;

	private _2dxFX_Shiny_Reflect effect;

	public int reqLevelValue;

	public int joinFeeValue;

	public void OnEnable()
	{
		// Random.Range with ints excludes the upper bound, so a freshly enabled form starts on a
		// type 0 avatar numbered 0 to 19.
		int num2 = (Avatar = UnityEngine.Random.Range(0, 20));
		typeAvatar = 0;
		btnChangeAvatar.image.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(num2, 0);
		// The effect is looked up here, so a ChangeAvatar call before the first enable finds it
		// null and leaves the effect as it is.
		effect = avatar.gameObject.GetComponent<_2dxFX_Shiny_Reflect>();
	}

	private void ClickBtnPhaiLevel()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		reqLevelValue++;
		// Only the label holds the chosen level, and Creat parses it back from this text instead
		// of using the index.
		requirelevel.text = reqLevel[reqLevelValue].ToString();
		CheckReqLevel();
	}

	private void ClickBtTraiLevel()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		reqLevelValue--;
		requirelevel.text = reqLevel[reqLevelValue].ToString();
		CheckReqLevel();
	}

	private void ClickBtnPhaiJoin()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		joinFeeValue++;
		// N0 adds thousands separators and no decimals, so 20000 shows as 20,000 in an English
		// culture.
		feeJoint.text = reqGol[joinFeeValue].ToString("N0");
		CheckJoinGold();
	}

	private void ClickBtTraiJoin()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		joinFeeValue--;
		feeJoint.text = reqGol[joinFeeValue].ToString("N0");
		CheckJoinGold();
	}

	private void CheckReqLevel()
	{
		int count = reqLevel.Count;
		// With no entries both arrows are hidden. Otherwise the left arrow hides at index 0 and
		// the right arrow hides at the last index.
		if (count < 1)
		{
			btnTraiLevel.gameObject.SetActive(false);
			btnPhaiLevel.gameObject.SetActive(false);
		}
		else if (reqLevelValue <= 0)
		{
			btnTraiLevel.gameObject.SetActive(false);
			btnPhaiLevel.gameObject.SetActive(true);
		}
		else if (reqLevelValue >= count - 1)
		{
			btnTraiLevel.gameObject.SetActive(true);
			btnPhaiLevel.gameObject.SetActive(false);
		}
		else
		{
			btnTraiLevel.gameObject.SetActive(true);
			btnPhaiLevel.gameObject.SetActive(true);
		}
	}

	private void CheckJoinGold()
	{
		int num = reqGol.Length;
		if (joinFeeValue <= 0)
		{
			btnTraiJoinFee.gameObject.SetActive(false);
			btnPhaiJoinFee.gameObject.SetActive(true);
		}
		else if (joinFeeValue >= num - 1)
		{
			btnTraiJoinFee.gameObject.SetActive(true);
			btnPhaiJoinFee.gameObject.SetActive(false);
		}
		else
		{
			btnTraiJoinFee.gameObject.SetActive(true);
			btnPhaiJoinFee.gameObject.SetActive(true);
		}
	}

	public override void Start()
	{
		base.Start();
		// Both labels start at 0 to match index 0 of both lists.
		feeJoint.text = "0";
		requirelevel.text = "0";
		clanName.onEndEdit.AddListener(delegate
		{
			notiOb.SetActive(false);
		});
		// Pressing a field shows its input hint, and the onEndEdit listeners hide it again.
		clanName.gameObject.AttachEventTrigger(LogNotice, "Fewer than 20 characters and no special characters are allowed ", EventTriggerType.PointerDown);
		descripttion.onEndEdit.AddListener(delegate
		{
			notiOb.SetActive(false);
		});
		descripttion.gameObject.AttachEventTrigger(LogNotice, "< 200 characters", EventTriggerType.PointerDown);
		btnChangeAvatar.onClick.AddListener(ChangeAvatar);
		btnCreat.onClick.AddListener(Creat);
		btnTraiLevel.onClick.AddListener(ClickBtTraiLevel);
		btnPhaiLevel.onClick.AddListener(ClickBtnPhaiLevel);
		btnTraiJoinFee.onClick.AddListener(ClickBtTraiJoin);
		btnPhaiJoinFee.onClick.AddListener(ClickBtnPhaiJoin);
		int @int = PlayerPrefs.GetInt("Level", 0);
		// The saved level is rounded down to a multiple of 20 and halved. For example, level 47
		// gives 47 / 20 * 10 = 20, so the list is 0, 10, 20. Below level 20, only 0 is offered.
		@int = @int / 20 * 10;
		// The list is appended without being cleared first, which relies on Start running once per
		// component.
		for (int i = 0; i <= @int; i += 10)
		{
			reqLevel.Add(i);
		}
		CheckReqLevel();
		CheckJoinGold();
	}

	private void LogNotice(string notice)
	{
		notiOb.SetActive(true);
		notiText.text = notice;
	}

	private void Creat()
	{
		int num = 5;
		if (typeAvatar == 1)
		{
			num = 15;
		}
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// Gold is checked first, then crystals, then the name. Nothing is deducted in this method.
		if (Singleton<GoldInapp>.Instance.CheckGold(50000))
		{
			if (Singleton<GoldInapp>.Instance.CheckCrystal(num))
			{
				string text = clanName.text;
				if (string.IsNullOrEmpty(text))
				{
					SingletonPopup<DialogConfirm>.Instance.Show("You must enter your Clan's name", null, null, "Clan");
					return;
				}
				string text2 = descripttion.text;
				// A failed parse leaves the level at 0.
				int.TryParse(requirelevel.text, out var result);
				int point = reqGol[joinFeeValue];
				Singleton<ClanHomeManager>.Instance.CreatClan(text, text2, result, point, Avatar, typeAvatar);
			}
			else
			{
				SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), delegate
				{
					SingletonPopup<DialogInapp>.Instance.Show(0, true);
				}, null, "Clan");
			}
		}
		else
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate
			{
				SingletonPopup<DialogInapp>.Instance.Show(0, true);
			}, null, "Clan");
		}
	}

	public void ChangeAvatar(int image, int type)
	{
		avatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(image, type);
		// Type 0 turns the shine off and any other type turns it on. The null checks cover an
		// avatar without the component or a call made before OnEnable.
		if (type == 0)
		{
			if (effect != null)
			{
				effect.enabled = false;
			}
		}
		else if (effect != null)
		{
			effect.enabled = true;
		}
		Avatar = image;
		typeAvatar = type;
	}

	private void CheckLevelRequired(InputField _inputField)
	{
		int @int = PlayerPrefs.GetInt("Level", 0);
		int.TryParse(_inputField.text, out var result);
		// Caps the typed level at half the saved level, so level 45 allows at most 22.
		if (result > @int / 2)
		{
			_inputField.text = (@int / 2).ToString();
		}
	}

	private void CheckReqFeeJoin(string _inputField)
	{
		notiOb.SetActive(false);
		int.TryParse(_inputField, out var num);
		// Rounds the fee down to whole thousands, so 12345 becomes 12000. Text that does not parse
		// becomes 0.
		int num2 = num / 1000;
		num2 *= 1000;
		feeJoint.text = num2.ToString();
	}

	private void ChangeAvatar()
	{
		// The chooser opens preset to the current avatar and type.
		Singleton<ClanHomeManager>.Instance.PopupChooseAvatar.gameObject.SetActive(true);
		Singleton<ClanHomeManager>.Instance.PopupChooseAvatar.Show(Avatar, typeAvatar);
	}
}
