/*
 * Serializable holder that collects StoneObject entries in an untyped ArrayList.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GroupStone  {
	public ArrayList arraySo;
	public GroupStone(){
		arraySo = new ArrayList ();
	}
	public void AddStone(StoneObject stone){
		arraySo.Add (stone);
	}
}
