/*
 * Drives a pulsing event icon that shows the current event phase with a countdown, and sends a
 * click into the event scene. Start begins a scale tween and runs a boss-value update that happens
 * only once per PlayerPrefs store. Every frame, Update reads the shared TimeEvent.status and
 * TimeEvent.seconds to pick a sprite and write days plus an hh:mm countdown. A click plays a
 * sound, then requires a Facebook login and level 4 or more before loading the "Event" scene.
 * Otherwise it shows a message or activates loginface.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonEvent : MonoBehaviour
{

    public GameObject loginface;
    public Sprite Eventstart;
    public Sprite BeforeEvent;
    public Sprite AfterEvent;
    public Text txtDay;
    public Text txtMinute;
    public Image imgEvent;
    public int Totalsecond;
    public int minutes;
    public int housr;
    public int day;

    void Start()
    {
        // Shrinks to 0.8 over 0.7 s and back with Yoyo, repeated 10000 times, so the icon keeps
        // pulsing for a long stretch.
        transform.DOScale(0.8f, 0.7f).SetLoops(10000, LoopType.Yoyo);
        Updateboss_V2();
    }

    public void Updateboss_V2()
    {
        // The flag is written only after UpdateValueBoss, so the update runs when the key is
        // absent or 0 and is skipped on every later Start.
        if (PlayerPrefs.GetInt("checkupdate_v2", 0) == 0)
        {
            Singleton<ItemManager>.Instance.UpdateValueBoss();
            PlayerPrefs.SetInt("checkupdate_v2", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Status 0 blanks the sprite and both texts. Statuses 1, 2 and 3 each choose a sprite. Any
        // other non-zero status keeps the previous sprite but still refreshes the countdown.
        if (TimeEvent.status == 0)
        {
            imgEvent.sprite = null;
            txtDay.text = null;
            txtMinute.text = null;
        }
        else
        {
            if (TimeEvent.status == 1)
            {
                imgEvent.sprite = BeforeEvent;
            }
            else if (TimeEvent.status == 2)
            {
                imgEvent.sprite = Eventstart;
            }
            else if (TimeEvent.status == 3)
            {
                imgEvent.sprite = AfterEvent;
            }

            Totalsecond = TimeEvent.seconds;

            // Worked example: 90061 s gives day 1 (86400 s), housr (90061-86400)/3600 = 1, minutes
            // (90061-90000)/60 = 1. The leftover second is dropped, so it shows "1 days" and
            // "01:01".
            day = Totalsecond / (3600 * 24);
            housr = (Totalsecond - day * 24 * 3600) / 3600;
            minutes = (Totalsecond - (24 * 3600 * day + housr * 3600)) / 60;

            if (day > 0)
            {
                txtDay.text = string.Format("{0} days", day.ToString());
            }
            else
            {
                txtDay.text = null;
            }
            // Whole days are removed first, so hours stay within 0–23. Values under 10 get a
            // literal "0" prefix, e.g. 3 h 7 min becomes "03:07".
            if (housr >= 10)
            {
                if (minutes >= 10)
                {
                    txtMinute.text = string.Format("{0}:{1}", housr.ToString(), minutes.ToString());
                }
                else if (minutes < 10)
                {
                    txtMinute.text = string.Format("{0}:0{1}", housr.ToString(), minutes.ToString());
                }
            }
            else if (housr < 10)
            {
                if (minutes >= 10)
                {
                    txtMinute.text = string.Format("0{0}:{1}", housr.ToString(), minutes.ToString());
                }
                else if (minutes < 10)
                {
                    txtMinute.text = string.Format("0{0}:0{1}", housr.ToString(), minutes.ToString());
                }
            }
        }
    }

    void OnMouseUpAsButton()
    {
        // The sound plays only when a scene object named SoundClick exists.
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            // The Level key defaults to 1. Players below 4 get a localized message built with
            // argument 3, and nothing loads.
            if (PlayerPrefs.GetInt("Level", 1) < 4)
            {

                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 3));
                return;
            }

            if (!GAMESTATE.GetEvent)
            {

                int indexPrize = PlayerPrefs.GetInt("CheckEvent");
                // In phase 3 the scene load waits for the CheckGiveGift callback and happens only
                // if it reports true. Other phases load immediately.
                if (TimeEvent.status == 3)
                {
                   
                    TSingleton<FirebaseManager>.Instance.CheckGiveGift(callback =>
                    {
                        if (callback)
                        {
                            Singleton<WaitScene>.Instance.LoadScene("Event");

                        }
                    });
                }
                else
                {
                    Singleton<WaitScene>.Instance.LoadScene("Event");
                }
            }
            else
            {
                // When GAMESTATE.GetEvent is set, a play count is pushed before the scene load.
                TSingleton<FirebaseManager>.Instance.PushcountUserPlayEvent();
                Singleton<WaitScene>.Instance.LoadScene("Event");
            }
        }
        else
        {
            // Players not logged in to Facebook get the loginface object shown instead.
            loginface.SetActive(true);
        }
    }
}
