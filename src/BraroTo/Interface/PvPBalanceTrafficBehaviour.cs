/*
 * Asks the server which idx to use for a PvP match, sending cp, mode, bet and per-player-count win
 * and loss counts. Request stores cp and maxPlayer so that an error or a non-zero status can fall
 * back to 69 plus a local cp band index.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.PvPBalance;
using Localization;
using System;
using UnityEngine;
using DeviceType = BraroTo.Data.DeviceType;

namespace BraroTo
{
	public class PvPBalanceTrafficBehaviour : RequestBehaviour<PvPBalanceTrafficRequest, PvPBalanceTrafficResponse>
	{
		private Action<int, string, string> callback;

		private int cp;

		private int maxPlayer;

		public void Request(int cp, int mode, int bet, BetType betType, int maxPlayer, string id = null, Action<int, string, string> callback = null)
		{
			this.callback = callback;

			// Counts are keyed by player count, so maxPlayer 2 reads WinMulti2 and LoseMulti2, and
			// missing keys give 0.
			int winCount = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
			int loseCount = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);
			this.maxPlayer = maxPlayer;

			PvPBalanceTrafficRequest req = new PvPBalanceTrafficRequest();
			req.cp = cp;
			req.id = id;
			req.mode = mode;
			req.bet = bet;
			req.betType = betType;
			req.winCount = winCount;
			req.loseCount = loseCount;
			req.lang = TSingleton<LocalizationManager>.Instance.LoadLanguageSetting();

			req.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
			req.photonVersion = PvPConst.intVersion;
			req.platform = DeviceType.ANDROID;

			this.cp = cp;

			PostRequest(req, timeout: 2);
		}
		public override void OnError(string OnError)
		{
			if (callback != null)
			{
				callback(69 + UseDefaultRangeIdx(cp), String.Empty, String.Empty);
			}
		}
		public override void Process(PvPBalanceTrafficResponse data)
		{
			if (callback != null)
			{
				if (data.status == 0)
				{
					callback(data.idx, data.msg, data.actionLink);
				}
				else
				{
					callback(69 + UseDefaultRangeIdx(cp), String.Empty, String.Empty);
				}
			}
		}

		/// <summary>
		/// Splits 30000 to 450000 cp into equal bands: 30 bands when maxPlayer is 2, otherwise 10.
		/// For maxPlayer 2 each band is 420000/30 = 14000, so cp 100000 gives 70000/14000 = 5 and a
		/// fallback idx of 74. Cp below 30000 gives 0, and cp at or above 450000 gives 29.
		/// </summary>
		private int UseDefaultRangeIdx(int cp)
		{
			int minCP = 30000;
			if (cp < minCP)
			{
				return 0;
			}

			int maxCP = 450000;
			int rangeAmount = maxPlayer == 2 ? 30 : 10;
			if (cp >= maxCP)
			{
				return rangeAmount - 1;
			}
			int range = (maxCP - minCP) / rangeAmount;
			return Math.Min((cp - minCP) / range, rangeAmount - 1);
		}
	}
}
