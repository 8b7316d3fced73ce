/*
 * Gives a collider-based object button feedback. It grows by 10% on mouse enter unless dontScale
 * is set, and goes back to its Start-time scale on exit or release. A completed click raises
 * OnClickButton for subscribers such as FaceBookLoginButton.
 */
using UnityEngine;
using ABIPlugins;


public class EventClickButton : MonoBehaviour
{
    public delegate void ClickButton();

    public event ClickButton OnClickButton; 
    public SoundFollow sound;
    public string methodName;
    public bool dontScale = false;

    Transform mTransform;

    Vector3 saveScale;

    void Awake()
    {
        mTransform = transform;
    }

    void Start()
    {
        saveScale = transform.localScale;
    }

    public void OnMouseEnter()
    {
        if (!dontScale)
            mTransform.localScale *= 1.1f;
    }
    public void OnMouseExit()
    {
        mTransform.localScale = saveScale;
    }


    public void OnMouseUpAsButton()
    {
        mTransform.localScale = saveScale;

        if (OnClickButton != null)
        {
            OnClickButton();
        }       
    }
}
