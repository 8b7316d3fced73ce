using UnityEngine;

public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Coroutine đếm ngược kết thúc trận đấu
	/// </summary>
	private Coroutine mICountDown;

	/// <summary>
	/// Coroutine đề check đối thủ có load xong game hay chưa, nếu đúng còn bắt đầu chơi, nếu sau 15s đối thủ chưa load xong thì hủy game, xử đối thủ thua nếu đối thủ thực sự disconnect hoặc một lỗi vô lý nào đó
	/// </summary>
	private Coroutine mWaitLoadingTimeOut;

	/// <summary>
	/// Coroutine sau khi load xong game dành cho ngừoi chơi nào có tốc độ load máy cao hơn, hiển thị word FIGHT chẳng hạn nhưng chưa cho điều khiển game tới khi đối thủ load xong
	/// </summary>
	private Coroutine mDelayRoomPreview;

	/// <summary>
	/// Coroutine dùng để check user request replay trong room và điều khiển lại để chơi lại
	/// </summary>
	private Coroutine mWaitReplayTimeOut;

	/// <summary>
	/// Lấy PvPGameConfig hiện tại
	/// </summary>
	private PvPGameConfig mPvPGameConfig;

	/// <summary>
	/// Set only once the game actually starts, either with every player loaded or by the load
	/// timeout; InitData clears it for a replay.
	/// </summary>
	private bool isGameStarted;

	/// <summary>
	/// Slot 0 is always the local player, and the other slots follow PhotonNetwork.otherPlayers.
	/// Its length is config.maxPlayer, and empty seats are null.
	/// </summary>
	private PvPPlayerData[] mCachedPlayerDatas;

	/// <summary>
	/// Lưu trữ dữ liệu của player đếm ngược thời gian kết thúc trận đấu (lần đầu tiên thắng hoặc hết thời gian)
	/// </summary>
	private PvPPlayerData mTriggerCountdownPlayer;

	/// <summary>
	/// Thời gian chơi hiện tại
	/// </summary>
	private float startPlayTime;

	/// <summary>
	/// thời gian kết thúc trận đấu
	/// </summary>
	private float endPlayTime;

	/// <summary>
	/// Time count down khi một user count down trước thì user khác thấy resault của player đó
	/// </summary>
	private int countDownValue;

	private CountDownClock countdownEndMatchClock;

	/// <summary>
	/// Dừng coroutine nếu đang chạy.
	/// </summary>
	private void CheckStopCorountine(ref Coroutine coroutine)
	{
		// Takes the field by ref so the caller's own field is set to null, which lets other code
		// treat a null field as "nothing running".
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
			// These checks must run before the null assignment below, because the parameter
			// aliases the field and the field becomes null with it.
			if (coroutine == mWaitLoadingTimeOut)
			{
				BPDebug.LogMessage("Stop waiting ok!", false);
			}
			if (coroutine == mICountDown)
			{
				BPDebug.LogMessage("Stop count down ok!", false);
			}
			coroutine = null;
		}
	}
}
