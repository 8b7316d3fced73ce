using System;
using UnityEngine;

public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Gets the lobal player.
	/// </summary>
	/// <value>The lobal player.</value>
	private PvPPlayerData LocalPlayer
	{
		get
		{
			// This is null until DispatchGetInitPlayerDataEvent or UpdateAllPlayerState fills slot
			// 0.
			return mCachedPlayerDatas[0];
		}
	}

	/// <summary>
	/// Gets the local player hashtable.
	/// </summary>
	private ExitGames.Client.Photon.Hashtable LocalPlayerHashtable
	{
		get
		{
			// A new hashtable is built on every read, so it carries the latest fields, such as
			// isDefeat.
			return PvPPlayerData.CreateData(LocalPlayer);
		}
	}

	/// <summary>
	/// This is local player.
	/// </summary>
	/// <returns><c>true</c>, if local player was thised, <c>false</c> otherwise.</returns>
	/// <param name="player">Player.</param>
	private bool ThisIsLocalPlayer(PvPPlayerData player)
	{
		// Players are compared by user id only; this throws if the given player's userId is null.
		return player.userId.Equals(LocalPlayer.userId);
	}
}
