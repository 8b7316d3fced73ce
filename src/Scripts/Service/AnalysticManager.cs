/*
 * Turns game events into Firebase Analytics events: every public method passes an event name and
 * its arguments to Log, which joins them into one string parameter named value. Spend and Collect
 * build their event name from the reason's enum type, and PVPRoomMatchEvent takes its name from
 * the caller. Nothing is returned, and no call checks whether the log went through.
 */
using System;
using Firebase.Analytics;
using UnityEngine;

// The game's analytics: each call logs one event, named as the method, with its values, through Firebase Analytics.
public class AnalysticManager : Singleton<AnalysticManager>
{
    /// <summary>
    /// string.Join calls ToString on each value, so enums log their member name and bools log True
    /// or False; with no values the parameter is an empty string. For example, BuyMiniShip(2, 1, 5)
    /// logs the event BuyMiniShip with the value 2_1_5.
    /// </summary>
    void Log(string name, params object[] values)
    {
        // Every event shares the one parameter name value, so numbers arrive inside a text value
        // rather than as separate numeric parameters.
        FirebaseAnalytics.LogEvent(name, "value", string.Join("_", values));
    }

    /// <summary>
    /// The event name is Spend plus the enum type's name with every Spend removed, so a SpendGold
    /// reason logs SpendGold. GoldInapp passes the negated change, so UpdateGold(-500, reason) logs
    /// the reason's name and 500.
    /// </summary>
    public void Spend(System.Enum reason, int value) => Log("Spend" + reason.GetType().Name.Replace("Spend", ""), reason, value);
    /// <summary>
    /// Built the same way: a CollectCrystal reason logs CollectCrystal, and an enum type named
    /// without the prefix still gets Collect in front.
    /// </summary>
    public void Collect(System.Enum reason, int value) => Log("Collect" + reason.GetType().Name.Replace("Collect", ""), reason, value);

