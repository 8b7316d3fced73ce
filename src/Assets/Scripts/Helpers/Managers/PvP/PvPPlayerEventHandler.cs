/*
 * Carries PvP game state between players through Photon player custom properties, and computes
 * ranked points. PvPPlayerEventHandler keeps one table holding every sync slot. SendSyncData
 * writes the event code under "c", updates the slots that event uses and publishes the whole
 * table; on the receiving side, OnReceivedSyncData is fed by PvPPhotonEventHandler and turns that
 * code back into a call on eventInterface. InitData must run before SetData or SendSyncData.
 * PVPPointCalculator derives win and lose points from rank levels, a league bonus and how often
 * the opponent appears in a short recent-opponent history saved in PlayerPrefs as JSON.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;

public class PvPPlayerEventHandler : TSingleton<PvPPlayerEventHandler>
{
    /// <summary>
    /// Receives opponent events; it must be assigned before property updates arrive, because
    /// OnReceivedSyncData calls it without a null check.
    /// </summary>
    public IPvPEventInterface eventInterface;

    /// <summary>
    /// The full per-player state sent on every SendSyncData; it is created by InitData.
    /// </summary>
    ExitGames.Client.Photon.Hashtable cachedPlayerProps;
    public void InitData()
    {
        // Replaces any previous table, so every slot starts at 0 or null; "c" and "g" are added
        // later by SendSyncData and SetData.
        cachedPlayerProps = new ExitGames.Client.Photon.Hashtable();
        cachedPlayerProps.Add("j", 0);
        cachedPlayerProps.Add("d", 0);
        cachedPlayerProps.Add("f", 0);
        cachedPlayerProps.Add("l", 0);
        cachedPlayerProps.Add("m", 0);

        cachedPlayerProps.Add("i", null);
        cachedPlayerProps.Add("h", null);
        cachedPlayerProps.Add("n", null);
    }

    /// <summary>
    /// Stores the initial player data in slot "g" without publishing it; it goes out with the next
    /// SendSyncData.
    /// </summary>
    public void SetData(ExitGames.Client.Photon.Hashtable initPlayerData)
    {
        if (cachedPlayerProps.ContainsKey("g"))
        {
            cachedPlayerProps["g"] = initPlayerData;
        }
        else
        {
            cachedPlayerProps.Add("g", initPlayerData);
        }
    }
    /// <summary>
    /// Call to sending event data to Photon server
    /// </summary>
    /// <param name="eventCode">Event code.</param>
    /// <param name="data">Data.</param>
    public void SendSyncData(PvPSyncDataCode eventCode, object data = null)
    {
        // Every send republishes all slots, so receivers tell events apart only by "c". Slots
        // written by earlier events keep their values until ResetState.
        cachedPlayerProps["c"] = (byte)eventCode;

        switch (eventCode)
        {
            case PvPSyncDataCode.RequestReplay:
                cachedPlayerProps["j"] = data;
                break;

            case PvPSyncDataCode.LoadGamePlayCompleted:
                cachedPlayerProps["d"] = data;
                break;
            case PvPSyncDataCode.WinOnCountDownTimeOut:
            case PvPSyncDataCode.WinOnReachTargetFirst:
                cachedPlayerProps["n"] = data;
                break;

            case PvPSyncDataCode.Death:
                // The flags "f", "l" and "m" are set to 1 here and cleared only by ResetState.
                cachedPlayerProps["f"] = 1;

                // A null payload keeps the previous death data in "h".
                if (data != null)
                    cachedPlayerProps["h"] = data;

                break;
            case PvPSyncDataCode.StartCountDown:
                cachedPlayerProps["l"] = 1;
                cachedPlayerProps["i"] = data;
                break;
            case PvPSyncDataCode.StopCountDown:
                cachedPlayerProps["m"] = 1;
                cachedPlayerProps["i"] = null;
                break;
            case PvPSyncDataCode.RoomDataChange:
            case PvPSyncDataCode.GameDataChange:
            case PvPSyncDataCode.DumpGameDataChange:
                // A null payload keeps the previous data in "g".
                if (data != null)
                    cachedPlayerProps["g"] = data;
                break;
            // Restores the slots InitData created to their starting values and clears "g".
            case PvPSyncDataCode.ResetState:
                cachedPlayerProps["d"] = 0;
                cachedPlayerProps["f"] = 0;
                cachedPlayerProps["j"] = 0;
                cachedPlayerProps["m"] = 0;
                cachedPlayerProps["g"] = null;
                cachedPlayerProps["l"] = 0;
                cachedPlayerProps["n"] = null;
                cachedPlayerProps["h"] = null;
                cachedPlayerProps["i"] = null;
                break;
        }

        // Publishes the table as the local player's properties, which reaches the other clients'
        // OnPhotonPlayerPropertiesChanged.
        PhotonNetwork.player.SetCustomProperties(cachedPlayerProps);
    }

    /// <summary>
    /// Receives the code that PvPPhotonEventHandler read from "c". The Parse calls cast the "n",
    /// "h" and "i" slots to Hashtable, so the sender must have stored a Hashtable there.
    /// </summary>
    public void OnReceivedSyncData(PhotonPlayer player, PvPSyncDataCode pvpEventCode, ExitGames.Client.Photon.Hashtable props)
    {
        if (props != null)
        {
            switch (pvpEventCode)
            {
                case PvPSyncDataCode.LoadGamePlayCompleted:
                    eventInterface.OnOpponentLoadGameCompleted();
                    break;
                case PvPSyncDataCode.WinOnCountDownTimeOut:
                case PvPSyncDataCode.WinOnReachTargetFirst:
                    var playerData = PvPPlayerData.Parse((ExitGames.Client.Photon.Hashtable)props["n"]);
                    eventInterface.OnOpponentWin(player, playerData);
                    break;
                case PvPSyncDataCode.Death:
                    var playerData2 = PvPPlayerData.Parse((ExitGames.Client.Photon.Hashtable)props["h"]);
                    eventInterface.OnOpponentDeath(playerData2);
                    break;
                case PvPSyncDataCode.GameDataChange:
                    // Both game-data codes notify with DataIn.Game.
                    eventInterface.OnOpponentDataChange(DataIn.Game);
                    break;
                case PvPSyncDataCode.DumpGameDataChange:
                    eventInterface.OnOpponentDataChange(DataIn.Game);
                    break;
                case PvPSyncDataCode.RoomDataChange:
                    eventInterface.OnOpponentDataChange(DataIn.Room);
                    break;
                // Nothing is dispatched for a reset.
                case PvPSyncDataCode.ResetState:
                    break;
                case PvPSyncDataCode.RequestReplay:

                    eventInterface.OnReplayRequestEvent();

                    break;
                case PvPSyncDataCode.StartCountDown:
                    var playerData3 = PvPPlayerData.Parse((ExitGames.Client.Photon.Hashtable)props["i"]);
                    eventInterface.OnStartCountDown(playerData3);
                    break;
                case PvPSyncDataCode.StopCountDown:
                    eventInterface.OnStopCountDown();
                    break;
            }
        }
    }
}

public class PVPPointCalculator
{
    /// <summary>
    /// Rank thresholds in ascending order; GetLevelPvP returns the index of the first threshold
    /// that is not below a point total.
    /// </summary>
    public static int[] PointDatas =
    {
          0,    50,  100,200,
          500,  1000,2000,4000,
          7000, 10000,15000,20000,
          30000,50000,70000,100000
    };
    /// <summary>
    /// Recent opponent ids, loaded from the PlayerPrefs key "lastOpponent" when the calculator is
    /// constructed.
    /// </summary>
    public LastOpponentId mLastOpponentId;
    public PVPPointCalculator()
    {
        LoadLastOpponents();
    }

    private void LoadLastOpponents()
    {
        string lastOpponentIds = PlayerPrefs.GetString("lastOpponent", string.Empty);
        if (!string.IsNullOrEmpty(lastOpponentIds))
        {
            // Reads the JSON that AddOpponents writes.
            mLastOpponentId = JsonFx.Json.JsonReader.Deserialize<LastOpponentId>(lastOpponentIds);
        }
        else
        {
            mLastOpponentId = new LastOpponentId();
        }
    }

    /// <summary>
    /// Ignores empty ids. It appends the id, then drops the oldest once the list reaches 10, so at
    /// most 9 ids remain after each call: 9 ids plus a new one makes 10, and removing the first
    /// leaves 9. The list is saved after every accepted id.
    /// </summary>
    public void AddOpponents(string opponentId)
    {
        if (string.IsNullOrEmpty(opponentId)) return;
        mLastOpponentId.opponents.Add(opponentId);
        if (mLastOpponentId.opponents.Count >= 10)
        {
            mLastOpponentId.opponents.RemoveAt(0);
        }
        string lastOpponentIds = JsonFx.Json.JsonWriter.Serialize(mLastOpponentId);
        PlayerPrefs.SetString("lastOpponent", lastOpponentIds);
    }

    /// <summary>
    /// Room-code games (isCreateRoom) give 0. Otherwise the result is 20 minus the level gap plus
    /// the league bonus, divided by n(n+1), where n is how often opponentId appears in the history.
    /// Example: 150 own points is level 3, 600 opponent points is level 5, and league 2 gives bonus
    /// 4, so 20 - (3 - 5) + 4 = 26; with the opponent met twice, 26 / 6 = 4 by integer division.
    /// </summary>
    public int GetPVP2WinPoint(bool isCreateRoom, CPRange myCPRange, string opponentId, int opponentPoint)
    {
        int point = 0;
        if (!isCreateRoom)
        {
            int myPoint = PlayerPrefs.GetInt("RankPoint", 0);
            point = 20 - (GetLevelPvP(myPoint) - GetLevelPvP(opponentPoint)) + GetBonusPointByLeage(myCPRange);
            int playCount = GetPlayCountThisOpponent(opponentId);
            if (playCount != 0)
            {
                point /= playCount * (playCount + 1);
            }
        }
        return point;
    }

    /// <summary>
    /// Same shape as the win formula, with base 15 and the level gap added, so a higher-level
    /// player loses more. With the win example's numbers, 15 + (3 - 5) + 4 = 17, and 17 / 6 = 2.
    /// </summary>
    public int GetPVP2LosePoint(bool isCreateRoom, CPRange myCPRange, string opponentId, int opponentPoint)
    {
        int point = 0;
        if (!isCreateRoom)
        {
            int myPoint = PlayerPrefs.GetInt("RankPoint", 0);
            point = 15 + (GetLevelPvP(myPoint) - GetLevelPvP(opponentPoint)) + GetBonusPointByLeage(myCPRange);
            int playCount = GetPlayCountThisOpponent(opponentId);
            if (playCount != 0)
            {
                point /= playCount * (playCount + 1);
            }
        }
        return point;
    }

    /// <summary>
    /// Averages 20 minus the level gap over the first three entries of optPoint using integer
    /// division, then adds the league bonus; optPoint needs at least three items. Example: from
    /// level 3 against levels 3, 4 and 5, 20 + 21 + 22 = 63, and 63 / 3 = 21, plus the bonus.
    /// </summary>
    public int GetPVP4WinPoint(CPRange myCPRange, int[] optPoint)
    {
        int point = 0;
        int myPoint = PlayerPrefs.GetInt("RankPoint", 0);
        for (int i = 1; i < 4; i++)
        {
            point += 20 - (GetLevelPvP(myPoint) - GetLevelPvP(optPoint[i - 1]));
        }

        int bonusPoint = GetBonusPointByLeage(myCPRange);
        point /= 3;
        point += bonusPoint;
        return point;
    }

    /// <summary>
    /// Same averaging with base 15 and the gap added: from level 3 against levels 3, 4 and 5, 15 +
    /// 14 + 13 = 42, and 42 / 3 = 14, plus the bonus.
    /// </summary>
    public int GetPVP4LosePoint(CPRange myCPRange, int[] optPoint)
    {
        int point = 0;
        int myPoint = PlayerPrefs.GetInt("RankPoint", 0);
        for (int i = 1; i < 4; i++)
        {
            point += 15 + (GetLevelPvP(myPoint) - GetLevelPvP(optPoint[i - 1]));
        }

        int bonusPoint = GetBonusPointByLeage(myCPRange);
        point /= 3;
        point += bonusPoint;
        return point;
    }

    /// <summary>
    /// Maps cpRange values 1 to 6 onto 0 to 20 in steps of 4; any other value falls outside the
    /// array and throws IndexOutOfRangeException.
    /// </summary>
    private int GetBonusPointByLeage(CPRange cpRange)
    {
        int[] points = new[] { 0, 4, 8, 12, 16, 20 };
        return points[(int)cpRange - 1];
    }

    /// <summary>
    /// Returns the first index whose threshold is at least point: 0 gives 0, 150 gives 3 (100 &lt;
    /// 150 &lt;= 200), and anything above 100000 gives the last index, 15.
    /// </summary>
    public static int GetLevelPvP(int point)
    {
        for (int i = 0; i < PointDatas.Length; i++)
        {
            if (point <= PointDatas[i])
            {
                return i;
            }
        }
        return PointDatas.Length - 1;
    }

    /// <summary>
    /// Counts occurrences in the saved history; opponentId must not be null, since Equals is called
    /// on it. Whether the current match is counted depends on whether AddOpponents was called
    /// first.
    /// </summary>
    public int GetPlayCountThisOpponent(string opponentId)
    {
        int result = 0;
        for (int i = 0; i < mLastOpponentId.opponents.Count; i++)
        {
            if (opponentId.Equals(mLastOpponentId.opponents[i]))
            {
                result++;
            }
        }
        return result;
    }
}

/// <summary>
/// Serialized to and from JSON by PVPPointCalculator under the PlayerPrefs key "lastOpponent".
/// </summary>
public class LastOpponentId
{
    public List<string> opponents = new List<string>();
}
