using Localization;
using UnityEngine;

// A legacy label (TextMesh) of the settings screen that shows a setting's value: the control mode, or with
// isPosition the ship's place under the finger.
public class UpdateTextValue : MonoBehaviour
{
    public bool isPosition;

    public void UpdateText()
    {
        LocalizationKey key;
        if (!isPosition)
        {
            key = ItemManager.isDrag ? LocalizationKey.setting_touch : LocalizationKey.setting_drag;
        }
        else
        {
            key = ItemManager.isDrag && ItemManager.isBottom ? LocalizationKey.setting_bottom : LocalizationKey.setting_center;
        }
        GetComponent<TextMesh>().text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(key);
    }
}
