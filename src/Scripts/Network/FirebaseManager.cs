using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase;
using Firebase.Database;
using JsonFx.Json;
using UnityEngine;

// The game's Firebase side: starts Firebase and the remote config, and reads the leaderboard and the event records
// that the realtime database keeps (the path the game takes when it does not ask its own server).
public class FirebaseManager : TSingleton<FirebaseManager>
{
    public const string DATABASE_URL = "https://spaceshooter.firebaseio.example/";
    public const string NODE_LEADERBOARD = "Leaderboard";
    public const string NODE_EVENT = "Event";
    public const int TOP_SIZE = 30;

    // True until the leaderboards were read this session.
    public static bool GEttop30 = true;

    public bool success;

    private IEnumerator Start()
    {
        DontDestroyOnLoad(gameObject);
        Task<DependencyStatus> check = FirebaseApp.CheckAndFixDependenciesAsync();
        yield return new WaitUntil(() => check.IsCompleted);
        success = !check.IsFaulted && check.Result == DependencyStatus.Available;
        if (success)
        {
            TSingleton<FBRemoteConfigManager>.Instance.Init(DATABASE_URL, 1, null);
        }
    }

    // The 30 best scores into GAMESTATE.USall.
    public void Gettop30scorebylive(Action<bool> callback)
    {
        StartCoroutine(Read(FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_LEADERBOARD), value =>
        {
            Dictionary<string, object> users = value as Dictionary<string, object>;
            GAMESTATE.USall.Clear();
            if (users != null)
            {
                GAMESTATE.USall.AddRange(users.Values.Select(u => JsonUtility.FromJson<User>(JsonWriter.Serialize(u)))
                    .OrderByDescending(u => u.a).Take(TOP_SIZE));
            }
            GEttop30 = false;
            callback(true);
        }, () => callback(false)));
    }

    // Whether the ended event owes this player its award: 0 none (below the top 20), 1 to claim, 2 claimed.
    public void CheckGiveGift(Action<bool> callback)
    {
        DatabaseReference claimed = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_EVENT)
            .Child(GAMESTATE.nameEvent).Child("Claimed").Child(GAMESTATE.user_id);
        StartCoroutine(Read(claimed, value =>
        {
            GAMESTATE.CheckClamGive = value != null ? 2 : GAMESTATE.rank >= 1 && GAMESTATE.rank <= 20 ? 1 : 0;
            callback(true);
        }, () => callback(false)));
    }

    public void PushcountUserPlayEvent()
    {
        FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_EVENT).Child(GAMESTATE.nameEvent).Child("CountUserPlay")
            .RunTransaction(data =>
            {
                data.Value = (data.Value == null ? 0 : Convert.ToInt64(data.Value)) + 1;
                return TransactionResult.Success(data);
            });
    }

    private IEnumerator Read(DatabaseReference node, Action<object> done, Action failed)
    {
        Task<DataSnapshot> read = node.GetValueAsync();
        yield return new WaitUntil(() => read.IsCompleted);
        if (read.IsFaulted || read.IsCanceled)
        {
            failed();
        }
        else
        {
            done(read.Result.Value);
        }
    }
}
