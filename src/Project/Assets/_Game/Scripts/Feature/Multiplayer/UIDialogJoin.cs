/*
 * ClickJoin checks, in order, the code, the campaign level, the connection and the player's funds,
 * and stops with a message at the first failure. The bet comes from the code's last digit through
 * RoomCodeFactory. Only after all checks pass does it connect and join the room named by the
 * code's text.
 */
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

// The popup to join a friend's 1vs1 room by its code: the code tells the bet, which the player must have.
public class UIDialogJoin : SingletonPopup<UIDialogJoin>
{
    public InputField inputCode;
    public Button btnJoin;
    public Button btnClose;

    void Start()
    {
        btnJoin.onClick.AddListener(() => { ClickJoin(); });
        btnClose.onClick.AddListener(() => { Hide(); });
    }

    void ClickJoin()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        int roomCode;
        // Zero, negative and non-numeric codes are refused before any bet is read from them.
        if (!int.TryParse(inputCode.text, out roomCode) || roomCode <= 0)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_join_room_failed));
            return;
        }
        if (PlayerPrefs.GetInt("Level") < 5)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
            return;
        }
        if (!RoomManager.CheckConnection()) return;
        // The last digit is taken modulo the six bets. 123453 gives bets[3], 20000 gold; 123455
        // gives 7 crystals; 123458 wraps to 8 % 6 = 2, which is 10000 gold.
        int bet = RoomCodeFactory.RoomCodeToCoin(roomCode);
        BetType betType = RoomCodeFactory.RoomCodeToBetType(roomCode);
        if (betType == BetType.Gold ? !Singleton<GoldInapp>.Instance.CheckGold(bet) : !Singleton<GoldInapp>.Instance.CheckCrystal(bet))
        {
            // The join popup closes first. The shortage message then offers the shop on tab 0 for
            // gold or tab 3 for crystals, the T_BUY values.
            Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(betType == BetType.Gold ? "msg_not_enough_gold" : "msg_not_enough_crystal"),
                    () => { SingletonPopup<DialogInapp>.Instance.Show(betType == BetType.Gold ? 0 : 3); });
            });
            return;
        }
        Singleton<WaitScene>.Instance.ShowLoading();
        TSingleton<PvPGameFlowHandler>.Instance.Connect((bool sucess) =>
        {
            Singleton<WaitScene>.Instance.HideLoading();
            // The config is built inside the connect callback, with the code's text passed as the
            // room code the creator's bet was written into.
            PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(2, bet, betType, RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange()), roomCode.ToString());
            TSingleton<PvPGameFlowHandler>.Instance.JoinRoomWithCode(config);
            Hide();
        });
    }
}
