// The game server's offers (/api1/as/pack): the best sale, the ship to rent and the live-ops offer, each what a test
// or the host sets with SetBestSale, SetRentPack and SetLiveOps; with none set the server answers that there is none.
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        Dictionary<string, object> bestSale, rentPack, liveOps;

        /// The best sale: its pack type (HomeController: 1 crystal … 6 ball), its days, the date that names it.
        public void SetBestSale(int type, int totalDaySale, string outOfDate, int typeDevice = 0)
        {
            lock (gate) bestSale = new Dictionary<string, object> { ["outOfDate"] = outOfDate, ["type"] = type, ["typeDevice"] = typeDevice, ["totalDaySale"] = totalDaySale };
        }

        /// The ship to rent: its art (UIRentGun's list, from 1), the ship's index, the pref that marks it rented, the
        /// crystals of an hour and of a day.
        public void SetRentPack(int id, int index, string reference, int priceHour, int priceDay)
        {
            lock (gate) rentPack = new Dictionary<string, object> { ["_id"] = id, ["index"] = index, ["_reference"] = reference, ["_price1"] = priceHour, ["_price2"] = priceDay };
        }

        /// The live-ops offer for the owners of a ship (referenceShip, the ship's pref); reference marks it bought.
        public void SetLiveOps(int id, string reference, string referenceShip, int price)
        {
            lock (gate) liveOps = new Dictionary<string, object> { ["id"] = id, ["reference"] = reference, ["referenceShip"] = referenceShip, ["price"] = price };
        }

        void RegisterOffers()
        {
            OnReset(() => { bestSale = null; rentPack = null; liveOps = null; });
            On("GET_DATA_BEST_SALE", call => bestSale == null ? Reply(1) : Reply(0, ("data", bestSale)));
            On("GET_RENT", call => rentPack == null ? Reply(1) : Reply(0, ("data", rentPack)));
            On("GET_LIVEOPS", call => liveOps == null ? Reply(1) : Reply(0, ("data", liveOps)));
        }
    }
}
