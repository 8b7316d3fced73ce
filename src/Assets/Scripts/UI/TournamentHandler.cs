/*
 * Holds the player's league tournament as the last config read left it. Init takes the config and
 * a server-time base. UpdateState places that clock in None, Coming, OnGoing or OnRewarding and
 * runs a CountDownClock that lasts across scenes up to the next boundary, where it evaluates
 * itself again. Detail reads and score sends replace the table and announce it through
 * OnTournamentStateChange. Without a config from Init, Play refuses and SendUserMatchInfo does
 * nothing.
 */
using System;
using BraroTo;
using BraroTo.Data;
using UnityEngine;

// Follows today's tournament of the player's league (as RequestMananger last read it): its state and clock,
// its table, the player's results sent at the end of a tournament game. Kept across scenes.
public class TournamentHandler : TSingleton<TournamentHandler>
{
    public event Action<EventState, UITourInfo> OnTournamentStateChange;
    public event Action<string> onRewardTimeTickEvent;
    public event Action<string> onEndTimeTickEvent;
    public event Action<string> onStartTimeTickEvent;
    public event Action<EventFireState> OnTournamentEvent;

    public bool checkUpdate;

    public EventState State { get; private set; }

    public UITourInfo Info { get; private set; } = new UITourInfo();

    private string id;
    private string userId;
    private string nickname;

    // The server's time when the config was taken, in unix milliseconds, and the game time it was taken at.
    private long baseNow;
    /// <summary>
    /// Now adds the Time.time that has passed since this moment to baseNow.
    /// </summary>
    private float baseTime;
    private CountDownClock clock;

    // What a revive costs in a tournament game.
    public int RequireGoldOrCrystal
    {
        // Zero until a config is loaded.
        get { return Info.config == null ? 0 : Info.config.reviveGold; }
    }

    private long Now
    {
        // For example, a baseNow of 1,000,000 with 2.5 s of game time since gives 1,002,500.
        get { return baseNow + (long)((Time.time - baseTime) * 1000f); }
    }

    public void Init(string id, string userId, string name, LeagueType league, bool force)
    {
        this.id = id;
        this.userId = userId;
        nickname = name;
        ReadTournamentConfigBehaviour reader = Singleton<RequestMananger>.Instance.ReadTournamentConfig;
        // With the same date, same league and a config already held, the reset is skipped and the
        // current state is only announced again; force always rebuilds.
        if (!force && Info.config != null && reader.Config != null && Info.config.date == reader.Config.date && Info.league == league)
        {
            Announce();
            return;
        }
        // The clock base is reset together with the config so that phase times and Now come from
        // the same read.
        Info = new UITourInfo { league = league, config = reader.Config, rewards = reader.Rewards };
        baseNow = new DateTimeOffset(AsynDateTime.Instance.now).ToUnixTimeMilliseconds();
        baseTime = Time.time;
        UpdateState();
        UpdateOnlyTournamentDetail();
    }

    public void UpdateMyInfo(string name)
    {
        nickname = name;
    }

    // Reads the tournament's table again.
    public void UpdateOnlyTournamentDetail()
    {
        // Without a config there is no date or start time to ask for.
        if (Info.config == null)
        {
            return;
        }
        Singleton<RequestMananger>.Instance.ReadTournamentDetail.ReadDetail(Info.config.date, Info.config.startTime.ToString(), (int)Info.league, detail =>
        {
            Info.detail = detail;
            Announce();
        });
    }

    // Enters the running tournament.
    public void Play(Action<bool> callback)
    {
        if (State != EventState.OnGoing)
        {
            callback(false);
            return;
        }
        // OnGoing is reached only with a config, so Info.config is set here; a null reply counts
        // as failure.
        Singleton<RequestMananger>.Instance.PlayTournament.Play(Info.config.date, Info.config.startTime.ToString(), 0, (int)Info.league, data =>
        {
            callback(data != null);
        });
    }

    // Sends the result of a tournament game: this tournament's score, then the all-tournaments best.
    public void SendUserMatchInfo(int wave, string time, Action callback)
    {
        // Returns without calling the callback when there is no config.
        if (Info.config == null)
        {
            return;
        }
        TournamentUserScore score = new TournamentUserScore { id = id, userId = userId, nickname = nickname, wave = wave, time = time };
        RequestMananger requests = Singleton<RequestMananger>.Instance;
        requests.UpdateTopTournament.UpdateTournament(Info.config.date, Info.config.startTime.ToString(), score, detail =>
        {
            Info.detail = detail;
            Announce();
            TournamentAllScore all = new TournamentAllScore
            {
                id = id,
                userId = userId,
                nickname = nickname,
                highWave = Mathf.Max(wave, PlayerPrefs.GetInt("HighWaveTournament", 0))
            };
            // Sent only after the tournament score reply arrives, which keeps the two sends in
            // order.
            requests.UpdateTopAllTournament.UpdateScore(all, callback);
        });
    }

    private void UpdateState()
    {
        TournamentConfig config = Info.config;
        long now = Now;
        Action<string> tick = null;
        long until = 0;
        // All times are unix milliseconds; past rewardTime, or with no config, no phase is
        // tracked.
        if (config == null || now >= config.rewardTime)
        {
            State = EventState.None;
        }
        else if (now < config.startTime)
        {
            State = EventState.Coming;
            until = config.startTime;
            tick = data => onStartTimeTickEvent?.Invoke(data);
        }
        else if (now < config.endTime)
        {
            State = EventState.OnGoing;
            until = config.endTime;
            // While running, the time left to endTime goes to onRewardTimeTickEvent; while
            // rewarding, the time left to rewardTime goes to onEndTimeTickEvent.
            tick = data => onRewardTimeTickEvent?.Invoke(data);
        }
        else
        {
            State = EventState.OnRewarding;
            until = config.rewardTime;
            tick = data => onEndTimeTickEvent?.Invoke(data);
        }
        if (clock == null)
        {
            // A single clock, created once and kept across scenes, serves every phase.
            clock = CountDownClock.CreateClockInstance(false);
        }
        // Stopped first so that in None no countdown from an earlier phase keeps running.
        clock.StopCount();
        if (tick != null)
        {
            // Captures the phase so the timeout knows which one ended; StartReward is raised only
            // when OnGoing ends, after the state has been recomputed.
            EventState state = State;
            // Milliseconds are rounded up to whole seconds, so 1,500 ms left counts as 2 seconds.
            clock.StartCountdown(0, 0, (int)Math.Ceiling((until - now) / 1000.0), tick, () =>
            {
                UpdateState();
                if (state == EventState.OnGoing)
                {
                    OnTournamentEvent?.Invoke(EventFireState.StartReward);
                }
            });
        }
        // Announced on every evaluation, including None.
        Announce();
    }

    private void Announce()
    {
        OnTournamentStateChange?.Invoke(State, Info);
    }
}
