/*
 * Shows the picture of the suggested mode and, on Go, closes and sends the player there.
 * Multiplayer and clan press the home screen's own buttons, boss world and event load their
 * scenes, and tournament goes through the level chooser.
 */
using UnityEngine;
using UnityEngine.UI;

// Recommends a mode the player has not tried; Go takes the player there.
public class UIRecommendPlay : ABIPlugins.SingletonPopup<UIRecommendPlay>
{
    public Button btnGo;
    public Button btnClose;
    // One picture per TypeRecommendPlay, in its order.
    public GameObject[] objType = new GameObject[0];
    TypeRecommendPlay type;

    void Awake()
    {
        btnGo.onClick.AddListener(ClickGo);
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(TypeRecommendPlay type)
    {
        this.type = type;
        // Expects one entry per enum value, in enum order; each entry whose index is not the
        // type's int is hidden.
        for (int i = 0; i < objType.Length; i++)
        {
            objType[i].SetActive(i == (int)type);
        }
        base.Show(null, true, null);
    }

    void ClickGo()
    {
        // Hides first, so the button handlers and scene loads run after the popup has closed.
        Hide();
        switch (type)
        {
            case TypeRecommendPlay.Multi:
                Singleton<HomeController>.Instance.btnMultiplayer.onClick.Invoke();
                break;
            case TypeRecommendPlay.Clan:
                Singleton<HomeController>.Instance.btnClan.onClick.Invoke();
                break;
            case TypeRecommendPlay.BossWorld:
                Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
                break;
            case TypeRecommendPlay.Event:
                Singleton<WaitScene>.Instance.LoadScene("Event");
                break;
            case TypeRecommendPlay.Tournament:
                UIChooseLevel.instance.ClickTournament();
                break;
        }
    }
}
