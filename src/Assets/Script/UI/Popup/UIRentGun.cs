/*
 * Rent popup for the ship described by Rentmanager.instance._current_minirent. Start fills the
 * avatar and name from _full_rentpack by the ship's 1-based id and shows the two crystal prices.
 * Rent1h and Rent1d store the matching price in _current_crystal_rent and pass a duration in
 * seconds to Button_Rent. Button_Rent asks for confirmation, then deducts crystals, starts the
 * rent, logs a Firebase event and hides with a success dialog; when the balance is short it offers
 * the crystal shop instead.
 */
using System;
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIRentGun : SingletonPopup<UIRentGun>
{
    public Full_RentPack []_full_rentpack;
    public Button _btnClose;
    public Image _avatar;
    public Text _price1, _price2;
    public Text _name;
    private int _crystal_rent_1h;
    private int _crystal_rent_1d;
    /// <summary>
    /// Set by Rent1h or Rent1d just before Button_Rent reads it. A direct call to Button_Rent uses
    /// whichever price was last chosen, which is 0 at first.
    /// </summary>
    private int _current_crystal_rent;
    private int id;
    // Use this for initialization
    void Start()
    {
        _btnClose.onClick.AddListener(()=>ButtonClose());
        id = Rentmanager.instance._current_minirent._id;
        // id is 1-based, so id 1 reads _full_rentpack[0].
        _avatar.sprite = _full_rentpack[id-1]._avatar;
        _name.text = _full_rentpack[id - 1]._name;
        _crystal_rent_1d = Rentmanager.instance._current_minirent._price2;
        _price2.text = _crystal_rent_1d.ToString();
        _crystal_rent_1h = Rentmanager.instance._current_minirent._price1;
        _price1.text = _crystal_rent_1h.ToString();
        
    }

    public void Show()
    {
        Show(null);
    }

    public void Rent1h()
    {
        _current_crystal_rent = _crystal_rent_1h;
        // 1*60*60 is 3600 seconds; Rent1d passes 86400.
        Button_Rent(1*60*60);
    }

    public void Rent1d()
    {
        _current_crystal_rent = _crystal_rent_1d;
        Button_Rent((int)TimeSpan.FromHours(24).TotalSeconds);
        
    }

    public void Button_Rent(int time)
    {
        // Crystals are deducted only inside the confirm callback, after the player accepts, so
        // cancelling spends nothing.
        if (Singleton<GoldInapp>.Instance.CheckCrystal(_current_crystal_rent))
        {
            //show dialog to accept
            ShowDialog("Are you sure you want to Rent this spaceship ?", () =>
            {
                Singleton<GoldInapp>.Instance.UpdateCrystal(-_current_crystal_rent, SpendCrystal.Rent);
                Rentmanager.instance.Action_Rent(time);
                Firebase.Analytics.FirebaseAnalytics.LogEvent("RentGun", "parameter", 0);
                Hide(() =>
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_success));
                });

            });
            
        }
        else
        {
            ShowDialog(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal),
                () => { InApp(); });
        }
    }

    public void ShowDialog(string mes, Action YesAction)
    {
        DialogConfirm.Instance.Show(mes,YesAction);
    }

    public void InApp()
    {
        // Opens the in-app purchase dialog with argument 3.
        DialogInapp.Instance.Show(3);
    }

    private void ButtonClose()
    {
        base.Hide();
    }
    
}
