// The game server's requests of the time-limited event, the tournament and the world boss (/api1/as/pack):
// scores pushed and top lists, event awards, tournament config and tables, world boss HP and damage. What runs
// is what a test or the host sets up with SetEvent, SetTournament and SetWorldBoss; times are unix milliseconds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    using Map = IDictionary<object, object>;

    public sealed partial class GameServer
    {
        // The event: its info, each player's best score by user id (EventGame: a score, b name, c user id, d level,
        // e coins), its rank awards, who claimed.
        Dictionary<string, object> eventInfo;
        readonly Dictionary<string, Map> eventScores = new Dictionary<string, Map>();
        readonly List<Dictionary<string, object>> eventAwards = new List<Dictionary<string, object>>();
        readonly HashSet<string> eventClaimed = new HashSet<string>();

        // Tournaments by date and league: config, rank rewards, each player's best score, entries; the best of
        // all tournaments by player.
        readonly Dictionary<string, Dictionary<string, object>> tourConfigs = new Dictionary<string, Dictionary<string, object>>();
        readonly Dictionary<string, List<Dictionary<string, object>>> tourRewards = new Dictionary<string, List<Dictionary<string, object>>>();
        readonly Dictionary<string, Dictionary<string, Map>> tourScores = new Dictionary<string, Dictionary<string, Map>>();
        readonly Dictionary<string, int> tourPlayers = new Dictionary<string, int>();
        readonly Dictionary<string, Map> tourAllScores = new Dictionary<string, Map>();

        // The world boss and each player's damage to it.
        Dictionary<string, object> worldBoss;
        readonly Dictionary<string, Dictionary<string, object>> bossDamage = new Dictionary<string, Dictionary<string, object>>();

        public static long NowMs => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// The event the server runs: it opens at begin, play ends at end, awards are given until close.
        /// awards: gold and crystal of ranks 1, 2, 3…
        public void SetEvent(int id, string name, long begin, long end, long close, params (int gold, int crystal)[] awards)
        {
            lock (gate)
            {
                eventInfo = new Dictionary<string, object> { ["id"] = id, ["name"] = name, ["beginTime"] = begin, ["endTime"] = end, ["closeTime"] = close };
                eventScores.Clear();
                eventClaimed.Clear();
                eventAwards.Clear();
                for (int i = 0; i < awards.Length; i++)
                    eventAwards.Add(new Dictionary<string, object> { ["rank"] = i + 1, ["gold"] = awards[i].gold, ["crystal"] = awards[i].crystal });
            }
        }

        /// Another player's event score.
        public void AddEventScore(string userId, string name, int level, int coin)
        {
            lock (gate) eventScores[userId] = EventGame(userId, name, level, coin);
        }

        /// The tournament of a date (yyyyMMdd) and league: it starts, ends (rewards begin), the reward time closes.
        /// rewards: gold and crystal of ranks 1, 2, 3…
        public void SetTournament(string date, int league, long start, long end, long rewardEnd, int reviveGold, params (int gold, int crystal)[] rewards)
        {
            lock (gate)
            {
                string key = date + "/" + league;
                tourConfigs[key] = new Dictionary<string, object>
                {
                    ["date"] = date, ["startTime"] = start, ["endTime"] = end, ["rewardTime"] = rewardEnd, ["reviveGold"] = reviveGold
                };
                tourRewards[key] = rewards.Select((r, i) => new Dictionary<string, object>
                {
                    ["rankFrom"] = i + 1, ["rankTo"] = i + 1, ["gold"] = r.gold, ["crystal"] = r.crystal
                }).ToList();
                tourScores[key] = new Dictionary<string, Map>();
                tourPlayers[key] = 0;
            }
        }

        /// Another player's score in a tournament.
        public void AddTournamentScore(string date, int league, string userId, string nickname, int wave, string time)
        {
            lock (gate)
            {
                if (!tourScores.TryGetValue(date + "/" + league, out var table)) return;
                table[userId] = new Dictionary<object, object> { ["id"] = userId, ["userId"] = userId, ["nickname"] = nickname, ["wave"] = wave, ["time"] = time };
            }
        }

        /// The world boss: up from begin to end with this HP.
        public void SetWorldBoss(int id, int bossType, long hp, long begin, long end)
        {
            lock (gate)
            {
                worldBoss = new Dictionary<string, object>
                {
                    ["id"] = id, ["bossType"] = bossType, ["beginTime"] = begin, ["endTime"] = end, ["startHp"] = hp, ["currHp"] = hp,
                    ["dead"] = false, ["userCount"] = 0, ["description"] = "", ["luckyUser"] = ""
                };
                bossDamage.Clear();
            }
        }

        /// The world boss as the server holds it (HP left, dead, players in it).
        public IReadOnlyDictionary<string, object> WorldBoss { get { lock (gate) return worldBoss == null ? null : new Dictionary<string, object>(worldBoss); } }

        /// A player's total damage to the world boss.
        public long WorldBossDamage(string userId) { lock (gate) return bossDamage.TryGetValue(userId ?? "", out var d) ? Convert.ToInt64(d["totalDamage"]) : 0; }

        /// A player's kept score in a tournament, null when none.
        public IReadOnlyDictionary<object, object> TournamentScore(string date, int league, string userId)
        {
            lock (gate) return tourScores.TryGetValue(date + "/" + league, out var t) && t.TryGetValue(userId ?? "", out var s) ? new Dictionary<object, object>(s) : null;
        }

        /// A player's kept event score, null when none.
        public IReadOnlyDictionary<object, object> EventScore(string userId)
        {
            lock (gate) return eventScores.TryGetValue(userId ?? "", out var s) ? new Dictionary<object, object>(s) : null;
        }

        public bool EventAwardClaimed(string userId) { lock (gate) return eventClaimed.Contains(userId ?? ""); }

        void RegisterEvents()
        {
            OnReset(() =>
            {
                eventInfo = null; eventScores.Clear(); eventAwards.Clear(); eventClaimed.Clear();
                tourConfigs.Clear(); tourRewards.Clear(); tourScores.Clear(); tourPlayers.Clear(); tourAllScores.Clear();
                worldBoss = null; bossDamage.Clear();
            });

            // ---- event
            On("GET_EVENT_INFO", call =>
            {
                if (eventInfo == null) return Reply(1);
                List<Map> ranked = EventRanked();
                return Reply(0, ("info", eventInfo), ("rankRewards", eventAwards), ("records", TakeTop(ranked, call.Int("size"))),
                    ("rank", RankIn(ranked, "c", call.Str("id"))));
            });
            On("PUSH_EVENT", call =>
            {
                Call evt = call.Sub("evt");
                if (eventInfo == null || call.Int("eventId") != Convert.ToInt32(eventInfo["id"]) || string.IsNullOrEmpty(evt?.Str("c"))) return Reply(1);
                long now = NowMs;
                if (now < Convert.ToInt64(eventInfo["beginTime"]) || now >= Convert.ToInt64(eventInfo["endTime"])) return Reply(2);
                if (!eventScores.TryGetValue(evt.Str("c"), out Map old) || Number(old, "a") <= evt.Long("a")) eventScores[evt.Str("c")] = evt.Map;
                return Reply(0);
            });
            On("GET_TOP_EVENT", call =>
            {
                if (eventInfo == null || call.Int("eventId") != Convert.ToInt32(eventInfo["id"])) return Reply(1);
                List<Map> ranked = EventRanked();
                return Reply(0, ("records", TakeTop(ranked, call.Int("size"))), ("rank", RankIn(ranked, "c", call.Str("id"))));
            });
            // 403: nothing to give (claimed, or no award for the player's rank); the award is given after play ended.
            On("GET_AWARD_EVENT", call =>
            {
                if (eventInfo == null || call.Int("eventId") != Convert.ToInt32(eventInfo["id"])) return Reply(1);
                Dictionary<string, object> award = EventAwardOf(call.Str("id"));
                if (award == null || eventClaimed.Contains(call.Str("id"))) return Reply(403);
                return Reply(0, ("award", award));
            });
            On("CLAIM_AWARD_EVENT", call =>
            {
                if (eventInfo == null || call.Int("eventId") != Convert.ToInt32(eventInfo["id"])) return Reply(1);
                if (EventAwardOf(call.Str("id")) == null || !eventClaimed.Add(call.Str("id"))) return Reply(403);
                return Reply(0);
            });

            // ---- tournament
            On("READ_TOURNAMENT_CONFIG", call =>
            {
                string key = call.Str("date") + "/" + call.Int("league");
                if (!tourConfigs.TryGetValue(key, out var config)) return Reply(1);
                return Reply(0, ("config", config), ("rankRewards", tourRewards[key]), ("league", call.Int("league")));
            });
            On("READ_TOURNAMENT_DETAIL", call =>
            {
                string key = call.Str("date") + "/" + call.Int("league");
                if (!tourConfigs.ContainsKey(key)) return Reply(1);
                return Reply(0, ("detail", TourDetail(key, call.Int("size"), null)));
            });
            On("PLAY_TOURNAMENT", call =>
            {
                string key = call.Str("date") + "/" + call.Int("league");
                if (!tourConfigs.TryGetValue(key, out var config)) return Reply(1);
                long now = NowMs;
                if (now < Convert.ToInt64(config["startTime"]) || now >= Convert.ToInt64(config["endTime"])) return Reply(2);
                tourPlayers[key]++;
                return Reply(0, ("players", tourPlayers[key]), ("rewards", tourRewards[key].Sum(r => Convert.ToInt32(r["gold"]))));
            });
            On("UPDATE_TOP_TOURNAMENT", call =>
            {
                string key = call.Str("date") + "/" + call.Int("league");
                Call score = call.Sub("score");
                if (!tourConfigs.TryGetValue(key, out var config) || string.IsNullOrEmpty(score?.Str("id"))) return Reply(1);
                long now = NowMs;
                if (now < Convert.ToInt64(config["startTime"]) || now >= Convert.ToInt64(config["rewardTime"])) return Reply(2);
                var table = tourScores[key];
                if (!table.TryGetValue(score.Str("id"), out Map old) || TourBetter(score.Map, old)) table[score.Str("id")] = score.Map;
                return Reply(0, ("detail", TourDetail(key, call.Int("size"), score.Str("id"))));
            });
            On("UPDATE_TOP_ALL_TOURNAMENT", call =>
            {
                Call score = call.Sub("score");
                if (string.IsNullOrEmpty(score?.Str("id"))) return Reply(1);
                if (!tourAllScores.TryGetValue(score.Str("id"), out Map old) || Number(old, "highWave") <= score.Long("highWave"))
                    tourAllScores[score.Str("id")] = score.Map;
                return Reply(0);
            });
            On("READ_TOP_ALL_TOURNAMENT", call =>
            {
                List<Map> ranked = tourAllScores.Values.OrderByDescending(s => Number(s, "highWave")).ToList();
                return Reply(0, ("records", TakeTop(ranked, call.Int("size"))), ("rank", RankIn(ranked, "userId", call.Str("userId"))));
            });

            // ---- world boss
            On("READ_WORLD_BOSS_CONFIG", call => worldBoss == null ? Reply(1) : Reply(0, ("boss", worldBoss)));
            On("JOIN_WORLD_BOSS", call =>
            {
                if (worldBoss == null || call.Int("bossId") != Convert.ToInt32(worldBoss["id"])) return Reply(1);
                worldBoss["userCount"] = Math.Max(0, Convert.ToInt32(worldBoss["userCount"]) + (call.Bool("left") ? -1 : 1));
                return Reply(0, ("boss", worldBoss));
            });
            On("DAMAGE_WORLD_BOSS", call =>
            {
                Call user = call.Sub("user");
                if (worldBoss == null || user == null || user.Int("bossId") != Convert.ToInt32(worldBoss["id"]) || string.IsNullOrEmpty(user.Str("id")))
                    return Reply(1);
                long now = NowMs;
                if ((bool)worldBoss["dead"] || now < Convert.ToInt64(worldBoss["beginTime"]) || now >= Convert.ToInt64(worldBoss["endTime"]))
                    return Reply(2, ("boss", worldBoss));
                long damage = Math.Max(0, user.Long("damage"));
                long hp = Math.Max(0, Convert.ToInt64(worldBoss["currHp"]) - damage);
                worldBoss["currHp"] = hp;
                if (hp == 0) { worldBoss["dead"] = true; worldBoss["luckyUser"] = user.Str("name") ?? ""; }
                if (!bossDamage.TryGetValue(user.Str("id"), out var total))
                    bossDamage[user.Str("id")] = total = new Dictionary<string, object> { ["id"] = user.Str("id"), ["bossId"] = worldBoss["id"], ["totalDamage"] = 0L };
                total["name"] = user.Str("name") ?? "";
                total["damage"] = damage;
                total["totalDamage"] = Convert.ToInt64(total["totalDamage"]) + damage;
                List<Dictionary<string, object>> ranked = BossRanked();
                return Reply(0, ("boss", worldBoss), ("records", ranked.Take(Size(call.Int("size"), ranked.Count)).ToList()),
                    ("rank", RankInBoss(ranked, user.Str("id"))));
            });
            On("READ_TOP_WORLD_BOSS", call =>
            {
                if (worldBoss == null || call.Int("bossId") != Convert.ToInt32(worldBoss["id"])) return Reply(1);
                List<Dictionary<string, object>> ranked = BossRanked();
                return Reply(0, ("records", ranked.Take(Size(call.Int("size"), ranked.Count)).ToList()), ("rank", RankInBoss(ranked, call.Str("id"))));
            });
        }

        static Dictionary<object, object> EventGame(string userId, string name, int level, int coin) =>
            new Dictionary<object, object> { ["a"] = level * 100000000L + coin, ["b"] = name, ["c"] = userId, ["d"] = level, ["e"] = coin };

        List<Map> EventRanked() => eventScores.Values.OrderByDescending(s => Number(s, "a")).ToList();

        // The award of the player's rank, once play has ended.
        Dictionary<string, object> EventAwardOf(string userId)
        {
            if (NowMs < Convert.ToInt64(eventInfo["endTime"])) return null;
            int index = EventRanked().FindIndex(s => Text(s, "c") == userId);
            return index >= 0 && index < eventAwards.Count ? eventAwards[index] : null;
        }

        // Higher wave, then the shorter time ("mm:ss").
        static bool TourBetter(Map score, Map old) =>
            Number(score, "wave") > Number(old, "wave") ||
            Number(score, "wave") == Number(old, "wave") && string.CompareOrdinal(Text(score, "time"), Text(old, "time")) < 0;

        Dictionary<string, object> TourDetail(string key, int size, string id)
        {
            List<Map> ranked = tourScores[key].Values.OrderByDescending(s => Number(s, "wave")).ThenBy(s => Text(s, "time"), StringComparer.Ordinal).ToList();
            List<Map> records = ranked.Select((s, i) => (Map)new Dictionary<object, object>(s) { ["rank"] = i + 1 }).ToList();
            Map me = id == null ? null : records.FirstOrDefault(s => Text(s, "id") == id);
            return new Dictionary<string, object>
            {
                ["date"] = tourConfigs[key]["date"], ["records"] = TakeTop(records, size), ["me"] = me, ["players"] = Math.Max(tourPlayers[key], ranked.Count)
            };
        }

        List<Dictionary<string, object>> BossRanked() => bossDamage.Values.OrderByDescending(d => Convert.ToInt64(d["totalDamage"])).ToList();

        static string RankInBoss(List<Dictionary<string, object>> ranked, string id)
        {
            int index = ranked.FindIndex(d => (string)d["id"] == id);
            return index < 0 ? "--" : (index + 1).ToString();
        }

        static List<Map> TakeTop(List<Map> ranked, int size) => ranked.Take(Size(size, ranked.Count)).ToList();

        static int Size(int size, int count) => size > 0 ? size : count;

        static string RankIn(List<Map> ranked, string idKey, string id)
        {
            int index = ranked.FindIndex(s => Text(s, idKey) == id);
            return index < 0 ? "--" : (index + 1).ToString();
        }

        static string Text(Map m, string key) => m.TryGetValue(key, out object v) ? v?.ToString() : null;
        static long Number(Map m, string key) => m.TryGetValue(key, out object v) && v != null ? Convert.ToInt64(v) : 0;
    }
}
