using System.Collections;
using UnityEngine;

public partial class PvPGameFlowHandler
{
	private IEnumerator ICheckWaitingOpponentTimeOut(float watingTimeOut)
	{
		yield return new WaitForSeconds(watingTimeOut);
		CheckWaitingOpponentLoadGameTimeOut();
	}

	private IEnumerator ICheckWaitingOpponentReplayTimeOut(float watingTimeOut)
	{
		yield return new WaitForSeconds(watingTimeOut);
		OnWaitingReplayTimeOut();
	}

	public virtual void OnReplayRequestEvent()
	{
		// Acts only when maxPlayer players have "j" equal to 1; any fewer and the call does
		// nothing.
		if (IsAllReplay())
		{
			CheckStopCorountine(ref mWaitReplayTimeOut);
			// Removing the handler before adding it keeps exactly one subscription, however many
			// replays run.
			PhotonNetwork.OnEventCall -= new PhotonNetwork.EventCallback(PvPSington<PvPPhotonEventHandler>.Instance.OnEventCall);
			PhotonNetwork.OnEventCall += new PhotonNetwork.EventCallback(PvPSington<PvPPhotonEventHandler>.Instance.OnEventCall);
			// InitData clears the flags and cached data before the local data is published again.
			InitData(mPvPGameConfig);
			PublishLocalPlayerData(false);
			// Only the master checks the start, so unpublishing and level data begin from one
			// place.
			if (PhotonNetwork.isMasterClient)
			{
				CheckStartGame();
			}
		}
	}

	/// <summary>
	/// Xác định tất cả các user đều replay
	/// nhưng tại thời điểm user1 Replay xong thì trong lúc 
	/// chờ đây user2, user3 vẫn còn playing thì không thể replay lại
	/// </summary>
	/// <returns></returns>
	private bool IsAllReplay()
	{
		// Compared with maxPlayer, not the current player count, so a room missing a player never
		// replays.
		return GetReplayRequestCount() == mPvPGameConfig.maxPlayer;
	}

	/// <summary>
	/// Đếm số player đã yêu cầu replay
	/// </summary>
	/// <returns></returns>
	private int GetReplayRequestCount()
	{
		PhotonPlayer[] playerList = PhotonNetwork.playerList;
		int num = 0;
		for (int i = 0; i < playerList.Length; i++)
		{
			ExitGames.Client.Photon.Hashtable playerList2 = PhotonNetwork.playerList[i].CustomProperties;
			// A missing property counts as 0; the stored value must be a boxed int or the cast
			// throws.
			if ((int)TryGetValue(ref playerList2, "j", 0) == 1)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Chỉ có effect trước khi count down được start bởi một player nào đó
	/// </summary>
	/// <param name="pause"></param>
	private void OnApplicationPause(bool pause)
	{
		// Any pause or resume is marked; OnLeftRoom uses this to treat the leave as coming from
		// the background.
		isReturnFromBackgroundThread = true;
		if (!isMatchEnded)
		{
			// A pause counts as mid-game only if the local player is still alive or owns the
			// running countdown.
			if (!isDeath || countdownTriggerIsMe)
			{
				if (isGameStarted)
				{
					isPauseWhilePlayingGame = true;
				}
			}
		}
	}

	/// <summary>
	/// Xác định có hay không, đối với mode early winner
	/// </summary>
	/// <param name="winPlayer"></param>
	/// <param name="winPlayerData"></param>
	public virtual void OnOpponentWin(PhotonPlayer winPlayer, PvPPlayerData winPlayerData)
	{
		// Ignored after the match has ended, while waiting for a replay, with no game callback, or
		// with no win data.
		if (!isMatchEnded && !isReplayWaiting && gameCallback != null && winPlayerData != null)
		{
			bool flag = true;
			// The local match time is stamped before validation, so the callback compares current
			// values.
			LocalPlayer.matchTime = MatchTime;
			// If the game callback accepts the opponent's win, the local player loses: the room is
			// marked as not playing, defeat is published, then LoseGame is dispatched.
			if (gameCallback.IsValidOpponentWinResult(winPlayerData, mCachedPlayerDatas[0]))
			{
				flag = false;
				isMatchEnded = true;
				isDeath = true;
				MarkRoomPlayingState(false);
				SendDefeatState();
				DispatchGameFlowEvent(PvPGameFlowEvent.LoseGame);
			}
			// A win the callback rejects is treated as cheating, and its sender is queued to be
			// kicked.
			if (flag && winPlayer != null)
			{
				ForceKickCheatPlayer(winPlayer);
			}
		}
	}

	public virtual void OnOpponentDeath(PvPPlayerData deathPlayer)
	{
		BPDebug.LogMessage("OnOpponentDeath", false);
		// A decision is made only when every other player is dead, the local player is alive, and
		// no other player's countdown is running.
		if (IsAllOtherDeath() && !isDeath && !isMatchEnded)
		{
			if (IsNoTriggerPlayerCounting() || LocalPlayerIsCountingTrigger())
			{
				// If the local player clearly leads, it wins.
				if (IsHigherAllOthers())
				{
					isMatchEnded = true;
					MarkRoomPlayingState(false);
					// The countdown owner stops the shared countdown on every client before the
					// result is shown.
					if (countdownTriggerIsMe)
					{
						TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StopCountDown, null);
					}
					DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
				}
				else if (deathPlayer.wave <= LocalPlayer.wave)
				{
					isMatchEnded = true;
					MarkRoomPlayingState(false);
					if (countdownTriggerIsMe)
					{
						TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StopCountDown, null);
					}
					BPDebug.LogMessage("Ket qua THANG khong hop le", false);
					DumpEndgameResult(true);
					FireGameEvent(PvPSyncDataCode.DumpGameDataChange, mCachedPlayerDatas[0]);
					DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
				}
			}
		}
		// When everyone is dead and the one who just died is the local player, still ranked top,
		// its waveTime is pushed below everyone else's.
		if (GetDeathCount() == PhotonNetwork.playerList.Length && ThisIsLocalPlayer(deathPlayer) && IsHigherAllOthers())
		{
			BPDebug.LogMessage("Ket qua THUA khong hop le", false);
			DumpEndgameResult(false);
		}
		// Caches and change events are always refreshed, even when no result is decided.
		UpdateAllPlayerState(DataIn.Game);
	}

