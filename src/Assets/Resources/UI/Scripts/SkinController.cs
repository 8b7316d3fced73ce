/*
 * Runs a skin carousel for one ship type, typeSpaceship. Next and Back wrap through the skins
 * array. ShowSkin shows one skin and decides what the main button does by setting typeClick: 0 for
 * in use (no action), 1 for buy with crystals, and 2 for equip. Feature then acts on that value.
 * Ownership is stored in PlayerPrefs under "Skin" + type + index and the equipped skin under
 * "SkinActive" + type. TryNow writes the chosen skin into static ItemManager fields and loads the
 * "Loading" scene. On the next OnEnable, ItemManager.skinTryNow, if non-zero, picks the skin to
 * display and is then cleared.
 */
using UnityEngine.UI;
using UnityEngine;
using Localization;

public class SkinController : MonoBehaviour
{

    public Button next;
    public Button back;
    public Button btnBuy;
    public GameObject findIt;
    public GameObject[] findIts;
    public Text txtBuy;
    public GameObject[] skins;
    public Text txtNameSkin;
    public string[] listNameSkin;
    public GameObject[] dmgSkin;
    private int indexShow;

    private int inActive;

    public int sale;

    public int priceSale;

    /// <summary>
    /// This value is set only by ShowSkin and by Feature itself, so it always describes the skin at
    /// indexShow.
    /// </summary>
    private int typeClick;//0- inactive 1-click - 2-...

    public GameObject price;
    public Text txtPrice;

    public ImageChange currentSpaceship;

    public int typeSpaceship;

    public Button tryNow;
    /// <summary>
    /// The asr field is never read or assigned in this class.
    /// </summary>
    static System.Action asr;
    void Start()
    {
    }

    void OnEnable()
    {
        // These listeners are removed in OnDisable. Without that, each re-enable would stack
        // another Next/Back handler.
        next.onClick.AddListener(Next);
        back.onClick.AddListener(Back);

        if (ItemManager.skinTryNow != 0)
        {
            // After a try-out the tried skin is treated as the in-use one, so it shows as in use
            // even though "SkinActive" in PlayerPrefs is unchanged.
            indexShow = inActive = ItemManager.skinTryNow;
            Debug.Log("inActive:" + inActive);
            ItemManager.skinTryNow = 0;
        }
        else
        {
            inActive = PlayerPrefs.GetInt("SkinActive" + typeSpaceship);
            indexShow = inActive;
        }

        // Buy and TryNow are not cleared in OnDisable, so they are cleared here before being
        // re-added, which keeps one handler each.
        btnBuy.onClick.RemoveAllListeners();
        tryNow.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(Feature);
        tryNow.onClick.AddListener(TryNow);
        btnBuy.gameObject.SetActive(false);
        ShowSkin(inActive);
    }

    void OnDisable()
    {
        next.onClick.RemoveAllListeners();
        back.onClick.RemoveAllListeners();
    }

    private void Next()
    {
        indexShow++;
        // This wraps around: with 4 skins, index 3 becomes 0 on Next, and index 0 becomes 3 on
        // Back.
        if (indexShow >= skins.Length)
        {
            indexShow = 0;
        }
        ShowSkin(indexShow);
        Debug.Log(indexShow);
    }

    private void Back()
    {
        indexShow--;
        if (indexShow < 0)
        {
            indexShow = skins.Length - 1;
        }
        ShowSkin(indexShow);
        Debug.Log(indexShow);
    }

