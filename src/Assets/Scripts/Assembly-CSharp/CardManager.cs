/*
 * Card screen controller: it plays menu music, shows each card's owned level through the
 * changeList images, and switches which card panel and selection marker is visible. CardTimeSuper
 * is given level 1 on first run, so that card starts owned.
 */
using UnityEngine;

public class CardManager : Singleton<CardManager> {
    public GameObject[] listCard;
    public ImageChange[] changeList;
    public GameObject[] listSelect;
    // Use this for initialization
    void Start ()
    {
        Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU1, true);
        if (PlayerPrefs.GetInt("CardTimeSuper", 0) == 0)
        {
            PlayerPrefs.SetInt("CardTimeSuper", 1);
        }
        UpdateColor();
    }
	

    /// <summary>
    /// Each slot reads one card's saved level and passes it to its ImageChange. CardTimeSuper
    /// defaults to 1 here, matching Start. BuyCardManager calls this after a purchase so the
    /// display updates at once.
    /// </summary>
    public void UpdateColor()
    {
        changeList[0].ChangeAll(PlayerPrefs.GetInt("CardSheildTime", 0), true);
        changeList[1].ChangeAll(PlayerPrefs.GetInt("CardTimeSuper", 1), true);
        changeList[2].ChangeAll(PlayerPrefs.GetInt("CardDamage", 0), true);
        changeList[3].ChangeAll(PlayerPrefs.GetInt("CardPower", 0), true);
        changeList[4].ChangeAll(PlayerPrefs.GetInt("CardSnowBullet", 0), true);
        changeList[5].ChangeAll(PlayerPrefs.GetInt("CardSnowEnemy", 0), true);
        changeList[6].ChangeAll(PlayerPrefs.GetInt("CardBombDamage", 0), true);
        changeList[7].ChangeAll(PlayerPrefs.GetInt("CardDroneTime", 0), true);
        changeList[8].ChangeAll(PlayerPrefs.GetInt("CardQuestDrop", 0), true);
        changeList[9].ChangeAll(PlayerPrefs.GetInt("CardLuckyShip", 0), true);

        // thêm các card mới vào đây. 
    }


    public void OnLickCard(int index)
    {
        // Indices above 9 only show a coming-soon message and leave the current panels as they
        // are.
        if(index > 9)
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon), null, null, string.Empty);
            return;
        }
        // Hides every panel and marker first, so only the chosen card's panel and marker stay
        // visible.
        DeactiveAll();
        listCard[index].SetActive(true);
        listSelect[index].SetActive(true);
    }

    void DeactiveAll()
    {
        foreach(var item in listCard)
        {
            item.SetActive(false);
        }
        foreach(var item in listSelect)
        {
            item.SetActive(false);
        }
    }
}
