/*
 * Shows a clan's details in a popup. ShowInfor copies a full clan info response into the labels,
 * avatar and member list and then shows the popup. The close button added in Start plays a click
 * sound and hides it.
 */
using UnityEngine;
using ABIPlugins;
using Clan;
using UnityEngine.UI;

public class UIClanInfor : SingletonPopup<UIClanInfor> {
    [Header("Clan")]
    public Text clanName;
    public Image clanAvatar;
    public Text rank;
    public Text leader;
    public Text descriptions;
    public Text point;
    public Text member;
    public Text joinFee;
    public Text reqLevel;
    public _2dxFX_Shiny_Reflect effect;

    [Header("Members")]
    public HandleListMemberInfor handlerListClanInfor;
    public Button close;
    void Start()
	{
        close.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
            Hide();
        });
	}


    public void ShowInfor(ReadFullClanInfoResponse data)
    {
        clanName.text = data.clan.name;
        clanAvatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(data.clan.avatar, data.clan.avatarVip);
        // The shiny reflect effect runs only for avatars with a nonzero avatarVip.
        if (data.clan.avatarVip == 0)
        {
            effect.enabled = false;
        } else
        {
            effect.enabled = true;
        }
        rank.text = data.clanRank;
        descriptions.text = data.clan.description;
        point.text = data.clan.clanPoint.ToString("N0");
        reqLevel.text = data.clan.reqLevel.ToString();
        // Shown as member count over capacity, for example "12/30".
        member.text = data.clan.memberCount.ToString() + "/" + data.clan.maxSize;
        leader.text = data.leaderName;
        handlerListClanInfor.ShowList(data.members);
        Show();
    }
}
