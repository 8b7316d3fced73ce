/*
 * Shows the current tournament league's name and icon; tournamentLeague is 1-based, so it is
 * shifted to a 0-based index shared by the name table and the image list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueDectect : MonoBehaviour
{
	public Text champions;

	public ImageChange leagueIcon;

	private void Start()
	{
		int num = ItemManager.tournamentLeague - 1;
		UpdateChampions(num);
		leagueIcon.ChangeImageUI(num, true);
	}

	private void UpdateChampions(int index)
	{
		string[] array = new string[6] { "Fly League", "Owl League", "Hawk League", "Phoenix League", "Dragon League", "Super League" };
		// The index must be 0 to 5, so tournamentLeague must be 1 to 6 or this throws.
		champions.text = array[index];
	}
}
