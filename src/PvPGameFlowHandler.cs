using DG.Tweening;
using ExitGames.Client.Photon;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Điều khiển luồng cơ các bước game flow trong một trận game nhiều người
/// </summary>
public partial class PvPGameFlowHandler : TSingleton<PvPGameFlowHandler>, IPvPEventInterface
{
	/// <summary>
	/// Xác định trận đấu đã kết thúc chưa (thắng hoặc thua)
	/// </summary>
	private bool isMatchEnded;

	/// <summary>
	/// Xác định người chơi hiện tại đã thua chưa
	/// </summary>
	private bool isDeath;

	/// <summary>
	/// Xác định đang ở trạng thái sẵn sàng replay hay không
	/// </summary>
	private bool isReplayWaiting;

	/// <summary>
	/// Xác định đang chờ load xong waiting room hay không (phục vụ cho luồng audo play room)
	/// </summary>
	private bool isWaitingRoomLoadDoneForQuickPlay;

	/// <summary>
	/// Xác định chờ để Preview loading game play sau khi tất cả các player thấy túi tiền (read to play)
	/// </summary>
	private bool isWaitingLoadingGamePlay;

	/// <summary>
	/// Xác định đang chờ hiển thị preview play sau khi stop counttdown
	/// </summary>
	private bool isWaitingDelayRoomPreview;

	/// <summary>
	/// Xác định thoát ra từ background thread, dùng để check hủy game
	/// </summary>
	private bool isReturnFromBackgroundThread;

	/// <summary>
	/// Đếm ngược do người chơi này khởi động
	/// </summary>
	private bool countdownTriggerIsMe;

	/// <summary>
	/// Lưu trữ vị trí leader player
	/// </summary>
	private int mLastLeaderPositionIndex;

	/// <summary>
	/// Xác định game bị pause (bị back ra ngoài) trong lúc đang chơi
	/// </summary>
	private bool isPauseWhilePlayingGame;

	/// <summary>
	/// Xác định master client bị disconnect bậy, dùng để force kích người choi liên quan
	/// </summary>
	private bool forceChangeMasterClient;

	/// <summary>
	/// Xác định kick ra khỏi phòng khi không load xong game flow
	/// vì một lý do gì đó chẳng hạn load scene bị chậm chẳng hạn
	/// </summary>
	private ArrayList kickOutPlayerList;

	/// <summary>
	/// Trạng thái chờ để yêu cầu tạo phòng theo mã
	/// </summary>
	private bool isWaitingCreateRoomWithCode;

	/// <summary>
	/// Trạng thái chờ để yêu cầu Join phòng theo mã
	/// </summary>
	private bool isWaitingJoinRoomWithCode;

	/// <summary>
	/// Dispatcher event trong luồng room
	/// </summary>
	public IRoomCallback roomCallback;

	/// <summary>
	/// Dispatcher event trong luồng game
	/// </summary>
	public IGameCallback gameCallback;

	/// <summary>
	/// Thời điểm bắt đầu pause game
	/// </summary>
	private DateTime lastPauseTime = DateTime.Now;

	/// <summary>
	/// Khởi tạo instance PvPGameFlowHandler
	/// </summary>
	public PvPGameFlowHandler()
	{
	}

	/// <summary>
	/// Quick play và chờ tìm người chơi khác vào phòng
	/// </summary>
	///<method>QuickPlay</method>
	///<returns>void</returns>
	public void QuickPlay(PvPGameConfig config)
	{
		// Only the config is stored here. InitData runs later, when FireGameEvent receives
		// LoadRoomCompleted.
		mPvPGameConfig = config;
		isWaitingRoomLoadDoneForQuickPlay = true;
		// Each room entry path sets a pending flag and dispatches LoadingWaitingRoom; the
		// LoadRoomCompleted case then consumes the flag.
		DispatchGameFlowEvent(PvPGameFlowEvent.LoadingWaitingRoom);
	}

