/*
 * Fills a fixed pool of ShowRequestJoinClan rows with incoming join requests and then opens the
 * popup; an empty list shows the noReq placeholder instead.
 */
using Clan;
using System.Collections.Generic;
using UnityEngine;

public class PopupListAskJoinClan : PopupClan
{
    public GameObject noReq;
    public List<ShowRequestJoinClan> listMember;

    public void Show(List<JoinClanReq> joinClanReqs)
    {
        int length = listMember.Count;
        int memberReqsLength = joinClanReqs.Count;
        if (memberReqsLength <= 0)
        {
            noReq.SetActive(true);
        }
        else
        {
            noReq.SetActive(false);
        }
        for (int i = 0; i < length; i++)
        {
            listMember[i].gameObject.SetActive(false);
        }
        // Only as many requests as there are rows are shown: with 5 rows and 8 requests the first
        // 5 appear and the rest are dropped, and with 8 rows and 3 requests rows 3 to 7 stay
        // hidden.
        if (length < memberReqsLength)
        {
            for (int i = 0; i < length; i++)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowInfor(joinClanReqs[i]);
            }
        }
        else
        {
            for (int i = 0; i < memberReqsLength; i++)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowInfor(joinClanReqs[i]);
            }
        }
        base.Show();
    }
}
