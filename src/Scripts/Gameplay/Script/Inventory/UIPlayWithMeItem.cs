/*
 * Renders a play-with-me chat invitation and lets the reader join its PvP room. SetAdapter stores
 * the PWMData and channel. It shows either the full card (level, combat power, bet and bet icon)
 * or a compact event line, depending on isOptMessage. OnClickJointPWM checks the player's level,
 * combat power range and currency, then connects, announces the join on the same channel and joins
 * the room by code. isWaitingForOpt makes joining a one-time action per item.
 */
using System;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayWithMeItem : UIMessageBase
{
	public HorizontalLayoutGroup betLayoutGroup;

	public GameObject FullInfoGroup;

	public GameObject pwmRaiseEvent;

	public Text level;

	public Text cp;

	public Text bet;

	public Image betTypeIcon;

	public ImageChange betIcon;

	public RawImage avatar;

	public Button pwmButton;

	private bool isWaitingForOpt = true;

	public PWMData data
	{
		get;
		set;
	}

	public ChannelData channelInfo
	{
		get;
		set;
	}

	public void SetAdapter(ChatUserData user, PWMData data, ChannelData channel, bool isOptMessage, bool isPrivateChannel)
	{
		this.data = data;
		info = user;
		channelInfo = channel;
		this.isPrivateChannel = isPrivateChannel;
		if (isOptMessage)
		{
			FullInfoGroup.SetActive(true);
			pwmRaiseEvent.SetActive(false);
			userInfo.text = string.Format("<color=#fb078b>{0}</color> {1}", user.Nickname, string.Format("{0:hh:mm:ss tt}", DateTime.Now));
			level.text = data.level.ToString();
			cp.text = data.combat.ToString("n0");
			bet.text = "PvP " + data.bet.ToString("n0");
			// ChangeImageUI gets 1 when betType is 0 and 0 otherwise.
			betIcon.ChangeImageUI((data.betType == 0) ? 1 : 0);
		}
		else
		{
			FullInfoGroup.SetActive(false);
			pwmRaiseEvent.SetActive(true);
			userInfo.text = string.Format("{0}", string.Format("{0:hh:mm:ss tt}", DateTime.Now));
		}
		// Invoke looks the method up by name and enables betLayoutGroup 0.1 seconds later, so the
		// string must match ResizeBetLayout.
		Invoke("ResizeBetLayout", 0.1f);
	}

	private void ResizeBetLayout()
	{
		betLayoutGroup.enabled = true;
	}

	public void OnClickJointPWM()
	{
		if (!isWaitingForOpt)
		{
			return;
		}
		// Requires a saved Level of 5 or more; an unset key reads as 0, so new players see the
		// campaign message.
		if (PlayerPrefs.GetInt("Level") < 5)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
		}
		else if (ItemManager.combatPower < data.combat - 100000 || ItemManager.combatPower > data.combat + 100000)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("cp_condition_from_chat"));
		}
		else if ((data.betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(data.bet)) || (data.betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(data.bet)))
		{
			// The item is disabled before connecting, so a second click returns early even while
			// loading is shown.
			DisablePWM();
			Singleton<WaitScene>.Instance.ShowLoading();
			// Inside the connect callback the join message is sent first; then a two-player config
			// with the bet and roomCode is built and the room is joined.
			TSingleton<PvPGameFlowHandler>.Instance.Connect(delegate
			{
				SendJointPWM();
				ItemManager.maxPlayer = 2;
				Singleton<WaitScene>.Instance.HideLoading();
				PvPGameConfig roomInfo = UIQuickPlay1vs1.CreateGameConfig(2, data.bet, data.betType, new int[1] { 100 }, data.roomCode.ToString());
				TSingleton<PvPGameFlowHandler>.Instance.JoinRoomWithCode(roomInfo);
			});
		}
		else
		{
			// When the player lacks the bet currency, confirming opens DialogInapp with 0 for gold
			// and 3 otherwise.
			string localizedValue = TSingleton<LocalizationManager>.Instance.GetLocalizedValue((data.betType == BetType.Gold) ? LocalizationKey.not_enough_gold : LocalizationKey.not_enough_cry);
			SingletonPopup<DialogConfirm>.Instance.Show(localizedValue, delegate
			{
				SingletonPopup<DialogInapp>.Instance.Show((data.betType == BetType.Gold) ? 0 : 3);
			});
		}
	}

	/// <summary>
	/// Sets ItemManager.fromChat, fires JointPWMEvent and stores data in ItemManager.pwmData. It
	/// then sends a JointPWM message with data as JSON, over the private or public channel
	/// according to isPrivateChannel.
	/// </summary>
	public void SendJointPWM()
	{
		ItemManager.fromChat = true;
		EventManager.TriggerEvent(EventName.JointPWMEvent);
		MessageData msgData = new MessageData(MessageCmd.JointPWM, data.ToJson());
		ItemManager.pwmData = data;
		if (isPrivateChannel)
		{
			ChatHandler.Instance.SendPrivateMessage(channelInfo, msgData);
		}
		else
		{
			ChatHandler.Instance.SendPublishMessage(channelInfo, msgData);
		}
	}

	public void DisablePWM()
	{
		isWaitingForOpt = false;
		pwmButton.interactable = false;
	}
}
