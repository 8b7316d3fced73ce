/*
 * Shifts UI elements at Start to fit tall screens, based on the height-to-width ratio and the
 * static ItemManager.isIphoneX flag. Elements in the plain arrays move by localPosition. The grid
 * arrays change their RectTransform top or bottom through GetTop/SetTop and GetBottom/SetBottom.
 * Both blocks can run on the same device, and then their offsets add up.
 */
using UnityEngine;

public class SetUIForIphoneX : MonoBehaviour
{
    public RectTransform[] rectTrans, rectTrans2, rectGridTrans, rectGridTrans2;
    private Vector3 posDown;

	// Use this for initialization
    void Start()
    {
        // A 1080x2160 screen gives 2.0, which falls inside the open range from 1.8 to 2.16. A
        // 1080x1920 screen gives about 1.78 and is skipped.
        float asp = Screen.height / (float)Screen.width;
        if (asp > 1.8f && asp < 2.16f)
        {
            if (rectTrans2 != null && rectTrans2.Length > 0)
            {
                posDown.Set(0, 158, 0);
                for (int i = 0; i < rectTrans2.Length; i++)
                {
                    var j = rectTrans2[i];
                    // Subtracting posDown moves each element down by 158 local units.
                    j.localPosition -= posDown;
                }
            }

            if (rectGridTrans2 != null && rectGridTrans2.Length > 0)
            {
                for (int i = 0; i < rectGridTrans2.Length; i++)
                {
                    rectGridTrans2[i].SetBottom(rectGridTrans2[i].GetBottom() - 150);
                }
            }
        }
        if (ItemManager.isIphoneX)
        {
            if (rectTrans.Length > 0)
            {
                posDown.Set(0, 60, 0);
                for (int i = 0; i < rectTrans.Length; i++)
                {
                    var j = rectTrans[i];
                    j.localPosition -= posDown;
                }
            }

            // When both conditions hold, rectTrans2 elements move down 158 plus 220, which is 378
            // in total. rectGridTrans2 bottoms drop 150 plus 200, which is 350.
            if (rectTrans2 != null && rectTrans2.Length > 0)
            {
                posDown.Set(0, 220, 0);
                for (int i = 0; i < rectTrans2.Length; i++)
                {
                    var j = rectTrans2[i];
                    j.localPosition -= posDown;
                }
            }

            if (rectGridTrans.Length > 0)
            {
                for (int i = 0; i < rectGridTrans.Length; i++)
                {
                    // Raising the top value by 60 changes each grid's top edge, matching the
                    // 60-unit shift applied to rectTrans.
                    rectGridTrans[i].SetTop(rectGridTrans[i].GetTop() + 60);
                }              
            }

            if (rectGridTrans2 != null && rectGridTrans2.Length > 0)
            {
                for (int i = 0; i < rectGridTrans2.Length; i++)
                {
                    rectGridTrans2[i].SetBottom(rectGridTrans2[i].GetBottom() - 200);
                }
            }
        }
    }
}
