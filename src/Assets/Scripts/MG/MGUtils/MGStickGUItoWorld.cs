using UnityEngine;

// Keeps a GUI element over a world object, at the object's place on the screen.
public class MGStickGUItoWorld : MonoBehaviour
{
    public Transform targetWorldObject;

    private void LateUpdate()
    {
        Camera cam = Camera.main;
        if (targetWorldObject != null && cam != null)
        {
            transform.position = cam.WorldToScreenPoint(targetWorldObject.position);
        }
    }
}
