public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Một countdown bởi đối thủ đang được start, check fire event xử local player thua
	/// </summary>
	/// <returns><c>true</c>, if no trigger player counting was ised, <c>false</c> otherwise.</returns>
	private bool IsNoTriggerPlayerCounting()
	{
		// True when no player's countdown is recorded on this client.
		return mTriggerCountdownPlayer == null;
	}

	private bool LocalPlayerIsCountingTrigger()
	{
		// Needs both a recorded trigger player and the local ownership flag.
		return mTriggerCountdownPlayer != null && countdownTriggerIsMe;
	}
}
