/*
 * Fills one endless-mode leaderboard row from GAMESTATE.ENDLESS, using the 1-based rank to choose
 * the entry. The row gets the entry's name, highest wave, a time string and a country flag. A
 * Facebook profile picture is fetched asynchronously through FB.API, using a path built by
 * Getpicture.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;
using Facebook.Unity;
using UnityEngine.Networking;

public class Endless : MonoBehaviour
{
    public UserEndless thisUser;
    public int rank;
    public Text time;
    public Text highWave;
    public Text name;
    public Image avatar;
    public Image Flag;
    // Start is called before the first frame update
    void Start()
    {
        // Rank is 1-based: rank 1 reads element 0, so rank must lie between 1 and the list count.
        thisUser = GAMESTATE.ENDLESS[rank-1];
        name.text = thisUser.name;
        highWave.text = thisUser.hightWave.ToString();
        Setimagewithid(thisUser.id);
        time.text = ReturnTime(thisUser.Second);
        Flag.sprite = TSingleton<FlagManager>.Instance.GetCountryFlag(thisUser.idCountry);
    }

    public string ReturnTime(int second)
    {
            // Only the Hours, Minutes and Seconds parts are printed, and hours are not padded. For
            // example, 3725 s gives "1:02:05", and whole days are dropped.
            System.TimeSpan t = System.TimeSpan.FromSeconds(second);
            var Result = string.Format("{0}:{1:D2}:{2:D2}",   t.Hours, t.Minutes, t.Seconds);
            return Result;
        
    }

    
    public void Setimagewithid(string id)
    {
        FB.API(Endless.Getpicture(id, 111, 111), HttpMethod.GET, result =>
        {

            // On an error or a missing texture, the message is logged and the avatar keeps its
            // current sprite.
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + id);
                return;
            }

            if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }

            if (result.Texture != null)
            {
                // The sprite rect is 111×111 pixels, the same size the picture URL requests.
                avatar.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 111, 111), new Vector2(0.5f, 0.5f));
            }
        });
    }

    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Example: Getpicture("42", 111, 111) returns "/42/picture?g&width=111&height=111". Each
        // option adds an "&" part, and "?g" is prepended only when at least one part exists, so
        // with no options the bare path is returned.
        var url = string.Format("/{0}/picture", facebookID);

        var query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += onlyURL ? "&redirect=false" : "";

        if (query != "")
        {
            url += "?g" + query;
        }

        return url;

    }

}
