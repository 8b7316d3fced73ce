/*
 * On start, gives every wing image the image for the super wing in use, at its number minus one,
 * and turns on both frost effects when wing 3 is in use.
 */
using UnityEngine;

public class SuperWingController : MonoBehaviour {

	public ImageChange[] imgWings;
	public GameObject FxFrostLeft,FxFrostRight;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < imgWings.Length; i++) {
			imgWings [i].ChangeImage (Singleton<ItemManager>.Instance.GetSuperWingUsing() - 1);
		}
		if (Singleton<ItemManager>.Instance.GetSuperWingUsing () == 3) {
			FxFrostLeft.SetActive (true);
			FxFrostRight.SetActive (true);
		}

	}
}
