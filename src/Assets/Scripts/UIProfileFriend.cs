/*
 * Shows a friend's profile popup from a User record and fetches the avatar through the Facebook
 * Graph API. Show fills the texts and ship sprite, then Setimagewithid requests a 128 by 128
 * picture at the path Getpicture builds. The avatar changes only when a texture arrives.
 */
using UnityEngine;
using ABIPlugins;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;
using JsonFx.Json;

public class UIProfileFriend : SingletonPopup<UIProfileFriend>
{
    public Image imgAvatar;
    public Text txtName;
    public Text txtCampaign;
    public Text txtEndless;
    public Image imgSpaceship;
    public Text txtLimit;
    public Text txtPower;
    public Text txtCombat;
    public Button btnClose;
    public List<Sprite> listSpaceship;


    // Use this for initialization
    void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
    }

    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Hide();
    }

    public void Show(User friend)
    {
        Setimagewithid(friend.k);
        string name = friend.n;
        if (friend.n.Length > 16)
        {
            name = friend.n.Substring(0, 16);
        }
        txtName.text = name;
        txtEndless.text = string.Empty + friend.b;
        txtCampaign.text = string.Empty + friend.c + string.Empty;
        // The ship index is raised to at least 3 on the passed object itself, then used one-based:
        // h 4 shows listSpaceship[3].
        if (friend.h < 3)
        {
            friend.h = 3;
        }
        imgSpaceship.sprite = listSpaceship[friend.h - 1];
        txtLimit.text = string.Empty + (friend.f + 10);
        // With g 5 and h 4 this shows 5 + 10 + 4 - 3 = 16.
        txtPower.text = string.Empty + (friend.g + 10 + friend.h - 3);
        txtCombat.text = friend.e + "000";
        Show();
    }


    public void Setimagewithid(string id)
    {
        FB.API(Getpicture(id, 128, 128), HttpMethod.GET, delegate (IGraphResult result)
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
                // The rect is fixed at 128 by 128, matching the requested width and height.
                imgAvatar.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
            }
        }, null);
    }

    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Id "42" with width and height 128 yields "/42/picture?g&width=128&height=128"; with no
        // options, the bare path is returned.
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += onlyURL ? "&redirect=false" : "";
        if (query != "")
        {
            url = url + "?g" + query;
        }
        return url;
    }
}
