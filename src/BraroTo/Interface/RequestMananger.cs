/*
 * Awake makes the object survive scene loads and adds one component for each request kind, keeping
 * each in a field. Each behaviour holds a single pending callback. Giving every kind its own
 * component lets different requests wait at the same time without replacing each other's callback.
 * The fields stay null until Awake runs.
 */
using UnityEngine;

namespace BraroTo
{
    // Holds the request behaviours of PvP and the tournament, each on its own component; kept between scenes so
    // that an answer reaches its caller after a scene change.
    public class RequestMananger : Singleton<RequestMananger>
    {
        /// <summary>
        /// 1vs1 and 1vs3 use two components of the same type. GetComponent would return only the
        /// first of them, so callers must use these fields to reach the right one.
        /// </summary>
        public PvPBalanceTrafficBehaviour PvPBalanceTrafficBehaviour1Vs1;
        public PvPBalanceTrafficBehaviour PvPBalanceTrafficBehaviour1Vs3;
        public PvPArenaMatchingBehaviour PvPArenaMatchingBehaviour;
        public UpdatePvPLeaderboardBehaviour UpdatePvPLeaderboardBehaviour;
        public QueryPvPLeaderboardBehaviour QueryPvPLeaderboardBehaviour;
        public ReadTournamentConfigBehaviour ReadTournamentConfig;
        public ReadTournamentDetailBehaviour ReadTournamentDetail;
        public PlayTournamentBehaviour PlayTournament;
        public UpdateTopTournamentBehaviour UpdateTopTournament;
        public UpdateTopAllTournamentBehaviour UpdateTopAllTournament;
        public ReadTopAllTournamentBehaviour ReadTopAllTournament;

        void Awake()
        {
            // This is done first, so the components added below outlive scene changes together
            // with the object.
            DontDestroyOnLoad(gameObject);
            PvPBalanceTrafficBehaviour1Vs1 = gameObject.AddComponent<PvPBalanceTrafficBehaviour>();
            PvPBalanceTrafficBehaviour1Vs3 = gameObject.AddComponent<PvPBalanceTrafficBehaviour>();
            PvPArenaMatchingBehaviour = gameObject.AddComponent<PvPArenaMatchingBehaviour>();
            UpdatePvPLeaderboardBehaviour = gameObject.AddComponent<UpdatePvPLeaderboardBehaviour>();
            QueryPvPLeaderboardBehaviour = gameObject.AddComponent<QueryPvPLeaderboardBehaviour>();
            ReadTournamentConfig = gameObject.AddComponent<ReadTournamentConfigBehaviour>();
            ReadTournamentDetail = gameObject.AddComponent<ReadTournamentDetailBehaviour>();
            PlayTournament = gameObject.AddComponent<PlayTournamentBehaviour>();
            UpdateTopTournament = gameObject.AddComponent<UpdateTopTournamentBehaviour>();
            UpdateTopAllTournament = gameObject.AddComponent<UpdateTopAllTournamentBehaviour>();
            ReadTopAllTournament = gameObject.AddComponent<ReadTopAllTournamentBehaviour>();
        }
    }
}
