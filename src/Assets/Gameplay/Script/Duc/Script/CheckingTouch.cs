/*
 * Makes a button follow ItemManager.isDrag each frame. When isDrag is true, the title, content and
 * button sprite become opaque white and the collider is enabled. When it is false, they fade to
 * 0.3 alpha and the collider is disabled. The check flag records the last state applied, so colors
 * change only on a transition.
 */
using UnityEngine;

public class CheckingTouch : MonoBehaviour
{
    public TextMesh title;

    public TextMesh content;

    public Collider2D boxButton;

    public SpriteRenderer clButton;

    private bool check;

    /// <summary>
    /// check starts as the opposite of isDrag, so the first UpdateColor call always applies the
    /// matching look.
    /// </summary>
    private void Start()
    {
        if (ItemManager.isDrag)
        {
            check = false;
        }
        else
        {
            check = true;
        }
    }

    private void Update()
    {
        UpdateColor();
    }

    private void UpdateColor()
    {
        if (ItemManager.isDrag)
        {
            if (!check)
            {
                check = true;
                Color white = Color.white;
                white.a = 1f;
                title.color = white;
                content.color = white;
                boxButton.enabled = true;
                clButton.color = white;
            }
        }
        else if (check)
        {
            check = false;
            Color white2 = Color.white;
            white2.a = 0.3f;
            title.color = white2;
            content.color = white2;
            boxButton.enabled = false;
            clButton.color = white2;
        }
    }
}
