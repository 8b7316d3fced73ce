using System.Collections;
using Localization;
using UnityEngine;
using UnityEngine.UI;

// The boss intro banner: the boss (campaign level / 4) and its difficulty (1 easy .. 3 hard), kept for the
// crystal drop and save-me rules while the boss wave runs.
public class NameBossView : SingletonGame<NameBossView>
{
    public GameObject objBanner;

    public Text txtName;

    public int levelBossNow;

    public int typeBossNow;

    public float showDuration = 2f;

    public void Show(int level, int difficult)
    {
        levelBossNow = level;
        typeBossNow = difficult;
        if (txtName != null)
        {
            txtName.text = "BOSS " + level + (difficult >= 3 ? " - " + TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_hard)
                : difficult == 2 ? " - " + TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_medium) : string.Empty);
        }
        if (objBanner != null)
        {
            StopAllCoroutines();
            objBanner.SetActive(true);
            StartCoroutine(Hide());
        }
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(showDuration);
        objBanner.SetActive(false);
    }
}
