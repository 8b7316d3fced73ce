using System;
using UnityEngine.UI;

// A message. With a yes action it asks: Yes runs yes, No runs no. Without one it informs: its one button (OK)
// closes it and runs the no action, the dialog's close action.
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
        btnNo.gameObject.SetActive(yes != null);
    }

    void ClickYes()
    {
        Action then = yes ?? no;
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
