// The game server's PvP and arena requests (/api1/as/pack): balance traffic (which Photon room filter a quick play
// looks in), arena matching, arena records and their top, match history and the PvP privilege check. Players
// of the same bet and combat-power bracket get the same room filter; arena players of the same wins do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    using Map = IDictionary<object, object>;

    public sealed partial class GameServer
    {
        /// The oldest Photon version (PvPConst.intVersion) the server lets play; older clients are told to update.
        public int MinPhotonVersion = 21;
        public const string UpdateLink = "market://details?id=com.game.spaceshooter";

        readonly Dictionary<string, Map> arenaRecords = new Dictionary<string, Map>();
        readonly List<Map> pvpHistory = new List<Map>();
        readonly Dictionary<string, (long releaseTime, string msg)> pvpBans = new Dictionary<string, (long, string)>();
        string pvpNotice;

        /// A message the server sends with every quick play answer (a maintenance notice), null for none.
        public void SetPvPNotice(string msg) { lock (gate) pvpNotice = msg; }

        /// Bars a player from PvP until releaseTime (unix ms).
        public void BanPvP(string id, long releaseTime, string msg) { lock (gate) pvpBans[id] = (releaseTime, msg); }

        /// Another player's arena record.
        public void AddArenaRecord(string id, string nickname, int win, int hearts, string countryCode = "")
        {
            lock (gate) arenaRecords[id] = new Dictionary<object, object>
            {
                ["id"] = id, ["userId"] = "", ["nickname"] = nickname, ["countryCode"] = countryCode, ["win"] = win, ["lose"] = hearts
            };
        }

        /// A player's arena record as the server keeps it, null when none.
        public IReadOnlyDictionary<object, object> ArenaRecord(string id) { lock (gate) return arenaRecords.TryGetValue(id ?? "", out var r) ? new Dictionary<object, object>(r) : null; }

        public int PvPHistoryCount { get { lock (gate) return pvpHistory.Count; } }

        void RegisterPvP()
        {
            OnReset(() => { arenaRecords.Clear(); pvpHistory.Clear(); pvpBans.Clear(); pvpNotice = null; MinPhotonVersion = 21; });

            // mode 1: 1vs1 (30 brackets of combat power), mode 3: 1vs3 (10 brackets).
            On("PVP_BALANCE_TRAFFIC", call =>
            {
                if (call.Int("photonVersion") < MinPhotonVersion)
                    return Reply(0, ("idx", -1), ("msg", "Please update the game to play online."), ("actionLink", UpdateLink));
                if (!string.IsNullOrEmpty(pvpNotice)) return Reply(0, ("idx", -1), ("msg", pvpNotice), ("actionLink", ""));
                int brackets = call.Int("mode") == 3 ? 10 : 30;
                bool crystal = call.Str("betType") == "Crystal";
                int betKey = crystal ? 50 + call.Int("bet") : call.Int("bet") / 1000;
                int idx = (call.Int("mode") == 3 ? 100000 : 0) + betKey * 100 + Bracket(call.Int("cp"), brackets);
                return Reply(0, ("idx", idx), ("msg", ""), ("actionLink", ""));
            });
            On("PVP_ARENA_MATCHING", call => Reply(0, ("idx", 200000 + call.Int("win") * 10 + Bracket(call.Int("cp"), 5)), ("msg", ""), ("actionLink", "")));
            On("PUSH_PVP_ARENA", call =>
            {
                Call record = call.Sub("record");
                if (string.IsNullOrEmpty(record?.Str("id"))) return Reply(1);
                arenaRecords[record.Str("id")] = record.Map;
                return Reply(0);
            });
            On("READ_TOP_PVP_ARENA", call =>
            {
                List<Map> ranked = arenaRecords.Values.OrderByDescending(r => Number(r, "win")).ThenByDescending(r => Number(r, "lose")).ToList();
                int index = ranked.FindIndex(r => !string.IsNullOrEmpty(call.Str("userId")) && Text(r, "userId") == call.Str("userId"));
                return Reply(0, ("records", TakeTop(ranked, call.Int("size"))), ("rank", index < 0 ? "--" : (index + 1).ToString()));
            });
            On("STORE_PVP_HISTORY", call =>
            {
                Call record = call.Sub("record");
                if (record == null) return Reply(1);
                pvpHistory.Add(record.Map);
                return Reply(0);
            });
            On("VALIDATE_PVP_PRIVILEGE", call =>
            {
                if (pvpBans.TryGetValue(call.Str("id") ?? "", out var ban) && ban.releaseTime > NowMs)
                    return Reply(0, ("ok", false), ("releaseTime", ban.releaseTime), ("msg", ban.msg));
                return Reply(0, ("ok", true), ("releaseTime", 0L), ("msg", ""));
            });
        }

        // The combat-power bracket, between 30000 and 450000 (as the game's own fallback counts them).
        static int Bracket(int cp, int brackets)
        {
            const int min = 30000, max = 450000;
            if (cp < min) return 0;
            if (cp >= max) return brackets - 1;
            return Math.Min((cp - min) / ((max - min) / brackets), brackets - 1);
        }
    }
}
