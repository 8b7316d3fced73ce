using UnityEngine;

// While enabled, keeps its transform on the target's place and turn (a module's pose after it is destroyed).
public class MGAttachTransform : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
            transform.rotation = target.rotation;
        }
    }
}