    void Feature()
    {
        if (IsEmptySkin(indexShow)) return;
        switch (typeClick)
        {
            case 1:

                // Crystals are spent by passing a negative amount to UpdateCrystal, and only after
                // CheckCrystal confirms the balance covers priceSale.
                if (Singleton<GoldInapp>.Instance.CheckCrystal(priceSale))
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(-priceSale, SpendCrystal.SpaceSkin);
                    // This records ownership. For type 2 and index 1 the key is "Skin21".
                    PlayerPrefs.SetInt("Skin" + typeSpaceship + indexShow, 1);
                    AchivermentManager.ownSkinSpaceship++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    Singleton<ItemManager>.Instance.UpdateCP();

                    DialogConfirm.Instance.Show("Congratulations!", null);

                    txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip");
                    // The button switches straight to equip without calling ShowSkin again, so the
                    // next press equips the skin just bought.
                    typeClick = 2;
                    price.SetActive(false);
                    AnalysticManager.Instance.BuySkin((ShipType)typeSpaceship, indexShow);

                }
                else
                {
                    // The in-app dialog opens only from the confirm dialog's callback, which runs
                    // after the player dismisses the message.
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), ()=> { DialogInapp.Instance.Show(3, true); });
                }
                break;
            case 2:
                PlayerPrefs.SetInt("SkinActive" + typeSpaceship, indexShow);
                // inActive is read back from PlayerPrefs so that ShowSkin's in-use check matches
                // what was just saved.
                inActive = PlayerPrefs.GetInt("SkinActive" + typeSpaceship, 0);
                // Only ship types 1 to 8 have a mirror field in ItemManager. Other types are
                // updated only in PlayerPrefs.
                if (typeSpaceship == 1)
                {
                    ItemManager.indexSkinSpaceship1 = inActive;
                }
                if (typeSpaceship == 2)
                {
                    ItemManager.indexSkinSpaceship2 = inActive;
                }
                if (typeSpaceship == 3)
                {
                    ItemManager.indexSkinSpaceship3 = inActive;
                }
                if (typeSpaceship == 4)
                {
                    ItemManager.indexSkinSpaceship4 = inActive;
                }
                if (typeSpaceship == 5)
                {
                    ItemManager.indexSkinSpaceship5 = inActive;
                }
                if (typeSpaceship == 6)
                {
                    ItemManager.indexSkinSpaceship6 = inActive;
                }
                if (typeSpaceship == 7)
                {
                    ItemManager.indexSkinSpaceship7 = inActive;
                }
                if (typeSpaceship == 8)
                {
                    ItemManager.indexSkinSpaceship8 = inActive;
                }

                Debug.Log("type======" + typeSpaceship);
                txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_inuse");
                // Setting typeClick to 0 makes further presses do nothing until ShowSkin runs for
                // another index.
                typeClick = 0;
                currentSpaceship.UpdateSkinSpaceship(typeSpaceship);
                break;
        }
    }

    void ShowSkin(int index)
    {
        // listNameSkin and dmgSkin are indexed by the same index as skins, so each must be at
        // least as long as skins.
        txtNameSkin.text = listNameSkin[index];
        if (txtNameSkin.text == "Coming soon")
        {
            txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon);
        }
        for (int i = 0; i < dmgSkin.Length; i++)
        {
            dmgSkin[i].SetActive(false);
        }
        dmgSkin[index].SetActive(true);
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(false);
        }
        findIt.SetActive(false);
        for (int i = 0; i < findIts.Length; i++)
        {
            findIts[i].SetActive(false);
        }
        btnBuy.gameObject.SetActive(true);
        skins[index].SetActive(true);
        price.SetActive(false);
        // The branch order matters. The in-use check comes first, then an unowned sale skin, then
        // other unowned skins, with index 0 treated as always owned.
        if (index == inActive)
        {
            txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_inuse");
            typeClick = 0;
        }
        else if (PlayerPrefs.GetInt("Skin" + typeSpaceship + index, 0) == 0 && sale == index)
        {
            txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_get");
            typeClick = 1;
            price.SetActive(true);
            txtPrice.text = priceSale.ToString();
        }
        else if (PlayerPrefs.GetInt("Skin" + typeSpaceship + index, 0) == 0 && index != 0)
        {
            txtBuy.text = string.Empty;
            btnBuy.gameObject.SetActive(false);

            // An unowned skin at index n shows findIts[n - 1] when that entry exists and the
            // shared findIt otherwise. Index 0 never reaches this point.
            if (findIts.Length > (index - 1))
                findIts[index - 1].SetActive(true);
            else
                findIt.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Skin" + typeSpaceship + index, 0) == 1 || index == 0)
        {
            txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip");
            typeClick = 2;
        }

        tryNow.gameObject.SetActive(!IsEmptySkin(indexShow));
    }

    #region function try now

    void TryNow()
    {
        if (IsEmptySkin(indexShow)) return;        
        GameManager.levelScene = 0;
        // Ship types start at 1 while startShip starts at 0, so type 3 becomes startShip 2.
        ItemManager.startShip = typeSpaceship - 1;
        Debug.Log("ItemManager.startShip:" + ItemManager.startShip);

        // The try-out skin goes only into the static ItemManager fields and is not written to
        // PlayerPrefs, so it does not change the saved equipped skin.
        if (typeSpaceship == 1)
        {
            ItemManager.indexSkinSpaceship1 = indexShow;
        }
        if (typeSpaceship == 2)
        {
            ItemManager.indexSkinSpaceship2 = indexShow;
        }
        if (typeSpaceship == 3)
        {
            ItemManager.indexSkinSpaceship3 = indexShow;
        }
        if (typeSpaceship == 4)
        {
            ItemManager.indexSkinSpaceship4 = indexShow;
        }
        if (typeSpaceship == 5)
        {
            ItemManager.indexSkinSpaceship5 = indexShow;
        }
        if (typeSpaceship == 6)
        {
            ItemManager.indexSkinSpaceship6 = indexShow;
        }
        if (typeSpaceship == 7)
        {
            ItemManager.indexSkinSpaceship7 = indexShow;
        }
        if (typeSpaceship == 8)
        {
            ItemManager.indexSkinSpaceship8 = indexShow;
        }
        DialogItemManager.check = true;
        ItemManager.skinTryNow = indexShow;
        ItemManager.shipTryNow = typeSpaceship;
        Debug.Log("skinTryNow:" + ItemManager.skinTryNow);
        Debug.Log("shipTryNow:" + ItemManager.shipTryNow);
        WaitScene.Instance.LoadScene("Loading");
    }
    #endregion

    bool IsEmptySkin(int skinIndex)
    {
        return false;
    }
}
