using UnityEngine.EventSystems;

// The colour gradient effect on a tab's label; enabled on the tab not shown. With no renderer it draws nothing.
public class Gradient : UIBehaviour
{
}
