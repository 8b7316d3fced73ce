using BraroTo.Message.Impl.Ext;
using UnityEngine;

// The best sale the server runs, for Home: it starts on this device the first time the device gets it (a sale is
// known by its outOfDate) and runs its totalDaySale days from there, as UIBestSale counts them.
public class GetDataBestSale : RequestBehaviour<GetDataBestSaleRequest, GetDataBestSaleResponse>
{
    public void Request()
    {
        GetDataBestSaleRequest request = new GetDataBestSaleRequest();
        PostRequest(request, 10);
    }

    public override void Process(GetDataBestSaleResponse data)
    {
        if (data != null && data.status == (int)ClientLibStt.ACTION_OK && data.data != null)
        {
            GAMESTATE.dataBestSale = data.data;
            if (PlayerPrefs.GetString("BestSaleOutOfDate") != data.data.outOfDate)
            {
                PlayerPrefs.SetString("BestSaleOutOfDate", data.data.outOfDate);
                ItemManager.Instance.WriteTimestamp("TimeStartBestSale", TimeFromToGoogle.Instance.UtcNow());
            }
            GAMESTATE.timeStartBestSaleInDevice = ItemManager.Instance.ReadTimestamp("TimeStartBestSale", TimeFromToGoogle.Instance.UtcNow());
            GAMESTATE.isBestSale = (TimeFromToGoogle.Instance.UtcNow() - GAMESTATE.timeStartBestSaleInDevice).TotalDays < data.data.totalDaySale;
        }
    }
}
