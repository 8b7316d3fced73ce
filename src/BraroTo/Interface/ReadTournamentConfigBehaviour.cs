/*
 * Asks the server for the tournament of the current day, formatted yyyyMMdd from AsynDateTime, in
 * the player's league, and hands the answer to the callback given to ReadConfig. A response with
 * status 0 and a config is stored in Config, Rewards and League before the callback runs. Any
 * other response, or an error, calls back with two nulls and leaves the stored values as they
 * were. Only the latest callback is kept, so a second ReadConfig before the first answer makes
 * both answers go to the second caller.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.Tournament;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BraroTo
{
    // Reads today's tournament of the player's league and its rank rewards; keeps the last answer.
    public class ReadTournamentConfigBehaviour : RequestBehaviour<ReadTournamentConfigRequest, ReadTournamentConfigResponse>
    {
        public const int VERSION = 1;

        private Action<TournamentConfig, List<TournamentReward>> callback;

        public TournamentConfig Config { get; private set; }
        public List<TournamentReward> Rewards { get; private set; }
        public int League { get; private set; }

        public void ReadConfig(Action<TournamentConfig, List<TournamentReward>> callback)
        {
            this.callback = callback;

            ReadTournamentConfigRequest req = new ReadTournamentConfigRequest();
            req.date = AsynDateTime.Instance.now.ToString("yyyyMMdd");
            req.league = ItemManager.tournamentLeague;
            req.version = VERSION;
            PostRequest(req, timeout: 5);
        }
        public override void OnError(string error)
        {
            base.OnError(error);
            if (callback != null)
            {
                callback(null, null);
            }
        }
        public override void Process(ReadTournamentConfigResponse data)
        {
            if (data != null && data.status == 0 && data.config != null)
            {
                Config = data.config;
                // A response without rank rewards still gives callers an empty list, never null,
                // once Config is set.
                Rewards = data.rankRewards ?? new List<TournamentReward>();
                League = data.league;
                if (callback != null)
                {
                    callback(Config, Rewards);
                }
            }
            else if (callback != null)
            {
                callback(null, null);
            }
        }
    }
}
