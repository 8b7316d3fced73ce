/*
 * Shows a count badge on the friend tab. The badge starts hidden. While enabled, it listens for
 * the remaining-friend-request event and shows the count only when it is above zero. Noti forces a
 * "!" badge instead. Both paths replay the notification animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendNotification : MonoBehaviour {

    public Text number;
    public Image backgroundImg;
    public Animator animator;
    public bool isFriendNotification = true;

    void Awake() {
        backgroundImg.enabled = false;
        number.enabled = false;
    }

    void OnEnable() {
        if (isFriendNotification) {
            EventManager.AddListener(EventName.RemainFriendRequestEvent, OnFriendRequestCountEvent);
        }
    }

    void OnDisable() {
        if (isFriendNotification) {
            EventManager.RemoveListener(EventName.RemainFriendRequestEvent, OnFriendRequestCountEvent);
        }
    }

    /// <summary>
    /// The payload must be a boxed int. A count of 0 hides the background and number, but the
    /// animation still plays.
    /// </summary>
    private void OnFriendRequestCountEvent(System.Object _quality) {
        int quality = (int)_quality;
        number.text = quality.ToString();
        backgroundImg.enabled = quality > 0;
        number.enabled = quality > 0;
        animator.Play("NotificationAnimation");
    }

    public void Noti() {
        backgroundImg.enabled = true;
        number.enabled = true;
        number.text = "!";
        animator.Play("NotificationAnimation");
    }
}
