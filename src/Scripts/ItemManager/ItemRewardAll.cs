/*
 * Holds UI references for a reward item's image and value text.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
using Facebook.Unity;

public class ItemRewardAll : MonoBehaviour {

	public Image imgItem;
	public Text txtValue;
	
}
