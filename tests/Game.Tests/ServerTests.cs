using System.Linq;
using BraroTo;
using BraroTo.Data;
using BraroTo.Message.Impl;
using UnityEngine;
using Xunit;

public class ServerTests
{
    static T Behaviour<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    static UserScore Score(string id, string name, int score, string country = "VN") =>
        new UserScore { k = id, n = name, a = score, b = score / 10, c = 12, d = 30, idCountry = country };

    static void Upload(params UserScore[] users)
    {
        foreach (UserScore user in users)
        {
            int before = Play.Server.Handled.Count;
            Behaviour<UpdateLeaderboardBehaviour>().RequestLeaderBoardGlobal(user);
            Assert.True(EngineLoop.RunUntil(() => Play.Server.Handled.Count > before));
        }
    }

    static GetUserScoreResponse Profile(string id)
    {
        GetUserScoreResponse answer = null;
        bool done = false;
        Behaviour<ProfileBehaviour>().RequestData(id, data => { answer = data; done = true; });
        Assert.True(EngineLoop.RunUntil(() => done));
        return answer;
    }

    [Fact]
    public void AnUploadedScoreIsRankedInTheProfileOfItsPlayer()
    {
        Play.Fresh();
        _ = Play.Server;
        Upload(Score("fb1", "Ann", 900), Score("fb2", "Bob", 500, "US"), Score("fb3", "Cid", 700));

        GetUserScoreResponse bob = Profile("fb2");
        Assert.Equal("Bob", bob.user.n);
        Assert.Equal(500, bob.user.a);
        Assert.Equal("3", bob.rankGlobal);
        Assert.Equal("1", bob.rankCountry);

        Upload(Score("fb2", "Bob", 1000, "US"));
        Assert.Equal("1", Profile("fb2").rankGlobal);
        Assert.Null(Profile("nobody"));
    }

    [Fact]
    public void APlayerMarkedAsHackerLeavesTheLeaderboard()
    {
        Play.Fresh();
        _ = Play.Server;
        Upload(Score("fb1", "Ann", 900), Score("fb2", "Bob", 500));

        Behaviour<MarkUserHackBehaviour>().Request("fb1", true);
        Assert.True(EngineLoop.RunUntil(() => Play.Server.IsMarkedHacker("fb1")));
        Assert.Equal("1", Profile("fb2").rankGlobal);
    }

    [Fact]
    public void BallLeaderboardPushesScoresAndReadsTheTop()
    {
        Play.Fresh();
        _ = Play.Server;
        var scores = new[] { ("b1", 40), ("aaaa", 70), ("b3", 90) };
        for (int i = 0; i < scores.Length; i++)
        {
            Behaviour<BallClient.PushLeaderboardBehaviour>().RequestLeaderBoardGlobal(
                new BallClient.UserScore { id = scores[i].Item1, name = scores[i].Item1, level = 1, point = scores[i].Item2 });
            Assert.True(EngineLoop.RunUntil(() => Play.Server.Handled.Count == i + 1));
        }

        int logged = Debug.Lines.Count;
        Behaviour<BallClient.ReadLeaderboardBehaviour>().ReadLeaderboard();
        Assert.True(EngineLoop.RunUntil(() => Debug.Lines.Skip(logged).Any(l => l.StartsWith("rank: "))));
        Assert.Contains("rank: 2", Debug.Lines.Skip(logged));
        Assert.Equal(new[] { "PUSH_LEADERBOARD", "PUSH_LEADERBOARD", "PUSH_LEADERBOARD", "READ_LEADERBOARD" }, Play.Server.Handled);
    }

    [Fact]
    public void RemoteConfigGivesItsDefaultsAndNoOneIsASpender()
    {
        Play.Fresh();
        bool fetched = false;
        TSingleton<FBRemoteConfigManager>.Instance.Init("https://spaceshooter.firebaseio.example/", 1, () => fetched = true);
        Assert.True(EngineLoop.RunUntil(() => fetched));

        FBRemoteConfigManager config = TSingleton<FBRemoteConfigManager>.Instance;
        Assert.Equal(2, config.GetIntValue(RemoteConfigKey.spend_users_gold_index));
        Assert.Equal(0.1f, config.GetFloatValue(RemoteConfigKey.not_spend_users_get_crystal_percent));
        Assert.Equal(50, config.GetIntValue(RemoteConfigKey.admob_mediation_show_percentage));
        Assert.False(config.IsSpendUserGroup());
    }
}
