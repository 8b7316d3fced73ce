/*
 * Runs a boss-selection screen. Start wires the next and back buttons and opens the view chosen
 * from ItemManager.lvBossSee. ChangeBossView then shifts indexBossView, sets the arrows, slides
 * the boss panels with DOTween and refreshes the stars, the reward chest and the crystal counts
 * read from PlayerPrefs. The checkClick flag blocks further navigation until the slide's
 * completion callback clears it. The Easy, Medium and Hard handlers check progress and stars,
 * write GameManager's static level and difficulty, and load the "LoadingBoss" scene.
 */
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class OnlyBossTypeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance so other code can reach this screen statically.
    /// </summary>
    public static OnlyBossTypeManager instance;
    public UIRewardBoss uiRewardBoss;
    public Text txtLevelBoss;
    public GameObject[] stars;
    public Button next;
    public Button back;
    public CheckBoss[] bossListView;
    public Text[] txtCurrentCrystal;

    /// <summary>
    /// Position in bossListView of the boss now shown; it is also used to index
    /// SyncDataUtil.maxValueCr.
    /// </summary>
    public int indexBossView;
    /// <summary>
    /// True while a view change is in progress. Further ChangeBossView calls are ignored until
    /// UpdateListBoss or an EndMoveBoss callback resets it.
    /// </summary>
    bool checkClick;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        next.onClick.AddListener(HandleEventManagerOnClickNext);
        back.onClick.AddListener(HandleEventManagerOnClickBack);
        ChangeBossView(0, true, true);
    }

    /// <summary>
    /// change is the step (+1 or -1), isNext picks the slide direction, and isStart hides all
    /// panels and recomputes the starting index instead of animating.
    /// </summary>
    public void ChangeBossView(int change, bool isNext = true, bool isStart=false)
    {
        if (checkClick)
        {
            return;
        }
        checkClick = true;
        if (isStart)
        {
            for (int i = 0; i < bossListView.Length; i++)
            {
                bossListView[i].gameObject.SetActive(false);
            }
            // Opens on the boss matching seen progress. For example, lvBossSee 12 gives 12/4-1 =
            // 2, while lvBossSee 3 gives -1, which the next check raises to 0.
            indexBossView = (ItemManager.lvBossSee / 4) - 1;
            if(indexBossView < 0)
            {
                indexBossView = 0;
            }
        }
        indexBossView = indexBossView + change;
        txtLevelBoss.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_level_with_value, indexBossView + 1, null);
        // Caps the index at the last panel. There is no matching lower clamp, because the back
        // button is hidden at index 0.
        if (indexBossView > bossListView.Length - 1)
        {
            indexBossView = bossListView.Length - 1;
        }
        // Both arrows are re-enabled first, then the one at each end of the list is hidden.
        back.gameObject.SetActive(true);
        next.gameObject.SetActive(true);
        if (indexBossView == 0)
        {
            back.gameObject.SetActive(false);
        }
        if (indexBossView == bossListView.Length - 1)
        {
            next.gameObject.SetActive(false);
        }
        
        UpdateListBoss(isStart, isNext);
        UpdateStar();
        for (int i = 0; i < 3; i++)
        {
            Debug.Log("Max Crystal" + SyncDataUtil.maxValueCr[indexBossView]);
            // Each of the three crystal slots reads a key built from the slot number and the boss
            // level. Slot 0 of a level 8 boss reads "CrystalDrop18", shown against that view's
            // maximum.
            txtCurrentCrystal[i].text = PlayerPrefs.GetInt("CrystalDrop" + (i + 1) + "" + bossListView[indexBossView].lvBoss, 0) + "/" + SyncDataUtil.maxValueCr[indexBossView];
        }
    }

    void UpdateListBoss(bool isStart, bool isNext)
    {
        if (isStart)
        {
            // On the first display the panel is placed at x = 0 with no tween, and the click lock
            // is released at once.
            Vector3 pos = bossListView[indexBossView].transform.localPosition;
            pos.x = 0;
            bossListView[indexBossView].transform.localPosition = pos;
            bossListView[indexBossView].gameObject.SetActive(true);
            checkClick = false;
        }
        else
        {
            if (isNext)
            {
                Vector3 pos = bossListView[indexBossView].transform.localPosition;
                // The new panel starts 4 units to the right and tweens to 0 over 0.5 s.
                pos.x = 4;
                bossListView[indexBossView].transform.localPosition = pos;
                bossListView[indexBossView].gameObject.SetActive(true);
                bossListView[indexBossView].transform.DOLocalMoveX(0, 0.5f);
                // A zero-length tween on the previous panel serves only to run EndMoveBoss, which
                // hides that panel and releases the lock.
                bossListView[indexBossView - 1].transform.DOLocalMoveX(0, 0).OnComplete(EndMoveBoss);
            }
            else
            {
                Vector3 pos = bossListView[indexBossView].transform.localPosition;
                // Going back mirrors the forward case: the panel starts at -4, and the panel to
                // its right is hidden by EndMoveBoss2.
                pos.x = -4;
                bossListView[indexBossView].transform.localPosition = pos;
                bossListView[indexBossView].gameObject.SetActive(true);
                bossListView[indexBossView].transform.DOLocalMoveX(0, 0.5f);
                bossListView[indexBossView + 1].transform.DOLocalMoveX(0, 0).OnComplete(EndMoveBoss2);
            }
        }
    }

    void EndMoveBoss()
    {
        bossListView[indexBossView - 1].gameObject.SetActive(false);
        checkClick = false;
    }
    void EndMoveBoss2()
    {
        bossListView[indexBossView + 1].gameObject.SetActive(false);
        checkClick = false;
    }

    /// <summary>
    /// Shows one star per earned star and decides whether the reward chest for this boss is still
    /// claimable.
    /// </summary>
    void UpdateStar()
    {
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
            // Star keys use multiples of 4. View 2 gives index 12, so the key is "StarBoss12", and
            // a value of 2 lights stars 0 and 1.
            int index = 4*(indexBossView + 1);
            string key = "StarBoss" + index;
            int star = PlayerPrefs.GetInt(key, 0);
            if (star > i)
            {
                stars[i].SetActive(true);
            }
            int typeCurrentBuy = indexBossView;
            // Maps the view to the chest id. For example, view 17 gives index 72 and id 1000, view
            // 18 gives index 76 and id 17, and views below 17 use their own index.
            if(index > 72 && index <= 120) {
                typeCurrentBuy = indexBossView - 1;
            } else if (index == 72) {
                typeCurrentBuy = 1000;
            }
            Debug.Log("typeLOL" + typeCurrentBuy.ToString());
            // A stored 0 means the chest is unclaimed, so the reward panel is shown and filled for
            // this id and star count.
            if (PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + typeCurrentBuy.ToString(), 0) == 0)
            {
                uiRewardBoss.objReward.SetActive(true);
                Debug.Log("indexBossView" + typeCurrentBuy);
                uiRewardBoss.CheckRewardBoss(typeCurrentBuy, star);
            }
            else
            {
                uiRewardBoss.objReward.SetActive(false);
            }
        }
    }

    private void HandleEventManagerOnClickNext()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ChangeBossView(1, true);
    }

    private void HandleEventManagerOnClickBack()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ChangeBossView(-1, false);
    }

    public void HandleEventManagerOnClickEasy()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The quest counts as available only when the quest object is active and its timer text is
        // empty.
        if (UIChooseLevel.instance.questObject.activeInHierarchy && UIChooseLevel.instance.txtTimeQuest.text == string.Empty)
        {
            ItemManager.isQuestAvaiable = true;
        }
        else
        {
            ItemManager.isQuestAvaiable = false;
        }

        // Easy requires only that the player has seen this boss's level.
        if (ItemManager.lvBossSee < bossListView[indexBossView].lvBoss)
        {
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_boss_not_discovered), null, null, "");
            return;
        }
        GameManager.levelScene = bossListView[indexBossView].lvBoss;
        Debug.Log("GameManager.levelScene: " + GameManager.levelScene);
        GameManager.difficultLevelBoss = 1;
        AnalysticManager.Instance.BossMode(TypeBossMode.Easy, GameManager.levelScene);
        WaitScene.Instance.LoadScene("LoadingBoss");
    }

    public void HandleEventManagerOnClickMedium()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (UIChooseLevel.instance.questObject.activeInHierarchy && UIChooseLevel.instance.txtTimeQuest.text == string.Empty)
        {
            ItemManager.isQuestAvaiable = true;
        }
        else
        {
            ItemManager.isQuestAvaiable = false;
        }

        Debug.Log(ItemManager.lvBoss + " " + bossListView[indexBossView].lvBoss + "===" + ItemManager.lvBossSee + PlayerPrefs.GetInt("StarBoss" + bossListView[indexBossView].lvBoss, 0));
        // Medium also requires at least one star on this boss.
        if (ItemManager.lvBossSee < bossListView[indexBossView].lvBoss || PlayerPrefs.GetInt("StarBoss" + bossListView[indexBossView].lvBoss, 0) <= 0)
        {
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue("title_pass_campaign_defeat_boss", bossListView[indexBossView].lvBoss, null), null, null, "");
            return;
        }
        GameManager.levelScene = bossListView[indexBossView].lvBoss;
        AnalysticManager.Instance.BossMode(TypeBossMode.Medium, GameManager.levelScene);
        GameManager.difficultLevelBoss = 2;
        WaitScene.Instance.LoadScene("LoadingBoss");
    }

    public void HandleEventManagerOnClickHard()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (UIChooseLevel.instance.questObject.activeInHierarchy && UIChooseLevel.instance.txtTimeQuest.text == string.Empty)
        {
            ItemManager.isQuestAvaiable = true;
        }
        else
        {
            ItemManager.isQuestAvaiable = false;
        }

        // Hard checks only the star count, which must be at least 2. It does not compare against
        // lvBossSee.
        if (PlayerPrefs.GetInt("StarBoss" + bossListView[indexBossView].lvBoss, 0) <= 1)
        {
            DialogConfirm.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_defeat_boss_medium), null, null, "");
            return;
        }
        GameManager.levelScene = bossListView[indexBossView].lvBoss;
        AnalysticManager.Instance.BossMode(TypeBossMode.Hard, GameManager.levelScene);
        GameManager.difficultLevelBoss = 3;
        WaitScene.Instance.LoadScene("LoadingBoss");
    }
}
