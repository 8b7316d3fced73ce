using UnityEngine;
using UnityEngine.UI;

// The end-of-game gold total as it doubles: after a x2 video (the gold made, then twice it) or at once for an
// owner of the x2 gold pack (half the gold made, then all of it).
public class GoldDoubleView : Singleton<GoldDoubleView>
{
    public Animator anim;
    public Text txtGold;

    public void RunDouble()
    {
        anim.SetTrigger("Run");
        txtGold.text = (GameManager.goldMake * 2).ToString("n0");
    }

    public void AutoRunDouble()
    {
        anim.SetTrigger("Run");
        txtGold.text = GameManager.goldMake.ToString("n0");
    }
}
