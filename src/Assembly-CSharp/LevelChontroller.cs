/*
 * Displays the current level or wave number in the gameplay HUD. Start colours the labels red in
 * special mode and sets the caption to a localized wave or level title. It also schedules
 * UpdateText every second from the start. UpdateText picks the number source: the LevelManager
 * wave in endless or special mode, the campaign level divided by four in a boss campaign, and
 * otherwise the raw campaign level. Both the TextMesh and UI Text targets are optional, and each
 * is written only when assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChontroller : MonoBehaviour
{
    public Text txtLevel;

    public TextMesh txtMesh;

    public Text mesh;

    private float time;

    private int fps;

    private int lfps;

    public bool endless;

    private void Start()
    {
        if (ItemManager.isSpecialMode)
        {
            txtLevel.color = Color.red;
            mesh.color = Color.red;
        }
        // Scheduled before the txtLevel null check, so the number keeps refreshing even without a
        // caption label.
        InvokeRepeating("UpdateText", 0f, 1f);
        if (!(txtLevel != null))
        {
            return;
        }
        // The caption follows UIGameplay's endless flag, not this component's own endless field
        // that UpdateText reads.
        if (UIGameplay.instance.endless || ItemManager.isSpecialMode)
        {
            txtLevel.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_wave) + ":";
        }
        else
        {
            txtLevel.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_level) + ":";
        }
    }

    private void UpdateText()
    {
        if (endless || ItemManager.isSpecialMode)
        {
            // Pads single digits to two characters, e.g. wave 7 shows as 07 while wave 12 shows as
            // 12.
            if (SingletonGame<LevelManager>.Instance.GetWave() < 10)
            {
                if (txtMesh != null)
                {
                    txtMesh.text = string.Format("0{0}", SingletonGame<LevelManager>.Instance.GetWave().ToString());
                }
                if (mesh != null)
                {
                    mesh.text = string.Format("0{0}", SingletonGame<LevelManager>.Instance.GetWave().ToString());
                }
            }
            else
            {
                if (txtMesh != null)
                {
                    txtMesh.text = SingletonGame<LevelManager>.Instance.GetWave().ToString();
                }
                if (mesh != null)
                {
                    mesh.text = SingletonGame<LevelManager>.Instance.GetWave().ToString();
                }
            }
        }
        else if (GameManager.Instance != null && GameManager.Instance.bossCampaign)
        {
            if (txtMesh != null)
            {
                // Integer division truncates, e.g. levelScene 9 shows 2 and 12 shows 3.
                txtMesh.text = (GameManager.levelScene / 4).ToString();
            }
            if (mesh != null)
            {
                mesh.text = (GameManager.levelScene / 4).ToString();
            }
        }
        else
        {
            if (txtMesh != null)
            {
                txtMesh.text = GameManager.levelScene.ToString();
            }
            if (mesh != null)
            {
                mesh.text = GameManager.levelScene.ToString();
            }
        }
    }
}
