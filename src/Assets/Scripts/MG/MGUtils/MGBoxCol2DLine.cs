using UnityEngine;

/// <summary>
/// Box collider 2D help up fetching collider size to create begin-end line beam
/// </summary>
public class MGBoxCol2DLine : MonoBehaviour
{
    public BoxCollider2D box;
    public Transform target;
    public float width = 0.5f;

    void Start()
    {
        if (box == null)
        {
            box = GetComponent<BoxCollider2D>();
        }
    }

	// Update is called once per frame
	void Update () 
    {
        UpdateLine();
	}

    public void UpdateLine()
    {
        if (box != null && target != null)
        {
            Vector3 dirVector = target.position - box.transform.position;

            // Rotating first makes the box's local x axis point at the target, and size and offset
            // are along that axis.
            box.transform.LookAt2D(target);

            box.size = new Vector2(dirVector.magnitude, width);
            // Half-length offset makes the box span from this object to the target: 6 units apart
            // gives size 6 and offset 3.
            box.offset = new Vector2(dirVector.magnitude * 0.5f, 0f);
        }
    }

    void OnValidate()
    {
        // Refits the box in the editor after inspector edits.
        if (MGUtils.isOnEditor)
        {
            UpdateLine();
        }
    }
}
