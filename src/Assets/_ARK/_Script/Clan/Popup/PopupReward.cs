/*
 * Shows the current clan's avatar, name and points together with one member's reward taken from a
 * MemberRewardHistory entry.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Clan;

public class PopupReward : PopupClan
{
    public Image avatar;
    public Text txtNameClan, txtPointClan, txtTotalClanGold, txtDescription;
    public Text txtMyClanGold, txtDescriptionMyGold;

    public void Show(MemberRewardHistory memberRewardHistory)
    {
        avatar.sprite = Singleton<GAMESTATE>.Instance.GetAvatarClan(GAMESTATE.clanInfo.avatar, GAMESTATE.clanInfo.avatarVip);
        txtNameClan.text = GAMESTATE.clanInfo.name;
        txtPointClan.text = GAMESTATE.clanInfo.clanPoint.ToString();
        // The clan total is rebuilt by dividing the member's prize by their share and truncating
        // to int; a prize of 500 at rate 0.25 gives 2000, and the description below then reads
        // 25%.
        txtTotalClanGold.text = ((int)(memberRewardHistory.prize / memberRewardHistory.rate)).ToString();
        txtMyClanGold.text = memberRewardHistory.prize.ToString();
        txtDescription.text = "Total Clan's Gold";
        txtDescriptionMyGold.text = "You've got " + memberRewardHistory.rate * 100 + "% of total Clan's Gold";
        base.Show();
    }
}
