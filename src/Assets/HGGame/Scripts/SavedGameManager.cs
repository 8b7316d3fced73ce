using System;
using BraroTo;
using BraroTo.Data;
using JsonFx.Json;
using UnityEngine;
using DeviceType = BraroTo.Data.DeviceType;

// Cloud save: sends the player's state to the server, and after a Facebook login or on a new install offers back
// a copy that was saved after this device's last save.
public class SavedGameManager : TSingleton<SavedGameManager>
{
    private SyncSaveGameBehaviour saveBehaviour;
    private SyncLoadGameBehaviour loadBehaviour;

    private void Awake()
    {
        saveBehaviour = gameObject.AddComponent<SyncSaveGameBehaviour>();
        loadBehaviour = gameObject.AddComponent<SyncLoadGameBehaviour>();
    }

    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    private static SyncType Platform
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? SyncType.IOS : SyncType.ANDROID; }
    }

    // Saved under the user's id, or under the device's when no one is logged in.
    public void SendSyncData(string id, bool force)
    {
        PlayerPrefs.SetInt("syncCounter", PlayerPrefs.GetInt("syncCounter", 0) + 1);
        SavedData saved = new SavedData();
        saved.id = string.IsNullOrEmpty(id) ? GetDeviceId() : id;
        saved.data = JsonWriter.Serialize(SyncDataUtil.GetAllPlayerPrefData());
        saveBehaviour.SavedData((DeviceType)Platform, saved, success => Debug.Log("SendSyncData " + success));
    }

    public void SysnOnFacebookLogin(string facebookId, Action<SyncData, bool, Action<bool>> callback)
    {
        CheckSavedGame(facebookId, callback);
    }

    // Once per install: a new install asks for the copy this device saved before.
    public void SyncOnReinstall(Action<SyncData, bool, Action<bool>> callback)
    {
        if (PlayerPrefs.GetInt("reinstallSyncCounter", 0) > 0)
        {
            return;
        }
        PlayerPrefs.SetInt("reinstallSyncCounter", 1);
        CheckSavedGame(GetDeviceId(), callback);
    }

    private void CheckSavedGame(string id, Action<SyncData, bool, Action<bool>> callback)
    {
        loadBehaviour.Load(Platform, id, (data, error) =>
        {
            bool newer = !error && data.deviceId != null && data.syncCounter > PlayerPrefs.GetInt("syncCounter", 0);
            callback(data, newer, restore =>
            {
                if (restore)
                {
                    SyncDataUtil.SetAllPlayerPrefData(data);
                }
            });
        });
    }
}
