/*
 * A singleton home-screen component that wires the message, gift and subscription buttons. At
 * Start it attaches four request components and starts each one. After a two-second delay, Init
 * reads the shared flags once and, for players past level 3, shows the message button or, failing
 * that, the subscription button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Giftcontrol : Singleton<Giftcontrol>
{
    public Button btnMessage;
    public Button btnGift;
    public Button btnSubscription;

    public List<Sprite> listSubs = new List<Sprite>();

    // Start is called before the first frame update
    private void Start()
    {
        this.btnMessage.onClick.AddListener(() => ClickMessage());
        this.btnGift.onClick.AddListener(() => ClickGift());
        this.btnSubscription.onClick.AddListener(() => ClickSubs());
        gameObject.AddComponent<GetMessage>().Request();
        gameObject.AddComponent<GetDataBestSale>().Request();
        gameObject.AddComponent<GetRent>().Request();
        gameObject.AddComponent<GetLiveOps>().Request();

        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // The fixed two-second wait does not track the requests, and the flags are read only once,
        // after it.
        yield return new WaitForSeconds(2f);
        
        // The Level key has no default here, so a missing key reads 0 and keeps both buttons
        // hidden.
        if (PlayerPrefs.GetInt("Level") > 3)
        {
            if (GAMESTATE.IsMessage == 1)
            {
                btnMessage.gameObject.SetActive(true);
            }
            else if (SubscriptionManager.showSubscription != SubscriptionType.NONE)
            {
                // The subscription value minus one indexes listSubs, so value 1 selects
                // listSubs[0]. listSubs needs a sprite for every shown value.
                btnSubscription.image.sprite = listSubs[(int)SubscriptionManager.showSubscription - 1];

                btnSubscription.image.SetNativeSize();

                btnSubscription.gameObject.SetActive(true);
            }
        }
    }

    public void ClickGift()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<WaitScene>.Instance.LoadScene("Gift");
    }

    public void ClickMessage()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The popup shows the Content of the message held in GAMESTATE.Mes.
        ABIPlugins.SingletonPopup<UIDialogMessage>.Instance.Show(GAMESTATE.Mes.Content);
    }

    public void ClickSubs()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ABIPlugins.SingletonPopup<UiSubscription>.Instance.Show();
    }
}
