/*
 * Best-sale popup that activates one offer pack, counts down to the end of the sale, and keeps
 * ItemManager flags that record whether it is showing.
 */
using System;
using ABIPlugins;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBestSale : SingletonPopup<UIBestSale>
{
    public GameObject[] listPack;

    public Button btnClose;
	public Text txtTimeSale;

    public GameObject packFriday;
    // Use this for initialization
    private  void Start()
    {
        ItemManager.isBestSaleShow = true;
        btnClose.onClick.AddListener(() => 
        {
            ClickClose();
        });
    }
	DateTime startTime;
	private TimeSpan countTime;
	private TimeSpan countTimeNew;
	int sec,min,hour;
	void Update()
	{
		// The countdown updates only while the time since the sale started lies between 0 and
		// totalDaySale days. It shows the time left until startTime, so Show must have set
		// startTime first. It uses total hours, so 1 day 2 h 5 m 9 s reads 26:05:09.
		countTime = TimeFromToGoogle.Instance.UtcNow() - GAMESTATE.timeStartBestSaleInDevice;
		if (countTime.TotalSeconds > 0 && countTime.TotalSeconds < 86400 * GAMESTATE.dataBestSale.totalDaySale)
		{
			countTimeNew = startTime - TimeFromToGoogle.Instance.UtcNow();
			txtTimeSale.text = string.Format("{0:D2}:{1:D2}:{2:D2}",(int)countTimeNew.TotalHours,countTimeNew.Minutes,countTimeNew.Seconds);
		}
	}
    void OnDestroy()
    {
        ItemManager.isBestSaleShow = false;
    }

    void ClickClose()
    {
        ItemManager.isBestSaleShow = false;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide( ()=>
            {
                if (closeAction != null)
                    closeAction();
            });
    }
    
    public System.Action closeAction;

    public void Show(int pack, System.Action callback = null)
    {
        Debug.Log(pack);

        // A null callback keeps any earlier closeAction, which ClickClose runs after the popup
        // hides.
        if (callback!=null)
            closeAction = callback;

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILY_START);
        startTime = GAMESTATE.timeStartBestSaleInDevice.AddDays (GAMESTATE.dataBestSale.totalDaySale);
        Debug.Log(startTime);
        // pack is 1-based; when the local day of year is between 326 and 329, packFriday is shown
        // instead of a listPack entry.
        if (DateTime.Now.DayOfYear >= 326 && DateTime.Now.DayOfYear <= 329)
            packFriday.SetActive(true);
        else
            listPack[pack - 1].SetActive(true);
        ItemManager.isBestSaleShowed = true;
        Show(null, true);
    }
}
