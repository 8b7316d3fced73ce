using UnityEngine;

// The in-game booster bar that shows while the player lifts the finger (the game slows down), and the shield
// that a shield booster puts around the ship.
public class ItemInGamePlay : Singleton<ItemInGamePlay>
{
    public GameObject groupItem;

    public GameObject objShied;

    public void ShowItem()
    {
        if (groupItem != null)
        {
            groupItem.SetActive(true);
        }
    }

    public void HiddenItem()
    {
        if (groupItem != null)
        {
            groupItem.SetActive(false);
        }
    }
}
