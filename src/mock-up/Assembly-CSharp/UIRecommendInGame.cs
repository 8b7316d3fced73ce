using UnityEngine;
using UnityEngine.UI;

// After a game: the panel that recommends a ship for the level, with the ship's picture.
public class UIRecommendInGame : MonoBehaviour
{
	public GameObject panelRecommend;

	public Image imgShip;

	public Sprite[] sprShips;

	// ship: 1 to 10.
	public void ShowRecommend(int ship)
	{
		// A ship outside range, or no imgShip, keeps the previous picture; the panel still shows.
		if (imgShip != null && ship >= 1 && ship <= sprShips.Length)
		{
			imgShip.sprite = sprShips[ship - 1];
		}
		panelRecommend.SetActive(true);
	}
}
