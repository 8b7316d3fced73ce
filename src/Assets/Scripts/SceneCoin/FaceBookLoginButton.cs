/*
 * Drives a Facebook login and invite button with four friend-count reward tiers paid in gold.
 * OnEnable rebuilds the tier images from FBManager's login state, its friend count and the
 * PlayerPrefs claim flags, and arms checkget for each tier that is reached but not yet claimed.
 * The four claim buttons' EventClickButton events route to Claim1 through Claim4, which pay only
 * an armed tier and store the claim. Clicking this button logs in or sends invites, and Update
 * changes the button image once a login started here has completed.
 */
using UnityEngine;
using ABIPlugins;
using Firebase.Analytics;

public class FaceBookLoginButton : MonoBehaviour {
    public SoundFollow soundClick;
    bool check;
    /// <summary>
    /// Claimable flags for tiers 0 to 3. Each OnEnable clears them and sets them only for tiers
    /// that are reached and not yet recorded in PlayerPrefs, so repeated presses of one claim
    /// button pay at most once.
    /// </summary>
    bool[] checkget = new bool[4];
    public TextMesh coutFriend;
    public ImageChange[] listGold;
    public EventClickButton[] claimGold;
    public GameObject  goldFB;

	void Start () {
        if (PlayerPrefs.GetInt("FirstLoginFB", 0) == 0)
            goldFB.SetActive(true);
        else
            goldFB.SetActive(false);
	}

    void OnEnable()
    {
        // Image 2 stays on a claim button whose tier is not reached, or when logged out. The
        // branches below overwrite it with 1 for claimable or 0 for claimed.
        claimGold[0].gameObject.GetComponent<ImageChange>().ChangeImage(2);
        claimGold[1].gameObject.GetComponent<ImageChange>().ChangeImage(2);
        claimGold[2].gameObject.GetComponent<ImageChange>().ChangeImage(2);
        claimGold[3].gameObject.GetComponent<ImageChange>().ChangeImage(2);

        // The handlers are added here and removed in OnDisable, so each enable leaves exactly one
        // handler on each button.
        claimGold[0].OnClickButton += Claim1;
        claimGold[1].OnClickButton += Claim2;
        claimGold[2].OnClickButton += Claim3;
        claimGold[3].OnClickButton += Claim4;

        checkget[0] = false;
        checkget[1] = false;
        checkget[2] = false;
        checkget[3] = false;

        if (FBManager.Instance.isLogin)
        {
            gameObject.GetComponent<ImageChange>().ChangeImage(1);
            int count = FBManager.Instance.countFriend;
            coutFriend.text = count + string.Empty;
            // The first enable while logged in grants 1000 gold once and sets FirstLoginFB, which
            // Start also reads to decide whether goldFB shows.
            if (PlayerPrefs.GetInt("FirstLoginFB", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstLoginFB", 1);
                Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.InviteFriends);
            }
               
            // Tiers unlock at 1, 3, 10 and 20 friends. With a count of 5, tiers 0 and 1 are
            // reached, while tiers 2 and 3 keep claim image 2 and stay unarmed.
            if (count >= 1)
            {
                listGold[0].ChangeImage(1);
                if (PlayerPrefs.GetInt("GoldInvite1", 0) == 0)
                {
                    claimGold[0].gameObject.GetComponent<ImageChange>().ChangeImage(1);
                    checkget[0] = true;
                }
                else
                    claimGold[0].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            }
            if (count >= 3)
            {
                listGold[1].ChangeImage(1);
                if (PlayerPrefs.GetInt("GoldInvite2", 0) == 0)
                {
                    claimGold[1].gameObject.GetComponent<ImageChange>().ChangeImage(1);
                    checkget[1] = true;
                }
                else
                    claimGold[1].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            }
            if (count >= 10)
            {
                listGold[2].ChangeImage(1);
                if (PlayerPrefs.GetInt("GoldInvite3", 0) == 0)
                {
                    claimGold[2].gameObject.GetComponent<ImageChange>().ChangeImage(1);
                    checkget[2] = true;
                }
                else
                    claimGold[2].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            }
            if (count >=20)
            {
                listGold[3].ChangeImage(1);
                if (PlayerPrefs.GetInt("GoldInvite4", 0) == 0)
                {
                    claimGold[3].gameObject.GetComponent<ImageChange>().ChangeImage(1);
                    checkget[3] = true;
                }
                else
                    claimGold[3].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            }
            
        }
        else
        {
            gameObject.GetComponent<ImageChange>().ChangeImage(0);
            coutFriend.text = "0";
            listGold[0].ChangeImage(0);
            listGold[1].ChangeImage(0);
            listGold[2].ChangeImage(0);
            listGold[3].ChangeImage(0);
        }
    }

