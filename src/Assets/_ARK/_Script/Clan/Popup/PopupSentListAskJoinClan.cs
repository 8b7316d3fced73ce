/*
 * Shows the player's sent clan join requests in a fixed pool of row objects and settles any that
 * are no longer pending. A request with status 0 fills the row at its own index. Any other status
 * sends a cancel request, and each successful cancel refunds that fee in gold.
 */
using Clan;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupSentListAskJoinClan : PopupClan
{
    public List<JoinClanRequets> listJoinClanRequest = new List<JoinClanRequets>();
    public GameObject noReq;
    static Action<bool> tl;
    void OnEnable()
    {
        int length = listJoinClanRequest.Count;
        for (int i = 0; i < length; i++)
        {
            listJoinClanRequest[i].gameObject.SetActive(false);
        }
    }
    public void Show(List<JoinClanReq> joinClanReqs)
    {
        int length = listJoinClanRequest.Count;
        int requestJoinClanLength = joinClanReqs.Count;
        // The placeholder depends only on the list being empty, so a list with no pending requests
        // still hides it.
        if (requestJoinClanLength <= 0)
        {
            noReq.SetActive(true);
        }
        else
        {
            noReq.SetActive(false);
        }
        for (int i = 0; i < length; i++)
        {
            listJoinClanRequest[i].gameObject.SetActive(false);
        }
        // The callbacks capture this variable, so each success adds to it: refunds of 100 then 50
        // show 100, then 150.
        int refundsSum = 0;
        for (int i = 0; i < requestJoinClanLength; i++)
        {
            if (joinClanReqs[i].status == 0)
            {
                // Row i always pairs with request i, so a non-pending entry leaves its row hidden
                // and pending requests beyond the pool size are not shown.
                if (i >= length) continue;
                listJoinClanRequest[i].gameObject.SetActive(true);
                listJoinClanRequest[i].ShowInfor(joinClanReqs[i]);
            }
            else
            {
                int fee = joinClanReqs[i].fee;
                DungRequestBehaviour.mCancelSentJoin.Request(joinClanReqs[i].reqId, delegate (bool callback)
                {
                    if (!callback) return;
                    refundsSum += fee;
                    ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show("Your Clan join fees of " + refundsSum + " Gold are refunded!", null, null, string.Empty);
                    Singleton<GoldInapp>.Instance.UpdateGold(fee, CollectGold.RefundJoinClan);
                });
            }
        }
        base.Show();
    }


}
