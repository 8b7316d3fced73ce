using UnityEngine;
using UnityEngine.UI;
using TordeFen;
using Facebook.Unity;

public class ItemRewardAll : MonoBehaviour {

	public Image imgItem;
	public Text txtValue;
	
}
