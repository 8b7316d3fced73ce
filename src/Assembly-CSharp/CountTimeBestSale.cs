/*
 * Shows the time left until a sale ends and hides itself outside the first day after the stored
 * start. Start sets startTime to that start plus the sale's day count. Update recomputes the time
 * each frame using TimeFromToGoogle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountTimeBestSale : MonoBehaviour
{
	public CountTimeBestSale()
	{
	}

	private void Start()
	{
		this.startTime = GAMESTATE.timeStartBestSaleInDevice.AddDays(GAMESTATE.dataBestSale.totalDaySale);
	}

	private void Update()
	{
		this.countTime = Singleton<TimeFromToGoogle>.Instance.UtcNow() - GAMESTATE.timeStartBestSaleInDevice;
		// The timer shows only while 0 < elapsed < 86400 seconds (one day). Otherwise the
		// first-time button is shown and this object is deactivated.
		bool flag = this.countTime.TotalSeconds > 0.0 && this.countTime.TotalSeconds < 86400.0;
		if (flag)
		{
			this.countTimeNew = this.startTime - Singleton<TimeFromToGoogle>.Instance.UtcNow();
			// Days are dropped, so 1 day 2:03:04 left shows as 02:03:04.
			this.txtTimeBestSale.text = string.Format("{0:D2}:{1:D2}:{2:D2}", this.countTimeNew.Hours, this.countTimeNew.Minutes, this.countTimeNew.Seconds);
		}
		else
		{
			Singleton<HomeController>.Instance.btnFirsttime.gameObject.SetActive(true);
			base.gameObject.SetActive(false);
		}
	}

	private DateTime startTime;

	private TimeSpan countTime;

	private TimeSpan countTimeNew;

	public Text txtTimeBestSale;
}
