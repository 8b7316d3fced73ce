/*
 * Popup showing the game version from the buildVersion pref, defaulting to "1.00", and the
 * device's unique id in an input field.
 */
using UnityEngine.UI;
using UnityEngine;
using ABIPlugins;

public class AboutUs : SingletonPopup<AboutUs>
{
    public Text deviceId;
    public Text gameVersion;
    public InputField deviceIdInput;
    void Start()
    {
        deviceId.text = "Device ID: ";
        gameVersion.text = "Version: " + PlayerPrefs.GetString("buildVersion", "1.00");
        deviceIdInput.text = SystemInfo.deviceUniqueIdentifier;
    }

    public void Show()
    {
        ItemManager.isHome = false;
        Show(null, true, null);
    }
}
