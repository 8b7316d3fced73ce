// The game server's own requests (/api1/as/pack): leaderboards by score, country and friends, the PvP leaderboard,
// profiles (each score with the clan its player is in), the endless top, the hack mark, saved games, gift codes and
// messages; and the ball leaderboard (/api1/ball/pack). Gift codes and messages are what a test or the host adds
// with AddGiftCode and AddMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    using Map = IDictionary<object, object>;

    public sealed partial class GameServer
    {
        const string NoRank = "--";
        readonly Dictionary<string, Map> scores = new Dictionary<string, Map>();
        readonly Dictionary<string, Map> pvpScores = new Dictionary<string, Map>();
        readonly Dictionary<string, Map> ballScores = new Dictionary<string, Map>();
        readonly HashSet<string> hackers = new HashSet<string>();
        readonly Dictionary<string, Map> savedGames = new Dictionary<string, Map>();
        readonly Dictionary<string, Dictionary<string, object>> giftCodes = new Dictionary<string, Dictionary<string, object>>();
        readonly List<Dictionary<string, object>> messages = new List<Dictionary<string, object>>();

        /// A gift code the server gives out: its title and its three sets as the game reads them (JSON).
        public void AddGiftCode(string code, string title, string set1, string set2 = "{}", string set3 = "{}")
        {
            lock (gate) giftCodes[code] = new Dictionary<string, object> { ["Tit"] = title, ["Set1"] = set1, ["Set2"] = set2, ["Set3"] = set3 };
        }

        /// A message for every player; the newest is the one the game gets. Type 0 has no page to open.
        public void AddMessage(string content, string url = "", int type = 0)
        {
            lock (gate) messages.Add(new Dictionary<string, object> { ["type"] = type, ["Content"] = content, ["Url"] = url });
        }

        public bool IsMarkedHacker(string userId) { lock (gate) return hackers.Contains(userId); }

        void RegisterCore()
        {
            OnReset(() =>
            {
                scores.Clear(); pvpScores.Clear(); ballScores.Clear(); hackers.Clear();
                savedGames.Clear(); giftCodes.Clear(); messages.Clear();
            });

            On("UPDATE_LEADERBOARD", call => Keep(scores, call.Sub("score"), "k"));
            On("QUERY_LEADERBOARD", call => Top(ByScore(s => call.Bool("global") || Str(s, "idCountry") == call.Str("idCountry")),
                "k", call.Str("id"), call.Int("size")));
            On("QUERY_LEADERBOARD_FRIEND", call =>
            {
                var friends = new HashSet<string>(call.List("fId").Select(f => f?.ToString()));
                List<Map> ranked = ByScore(s => friends.Contains(Str(s, "k")) || Str(s, "k") == call.Str("id"));
                return Reply(0, ("records", ranked.Where(s => Str(s, "k") != call.Str("id")).ToList()),
                    ("rank", RankOf(ranked, "k", call.Str("id"))));
            });
            On("GET_USER_SCORE", call =>
            {
                if (!scores.TryGetValue(call.Str("id") ?? "", out Map user)) return Reply(0);   // a player with no score: no user
                return Reply(0, ("user", WithClan(user)), ("rankGlobal", RankOf(ByScore(s => true), "k", call.Str("id"))),
                    ("rankCountry", RankOf(ByScore(s => Str(s, "idCountry") == Str(user, "idCountry")), "k", call.Str("id"))));
            });
            On("READ_TOP_ENDLESS", call => Top(Ranked(scores, s => true, s => Num(s, "b"), s => -Num(s, "timeSpan")),
                "k", call.Str("id"), call.Int("size")));
            On("MARK_USER_HACK", call =>
            {
                if (call.Bool("hack")) hackers.Add(call.Str("userId"));
                else hackers.Remove(call.Str("userId"));
                return Reply(0);
            });

            On("UPDATE_PVP_LEADERBOARD", call => Keep(pvpScores, call.Sub("score"), "userId"));
            On("QUERY_PVP_LEADERBOARD", call => Top(Ranked(pvpScores, s => call.Bool("global") || Str(s, "badge") == call.Str("badge"),
                s => Num(s, "pvpPoint"), s => 0), "userId", call.Str("userId"), call.Int("size")));

            On("SAVE_GAME", call =>
            {
                Call saved = call.Sub("data");
                if (string.IsNullOrEmpty(saved?.Str("id"))) return Reply(1);
                savedGames[saved.Str("id")] = saved.Map;
                return Reply(0);
            });
            On("LOAD_GAME", call => savedGames.TryGetValue(call.Str("id") ?? "", out Map saved) ? Reply(0, ("data", saved)) : Reply(0));

            On("GET_GIFTCODE_AWARD", call => giftCodes.TryGetValue(call.Str("code") ?? "", out var award) ? Reply(0, ("data", award)) : Reply(1));
            On("GET_MESSAGE", call => messages.Count > 0 ? Reply(0, ("data", messages[messages.Count - 1])) : Reply(1));

            On("PUSH_LEADERBOARD", call => Keep(ballScores, call.Sub("score"), "id"));
            On("READ_LEADERBOARD", call => Top(Ranked(ballScores, s => true, s => Num(s, "point"), s => Num(s, "level")),
                "id", call.Str("id"), call.Int("size")));
        }

        // A score kept under its owner's id; a newer one replaces it.
        static Dictionary<string, object> Keep(Dictionary<string, Map> table, Call score, string idKey)
        {
            if (string.IsNullOrEmpty(score?.Str(idKey))) return Reply(1);
            table[score.Str(idKey)] = score.Map;
            return Reply(0);
        }

        // The campaign leaderboard: score, then stars; players marked as hackers are left out.
        List<Map> ByScore(Func<Map, bool> filter) =>
            Ranked(scores, s => filter(s) && !hackers.Contains(Str(s, "k")), s => Num(s, "a"), s => Num(s, "d")).Select(WithClan).ToList();

        // A user's score as the server answers it: with the clan the user is in now (none: no clan name).
        Map WithClan(Map score)
        {
            ClanRec clan = members.TryGetValue(Str(score, "k") ?? "", out MemberRec m) ? ClanOfMember(m) : null;
            return new Dictionary<object, object>(score) { ["clanName"] = clan?.name, ["clanAvatar"] = clan?.avatar ?? 0, ["clanAvatarVip"] = clan?.avatarVip ?? 0 };
        }

        static List<Map> Ranked(Dictionary<string, Map> table, Func<Map, bool> filter, Func<Map, long> first, Func<Map, long> then) =>
            table.Values.Where(filter).OrderByDescending(first).ThenByDescending(then).ToList();

        static Dictionary<string, object> Top(List<Map> ranked, string idKey, string id, int size) =>
            Reply(0, ("records", ranked.Take(size > 0 ? size : ranked.Count).ToList()), ("rank", RankOf(ranked, idKey, id)));

        static string RankOf(List<Map> ranked, string idKey, string id)
        {
            int index = ranked.FindIndex(s => Str(s, idKey) == id);
            return index < 0 ? NoRank : (index + 1).ToString();
        }

        static string Str(Map m, string key) => m.TryGetValue(key, out object v) ? v?.ToString() : null;
        static long Num(Map m, string key) => m.TryGetValue(key, out object v) && v != null ? Convert.ToInt64(v) : 0;
    }
}
