using System.Collections.Generic;
using UnityEngine;

// The legacy leaderboard's list: its rows show the global top or the Facebook friends.
public class demo : MonoBehaviour
{
    public leaderboad[] rows;

    public void loadlistall()
    {
        Load(GAMESTATE.USall);
    }

    public void loadfrface()
    {
        Load(GAMESTATE.friend);
    }

    private void Load(List<User> users)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(i < users.Count);
            if (i < users.Count)
            {
                rows[i].profile = users[i];
                rows[i].show();
            }
        }
    }
}