	/// <summary>
	/// Quick play sau khi hủy phòng chơi bị lỗi
	/// </summary>
	///<method>QuickPlayOther</method>
	///<returns>void</returns>
	public void QuickPlayOther()
	{
		LeaveRoom(delegate
		{
			// Inside the leave callback, the password and filter index are cleared so the next
			// quick play searches at random.
			if (!string.IsNullOrEmpty(mPvPGameConfig.password))
			{
				mPvPGameConfig.password = string.Empty;
				BPDebug.LogMessage("Chú ý gán lại roomFilter trong trường hợp tìm người chơi ngẫu nhiên sau khi Create hoặc Join Room dùng mã", true);
			}
			mPvPGameConfig.roomFilterIndex = 0;
			QuickPlay(mPvPGameConfig);
		});
	}

	/// <summary>
	/// Chơi lại
	/// </summary>
	///<method>Replay</method>
	///<returns>void</returns>
	public void Replay()
	{
		// Replay needs the local side still in the room, the match ended, and all maxPlayer seats
		// still present.
		if (PvPSington<PvPPhotonEventHandler>.Instance.IsLeftRoom)
		{
			BPDebug.LogMessage("Người chơi đã rời khỏi phòng nên không thể Replay được!!!", false);
			DispatchGameFlowEvent(PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom);
		}
		else if (isMatchEnded)
		{
			if (IsAllPlayerRemainInRoom())
			{
				PlayerPrefs.SetInt("replay", 1);
				// This makes the next LoadRoomCompleted send the replay request and start a 30 s
				// timeout.
				isReplayWaiting = true;
				DispatchGameFlowEvent(PvPGameFlowEvent.LoadingWaitingRoom);
			}
			else
			{
				BPDebug.LogMessage("PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom", false);
				DispatchGameFlowEvent(PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom);
			}
		}
		else
		{
			BPDebug.LogMessage("Chỉ gọi hàm này sau khi đã kết thúc trận đấu!!!", false);
		}
	}

	/// <summary>
	/// Tạo phòng chơi theo mã
	/// </summary>
	///<method>CreateRoomWithCode</method>
	///<returns>void</returns>
	public void CreateRoomWithCode(PvPGameConfig config)
	{
		isWaitingCreateRoomWithCode = true;
		mPvPGameConfig = config;
		DispatchGameFlowEvent(PvPGameFlowEvent.LoadingWaitingRoom);
	}

	/// <summary>
	/// Join phòng chơi theo mã
	/// </summary>
	///<method>JoinRoomWithCode</method>
	///<returns>void</returns>
	public void JoinRoomWithCode(PvPGameConfig config)
	{
		isWaitingJoinRoomWithCode = true;
		mPvPGameConfig = config;
		DispatchGameFlowEvent(PvPGameFlowEvent.LoadingWaitingRoom);
	}

