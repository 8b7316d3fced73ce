// The clan server (/api1/mihawk/pack, ClanRequestType): clans, members, join requests, daily sign-in,
// donations, contributed points, clan gold, accumulated awards and the monthly reward history, in memory.
// Statuses are the game's ClanStt: 0 done, 100 invalid, 101 not in a clan, 102 already in one, 103 no such
// clan, 104 not the leader, 105 full, 106 the month's reward is waiting, 107 not enough clan gold, 108 name
// taken, 110 today's limit reached, 111 no such request, 112 left less than 7 hours ago, 113 asked already,
// 114 no such member, 115 largest size, 116 the leader has members.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        const int StartSize = 20, LargestSize = 30;
        static readonly int[] AccumTargets = { 1000, 2000, 5000, 10000, 20000, 30000, 40000, 50000, 70000, 90000 };
        // Daily caps of contributed points, by ClanPointSupply (DailyQuest, WeeklyQuest, Tournament, PvP, BossWorld).
        static readonly string[] Supplies = { "DailyQuest", "WeeklyQuest", "Tournament", "PvP", "BossWorld" };
        static readonly int[] SupplyCaps = { 600, 4400, 600, 1000, 4000 };

        sealed class ClanRec
        {
            public int clanId, avatar, avatarVip, reqLevel, joinFee, clanPoint, clanGold, maxSize = StartSize;
            public string name, description, leaderId;
            public long createdTime;
            public List<Dictionary<string, object>> history = new List<Dictionary<string, object>>();
        }

        sealed class MemberRec
        {
            public int memberId, clanId, point, gold, claimed;
            public string userId, name;
            public long joinTime, leftTime;
            public DateTime attended, donated, contributedDay;
            public int[] contributed = new int[5];
            public List<Dictionary<string, object>> rewards = new List<Dictionary<string, object>>();
            public bool rewardWaiting;
        }

        sealed class JoinReq
        {
            public string reqId, userId, name, status = "PENDING";
            public int cp, clanId, fee;
            public long time;
        }

        readonly Dictionary<int, ClanRec> clans = new Dictionary<int, ClanRec>();
        readonly Dictionary<string, MemberRec> members = new Dictionary<string, MemberRec>();
        readonly List<JoinReq> joinReqs = new List<JoinReq>();
        int nextClanId = 1001, nextMemberId = 1, nextReqId = 1;
        readonly Random random = new Random();

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        static DateTime Today => DateTime.UtcNow.Date;

        /// Adds another player's clan with that player as its leader; returns its id.
        public int AddClan(string leaderId, string leaderName, string name, int joinFee = 0, int reqLevel = 0, int clanPoint = 0, int clanGold = 0)
        {
            lock (gate)
            {
                var clan = new ClanRec { clanId = nextClanId++, name = name, description = "", joinFee = joinFee, reqLevel = reqLevel,
                    clanPoint = clanPoint, clanGold = clanGold, leaderId = leaderId, createdTime = Now };
                clans[clan.clanId] = clan;
                Join(Member(leaderId, leaderName), clan);
                return clan.clanId;
            }
        }

        /// Adds another player to a clan.
        public void AddMember(int clanId, string userId, string name, int point = 0)
        {
            lock (gate) { MemberRec m = Member(userId, name); Join(m, clans[clanId]); m.point = point; }
        }

        /// Another player asks to join a clan.
        public void AddJoinRequest(string userId, string name, int cp, int clanId)
        {
            lock (gate) { Member(userId, name); joinReqs.Add(NewReq(userId, name, cp, clans[clanId])); }
        }

        /// The clan a player is in (0: none).
        public int ClanOf(string userId) { lock (gate) return members.TryGetValue(userId, out MemberRec m) ? m.clanId : 0; }

        /// Ends the month: each member gets the share of the clan gold that their points earned, kept in the
        /// reward history; points and clan gold start again.
        public void CloseMonth()
        {
            lock (gate)
            {
                long time = Now;
                int clanRank = 0;
                foreach (ClanRec clan in clans.Values.OrderByDescending(c => c.clanPoint).ToList())
                {
                    clanRank++;
                    List<MemberRec> list = InClan(clan.clanId);
                    int total = list.Sum(m => m.point);
                    int paid = 0;
                    for (int i = 0; i < list.Count; i++)
                    {
                        MemberRec m = list[i];
                        float rate = total == 0 ? 0f : (float)m.point / total;
                        int prize = (int)(rate * clan.clanGold);
                        paid += prize;
                        m.gold += prize;
                        m.rewards.Insert(0, new Dictionary<string, object> { ["memberId"] = m.memberId, ["userId"] = m.userId, ["name"] = m.name,
                            ["clanId"] = clan.clanId, ["clanName"] = clan.name, ["point"] = m.point, ["rank"] = i + 1, ["rate"] = rate,
                            ["prize"] = prize, ["time"] = time });
                        m.rewardWaiting = true;
                        m.point = 0;
                    }
                    clan.history.Insert(0, new Dictionary<string, object> { ["clanId"] = clan.clanId, ["name"] = clan.name, ["point"] = clan.clanPoint,
                        ["rank"] = clanRank, ["gold"] = clan.clanGold - paid, ["prize"] = paid, ["totalGold"] = clan.clanGold, ["time"] = time });
                    clan.clanPoint = 0;
                    clan.clanGold = 0;
                }
            }
        }

        MemberRec Member(string userId, string name = null)
        {
            if (!members.TryGetValue(userId ?? "", out MemberRec m))
                members[userId ?? ""] = m = new MemberRec { memberId = nextMemberId++, userId = userId };
            if (!string.IsNullOrEmpty(name)) m.name = name;
            return m;
        }

        void Join(MemberRec m, ClanRec clan)
        {
            m.clanId = clan.clanId;
            m.joinTime = Now;
            m.leftTime = 0;
            m.point = 0;
            m.claimed = 0;
        }

        void Leave(MemberRec m)
        {
            m.clanId = 0;
            m.leftTime = Now;
            m.point = 0;
        }

        List<MemberRec> InClan(int clanId) => members.Values.Where(m => m.clanId == clanId).OrderByDescending(m => m.point).ThenBy(m => m.joinTime).ToList();

        ClanRec ClanOfMember(MemberRec m) => m != null && clans.TryGetValue(m.clanId, out ClanRec c) ? c : null;

        MemberRec Find(Call call, string key = "userId") => members.TryGetValue(call.Str(key) ?? "", out MemberRec m) ? m : null;

        JoinReq NewReq(string userId, string name, int cp, ClanRec clan) => new JoinReq
        {
            reqId = "R" + nextReqId++, userId = userId, name = name, cp = cp, clanId = clan.clanId, fee = clan.joinFee, time = Now
        };

        string Rank(ClanRec clan) => (clans.Values.Count(c => c.clanPoint > clan.clanPoint) + 1).ToString();

        int ExpandCost(ClanRec clan) => clan.maxSize >= LargestSize ? 0 : (clan.maxSize - StartSize + 1) * 10;

        Dictionary<string, object> ClanMap(ClanRec c) => new Dictionary<string, object>
        {
            ["clanId"] = c.clanId, ["name"] = c.name, ["createdTime"] = c.createdTime, ["avatar"] = c.avatar, ["description"] = c.description,
            ["reqLevel"] = c.reqLevel, ["joinFee"] = c.joinFee, ["clanPoint"] = c.clanPoint, ["clanGold"] = c.clanGold,
            ["memberCount"] = InClan(c.clanId).Count, ["maxSize"] = c.maxSize, ["flag"] = 0, ["avatarVip"] = c.avatarVip, ["avatarBorder"] = 0
        };

        Dictionary<string, object> MemberMap(MemberRec m) => new Dictionary<string, object>
        {
            ["memberId"] = m.memberId, ["userId"] = m.userId, ["name"] = m.name, ["clanId"] = m.clanId,
            ["memberType"] = ClanOfMember(m)?.leaderId == m.userId ? "LEADER" : "MEMBER",
            ["joinTime"] = m.joinTime, ["leftTime"] = m.leftTime, ["point"] = m.point, ["gold"] = m.gold
        };

        Dictionary<string, object> ReqMap(JoinReq r)
        {
            ClanRec c = clans.TryGetValue(r.clanId, out ClanRec found) ? found : new ClanRec();
            return new Dictionary<string, object>
            {
                ["reqId"] = r.reqId, ["userId"] = r.userId, ["name"] = r.name, ["cp"] = r.cp, ["clanId"] = r.clanId, ["clanName"] = c.name,
                ["clanAvatar"] = c.avatar, ["clanFlag"] = 0, ["clanAvatarVip"] = c.avatarVip, ["clanAvatarBorder"] = 0, ["time"] = r.time,
                ["fee"] = r.fee, ["status"] = r.status
            };
        }

        static List<T> Page<T>(IEnumerable<T> items, Call call, string size = "limit") =>
            items.Skip(call.Int("skip")).Take(call.Int(size) > 0 ? call.Int(size) : int.MaxValue).ToList();

        // The clan the player leads, or the status that says why not.
        int Lead(MemberRec m, out ClanRec clan)
        {
            clan = ClanOfMember(m);
            return clan == null ? 101 : clan.leaderId != m.userId ? 104 : 0;
        }

        // The clan's editable fields from the request's clan map; 100 without a name, 108 when another clan has it.
        int SetClan(ClanRec clan, Call info)
        {
            string name = info?.Str("name");
            if (string.IsNullOrWhiteSpace(name)) return 100;
            if (clans.Values.Any(c => c != clan && string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase))) return 108;
            clan.name = name;
            clan.description = info.Str("description") ?? "";
            clan.reqLevel = info.Int("reqLevel");
            clan.joinFee = info.Int("joinFee");
            clan.avatar = info.Int("avatar");
            clan.avatarVip = info.Int("avatarVip");
            return 0;
        }

        int[] Remain(MemberRec m)
        {
            if (m.contributedDay != Today) { m.contributed = new int[5]; m.contributedDay = Today; }
            return SupplyCaps.Select((cap, i) => cap - m.contributed[i]).ToArray();
        }

        void RegisterClan()
        {
            OnReset(() =>
            {
                clans.Clear(); members.Clear(); joinReqs.Clear();
                nextClanId = 1001; nextMemberId = 1; nextReqId = 1;
            });

            On("READ_CLAN_INFO", call =>
            {
                MemberRec m = Find(call);
                ClanRec clan = ClanOfMember(m);
                if (clan == null) return Reply(101);
                return Reply(0, ("member", MemberMap(m)), ("clan", ClanMap(clan)), ("leaderUserId", clan.leaderId),
                    ("leaderName", Member(clan.leaderId).name), ("clanRank", Rank(clan)), ("expandCost", ExpandCost(clan)));
            });

            On("READ_FULL_CLAN_INFO", call =>
            {
                MemberRec m = Find(call);
                ClanRec clan = ClanOfMember(m);
                if (clan == null) return Reply(101);
                return Reply(0, ("member", MemberMap(m)), ("clan", ClanMap(clan)), ("leaderUserId", clan.leaderId), ("leaderName", Member(clan.leaderId).name),
                    ("clanRank", Rank(clan)), ("rank", Rank(clan)), ("expandCost", ExpandCost(clan)), ("members", InClan(clan.clanId).Select(MemberMap).ToList()));
            });

            On("FETCH_RANDOM_CLAN", call =>
            {
                int own = Find(call)?.clanId ?? 0;
                var open = clans.Values.Where(c => c.clanId != own && InClan(c.clanId).Count < c.maxSize && c.reqLevel <= call.Int("level") && c.joinFee <= call.Int("gold"))
                    .OrderBy(c => random.Next()).Take(call.Int("size") > 0 ? call.Int("size") : 10);
                return Reply(0, ("clans", open.Select(ClanMap).ToList()));
            });

            On("SEARCH_CLAN", call =>
            {
                string name = call.Str("clanName") ?? "";
                var found = clans.Values.Where(c => c.name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).OrderByDescending(c => c.clanPoint);
                return Reply(0, ("clans", Page(found, call).Select(ClanMap).ToList()));
            });

            On("READ_TOP_CLAN", call =>
                Reply(0, ("clans", clans.Values.OrderByDescending(c => c.clanPoint).ThenBy(c => c.clanId).Take(20).Select(ClanMap).ToList()), ("rank", "")));

            On("READ_TOP_MEMBER", call =>
            {
                MemberRec m = Find(call);
                int clanId = call.Int("clanId") != 0 ? call.Int("clanId") : m?.clanId ?? 0;
                if (!clans.ContainsKey(clanId)) return Reply(clanId == 0 ? 101 : 103);
                List<MemberRec> list = InClan(clanId);
                return Reply(0, ("members", list.Select(MemberMap).ToList()), ("rank", (list.IndexOf(m) + 1).ToString()));
            });

            On("READ_HISTORY_TOP_MEMBER", call =>
            {
                MemberRec m = Find(call);
                if (m == null) return Reply(101);
                m.rewardWaiting = false;
                return Reply(0, ("records", m.rewards.Take(call.Int("size") > 0 ? call.Int("size") : 20).ToList()));
            });

            On("READ_HISTORY_TOP_CLAN", call =>
                clans.TryGetValue(call.Int("clanId"), out ClanRec clan) ? Reply(0, ("records", clan.history.Take(call.Int("size") > 0 ? call.Int("size") : 20).ToList())) : Reply(103));

            On("CREATE_CLAN", call =>
            {
                MemberRec m = Member(call.Str("userId"), call.Str("name"));
                if (m.clanId != 0) return Reply(102);
                var clan = new ClanRec { clanId = nextClanId, leaderId = m.userId, createdTime = Now };
                int status = SetClan(clan, call.Sub("clan"));
                if (status != 0) return Reply(status);
                clans[nextClanId++] = clan;
                Join(m, clan);
                joinReqs.Where(r => r.userId == m.userId && r.status == "PENDING").ToList().ForEach(r => r.status = "REJECTED");
                return Reply(0);
            });

            On("EDIT_CLAN", call =>
            {
                int status = Lead(Find(call), out ClanRec clan);
                return Reply(status == 0 ? SetClan(clan, call.Sub("clan")) : status);
            });

            On("DELETE_CLAN", call =>
            {
                MemberRec m = Find(call);
                int status = Lead(m, out ClanRec clan);
                if (status != 0) return Reply(status);
                if (InClan(clan.clanId).Count > 1) return Reply(116);
                Leave(m);
                clans.Remove(clan.clanId);
                joinReqs.Where(r => r.clanId == clan.clanId && r.status == "PENDING").ToList().ForEach(r => r.status = "REJECTED");
                return Reply(0);
            });

            On("LEAVE_CLAN", call =>
            {
                MemberRec m = Find(call);
                ClanRec clan = ClanOfMember(m);
                if (clan == null) return Reply(101);
                if (clan.leaderId == m.userId) return Reply(116);
                Leave(m);
                return Reply(0);
            });

            On("EXPAND_CLAN_SIZE", call =>
            {
                int status = Lead(Find(call), out ClanRec clan);
                if (status != 0) return Reply(status);
                if (clan.maxSize >= LargestSize) return Reply(115);
                if (clan.clanGold < ExpandCost(clan)) return Reply(107);
                clan.clanGold -= ExpandCost(clan);
                clan.maxSize++;
                return Reply(0);
            });

            On("ASK_JOIN_CLAN", call =>
            {
                MemberRec m = Member(call.Str("userId"), call.Str("name"));
                if (m.clanId != 0) return Reply(102);
                if (!clans.TryGetValue(call.Int("clanId"), out ClanRec clan)) return Reply(103);
                if (InClan(clan.clanId).Count >= clan.maxSize) return Reply(105);
                if (m.leftTime != 0 && Now - m.leftTime < 7 * 3600 * 1000L) return Reply(112);
                if (joinReqs.Any(r => r.userId == m.userId && r.clanId == clan.clanId && r.status == "PENDING")) return Reply(113);
                joinReqs.Add(NewReq(m.userId, m.name, call.Int("cp"), clan));
                return Reply(0);
            });

            On("CANCEL_SENT_JOIN_CLAN", call =>
            {
                JoinReq r = joinReqs.FirstOrDefault(q => q.reqId == call.Str("reqId") && q.userId == call.Str("userId"));
                if (r == null || r.status == "CANCELLED" || r.status == "ACCEPTED") return Reply(111);
                r.status = "CANCELLED";
                return Reply(0);
            });

            On("APPROVE_JOIN_CLAN", call =>
            {
                int status = Lead(Find(call), out ClanRec clan);
                if (status != 0) return Reply(status);
                JoinReq r = joinReqs.FirstOrDefault(q => q.reqId == call.Str("reqId") && q.clanId == clan.clanId && q.status == "PENDING");
                if (r == null) return Reply(111);
                if (!call.Bool("accept")) { r.status = "REJECTED"; return Reply(0); }
                MemberRec applicant = Member(r.userId);
                if (applicant.clanId != 0) { r.status = "REJECTED"; return Reply(102); }
                if (InClan(clan.clanId).Count >= clan.maxSize) return Reply(105);
                r.status = "ACCEPTED";
                Join(applicant, clan);
                joinReqs.Where(q => q.userId == r.userId && q.status == "PENDING").ToList().ForEach(q => q.status = "REJECTED");
                return Reply(0);
            });

            On("FETCH_JOIN_CLAN", call =>
            {
                int status = Lead(Find(call), out ClanRec clan);
                if (status != 0) return Reply(status);
                var pending = joinReqs.Where(r => r.clanId == clan.clanId && r.status == "PENDING").ToList();
                return Reply(0, ("records", Page(pending, call).Select(ReqMap).ToList()), ("total", pending.Count));
            });

            On("FETCH_SENT_JOIN_CLAN", call =>
            {
                var sent = joinReqs.Where(r => r.userId == call.Str("userId") && (r.status == "PENDING" || r.status == "REJECTED")).ToList();
                return Reply(0, ("records", Page(sent, call).Select(ReqMap).ToList()), ("total", sent.Count));
            });

            On("KICK_MEMBER", call =>
            {
                MemberRec m = Find(call);
                int status = Lead(m, out ClanRec clan);
                if (status != 0) return Reply(status);
                MemberRec kicked = Find(call, "kickUserId");
                if (kicked == null || kicked.clanId != clan.clanId) return Reply(114);
                if (kicked == m) return Reply(100);
                Leave(kicked);
                return Reply(0);
            });

            On("RELINQUISH_LEADER", call =>
            {
                int status = Lead(Find(call), out ClanRec clan);
                if (status != 0) return Reply(status);
                MemberRec successor = Find(call, "successorUserId");
                if (successor == null || successor.clanId != clan.clanId) return Reply(114);
                clan.leaderId = successor.userId;
                return Reply(0);
            });

            On("TRANSFER_CLAN_ACCOUNT", call =>
            {
                MemberRec m = Find(call, "fromId");
                string toId = call.Str("toId");
                if (m == null) return Reply(101);
                if (string.IsNullOrEmpty(toId) || members.ContainsKey(toId)) return Reply(102);
                members.Remove(m.userId);
                foreach (ClanRec c in clans.Values.Where(c => c.leaderId == m.userId)) c.leaderId = toId;
                foreach (JoinReq r in joinReqs.Where(r => r.userId == m.userId)) { r.userId = toId; r.name = call.Str("toName"); }
                m.userId = toId;
                m.name = call.Str("toName");
                members[toId] = m;
                return Reply(0);
            });

            On("ATTEND_CLAN", call =>
            {
                MemberRec m = Find(call);
                ClanRec clan = ClanOfMember(m);
                if (clan == null) return Reply(101);
                if (m.attended == Today) return Reply(110);
                m.attended = Today;
                m.point += 100;
                clan.clanPoint += 100;
                return Reply(0);
            });

            On("CHECK_ATTEND_CLAN", call =>
            {
                MemberRec m = Find(call);
                if (ClanOfMember(m) == null) return Reply(101);
                if (m.rewardWaiting) return Reply(106);
                return Reply(0, ("remain", m.attended == Today ? 0 : 1), ("tillNext", TillTomorrow()));
            });

            On("CHECK_DONATE_CLAN", call =>
            {
                MemberRec m = Find(call);
                if (ClanOfMember(m) == null) return Reply(101);
                return Reply(0, ("remain", m.donated == Today ? 0 : 1), ("tillNext", TillTomorrow()));
            });

            On("DONATE_CLAN", call =>
            {
                MemberRec m = Find(call);
                ClanRec clan = ClanOfMember(m);
                if (clan == null) return Reply(101);
                if (m.donated == Today) return Reply(110);
                if (call.Int("gold") <= 0) return Reply(100);
                m.donated = Today;
                clan.clanGold += call.Int("gold") / 10000;
                m.point += 100;
                clan.clanPoint += 100;
                return Reply(0, ("clan", ClanMap(clan)));
            });

            On("CHECK_CLAIM_ACCUM_CLAN_AWARD", call =>
            {
                MemberRec m = Find(call);
                return ClanOfMember(m) == null ? Reply(101) : Reply(0, ("claimed", m.claimed));
            });

            On("CLAIM_ACCUM_CLAN_AWARD", call =>
            {
                MemberRec m = Find(call);
                if (ClanOfMember(m) == null) return Reply(101);
                if (m.claimed >= AccumTargets.Length || m.point < AccumTargets[m.claimed]) return Reply(100);
                m.claimed++;
                return Reply(0);
            });

            On("CONSUME_CLAN_GOLD", call =>
            {
                MemberRec m = Find(call);
                if (ClanOfMember(m) == null) return Reply(101);
                int price = call.Int("price");
                if (price <= 0) return Reply(100);
                if (m.gold < price) return Reply(107);
                m.gold -= price;
                return Reply(0);
            });

            On("CONTRIBUTE_CLAN_POINT", call =>
            {
                MemberRec m = Find(call);
                ClanRec clan = ClanOfMember(m);
                if (clan == null) return Reply(101);
                int supply = Array.IndexOf(Supplies, call.Str("supply"));
                if (supply < 0 || call.Int("point") <= 0) return Reply(100);
                int add = Math.Min(call.Int("point"), Remain(m)[supply]);
                if (add <= 0) return Reply(110);
                m.contributed[supply] += add;
                m.point += add;
                clan.clanPoint += add;
                return Reply(0);
            });

            On("CHECK_CONTRIBUTE_CLAN_POINT", call =>
            {
                MemberRec m = Find(call);
                return ClanOfMember(m) == null ? Reply(101) : Reply(0, ("remain", Remain(m)));
            });
        }

        static long TillTomorrow() => (long)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalMilliseconds;
    }
}