	private void DumpEndgameResult(bool addMore)
	{
		// The scan includes the local slot. With cached waveTimes {3, 7}, addMore gives 8 and the
		// other branch gives 2.
		if (addMore)
		{
			int num = 0;
			for (int i = 0; i < mCachedPlayerDatas.Length; i++)
			{
				if (mCachedPlayerDatas[i] != null && mCachedPlayerDatas[i].waveTime > num)
				{
					num = mCachedPlayerDatas[i].waveTime;
				}
			}
			LocalPlayer.waveTime = num + 1;
		}
		else
		{
			int num2 = int.MaxValue;
			for (int j = 0; j < mCachedPlayerDatas.Length; j++)
			{
				if (mCachedPlayerDatas[j] != null && mCachedPlayerDatas[j].waveTime < num2)
				{
					num2 = mCachedPlayerDatas[j].waveTime;
				}
			}
			// Floored at 0, so with a minimum of 0 the result stays 0 instead of -1.
			LocalPlayer.waveTime = num2 - 1;
			if (LocalPlayer.waveTime < 0)
			{
				LocalPlayer.waveTime = 0;
			}
		}
	}

	public virtual void OnOpponentDataChange(DataIn dataIn)
	{
		UpdateAllPlayerState(dataIn);
	}

	public virtual void OnOpponentLoadGameCompleted()
	{
		UpdateAllPlayerState(DataIn.Game);
		// Starts only when all maxPlayer seats report "d" equal to 1. Stopping the load timeout
		// here keeps it from starting the game a second time.
		if (IsAllLoadCompleted())
		{
			isGameStarted = true;
			isMatchEnded = false;
			CheckStopCorountine(ref mWaitLoadingTimeOut);
			DispatchGameFlowEvent(PvPGameFlowEvent.StartGame);
		}
	}

