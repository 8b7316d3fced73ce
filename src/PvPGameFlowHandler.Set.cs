using System;
using UnityEngine;

public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Gets the match time.
	/// </summary>
	/// <value>The match time.</value>
	public float MatchTime
	{
		get
		{
			// startPlayTime is 0 before StartGame, and LoadGamePlayCompleted resets it to 0, so 0
			// means not started.
			if (startPlayTime == 0f)
			{
				return 0f;
			}
			// Rounded to two decimals, e.g. 12.3456 s becomes 12.35.
			return (float)Math.Round((double)(Time.realtimeSinceStartup - startPlayTime), 2);
		}
	}

	/// <summary>
	/// Lấy total thời gian chơi của cả trận (tính theo giây)
	/// </summary>
	public int TotalMatchTime
	{
		get
		{
			// Truncates toward zero. It only has meaning after a win or lose event has set
			// endPlayTime.
			return (int)(endPlayTime - startPlayTime);
		}
	}
}
