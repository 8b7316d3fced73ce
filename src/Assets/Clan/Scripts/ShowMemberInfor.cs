/*
 * Renders one clan member row and offers leader actions on it. ShowUi stores the member and starts
 * an asynchronous Facebook Graph request for the profile picture. It fills name, points, gold and
 * rank, shows the leader badge on the leader's row, and shows the expel and transfer buttons only
 * when the local player leads and the row is someone else. Those buttons open a confirm dialog
 * whose confirmation sends the request behind a waiting popup, and callbacks close it. Clicking
 * the avatar opens the member's profile.
 */
using UnityEngine;
using UnityEngine.UI;
using Clan;
using Facebook.Unity;
using ABIPlugins;

public class ShowMemberInfor : MonoBehaviour
{
    public Image avatar;
    public Text name;
    public Text point;
    public Text gold;
    public Text top;
    public Image leader;
    /// <summary>
    /// Rows without tranfer skip the button logic in ShowUi, which then leaves kich untouched as
    /// well.
    /// </summary>
    public Button kich, tranfer;
    Button btnAvatar;
    MemberInfo member;
    void Start()
    {
        if (kich != null)
        {
            // Kich runs only through the dialog's confirm callback, never straight from the click.
            kich.onClick.AddListener(() => { 
                SingletonPopup<DialogConfirm>.Instance.Show("Are you sure want to expel this member?", Kich);
           });
        }
        if (tranfer != null)
        {
            tranfer.onClick.AddListener(() => {
                SingletonPopup<DialogConfirm>.Instance.Show("Are you sure you want to transfer your leadership to another?", Comission);
           });
        }
            // The avatar object must carry a Button component, since it is fetched here without a
            // null check.
            avatar.gameObject.GetComponent<Button>().onClick.AddListener(ClicKAvatar);
    }

    public void ClicKAvatar()
    {
        // Uses the member stored by ShowUi, so ShowUi must have run before a click. The profile
        // popup opens only when the response carries a user, and it reuses the current avatar
        // sprite.
        DungRequestBehaviour.mProfileBehaviour.RequestData(member.userId, delegate (BraroTo.Message.Impl.GetUserScoreResponse callBack)
        {
            if (callBack.user != null)
            {
                User user = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(callBack.user);
                SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, avatar.sprite, false, callBack.rankGlobal,callBack.rankCountry);
            }
        });
    }
    public  void ShowUi(MemberInfo memberInfor,int _top)
    {
        member = memberInfor;
        Setimagewithid(memberInfor.userId);
        name.text = memberInfor.name;
        point.text = member.point.ToString("N0");
        gold.text = member.gold.ToString("N0");
        if (top != null)
        {
            top.text = (_top + 1).ToString();
        }
        // The badge compares the row's userId with the leader id held in GAMESTATE.
        if (GAMESTATE.idLeader == member.userId)
        {
            leader.gameObject.SetActive(true);
        }
        else
        {
            leader.gameObject.SetActive(false);
        }
        if (tranfer != null)
        {
            // Only the leader sees the buttons, and never on their own row. A leader viewing
            // another member sees both, a leader viewing self sees neither, and a non-leader sees
            // neither.
            if (GAMESTATE.user_id == GAMESTATE.idLeader)
            {
                if (memberInfor.userId != GAMESTATE.user_id)
                {
                    tranfer.gameObject.SetActive(true);
                    kich.gameObject.SetActive(true);
                }
                else
                {
                    tranfer.gameObject.SetActive(false);
                    kich.gameObject.SetActive(false);
                }
            }
            else
            {
                tranfer.gameObject.SetActive(false);
                kich.gameObject.SetActive(false);
            }
        }
    }
    public void Setimagewithid(string id)
    {
        Debug.Log("LoadFriendImg: No Texture returned" + id);
        // Requests 111 by 111 and cuts the sprite from a 111 by 111 rect at the texture origin, so
        // the texture must be at least that large; an error or missing texture keeps the current
        // sprite.
        FB.API(Getpicture(id, 111, 111, null, false), HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error != null)
            {
                return;
            }

            if (result.Texture == null)
            {
                return;
            }
            if (result.Texture != null)
            {
                avatar.sprite = Sprite.Create(result.Texture, new Rect(0f, 0f, 111f, 111f), new Vector2(0.5f, 0.5f));
            }

        });
    }
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Builds a Graph API path; e.g. Getpicture("123", 111, 111) gives
        // "/123/picture?g&width=111&height=111".
        string query = string.Format("/{0}/picture", facebookID);
        string wi = width != null ? "&width=" + width.ToString() : string.Empty;
        wi += height != null ? "&height=" + height.ToString() : string.Empty;
        wi += type != null ? "&type=" + type : string.Empty;
        if (onlyURL)
        {
            wi += "&redirect=false";
        }
        // With no width, height, type or redirect option, the path is returned with no query
        // string.
        if (wi != string.Empty)
        {
            query = query + "?g" + wi;
        }
        return query;
    }
    public void Kich()
    {
        Debug.Log("kich Action");
        // The waiting popup opens before the request. CallbackKich closes it only on success,
        // while Callback closes it with the string it receives.
        SingletonPopup<UIWating>.Instance.Show(); DungRequestBehaviour.mKichMember.Request(member.userId, CallbackKich, Callback);
    }
    public void Comission()
    {
        Debug.Log("Comission Action");
        SingletonPopup<UIWating>.Instance.Show(); DungRequestBehaviour.mRelinquishLeader.Request(member.userId, CallbackComission, Callback);
    }

    void CallbackKich(bool result)
    {
        Debug.Log("Kich Call BACk" + result);
        if (result)
        {
            SingletonPopup<UIWating>.Instance.Hide("Done");
            Singleton<AnalysticManager>.Instance.KichUserClan();
            // After a successful expel only this row is hidden; the list is not refilled here.
            gameObject.SetActive(false);
        }
    } 
    void CallbackComission(bool result)
    {
        Debug.Log("Comission Call BACk" + result);
        if (result)
        {
            // On success the view is left with BackAction before the popup closes, and InitClan is
            // called last.
            Singleton<ClanHomeManager>.Instance.BackAction();
            SingletonPopup<UIWating>.Instance.Hide("Done");
            Singleton<AnalysticManager>.Instance.TranferLeaderClan();
            Singleton<DungRequestBehaviour>.Instance.InitClan();
        }
    }

    void Callback(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result);
    }
}
