using UnityEngine;
using UnityEngine.UI;

// The HUD's power label: the level of the player's gun.
public class PowerController : SingletonGame<PowerController>
{
    public Text txtPower;

    private void Start()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        if (txtPower != null && PlayerController.Instance != null)
        {
            txtPower.text = (PlayerController.Instance.levelBull + 1).ToString();
        }
    }
}
