/*
 * Enlarges the object to 108% in x and y while the pointer is over it, and sets unit scale when
 * the pointer leaves; z stays 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButtonLayout : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IEventSystemHandler {

    Transform mTrans;
    Vector3 scale;

	// Use this for initialization
	void Start () {
        scale.Set(1.08f, 1.08f, 1f);
        mTrans = gameObject.transform;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mTrans.localScale = scale;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mTrans.localScale = Vector3.one;
    }
      
}