	/// <summary>
	/// Kiểm tra kết quả waiting cho đối thứ load xong game, tức là trong t lần dù có một player crash cũng sẽ fơrce play được
	/// </summary>
	private void CheckWaitingOpponentLoadGameTimeOut()
	{
		// This runs 15 s after the local load completes. Two loaded players are enough to start;
		// otherwise the bet is added back and a timeout is reported.
		int loadCompletedCount = GetLoadCompletedCount();
		// For example, with maxPlayer 4 and 3 loaded, the game starts and the one unloaded player
		// is queued for kicking. With maxPlayer 2 and only 1 loaded, it is a timeout.
		if (loadCompletedCount >= 2 || loadCompletedCount == mPvPGameConfig.maxPlayer)
		{
			isGameStarted = true;
			isMatchEnded = false;
			MarkRoomPlayingState(true);
			DispatchGameFlowEvent(PvPGameFlowEvent.StartGame);
			if (loadCompletedCount < mPvPGameConfig.maxPlayer)
			{
				string b = string.Empty;
				for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
				{
					PhotonPlayer photonPlayer = PhotonNetwork.playerList[i];
					ExitGames.Client.Photon.Hashtable playerList = photonPlayer.CustomProperties;
					if ((int)TryGetValue(ref playerList, "d", 0) == 0)
					{
						kickOutPlayerList.Add(photonPlayer);
						// b keeps the first master found not loaded, so master is requested only
						// once per pass.
						if (string.IsNullOrEmpty(b) && photonPlayer.IsMasterClient)
						{
							b = PhotonNetwork.playerList[i].UserId;
							forceChangeMasterClient = true;
							PhotonNetwork.SetMasterClient(PhotonNetwork.player);
							BPDebug.LogMessage("Master client not load done", false);
						}
					}
				}
				// Only the master client performs the kicks.
				if (PhotonNetwork.isMasterClient)
				{
					KickAllPlayer();
				}
			}
		}
		else
		{
			// Adds back the bet that StartLoadingGame subtracted.
			DispatchBetEvent(true);
			DispatchGameFlowEvent(PvPGameFlowEvent.WaitOptLoadingTimeOut);
		}
	}

	/// <summary>
	/// Local player hiện tại có đang chiến thắng hay ko
	/// Chỉ đối với dạng early winner mới cần quan tâm tới điểm
	/// </summary>
	/// <returns></returns>
	private bool IsHigherAllOthers()
	{
		// Slot 0 is the local player. This returns true when no other cached player ranks higher,
		// including when there is no game callback.
		PvPPlayerData pvPPlayerData = mCachedPlayerDatas[0];
		for (int i = 0; i < mCachedPlayerDatas.Length; i++)
		{
			if (gameCallback != null && i != 0 && mCachedPlayerDatas[i] != null && gameCallback.IsFirstHigherSecondResult(mCachedPlayerDatas[i], pvPPlayerData))
			{
				return false;
			}
		}
		return true;
	}

	public virtual void OnStartCountDown(PvPPlayerData triggerPlayer)
	{
		// The trigger is recorded even when the local player is dead, which blocks later death
		// decisions. The 45 s countdown runs only for a live player.
		mTriggerCountdownPlayer = triggerPlayer;
		if (!isDeath)
		{
			// Any running countdown is stopped first so two never tick at once.
			CheckStopCorountine(ref mICountDown);
			mICountDown = StartCoroutine(ICountDown(45));
		}
	}