	/// <summary>
	/// Bắn sư kiện game cho player exchange cho nhau
	/// </summary>
	///<method>FireGameEvent</method>
	///<returns>void</returns>
	public void FireGameEvent(PvPSyncDataCode gameEvent, PvPPlayerData data = null)
	{
		switch (gameEvent)
		{
		case PvPSyncDataCode.LoadGamePlayCompleted:
			// Reset so MatchTime reports 0 until StartGame sets the real start time.
			startPlayTime = 0f;
			// If the room already has "k" = 1, the match started without this client, so the bet
			// is subtracted and StartGameFailed is dispatched.
			if (!IsGameStarted())
			{
				isWaitingLoadingGamePlay = false;
				// The 15 s timeout is started before the loaded state is broadcast.
				mWaitLoadingTimeOut = StartCoroutine(ICheckWaitingOpponentTimeOut(15f));
				TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.LoadGamePlayCompleted, 1);
			}
			else
			{
				DispatchBetEvent(false);
				DispatchGameFlowEvent(PvPGameFlowEvent.StartGameFailed);
			}
			break;
		case PvPSyncDataCode.LoadRoomCompleted:
			// More than one pending flag may apply in one call. Each one is handled in order, and
			// the replay flag is not cleared here.
			if (isReplayWaiting)
			{
				CheckStopCorountine(ref mWaitReplayTimeOut);
				mWaitReplayTimeOut = StartCoroutine(ICheckWaitingOpponentReplayTimeOut(30f));
				TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.RequestReplay, 1);
				DispatchPlayerStateChangeEvent(DataIn.Room, false);
			}
			if (isWaitingRoomLoadDoneForQuickPlay)
			{
				InitData(mPvPGameConfig);
				isWaitingRoomLoadDoneForQuickPlay = false;
				PvPSington<PvPPhotonEventHandler>.Instance.JoinRandomRoom(mPvPGameConfig);
				DispatchPlayerStateChangeEvent(DataIn.Room, false);
			}
			if (isWaitingCreateRoomWithCode)
			{
				isWaitingCreateRoomWithCode = false;
				InitData(mPvPGameConfig);
				PvPSington<PvPPhotonEventHandler>.Instance.CreateRoomWithCode(mPvPGameConfig);
				DispatchPlayerStateChangeEvent(DataIn.Room, false);
			}
			if (isWaitingJoinRoomWithCode)
			{
				isWaitingJoinRoomWithCode = false;
				InitData(mPvPGameConfig);
				PvPSington<PvPPhotonEventHandler>.Instance.JoinRoomWithCode(mPvPGameConfig);
				DispatchPlayerStateChangeEvent(DataIn.Room, false);
			}
			break;
		case PvPSyncDataCode.WinOnReachTargetFirst:
			LocalPlayer.winReason = WinReason.WinOnReachTarget;
			SendWinEvent(PvPSyncDataCode.WinOnReachTargetFirst);
			break;
		case PvPSyncDataCode.WinOnCountDownTimeOut:
			LocalPlayer.winReason = WinReason.WinOnCountdown;
			SendWinEvent(PvPSyncDataCode.WinOnCountDownTimeOut);
			break;
		case PvPSyncDataCode.Death:
			if (gameCallback != null && !isMatchEnded)
			{
				// The first death while top does not lose: this client becomes the countdown
				// owner, publishes defeat, and starts the shared countdown. The first death while
				// behind loses at once.
				if (IsNoTriggerPlayerCounting())
				{
					if (IsHigherAllOthers())
					{
						countdownTriggerIsMe = true;
						SendDefeatState();
						TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StartCountDown, LocalPlayerHashtable);
					}
					else
					{
						isMatchEnded = true;
						isDeath = true;
						SendDefeatState();
						TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.Death, LocalPlayerHashtable);
						DispatchGameFlowEvent(PvPGameFlowEvent.LoseGame);
					}
				}
				else if (!IsHigherAllOthers())
				{
					isMatchEnded = true;
					isDeath = true;
					OnStopCountDown();
					SendDefeatState();
					TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.Death, LocalPlayerHashtable);
					DispatchGameFlowEvent(PvPGameFlowEvent.LoseGame);
				}
				else
				{
					BPDebug.LogMessage("countDownValue: = " + countDownValue, false);
					BPDebug.LogMessage("PhotonNetwork.playerList.Length - GetDeathCount(): = " + (PhotonNetwork.playerList.Length - GetDeathCount()), false);
					// Dying while top with another countdown running is handled only with more
					// than two seats.
					if (mPvPGameConfig.maxPlayer > 2)
					{
						// With two players left alive, the local player wins only if the countdown
						// is at 1 or less. Otherwise it takes over the countdown.
						if (PhotonNetwork.playerList.Length - GetDeathCount() == 2)
						{
							if (countDownValue <= 1)
							{
								isMatchEnded = true;
								DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
							}
						}
						else
						{
							countdownTriggerIsMe = true;
							SendDefeatState();
							TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StartCountDown, LocalPlayerHashtable);
							StartCoroutine(IDelayCallback(2f, () =>
							{
								SendDefeatState();
								// StartCountDown is sent again after 2 s only if no local
								// countdown coroutine has started by then.
								if (mICountDown == null)
								{
									TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StartCountDown, LocalPlayerHashtable);
								}
							}));
						}
					}
				}
			}
			break;
		case PvPSyncDataCode.GameDataChange:
			// Game data stops being sent once the local player is defeated or dead, or the match
			// has ended. Otherwise data must not be null.
			if ((LocalPlayer != null && LocalPlayer.isDefeat) || isMatchEnded || isDeath)
			{
				break;
			}
			data.matchTime = MatchTime;
			TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.GameDataChange, PvPPlayerData.CreateData(data));
			break;
		case PvPSyncDataCode.DumpGameDataChange:
			TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.DumpGameDataChange, PvPPlayerData.CreateData(data));
			break;
		}
	}

	/// <summary>
	/// Sends the win event.
	/// </summary>
	///<method>SendWinEvent</method>
	///<returns>void</returns>
	private void SendWinEvent(PvPSyncDataCode dataCode)
	{
		BPDebug.LogMessage("SendWinEvent WinGame " + dataCode.ToString(), false);
		// The match is marked ended before broadcasting, so events arriving later do not decide it
		// again.
		isMatchEnded = true;
		LocalPlayer.matchTime = MatchTime;
		TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(dataCode, LocalPlayerHashtable);
		DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
	}

	/// <summary>
	/// Sends the defeat state.
	/// </summary>
	///<method>SendDefeatState</method>
	///<returns>void</returns>
	private void SendDefeatState()
	{
		// isDefeat is set before the hashtable is built, so the broadcast carries it.
		LocalPlayer.isDefeat = true;
		TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.GameDataChange, LocalPlayerHashtable);
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	///<method>Awake</method>
	///<returns>void</returns>
	private void Awake()
	{
		// This instance registers as the player event handler's receiver.
		TSingleton<PvPPlayerEventHandler>.Instance.eventInterface = this;
	}

	/// <summary>
	/// Dùng để lấy dữ liệu của player local ở trong phòng lúc chưa bắt đầu chơi và đã kết thúc trận đấu
	/// </summary>
	public PvPPlayerData[] CachedPlayerDatas
	{
		get
		{
			return mCachedPlayerDatas;
		}
	}

	/// <summary>
	/// Gets the config.
	/// </summary>
	/// <value>The config.</value>
	public PvPGameConfig Config
	{
		get
		{
			return mPvPGameConfig;
		}
	}

	/// <summary>
	/// Khi user yêu cầu cancel request và các kiểu
	/// </summary>
	///<method>ResetAllWaitingModeState</method>
	///<returns>void</returns>
	public void ResetAllWaitingModeState()
	{
		isReplayWaiting = false;
		isWaitingCreateRoomWithCode = false;
		isWaitingRoomLoadDoneForQuickPlay = false;
		isWaitingJoinRoomWithCode = false;
	}

	/// <summary>
	/// Hàm được gọi sau khi rời room
	/// </summary>
	///<method>OnLeftRoom</method>
	///<returns>void</returns>
	public void OnLeftRoom()
	{
		// All four coroutines are stopped on every leave.
		CheckStopCorountine(ref mDelayRoomPreview);
		CheckStopCorountine(ref mWaitLoadingTimeOut);
		CheckStopCorountine(ref mWaitReplayTimeOut);
		CheckStopCorountine(ref mICountDown);
		// Timeout outcomes apply only when the leave follows a pause or resume.
		if (isReturnFromBackgroundThread)
		{
			isReturnFromBackgroundThread = false;
			if (isPauseWhilePlayingGame)
			{
				if (!isMatchEnded)
				{
					isMatchEnded = true;
					DispatchGameFlowEvent(PvPGameFlowEvent.MatchEndedWhileInBackground);
				}
			}
			else
			{
				// Both branches can dispatch LoadGamePlayFaildCauseTimeOut; only the loading
				// branch adds the bet back.
				if (isWaitingDelayRoomPreview)
				{
					isMatchEnded = true;
					CheckStopCorountine(ref mDelayRoomPreview);
					DispatchGameFlowEvent(PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut);
				}
				if (isWaitingLoadingGamePlay)
				{
					isMatchEnded = true;
					CheckStopCorountine(ref mWaitLoadingTimeOut);
					DispatchBetEvent(true);
					DispatchGameFlowEvent(PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut);
				}
			}
		}
	}

	/// <summary>
	/// Dispatchs the bet event.
	/// </summary>
	///<method>DispatchBetEvent</method>
	///<returns>void</returns>
	private void DispatchBetEvent(bool added)
	{
		int num = mPvPGameConfig.bet;
		if (roomCallback != null)
		{
			// A positive amount adds and a negative one subtracts; both callbacks get the same
			// value.
			roomCallback.OnSubOrAddBetEvent(added ? num : (-num), mPvPGameConfig.betType);
		}
		if (gameCallback != null)
		{
			gameCallback.OnSubOrAddBetEvent(added ? num : (-num), mPvPGameConfig.betType);
		}
	}

	/// <summary>
	/// Hàm được gọi ra khi disconnect player khỏi Photon
	/// </summary>
	///<method>OnDisconnectFromPhoton</method>
	///<returns>void</returns>
	public void OnDisconnectFromPhoton()
	{
		// The bet is credited back only mid-match, while alive, and when the disconnect did not
		// follow a pause.
		if (isGameStarted && !isMatchEnded && !isDeath && !isReturnFromBackgroundThread && gameCallback != null)
		{
			gameCallback.OnSubOrAddBetEvent(mPvPGameConfig.bet, mPvPGameConfig.betType);
		}
		DispatchGameFlowEvent(PvPGameFlowEvent.Disconnected);
	}

	/// <summary>
	/// Hàm được gọi ra khi đối thủ disconnect
	/// </summary>
	///<method>OnOpponentDisconnected</method>
	///<returns>void</returns>
	public void OnOpponentDisconnected(PhotonPlayer otherPlayer)
	{
		BPDebug.LogMessage("OnPhotonPlayerDisconnected", false);
		// While waiting for a replay, any player leaving fails the replay.
		if (isReplayWaiting)
		{
			CheckStopCorountine(ref mWaitReplayTimeOut);
			UpdateAllPlayerState(DataIn.Room);
			DispatchGameFlowEvent(PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom);
		}
		else if (isGameStarted)
		{
			if (!isMatchEnded)
			{
				BPDebug.LogMessage("otherPlayer.UserId: " + otherPlayer.UserId, false);
				// If the player who left owned the countdown, the local player may win, provided
				// it is alive.
				if (mTriggerCountdownPlayer != null && otherPlayer.UserId != null && otherPlayer.UserId.Equals(mTriggerCountdownPlayer.userId))
				{
					if (!isDeath)
					{
						CheckWinOnOptDisconnected();
					}
				}
				else if (countdownTriggerIsMe && !isDeath && GetDeathCount() == PhotonNetwork.otherPlayers.Length)
				{
					isMatchEnded = true;
					BPDebug.LogMessage("OnOpponentDisconnected WinGame", false);
					DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
				}
				else
				{
					UpdateAllPlayerState(DataIn.Game);
					if (!isDeath)
					{
						CheckWinOnOptDisconnected();
					}
				}
			}
		}
		else
		{
			UpdateAllPlayerState(DataIn.Room);
		}
	}

	/// <summary>
	/// Kiểm tra thắng khi đối thủ disconnect
	/// </summary>
	///<method>CheckWinOnOptDisconnected</method>
	///<returns>void</returns>
	private void CheckWinOnOptDisconnected()
	{
		// Wins when alone in the room, when only one player is not dead, or when another player's
		// countdown is running and every remaining opponent is dead.
		if (PhotonNetwork.room.PlayerCount == 1 || IsAllOtherDeath() || ((!countdownTriggerIsMe && !IsNoTriggerPlayerCounting()) && GetDeathCount() == PhotonNetwork.otherPlayers.Length))
		{
			isMatchEnded = true;
			MarkRoomPlayingState(false);
			BPDebug.LogMessage("CheckWinOnOptDisconnected WinGame", false);
			TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.StopCountDown, null);
			DispatchGameFlowEvent(PvPGameFlowEvent.WinGame);
		}
	}

	/// <summary>
	/// Rời khỏi phòng chơi hiện tại
	/// </summary>
	///<method>LeaveRoom</method>
	///<returns>void</returns>
	public void LeaveRoom(Action leaveSuccessCallback = null)
	{
		ResetAllWaitingModeState();
		PvPSington<PvPPhotonEventHandler>.Instance.LeaveRoom(leaveSuccessCallback);
	}

	/// <summary>
	/// Kết nối tới photon server
	/// </summary>
	///<method>Connect</method>
	///<returns>void</returns>
	public void Connect(Action<bool> callback)
	{
		PvPSington<PvPPhotonEventHandler>.Instance.Connect();
		// The result is PhotonNetwork.connected read after a fixed 3 s, whether or not connecting
		// has finished.
		StartCoroutine(IDelayCallback(3f, callback));
	}

	/// <summary>
	/// Hàm delay callback trả về kết quả connect photon thành công hay không
	/// </summary>
	/// <returns>The delay callback.</returns>
	/// <param name="delay">Delay.</param>
	/// <param name="callback">Callback.</param>
	private IEnumerator IDelayCallback(float delay, Action<bool> callback)
	{
		yield return new WaitForSeconds(delay);
		if (callback != null)
		{
			callback(PhotonNetwork.connected);
		}
	}

	/// <summary>
	/// Join random room faild
	/// </summary>
	///<method>JoinRoomFaild</method>
	///<returns>void</returns>
	public void JoinRoomFaild()
	{
		if (roomCallback != null)
		{
			roomCallback.OnGameFlowEvent(PvPGameFlowEvent.JoinRoomFailed);
		}
		// The password is cleared after a failed join so the next search does not reuse it.
		mPvPGameConfig.password = string.Empty;
	}

	/// <summary>
	/// Kiểm tra trong các player đã sẵng sang chơi hay chưa
	/// nếu tất cả đã sẵn sàng thì sẽ khởi động game
	/// </summary>
	///<method>CheckStartGame</method>
	///<returns>void</returns>
	public void CheckStartGame()
	{
		// Nothing happens until the room holds maxPlayer players.
		if (PhotonNetwork.room.PlayerCount == mPvPGameConfig.maxPlayer)
		{
			if (PhotonNetwork.isMasterClient)
			{
				// Random.Range with ints excludes the upper bound, so the id is in [100,
				// 100000000).
				int roomIdFilter = UnityEngine.Random.Range(100, 100000000);
				PvPSington<PvPPhotonEventHandler>.Instance.UnpublishRoom(roomIdFilter, mPvPGameConfig.maxPlayer);
			}
			if (roomCallback != null)
			{
				// Every client with a room callback that reaches this point sends level data, not
				// only the master.
				string data = roomCallback.CreateLevelData();
				SendEventCallData(PvPSyncDataCode.LevelData, data);
				DispatchGameFlowEvent(PvPGameFlowEvent.AllPlayerJoinedRoomDone);
				StartLoadingGame(3f);
			}
		}
	}

	///<method>StartLoadingGame</method>
	///<returns>void</returns>
	public void StartLoadingGame(float delay)
	{
		// The flag stays true during the delay; OnLeftRoom reads it to report a load failure.
		isWaitingDelayRoomPreview = true;
		mDelayRoomPreview = StartCoroutine(IDelayCallback(delay, () =>
		{
			isWaitingDelayRoomPreview = false;
			DispatchGameFlowEvent(PvPGameFlowEvent.StartLoadingGameScene);
			// The bet is subtracted when the game scene starts loading; timeout paths add it back.
			DispatchBetEvent(false);
			isWaitingLoadingGamePlay = true;
		}));
	}

	/// <summary>
	/// Kiểm tra xem tất cả các player phải còn trong room thì mới chới replay được
	/// </summary>
	///<method>IsAllPlayerRemainInRoom</method>
	///<returns>bool</returns>
	private bool IsAllPlayerRemainInRoom()
	{
		// Counts seats, not which players fill them.
		return PhotonNetwork.room.PlayerCount == mPvPGameConfig.maxPlayer;
	}

	///<method>OnParseJsonLevelData</method>
	///<returns>void</returns>
	public void OnParseJsonLevelData(object data)
	{
		if (data != null)
		{
			// The payload must be a string or the cast throws.
			string json = (string)data;
			if (roomCallback != null)
			{
				roomCallback.OnReceivedSyncLevelDataEvent(json);
			}
		}
	}
}