    public void Achievement(string id, int step) => Log("Achievement", id, step);
    public void BossMode(TypeBossMode mode, int level) => Log("BossMode", mode, level);
    public void BuyItemInShopCLan(int pack) => Log("BuyItemInShopCLan", pack);
    public void BuyMiniShip(int miniShip, int type, int level) => Log("BuyMiniShip", miniShip, type, level);
    public void BuySkin(ShipType ship, int skin) => Log("BuySkin", ship, skin);
    public void ChestEpicOpen() => Log("ChestEpicOpen");
    public void ChestNormalOpen() => Log("ChestNormalOpen");
    public void ClickBonus() => Log("ClickBonus");
    public void ClickDoubleGold() => Log("ClickDoubleGold");
    public void ClickSaveMe() => Log("ClickSaveMe");
    public void CollectAwardEvent(int task) => Log("CollectAwardEvent", task);
    /// <summary>
    /// Logs under its own name, apart from the Collect events built from enum types.
    /// </summary>
    public void CollectEpicChest(CollectChest reason) => Log("CollectEpicChest", reason);
    public void CollectNormalChest(CollectChest reason) => Log("CollectNormalChest", reason);
    /// <summary>
    /// The reason is logged before the value, the reverse of the parameter order.
    /// </summary>
    public void CollectTicket(int value, string reason) => Log("CollectTicket", reason, value);
    public void CreateClan() => Log("CreateClan");
    public void CustomItem(string item, string value = "") => Log("CustomItem", item, value);
    public void DailyGift(int day) => Log("DailyGift", day);
    public void DoneQuest(int quest) => Log("DoneQuest", quest);
    public void EndLess(int wave) => Log("EndLess", wave);
    public void ExchangeRewardClan(int reward) => Log("ExchangeRewardClan", reward);
    public void FacebookLogin() => Log("FacebookLogin");
    public void FirstIap(string sku) => Log("FirstIap", sku);
    public void FirstTimeLevelWin(int level, int turn) => Log("FirstTimeLevelWin", level, turn);
    public void HanddlerRequestJoinClan(bool accept) => Log("HanddlerRequestJoinClan", accept);
    public void IAP(string sku) => Log("IAP", sku);
    public void IapTimes(string sku, int times) => Log("IapTimes", sku, times);
    public void IapX2Crystal(string sku) => Log("IapX2Crystal", sku);
    public void IapX2Gold(string sku) => Log("IapX2Gold", sku);
    public void JoinPvPFromChat(int bet) => Log("JoinPvPFromChat", bet);
    public void KichUserClan() => Log("KichUserClan");
    public void LeaveClan() => Log("LeaveClan");
    /// <summary>
    /// The difficulty is logged first, then the level.
    /// </summary>
    public void LoseCamPaign(LevelCaimpaign difficulty, int level) => Log("LoseCamPaign", difficulty, level);
    public void LosePVP(TypePvP type, int bet) => Log("LosePVP", type, bet);
    public void LoseSpecial(int level) => Log("LoseSpecial", level);
    /// <summary>
    /// The match argument is used as the event name, so each distinct value the caller passes
    /// becomes its own event.
    /// </summary>
    public void PVPRoomMatchEvent(string match, int filter, int filterIndex) => Log(match, filter, filterIndex);
    public void PlayArena() => Log("PlayArena");
    public void PlayCampaignType(int level, int difficulty) => Log("PlayCampaignType", level, difficulty);
    public void PlayEvent(int level) => Log("PlayEvent", level);
    public void PlayMode(ModePlay mode) => Log("PlayMode", mode);
    public void PlayModePVP2(int cpRange) => Log("PlayModePVP2", cpRange);
    public void PlayModePVP4(int cpRange) => Log("PlayModePVP4", cpRange);
    public void PopupShow(string popup) => Log("PopupShow", popup);
    public void RegisterGoChatInGame(int value) => Log("RegisterGoChatInGame", value);
    public void RegisterReplayInGame(int value) => Log("RegisterReplayInGame", value);
    /// <summary>
    /// Also an ordinary event, with the id as its value.
    /// </summary>
    public void SetFacebookIdProperties(string id) => Log("SetFacebookIdProperties", id);
    /// <summary>
    /// Logs an ordinary event, not a user property; the value is the Level pref read at call time,
    /// or 0 when the key is unset.
    /// </summary>
    public void SetLevelProperties() => Log("SetLevelProperties", PlayerPrefs.GetInt("Level", 0));
    public void ShipBuy(ShipType ship) => Log("ShipBuy", ship);
    public void ShipBuyNoCash(ShipType ship) => Log("ShipBuyNoCash", ship);
    public void ShowBonus() => Log("ShowBonus");
    public void ShowDoubleGold() => Log("ShowDoubleGold");
    public void ShowSaveMe() => Log("ShowSaveMe");
    public void Spin(int index) => Log("Spin", index);
    public void StateVictoryEndless(int stage) => Log("StateVictoryEndless", stage);
    public void SubMenuAction(int action) => Log("SubMenuAction", action);
    public void TrackingEventMyPvPDissconected(string userId) => Log("TrackingEventMyPvPDissconected", userId);
    public void TrackingEventOpponentPvPDissconected() => Log("TrackingEventOpponentPvPDissconected");
    public void TrackingEventPvPConnectionFaid(string cause) => Log("TrackingEventPvPConnectionFaid", cause);
    public void TranferLeaderClan() => Log("TranferLeaderClan");
    public void UnlockCard(int type, string card) => Log("UnlockCard", type, card);
    public void UpdateMiniShip(int miniShip, int type, int value, int level) => Log("UpdateMiniShip", miniShip, type, value, level);
    public void UpdateShipLimit(ShipType ship, int limit) => Log("UpdateShipLimit", ship, limit);
    public void UpdateShipPower(ShipType ship, int power) => Log("UpdateShipPower", ship, power);
    public void UseSpaceshipLoseCampaign(int level, int ship) => Log("UseSpaceshipLoseCampaign", level, ship);
    public void UseSpaceshipWinCampaign(int level, int ship) => Log("UseSpaceshipWinCampaign", level, ship);
    public void VideoWatching(string video) => Log("VideoWatching", video);
    public void VipGet(int vip) => Log("VipGet", vip);
    /// <summary>
    /// Values follow the parameter order: difficulty, level, ship.
    /// </summary>
    public void WinCamPaign(LevelCaimpaign difficulty, int level, int ship) => Log("WinCamPaign", difficulty, level, ship);
    public void WinPVP(TypePvP type, int bet) => Log("WinPVP", type, bet);
    public void WinSpecial(int level) => Log("WinSpecial", level);
}
