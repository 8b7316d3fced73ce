/*
 * Without bull, the bullet container is destroyed once it has no children. With bull, it is only
 * deactivated once no child is active. Re-enabling it switches every child back on.
 */
using UnityEngine;

public class BulletAutoRelease : MonoBehaviour
{
    public bool bull = false;
    Transform mTransform;
    void Awake()
    {
        mTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (mTransform.childCount == 0 && !bull)
        {
            Destroy(gameObject);
        }

        CheckActiveChild();
    }

    public void CheckActiveChild()
    {
        if (!bull)
        {
            return;
        }
        var anyChildActive = false;
        for(int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).gameObject.activeInHierarchy)
            {
                anyChildActive = true;
            }
        }
        
        if(!anyChildActive)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (!bull)
        {
            return;
        }
    }

    private void OnEnable()
    {
        if (!bull)
        {
            return;
        }
        // Every child must be reactivated here, or CheckActiveChild would switch the object off
        // again on the next Update.
        for (int i = 0; i < mTransform.childCount; i++)
        {
            mTransform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
