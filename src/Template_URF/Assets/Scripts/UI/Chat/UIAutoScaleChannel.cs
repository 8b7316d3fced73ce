/*
 * While enabled, registers with ChatPanelScaleManager so the manager can set this panel's height
 * and y position. Registration is skipped when egnordScaleSize is set. Width and x stay at the
 * values captured in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIAutoScaleChannel : MonoBehaviour {
    public bool egnordScaleSize = false;
    public RectTransform rectTrans;
    private Vector2 originalSize;
    private Vector2 originalPos;

    void Awake() {
        // This replaces any rectTrans assigned in the inspector with this object's own
        // RectTransform.
        rectTrans = GetComponent<RectTransform>();
        originalSize = rectTrans.sizeDelta;
        originalPos = rectTrans.anchoredPosition;
    }

    void OnEnable() {
        if (this.egnordScaleSize) {
            return;
        }
        ChatPanelScaleManager.Instance.chatPanels.Add(this);
    }

    void OnDisable() {
        if (this.egnordScaleSize) {
            return;
        }
        ChatPanelScaleManager.Instance.chatPanels.Remove(this);
    }

    public void OnScaleEvent(float height) {
        rectTrans.sizeDelta = new Vector2(originalSize.x, height);
    }

    public void OnForceScaleEvent(float height) {
        rectTrans.sizeDelta = new Vector2(originalSize.x, height);
    }

    public void OnPositionChangeEvent(float yPos) {
        rectTrans.anchoredPosition = new Vector2(originalPos.x, yPos);
    }
}
