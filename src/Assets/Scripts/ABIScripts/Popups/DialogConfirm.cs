using System;
using UnityEngine.UI;

// A message with its yes (OK) and no buttons; no is shown only when the caller gives a no action.
public class DialogConfirm : ABIPlugins.SingletonPopup<DialogConfirm>
{
    public Text txtTitle;
    public Text txtMessage;
    public Button btnYes;
    public Button btnNo;
    Action yes, no;

    void Awake()
    {
        btnYes.onClick.AddListener(ClickYes);
        btnNo.onClick.AddListener(ClickNo);
    }

    public void Show(string message, Action yes = null, Action no = null, string title = "")
    {
        this.yes = yes;
        this.no = no;
        txtMessage.text = message;
        txtTitle.text = title;
        base.Show(null, true, null);
        btnNo.gameObject.SetActive(no != null);
    }

    void ClickYes()
    {
        Action then = yes;
        Hide();
        then?.Invoke();
    }

    void ClickNo()
    {
        Action then = no;
        Hide();
        then?.Invoke();
    }
}
