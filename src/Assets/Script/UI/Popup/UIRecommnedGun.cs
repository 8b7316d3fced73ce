/*
 * Popup that recommends a ship chosen by the static ItemManager.shipRecommend. Start plays a
 * sound, shows the matching icon and sets a fixed name for values 4 to 10; any other value leaves
 * the name unchanged. Upgrade records the current level, loads the Upgrade scene and hides. Close
 * resets shipRecommend to 0 and, unless checkDrop is set, resumes the campaign through
 * UICustomItem.
 */
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class UIRecommnedGun : SingletonPopup<UIRecommnedGun>
{
    public Button btnUpgrade, btnClose;
    public Image iconShip;
    public Text txtName;
    
    public List<Sprite> listIconShip;
    public GameObject gun5;

    void Start()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        btnUpgrade.onClick.AddListener(ClickUpgrade);
        btnClose.onClick.AddListener(ClickClose);
        // shipRecommend is 1-based, so a value of 4 reads listIconShip[3]; a value of 0 or one
        // above the list size throws.
        iconShip.sprite = listIconShip[ItemManager.shipRecommend-1];
        switch (ItemManager.shipRecommend)
        {
            case 4:
                txtName.text = "Thunder Blade";
                break;
            case 5:
                txtName.text = "Light Phantom";
                // Only ship 5 shows the extra gun5 object.
                gun5.SetActive(true);
                break;
            case 6:
                txtName.text = "Sound Breaker";
                break;
            case 7:
                txtName.text = "Phantom Assassin";
                break;
            case 8:
                txtName.text = "Pirate King";
                break;
            case 9:
                txtName.text = "Terminator";
                break;
            case 10:
                txtName.text = "Legendary";
                break;
        }
    }

    public void Show()
    {
        Show(null);
    }

    private void ClickUpgrade()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ItemManager.isBackSelectLV = true;
        // Both ItemManager values are written before LoadScene is called, so they are already set
        // when the Upgrade scene loads.
        ItemManager.levelShowRecommend = GameManager.levelScene;
        Singleton<WaitScene>.Instance.LoadScene("Upgrade");
        Hide(() =>
        {
            // UICustomItem is hidden only on the first upgrade. isRecommendShowFirst then stays
            // true, so later upgrades skip that step.
            if (!ItemManager.isRecommendShowFirst)
            {
                UICustomItem.Instance.Hide();
                ItemManager.isRecommendShowFirst = true;
            }
        });
    }

    public void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(() =>
        {
            ItemManager.shipRecommend = 0;
            if (!ItemManager.checkDrop)
            {
                UICustomItem.Instance.PlayCampaign();
            }
        });
    }
}
