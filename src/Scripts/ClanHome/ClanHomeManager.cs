/*
 * Drives the clan scene. It wires the tab and feature buttons, switches between the My Clan,
 * Search and Clans panels, and fills the My Clan panel from the static GAMESTATE clan and member
 * data. Each server action goes through a DungRequestBehaviour request object that is given
 * handler methods from this class, and C# overload resolution picks the bool, string, int or list
 * overload of a same-named handler to fit each callback slot. Most requests show the UIWating
 * popup first, and the handler hides it, sometimes with a message. Successful create, edit, leave,
 * delete and leadership changes end in DungRequestBehaviour.Instance.InitClan, while BackAction
 * closes the newest entry of the static popup list.
 */
using System;
using System.Collections.Generic;
using ABIPlugins;
using DG.Tweening;
using Facebook.Unity;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Clan;

/// <summary>
/// Scene singleton. PopupCreatClan reaches it through ClanHomeManager.Instance to send the create
/// request.
/// </summary>
public class ClanHomeManager : Singleton<ClanHomeManager>
{
	#region variable



    [HeaderAttribute("Main")]
    public Button btnMainMyclan;
    public Button btnMainSearch;
    public Button btnMainClans;
    /// <summary>
    /// One panel per tab, indexed in step with listBtnMain. ControllerActiveObject shows the panel
    /// at the state's numeric value minus one.
    /// </summary>
    public List<GameObject> listObjectMain;
    public List<Image> listBtnMain;
    /// <summary>
    /// activeBtn and inActiveBtn are swapped onto the tab images in listBtnMain. inActiveBtn also
    /// goes on the donate button when the donate check returns an error string.
    /// </summary>
    public Sprite activeBtn;
    public Sprite inActiveBtn;
    /// <summary>
    /// Donate button sprite used once donating is refused by the check or the donate request
    /// returns an error string.
    /// </summary>
    public Sprite inActiveBtnDonate;
    /// <summary>
    /// Static stack of open popups used by BackAction, which hides and removes the last entry.
    /// Being static, it outlives the scene, so Start clears it.
    /// </summary>
    public static List<GameObject> popup = new List<GameObject>();
    /// <summary>
    /// Current tab. Each Button* tab handler returns early when this already equals its tab, so
    /// clicking the active tab again does not rebuild it.
    /// </summary>
    public ClanState clanState;
    /// <summary>
    /// Avatar index that PopupCreatClan passes to CreatClan while checkClaimAccum is 0.
    /// </summary>
    public static int chooseAvatar;
    /// <summary>
    /// Set from the claim-accumulate check, where a server result of -1 is stored as 0.
    /// PopupCreatClan chooses the avatar from this value when it is nonzero.
    /// </summary>
    public static int checkClaimAccum = 0;
    /// <summary>
    /// Set to false by BackAction whenever it closes a popup. No code in this class sets it back to
    /// true.
    /// </summary>
    public static bool isBack = true;
    /// <summary>
    /// Clan whose members ReadMemeberOtherClan last requested. It is kept so
    /// RequestTopMemberOtherClan can pass it along with the member list.
    /// </summary>
    private Clan.ClanInfo showClan;
    /// <summary>
    /// Cached random clans. FetchRamdomClan contacts the server only while this list is empty.
    /// </summary>
    private List<Clan.ClanInfo> listClanFethRandom = new List<Clan.ClanInfo>();
    /// <summary>
    /// Cached top clans. ReadTopClan contacts the server only while this list is empty.
    /// </summary>
    private List<Clan.ClanInfo> listTopClan = new List<Clan.ClanInfo>();
    private List<Clan.MemberInfo> listMemberInfor = new List<Clan.MemberInfo>();

    [HeaderAttribute("MyClan")]
    public GameObject myClan;
    public GameObject noClan;
    public UINoClan uiNoClan;
    /// <summary>
    /// Contribution counters, each written as remaining/cap text by ButtonMyClan,
    /// RequestCheckDonateClan and the attendance callback.
    /// </summary>
    public Text dailyQuestCP;
    public Text weeklyQuestCP;
    public Text tournamentQuestCP;
    public Text pvpCP;
    public Text bossWorldCP;
    public Text signInCP;
    public Text donateCP;
    
    public Text clanName;
    public Text leaderName;
    public Image avatarUser;


    public Image avatarClanInfor;
    public Image avatarDecorClan;

    public Text clanRank;
    public Text clanPointInfor;
    public Text clanGoldInfor;
    public Text memberInfor;
    public Text levelRequireInfor;
    public Text feeJoinInfor;
    public Text descriptions;
    public Text myClanGold;
    public Text myClanPoint;
    public Button btnDetailClanPoint;
    public Button btnDetailClanGold;
    public Button btnLeaderBoard;
    public Button btnRewardClan;
    public Text txtRewardClan;
    public Button btnDonate;
    public Button btnShopClan;
    public Button btnLeaveClan;
    /// <summary>
    /// Donate permission from the last boolean donate check. ShowDonate opens the popup only while
    /// this is true.
    /// </summary>
    private bool isDonate = true;
    public Button btnShowListAskJoinClan;
    public Button btnShowListSentAskJoinClan;
    public Sprite inActiveBtnFeature;
    public Sprite activeBtnFeature;
    public GameObject obFeature;
    public Button btnPvPClan;
    public Button btnBossClan;
    public Button btnExpandClan;
    public Button btnEditClan;
    public Button btnHideFeature;
    public Button btnFeature;
    /// <summary>
    /// Hint that is shown while the feature panel is closed and hidden while it is open.
    /// </summary>
    public GameObject notiFeature;
    [HeaderAttribute("Search")]
    public InputField nameSearch;
    public Button btnSearch;
    public HandleListClanInfor ListClanSearch;
    public GameObject noReq;
    [HeaderAttribute("Clans")]
    public Button btnTop;
    public HandleListClanInfor handleListFethClanRandom;


