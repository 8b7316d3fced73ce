/*
 * Runs the five-minute end-of-match clock and relays each game flow event to the room and game
 * callbacks. It also converts clock ticks into seconds, decides win or loss when time runs out,
 * and resets per-match state. StartGame restarts the clock and records the start time. WinGame and
 * LoseGame record the end time and stop the clock. InitData must run before the cached player
 * array is used.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Send game event to flow game.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="data">Data.</param>
	private void SendEventCallData(PvPSyncDataCode eventCode, object data)
	{
		// The third argument sends the event reliably, with the default raise options.
		PhotonNetwork.networkingPeer.OpRaiseEvent((byte)eventCode, data, true, RaiseEventOptions.Default);
	}

	/// <summary>
	/// Dispatch event GameFlowEvent
	/// </summary>
	/// <param name="gameFlowEvent"></param>
	public void DispatchGameFlowEvent(PvPGameFlowEvent gameFlowEvent)
	{
		if (gameFlowEvent == PvPGameFlowEvent.StartGame)
		{
			startPlayTime = Time.realtimeSinceStartup;
			if (countdownEndMatchClock == null)
			{
				countdownEndMatchClock = CountDownClock.CreateClockInstance(false);
			}
			else
			{
				// Reuses the existing clock, but stops its running countdown before a new end time
				// is set.
				countdownEndMatchClock.StopCount();
			}
			DateTime endTime = AsynDateTime.Instance.now + new TimeSpan(0, 5, 0);
			countdownEndMatchClock.StartCountDown(endTime, onTimeTickCallback, onTimeOutCallback);
		}
		if (gameFlowEvent == PvPGameFlowEvent.WinGame || gameFlowEvent == PvPGameFlowEvent.LoseGame)
		{
			endPlayTime = Time.realtimeSinceStartup;
			if (countdownEndMatchClock != null)
			{
				countdownEndMatchClock.StopCount();
			}
		}
		if (roomCallback != null)
		{
			roomCallback.OnGameFlowEvent(gameFlowEvent);
		}
		if (gameCallback != null)
		{
			gameCallback.OnGameFlowEvent(gameFlowEvent);
		}
	}

	public void onTimeTickCallback(string data)
	{
		if (gameCallback != null)
		{
			string[] array = data.Split(':');
			// Field 1 is read as minutes and field 2 as seconds, so "00:01:15" gives 1*60+15 = 75.
			int data2 = int.Parse(array[1]) * 60 + int.Parse(array[2]);
			// Extra ending tick only in the last 30 seconds: "00:00:30" fires both events with
			// "30", while "00:01:05" fires only the regular one.
			if (array[1].Equals("00") && int.Parse(array[2]) <= 30)
			{
				gameCallback.OnCountDownEndingMatchTickEvent(data2.ToString());
			}
			gameCallback.OnCountDownEndMatchTickEvent(data2.ToString());
		}
	}

	public void onTimeOutCallback()
	{
		if (!isMatchEnded)
		{
			// Set before dispatching so a second timeout call does nothing.
			isMatchEnded = true;
			if (IsHigherAllOthers())
			{
				DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
			}
			else
			{
				DispatchGameFlowEvent(PvPGameFlowEvent.LoseGame);
			}
			if (gameCallback != null)
			{
				gameCallback.OnCountDownTickEvent(string.Empty);
			}
		}
	}

	/// <summary>
	/// Hàm delay callback dùng để chờ load xong game play
	/// </summary>
	/// <returns>The delay callback.</returns>
	/// <param name="delay">Delay.</param>
	/// <param name="callback">Callback.</param>
	private IEnumerator IDelayCallback(float delay, Action callback)
	{
		yield return new WaitForSeconds(delay);
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Inits the data.
	/// </summary>
	/// <param name="config">Config.</param>
	private void InitData(PvPGameConfig config)
	{
		isPauseWhilePlayingGame = false;
		isReturnFromBackgroundThread = false;
		forceChangeMasterClient = false;
		countdownTriggerIsMe = false;
		mPvPGameConfig = config;
		isDeath = false;
		isWaitingLoadingGamePlay = false;
		isWaitingDelayRoomPreview = false;
		isGameStarted = false;
		isReplayWaiting = false;
		mTriggerCountdownPlayer = null;
		kickOutPlayerList = new ArrayList();
		// Sized by maxPlayer. Slot 0 holds the local player and the other slots are filled later
		// by UpdateAllPlayerState.
		mCachedPlayerDatas = new PvPPlayerData[config.maxPlayer];
		DispatchGetInitPlayerDataEvent();
	}

	/// <summary>
	/// Dispatchs the get init player data event.
	/// </summary>
	private void DispatchGetInitPlayerDataEvent()
	{
		TSingleton<PvPPlayerEventHandler>.Instance.InitData();
		if (roomCallback != null)
		{
			PvPPlayerData pvPPlayerData = roomCallback.InitLocalPlayerData();
			// Stamps the Photon user id so that ThisIsLocalPlayer can match this entry.
			pvPPlayerData.userId = PhotonNetwork.player.UserId;
			mCachedPlayerDatas[0] = pvPPlayerData;
			ExitGames.Client.Photon.Hashtable data = PvPPlayerData.CreateData(pvPPlayerData);
			TSingleton<PvPPlayerEventHandler>.Instance.SetData(data);
		}
	}
}
