/*
 * Fills a fixed pool of member rows from member data in list order, passing each row its index so
 * it can show a rank, and hides the rows that have no entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Clan;

public class HandleListMemberInfor : MonoBehaviour
{
    public List<ShowMemberInfor> listMember;

    /// <summary>
    /// With at least as many entries as rows, every row is shown and the surplus is ignored; with
    /// fewer, e.g. 5 rows and 2 members, rows 2 to 4 are hidden.
    /// </summary>
    public void ShowList(List<MemberInfo> listMemberInfor)
    {
        int num = listMember.Count;
        int num2 = listMemberInfor.Count;
        if (num2 >= num)
        {
            for (int i = 0; i < num; i++)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowUi(listMemberInfor[i],i);
            }
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                if (i < num2)
                {
                    listMember[i].gameObject.SetActive(true);
                    listMember[i].ShowUi(listMemberInfor[i], i);
                }
                else
                {
                    listMember[i].gameObject.SetActive(false);
                }

            }
        }
    }
}
