/*
 * Resizes the chat panels, chat head and emoji bar to one of three layouts, chosen by how many
 * children the chat head content holds. Screens at least twice as tall as wide get taller panel
 * sizes. The four arrays are parallel and indexed by that count clamped to 0..2. Panels are
 * registered in chatPanels and must be UIAutoScaleChannel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatPanelScaleManager : MonoBehaviour
{
    public bool isPopup = false;
    public UIAutoScaleChannel chatHead;
    public Transform chatHeadContent;
    public ArrayList chatPanels = new ArrayList();

    private float[] emotionPositions = new float[3] { 175f, 285f, 350f };
    private float[] chatPanelSizes = new float[3] { 816f, 695f, 630f };
    private float[] chatPanelSizesForIphoneX = new float[3] { 970f, 861f, 800f };
    private float[] chatHeadPositions = new float[3] { 0f, 80f, 117f };

    static ChatPanelScaleManager instance = null;

    void Awake()
    {
        instance = this;
    }

    public static ChatPanelScaleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ChatPanelScaleManager>();
            }

            return instance;
        }
    }

    public void UpdateChannelSize()
    {
        // Restarting the coroutine collapses several calls in quick succession into one resize.
        StopAllCoroutines();
        StartCoroutine(IUpdateChannelSize(0.01f));
    }

    void Start()
    {
        // Integer division: 2436 / 1125 gives 2 (tall layout), while 1920 / 1080 gives 1.
        if (Screen.height / Screen.width >= 2f)
        {
            Invoke("ChangeLayoutForIphoneX", 0.1f);
        }
    }

    void ChangeLayoutForIphoneX()
    {
        ChangeChatPanelHeight(chatPanelSizesForIphoneX[0]);
    }

    IEnumerator IUpdateChannelSize(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Example: three children clamp to index 2, giving height 630 (800 on tall screens), chat
        // head 117 and emoji position 350.
        int index = Mathf.Clamp(chatHeadContent.childCount, 0, 2);

        if (Screen.height / Screen.width >= 2f)
        {
            ChangeChatPanelHeight(chatPanelSizesForIphoneX[index]);
        }
        else
        {
            ChangeChatPanelHeight(chatPanelSizes[index]);
        }

        chatHead.OnForceScaleEvent(chatHeadPositions[index]);
        EmotionManager.Instance.ChangePosition(emotionPositions[index]);
    }

    void ChangeChatPanelHeight(float height)
    {
        for (int i = 0; i < chatPanels.Count; i++)
        {
            ((UIAutoScaleChannel)chatPanels[i]).OnScaleEvent(height);
        }
    }
}
