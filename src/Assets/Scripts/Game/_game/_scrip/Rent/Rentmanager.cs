/*
 * Tracks one timed rental pack and keeps it alive across scenes and app restarts. Action_Rent sets
 * an expiry moment on the TimeFromToGoogle clock and stores it, the pack as JSON and several flags
 * in PlayerPrefs, then starts the countdown. Start restores that state when "IS_RENT" is 2. Each
 * frame, Update recomputes the time left and calls Out_date once it goes negative, which clears
 * the flags and the current pack. Handle_MiniRentPack and HandleLiveOps only record an offer and
 * raise a GAMESTATE flag when their PlayerPrefs checks pass.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Rentmanager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the most recently awakened object is the one reachable
    /// through it.
    /// </summary>
    public static Rentmanager instance = null;
    /// <summary>
    /// Negative once the expiry moment has passed; Update uses the sign to decide when to expire
    /// the rental.
    /// </summary>
    public static TimeSpan _time_remaing;
    public DateTime _S_time_remaing;
    /// <summary>
    /// Gates the countdown in Update. Start (on restore) and Action_Rent set it; Out_date clears
    /// it, so expiry runs once per rental.
    /// </summary>
    public static bool _is_count_time = false;
    public Mini_RentPack _current_minirent = new Mini_RentPack();
    public int a;
    public LiveOps currentLiveOps = new LiveOps();
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void Start()
    {
        if (PlayerPrefs.GetInt("IS_RENT") == 2)
        {
            // If the key is missing, the fallback is "now", so the time left starts near zero and
            // the rental expires within a frame or two.
            _S_time_remaing = ReadTimestamp("TimeForRent", TimeFromToGoogle.Instance.Now().AddSeconds(0));
            Debug.Log("day s_time" + _S_time_remaing);
            Debug.Log("day s_now" + TimeFromToGoogle.Instance.Now());
            _time_remaing = _S_time_remaing - TimeFromToGoogle.Instance.Now();
            Debug.Log((TimeFromToGoogle.Instance.Now() - TimeFromToGoogle.Instance.Now().AddSeconds(60)).TotalSeconds);
            // Restores the rented pack so that Out_date resets the keys for the right reference
            // and index.
            _current_minirent = JsonUtility.FromJson<Mini_RentPack>(PlayerPrefs.GetString("INFOR_RENT_PACK"));
            _is_count_time = true;
        }
    }
    
    
    
    private void Update()
    {
       // The cast truncates toward zero, e.g. 90.7 s becomes 90 and -0.4 s becomes 0.
       a =  (int)_time_remaing.TotalSeconds;
        if (_is_count_time)
        {
            if (_time_remaing.TotalSeconds >= 0)
            {
                _time_remaing = _S_time_remaing - TimeFromToGoogle.Instance.Now();

            }
            else
            {
                Out_date();              
            }
        }
    }



    public void Handle_MiniRentPack(Mini_RentPack _minirentpack)
    {
        // Ignores packs with an empty reference and packs whose reference key is already 1, which
        // Action_Rent sets while that pack is rented.
        if(_minirentpack._reference == string.Empty || PlayerPrefs.GetInt(_minirentpack._reference) == 1)
        {
            return;
        }
        GAMESTATE._has_rentpack = 1;
        _current_minirent = _minirentpack;
    } 

    public void Action_Rent(int TimeForRent)
    {
        Debug.Log("rent");
        // For example, TimeForRent = 3600 puts the expiry one hour after the current clock
        // reading.
        _S_time_remaing = TimeFromToGoogle.Instance.Now().AddSeconds(TimeForRent);
        WriteTimestamp("TimeForRent", _S_time_remaing);
        _time_remaing = _S_time_remaing - TimeFromToGoogle.Instance.Now();
        string _rent = JsonUtility.ToJson(_current_minirent);
        PlayerPrefs.SetString("INFOR_RENT_PACK", _rent);

        // 2 is the value Start checks to resume the countdown after a restart.
        PlayerPrefs.SetInt("IS_RENT", 2);

        PlayerPrefs.SetInt(_current_minirent._reference, 1);

        // Writes the fixed values 3 and 7 under keys suffixed with the pack index; Out_date writes
        // 0 to both.
        PlayerPrefs.SetInt("LimitPower" + _current_minirent.index, 3);
        PlayerPrefs.SetInt("PowerUpShip" + _current_minirent.index, 7);
        _is_count_time = true;
        GAMESTATE._has_rentpack = 0;
    }


    public void Out_date()
    {
        Debug.Log("Out_Date");
        PlayerPrefs.SetInt(_current_minirent._reference, 0);
        PlayerPrefs.SetInt("LimitPower" + _current_minirent.index, 0);
        PlayerPrefs.SetInt("PowerUpShip" + _current_minirent.index, 0);
        _is_count_time = false;
        PlayerPrefs.SetInt("IS_RENT", 0);
        // Until Handle_MiniRentPack or Start assigns another pack, _current_minirent is null.
        _current_minirent = null;
        if(ItemManager.isInUpgrade)
        {
            IconPickUpgrade.Instance.uiRentGun.SetActive(false);
        }
    }


    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {


        // The value is stored as the string form of DateTime.ToBinary; a missing key reads as "0"
        // and yields defaultValue.
        long v = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (v == 0)
            return defaultValue;
        return DateTime.FromBinary(v);
    }
    void WriteTimestamp(string key, DateTime time)
    {


        // ToBinary keeps the DateTime kind, so FromBinary in ReadTimestamp rebuilds the same
        // moment.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
    public void HandleLiveOps(LiveOps liveops)
    {
        // Accepts a LiveOps offer only when its referenceShip key is nonzero and its reference key
        // is not 1.
        if (PlayerPrefs.GetInt(liveops.referenceShip) == 0 || PlayerPrefs.GetInt(liveops.reference) == 1)
        {
            return;
        }
        GAMESTATE.hasLiveOps = 1;
        currentLiveOps = liveops;
    }
}
