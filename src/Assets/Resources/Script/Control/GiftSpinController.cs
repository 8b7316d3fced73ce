using UnityEngine;

// The old spin's result panel (legacy sprites): the prize's picture by its index and its message.
public class GiftSpinController : MonoBehaviour
{
    public ImageChange imgGift;
    public TextMesh txtGift;

    public void Show(int gift, string message)
    {
        imgGift.ChangeImage(gift);
        txtGift.text = message;
    }

    public void ShowFailed(int gift, string message)
    {
        Show(gift, message);
    }
}
