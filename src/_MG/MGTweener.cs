using DG.Tweening;
using UnityEngine;

// A module's appear tween: scales its transform from `from` to `to`.
public class MGTweener : MonoBehaviour
{
    public Vector3 from = Vector3.zero;

    public Vector3 to = Vector3.one;

    public float duration = 0.5f;

    public Ease ease = Ease.OutQuad;

    private Tweener tween;

    public void PlayForward(bool fromStart)
    {
        if (tween != null)
        {
            tween.Kill();
        }
        if (fromStart)
        {
            transform.localScale = from;
        }
        tween = transform.DOScale(to, duration).SetEase(ease);
    }
}
