/*
 * Fills a fixed pool of clan rows from clan data in list order. Each row that has a matching entry
 * is activated and given that entry and its index. Rows beyond the data are hidden, and
 * ResetListClan hides every row.
 */
using System.Collections.Generic;
using UnityEngine;
using Clan;

public class HandleListClanInfor : MonoBehaviour
{
    public List<ShowClanInfor> listClan=new List<ShowClanInfor>();
     public void ResetListClan()
    {
        int num = listClan.Count;
        for (int i = 0; i < num; i++)
        {
            listClan[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Entries beyond the pool size are dropped. With 10 rows and 3 clans, rows 0 to 2 are shown
    /// and rows 3 to 9 hidden; with 10 rows and 15 clans, all 10 rows show the first 10 clans.
    /// </summary>
    public void ShowList(List<ClanInfo> listClanInfor)
    {
        int num = listClan.Count;
        int num2 = listClanInfor.Count;
        if (num2 >= num)
        {
            for (int i = 0; i < num; i++)
            {
                listClan[i].gameObject.SetActive(true);
                listClan[i].ShowUi(listClanInfor[i],i);
            }
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                if (i < num2)
                {
                    listClan[i].gameObject.SetActive(true);
                    listClan[i].ShowUi(listClanInfor[i], i);
                }
                else
                {
                    listClan[i].gameObject.SetActive(false);
                }

            }
        }
    }
}
