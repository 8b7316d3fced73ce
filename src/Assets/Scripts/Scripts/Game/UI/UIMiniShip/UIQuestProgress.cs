/*
 * Shows the weekly quest banner and progress text. Start picks the Halloween sprite or the sprite
 * for the current week, then fills the text from WeekyQuestManager's loaded quest list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestProgress : MonoBehaviour
{
    public Image imgQuest;
    public List<Sprite> listSprQuest;
    public Sprite sprHalloween;
    public Text txtProgress;

    void Start()
    {
        if (ItemManager.isHalloween)
        {
            imgQuest.sprite = sprHalloween;
        }
        else
        {
            // The week number is 1-based, so week 1 uses the first sprite.
            imgQuest.sprite = listSprQuest[Singleton<ItemManager>.Instance.GetCurrentWeek() - 1];
        }
        imgQuest.SetNativeSize();

        UpdateText();
    }

    /// <summary>
    /// The shown progress never goes past the target. For example, 12 items against a target of 10
    /// shows "10/10", and 4 shows "4/10".
    /// </summary>
    public void UpdateText()
    {
        if (Singleton<ItemManager>.Instance.GetItemWeekyQuest() < WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target)
        {
            txtProgress.text = Singleton<ItemManager>.Instance.GetItemWeekyQuest().ToString() + "/" + WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target.ToString();
        }
        else
        {
            txtProgress.text = WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target.ToString() + "/" + WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target.ToString();
        }
    }
}
