/*
 * Turns a chat code into a bubble: -1 hides it, codes up to the number of emotion buttons show an
 * emotion image, and higher codes show a text from msg.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMood : MonoBehaviour
{
    public GameObject background;
    public Text message;
    public GameObject msgObj;
    public GameObject emotionObj;
    public ImageChange emotion;
    string[] msg = { "Good luck", "Bad player", "Ha ha", "Replay registed", "Replay accepted", "Chat registed", "Chat accepted" };

    /// <summary>
    /// The emotion sprite index is chatCode minus 1. For text, with 3 emotion buttons, code 5 gives
    /// index 5-(3+1)=1, which is "Bad player".
    /// </summary>
    public void ShowMessage(int chatCode)
    {
        Debug.Log("ShowMessage : " + chatCode);
        bool muted = (PlayerPrefs.GetInt("chatSetting", 1) == 0); // 0 : muted, 1 : on
        if (chatCode == -1)
        {
            gameObject.SetActive(false);
            return;
        }
        else if (chatCode <= InGameChatManager.Instance.emotionButtons.Length)
        {
            if (muted == false)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
            background.SetActive(false);
            msgObj.SetActive(false);
            emotionObj.SetActive(true);
            emotion.ChangeImageUI(chatCode - 1, true);
        }
        else
        {            
            background.SetActive(true);
            msgObj.SetActive(true);
            emotionObj.SetActive(false);
            int index = chatCode - (InGameChatManager.Instance.emotionButtons.Length + 1);
            message.text = msg[index];
            gameObject.SetActive(true);
            // When chat is muted, only the first three texts are hidden, so the replay and chat
            // notices (index 3 and above) still appear.
            if (muted && index <= 2)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
