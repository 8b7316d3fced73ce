/*
 * Emoji picker singleton. Start wires each emotion button to report its code and builds a lookup
 * from code to sprite. Show opens the panel and its transparent overlay, and the chosen code goes
 * to the caller's callback. The lookup lets chat text be checked for an emotion code or drawn as
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EmotionManager : Singleton<EmotionManager> {
    [SerializeField]
    public GameObject transparent;
    public GameObject panel;
    public Emotion[] emontionList;
    public OnEmotionEnter OnEmotionEnter;

    private Dictionary<string, Sprite> emotionCodes = new Dictionary<string, Sprite>();

    private RectTransform mRectTransform;
    private Vector2 anchoredPosition;

    void Awake() {
        mRectTransform = GetComponent<RectTransform>();
        anchoredPosition = mRectTransform.anchoredPosition;
    }

    void Start() {
        foreach (Emotion emotion in emontionList) {
            emotion.button.onClick.AddListener(() => OnEmotionClick(emotion));
            // Add throws on duplicate codes, so each entry in emontionList needs a unique code.
            emotionCodes.Add(emotion.code, emotion.sprite);
        }
        panel.SetActive(false);
        transparent.SetActive(false);
    }

    /// <summary>
    /// Only the y position changes; x stays at the value captured in Awake.
    /// </summary>
    public void ChangePosition(float posY) {
        mRectTransform.anchoredPosition = new Vector2(anchoredPosition.x, posY);
    }

    public void OnEmotionClick(Emotion emotion) {
        if (OnEmotionEnter != null) {
            OnEmotionEnter.Invoke(emotion.code);
        }
        OnCloseClick();
    }

    /// <summary>
    /// Each Show replaces the previous callback, and the callback stays set after the picker
    /// closes.
    /// </summary>
    public void Show(OnEmotionEnter callback) {
        OnEmotionEnter = callback;
        panel.SetActive(true);
        transparent.SetActive(true);
    }

    public bool IsEmotion(string content) {
        if (emotionCodes.ContainsKey(content)) {
            return true;
        }
        return false;
    }

    public Sprite GetEmotionSprite(string code) {

        if (string.IsNullOrEmpty(code)) {
            return null;
        }
        // Codes longer than 4 characters return null without a lookup.
        if (code.Length > 4) {
            return null;
        }
        if (emotionCodes.ContainsKey(code)) {
            return emotionCodes[code];
        }
        return null;
    }

    public void OnCloseClick() {
        panel.SetActive(false);
        transparent.SetActive(false);
    }
}
