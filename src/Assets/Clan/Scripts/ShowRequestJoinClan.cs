/*
 * Shows one incoming request to join the player's clan, with the applicant's name, cp value and
 * Facebook picture, and answers it. Accept and Reject send the same request with the reqId stored
 * by ShowInfor and a true or false flag, behind a waiting popup. A successful bool callback or any
 * string callback hides the row. The picture helpers work the same way as in ShowMemberInfor.
 */
using UnityEngine;
using UnityEngine.UI;
using Clan;
using Facebook.Unity;
using ABIPlugins;

public class ShowRequestJoinClan : MonoBehaviour
{
    [Header("Infor")]
    public Text name;
    public Text cp;
    public  Image avatar;
    public Button btnAccept;
    public Button btnReject;
    JoinClanReq req;
    private void Start()
    {
        btnAccept.onClick.AddListener(Accept);
        btnReject.onClick.AddListener(Reject);
    }
    public void ShowInfor(JoinClanReq joinClanReq)
    {
        // Stored so Accept and Reject can send its reqId later; both buttons need ShowInfor to
        // have run first.
        req = joinClanReq;
        name.text = joinClanReq.name;
        cp.text = joinClanReq.cp.ToString();
        Setimagewithid(joinClanReq.userId);
    }
    void Reject()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The analytics event is sent right after the request is issued, before any result
        // arrives.
        SingletonPopup<UIWating>.Instance.Show();DungRequestBehaviour.mApproveJoinClan.Request(req.reqId, false, callback, callback);
        Singleton<AnalysticManager>.Instance.HanddlerRequestJoinClan(false);
    }
    void Accept()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UIWating>.Instance.Show(); DungRequestBehaviour.mApproveJoinClan.Request(req.reqId, true, callback, callback);
        Singleton<AnalysticManager>.Instance.HanddlerRequestJoinClan(true);
    }

    public void Setimagewithid(string id)
    {
        Debug.Log("LoadFriendImg: No Texture returned"+id);
        // Loads a 111 by 111 picture asynchronously; an error or empty texture keeps the current
        // avatar sprite.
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
        // e.g. id "42" with width 111 and height 111 gives "/42/picture?g&width=111&height=111";
        // with no options the path stays bare.
        string query = string.Format("/{0}/picture", facebookID);
        string wi = width != null ? "&width=" + width.ToString() : string.Empty;
        wi += height != null ? "&height=" + height.ToString() : string.Empty;
        wi += type != null ? "&type=" + type : string.Empty;
        if (onlyURL)
        {
            wi += "&redirect=false";
        }
        if (wi != string.Empty)
        {
            query = query + "?g" + wi;
        }
        return query;
    }
    /// <summary>
    /// Bool overload: on true it closes the popup and hides the row; on false it does nothing here.
    /// </summary>
    void callback(bool result)
    {
        if (result)
        {
            SingletonPopup<UIWating>.Instance.Hide();
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// String overload: it hides the row first, then closes the popup showing the given text.
    /// </summary>
    void callback(string result)
    {
        gameObject.SetActive(false);
        SingletonPopup<UIWating>.Instance.Hide(result);
    }
}
