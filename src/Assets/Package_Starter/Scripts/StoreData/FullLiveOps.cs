/*
 * Serializable pairing of a name string with a Sprite avatar.
 */
using UnityEngine;

[System.Serializable]
public class FullLiveOps
{
	public string _name;
	public Sprite _avatar;
}
