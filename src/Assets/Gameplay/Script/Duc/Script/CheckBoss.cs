/*
 * On enable, reads the highest boss level the player has seen into ItemManager.lvBossSee (fixed at
 * 140 when MGDebugHotkey.instance exists), shows this boss's name in UIChooseBoss, and when lvBoss
 * is within that level hides activeObj and turns the boss sprites white.
 */
using DG.Tweening;
using UnityEngine;

public class CheckBoss : MonoBehaviour
{
	public SpriteRenderer viewObj;

	public System.Collections.Generic.List<SpriteRenderer> listOtherView;

	public GameObject activeObj;

	public int lvBoss;

	private int indexBoss;

	private void OnEnable()
	{
		if (MGDebugHotkey.instance != null)
		{
			ItemManager.lvBossSee = 140;
		}
		else
		{
			ItemManager.lvBossSee = PlayerPrefs.GetInt("LevelBossSee", 0);
		}
		Debug.Log(ItemManager.lvBossSee);
		if (lvBoss == 72)
		{
			indexBoss = 30;
		}
		else if (lvBoss >= 72 && lvBoss <= 120)
		{
			indexBoss = (lvBoss - 4) / 4;
		}
		else
		{
			indexBoss = lvBoss / 4;
		}
		int num = lvBoss / 4;
		// Names are listed one per four levels: lvBoss 8 gives num 2 and listNameBoss[1], so
		// lvBoss must be at least 4.
		UIChooseBoss.instance.txtNameBoss.text = UIChooseLevel.instance.listNameBoss[num - 1];
		if (lvBoss <= ItemManager.lvBossSee)
		{
			activeObj.SetActive(false);
			viewObj.color = Color.white;
			if (listOtherView.Count != 0)
			{
				for (int i = 0; i < listOtherView.Count; i++)
				{
					listOtherView[i].color = Color.white;
				}
			}
		}
	}
}
