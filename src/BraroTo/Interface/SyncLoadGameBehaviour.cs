/*
 * Loads saved game data for an id and device type and hands it to a SysnDataResult callback whose
 * second argument flags an error. On success the JSON string inside the response is deserialized
 * into SyncData with JsonFx. When the response holds no data, a fresh empty SyncData is passed
 * instead.
 */
using BraroTo.Data;
using BraroTo.Message.Impl;
using JsonFx.Json;
using UnityEngine;
using DeviceType = BraroTo.Data.DeviceType;

namespace BraroTo
{
    public class SyncLoadGameBehaviour : RequestBehaviour<LoadGameRequest, LoadGameResponse>
    {
        private SysnDataResult callback;
        public void Load(SyncType deviceType, string id, SysnDataResult sysnDataResult)
        {
            callback = sysnDataResult;
            // The cast keeps the numeric value, so SyncType and DeviceType members must line up by
            // number.
            DeviceType d = (DeviceType)deviceType;
            LoadGameRequest req = new LoadGameRequest();
            req.id = id;
            req.deviceType = d;
                //Gọi hàm call API
            PostRequest(req);
        }
        public override void OnError(string error)
        {
            Debug.LogError("SavedGame error: " + error);
            base.OnError(error);
            callback(null, true);
        }
        public override void Process(LoadGameResponse res)
        {
            SyncData syncData = new SyncData();
            if (res.data != null)
            {
                syncData = JsonReader.Deserialize<SyncData>(res.data.data);
            }
            callback.Invoke(syncData, false);
        }
    }
}
