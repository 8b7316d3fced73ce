/*
 * Shows ten clan point milestones and lets the player claim the next one once their member points
 * reach its target. Check paints each stage as received, claimable or locked from
 * ClanHomeManager.checkClaimAccum, the number of stages already claimed, and wires ClaimAccum only
 * to the claimable button. A claim sends mClaimAccumClan behind a waiting popup. A true result
 * then sends mCheckClaimAccum, whose result updates checkClaimAccum, repaints the stages, grants
 * that stage's reward through Collect and hides the popup.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupClanPointReward : PopupClan
{
	public List<GameObject> bgSelect;

	public List<GameObject> bgReceived;

	public List<Button> btnReceive;

	/// <summary>
	/// Point threshold per stage, indexed by stage number minus one. Check reads one entry per
	/// bgSelect item, so bgSelect must not hold more than ten.
	/// </summary>
	private int[] targetAward = new int[10]
	{
		1000,
		2000,
		5000,
		10000,
		20000,
		30000,
		40000,
		50000,
		70000,
		90000
	};

	public void Show()
	{
		// The stages are repainted before the base popup is shown, so it always opens with the
		// current claim state.
		Check();
		base.Show();
	}

	public void ClaimAccum()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
		// Both handlers share one name, and the callback types of Request choose the overload. The
		// bool one follows up with a check request on true, and the string one closes the waiting
		// popup with the returned text.
		DungRequestBehaviour.mClaimAccumClan.Request(CallBackReQuest, CallBackReQuest);
	}

	public void CheckClaimAccum()
	{
		DungRequestBehaviour.mCheckClaimAccum.Request(CheckClaimAccum);
	}

	private void Collect(int i)
	{
		Singleton<AnalysticManager>.Instance.ExchangeRewardClan(i);
		// Each stage number from 1 to 10 grants its own mix. Any other value, such as -1, matches
		// no case and grants nothing. Stages 6 to 10 also raise GAMESTATE.memberInfo.gold
		// directly.
		switch (i)
		{
		case 1:
			Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.ClanReward);
			break;
		case 2:
			Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.ClanReward);
			break;
		case 3:
			Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.ClanReward);
			break;
		case 4:
			Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.ClanReward);
			Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.ClanReward);
			break;
		case 5:
			Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.ClanReward);
			break;
		case 6:
			Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.ClanReward);
			GAMESTATE.memberInfo.gold += 50;
			break;
		case 7:
			Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.ClanReward);
			GAMESTATE.memberInfo.gold += 100;
			break;
		case 8:
			GAMESTATE.memberInfo.gold += 200;
			Singleton<ItemManager>.Instance.AddNormalChest(2, CollectChest.ClanReward);
			break;
		case 9:
			Singleton<ItemManager>.Instance.AddEpicChest(1, CollectChest.ClanReward);
			GAMESTATE.memberInfo.gold += 500;
			break;
		case 10:
			Singleton<ItemManager>.Instance.AddEpicChest(2, CollectChest.ClanReward);
			GAMESTATE.memberInfo.gold += 1000;
			break;
		}
	}

	private void Check()
	{
		int num = bgSelect.Count;
		Debug.Log(num + "length");
		Debug.Log(ClanHomeManager.checkClaimAccum + " : ClanHomeManager.checkClaimAccum");
		Debug.Log(GAMESTATE.memberInfo.point + ": Point");
		// Stages are numbered from 1, so every list lookup uses i - 1. Example: with
		// checkClaimAccum 2 and 6000 points, stages 1 and 2 show as received, stage 3 (target
		// 5000) is claimable and stage 4 (target 10000) stays locked.
		for (int i = 1; i < num + 1; i++)
		{
			if (i <= ClanHomeManager.checkClaimAccum)
			{
				bgReceived[i - 1].SetActive(true);
				bgSelect[i - 1].SetActive(false);
				// Listeners are cleared in every branch, so repeated Check calls never stack
				// ClaimAccum handlers on one button.
				btnReceive[i - 1].onClick.RemoveAllListeners();
			}
			else if (GAMESTATE.memberInfo.point >= targetAward[i - 1] && ClanHomeManager.checkClaimAccum == i - 1)
			{
				// Only the stage right after the last claimed one can be claimable. Milestones are
				// therefore claimed one at a time in order, even when the points pass several
				// targets.
				bgReceived[i - 1].SetActive(false);
				bgSelect[i - 1].SetActive(true);
				btnReceive[i - 1].onClick.RemoveAllListeners();
				btnReceive[i - 1].onClick.AddListener(ClaimAccum);
			}
			else
			{
				bgReceived[i - 1].SetActive(false);
				bgSelect[i - 1].SetActive(false);
				btnReceive[i - 1].onClick.RemoveAllListeners();
			}
		}
	}

	private void CallBackReQuest(bool result)
	{
		if (result)
		{
			CheckClaimAccum();
		}
	}

	private void CallBackReQuest(string result)
	{
		ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
	}

	private void CheckClaimAccum(int result)
	{
		// A result of -1 is stored as zero stages claimed.
		if (result == -1)
		{
			ClanHomeManager.checkClaimAccum = 0;
		}
		else
		{
			ClanHomeManager.checkClaimAccum = result;
		}
		Check();
		// Collect gets the raw result after the repaint, so a -1 grants nothing.
		Collect(result);
		ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
	}
}
