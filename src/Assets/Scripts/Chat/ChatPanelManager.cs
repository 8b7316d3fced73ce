/*
 * Opens and closes the chat panel overlay. The first show goes through ChatHandler.QuickConnect,
 * whose success path calls back into Show to activate the channel and friend views and load their
 * data. After a successful connect, later shows only replay the overlay and animation. A static
 * Instance lets ChatHandler reach the panel, and the "showClanTab" PlayerPrefs flag records
 * whether this screen is the clan screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatPanelManager : MonoBehaviour
{
    public ScreenLocate screenLocate;
    public ToggleGroup chatToggleGroup;
    public GameObject transparent;
    public Button hideButton;
    public Button showButton;
    public Animator animator;

    UIChannelManager ChannelManager;
    UIFriendManager FriendManager;
    public static ChatPanelManager Instance;

    public bool isShowed;
    bool isFirstRequest = true;

    void Awake()
    {
        // Set to 1 only on the clan screen; OnDestroy resets it to 0.
        PlayerPrefs.SetInt("showClanTab", screenLocate == ScreenLocate.Clan ? 1 : 0);

        ChannelManager = FindObjectOfType<UIChannelManager>();
        FriendManager = FindObjectOfType<UIFriendManager>();
        Instance = this;
        this.hideButton.onClick.AddListener(() =>
        {
            OnHideClick();
        });

        this.showButton.onClick.AddListener(() =>
        {
            OnClickShow();
        });
    }

    public void Show()
    {
        isShowed = true;
        transparent.SetActive(true);
        ChannelManager.gameObject.SetActive(true);
        FriendManager.gameObject.SetActive(true);
        ChannelManager.LoadStart();
        FriendManager.InstanceAllFriendList(ChatHandler.Instance.FriendList);
        animator.Play("ChatShowAnimation");
    }

    public void OnHideClick()
    {
        isShowed = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        transparent.SetActive(false);
        animator.Play("ChatHideAnimation");
    }

    public void OnClickShow()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (isFirstRequest)
        {
            ChatHandler.Instance.QuickConnect(true, (success) =>
            {
                // A failed connect keeps the flag set, so the next click tries to connect again.
                isFirstRequest = !success;
            });
        }
        else
        {
            transparent.SetActive(true);
            animator.Play("ChatShowAnimation");
        }
    }

    void OnDestroy()
    {
        PlayerPrefs.SetInt("showClanTab", 0);
    }
}
