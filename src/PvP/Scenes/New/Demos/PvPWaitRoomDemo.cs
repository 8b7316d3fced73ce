/*
 * Tells the game flow that the room scene has finished loading once it starts.
 */
using UnityEngine;

public class PvPWaitRoomDemo : PvPRoomMonoBehaviour
{
	void Start ()
	{
		PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, null);
	}
}
