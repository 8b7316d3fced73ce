using UnityEngine;
using UnityEngine.UI;

// One column of SavedGamePopup: a game state's level, gold and crystals.
public class GameStateItem : MonoBehaviour
{
    public Text txtLevel;
    public Text txtGold;
    public Text txtCrystal;

    public void SetInfo(int level, int gold, int crystal)
    {
        txtLevel.text = level.ToString();
        txtGold.text = gold.ToString("n0");
        txtCrystal.text = crystal.ToString("n0");
    }
}
