/*
 * Button that spends index crystals from the TotalCrystal pref and shows the remaining count.
 * Hovering enlarges it by 0.1; a click plays a sound, resets the scale and then deducts. When the
 * ship 8 pref is not 1 it first asks for confirmation, and when crystals fall short it offers the
 * in-app dialog instead.
 */
using UnityEngine;

public class ConvertCrystal : MonoBehaviour
{
	public SoundFollow sound;
	public int index = 0;
	public TextMesh txtCoutCrystal;
	private Transform mTransform;
	private void Awake () 
	{
		mTransform  = transform;
	}

	private void OnEnable()
	{
		txtCoutCrystal.text = "x" +  PlayerPrefs.GetInt("TotalCrystal", 0);
	}
	public void OnMouseEnter()
	{
		mTransform.localScale =Vector3.one + new Vector3(0.1f, 0.1f, 0.1f); 
	}

	public void OnMouseExit()
	{
		mTransform.localScale = Vector3.one;
	}

	public void OnMouseUpAsButton()
	{
		if(sound != null)
			sound.PlaySound();
		mTransform.localScale = Vector3.one;
		if(PlayerPrefs.GetInt("TotalCrystal", 0) >= index )
			if(PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8), 0)==1)
			{
				PlayerPrefs.SetInt("TotalCrystal", PlayerPrefs.GetInt("TotalCrystal", 0) -index);
				txtCoutCrystal.text = "x" + PlayerPrefs.GetInt("TotalCrystal", 0) ;
			}
			else
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show("Warning: Pirate King is not unlocked! Exchange?",delegate() {
				// Runs only on confirmation and rereads TotalCrystal at that moment, deducting
				// from the balance as it stands then.
				PlayerPrefs.SetInt("TotalCrystal", PlayerPrefs.GetInt("TotalCrystal", 0) -index);
				txtCoutCrystal.text = "x" + PlayerPrefs.GetInt("TotalCrystal", 0) ;
			},null,string.Empty);
		else
		{
			ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_crystal"), delegate() {
			ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(3, true);
			},null,string.Empty);
		}
	}
}