    void OnDisable()
    {
        claimGold[0].OnClickButton -= Claim1;
        claimGold[1].OnClickButton -= Claim2;
        claimGold[2].OnClickButton -= Claim3;
        claimGold[3].OnClickButton -= Claim4;
    }

    void Claim1()
    {
        if (checkget[0])
        {
            // Tier rewards are 1000, 5000, 20000 and 50000 gold. The analytics value is the amount
            // in thousands, so this tier logs 1.
            Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.InviteFriends);
            checkget[0] = false;
            claimGold[0].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            // The GoldInvite pref makes the claim permanent: later OnEnable calls show image 0 and
            // leave this tier unarmed.
            PlayerPrefs.SetInt("GoldInvite1", 1);
            FirebaseAnalytics.LogEvent("FbInvite", "Gold", 1);
        }
    }
    void Claim2()
    {
        if (checkget[1])
        {
            Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.InviteFriends);
            checkget[1] = false;
            claimGold[1].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            PlayerPrefs.SetInt("GoldInvite2", 1);
            FirebaseAnalytics.LogEvent("FbInvite", "Gold", 5);
        }
    }
    void Claim3()
    {
        if (checkget[2])
        {
            Singleton<GoldInapp>.Instance.UpdateGold(20000, CollectGold.InviteFriends);
            checkget[2] = false;
            claimGold[2].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            PlayerPrefs.SetInt("GoldInvite3", 1);
            FirebaseAnalytics.LogEvent("FbInvite", "Gold", 20);
        }
    }
    void Claim4()
    {
        if (checkget[3])
        {
            Singleton<GoldInapp>.Instance.UpdateGold(50000, CollectGold.InviteFriends);
            checkget[3] = false;
            claimGold[3].gameObject.GetComponent<ImageChange>().ChangeImage(0);
            PlayerPrefs.SetInt("GoldInvite4", 1);
            FirebaseAnalytics.LogEvent("FbInvite", "Gold", 50);
        }
    }

	void Update () {
        // check is set only by a login attempt from this button. When FBManager then reports a
        // login, the image changes to 1 once, but the friend count and tiers refresh only on the
        // next OnEnable.
        if (FBManager.Instance.isLogin && check)
        {
            gameObject.GetComponent<ImageChange>().ChangeImage(1);
            check = false;
        }
	}

    public void OnMouseEnter()
    {
        // This sets an absolute scale of 1.1 rather than multiplying, and OnMouseExit resets the
        // scale to one, so the object's base scale is taken to be one.
        gameObject.transform.localScale = Vector3.one * 1.1f;
    }

    public void OnMouseExit()
    {
        gameObject.transform.localScale = Vector3.one;
    }

    public void OnMouseUpAsButton()
    {
        soundClick.PlaySound();

        // When logged in, the click sends invites. Otherwise it starts a login with an empty
        // callback, and Update picks up the result through check.
        if (FBManager.Instance.isLogin)
        {
            FBManager.Instance.Invitefriend();
        }
        else
        {            
            FBManager.Instance.OnLoginClick(delegate(bool callback) { });
            check = true;
        }
    }
}
