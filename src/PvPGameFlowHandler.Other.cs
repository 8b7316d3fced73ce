using UnityEngine;

public partial class PvPGameFlowHandler
{
	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	private void TrySetValue(ref ExitGames.Client.Photon.Hashtable hashtable, string key, object value)
	{
		// Overwrites the value if the key exists and adds it otherwise, so callers need not check
		// first.
		if (hashtable.ContainsKey(key))
		{
			hashtable[key] = value;
			return;
		}
		hashtable.Add(key, value);
	}

	/// <summary>
	/// Xem có phải buộc phải đổi master client hay không
	/// </summary>
	/// <value><c>true</c> if force change master client; otherwise, <c>false</c>.</value>
	public bool ForceChangeMasterClient
	{
		get
		{
			return forceChangeMasterClient;
		}
	}

	/// <summary>
	/// nếu bổng nhiên master player bị disconnect bậy thì forece kích toàn bộ player cũ và khởi tạo lại từ đầu
	/// </summary>
	/// <param name="player"></param>
	private void ForceKickCheatPlayer(PhotonPlayer player)
	{
		Debug.LogError("Force kick cheat player");
		// The player is only queued here; the kick itself happens in KickAllPlayer, and only the
		// master client calls it.
		kickOutPlayerList.Add(player);
		// If the offender is the master, this client asks to become master and sets
		// forceChangeMasterClient instead of kicking right away.
		if (player.IsMasterClient)
		{
			forceChangeMasterClient = true;
			PhotonNetwork.SetMasterClient(PhotonNetwork.player);
		}
		else if (PhotonNetwork.isMasterClient)
		{
			KickAllPlayer();
		}
	}
}
