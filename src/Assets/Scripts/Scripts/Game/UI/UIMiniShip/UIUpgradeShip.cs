/*
 * Drives the ship upgrade screen's main ship and mini ship tabs. It owns currentIndexMini, which
 * UIMiniShip reads. Back, next, tab and direct selection all set that index, show the matching
 * mini ship object and button state, then call CheckBackNext. CheckBackNext toggles the arrows and
 * asks UIMiniShip to redraw. The main ship side swaps lock and unlock panels and sets a five-star
 * rating from a level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ABIPlugins;

public class UIUpgradeShip : MonoBehaviour
{
    public static UIUpgradeShip instance;

    public Button tabMainShip,tabMiniShip;
    public GameObject selectMain, selectMini;

    public GameObject groupMain, groupMini;
    public GameObject uiMain,uiMini;
    public GameObject uiMainUnlocked;
    public Sprite sprTabActive, sprTabDeactive;
    public Text txtNameMini;
    public Button btnBack, btnNext, btnInfoCP;

    [Header("Main Ship")]
    public GameObject[] listMainLock;
    public GameObject[] listMainUnlock;
    public Text txtPieceLock;
    public Text txtPieceUnlock;
    public Image[] starMain;
    public Sprite sprStarActive, sprStarDeactive;

    [Header("Mini Ship")]
    public GameObject[] listMiniShip;
    public Button[] btnMiniShip;
    public UIMiniShip uiMiniShip;

    [Header("Main Skin")]
    public GameObject uiMainSkin;
    public GameObject[] mainSkin;

    /// <summary>
    /// currentIndexMini stays within 0 to 6. ClickBack and ClickNext clamp it, and the seven-entry
    /// arrays are indexed by it.
    /// </summary>
    public int currentIndexMini;
    public RectTransform rectUnlock;

    /// <summary>
    /// Names are in mini ship index order, and UIMiniShip also reads them for its unlock hint.
    /// </summary>
    public static string[] listNameMini = { "Alien Mercenacy", "Bot ERA-7", "Rush Fighter", "Death Light", "Thunder Spirit", "NEO Frost", "Titan Wings" };
    void Awake()
    {
        instance = this;
        txtNameMini.text = listNameMini[0];
    }

    void Start()
    {
        tabMainShip.onClick.AddListener(() => { ClickTabMain(); });
        tabMiniShip.onClick.AddListener(() => { ClickTabMini(); });
        btnBack.onClick.AddListener(() => { ClickBack(); });
        btnNext.onClick.AddListener(() => { ClickNext(); });
        btnInfoCP.onClick.AddListener(() => { ClickInfoCP(); });
        CheckBackNext();
        txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
        // The daily quest flag opens the mini tab once, then is cleared so that later Starts open
        // normally.
        if (DailyQuestManager.isGoMiniship == true)
        {
            ClickTabMini();
            DailyQuestManager.isGoMiniship = false;
        }
    }

    public void HideUiMainSkin()
    {
        for(int i = 0; i < mainSkin.Length; i++)
        {
            mainSkin[i].SetActive(false);
        }
        uiMainSkin.SetActive(false);
        groupMain.SetActive(true);
    }

    public void ShowMainLock(int indexShip)
    {
        HideAllMain();
        listMainLock[indexShip].SetActive(true);
    }

    public void ShowMainUnlock(int indexShip)
    {
        uiMainUnlocked.SetActive(true);
        HideAllMain();
        listMainUnlock[indexShip].SetActive(true);
    }

    /// <summary>
    /// The loop runs over the lock array's length and also indexes the unlock array, so the unlock
    /// array must be at least as long. Lock entries below index 3 are not touched here.
    /// </summary>
    void HideAllMain()
    {
        for (int i = 0; i < listMainLock.Length; i++)
        {
            if(i>=3)
                listMainLock[i].SetActive(false);
            listMainUnlock[i].SetActive(false);
        }
    }

    /// <summary>
    /// Moving changes the index before ClickSelectMini so that the selection and redraw use the new
    /// ship.
    /// </summary>
    void ClickBack()
    {
        if (currentIndexMini > 0)
        {
            currentIndexMini--;
            ClickSelectMini(currentIndexMini);
            Debug.Log(currentIndexMini);
        }
        CheckBackNext();
    }

    void ClickNext()
    {
        if (currentIndexMini < 6)
        {
            currentIndexMini++;
            ClickSelectMini(currentIndexMini);
        }
        CheckBackNext();
    }

    void ClickInfoCP()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<PanelCPInfo>.Instance.Show();
    }

    /// <summary>
    /// Index 0 hides back and index 6 hides next. Every path ends in a mini panel redraw.
    /// </summary>
    void CheckBackNext()
    {
        if (currentIndexMini == 0)
        {
            btnBack.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
        }
        else if (currentIndexMini == 6)
        {
            btnNext.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(true);
        }
        else if (currentIndexMini > 0 && currentIndexMini < 6)
        {
            btnBack.gameObject.SetActive(true);
            btnNext.gameObject.SetActive(true);
        }
        uiMiniShip.SetInfo();
    }

    void ClickTabMain()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The selected tab has its Gradient turned off and the active sprite set, and the other
        // tab gets the reverse.
        tabMainShip.GetComponentInChildren<Gradient>().enabled = false;
        tabMiniShip.GetComponentInChildren<Gradient>().enabled = true;
        tabMainShip.GetComponent<Image>().sprite = sprTabActive;
        tabMiniShip.GetComponent<Image>().sprite = sprTabDeactive;

        groupMain.SetActive(true);
        uiMain.SetActive(true);
        groupMini.SetActive(false);
        uiMini.SetActive(false);
        selectMain.SetActive(true);
        selectMini.SetActive(false);
        txtPieceLock.text = Singleton<ItemManager>.Instance.GetPiece().ToString() + "/" + SyncDataUtil.PIECE_UNLOCK_GUN10;
        txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
    }

    public void ClickTabMini()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        tabMainShip.GetComponentInChildren<Gradient>().enabled = true;
        tabMiniShip.GetComponentInChildren<Gradient>().enabled = false;
        tabMainShip.GetComponent<Image>().sprite = sprTabDeactive;
        tabMiniShip.GetComponent<Image>().sprite = sprTabActive;


        groupMain.SetActive(false);
        uiMain.SetActive(false);
        groupMini.SetActive(true);
        uiMini.SetActive(true);
        selectMain.SetActive(false);
        selectMini.SetActive(true);
        // The loop selects the highest-numbered owned ship. For example, owning ids 1 and 3 gives
        // u = 3 and selects index 2. With none owned, u stays 0 and the current index is kept.
        int u = 0;
        for (int i = 1; i <= 7; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                u = i;
            }
        }
        if(u != 0)
        {
            ClickSelectMini(u - 1);
        }
    }

   /// <summary>
   /// All seven mini ships and buttons are reset first, then only the chosen one is shown and
   /// highlighted with ChangeImageUI state 1.
   /// </summary>
   public void ClickSelectMini(int indexShip)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        currentIndexMini = indexShip;
        HideAllMini();
        btnMiniShip[currentIndexMini].GetComponent<ImageChange>().ChangeImageUI(1,false);
        listMiniShip[currentIndexMini].SetActive(true);
        txtNameMini.text = listNameMini[currentIndexMini];
        Debug.Log("txtNameMini.text:" + txtNameMini.text);
        CheckBackNext();
    }

    void HideAllMini()
    {
        for (int i = 0; i < 7; i++)
        {
            listMiniShip[i].SetActive(false);
            btnMiniShip[i].GetComponent<ImageChange>().ChangeImageUI(0, false);
        }
    }

    /// <summary>
    /// Levels map to stars as follows: 1 to 3 give 1 star, 4 to 5 give 2, 6 gives 3, 7 to 8 give 4,
    /// and 9 to 10 give 5. Other values give none. For example, level 5 lights two stars.
    /// </summary>
    public void UpdateStar(int index)
    {
        for(int i = 0; i < 5; i++)
        {
            starMain[i].sprite = sprStarDeactive;
        }
        int j = 0;
        if(index >= 1 && index <= 3)
        {
            j = 1;
        }
        else if(index >= 4 && index <= 5)
        {
            j = 2;
        }
        else if(index == 6)
        {
            j = 3;
        }
        else if(index>=7 && index <= 8)
        {
            j = 4;
        }
        else if(index>=9 && index <= 10)
        {
            j = 5;
        }
        for (int i = 0; i < j; i++)
        {
            starMain[i].sprite = sprStarActive;
        }
    }

}