	private IEnumerator ICountDown(int maxValue)
	{
		// Starting at 45, this ticks 45 down to 0, about 46 seconds, and leaves the loop at -1.
		while (maxValue >= 0)
		{
			if (gameCallback != null)
			{
				gameCallback.OnCountDownTickEvent(maxValue.ToString());
				// If the owner falls behind, the countdown stops everywhere and local death is
				// fired. Setting -100 ends the loop and skips the timeout result below.
				if (countdownTriggerIsMe && !IsHigherAllOthers())
				{
					TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StopCountDown, null);
					FireGameEvent(PvPSyncDataCode.Death, mCachedPlayerDatas[0]);
					maxValue = -100;
					yield return null;
				}
			}
			maxValue--;
			countDownValue = maxValue;
			yield return new WaitForSeconds(1f);
		}
		gameCallback.OnCountDownTickEvent(string.Empty);
		// Only a countdown that ran out naturally (-1) on its owner decides the match: a win if
		// still top, otherwise a loss.
		if (maxValue == -1 && countdownTriggerIsMe)
		{
			if (IsHigherAllOthers())
			{
				LocalPlayer.winReason = WinReason.WinOnCountdown;
				LocalPlayer.matchTime = MatchTime;
				FireGameEvent(PvPSyncDataCode.WinOnCountDownTimeOut, mCachedPlayerDatas[0]);
			}
			else
			{
				isDeath = true;
				isMatchEnded = true;
				TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StopCountDown, null);
				SendDefeatState();
				TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.Death, LocalPlayerHashtable);
				DispatchGameFlowEvent(PvPGameFlowEvent.LoseGame);
			}
		}
	}

	public virtual void OnStopCountDown()
	{
		// The trigger is cleared first so a later death can start a fresh countdown.
		mTriggerCountdownPlayer = null;
		CheckStopCorountine(ref mICountDown);
		if (gameCallback != null)
		{
			gameCallback.OnCountDownTickEvent(string.Empty);
		}
	}

	/// <summary>
	/// Hàm handle wating thời gian chơi đối với Replay
	/// </summary>
	private void OnWaitingReplayTimeOut()
	{
		DispatchGameFlowEvent(PvPGameFlowEvent.WaitOptReplayTimeOut);
	}

	/// <summary>
	/// Phân tích ra event code
	/// </summary>
	/// <param name="props"></param>
	/// <returns></returns>
	private PvPSyncDataCode ParseEventCode(ExitGames.Client.Photon.Hashtable props)
	{
		// A missing "c" gives code 0; the stored value must be a boxed byte or the cast throws.
		byte b = 0;
		if (props.ContainsKey("c"))
		{
			b = (byte)props["c"];
		}
		return (PvPSyncDataCode)b;
	}

	/// <summary>
	/// Kiểm tra tất cả player đều thua, trường hợp client nào đó bị disconnect bởi chính thì xem như là đã chết se auto WIN PLAYER CUỐI CÙNG
	/// </summary>
	/// <returns></returns>
	private bool IsAllOtherDeath()
	{
		int deathCount = GetDeathCount();
		// True when exactly one player on the current list is not marked dead.
		if (deathCount == PhotonNetwork.playerList.Length - 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lấy số player đã thua
	/// </summary>
	/// <returns></returns>
	private int GetDeathCount()
	{
		// Counts players on the current room list whose "f" is 1.
		int num = 0;
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			ExitGames.Client.Photon.Hashtable playerList = PhotonNetwork.playerList[i].CustomProperties;
			if ((int)TryGetValue(ref playerList, "f", 0) == 1)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Kiểm tra tất cả đã load xong game flow chưa
	/// </summary>
	/// <returns></returns>
	private bool IsAllLoadCompleted()
	{
		// Compared with maxPlayer, so a room short of players never counts as loaded.
		if (GetLoadCompletedCount() == mPvPGameConfig.maxPlayer)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Số lượng player đã load completed
	/// </summary>
	/// <returns></returns>
	private int GetLoadCompletedCount()
	{
		int num = 0;
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			ExitGames.Client.Photon.Hashtable playerList = PhotonNetwork.playerList[i].CustomProperties;
			if ((int)TryGetValue(ref playerList, "d", 0) == 1)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Update dữ liệu của tất cả player
	/// </summary>
	private void UpdateAllPlayerState(DataIn dataIn)
	{
		// This is the local player plus the others. Slots past this count are set to null.
		int num = PhotonNetwork.otherPlayers.Length + 1;
		for (int i = 0; i < mCachedPlayerDatas.Length; i++)
		{
			if (i < num)
			{
				ExitGames.Client.Photon.Hashtable hashtable = null;
				if (i == 0)
				{
					// Seats without a "g" hashtable are cached as null. Slot order follows
					// otherPlayers, so it can shift when someone leaves.
					hashtable = (ExitGames.Client.Photon.Hashtable)PhotonNetwork.player.CustomProperties["g"];
				}
				else
				{
					hashtable = (ExitGames.Client.Photon.Hashtable)PhotonNetwork.otherPlayers[i - 1].CustomProperties["g"];
				}
				if (hashtable != null)
				{
					PvPPlayerData pvPPlayerData = PvPPlayerData.Parse(hashtable);
					if (i == 0)
					{
						pvPPlayerData.isLocalPlayer = true;
					}
					mCachedPlayerDatas[i] = pvPPlayerData;
				}
				else
				{
					mCachedPlayerDatas[i] = null;
				}
			}
			else
			{
				mCachedPlayerDatas[i] = null;
			}
		}
		// Leader checks run only for in-game updates; room updates only send the change event.
		if (dataIn == DataIn.Game)
		{
			CheckLoseLeaderEvent();
			DispatchLeaderPosisionChangeEvent();
		}
		DispatchPlayerStateChangeEvent(dataIn);
	}

	/// <summary>
	/// Kiểm tra bị thua so với leader
	/// </summary>
	private void CheckLoseLeaderEvent()
	{
		// Skipped for the countdown owner, for a dead local player, and after the match has ended.
		if (!isMatchEnded && !isDeath && !countdownTriggerIsMe && gameCallback != null)
		{
			PvPPlayerData pvPPlayerData = mCachedPlayerDatas[0];
			// The leader search starts from slot 1 and never counts slot 0. If slot 1 is null, no
			// leader is found and nothing happens.
			PvPPlayerData pvPPlayerData2 = mCachedPlayerDatas[1];
			for (int i = 1; i < mCachedPlayerDatas.Length; i++)
			{
				if (mCachedPlayerDatas[i] != null && pvPPlayerData2 != null && gameCallback.IsFirstHigherSecondResult(mCachedPlayerDatas[i], pvPPlayerData2))
				{
					pvPPlayerData2 = mCachedPlayerDatas[i];
				}
			}
			// Falling behind the leader ends the match for the local player: the countdown stops,
			// defeat and death are broadcast, then LoseGame is dispatched.
			if (pvPPlayerData2 != null && gameCallback.IsLoseSoFarCompareWithLeader(pvPPlayerData, pvPPlayerData2))
			{
				isMatchEnded = true;
				isDeath = true;
				CheckStopCorountine(ref mICountDown);
				SendDefeatState();
				TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.Death, LocalPlayerHashtable);
				DispatchGameFlowEvent(PvPGameFlowEvent.LoseGame);
			}
		}
	}

	/// <summary>
	/// Cập nhật lại leader position
	/// </summary>
	private void DispatchLeaderPosisionChangeEvent()
	{
		int num = 0;
		PvPPlayerData pvPPlayerData = null;
		// The leader starts as the first non-null slot. A later slot replaces it unless the
		// current leader ranks higher. The event fires only when the index changes.
		for (int i = 0; i < mCachedPlayerDatas.Length; i++)
		{
			if (pvPPlayerData == null)
			{
				pvPPlayerData = mCachedPlayerDatas[i];
				num = i;
			}
			else if (mCachedPlayerDatas[i] != null && gameCallback != null && !gameCallback.IsFirstHigherSecondResult(pvPPlayerData, mCachedPlayerDatas[i]))
			{
				pvPPlayerData = mCachedPlayerDatas[i];
				num = i;
			}
		}
		if (mLastLeaderPositionIndex != num)
		{
			mLastLeaderPositionIndex = num;
			if (gameCallback != null)
			{
				gameCallback.OnChangeLeaderEvent(mLastLeaderPositionIndex);
			}
		}
	}

	/// <summary>
	/// Dispatchs the player state change event.
	/// </summary>
	/// <param name="dataIn">Data in.</param>
	private void DispatchPlayerStateChangeEvent(DataIn dataIn, bool localOnly = false)
	{
		// Room data goes only to the room callback, and game data only to the game callback.
		if (dataIn == DataIn.Room && roomCallback != null)
		{
			roomCallback.OnSomePlayerDataChangeEvent(mCachedPlayerDatas, dataIn);
		}
		if (dataIn == DataIn.Game && gameCallback != null)
		{
			gameCallback.OnSomePlayerDataChangeEvent(mCachedPlayerDatas, dataIn);
		}
	}

	/// <summary>
	/// Mark the room playing state.
	/// </summary>
	/// <param name="started">If set to <c>true</c> started.</param>
	private void MarkRoomPlayingState(bool started)
	{
		Room room = PhotonNetwork.room;
		if (room != null)
		{
			ExitGames.Client.Photon.Hashtable customProperties = room.CustomProperties;
			// "k" is 1 while a match is being played; IsGameStarted reads it.
			TrySetValue(ref customProperties, "k", started ? 1 : 0);
			room.SetCustomProperties(customProperties, null, false);
		}
	}

	/// <summary>
	/// Gets the start playing state.
	/// </summary>
	/// <returns>The start playing state.</returns>
	private bool IsGameStarted()
	{
		Room room = PhotonNetwork.room;
		if (room != null)
		{
			ExitGames.Client.Photon.Hashtable customProperties = room.CustomProperties;
			// A missing table or key counts as not started.
			if (customProperties != null && (int)TryGetValue(ref customProperties, "k", 0) == 1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Tries the get value.
	/// </summary>
	/// <returns>The get value.</returns>
	/// <param name="hashtable">Hashtable.</param>
	/// <param name="key">Key.</param>
	/// <param name="defaulValue">Defaul value.</param>
	private object TryGetValue(ref ExitGames.Client.Photon.Hashtable hashtable, string key, object defaulValue)
	{
		object result = null;
		// A stored null is treated as missing, and the default is returned.
		hashtable.TryGetValue(key, out result);
		if (result != null)
		{
			return result;
		}
		return defaulValue;
	}
}
