using UnityEngine;

// After a saved game is restored: ship 9's ownership kept under its old key "SpaceShip9" moves to the key the game
// reads now (UpgradeWP.GetSpaceShipPrefs).
public class SwipPrefShip
{
    public void CheckSwipShip()
    {
        if (PlayerPrefs.GetInt("SpaceShip9", 0) == 1)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
            PlayerPrefs.DeleteKey("SpaceShip9");
            PlayerPrefs.Save();
        }
    }
}
