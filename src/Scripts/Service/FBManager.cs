/*
 * Connects the game to the Facebook SDK and AppsFlyer. A login, either resumed in Start or run
 * through login and AuthCallback, leads to getinfo. getinfo's GetInfoCallback fills GAMESTATE with
 * the profile and friends, requests server scores, may transfer a stored account, may start a
 * save-sync check, and then calls the stored actionOnClick. EndCode packs the player's best ship
 * and progress into a 32-bit code using Convert10to2. GetScoreCallback unpacks scores with the
 * same layout using Convert2to10. Other members post or delete scores, share screenshots or
 * Android text intents, and send app requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ABIPlugins;
using Facebook.Unity;
using Localization;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FBManager : SingletonGame<FBManager>
{
    /// <summary>
    /// These inspector switches are read only in Start, so changing them afterwards has no effect.
    /// </summary>
    public bool InitFacebook;
    public bool InitAdFlyer;
    public string googleProject;
    public RenderTexture sceneShot;

    [Header("AdFlyer Settings")]
    public string adFlyerKey;

    public int countFriend;
    /// <summary>
    /// Set once a login completes or an existing session is resumed; while it is true, OnLoginClick
    /// returns early.
    /// </summary>
    public bool isLogin;
    /// <summary>
    /// Holds the binary string built by the last EndCode call: 32 characters, from fields of 4, 3,
    /// 2, 7, 8 and 8 bits.
    /// </summary>
    public string bitData;

    /// <summary>
    /// Set true by GetScoreCallback the first time it receives a non-empty score list.
    /// </summary>
    private bool checkGet;
    private QueryLeaderBoardFriendBehaviour dataLeaderboardFriend;
    /// <summary>
    /// Invoked with true at the end of a successful GetInfoCallback; Start stores null here when it
    /// resumes an existing session.
    /// </summary>
    private Action<bool> actionOnClick;
    /// <summary>
    /// Stored by LoginPushlishAction and called by FBLoginRs with whether the publish permission is
    /// present.
    /// </summary>
    private Action<bool> pushlishAction;
    /// <summary>
    /// Stored by getinfo and called with true by GetInfoCallback once the profile has been
    /// processed.
    /// </summary>
    private Action<bool> actionTest;

    private void Start()
    {
        GameObject holder = new GameObject();
        holder.transform.SetParent(gameObject.transform);
        // The holder is parented to this object so the query component shares its lifetime;
        // GetInfoCallback uses it to query the friend leaderboard.
        dataLeaderboardFriend = holder.AddComponent<QueryLeaderBoardFriendBehaviour>();

        if (InitFacebook)
        {
            if (FB.IsInitialized)
            {
                FB.LogAppEvent("fb_mobile_activate_app");
                FB.ActivateApp();
                if (FB.IsLoggedIn)
                {
                    // With an existing session, OnLoginClick goes straight to getinfo and EndCode
                    // without showing a login dialog.
                    OnLoginClick(null);
                }
            }
            else
            {
                // Same activation as the branch above, deferred until the SDK finishes
                // initializing.
                FB.Init(() =>
                {
                    FB.LogAppEvent("fb_mobile_activate_app");
                    FB.ActivateApp();
                    if (FB.IsLoggedIn)
                    {
                        OnLoginClick(null);
                    }
                });
            }
        }

        if (InitAdFlyer)
        {
            AppsFlyer.setAppsFlyerKey(adFlyerKey);
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.setCollectIMEI(false);
            AppsFlyer.init(adFlyerKey);
            AppsFlyer.trackAppLaunch();
        }
    }

    public void AppsFlyerTrackEvent(string name)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent(name, eventValues);
    }

    public void PutEventFB(string appevent, float value = 0f, Dictionary<string, object> des = null)
    {
    }

    public void PushPurchaseEventFB(float price, string currencyCode, string sku, string des)
    {
    }

    public static bool HavePublishActions
    {
        get
        {
            // True only when logged in and the current access token lists the publish_actions
            // permission; the setter does nothing.
            return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
        }
        private set
        {
        }
    }

    public int EndCode()
    {
        // Scans ship slots 1 to 10 and keeps the highest slot whose pref equals 1; if no slot is
        // set, ship 3 is used.
        int bestShip = 3;
        for (int i = 1; i <= 10; i++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0) == 1)
            {
                bestShip = i;
            }
        }

        // Example: ship 5 gives 0101 and level 10 gives 0001010; combat power is stored in
        // hundreds. Values wider than their field keep only their low bits. A ship of 8 or more
        // sets the top bit, so the returned int is negative.
        bitData = string.Empty;
        bitData += Convert10to2(bestShip, 4);
        bitData += Convert10to2(PlayerPrefs.GetInt("PowerUpShip" + bestShip, 0), 3);
        bitData += Convert10to2(PlayerPrefs.GetInt("LimitPower" + bestShip, 0), 2);
        bitData += Convert10to2(PlayerPrefs.GetInt("Level", 1), 7);
        bitData += Convert10to2(AchivermentManager.maxStagePassEndless, 8);
        bitData += Convert10to2(PlayerPrefs.GetInt("CombatPower", 0) / 100, 8);
        return Convert2to10(bitData);
    }

    public void OnLoginClick(Action<bool> actionOnClick)
    {
        Debug.Log("vai ca null");
        // The callback is replaced before the early return, so a GetInfoCallback that is still
        // pending or that runs later calls the newest one.
        this.actionOnClick = actionOnClick;
        if (isLogin)
        {
            return;
        }

        Debug.Log("OnLoginClick" + HavePublishActions);
        if (FB.IsLoggedIn)
        {
            Debug.Log("IsLoginDoneWithPublishAction");
            getinfo(callback => { });
            // EndCode runs as soon as getinfo sends its request, so bitData is built from local
            // prefs rather than from the fetched profile.
            EndCode();
            isLogin = true;
        }
        else
        {
            // When not logged in, the read-permission dialog runs and AuthCallback finishes the
            // flow.
            login();
        }
    }

    public void login()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("user_friends");
        // The result arrives later in AuthCallback, but the analytics call below runs immediately,
        // before the user answers the dialog.
        FB.LogInWithReadPermissions(permissions, AuthCallback);
        Singleton<AnalysticManager>.Instance.FacebookLogin();
    }

    /// <summary>
    /// Treats any nonzero digit as 1 and weights it by its position from the right; for example,
    /// "101" gives 4 | 1 = 5. A non-digit character makes int.Parse throw.
    /// </summary>
    public int Convert2to10(string binary)
    {
        int result = 0;
        for (int i = 0; i <= binary.Length - 1; i++)
        {
            int digit = int.Parse(binary[i].ToString());
            if (digit != 0)
            {
                result |= 1 << (binary.Length - 1 - i);
            }
        }
        return result;
    }

    /// <summary>
    /// Collects remainders least significant first and reverses them. It then left-pads with zeros
    /// to dodai characters, or keeps only the last dodai digits when the number is longer. Example:
    /// 5 with dodai 4 gives 0101; 10 with dodai 3 gives 1010 cut to 010; 0 gives 0 padded.
    /// </summary>
    public string Convert10to2(int value, int dodai)
    {
        char[] bits = new char[dodai];
        string reversedDigits = string.Empty;
        do
        {
            int remainder = value % 2;
            value /= 2;
            reversedDigits += remainder.ToString();
        }
        while (value > 0);

        char[] digits = reversedDigits.ToCharArray();
        int length = digits.Length;
        Array.Reverse(digits);
        for (int i = 0; i < dodai; i++)
        {
            if (i < dodai - length)
            {
                bits[i] = '0';
            }
            else
            {
                bits[i] = digits[i - (dodai - length)];
            }
        }
        return new string(bits);
    }

    public void LoginPushlishAction(Action<bool> pushlishAction)
    {
        this.pushlishAction = pushlishAction;
        List<string> permissions = new List<string>();
        permissions.Add("publish_actions");
        // FBLoginRs reports only whether publish_actions is present afterwards, whatever the login
        // result itself was.
        FB.LogInWithPublishPermissions(permissions, FBLoginRs);
    }

    private void AuthCallback(ILoginResult result)
    {
        // Success is judged from the SDK's logged-in state rather than from the result object; a
        // cancelled or failed login clears isLogin.
        if (FB.IsLoggedIn)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            foreach (string permission in token.Permissions)
            {
                Debug.Log(permission);
            }

            getinfo(callback => { });
            EndCode();

            // Unlike the existing-session path in OnLoginClick, this path grants the login gold
            // reward when a GoldInapp instance exists.
            if (Singleton<GoldInapp>.Instance != null)
            {
                Debug.Log("++++++++==========++++++++++");
                Singleton<GoldInapp>.Instance.ReceiveGoldLogin();
            }
            isLogin = true;
        }
        else
        {
            Debug.Log("User cancelled login");
            isLogin = false;
        }
    }

    public void FBLoginRs(ILoginResult result)
    {
        if (HavePublishActions)
        {
            pushlishAction(true);
        }
        else
        {
            pushlishAction(false);
        }
    }

    public void OnCheckSyncCallback(SyncData data, bool success, Action<bool> callback)
    {
        // A failed sync check does nothing, and the callback is not invoked in that case.
        if (success)
        {
            SingletonPopup<SavedGamePopup>.Instance.Show();
            SingletonPopup<SavedGamePopup>.Instance.SetData(data, restore =>
            {
                // Restoring reloads item and achievement data and asks for a restart. The app
                // quits when the dialog is confirmed or after five seconds, whichever comes first.
                if (restore)
                {
                    if (callback != null)
                    {
                        callback(true);
                    }
                    Singleton<ItemManager>.Instance.UpdateData();
                    Singleton<AchivermentManager>.Instance.LoadData();
                    string message = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_restart_game_update);
                    SingletonPopup<DialogConfirm>.Instance.Show(message, null, () =>
                    {
                        SwipPrefShip swipPrefShip = new SwipPrefShip();
                        swipPrefShip.CheckSwipShip();
                        Application.Quit();
                    }, string.Empty);
                    StartCoroutine(Util.IDelayForSecond(5f, () => Application.Quit()));
                }
                else if (callback != null)
                {
                    callback(false);
                }
            });
        }
    }

    public void getinfo(Action<bool> actionTest)
    {
        // Requests id, name, email and up to 100 friends; actionTest is stored after the request
        // is sent.
        string query = "me?fields=id,name,email,friends.limit(100)";
        FB.API(query, HttpMethod.GET, GetInfoCallback);
        this.actionTest = actionTest;
    }

    public void GetInfoCallback(IGraphResult result)
    {
        // On error the method returns before calling actionTest or actionOnClick, so callers
        // waiting on them get no answer.
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        Debug.Log(result.RawResult);
        JSONNode data = JSON.Parse(result.RawResult);
        GAMESTATE.user_id = data["id"];
        Singleton<AnalysticManager>.Instance.SetFacebookIdProperties(GAMESTATE.user_id);
        ChatHandler.Instance.facebookId = GAMESTATE.user_id;
        GAMESTATE.name = data["name"];
        // The server score request is asynchronous; its reply sets the user and the global and
        // country ranks whenever it arrives, independently of the rest of this method.
        DungRequestBehaviour.mProfileBehaviour.RequestData(GAMESTATE.user_id, (BraroTo.Message.Impl.GetUserScoreResponse callBack) =>
        {
            if (callBack.user != null)
            {
                GAMESTATE.Us = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(callBack.user);
                GAMESTATE.rankGlobal = callBack.rankGlobal;
                GAMESTATE.rankCountry = callBack.rankCountry;
            }
        });
        GAMESTATE.user_email = data["email"];
        Texture2D avatar = Singleton<getimagebyurl>.Instance.getimageid(data["id"]);
        GAMESTATE.avatar = avatar;

        // Friend ids are appended to GAMESTATE.ListIdFriend without clearing it first, so repeated
        // calls can add duplicates.
        List<object> friends = DeserializeJSONFriends(result.RawResult);
        countFriend = friends.Count;
        foreach (object friend in friends)
        {
            Dictionary<string, object> friendData = (Dictionary<string, object>)friend;
            GAMESTATE.ListIdFriend.Add(friendData["id"].ToString());
        }
        dataLeaderboardFriend.QueryLeaderBoardFriendFacebook();

        string userName = GAMESTATE.name;
        string currentId = PlayerPrefs.GetString("currentID", string.Empty);
        // A stored id that differs from the logged-in id starts an account transfer from the old
        // id to the new one; an empty stored id skips the transfer.
        if (!string.IsNullOrEmpty(currentId) && !string.Equals(currentId, GAMESTATE.user_id))
        {
            DungRequestBehaviour.mTranferAcount.Request(currentId, GAMESTATE.user_id, userName);
        }
        // Both prefs are written only with a non-empty id, so the next login compares against this
        // one.
        if (!string.IsNullOrEmpty(GAMESTATE.user_id))
        {
            PlayerPrefs.SetString("NameUser", userName);
            PlayerPrefs.SetString("currentID", GAMESTATE.user_id);
        }
        TSingleton<TournamentHandler>.Instance.UpdateMyInfo(userName);
        actionTest(true);

        if (ItemManager.isLoginFBInvite)
        {
            SingletonPopup<UILoginFBReward>.Instance.CheckFriendReward();
        }

        AccessToken token = AccessToken.CurrentAccessToken;
        string sceneName = SceneManager.GetActiveScene().name;
        // Save sync is skipped in the EndLessChose scene; in any other scene, OnCheckSyncCallback
        // handles the result.
        if (!string.Equals(sceneName, "EndLessChose"))
        {
            TSingleton<SavedGameManager>.Instance.SysnOnFacebookLogin(token.UserId, OnCheckSyncCallback);
        }
        if (actionOnClick != null)
        {
            actionOnClick(true);
        }
    }

    /// <summary>
    /// Merges the data arrays of the invitable_friends and friends sections, in that order; if
    /// neither key is present, the list is empty.
    /// </summary>
    public static List<object> DeserializeJSONFriends(string response)
    {
        Dictionary<string, object> responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
        object section;
        List<object> friends = new List<object>();
        if (responseObject.TryGetValue("invitable_friends", out section))
        {
            friends = (List<object>)((Dictionary<string, object>)section)["data"];
        }
        if (responseObject.TryGetValue("friends", out section))
        {
            friends.AddRange((List<object>)((Dictionary<string, object>)section)["data"]);
        }
        return friends;
    }

    public void Postscore(int score, Action callback = null)
    {
        Dictionary<string, string> scoreData = new Dictionary<string, string>();
        scoreData["score"] = score.ToString();
        // The result is only logged, and the callback parameter is not called.
        FB.API("/me/scores", HttpMethod.POST, result =>
        {
            Debug.Log("PostScore Result: " + result.RawResult);
        }, scoreData);
        Debug.Log("Postscore FB ===============");
        if (TSingleton<FirebaseManager>.Instance.success)
        {
            Debug.Log("Postscore FireBase ===============");
        }
    }

    public int convertObj(Dictionary<string, object> obj)
    {
        // Throws if the dictionary has no score key.
        return Convert.ToInt32(obj["score"]);
    }

    public void DELscore()
    {
        FB.API("/app/scores?fields=score,user.limit(100)", HttpMethod.DELETE, result =>
        {
            Debug.Log(result.RawResult);
            Debug.Log(result.Error);
        });
    }

    public string getmyid()
    {
        return GAMESTATE.user_id;
    }

    public void shareMessage(int ids, int coin)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intent.Call<AndroidJavaObject>("setType", "text/plain");
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Invitation received");

        string text = string.Empty;
        // A coin value of 11 selects the crystal wording; any other value is shown as coin times
        // 1000 gold, so 3 gives Gold 3000.
        if (coin == 11)
        {
            text = "Room info: Code " + ids + ", Crystal x5. \nUrl: https://invite.example/pvp\nSending PvP invitation in Galaxy Attack: Alien Shooter.";
        }
        else
        {
            text = "Room info: Code " + ids + ", Gold " + (coin * 1000) + ". \nUrl: https://invite.example/pvp\nSending PvP invitation in Galaxy Attack: Alien Shooter.";
        }
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

        // Android only: the intent is started from the current Unity activity.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intent);
    }

    public void Invitefriend()
    {
        List<string> recipients = null;
        string data = string.Empty;
        string title = "Galaxy Attack: Alien Shooter";
        string message = "This game is awesome, join me. now.";
        FB.AppRequest(message, recipients, null, null, null, data, title, AppRequestCallback);
    }

    private static void AppRequestCallback(IAppRequestResult result)
    {
        Debug.Log("AppRequestCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log(result.RawResult);
        object value;
        // A cancelled flag takes precedence; only a result carrying a request entry advances the
        // social quest and the friend-invite achievement counter.
        if (result.ResultDictionary.TryGetValue("cancelled", out value))
        {
            Debug.Log("Request cancelled");
        }
        else if (result.ResultDictionary.TryGetValue("request", out value))
        {
            DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 34);
            Debug.Log("Request sent");
            AchivermentManager.getFBFriend++;
            Singleton<AchivermentManager>.Instance.UpdateData();
        }
    }

    public void getscore()
    {
        FB.API("/app/scores?fields=score,user.limit(100)", HttpMethod.GET, GetScoreCallback);
    }

    public void GetScoreCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        List<object> scores = new List<object>();
        object data;
        if (result.ResultDictionary.TryGetValue("data", out data))
        {
            scores = (List<object>)data;
        }

        foreach (object entry in scores)
        {
            Dictionary<string, object> scoreEntry = (Dictionary<string, object>)entry;
            Dictionary<string, object> user = (Dictionary<string, object>)scoreEntry["user"];
            string id = user["id"].ToString();
            // Ids from scores are appended to the same list as the friend ids from
            // GetInfoCallback, so an id can appear twice.
            GAMESTATE.ListIdFriend.Add(id);
            int score = Convert.ToInt32(scoreEntry["score"]);
            string userName = user["name"].ToString();

            Friends friend = new Friends();
            friend.name = userName;
            friend.id = id;
            // Unpacks the EndCode layout by writing the score as 32 binary digits and splitting
            // them into fields of 4, 3, 2, 7, 8 and 8 bits. Example: score 5 pads to 29 zeros
            // followed by 101, so only combatPower becomes 5.
            if (score != 0)
            {
                string bits = Convert.ToString(score, 2).PadLeft(32, '0');
                friend.bestSpaceship = Convert2to10(bits.Substring(0, 4));
                friend.power = Convert2to10(bits.Substring(4, 3));
                friend.limit = Convert2to10(bits.Substring(7, 2));
                friend.level = Convert2to10(bits.Substring(9, 7));
                friend.highWaveEndless = Convert2to10(bits.Substring(16, 8));
                friend.combatPower = Convert2to10(bits.Substring(24, 8));
            }
            else
            {
                friend.level = 0;
            }
            friend.score = score;
        }

        if (scores.Count > 0 && !checkGet)
        {
            checkGet = true;
        }
    }

    public IEnumerator ShareScreenShot(string description)
    {
        // Waiting for the end of the frame lets ReadPixels capture the fully rendered screen; the
        // method must be run as a coroutine.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        tex.Apply();
        byte[] encodedScreenShot = tex.EncodeToPNG();

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", encodedScreenShot, "ScreenShot.png");
        FB.API("me/photos", HttpMethod.POST, ShareScreenShotCallback, wwwForm);
        // Quest progress is recorded as soon as the upload is sent, and the callback shows the
        // success dialog whatever the result is.
        DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 36);
    }

    private void ShareScreenShotCallback(IResult result)
    {
        SingletonPopup<DialogConfirm>.Instance.Show("Share your profile successful!", null, null, string.Empty);
    }
}
