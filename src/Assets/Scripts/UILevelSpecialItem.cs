/*
 * Level list button for one special mission: it shows stars for passed ship and skin missions and
 * opens UILevelSpecial once the saved campaign level exceeds levelRequire.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelSpecialItem : MonoBehaviour
{
    public int level;
    public int levelRequire;
    public Button btnLevel;
    public GameObject star;
    public GameObject star2;

    // Use this for initialization
    void Start()
    {
        btnLevel.onClick.AddListener(ClickLevel);
        if (Singleton<ItemManager>.Instance.GetPassLevelSpecial(level) == 1)
        {
            star.SetActive(true);
        }
        if (Singleton<ItemManager>.Instance.GetPassSkinSpecial(level) == 1)
        {
            star2.SetActive(true);
        }
    }

    void ClickLevel()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Strictly greater: with levelRequire 10, "Level" must be at least 11; otherwise the
        // dialog names the required level.
        if (PlayerPrefs.GetInt("Level") > levelRequire)
        {
            UILevelSpecial.Instance.Show(level);
        }
        else
        {
            DialogConfirm.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_level, levelRequire));
        }
    }
}
