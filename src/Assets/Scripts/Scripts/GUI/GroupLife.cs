/*
 * Shows the current life count by switching on that many icons and hiding the rest.
 */
using UnityEngine;

public class GroupLife : MonoBehaviour {
	public GameObject[] lifes;
	public void UpdateLife(int life){
		for(int i = 0; i < lifes.Length; i++){
			if (i < life) {
				lifes [i].SetActive (true);
			} else {
				lifes [i].SetActive (false);
			}
		}
	}
}
