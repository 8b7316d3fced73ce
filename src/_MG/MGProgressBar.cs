using UnityEngine;

// A health bar: the bar's width follows the progress (0..1).
public class MGProgressBar : MonoBehaviour
{
    public Transform bar;

    private float current = 1f;

    public float progress
    {
        get { return current; }
        set
        {
            current = Mathf.Clamp01(value);
            if (bar != null)
            {
                bar.localScale = new Vector3(current, 1f, 1f);
            }
        }
    }
}
