/*
 * Runs a spin wheel that can award spaceship 8. The spin count and crystal total are stored in
 * PlayerPrefs. OnEnable displays them, and AddSpin buys spins for gold. A click on this object
 * (OnMouseUpAsButton) spends a spin, decides the outcome up front in takeGift, and tweens
 * circleSpin. When the tween ends, EndRotate reads takeGift and either unlocks the ship through
 * TakeSpaceship8 or shows the failure popup.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
using Localization;
using DG.Tweening;

public class SpinNewSpaceShip : MonoBehaviour {

    public EventClickButton addSpin;
    public EventClickButton chanceCrystal;
    public TextMesh coutSpin;
    public TextMesh coutCrystal;
    public SoundFollow begin;
    public Transform circleSpin;
    public SoundFollow done;
    public GameObject obGift;
    public Image percentSpin;
    public GiftSpinController giftSpinObj;
    public TextMesh chanceGift;
    public Transform imgCoutSpin;
    Quaternion saveRotation;
    Transform mTransform;
    int numSpin;
    bool takeGift;
    void Awake()
    {
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        addSpin.OnClickButton += AddSpin;
        chanceCrystal.OnClickButton += ChanceCrystal;
        saveRotation = circleSpin.localRotation;
    }

    void OnEnable()
    {        
        int totalChance = PlayerPrefs.GetInt ("TotalCrystal", 0);
        numSpin = PlayerPrefs.GetInt("CoutSpinS8", 0);
        coutSpin.text = "x" + numSpin;
        coutCrystal.text = "x" + totalChance;
        // The shown chance is one percent per 20 crystals, capped at 25: 300 crystals show 15%,
        // and 600 show 25%.
        chanceGift.text = "Chance: " + (totalChance / 20f > 25 ? 25 : (totalChance / 20f)) + "%";
        // The bar is full at 500 crystals, and 250 gives 0.5. Below 20 crystals it shows a small
        // 0.04 sliver instead of the computed value.
        percentSpin.fillAmount = totalChance < 20 ? 0.04f : (totalChance / 500f);
        // Idle pulse of the button. OnDisable and the start of a spin both kill it with complete
        // set to true.
        mTransform.DOScale (new Vector3 (0.7f, 0.7f, 0), 1f).SetLoops(1000, LoopType.Yoyo).SetEase(Ease.InOutQuad);
    }

    void OnDisable(){
        imgCoutSpin.DOKill(true);
        mTransform.DOKill (true);
    }



    public void OnMouseUpAsButton()
    {
        
        if (numSpin < 1)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_out_of_turn),
                null,
                null, string.Empty);
        }
        else
        {
            int _ownedShip = PlayerPrefs.GetInt (UpgradeWP.GetSpaceShipPrefs(8), 0);
            // If the ship is already owned, the method stops here before a spin is spent.
            if (_ownedShip == 1) {
                SingletonPopup<DialogConfirm>.Instance.Show("You own Pirate King already!",
                    null,
                    null, string.Empty);
                return;
            }
            imgCoutSpin.DOKill (true);
            mTransform.DOKill (true);
            obGift.SetActive (false);
            begin.PlaySound();
            // The spin is taken and saved before the outcome is known, so it is used up even when
            // the wheel lands on a loss.
            numSpin--;
            PlayerPrefs.SetInt("CoutSpinS8", numSpin);
            int totalChance = PlayerPrefs.GetInt("TotalCrystal", 0);
            percentSpin.fillAmount = totalChance < 20 ? 0.04f : (totalChance / 500f);
            coutSpin.text = "x" + numSpin;
            // Integer Random.Range excludes the upper bound, so the angle is 0 to 359. Only angles
            // 0 to 89 can win.
            int ranNumber = Random.Range(0, 360);
            //Win
            if (ranNumber >= 0 && ranNumber < 90)
            {
                // Below 50 crystals the angle is forced to 0 and the spin is a loss.
                if (totalChance < 50)
                {
                    ranNumber = 0;
                    takeGift = false;
                }
                else
                {
                    // The winning band is the top part of 0..89, and it widens with crystals. At
                    // 250 crystals the threshold is 45, so angles 45..89 win; at 500 or more the
                    // whole quarter wins.
                    if (ranNumber >= (90f - (90f * (totalChance / 500f))))
                    {
                        takeGift = true;
                    }
                    else
                    {
                        takeGift = false;
                    }
                }
            }            
            Debug.Log (takeGift + "------Random Number = " + ranNumber);
            // Disabling the collider and sprite blocks a second spin until EndRotate turns both
            // back on.
            GetComponent<Collider2D>().enabled = false;
            GetComponent<SpriteRenderer> ().enabled = false;
            // The final z angle is the chosen angle minus 4 or 5 full turns, since integer Range
            // excludes 6. It spins for 5 seconds, and FastBeyond360 keeps the extra turns.
            circleSpin.DORotate(new Vector3(0, 0, ranNumber - (360 * Random.Range(4,6))), 5, RotateMode.FastBeyond360)
                .SetEase(Ease.OutSine)
                .OnComplete(EndRotate);
        }
    }

    private void TakeSpaceship8(){
        giftSpinObj.gameObject.SetActive (true);
        giftSpinObj.Show (0, "Pirate King unlocked!");
        // Setting this pref to 1 is what the ownership check in OnMouseUpAsButton reads.
        PlayerPrefs.SetInt (UpgradeWP.GetSpaceShipPrefs(8), 1);
    }

    private void AddSpin()
    {
        imgCoutSpin.DOKill (true);
        // Each extra spin costs 3000 gold. On success the count rises and is saved under the same
        // key OnEnable reads.
        bool enough = Singleton<GoldInapp>.Instance.CheckGold(3000);
        if (enough)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(-3000, SpendGold.Spin);
            numSpin++;
            PlayerPrefs.SetInt("CoutSpinS8", numSpin);
            coutSpin.text = "x" + numSpin;
            imgCoutSpin.DOScale (1f, 0.5f).SetLoops(2, LoopType.Yoyo);
        }
        else
        {
            // When gold is short, the confirm callback opens the in-app purchase dialog.
            SingletonPopup<DialogConfirm>.Instance.Show(
                LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_not_enough_gold),
                    () => { SingletonPopup<DialogInapp>.Instance.Show(0, true); },
                    null, string.Empty);
        }
    }

    private void ChanceCrystal()
    {
        
    }

    void SetDefauft()
    {        
    }

    public void EndRotate(){
        begin.StopSound();
        done.PlaySound();
        GetComponent<Collider2D>().enabled = true;
        GetComponent<SpriteRenderer> ().enabled = true;
        if (takeGift) {
            TakeSpaceship8 ();
        } else {
            giftSpinObj.gameObject.SetActive (true);
            giftSpinObj.ShowFailed (1, "Good luck next time!");
        }
    }
}
