/*
 * Redeems a gift code typed into the input field. Each code is checked through the gift code
 * request: success loads the Gift scene, and failure swaps the hint text for an error text. The
 * action flag blocks repeated presses while a check runs and is reset only on failure. The IsEr
 * flag turns the next press after an error into closing the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using ABIPlugins;

public class UIDialogGiftCode : ABIPlugins.SingletonPopup<UIDialogGiftCode>
{
    public Button btnClose;
    public GameObject TextEr;
    public GameObject FillText;
    public InputField _InputFiled;
    private bool IsEr;
    bool action = true;

    void Start()
    {
        FillText.SetActive(true);
        TextEr.SetActive(false);
        IsEr = false;
        ((((btnClose.onClick)))).AddListener((() => { Close(); }));
    }
    public void Show()
    {
        base.Show(null, true, null);
    }

    public void checkcode()
    {
  
        // action stays false from the first press until a failure branch resets it, so presses
        // during a pending request do nothing; after success it stays false while the popup
        // closes.
        if (action)
        {
            action = false;
            if (!IsEr)
            {
                string text = _InputFiled.text;
                // The one hard-coded code can be redeemed once per device: the PlayerPrefs key
                // FirtTimeGiftCode is set to 1 on success, and any later attempt fails locally
                // with no request sent.
                if (string.Equals(text, "DKMZXY"))
                {
                    if (PlayerPrefs.GetInt("FirtTimeGiftCode", 0) == 0)
                    {
                        DungRequestBehaviour.mGiftCodeRequest.Request(text, callback =>
                        {
                            if (callback == true)
                            {
                                Debug.Log("Callback true");
                                ItemManager.isHome = false;
                                PlayerPrefs.SetInt("FirtTimeGiftCode", 1);
                                Singleton<WaitScene>.Instance.LoadScene("Gift");
                                Close();
                            }
                            else
                            {
                                Debug.Log("Callback false");
                                FillText.SetActive(false);
                                TextEr.SetActive(true);
                                IsEr = true;
                                action = true;
                            }
                        });
                    }
                    else
                    {
                        Debug.Log("Callback false");
                        FillText.SetActive(false);
                        TextEr.SetActive(true);
                        IsEr = true;
                        action = true;
                    }
                   
                }
                else
                {
                    // Other codes go to the server while the waiting popup is shown, and both
                    // callback branches hide it before updating this dialog.
                    SingletonPopup<UIWating>.Instance.Show();
                    DungRequestBehaviour.mGiftCodeRequest.Request(text, callback =>
                    {
                        if (callback == true)
                        {
                            Debug.Log("Callback true");
                            ItemManager.isHome = false;
                            SingletonPopup<UIWating>.Instance.Hide();
                            Singleton<WaitScene>.Instance.LoadScene("Gift");
                            Close();
                        }
                        else
                        {
                            SingletonPopup<UIWating>.Instance.Hide();
                            Debug.Log("Callback false");
                            FillText.SetActive(false);
                            TextEr.SetActive(true);
                            IsEr = true;
                            action = true;
                        }
                    });
                }
            }
            else
            {
                // A press while the error is shown re-arms action and closes the popup instead of
                // checking again.
                action = true;
                Hide();
            }
        }
    }
    void Close()
    {
        base.Hide();
    }
}
