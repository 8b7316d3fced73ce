/*
 * In-match quick chat and post-match agreement panel. Buttons send numeric chat codes through
 * GameManager, and each send schedules a reset code of -1 two seconds later and closes the panel.
 * Replay and go-chat offers each keep two flags, one for this player and one for the opponent.
 * GetRegisterStatus turns those flags into None, Registed, Waiting or OK, which drive labels,
 * badges and button states; taking one offer disables the other. The control button toggles the
 * panel with a three-second auto-hide and is locked for six seconds after emotions or
 * registrations. Arena mode disables both offers and ignores the opponent's.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Localization;
using ABIPlugins;

public class InGameChatManager : MonoBehaviour
{
    public GameObject controlPanel;
    public Text replayAfterMatchStatus;
    public Text goChatAfterMatchStatus;
    public GameObject panelNoti;
    public Button replayAfterMatchButton;
    public GameObject replayNoti;
    public Button goChatAfterMatchButton;
    public GameObject goChatNoti;
    public Button[] emotionButtons;
    public Button[] moodMsgButtons;
    public ChatMood myChatMood;
    public ChatMood optChatMood;
    public Button controlButton;
    public Toggle chatSetting;


    /// <summary>
    /// True while the panel is closed; the next control click opens it.
    /// </summary>
    private bool isHiding = true;
    /// <summary>
    /// Starts at -1 so that the first real code is always shown, while a repeat of the current code
    /// is ignored.
    /// </summary>
    private int myCurrentChatCode = -1;
    private int optCurrentChatCode = -1;

    /// <summary>
    /// Once set, these four flags stay true, because nothing in this class clears them.
    /// </summary>
    private bool isOptRegisterReplay = false;
    private bool isOptRegisterGoChat = false;
    private bool isRegisterReplay = false;
    private bool isRegisterGoChat = false;
    public string optChatSenderId;

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened manager.
    /// </summary>
    public static InGameChatManager Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // A missing key counts as on (1). The value is only saved to PlayerPrefs here, on change.
        chatSetting.isOn = PlayerPrefs.GetInt("chatSetting", 1) == 1;
        chatSetting.onValueChanged.AddListener((value) => { OnChatSettingChange(value);});

        controlButton.onClick.AddListener(() => { OnClickControl(); });
        replayAfterMatchButton.onClick.AddListener(() => { OnClickReplayAfterMatch(); });
        goChatAfterMatchButton.onClick.AddListener(() => { OnClickGoChatAfterMatch(); });

        //Emotions
        emotionButtons[0].onClick.AddListener(() => { OnEmotionClick(1); });
        // Emotion buttons 0 to 4 send codes 1 to 5. Start needs at least five emotion buttons and
        // three mood buttons, or these lookups throw.
        emotionButtons[1].onClick.AddListener(() => { OnEmotionClick(2); });
        emotionButtons[2].onClick.AddListener(() => { OnEmotionClick(3); });
        emotionButtons[3].onClick.AddListener(() => { OnEmotionClick(4); });
        emotionButtons[4].onClick.AddListener(() => { OnEmotionClick(5); });
        //MoodMessages
        moodMsgButtons[0].onClick.AddListener(() => { OnMoodMsgClick(0); });
        moodMsgButtons[1].onClick.AddListener(() => { OnMoodMsgClick(1); });
        moodMsgButtons[2].onClick.AddListener(() => { OnMoodMsgClick(2); });

        // Arena matches cannot offer a replay or a move to chat.
        if (ItemManager.pvpMode == PvPMode.PVPArena)
        {
            replayAfterMatchButton.interactable = false;
            goChatAfterMatchButton.interactable = false;
        }
    }

    private void OnChatSettingChange(bool value)
    {
        PlayerPrefs.SetInt("chatSetting", value ? 1 : 0);
    }

    /// <summary>
    /// Emotions start the control cooldown; mood messages do not.
    /// </summary>
    private void OnEmotionClick(int index)
    {
        SendMessageWithCode(index);
        StartCoolDown();
    }
    /// <summary>
    /// Sends -1 two seconds after the latest message. Because SendMessageWithCode cancels a pending
    /// reset first, only the latest send's timer fires.
    /// </summary>
    private void ResetState()
    {
        GameManager.Instance.SendShortChat(-1);
    }

    private void OnMoodMsgClick(int index)
    {
        // Mood codes follow the emotion codes. With 5 emotion buttons, index 0 gives 6 and index 2
        // gives 8.
        SendMessageWithCode(emotionButtons.Length + 1 + index);
    }

    private void SendMessageWithCode(int chatCode)
    {
        CancelInvoke("ResetState");
        GameManager.Instance.SendShortChat(chatCode);
        Invoke("ResetState", 2f);//After send reset state
        HideControlPanel();
    }

    /// <summary>
    /// Clears the badge of any offer both sides accepted, then toggles the panel. The three-second
    /// auto-hide is rescheduled on every click, including the one that closes it.
    /// </summary>
    public void OnClickControl()
    {
        CancelInvoke("HideControlPanel");

        RegisterStatus regStatus = GetRegisterStatus(isRegisterReplay, isOptRegisterReplay);
        if (regStatus == RegisterStatus.OK)
            replayNoti.SetActive(false);

        regStatus = GetRegisterStatus(isRegisterGoChat, isOptRegisterGoChat);
        if (regStatus == RegisterStatus.OK)
            goChatNoti.SetActive(false);

        if (isHiding)
            controlPanel.SetActive(true);
        else
            controlPanel.SetActive(false);

        isHiding = !isHiding;
        Invoke("HideControlPanel", 3);
    }

    /// <summary>
    /// Resets isHiding as well, so the next click after an auto-hide opens the panel.
    /// </summary>
    void HideControlPanel()
    {
        controlPanel.SetActive(false);
        isHiding = true;
    }

    public void HideControlButton()
    {
        controlButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// A replay costs the current bet, so registration only proceeds when the player can cover it;
    /// on a shortage the callback gets false and nothing changes.
    /// </summary>
    void OnClickReplayAfterMatch()
    {
        CheckGoldOrCrystal((sucess) =>
        {
            if (sucess)
            {
                isRegisterReplay = true;
                goChatAfterMatchButton.interactable = false;
                GameManager.Instance.RegisterReplay();
                UpdateReplayStatus();
                // "Waiting" shows only when this player registers first. If the opponent already
                // did, the badge is cleared instead.
                if (!isOptRegisterReplay)
                    replayAfterMatchStatus.text = "Waiting";
                else
                    replayNoti.SetActive(false);

                RegisterStatus regStatus = GetRegisterStatus(isRegisterReplay, isOptRegisterReplay);
                int startEmotionMoodIndex = emotionButtons.Length + moodMsgButtons.Length;

                // Internal codes come after emotions and mood messages. With 5 + 3 buttons the
                // base is 8, so the first to register sends 9 and a registration that completes
                // the agreement sends 10.
                if (regStatus == RegisterStatus.Registed)
                    SendMessageWithCode(startEmotionMoodIndex + 1);
                else if (regStatus == RegisterStatus.OK)//Send ok message just when match new match
                    SendMessageWithCode(startEmotionMoodIndex + 2);

                StartCoolDown();
                //Track
                Singleton<AnalysticManager>.Instance.RegisterReplayInGame(1);
            }
        });
    }

    /// <summary>
    /// True only after both sides agreed, not when one side alone registered.
    /// </summary>
    public bool IsGoChatAfterMatch()
    {
        RegisterStatus regStatus = GetRegisterStatus(isRegisterGoChat, isOptRegisterGoChat);
        return regStatus == RegisterStatus.OK;
    }

    public bool IsReplayAfterMatch()
    {
        RegisterStatus regStatus = GetRegisterStatus(isRegisterReplay, isOptRegisterReplay);
        return regStatus == RegisterStatus.OK;
    }

    /// <summary>
    /// Only gold and crystal bets are checked; any other bet type counts as not enough. The false
    /// result comes from the dialog's third callback argument.
    /// </summary>
    void CheckGoldOrCrystal(Action<bool> resultCallback)
    {
        PvPGameConfig config = PvPGameFlowHandler.Instance.Config;
        bool isPlayerHasEnough = (config.betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(config.bet))
            || (config.betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(config.bet));
        if (isPlayerHasEnough)
        {
            if (resultCallback != null)
                resultCallback.Invoke(true);
        }
        else
        {
            string msgCode = config.betType == BetType.Gold ? "msg_not_enough_gold_1" : "msg_not_enough_crystal_1";
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(msgCode), null, () =>
            {
                if (resultCallback != null)
                    resultCallback.Invoke(false);
            });
        }
    }

    /// <summary>
    /// Only the first notice counts, and arena matches ignore it. The control button is re-enabled
    /// so the player can answer during a cooldown.
    /// </summary>
    public void OpponentRegisterReplay()
    {
        if (!isOptRegisterReplay && ItemManager.pvpMode != PvPMode.PVPArena)
        {
            panelNoti.SetActive(true);
            isOptRegisterReplay = true;
            goChatAfterMatchButton.interactable = false;//Block_if_receive_register_replay
            UpdateReplayStatus();
            controlButton.interactable = true;
            //Track
            Singleton<AnalysticManager>.Instance.RegisterReplayInGame(2);
        }
    }

    /// <summary>
    /// Waiting shows the badge and labels the button "Accept". OK labels it "Accepted" and hides
    /// the badges. Registed leaves the text alone. The button then stays usable only for None or
    /// Waiting.
    /// </summary>
    private void UpdateReplayStatus()
    {
        RegisterStatus regStatus = GetRegisterStatus(isRegisterReplay, isOptRegisterReplay);
        if(regStatus == RegisterStatus.Waiting || regStatus == RegisterStatus.OK)
        {
            replayNoti.SetActive(true);
        }

        if (regStatus == RegisterStatus.Waiting)
            replayAfterMatchStatus.text = "Accept";
        if (regStatus == RegisterStatus.OK)
        {
            replayAfterMatchStatus.text = "Accepted";
            replayNoti.SetActive(false);
            panelNoti.SetActive(false);
        }
        UpgradeButtonStatus(ref replayAfterMatchButton, regStatus);
    }

    /// <summary>
    /// Unlike replay, going to chat has no cost check and is not blocked in arena mode by this
    /// method itself; the button is disabled in Start instead.
    /// </summary>
    void OnClickGoChatAfterMatch()
    {
        isRegisterGoChat = true;
        replayAfterMatchButton.interactable = false;//Block_if_receive_register_replay
        UpdateGoChatStatus();
        if(!isOptRegisterGoChat)
            goChatAfterMatchStatus.text = "Waiting";
        else
            replayNoti.SetActive(false);

        goChatNoti.SetActive(false);

        GameManager.Instance.RegisterGoChat();

        RegisterStatus regStatus = GetRegisterStatus(isRegisterGoChat, isOptRegisterGoChat);

        // Go-chat uses the next two internal codes: base + 3 when registering first and base + 4
        // when completing the agreement, so 11 and 12 with 5 + 3 buttons.
        int startEmotionMoodIndex = emotionButtons.Length + moodMsgButtons.Length;//Chat have 3 parts -> Emotion, MoodMessage, Internal

        if (regStatus == RegisterStatus.Registed)
            SendMessageWithCode(startEmotionMoodIndex + 3);
        else if (regStatus == RegisterStatus.OK)//Send ok message just when match new match
            SendMessageWithCode(startEmotionMoodIndex + 4);

        StartCoolDown();
        //Track
        Singleton<AnalysticManager>.Instance.RegisterGoChatInGame(1);
    }

    /// <summary>
    /// Keeps the opponent's sender id from the first notice; later notices are ignored.
    /// </summary>
    public void OpponentRegisterGoChat(string optChatSenderId)
    {
        if (!isOptRegisterGoChat && ItemManager.pvpMode != PvPMode.PVPArena)
        {
            this.optChatSenderId = optChatSenderId;
            isOptRegisterGoChat = true;
            panelNoti.SetActive(true);
            replayAfterMatchButton.interactable = false;//Block_if_receive_register_gochat
            UpdateGoChatStatus();
            controlButton.interactable = true;

            //Track
            Singleton<AnalysticManager>.Instance.RegisterGoChatInGame(2);
        }
    }

    /// <summary>
    /// Works like UpdateReplayStatus but for the go-chat label, badge and button.
    /// </summary>
    private void UpdateGoChatStatus()
    {
        RegisterStatus regStatus = GetRegisterStatus(isRegisterGoChat, isOptRegisterGoChat);
        if(regStatus == RegisterStatus.Waiting || regStatus == RegisterStatus.OK)
        {
            goChatNoti.SetActive(true);
        }

        if (regStatus == RegisterStatus.Waiting)
            goChatAfterMatchStatus.text = "Accept";
        if (regStatus == RegisterStatus.OK)
        {
            replayNoti.SetActive(false);
            panelNoti.SetActive(false);
            goChatAfterMatchStatus.text = "Accepted";
        }
        if (regStatus == RegisterStatus.Waiting || regStatus == RegisterStatus.OK)
        {
            goChatNoti.SetActive(true);
        }
        UpgradeButtonStatus(ref goChatAfterMatchButton, regStatus);
    }

    /// <summary>
    /// Usable only while this player has not registered (None or Waiting); Registed and OK disable
    /// it.
    /// </summary>
    private void UpgradeButtonStatus(ref Button button, RegisterStatus status)
    {
        if (status == RegisterStatus.None)//Nobody registed)
            button.interactable = true;
        else if (status == RegisterStatus.Waiting)//Waiting
            button.interactable = true;
        else
            button.interactable = false;
    }

    /// <summary>
    /// Only a change of code is shown, so the repeated -1 resets and duplicate sends do not replay
    /// the bubble.
    /// </summary>
    public void ShowMyShortChat(int chatCode)
    {
        if (myCurrentChatCode != chatCode)
        {
            myCurrentChatCode = chatCode;
            myChatMood.ShowMessage(chatCode);
        }
    }

    /// <summary>
    /// Applies the same change-only rule to the opponent's bubble.
    /// </summary>
    public void ShowOptShortChat(int chatCode)
    {
        if (optCurrentChatCode != chatCode)
        {
            optCurrentChatCode = chatCode;
            optChatMood.ShowMessage(chatCode);
        }
    }

    /// <summary>
    /// Mine only gives Registed, both give OK, opponent only gives Waiting, and neither gives None.
    /// </summary>
    RegisterStatus GetRegisterStatus(bool isMyRegisterStatus, bool isOptRegisterStatus)
    {
        RegisterStatus status = RegisterStatus.None;
        if (isMyRegisterStatus && !isOptRegisterStatus)
            status = RegisterStatus.Registed;
        else if (isMyRegisterStatus && isOptRegisterStatus)
            status = RegisterStatus.OK;
        else if (!isMyRegisterStatus && isOptRegisterStatus)
            status = RegisterStatus.Waiting;
        else if (!isMyRegisterStatus && !isOptRegisterStatus)
            status = RegisterStatus.None;
        return status;
    }

    /// <summary>
    /// Restarts the lock on each call, so it ends six seconds after the latest action.
    /// </summary>
    private void StartCoolDown()
    {
        controlButton.interactable = false;
        CancelInvoke("OnCoolDownFinish");
        Invoke("OnCoolDownFinish", 6);
    }

    /// <summary>
    /// Re-enables the control button; OpponentRegisterReplay and OpponentRegisterGoChat can also do
    /// this early.
    /// </summary>
    private void OnCoolDownFinish()
    {
        controlButton.interactable = true;
    }
}
