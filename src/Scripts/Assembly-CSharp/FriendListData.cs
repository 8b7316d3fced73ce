/*
 * Holds friend chat users and returns their sender IDs as an array in list order; an empty list
 * gives an empty array.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendListData  {
    public List<ChatUserData> friendsList = new List<ChatUserData> ();


    public string[] FriendListString()
    {
        string[] list = new string[friendsList.Count];
        for(int i = 0; i < friendsList.Count; i++)
        {
            list[i] = friendsList[i].SenderID;
        }

        return list;
    }


}
