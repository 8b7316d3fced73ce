/*
 * Forwards the join button click to the global JoinArena event, which UIArenaHome handles. This
 * panel does no checks and spends nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArenaIntro : MonoBehaviour
{
    public Button joinButton;

    void Start()
    {
        joinButton.onClick.AddListener(() => { OnClickJoin(); });
    }

    void OnClickJoin()
    {
        EventManager.TriggerEvent(EventName.JoinArena);
    }
}
