/*
 * Shows a rating of 1 to 3 stars. Show hides all stars, then enables as many as asked and spaces
 * them: centered for one, at x ±20 for two, and at 0 and ±40 for three. Any other value leaves all
 * stars hidden.
 */
using UnityEngine;

public class StarOfLevel : MonoBehaviour 
{
	public GameObject star1,star2,star3;

	public void Show(int star)
	{
		HiddenAll ();
		if (star == 1) 
		{
			star1.SetActive (true);
			star1.transform.localPosition = Vector3.zero;
		}
		else if (star == 2) {
			star1.SetActive (true);
			star1.transform.localPosition = new Vector3 (20, 0, 0);
			star2.SetActive (true);
			star2.transform.localPosition = new Vector3 (-20, 0, 0);
		} else if (star == 3) {
			star1.SetActive (true);
			star1.transform.localPosition = new Vector3 (0, 0, 0);
			star2.SetActive (true);
			star2.transform.localPosition = new Vector3 (-40, 0, 0);
			star3.SetActive (true);
			star3.transform.localPosition = new Vector3 (40, 0, 0);
		}
	}

	void HiddenAll()
	{
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);
	}
}
