/*
 * Keeps the tournament screen in step with TournamentHandler. OnEnable subscribes to its
 * state-change event and its three clock-tick events, and OnDisable removes the same handlers, so
 * a disabled screen gets no updates. Start reads the tournament config and then initialises the
 * handler with the player's ids, name and league; the handler's state changes then drive the state
 * label, the Play button and the table. With allTournaments set, Start also reads the
 * all-tournament top list, and the state handler leaves the table alone so that list stays on
 * screen.
 */
using System.Collections.Generic;
using ABIPlugins;
using BraroTo;
using BraroTo.Data;
using UnityEngine;
using UnityEngine.UI;

// The tournament screen: today's tournament of the player's league, its state and clock, its table and the
// player's rank; Play enters it. On the league screen (allTournaments) the table is the best of all tournaments.
public class UITournament : MonoBehaviour
{
    public bool allTournaments;
    public Text txtState;
    public Text txtClock;
    public Text txtMyRank;
    public Text txtPlayers;
    public Text[] rows;
    public Button btnPlay;

    void OnEnable()
    {
        // All three countdowns (start, end, reward) go to the same OnTick, so the clock shows
        // whichever one the handler is ticking.
        TSingleton<TournamentHandler>.Instance.OnTournamentStateChange += OnTournamentStateChange;
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent += OnTick;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent += OnTick;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent += OnTick;
    }

    void OnDisable()
    {
        // These must remove exactly the delegates added in OnEnable, or the handler would keep
        // calling into a disabled or destroyed screen.
        TSingleton<TournamentHandler>.Instance.OnTournamentStateChange -= OnTournamentStateChange;
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent -= OnTick;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent -= OnTick;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent -= OnTick;
    }

    void Start()
    {
        btnPlay.onClick.AddListener(ClickPlay);
        // The config and rewards passed to this callback go unused here; the callback only makes
        // Init wait until the config has been read.
        Singleton<RequestMananger>.Instance.ReadTournamentConfig.ReadConfig((TournamentConfig config, List<TournamentReward> rewards) =>
        {
            string player = string.Empty;
            // The player id starts empty and is filled through the ref argument before Init uses
            // it.
            FiBPvPLeaderBoard.GetOrRandomUserId(ref player);
            TSingleton<TournamentHandler>.Instance.Init(player, GAMESTATE.user_id, PlayerPrefs.GetString("NameUser", "NoName"), (LeagueType)ItemManager.tournamentLeague, false);
        });
        // The top-list read is started at once, alongside the config read, not after it.
        if (allTournaments)
        {
            Singleton<RequestMananger>.Instance.ReadTopAllTournament.ReadTop(GAMESTATE.user_id, ShowAllTournaments);
        }
    }

    void OnTick(string time)
    {
        txtClock.text = time;
    }

    void OnTournamentStateChange(EventState state, UITourInfo info)
    {
        // Any state other than the three named ones shows "Tour unavailable".
        txtState.text = state == EventState.OnGoing ? "On Going" : state == EventState.OnRewarding ? "On Rewarding" : state == EventState.Coming ? "Next Tour" : "Tour unavailable";
        btnPlay.interactable = state == EventState.OnGoing;
        // A null detail leaves the previous table, player count and rank as they were.
        if (allTournaments || info.detail == null)
        {
            return;
        }
        // A null record list counts as empty, so every row is hidden.
        List<TournamentUserScore> records = info.detail.records ?? new List<TournamentUserScore>();
        // Rows past the record count are hidden, and records past the row count are not shown:
        // with 10 rows and 3 records, rows 0 to 2 read "1." to "3." and rows 3 to 9 are switched
        // off.
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(i < records.Count);
            if (i < records.Count)
            {
                rows[i].text = string.Format("{0}. {1}  {2}  {3}", i + 1, records[i].nickname, records[i].wave, records[i].time);
            }
        }
        txtPlayers.text = info.detail.players.ToString();
        // "--" when the detail has no entry for this player.
        txtMyRank.text = info.detail.me != null ? info.detail.me.rank.ToString() : "--";
    }

    void ShowAllTournaments(List<TournamentAllScore> records, string rank)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(i < records.Count);
            if (i < records.Count)
            {
                rows[i].text = string.Format("{0}. {1}  {2}", i + 1, records[i].nickname, records[i].highWave);
            }
        }
        txtMyRank.text = string.IsNullOrEmpty(rank) ? "--" : rank;
    }

    void ClickPlay()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The tournament scene loads only when the handler reports success; otherwise the player
        // is told to check the connection.
        TSingleton<TournamentHandler>.Instance.Play(ok =>
        {
            if (ok)
            {
                Singleton<WaitScene>.Instance.LoadScene("GameTournament");
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue("msg_check_internet"));
            }
        });
    }
}
