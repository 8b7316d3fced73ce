/*
 * Shows one row of a friend leaderboard and opens a profile popup when its avatar is clicked.
 * Start caches the starting avatar sprite, fills the row number, wires the avatar button and finds
 * the ProfileBehaviour on the same object. OnAvatarClick then asks that component for the user's
 * data by facebookId and passes a copy to UIFriendLeaderboard.
 */
using System.Collections.Generic;
using BraroTo;
using ABIPlugins;
using BraroTo.Message.Impl;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerElement : MonoBehaviour
{
    public string facebookId { get; set; }

    public int id;
    public Text txtNumber;
    public Text txtName;
    public Text txtPointPVP;
    public Image imgAvatar;
    public Image imgRank;
    public List<Image> imgStar;

    [SerializeField]
    private Sprite avatarTex;

    ProfileBehaviour mProfileBehaviour;

    #region UNITY_METHOD

    void Start()
    {
        // The sprite in place at Start is the placeholder that ResetAvatar restores after a loaded
        // picture has been shown.
        avatarTex = imgAvatar.sprite;
        if (txtNumber != null)
        {
            txtNumber.text = id.ToString();
        }
        // The avatar image must carry a Button for clicks to reach OnAvatarClick.
        imgAvatar.GetComponent<Button>().onClick.AddListener(() => { OnAvatarClick(); });

        mProfileBehaviour = GetComponent<ProfileBehaviour>();
    }
    #endregion

    public void ResetAvatar()
    {
        imgAvatar.sprite = avatarTex;
    }

    public void OnAvatarClick()
    {
        Debug.Log("A");
        // A row without a facebookId cannot be looked up, so the click does nothing.
        if (string.IsNullOrEmpty(facebookId))
        {
            return;
        }
        Debug.Log("Loading profile ..... " + facebookId);
        mProfileBehaviour.RequestData(facebookId, (data) =>
        {
            // data is null after a request error or a non-zero status, and in that case no popup
            // opens.
            if (data != null)
            {
                // Fields are copied one by one into a new User rather than passing along the
                // response's own user object.
                User user = new User();
                user.a = data.user.a;
                user.b = data.user.b;
                user.c = data.user.c;
                user.d = data.user.d;
                user.e = data.user.e;
                user.f = data.user.f;
                user.g = data.user.g;
                user.h = data.user.h;
                user.k = data.user.k;
                user.n = data.user.n;
                user.pvpPoint = data.user.pvpPoint;
                user.idCountry = data.user.idCountry;
                user.listCard = data.user.listCard;
                user.listMiniShip = data.user.listMiniShip;
                user.listSpaceShip = data.user.listSpaceShip;
                user.timeSpan = data.user.timeSpan;
                user.vip = data.user.vip;
                Debug.Log("Loading profile completed " + facebookId);
                UIFriendLeaderboard.Instance.Show(user, imgAvatar.sprite, false, data.rankGlobal, data.rankCountry);
            }
        });
    }
}
