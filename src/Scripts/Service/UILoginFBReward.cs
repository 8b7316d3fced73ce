using ABIPlugins;
using UnityEngine;

// After a Facebook login from the invite offer: shows the friends' rewards not claimed yet (FaceBookLoginButton's
// tiers of 1, 3, 10 and 20 friends, PlayerPrefs GoldInvite1..4).
public class UILoginFBReward : SingletonPopup<UILoginFBReward>
{
    static readonly int[] friendTiers = { 1, 3, 10, 20 };

    public void CheckFriendReward()
    {
        int count = SingletonGame<FBManager>.Instance.countFriend;
        for (int i = 0; i < friendTiers.Length; i++)
        {
            if (count >= friendTiers[i] && PlayerPrefs.GetInt("GoldInvite" + (i + 1), 0) == 0)
            {
                Show();
                return;
            }
        }
    }
}
