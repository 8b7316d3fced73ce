/*
 * Draws the PvP ranking panel: the player's own badge, stars, points and progress bar, a global
 * tab and a rank tab of leaderboard rows, and rank-up rewards claimed one at a time. The player's
 * level comes from PVPPointCalculator.GetLevelPvP applied to the "RankPoint" pref. Every three
 * levels form one badge tier, so level L gives tier (L-1)/3+1 with (L-1)%3+1 stars. Start sets the
 * tier title and icon, wires the buttons and opens the global tab. ActiveTabPVP redraws the owner
 * block through SetInfoOwnerRank, which also runs CheckRewardRank; it then submits the owner
 * record and queries the leaderboard, filling rows through SetData or SetData2 when the reply
 * arrives.
 */
using System;
using System.Collections.Generic;
using BraroTo;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class UIPVPRanking : MonoBehaviour
{
    public GameObject groupStarNext;
    public GameObject loadingStatus;

    public Button btnGlobal;
    public Button btnRank;

    public Sprite sprSelect;
    public Sprite sprDeselect;
    public List<Sprite> listSprRank;

    public GameObject contentGlobal;
    public GameObject contentRank;

    public List<UIPlayerElement> listPlayerGlobal;
    public List<UIPlayerElement> listPlayerRank;

    public Sprite starLight;
    public Sprite starDark;

    public Text txtCurrentRank;
    public Image imgCurrentRank;

    public Button btnShare;

    /// <summary>
    /// Static and written by OwnerRank, so it holds the level from the most recent OwnerRank call;
    /// CheckRewardRank reads it.
    /// </summary>
    [Header("Reward Rank")]
    public static int levelRank = 0;

    [Header("THIS USER")]
    public Image imgAvatarUser;
    /// <summary>
    /// The avatar sprite the scene starts with; Setimagewithid falls back to it when an id is null
    /// or empty.
    /// </summary>
    private Sprite imgAvatarUserSprite;
    public Image imgBadgeUser;
    public Image imgBadgeUserNext;
    public Text txtNameUser;
    public Text txtPointUser;
    public Text txtRankUser;
    public Image progressBarPoint;
    public List<GameObject> listStarUser;
    public List<GameObject> listStarUserNext;

    public GameObject rewardRank;
    public Text txtRewardRank;

    /// <summary>
    /// After CheckRewardRank finds a pending reward, this holds its zero-based index into
    /// costRewardRank, which is the rank level minus one; for example, pending level 5 is stored as
    /// 4.
    /// </summary>
    private int currentRankCheck;
    public Image imgRewardRank;
    public Sprite sprCoin;
    public Sprite sprCrystal;
    public Sprite sprNormalChest;
    public Sprite sprEpicChest;

    private int[] requireRewardRank = new int[15]
    {
        0,
        50,
        100,
        200,
        500,
        1000,
        2000,
        4000,
        7000,
        10000,
        15000,
        20000,
        30000,
        50000,
        70000
    };

    /// <summary>
    /// The reward amount per index, where index = rank level − 1. Rewards start at level 2, so
    /// index 0 is never paid. Amounts of 1000 or more are shown plainly; smaller ones get an "x"
    /// prefix.
    /// </summary>
    private int[] costRewardRank = new int[15]
    {
        0,
        1000,
        2000,
        4000,
        8000,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1
    };

    /// <summary>
    /// Counts the claims made in this component's lifetime. CheckRewardRank redraws the normal
    /// owner block only after at least one claim.
    /// </summary>
    private int countClaim;

    private void Start()
    {
        btnShare.onClick.AddListener(() => { ClickShare(); });	
        
	    imgAvatarUserSprite = imgAvatarUser.sprite;
        // Level 0 also lands in tier 1: C# integer division truncates toward zero, so (0 − 1) / 3
        // = 0 and 0 + 1 = 1. Likewise, level 7 gives 6 / 3 + 1 = 3.
        int level = PVPPointCalculator.GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0));
        randomBadge = (level - 1) / 3 + 1;
	    // randomBadge set here also chooses the rank-tab badge icon in SetData2 for every row.
	    switch (randomBadge)
        {
            case 1:
                current = PvPBadge.Bronze;
                txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_bronze);
                break;
            case 2:
                current = PvPBadge.Silver;
                txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_silver);
                break;
            case 3:
                current = PvPBadge.Gold;
                txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_gold);
                break;
            case 4:
                current = PvPBadge.Platinum;
                txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_platinum);
                break;
            case 5:
                current = PvPBadge.Diamond;
                txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_diamond);
                break;
        }
	    imgCurrentRank.sprite = listSprRank[randomBadge - 1];
	    
        btnGlobal.onClick.AddListener(() => { ClickGlobal(); });
        btnRank.onClick.AddListener(() => { ClickRank(); });

        // The panel always opens on the global tab.
        ActiveTabPVP(true);
    }

    private void CheckRewardRank()
    {
        // Rewards exist from level 2 upward, so levels 0 and 1 have nothing to check.
        if(levelRank <= 1) return;
        
        currentRankCheck = 0;
        
        // Finds the lowest reached level whose stored reward flag is still 0. ClaimRewardRank sets
        // that flag through SetRewardPVPRank, so claims proceed in level order.
        for (int i = 2; i <= levelRank; i++)
        {
            if (ItemManager.Instance.GetRewardPVPRank(i) == 0)
            {
                currentRankCheck = i;
                break;
            }
        }

        // Nothing pending. Once a claim has been made, the normal owner block is redrawn; passing
        // false stops SetInfoOwnerRank from calling back into this method.
        if (currentRankCheck <= 0)
        {
            if (countClaim != 0)
            {
                SetInfoOwnerRank(true, false);
            }

            return;
        }

        txtPointUser.gameObject.SetActive(false);
        // Converts the level into the array index, so the pending level n becomes n − 1.
        currentRankCheck -= 1;
        
        // The block shows the level just below the reward level on the left and the reward level
        // on the right. For index 4 (level 5): crt = 3/3 = 1, next = 4/3 = 1, starLeft = 1,
        // starRight = 2. This matches level 4 (tier index 1, 1 star) moving to level 5 (tier index
        // 1, 2 stars).
        var crt = (currentRankCheck - 1) / 3;
        var next = currentRankCheck / 3;
        var starLeft = currentRankCheck % 3;
        var starRight = (currentRankCheck % 3)  + 1;

        // A remainder of 0 means the left level is the third of its tier. For example, index 3
        // (level 4) has level 3 on the left with 3 stars and level 4 on the right in the next tier
        // with 1 star.
        if (starLeft == 0)
        {
            starLeft = 3;
        }

        // The bar is full because the reward level has already been reached.
        progressBarPoint.fillAmount = 1;

        SetMedalForUser(crt, next);
        Debug.Log(crt + " " + next);
        Debug.Log(starLeft + " " + starRight);
        for (int i = 0; i < 3; i++)
        {
            listStarUser[i].SetActive(false);
            listStarUserNext[i].SetActive(false);
        }
        for (int i = 0; i < starLeft; i++)
        {
		    listStarUser[i].SetActive(true);            
        }

        for (int i = 0; i < starRight; i++)
        {
            listStarUserNext[i].SetActive(true);
        }

        rewardRank.SetActive(true);
        if (costRewardRank[currentRankCheck] >= 1000)
        {
            txtRewardRank.text = costRewardRank[currentRankCheck].ToString("n0");
        }
        else
        {
            txtRewardRank.text = "x" + costRewardRank[currentRankCheck].ToString("n0");
        }

        // Icons by reward level: 2–5 coin, 6–9 crystal, 10–12 normal chest, 13–15 epic chest.
        // ClaimRewardRank grants rewards using the same grouping.
        switch (currentRankCheck + 1)
        {
            case 2:
                imgRewardRank.sprite = sprCoin;
                break;
            case 3:
                imgRewardRank.sprite = sprCoin;
                break;
            case 4:
                imgRewardRank.sprite = sprCoin;
                break;
            case 5:
                imgRewardRank.sprite = sprCoin;
                break;
            case 6:
                imgRewardRank.sprite = sprCrystal;
                break;
            case 7:
                imgRewardRank.sprite = sprCrystal;
                break;
            case 8:
                imgRewardRank.sprite = sprCrystal;
                break;
            case 9:
                imgRewardRank.sprite = sprCrystal;
                break;
            case 10:
                imgRewardRank.sprite = sprNormalChest;
                break;
            case 11:
                imgRewardRank.sprite = sprNormalChest;
                break;
            case 12:
                imgRewardRank.sprite = sprNormalChest;
                break;
            case 13:
                imgRewardRank.sprite = sprEpicChest;
                break;
            case 14:
                imgRewardRank.sprite = sprEpicChest;
                break;
            case 15:
                imgRewardRank.sprite = sprEpicChest;
                break;
        }
    }

    private void ClickShare()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Share.Instance.ShareScreenshotWithText(" Hey, This is my pvp ranking in Alien Shooter \nhttp://game-news.example/2018/07/ranking.html");
    }

    /// <summary>
    /// An empty or null id restores the starting avatar sprite; any other id starts a download into
    /// the given Image.
    /// </summary>
    public void Setimagewithid(Image ava, string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            ava.sprite = imgAvatarUserSprite;
        }
        else
        {
            FBAvatarDownloader.Instance.DownloadAvatar(ava, id);
        }
    }

    /// <summary>
    /// Clicking the tab that is already active only plays the sound; no reload happens.
    /// </summary>
    void ClickGlobal()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(isGlobal) return;
        ActiveTabPVP(true);
    }

    void ClickRank()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(!isGlobal) return;
        ActiveTabPVP(false);
    }
    
    /// <summary>
    /// Builds the player's own leaderboard record from local prefs and updates the static levelRank
    /// as a side effect. For example, level 7 gives tier 3 with (6 % 3) + 1 = 1 star, and badge is
    /// the PvPBadge with that tier number.
    /// </summary>
    public static PvPRankUser OwnerRank()
    {
        PvPRankUser pvp = new PvPRankUser();
        
        pvp.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
        levelRank = PVPPointCalculator.GetLevelPvP(pvp.pvpPoint);

        var crt = (levelRank - 1) / 3 + 1;
        pvp.stars = (levelRank - 1) % 3 + 1;
        
        pvp.badge = (PvPBadge)crt;

        pvp.userId = GAMESTATE.user_id;
        pvp.nickname = PlayerPrefs.GetString("NameUser", "NoName");
        // Fills pvp.id through the ref argument.
        FiBPvPLeaderBoard.GetOrRandomUserId(ref pvp.id);
        
        return pvp;
    }

    /// <summary>
    /// Redraws the owner block: it clears every star, then shows the current level on the left and
    /// level + 1 on the right, with points, a progress bar and medals.
    /// </summary>
    void SetInfoOwnerRank(bool isGlobal, bool isCheckReward = true)
    {   
        for (int i = 0; i < 3; i++)
        {
            listStarUser[i].SetActive(false);
            listStarUserNext[i].SetActive(false);
        }
        
        PvPRankUser pvpOwnerRank = OwnerRank();
        
        if(GAMESTATE.user_id != string.Empty)
            Setimagewithid(imgAvatarUser, GAMESTATE.user_id);
        
        var level = PVPPointCalculator.GetLevelPvP(pvpOwnerRank.pvpPoint);
        // crt and next are zero-based tier indexes into listSprRank. For example, level 6 gives
        // crt = 5/3 = 1, and next level 7 gives next = 6/3 = 2 with 6 % 3 + 1 = 1 star.
        var crt = (level-1) / 3;
            
        pvpOwnerRankNext = new PvPRankUser();

        var nextLevel = level + 1;

        var next = (nextLevel - 1)/ 3;
        // At level 0 the left side shows no stars.
        if (level == 0)
        {
            pvpOwnerRank.stars = 0;
        }
        pvpOwnerRankNext.stars = (nextLevel - 1) % 3 + 1;
        pvpOwnerRankNext.badge = (PvPBadge)next;

        txtNameUser.text = PlayerPrefs.GetString("NameUser", "NoName");

        txtPointUser.gameObject.SetActive(true);
        // Points are shown against PointDatas[level], and the same ratio fills the bar; for
        // example, 150 points against an entry of 300 fills it halfway.
        txtPointUser.text = pvpOwnerRank.pvpPoint.ToString() + "/" + PVPPointCalculator.PointDatas[level];

        progressBarPoint.fillAmount = (float) pvpOwnerRank.pvpPoint / PVPPointCalculator.PointDatas[level];
        // Above 100000 points the bar is forced full, whatever the ratio gives.
        if (pvpOwnerRank.pvpPoint > 100000)
        {
            progressBarPoint.fillAmount = 1;
        }

        for (int i = 0; i < pvpOwnerRank.stars; i++)
        {
            listStarUser[i].SetActive(true);
        }

        // The next-level stars are hidden only at Diamond with 3 stars, the highest level shown.
        if (pvpOwnerRank.badge != PvPBadge.Diamond || pvpOwnerRank.stars != 3)
        {
            groupStarNext.SetActive(true);
            for (int i = 0; i < pvpOwnerRankNext.stars; i++)
            {
                listStarUserNext[i].SetActive(true);
            }
        }

        else
        {
            groupStarNext.SetActive(false);
        }
        SetMedalForUser(crt, next);

        // CheckRewardRank passes false here to avoid calling itself again through this method.
        if (isCheckReward)
        {
            CheckRewardRank();
        }
    }

    void SetMedalForUser(int left, int right)
    {
        imgBadgeUser.sprite = listSprRank[left];
        // If right is past the last sprite, the next-badge image is hidden; otherwise it gets that
        // sprite.
        if (right >= listSprRank.Count)
        {
            imgBadgeUserNext.gameObject.SetActive(false);
        }
        else
        {
            imgBadgeUserNext.sprite = listSprRank[right];
        }
    }

    /// <summary>
    /// Fills global row i. The badge comes from the tier of the user's own points, and the first
    /// (level − 1) % 3 + 1 stars are lit.
    /// </summary>
    void SetData(int i, string userId, string nickname, int pvpPoint)
    {
        listPlayerGlobal[i].txtName.text = string.IsNullOrEmpty(nickname) ? "UnName" : nickname;
        listPlayerGlobal[i].txtPointPVP.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_title_point, pvpPoint.ToString("n0"));

        var level = PVPPointCalculator.GetLevelPvP(pvpPoint);
        var type = (PvPBadge) ((level - 1) / 3 + 1);
        switch (type)
        {
            case PvPBadge.Bronze:
                listPlayerGlobal[i].imgRank.sprite = listSprRank[0];
                break;
            case PvPBadge.Silver:
                listPlayerGlobal[i].imgRank.sprite = listSprRank[1];
                break;
            case PvPBadge.Gold:
                listPlayerGlobal[i].imgRank.sprite = listSprRank[2];
                break;
            case PvPBadge.Platinum:
                listPlayerGlobal[i].imgRank.sprite = listSprRank[3];
                break;
            case PvPBadge.Diamond:
                listPlayerGlobal[i].imgRank.sprite = listSprRank[4];
                break;
        }

        if (!string.IsNullOrEmpty(userId))
        {
            Setimagewithid(listPlayerGlobal[i].imgAvatar, userId);
        }

        var stars = (level - 1) % 3 + 1;
        for (int t = 0; t < stars; t++)
        {
            listPlayerGlobal[i].imgStar[t].sprite = starLight;
        }

        listPlayerGlobal[i].facebookId = userId;
        listPlayerGlobal[i].gameObject.SetActive(true);
    }

    void SetData2(int i, string userId, string nickname, int pvpPoint, int stars)
    {
        listPlayerRank[i].txtName.text = string.IsNullOrEmpty(nickname) ? "UnName" : nickname;
        listPlayerRank[i].txtPointPVP.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_title_point, pvpPoint.ToString("n0"));

        // A null id resets the row avatar. An empty string still goes to Setimagewithid, which
        // applies the starting sprite.
        if(userId != null)
            Setimagewithid(listPlayerRank[i].imgAvatar, userId);
        else
            listPlayerRank[i].ResetAvatar();

        var level = PVPPointCalculator.GetLevelPvP(pvpPoint);

        // Capped at 3 so the loop only lights the first three star images.
        if (stars > 3)
        {
            stars = 3;
        }

        for (int t = 0; t < stars; t++)
        {
            listPlayerRank[i].imgStar[t].sprite = starLight;
        }

        listPlayerRank[i].imgRank.sprite = listSprRank[randomBadge - 1];

        listPlayerRank[i].facebookId = userId;
        listPlayerRank[i].gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Rows are filled by their position in the reply, so the target row list needs at least as
    /// many entries as users returned. An empty reply only hides the loading indicator and leaves
    /// the owner's rank text unchanged.
    /// </summary>
    void QueryABIPvPLeaderboard(PvPRankUser pvpRankuser, bool globalTab)
    {
        RequestMananger.Instance.QueryPvPLeaderboardBehaviour.RequestLeaderboard(globalTab, pvpRankuser,
            (topUsers, rank) =>
            {
                if (topUsers.Count != 0)
                {
                    loadingStatus.SetActive(false);

                    for (int i = 0; i < topUsers.Count; i++)
                    {
                        if (globalTab)
                        {
                            SetData(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint);
                        }
                        else
                        {
                            SetData2(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint, topUsers[i].stars);
                        }
                    }
                    
                    SetOwnerRank(rank);
                }
                else
                {
                    loadingStatus.SetActive(false);
                }
            }
        );
    }

    /// <summary>
    /// Sends the records one after another, starting the next only from the previous callback,
    /// whether or not it succeeded. For example, with 3 records and index 0, it sends 0, then 1,
    /// then 2, then stops.
    /// </summary>
    void UpdateUser(PvPRankUser[] topUsers, int index)
    {
        Debug.Log("Updating user index: " + index);

        RequestMananger.Instance.UpdatePvPLeaderboardBehaviour.UpdateUserData(topUsers[index],
            (success =>
            {
                index++;

                if (index < topUsers.Length)
                {
                    Debug.Log("Updating user index: " + index);

                    UpdateUser(topUsers, index);
                }
            }));
    }

    /// <summary>
    /// Fills rows the same way as QueryABIPvPLeaderboard but does not set the owner's rank text.
    /// </summary>
    void QueryFirebasePvPLeaderboard(PvPRankUser pvpRankuser, bool globalTab)
    {
        FiBPvPLeaderBoard.Instance.ReadPvPLeaderboard(pvpRankuser, globalTab, false, (topUsers, minBestValue) =>
        {
            if (topUsers.Length != 0)
            {
                loadingStatus.SetActive(false);

                // show leaderboard
                for (int i = 0; i < topUsers.Length; i++)
                {
                    if (globalTab)
                    {
                        SetData(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint);
                    }
                    else
                    {
                        SetData2(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint, topUsers[i].stars);
                    }
                }
                
            }
            else
            {
                loadingStatus.SetActive(false);
            }
        });
    }
    
    /// <summary>
    /// Shows the loading indicator and redraws the owner block. It then swaps the tab visuals,
    /// records which tab is active, submits the owner record and queries the leaderboard for that
    /// tab.
    /// </summary>
    void ActiveTabPVP(bool isActiveGlobal)
    {
        loadingStatus.SetActive(true);
        SetInfoOwnerRank(isActiveGlobal);
        // Builds a fresh owner record, which is sent to the leaderboard and used as the query's
        // reference user.
        PvPRankUser pvpOwnerRank = OwnerRank();
        
        if (isActiveGlobal)
        {
            btnGlobal.GetComponent<Image>().sprite = sprSelect;
            btnRank.GetComponent<Image>().sprite = sprDeselect;

            contentGlobal.SetActive(true);
            contentRank.SetActive(false);
            isGlobal = true;
        }
        else if(!isActiveGlobal)
        {
            btnGlobal.GetComponent<Image>().sprite = sprDeselect;
            btnRank.GetComponent<Image>().sprite = sprSelect;
            
            contentRank.SetActive(true);
            contentGlobal.SetActive(false);
            isGlobal = false;
        }


        RequestMananger.Instance.UpdatePvPLeaderboardBehaviour.UpdateUserData(pvpOwnerRank);
        QueryABIPvPLeaderboard(pvpOwnerRank, isActiveGlobal);
    }

    void SetOwnerRank(string rank)
    {
        txtRankUser.gameObject.SetActive(true);
        var content = LocalizationManager.Instance.GetLocalizedValue("txt_rank");
        // The result is the localized "txt_rank" label, followed by ": " and the rank string
        // returned by the query.
        txtRankUser.text = string.Format(content + ": {0}", rank);
    }

    /// <summary>
    /// Grants the reward for level currentRankCheck + 1, using amount
    /// costRewardRank[currentRankCheck]. For example, pending level 3 has index 2 and pays
    /// costRewardRank[2] gold.
    /// </summary>
    public void ClaimRewardRank()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_SUCCESS);
        switch (currentRankCheck + 1)
        {
            case 2:
                GoldInapp.Instance.UpdateGold(costRewardRank[currentRankCheck], CollectGold.PVPReward);
                UIRewardAll.instance.ShowGold(costRewardRank[currentRankCheck]);
                break;
            case 3:
                GoldInapp.Instance.UpdateGold(costRewardRank[currentRankCheck], CollectGold.PVPReward);
                UIRewardAll.instance.ShowGold(costRewardRank[currentRankCheck]);
                break;
            case 4:
                GoldInapp.Instance.UpdateGold(costRewardRank[currentRankCheck], CollectGold.PVPReward);
                UIRewardAll.instance.ShowGold(costRewardRank[currentRankCheck]);
                break;
            case 5:
                GoldInapp.Instance.UpdateGold(costRewardRank[currentRankCheck], CollectGold.PVPReward);
                UIRewardAll.instance.ShowGold(costRewardRank[currentRankCheck]);
                break;
            case 6:
                GoldInapp.Instance.UpdateCrystal(costRewardRank[currentRankCheck], CollectCrystal.PVPReward);
                UIRewardAll.instance.ShowCrystal(costRewardRank[currentRankCheck]);
                break;
            case 7:
                GoldInapp.Instance.UpdateCrystal(costRewardRank[currentRankCheck], CollectCrystal.PVPReward);
                UIRewardAll.instance.ShowCrystal(costRewardRank[currentRankCheck]);
                break;
            case 8:
                GoldInapp.Instance.UpdateCrystal(costRewardRank[currentRankCheck], CollectCrystal.PVPReward);
                UIRewardAll.instance.ShowCrystal(costRewardRank[currentRankCheck]);
                break;
            case 9:
                GoldInapp.Instance.UpdateCrystal(costRewardRank[currentRankCheck], CollectCrystal.PVPReward);
                UIRewardAll.instance.ShowCrystal(costRewardRank[currentRankCheck]);
                break;
            case 10:
                ItemManager.Instance.AddNormalChest(costRewardRank[currentRankCheck]);
                UIRewardAll.instance.ShowItem(new int[1] {24}, new int[1] {costRewardRank[currentRankCheck]}, false, false);
                break;
            case 11:
                ItemManager.Instance.AddNormalChest(costRewardRank[currentRankCheck]);
                UIRewardAll.instance.ShowItem(new int[1] {24}, new int[1] {costRewardRank[currentRankCheck]}, false, false);
                break;
            case 12:
                ItemManager.Instance.AddNormalChest(costRewardRank[currentRankCheck]);
                UIRewardAll.instance.ShowItem(new int[1] {24}, new int[1] {costRewardRank[currentRankCheck]}, false, false);
                break;
            case 13:
                ItemManager.Instance.AddEpicChest(costRewardRank[currentRankCheck]);
                UIRewardAll.instance.ShowItem(new int[1] {25}, new int[1] {costRewardRank[currentRankCheck]}, false, false);
                break;
            case 14:
                ItemManager.Instance.AddEpicChest(costRewardRank[currentRankCheck]);
                UIRewardAll.instance.ShowItem(new int[1] {25}, new int[1] {costRewardRank[currentRankCheck]}, false, false);
                break;
            case 15:
                ItemManager.Instance.AddEpicChest(costRewardRank[currentRankCheck]);
                UIRewardAll.instance.ShowItem(new int[1] {25}, new int[1] {costRewardRank[currentRankCheck]}, false, false);
                break;
        }
        // The level is marked as claimed before the recheck, so the scan in CheckRewardRank moves
        // on to the next unclaimed level.
        ItemManager.Instance.SetRewardPVPRank(currentRankCheck + 1);
        rewardRank.SetActive(false);
        countClaim++;

        CheckRewardRank();
    }

    /// <summary>
    /// Shows which tab is active; ClickGlobal and ClickRank use it to ignore clicks on the current
    /// tab.
    /// </summary>
    private bool isGlobal;
    private PvPBadge current;
    /// <summary>
    /// The owner's one-based tier, set in Start.
    /// </summary>
    private int randomBadge;
    
    //OwnerRank
    private PvPRankUser pvpOwnerRank;
    private PvPRankUser pvpOwnerRankNext;
    private Sprite sprAvatarUser;
    private List<PvPRankUser> topUsers;
    private int minPlayer;
}