    [HeaderAttribute("Popup")]
    public PopupEditClan popupEditClan;
    public PopupTopClan popupTopClan;
    public PopupTopMember popupTopMember;
    public PopupNotification popupNotification;
    public PopupChooseAvatar PopupChooseAvatar;
    public PopupCreatClan popupCreatClan;
    public PopupDonate popupDonate;
    public PopupShop popupShop;
    public PopupReward popupReward;
    public PopupSentListAskJoinClan popupSentListAskJoinClan;
    public PopupListAskJoinClan popupListAskJoinClan;
    public PopupClanPointReward popupClanPointReward;
    public PopupClan popupWhatIsClanPoint;
    public PopupClan popupWhatIsClanGold;
    public ShowClanDetailInfor popupTopMemberOtherClan;
    public PopupExpandClan popupExpand;
    /// <summary>
    /// Attendance state (0, 1 or 2) set by the mCheckAttend callback in ButtonMyClan. GetRewardClan
    /// branches on it.
    /// </summary>
    public int checkReward;
    #endregion

    #region public
    /// <summary>
    /// Closes one layer per call, in priority order. While the no-clan help is showing it does
    /// nothing. Otherwise it closes the newest popup, or else the chat panel, or else returns to
    /// the Home scene with the menu music.
    /// </summary>
    public void BackAction()
    {
        var popupCount = popup.Count;
        if (!uiNoClan.isShowHelp)
        {
            if (popupCount != 0)
            {
                isBack = false;
                // Expects each entry to carry a PopupClan component. The entry is removed after
                // Hide, so the next call targets the popup beneath it.
                popup[popupCount - 1].GetComponent<PopupClan>().Hide();
                popup.RemoveAt(popupCount - 1);
            }
            else if (ChatPanelManager.Instance.isShowed)
            {
                ChatPanelManager.Instance.OnHideClick();
            }
            else
            {
                SoundManager.instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);
                Singleton<WaitScene>.Instance.LoadScene("Home");
            }
        }
    }
    #endregion
    #region Custom Unity

    void Start()
    {
        // Runs before Init so back presses cannot reach popups recorded during an earlier visit to
        // this scene.
        popup.Clear();

        Init();
        SoundManager.instance.PlayMusic(GAMESTATE.MUSIC_CLAN, true);
        // Marks the first visit. Nothing else in this class reads FIRST_PLAY_CLAN.
        if (PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN, 0) == 0)
        {
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_CLAN, 1);
        }
    }
    #endregion
    #region private
    /// <summary>
    /// Init all stuff at the begin.
    /// </summary>
    private void Init()
    {
        // Each button gets its listener here. Init runs only from Start, so listeners are added
        // once per scene instance.
        btnMainClans.onClick.AddListener(ButtonClans);
        btnMainMyclan.onClick.AddListener(ButtonMyClan);
        btnMainSearch.onClick.AddListener(ButtonSearch);
        btnTop.onClick.AddListener(ReadTopClan);
        btnShopClan.onClick.AddListener(ShowShopClan);
        btnDonate.onClick.AddListener(ShowDonate);
        btnEditClan.onClick.AddListener(ShowEditClan);
        btnExpandClan.onClick.AddListener(ClickExPandClan);
        btnLeaderBoard.onClick.AddListener(ReadTopMember);
        btnDetailClanGold.onClick.AddListener(ShowWhatIsclanGold);
        btnDetailClanPoint.onClick.AddListener(ShowWhatIsclanPoint);
        btnShowListAskJoinClan.onClick.AddListener(GetListAskJoinClan);
        btnLeaveClan.onClick.AddListener(LeaveClan);
        btnRewardClan.onClick.AddListener(GetRewardClan);
        btnShowListSentAskJoinClan.onClick.AddListener(ListSentJoinClan);
        btnHideFeature.onClick.AddListener(HideFeature);
        btnFeature.onClick.AddListener(OpenFeature);
        btnBossClan.onClick.AddListener(ClickBossClan);
        btnPvPClan.onClick.AddListener(ClickPvPClan);
        btnSearch.onClick.AddListener(Search);
        // Both callback slots receive RequestCheckDonateClan. Overload resolution matches each
        // slot's delegate type to either the bool overload or the string overload.
        DungRequestBehaviour.mCheckDonateClan.Request(RequestCheckDonateClan, RequestCheckDonateClan);
        // Starts the claim-accumulate check. Its int result lands in the private
        // CheckClaimAccum(int) overload, which sets the static checkClaimAccum.
        CheckClaimAccum();
        // Loads the player's profile picture into avatarUser asynchronously through the Facebook
        // Graph API.
        Setimagewithid(GAMESTATE.user_id);
        // Both branches open the My Clan tab. ButtonMyClan itself chooses between the clan view
        // and the no-clan view.
        if (GAMESTATE.memberInfo.clanId != 0)
        {
            ButtonMyClan();
        }
        else
        {
            ButtonMyClan();
        }
        


    }
    /// <summary>
    /// Raises the button clans event.
    /// </summary>
    public void ButtonClans()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Selecting the tab that is already active only plays the click sound.
        if (clanState == ClanState.Clans)
        {
            return;
        }
        clanState = ClanState.Clans;
        ControllerActiveObject(clanState);
        // After the first fetch that returns clans, this redraws from the cached list.
        FetchRamdomClan();
    }
    /// <summary>
    /// Raises the button my clan event.
    /// </summary>
    public void ButtonMyClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Same early return as the other tab handlers, so the My Clan panel is not refilled while
        // it is already showing.
        if (clanState == ClanState.MyClan)
        {
            return;
        }
        clanState = ClanState.MyClan;
        ControllerActiveObject(clanState);
        // A clanId of 0 selects the no-clan view. Any other value fills the panel from
        // GAMESTATE.clanInfo and GAMESTATE.memberInfo.
        if (GAMESTATE.memberInfo.clanId != 0)
        {
            myClan.SetActive(true);
            noClan.SetActive(false);
            clanName.text = GAMESTATE.clanInfo.name;
            leaderName.text = GAMESTATE.nameLeader;
            // The same avatar sprite goes to both clan images. GetAvatarClan takes the avatar
            // index and the VIP value.
            avatarDecorClan.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip);
            avatarClanInfor.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip);
            // The shiny reflect effect is enabled only when avatarVip is nonzero.
            if (GAMESTATE.clanInfo.avatarVip == 0)
            {
                avatarClanInfor.gameObject.GetComponent<_2dxFX_Shiny_Reflect>().enabled = false;
            }
            else
            {
                avatarClanInfor.gameObject.GetComponent<_2dxFX_Shiny_Reflect>().enabled = true;
            }
            clanRank.text = GAMESTATE.rankClan;
            // N0 formats with group separators and no decimals. For example, 12345 shows as 12,345
            // in an English culture.
            clanPointInfor.text = GAMESTATE.clanInfo.clanPoint.ToString("N0"); ;
            clanGoldInfor.text = GAMESTATE.clanInfo.clanGold.ToString("N0");
            memberInfor.text = GAMESTATE.clanInfo.memberCount + "/" + GAMESTATE.clanInfo.maxSize;
            levelRequireInfor.text = GAMESTATE.clanInfo.reqLevel.ToString();
            feeJoinInfor.text = GAMESTATE.clanInfo.joinFee.ToString("N0"); ;
            descriptions.text = GAMESTATE.clanInfo.description;
            myClanGold.text = GAMESTATE.memberInfo.gold.ToString("N0");
            myClanPoint.text = GAMESTATE.memberInfo.point.ToString("N0");
            // Each counter shows the cap minus contributeClanPoint at that index, then the cap.
            // For example, if contributeClanPoint[0] is 200, the daily text is 400/600. The
            // subtraction runs before the string concatenation because + evaluates left to right.
            dailyQuestCP.text = 600 - GAMESTATE.contributeClanPoint[0] + "/600";
            weeklyQuestCP.text = 4400 - GAMESTATE.contributeClanPoint[1] + "/4400";
            tournamentQuestCP.text = 600 - GAMESTATE.contributeClanPoint[2] + "/600";
            pvpCP.text = 1000 - GAMESTATE.contributeClanPoint[3] + "/1000";
            bossWorldCP.text = 4000 - GAMESTATE.contributeClanPoint[4] + "/4000";
            // This only hides the clan point detail button. Nothing in this class shows it again.
            if(GAMESTATE.inFirst27Day){
                btnDetailClanPoint.gameObject.SetActive(false);
            }
            // The leader gets active feature sprites and the join-request list button.
            // ClickExPandClan and ShowEditClan repeat the leader check, so for other members those
            // buttons only play the click sound.
            if (GAMESTATE.idLeader == GAMESTATE.user_id)
            {
                btnExpandClan.image.sprite = activeBtnFeature;
                btnEditClan.image.sprite = activeBtnFeature;
                btnShowListAskJoinClan.gameObject.SetActive(true);
            }
            else
            {
                btnExpandClan.image.sprite = inActiveBtnFeature;
                btnEditClan.image.sprite = inActiveBtnFeature;
                btnShowListAskJoinClan.gameObject.SetActive(false);
            }
            // Asynchronous: checkReward keeps its earlier value until this callback runs. A result
            // other than 0, 1 or 2 leaves the reward button and the sign-in counter untouched.
            DungRequestBehaviour.mCheckAttend.Request(callback =>
            {
                Debug.Log("Reward Clan" + callback);
                checkReward = callback;
                // A result of 0 shows Reward and counts sign-in as done (100/100). Results 1 and 2
                // show Sign In or Reward Clan, start the button animation and count sign-in as not
                // done.
                if (callback == 0)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    txtRewardClan.text = "Reward";
                    signInCP.text = "100/100";
                }
                else if (callback == 1)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    txtRewardClan.text = "Sign In";
                    btnRewardClan.gameObject.GetComponent<Animator>().enabled = true;
                    signInCP.text = "0/100";
                }
                else if (callback == 2)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    btnRewardClan.gameObject.GetComponent<Animator>().enabled = true;
                    txtRewardClan.text = "Reward Clan";
                    signInCP.text = "0/100";
                }
            });
            // Setting the key here as well means the no-clan help will not open by itself if this
            // player later leaves the clan.
            PlayerPrefs.SetInt("FirstTimeOpenClan", 1);
        }
        else
        {
            myClan.SetActive(false);
            noClan.SetActive(true);

            // Help opens automatically only the first time the no-clan view appears, tracked by
            // this PlayerPrefs key.
            if (PlayerPrefs.GetInt("FirstTimeOpenClan", 0) == 0)
            {
                uiNoClan.ClickHelp();
                PlayerPrefs.SetInt("FirstTimeOpenClan", 1);
            }
        }
    }
    /// <summary>
    /// Raises the button search event.
    /// </summary>
    public void ButtonSearch()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (clanState == ClanState.Search)
        {
            return;
        }
        clanState = ClanState.Search;
        ControllerActiveObject(clanState);
        // Entering the Search tab hides noReq and clears the previous query text.
        noReq.SetActive(false);
        nameSearch.text = string.Empty;
    }
    /// <summary>
    /// Shows the panel and highlights the tab of the given state.
    /// </summary>
    /// <param name="_clanState">Clan state.</param>
    private void ControllerActiveObject(ClanState _clanState)
    {
        // listBtnMain must have at least as many entries as listObjectMain. The state's numeric
        // value minus one is the active index: a state valued 1 shows listObjectMain[0] and
        // highlights listBtnMain[0], while all others are hidden and dimmed. A value outside
        // 1..count leaves every panel hidden.
        int count = listObjectMain.Count;
        for (int i = 0; i < count; i++)
        {
            if (i != (int)_clanState - 1)
            {
                listObjectMain[i].SetActive(false);
                listBtnMain[i].sprite = inActiveBtn;
            }
            else
            {
                listObjectMain[i].SetActive(true);
                listBtnMain[i].sprite = activeBtn;
            }
        }
    }
    /// <summary>
    /// Opens the feature panel and hides its hint. HideFeature reverses both.
    /// </summary>
    public void OpenFeature()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        notiFeature.SetActive(false);
        obFeature.SetActive(true);
    }
    public void HideFeature()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        notiFeature.SetActive(true);
        obFeature.SetActive(false);
    }

    /// <summary>
    /// The Boss and PvP clan buttons only show the localized coming-soon message with the Clan
    /// title.
    /// </summary>
    public void ClickBossClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon), null, null, "Clan");
    }
    public void ClickPvPClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon), null, null, "Clan");
    }

    public void ClickExPandClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Only the leader gets the expand popup. Any other player just hears the click.
        if (GAMESTATE.user_id == GAMESTATE.idLeader)
        {
            popupExpand.gameObject.SetActive(true);
            popupExpand.Show();
        }
    }
    /// <summary>
    /// Raises the button top clan event.
    /// </summary>
    /// <param name="listClanInfor">List clan infor.</param>
    public void ShowTopClan(List<Clan.ClanInfo> listClanInfor)
    {
        // The popup GameObject is activated before Show is called on it, the same order every
        // Show* helper here follows.
        popupTopClan.gameObject.SetActive(true);
        popupTopClan.Show(listClanInfor);
    }
    /// <summary>
    /// Shows the create clan popup.
    /// </summary>
    public void ShowCreatClan()
    {
        popupCreatClan.gameObject.SetActive(true);
        popupCreatClan.Show();
    }
    /// <summary>
    /// Shows the edit clan popup.
    /// </summary>
    public void ShowEditClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Same leader check as ClickExPandClan, so the edit popup never opens for other members.
        if (GAMESTATE.user_id == GAMESTATE.idLeader)
        {
            popupEditClan.gameObject.SetActive(true);
            popupEditClan.Show();
        }

    }

    public void ShowReward()
    {
        popupReward.gameObject.SetActive(true);
        popupReward.Show();
    }
    /// <summary>
    /// Shows the clan shop popup.
    /// </summary>
    public void ShowShopClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupShop.gameObject.SetActive(true);
        popupShop.Show();
    }
    /// <summary>
    /// Shows the donate popup.
    /// </summary>
    public void ShowDonate()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // isDonate comes from the last boolean donate check. When it is false, the click only
        // plays the sound.
        if (isDonate)
        {
            popupDonate.gameObject.SetActive(true);
            popupDonate.Show();
        }
    }
    /// <summary>
    /// Shows the clan point reward popup.
    /// </summary>
    public void ShowClanPointReward()
    {
        popupClanPointReward.gameObject.SetActive(true);
        popupClanPointReward.Show();
    }
    /// <summary>
    /// Shows the clan point explanation popup.
    /// </summary>
    public void ShowWhatIsclanPoint()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupWhatIsClanPoint.gameObject.SetActive(true);
        popupWhatIsClanPoint.Show();
    }
    /// <summary>
    /// Shows the clan gold explanation popup.
    /// </summary>
    public void ShowWhatIsclanGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        popupWhatIsClanGold.gameObject.SetActive(true);
        popupWhatIsClanGold.Show();
    }
    /// <summary>
    /// Shows a message dialog.
    /// </summary>
    /// <param name="message">Message.</param>
    public void ShowDetail(string message)
    {
        // Uses an empty title string, unlike the Clan title that the request handlers pass.
        SingletonPopup<DialogConfirm>.Instance.Show(message, null, null, string.Empty);
    }
    /// <summary>
    /// Searches clans by the entered name.
    /// </summary>
    public void Search()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        string nameClan = nameSearch.text;
        // Null or empty names stop here without a request. Whitespace-only names are still sent.
        if (string.IsNullOrEmpty(nameClan))
        {
            SingletonPopup<DialogConfirm>.Instance.Show("You haven't entered Clan's name yet!", null, null, string.Empty);
            return;
        }
        SingletonPopup<UIWating>.Instance.Show();
        // Passes the name and three handlers, whose bool, string and list overloads are picked by
        // each slot's delegate type. The list overload of RequestSearchClan fills the result list.
        DungRequestBehaviour.mSearchClan.Request(nameClan, RequestCreatClan, RequestCreatTopClan, RequestSearchClan);
    }
    /// <summary>
    /// Raises the button top.
    /// </summary>
    public void ReadTopClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // After one non-empty fetch, the stored list is reused for the rest of the scene. An empty
        // result leaves the cache empty, so the next click fetches again.
        if (listTopClan.Count == 0)
        {
            SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mReadTopClan.Request(RequestCreatClan, RequestCreatTopClan, RequestGetTopClan);
        }
        else
        {
            ShowTopClan(listTopClan);
        }
    }
    /// <summary>
    /// Edits the clan.
    /// </summary>
    public void EditClan(string name, string descripstion, int levelRequire, int feeJoin, int avatar, int typeAvatar)
    {
        SingletonPopup<UIWating>.Instance.Show();
        // Builds a ClanInfo holding only the editable fields. Every other field keeps its default.
        Clan.ClanInfo clanReq = new Clan.ClanInfo();
        clanReq.description = descripstion;
        clanReq.name = name;
        clanReq.reqLevel = levelRequire;
        clanReq.joinFee = feeJoin;
        clanReq.avatar = avatar;
        clanReq.avatarVip = typeAvatar;
        // Both slots use RequestCreatClanNew. On success it closes the newest popup, logs
        // AnalysticManager.CreateClan and reloads clan data. An error string is shown and the
        // newest popup is closed.
        DungRequestBehaviour.mEditClan.Request(clanReq, RequestCreatClanNew, RequestCreatClanNew);
    }
    /// <summary>
    /// Creates the clan.
    /// </summary>
    public void CreatClan(string name, string descripstion, int levelRequire, int feeJoin, int avatar, int type)
    {
        SingletonPopup<UIWating>.Instance.Show();
        // Same request shape as EditClan but sent to mCreatClan, with the same RequestCreatClanNew
        // handling of both outcomes.
        Clan.ClanInfo clanReq = new Clan.ClanInfo();
        clanReq.description = descripstion;
        clanReq.name = name;
        clanReq.reqLevel = levelRequire;
        clanReq.joinFee = feeJoin;
        clanReq.avatar = avatar;
        clanReq.avatarVip = type;
        DungRequestBehaviour.mCreatClan.Request(clanReq, RequestCreatClanNew, RequestCreatClanNew);
    }

    /// <summary>
    /// Fetchs the random clan.
    /// </summary>
    public void FetchRamdomClan()
    {
        // Gold and level are read from PlayerPrefs, each defaulting to 0 when unset, and sent with
        // the fetch.
        int gold = PlayerPrefs.GetInt("Gold", 0);
        int level = PlayerPrefs.GetInt("Level", 0);
        // Only an empty cache triggers the request. RequesFethRandomClan stores the list, so later
        // visits to the Clans tab redraw without a server call. This path shows no waiting popup.
        if (listClanFethRandom.Count == 0)
        {
            DungRequestBehaviour.mFetchRandomClan.Request(gold, level, RequestCreatClan, RequestCreatClan, RequesFethRandomClan);
        }
        else
        {
            RequesFethRandomClan(listClanFethRandom);
        }
    }
    /// <summary>
    /// Joins the clan.
    /// </summary>
    public void JoinClan(int feeJoin, int clanId)
    {
        // Gold is checked before clan membership. A player short of gold therefore sees the gold
        // dialog even if they are already in a clan.
        if (GoldInapp.Instance.CheckGold(feeJoin))
        {
            Debug.Log("join");
            if (GAMESTATE.memberInfo.clanId != 0)
            {
                SingletonPopup<DialogConfirm>.Instance.Show("You need to leave your current Clan to join a new one", null, null, string.Empty);
                return;
            }
            SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mAskJoinCLan.Request(feeJoin, clanId, RequestJoindClan, RequestJoindClan);
        }
        else
        {
            // Confirming the not-enough-gold dialog opens the in-app purchase dialog.
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), delegate ()
            {
                SingletonPopup<DialogInapp>.Instance.Show(0, true);
            }, null, string.Empty);
        }
    }
    /// <summary>
    /// Raises the button other clan event.
    /// </summary>
    public void ReadMemeberOtherClan(Clan.ClanInfo clan)
    {
        SingletonPopup<UIWating>.Instance.Show();
        // Stored before the request so the success handler can show the members together with this
        // clan.
        showClan = clan;
        // Sends this clan's id. ReadTopMember sends the same request with 0 and uses
        // RequestTopMember as the success handler.
        DungRequestBehaviour.mReadTopMember.Request(RequestCreatClan, RequestTopMember, RequestTopMemberOtherClan, clan.clanId);
    }
    /// <summary>
    /// Rais the button  send donate.
    /// </summary>
    public void DonateClan(int gold)
    {
        SingletonPopup<UIWating>.Instance.Show();
        // The gold amount is sent as given. RequestDonate handles both the bool and the string
        // outcome.
        DungRequestBehaviour.mDonateClan.Request(gold, RequestDonate, RequestDonate);
    }
    /// <summary>
    /// Rais the button  leave.
    /// </summary>
    public void LeaveClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Debug.Log("leave");
        // Three cases. A non-leader confirms leaving. A leader who is the only member (memberCount
        // 1 or less) confirms deleting the clan. A leader with other members is told to transfer
        // leadership, and nothing is sent.
        if (GAMESTATE.user_id != GAMESTATE.idLeader)
        {
            SingletonPopup<DialogConfirm>.Instance.Show("Are you sure you want to leave your Clan? You have to wait 7 hours to join a new Clan", SureLeaveClan, null, string.Empty);
        }
        else if (GAMESTATE.clanInfo.memberCount <= 1)
        {
            SingletonPopup<DialogConfirm>.Instance.Show("Are you sure you want to leave your Clan? You have to wait 7 hours to join a new Clan", SureDeleteClan, null, string.Empty);
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show("You need to transfer the leadership of your clan before your leave", null, null, string.Empty);

        }
    }
    /// <summary>
    /// Raises the button sure event.
    /// </summary>
    public void SureDeleteClan()
    {
        SingletonPopup<UIWating>.Instance.Show();
        // Delete and leave share RequestLeaveClan, so success on either hides the waiting popup,
        // reloads clan data and logs the leave.
        DungRequestBehaviour.mDeleteClan.Request(RequestLeaveClan, RequestLeaveClan);
    }
    /// <summary>
    /// Raises the button sure event.
    /// </summary>
    public void SureLeaveClan()
    {
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mLeaveClan.Request(RequestLeaveClan, RequestLeaveClan);
    }
    /// <summary>
    /// Rais the button commission.
    /// </summary>
    public void Commission(string idUserCommission)
    {
        // Shows no waiting popup. On success clan data is reloaded. An error string goes to an
        // empty handler and shows nothing.
        DungRequestBehaviour.mRelinquishLeader.Request(idUserCommission, RequestCommission, RequestCreatClan);
    }
    /// <summary>
    /// Raises the reward clan event.
    /// </summary>
    public void GetRewardClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Debug.Log("Reward" + checkReward);
        // Branches on checkReward, set by the attendance check in ButtonMyClan.
        if (checkReward == 0)
        {
            ShowClanPointReward();
        }
        else if (checkReward == 1)
        {
            SingletonPopup<UIWating>.Instance.Show();
            // On success, the 100 points are added locally to both the member and clan totals, so
            // the labels update without a reload. On either outcome, the reward button's parent is
            // hidden.
            DungRequestBehaviour.mAttendClan.Request(callback =>
            {
                if (callback)
                {
                    SingletonPopup<UIWating>.Instance.Hide("You've got 100 Clan Points", null, string.Empty);
                    GAMESTATE.memberInfo.point = GAMESTATE.memberInfo.point + 100;
                    GAMESTATE.clanInfo.clanPoint = GAMESTATE.clanInfo.clanPoint + 100;
                    UpdateClanPoint();
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    SingletonPopup<UIWating>.Instance.Hide("Error Occurred", null, string.Empty);
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(false);
                }
            });
        }
        else if (checkReward == 2)
        {
            SingletonPopup<UIWating>.Instance.Show();
            // Reads the reward history. RequestGetRewardHistory decides whether this month has a
            // reward to show.
            DungRequestBehaviour.mReadHistoryTopMember.Request(RequestCreatClan, RequestGetRewardClan, RequestGetRewardHistory);
        }
    }
    /// <summary>
    /// Raises the button to get top member event.
    /// </summary>
    public void ReadTopMember()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mReadTopMember.Request(RequestCreatClan, RequestTopMember, RequestTopMember, 0);
    }
    /// <summary>
    /// Raises the button to get the list of join requests.
    /// </summary>
    public void GetListAskJoinClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mFetchJoinClan.Request(RequestCreatClan, RequestListAskJoinClan, RequestFethJoinClan);
    }
    /// <summary>
    /// Raise the button approve
    /// </summary>
    public void ApproveJoinClan(string reqId, bool decide)
    {
        // Both outcome slots use the empty RequestCreatClan handlers, so approving or rejecting
        // changes no UI here.
        DungRequestBehaviour.mApproveJoinClan.Request(reqId, decide, RequestCreatClan, RequestCreatClan);
    }
    /// <summary>
    /// Check the claim accumulate daily
    /// </summary>
    public void CheckClaimAccum()
    {
        // The int callback resolves to the private CheckClaimAccum(int) overload, not to this
        // method.
        DungRequestBehaviour.mCheckClaimAccum.Request(CheckClaimAccum);
    }
    /// <summary>
    /// Reload scene.
    /// </summary>
    public void ReloadScene()
    {
        // Delegates to DungRequestBehaviour.InitClan. Any reload of clan data or scene happens
        // there.
        DungRequestBehaviour.Instance.InitClan();
    }
    /// <summary>
    /// Shows the list of sent join requests.
    /// </summary>
    public void ListSentJoinClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mFethSentJoinClan.Request(RequestListSentJoinClan, RequestListSentJoinClan, RequestListSentJoinClan);
    }
    /// <summary>
    /// Update clanP the clan point.
    /// </summary>
    public void UpdateClanPoint()
    {
        clanPointInfor.text = GAMESTATE.clanInfo.clanPoint.ToString("N0");
        myClanPoint.text = GAMESTATE.memberInfo.point.ToString("N0");
    }
    /// <summary>
    /// Check the level required.
    /// </summary>
    /// <param name="_inputField">Input field.</param>
    private void CheckLevelRequired(InputField _inputField)
    {
        // Caps the typed required level at half the stored player level, using integer division.
        // With Level 31, any entry above 15 is replaced by 15. Text that fails to parse leaves
        // level2 at 0 and is kept as typed.
        int level = PlayerPrefs.GetInt("Level", 0);
        int level2 = 0;
        int.TryParse(_inputField.text, out level2);
        if (level2 > level / 2)
        {
            _inputField.text = (level / 2).ToString();
        }
    }
    /// <summary>
    /// Raises the request list sent join clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestListSentJoinClan(bool result)
    {

    }
    /// <summary>
    /// Raises the request list sent join clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestListSentJoinClan(string result)
    {
        // Shows the server message with the Clan title while hiding the waiting popup. The other
        // string handlers below do the same.
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request list sent join clan event.
    /// </summary>
    /// <param name="result">Sent join requests.</param>
    private void RequestListSentJoinClan(List<Clan.JoinClanReq> result)
    {
        SingletonPopup<UIWating>.Instance.Hide();
        popupSentListAskJoinClan.gameObject.SetActive(true);
        popupSentListAskJoinClan.Show(result);
    }

    /// <summary>
    /// Raises the request creat clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestCreatClanNew(bool result)
    {
        // A false result does nothing here. On success, BackAction closes the newest popup on the
        // stack before the waiting popup is hidden and clan data is reloaded.
        if (result)
        {
            BackAction();
            AnalysticManager.Instance.CreateClan();
            SingletonPopup<UIWating>.Instance.Hide();
            ReloadScene();
        }
    }
    /// <summary>
    /// Raises the request creat clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestCreatClanNew(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
        // The newest popup on the stack is closed after the message is shown.
        BackAction();
    }
    /// <summary>
    /// Raises the request creat clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestCreatClan(bool result)
    {

    }
    /// <summary>
    /// Raises the request creat clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestCreatClan(string result)
    {

    }
    /// <summary>
    /// Raises the request creat top clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestCreatTopClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }

    /// <summary>
    /// Raises the request get reward clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestGetRewardClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request list ask join clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestListAskJoinClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request search clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestSearchClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request check donate clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestCheckDonateClan(string result)
    {
        // A failed check shows the donate button with inActiveBtn and disables its Button
        // component, but leaves isDonate as it was.
        btnDonate.image.sprite = inActiveBtn;
        btnDonate.gameObject.GetComponent<Button>().enabled = false;
    }
    /// <summary>
    /// Raises the request check donate clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestCheckDonateClan(bool result)
    {
        Debug.Log("CheckDonate" + result);
        // False disables the button and shows the donate counter as 100/100. True shows 0/100. A
        // true result does not re-enable a button that was disabled earlier.
        isDonate = result;
        if (!result)
        {
            btnDonate.image.sprite = inActiveBtnDonate;
            btnDonate.gameObject.GetComponent<Button>().enabled = false;
            donateCP.text = "100/100";
        }
        else
        {
            donateCP.text = "0/100";

        }
        
    }
    /// <summary>
    /// Raises the request leave clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestLeaveClan(bool result)
    {
        // The waiting popup is hidden only on success. A false result does nothing here.
        if (result)
        {
            SingletonPopup<UIWating>.Instance.Hide();
            ReloadScene();
            AnalysticManager.Instance.LeaveClan();
        }
    }
    /// <summary>
    /// Raises the call back leave clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void CallBackLeaveClan(bool result)
    {
        // Reloads clan data on success, without hiding the waiting popup or logging analytics.
        if (result)
        {
            ReloadScene();
        }
    }
    /// <summary>
    /// Raises the request leave clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestLeaveClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request fethJoinClan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestFethJoinClan(bool result)
    {

    }
    /// <summary>
    /// Raises the request fethJoinClan event.
    /// </summary>
    /// <param name="result">Result.</param>
    private void RequestFethJoinClan(int result)
    {

    }
    /// <summary>
    /// Raises the request commission event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestCommission(bool result)
    {
        // Reloads clan data after a successful transfer. A false result does nothing.
        if (result)
        {
            DungRequestBehaviour.Instance.InitClan();
        }
    }
    /// <summary>
    /// Raises the request join clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestJoindClan(bool result)
    {
        // The request only sends a join request, so success just reports it. GAMESTATE.memberInfo
        // is not changed here.
        if (result)
        {
            SingletonPopup<UIWating>.Instance.Hide("Succesfully Sent", null, "Clan");
        }
    }
    /// <summary>
    /// Raises the request join clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestJoindClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request donate clan event.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    private void RequestDonate(bool result)
    {
        // BackAction runs first for both outcomes, closing the newest popup. On success, only the
        // member point total gains 100 locally, and the clan gold text is redrawn from GAMESTATE.
        // The donate check is then repeated so RequestCheckDonateClan can disable the button.
        BackAction();
        if (result)
        {
            SingletonPopup<UIWating>.Instance.Hide("You've got 100 Clan Points", null, string.Empty);
            Debug.Log(GAMESTATE.clanInfo.clanPoint);
            clanGoldInfor.text = GAMESTATE.clanInfo.clanGold.ToString("N0");
            GAMESTATE.memberInfo.point = GAMESTATE.memberInfo.point + 100;
            Debug.Log(GAMESTATE.clanInfo.clanPoint);
            UpdateClanPoint();
            DungRequestBehaviour.mCheckDonateClan.Request(RequestCheckDonateClan, RequestCreatClan);
        }
    }

    /// <summary>
    /// Raises the request donate clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestDonate(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
        // After an error string, the donate button gets the donate-inactive sprite and is
        // disabled, the same as a false donate check.
        btnDonate.image.sprite = inActiveBtnDonate;
        btnDonate.gameObject.GetComponent<Button>().enabled = false;
    }
    /// <summary>
    /// Raises the request search clan event.
    /// </summary>
    /// <param name="result">Found clans.</param>
    private void RequestSearchClan(List<Clan.ClanInfo> result)
    {
        Debug.Log("Count Search" + result.Count);
        // An empty list is reported as Clan not found and leaves the previous results on screen.
        // Otherwise the list is reset before the new results are drawn.
        if (result.Count > 0)
        {
            SingletonPopup<UIWating>.Instance.Hide();
            ListClanSearch.ResetListClan();
            ListClanSearch.ShowList(result);
        }
        else
        {
            SingletonPopup<UIWating>.Instance.Hide("Clan not found!", null, string.Empty);
        }
    }
    /// <summary>
    /// Raises the request top clan event.
    /// </summary>
    /// <param name="result">Top clans.</param>
    private void RequestGetTopClan(List<Clan.ClanInfo> result)
    {
        SingletonPopup<UIWating>.Instance.Hide();
        // Stored so ReadTopClan reuses it on later clicks.
        listTopClan = result;
        ShowTopClan(result);
    }

    /// <summary>
    /// Raises the request top clan event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestGetTopClan(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request top member event.
    /// </summary>
    /// <param name="result">Top members.</param>
    private void RequestTopMember(List<Clan.MemberInfo> result)
    {
        SingletonPopup<UIWating>.Instance.Hide();
        Debug.Log("Total user" + result.Count);
        popupTopMember.gameObject.SetActive(true);
        popupTopMember.Show(result);
    }

    /// <summary>
    /// Raises the request other clan event.
    /// </summary>
    /// <param name="result">Members of the other clan.</param>
    private void RequestTopMemberOtherClan(List<Clan.MemberInfo> result)
    {
        SingletonPopup<UIWating>.Instance.Hide();
        Debug.Log("Total user" + result.Count);
        popupTopMemberOtherClan.gameObject.SetActive(true);
        // Passes showClan, set by ReadMemeberOtherClan, along with the fetched members.
        popupTopMemberOtherClan.ShowDetailClan(result, showClan);
    }
    /// <summary>
    /// Raises the request top member event.
    /// </summary>
    /// <param name="result">Message.</param>
    private void RequestTopMember(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result, null, "Clan");
    }
    /// <summary>
    /// Raises the request fethJoinClan event.
    /// </summary>
    /// <param name="result">Join requests.</param>
    private void RequestFethJoinClan(List<Clan.JoinClanReq> result)
    {
        SingletonPopup<UIWating>.Instance.Hide();
        popupListAskJoinClan.gameObject.SetActive(true);
        popupListAskJoinClan.Show(result);
    }
    /// <summary>
    /// Raises the request fetch random clan event.
    /// </summary>
    /// <param name="result">Random clans.</param>
    private void RequesFethRandomClan(List<Clan.ClanInfo> result)
    {
        // Caches the list for FetchRamdomClan. The Clans tab redraws from it on every later visit.
        listClanFethRandom = result;
        handleListFethClanRandom.ShowList(result);
    }
    /// <summary>
    /// Raise the get gift history
    /// </summary>
    private void RequestGetRewardHistory(List<Clan.MemberRewardHistory> result)
    {
        // Only the first history entry is checked. If its timestamp falls in the same month number
        // as the current time from TimeFromToGoogle, its reward popup opens. Otherwise, or when
        // there are no entries, the no-reward message shows and the reward button stops animating.
        if (result.Count > 0)
        {
            if (ItemManager.ConvertTimestampToUTCtime(result[0].time).Month == TimeFromToGoogle.Instance.TimeGoogle().Month)
            {
                SingletonPopup<UIWating>.Instance.Hide();
                popupReward.gameObject.SetActive(true);
                popupReward.Show(result[0]);
            }
            else
            {
                SingletonPopup<UIWating>.Instance.Hide("Your Clan gets no rewards this month", null, "Clan");
                btnRewardClan.gameObject.GetComponent<Animator>().enabled = false;
            }

        }
        else
        {
            SingletonPopup<UIWating>.Instance.Hide("Your Clan gets no rewards this month", null, "Clan");
            btnRewardClan.gameObject.GetComponent<Animator>().enabled = false;
        }
    }
    /// <summary>
    /// Check the  claim accumulate
    /// </summary>
    /// <param name="result">Claim accumulate result.</param>
    private void CheckClaimAccum(int result)
    {
        // A result of -1 is stored as 0, so PopupCreatClan falls back to chooseAvatar. Any other
        // value, for example 2, is kept as is.
        if (result == -1)
        {
            checkClaimAccum = 0;
        }
        else
        {
            checkClaimAccum = result;
        }

    }
    #endregion
    #region Facebook init
    /// <summary>
    /// Setimagewithid the specified id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void Setimagewithid(string id)
    {
        Debug.Log("LoadFriendImg: No Texture returned" + id);
        // Requests a 111 by 111 picture. Errors and missing textures are logged and leave
        // avatarUser unchanged.
        FB.API(Getpicture(id, 111, 111), HttpMethod.GET, result =>
        {
            Debug.Log("return result");
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + id);
                return;
            }
            if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
            if (result.Texture != null)
            {
                Debug.Log("LoadFriendImg: có texture");
                // The sprite rect covers 111 by 111 pixels from the texture's corner with a
                // centered pivot, matching the size requested above.
                avatarUser.sprite = Sprite.Create(result.Texture, new Rect(0,
                    0,
                    111,
                    111),
                    new Vector2(0.5f, 0.5f));
            }

        });
    }
    /// <summary>
    /// Getpictures on width and height
    /// </summary>
    /// <returns>The url of the picture.</returns>
    /// <param name="facebookID">Facebook user ID.</param>
    /// <param name="width">Width of picutre.</param>
    /// <param name="height">Height of the picture.</param>
    /// <param name="type">Type png or jpg.</param>
    /// <param name="onlyURL">If set to <c>true</c> only UR.</param>
#pragma warning disable 618
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Each option that is set appends one parameter. For example, id 123 with width and height
        // 111 gives /123/picture?g&width=111&height=111, and onlyURL adds &redirect=false. With no
        // options, the bare path is returned.
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += onlyURL ? "&redirect=false" : "";
        if (query != "") url = url + "?g" + query;
        Debug.Log(url);
        return url;
    }
    #endregion

}
