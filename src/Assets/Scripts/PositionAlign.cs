using UnityEngine;

// Keeps an element against the side of its parent that its pivot names (0 left, 1 right) as its size changes.
public class PositionAlign : MonoBehaviour
{
    public void AlignPosition()
    {
        RectTransform rect = (RectTransform)transform;
        RectTransform parent = (RectTransform)transform.parent;
        float x = (rect.pivot.x - 0.5f) * (parent.rect.width - rect.rect.width);
        rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
    }
}
