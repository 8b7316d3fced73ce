/*
 * Lowers the content's bottom edge by 140 units when the height-to-width ratio lies strictly
 * between 1.8 and 2.16: 1080×2160 (2.0) qualifies, 1080×1920 (1.78) does not.
 */
using UnityEngine;
using ExtensionMethods;

public class SetScrollFor189 : MonoBehaviour {


    public RectTransform rectContent;
	// Use this for initialization
	void Start () {
        float aspect = Screen.height / (float)Screen.width;
        if (aspect > 1.8f && aspect < 2.16f)
        {
            rectContent.SetBottom(rectContent.GetBottom() - 140f);
        }
	}

}
