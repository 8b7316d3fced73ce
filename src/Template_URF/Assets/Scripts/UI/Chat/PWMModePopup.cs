/*
 * Bet selection popup. Show lays out one of two button groups according to combat power, stores
 * the caller's callback and opens the popup. Each bet button records an amount and a currency,
 * sets ItemManager.fromChat, and hides the popup, passing both values to the callback through
 * Hide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class PWMModePopup : ABIPlugins.SingletonPopup<PWMModePopup> {
    public Transform[] groupPositions;
    public Transform[] group1Buttons;
    public Transform[] group2Buttons;
    public Button button1k;
    public Button button3k;
    public Button button10k;
    public Button button20k;
    public Button button4crystal;
    private int bet;
    private BetType betType;
    private Action<int, BetType> callback;

    private void Start() {
        button1k.onClick.AddListener(() => { OnClickBet(1000, BetType.Gold); });
        button3k.onClick.AddListener(() => { OnClickBet(3000, BetType.Gold); });
        button10k.onClick.AddListener(() => { OnClickBet(10000, BetType.Gold); });
        button20k.onClick.AddListener(() => { OnClickBet(20000, BetType.Gold); });
        button4crystal.onClick.AddListener(() => { OnClickBet(4, BetType.Crystal); });
    }

    public void Show(Action<int, BetType> callback) {
        // Below 70000 combat power, group 1 is laid out; otherwise group 2 is. For example,
        // exactly 70000 picks group 2. Buttons take positions by index, so groupPositions must be
        // at least as long as the group shown.
        if (ItemManager.combatPower < 70000) {
            ShowGroup1Button();
        }
        else {
            ShowGroup2Button();
        }
        this.callback = callback;
        Show();
    }

    public void ShowGroup1Button() {
        for (int i = 0; i < group1Buttons.Length; i++) {
            group1Buttons[i].position = groupPositions[i].position;
            group1Buttons[i].gameObject.SetActive(true);
        }
    }

    public void ShowGroup2Button() {
        for (int i = 0; i < group2Buttons.Length; i++) {
            group2Buttons[i].position = groupPositions[i].position;
            group2Buttons[i].gameObject.SetActive(true);
        }
    }

    public void OnClickBet(int bet, BetType betType) {
        this.bet = bet;
        this.betType = betType;

        CallbackResult();
        ItemManager.fromChat = true;
    }

    private void CallbackResult() {
        // bet and betType are read when the Hide callback runs, so it receives the field values at
        // that moment.
        Hide(() => { callback(bet, betType); });
    }
}
