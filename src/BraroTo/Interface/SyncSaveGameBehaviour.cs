/*
 * Sends a save request with a device type and saved data through the inherited request flow, then
 * reports the outcome once through a stored callback: true for a non-null response with status
 * zero, false otherwise or on error.
 */
using System;

using BraroTo.Data;
using BraroTo.Message.Impl;

using UnityEngine;
using DeviceType = BraroTo.Data.DeviceType;

namespace BraroTo
{
    public class SyncSaveGameBehaviour : RequestBehaviour<SaveGameRequest, SaveGameResponse>
    {
        /// <summary>
        /// Only one callback is held, so a second SavedData call before a reply replaces the first
        /// caller's callback.
        /// </summary>
        private Action<bool> callback;
        public void SavedData(DeviceType deviceType, SavedData data, Action<bool> callback)
        {
            this.callback = callback;
            SaveGameRequest req = new SaveGameRequest();
            req.deviceType = deviceType;
            req.data = data;
            PostRequest(req);
        }
        public override void OnError(string error)
        {
            base.OnError(error);
            // The base error handling runs first, then the caller hears false.
            callback.Invoke(false);
        }
        public override void Process(SaveGameResponse data)
        {
            callback.Invoke(data != null && data.status == 0);
        }
    }
}
