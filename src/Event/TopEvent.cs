using UnityEngine;
using UnityEngine.UI;

// A row of the event's top list: shows GAMESTATE.EV[index] when it is shown; the player's own row (index -1)
// is filled by Manager.
public class TopEvent : MonoBehaviour
{
    public int index = -1;
    public Text Name;
    public Text Acoin;
    public Text Level;
    public Image Avatar;

    void OnEnable()
    {
        if (index >= 0 && index < GAMESTATE.EV.Count)
        {
            EventGame row = GAMESTATE.EV[index];
            Name.text = row.b;
            Acoin.text = row.e.ToString();
            Level.text = row.d.ToString();
        }
    }
}
