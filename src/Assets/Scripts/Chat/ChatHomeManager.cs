/*
 * Prefills the username field with the name stored under "NameUser" on Awake, and on connect saves
 * any non-empty typed name under "chatUsername".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChatHomeManager : MonoBehaviour
{
    public InputField inputFieldUsername;

    void Awake()
    {
        string storeName = PlayerPrefs.GetString("NameUser", string.Empty);
        if(!string.IsNullOrEmpty(storeName))
            inputFieldUsername.text = storeName;
    }

    public void OnClickConnect()
    {
        if (!string.IsNullOrEmpty(inputFieldUsername.text))
        {
            PlayerPrefs.SetString("chatUsername", inputFieldUsername.text);
        }
    }
}
