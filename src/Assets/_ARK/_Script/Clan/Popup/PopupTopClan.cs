/*
 * Opens the top-clan popup after handing the clan list to HandleListClanInfor to build its rows.
 */
using Clan;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupTopClan : PopupClan
{
    public HandleListClanInfor listClan; 
    public void Show (List<ClanInfo> listClanInfor)
    {
        listClan.ShowList(listClanInfor);
        base.Show();
    }

}
