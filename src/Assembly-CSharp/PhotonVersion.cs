/*
 * Saves each edit of the input field's text to PlayerPrefs under "photonVersion".
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotonVersion : MonoBehaviour
{
    public InputField inputCode;
    public void OnValueChange()
    {
        string text = inputCode.text;
        PlayerPrefs.SetString("photonVersion", text);
    }
}
