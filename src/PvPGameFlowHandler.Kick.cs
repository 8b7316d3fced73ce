/*
 * Broadcasts local player state as either a reset or a room-data change. It also kicks every
 * player queued in kickOutPlayerList and then empties that list, and it clears the
 * force-change-master flag each time it runs.
 */
using UnityEngine;

public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Publish the local player data.
	/// </summary>
	public void PublishLocalPlayerData(bool resetOnly)
	{
		if (resetOnly)
		{
			TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.ResetState, null);
		}
		else
		{
			TSingleton<PvPPlayerEventHandler>.Instance.SendSyncData(PvPSyncDataCode.RoomDataChange, null);
		}
	}

	/// <summary>
	/// Kicks all player.
	/// </summary>
	public void KickAllPlayer()
	{
		forceChangeMasterClient = false;
		BPDebug.LogMessage("KickAllPlayer", false);
		if (kickOutPlayerList.Count > 0)
		{
			for (int i = 0; i < kickOutPlayerList.Count; i++)
			{
				PvPSington<PvPPhotonEventHandler>.Instance.KickPlayer((PhotonPlayer)kickOutPlayerList[i]);
				BPDebug.LogMessage("Kick player", false);
			}
			kickOutPlayerList.Clear();
		}
	}
}
