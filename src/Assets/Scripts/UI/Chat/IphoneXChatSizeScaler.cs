/*
 * On tall screens, moves this panel's bottom edge up by bottom and its top edge down by top. Start
 * checks every 0.1 seconds and stops after ten checks.
 */
using UnityEngine;
using UnityEngine.UI;
public class IphoneXChatSizeScaler : MonoBehaviour
{
    public float top;
    public float bottom;
    private RectTransform mRectTransform;
    private int count;
    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    private void Start()
    {
        InvokeRepeating("CheckChangeSize", 0, 0.1f);
    }

    void CheckChangeSize()
    {
        count++;
        // This is integer division: 2436/1125 gives 2 and applies the insets, while 1920/1080
        // gives 1 and skips them.
        if (UnityEngine.Screen.height / UnityEngine.Screen.width >= 2)
        {
            mRectTransform.offsetMin = new Vector2(mRectTransform.offsetMin.x, bottom);
            mRectTransform.offsetMax = new Vector2(mRectTransform.offsetMax.x, -top);
        }
        if(count >= 10)
        {
            CancelInvoke("CheckChangeSize");
        }
    }
}
