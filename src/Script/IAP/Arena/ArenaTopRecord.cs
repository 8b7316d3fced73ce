/*
 * Holds the arena leaderboard row data and its display. ArenaTopPlayerData is a plain record.
 * ArenaTopPlayerItem renders a PvPArenaRecord with a nickname cut to ten characters, the win and
 * lose counts, and an avatar downloaded from the user id. Tapping the avatar fetches that user's
 * profile and opens it in the friend leaderboard popup.
 */
using UnityEngine;
using UnityEngine.UI;
using BraroTo.Message.Impl;
using BraroTo.Data;
using ABIPlugins;

public class ArenaTopPlayerData : UserBase
{
    public string id;
    public string userId;
    public string nickname;
    public int remainHeart;
    public int totalWin;
    public string countryCode;

    public ArenaTopPlayerData()
    {
        
    }

    /// <summary>
    /// Leaves remainHeart and totalWin at their default of 0.
    /// </summary>
    public ArenaTopPlayerData(string id, string nickname, string userId, string countryCode)
    {
        this.id = id;
        this.userId = userId;
        this.nickname = nickname;
        this.countryCode = countryCode;

    }
}

public class ArenaTopPlayerItem : BaseRankItem
{
    public Text totalWin;
    public Text remainHeart;
    public Image avatar;
    Sprite avatarTex;

    public string facebookId { get; set; }

    BraroTo.ProfileBehaviour mProfileBehaviour;

    void Start()
    {
        // Keeps the prefab's sprite so there is an avatar to pass on before any download replaces
        // it.
        avatarTex = avatar.sprite;

        mProfileBehaviour = GetComponent<BraroTo.ProfileBehaviour>();

        avatar.transform.GetComponent<Button>().onClick.AddListener(OnAvatarClick);
    }

    public void ChangeFlagCountry(string countryCode)
    {
        flagCountry.sprite = FlagManager.Instance.GetCountryFlag(countryCode);
    }

    public override void SetData(UserBase _data, RewardInfo rewardInfos, int _rank)
    {
        // The incoming data must be a PvPArenaRecord, or the cast throws.
        PvPArenaRecord data = (PvPArenaRecord)_data;

        if (data.nickname.Length > 10)
        {
            // Shortens the record's own nickname in place, so later readers of the same record
            // also see at most ten characters.
            data.nickname = data.nickname.Substring(0, 10);
        }

        nickName.text = data.nickname;

        totalWin.text = data.win.ToString();
        // The remaining hearts text is filled from the record's lose count.
        remainHeart.text = string.Format("{0}", data.lose);

        // Without a user id the row keeps its previous avatar and facebookId, and tapping it does
        // nothing if no id was ever set.
        if (!string.IsNullOrEmpty(data.userId))
        {
            facebookId = data.userId;
            Singleton<FBAvatarDownloader>.Instance.DownloadAvatar(this.avatar, data.userId);
        }

        base.SetData(_data, rewardInfos, _rank);
    }

    public void OnAvatarClick()
    {
        if (string.IsNullOrEmpty(facebookId))
            return;

        // The response's user fields are copied one by one into a new User. The sprite is read
        // again at response time so the popup gets the downloaded avatar if it has arrived.
        mProfileBehaviour.RequestData(facebookId, (GetUserScoreResponse data) =>
        {
            User playerData = new User();
            playerData.a = data.user.a;
            playerData.b = data.user.b;
            playerData.c = data.user.c;
            playerData.d = data.user.d;
            playerData.e = data.user.e;
            playerData.f = data.user.f;
            playerData.g = data.user.g;
            playerData.h = data.user.h;
            playerData.k = data.user.k;
            playerData.n = data.user.n;
            playerData.idCountry = data.user.idCountry;
            playerData.listCard = data.user.listCard;
            playerData.listMiniShip = data.user.listMiniShip;
            playerData.listSpaceShip = data.user.listSpaceShip;
            playerData.timeSpan = data.user.timeSpan;
            playerData.vip = data.user.vip;
            playerData.clanAvatar = data.user.clanAvatar;
            playerData.clanName = data.user.clanName;
            avatarTex = avatar.sprite;
            SingletonPopup<UIFriendLeaderboard>.Instance.Show(playerData, avatarTex, false, data.rankGlobal, data.rankCountry);
        });
    }
}
