/*
 * Request keeps the callback and asks the server for the top SIZE endless scores. Process rebuilds
 * GAMESTATE.ENDLESS and reports true; a bad status, missing records or a network error report
 * false.
 */
using System;
using BraroTo.Data;
using BraroTo.Message.Impl.Ext;
using UnityEngine;

// The endless mode's best players into GAMESTATE.ENDLESS, for the Endless rows.
public class ReadTopEndless : RequestBehaviour<ReadTopEndlessRequest, ReadTopEndlessResponse>
{
    public const int SIZE = 10;
    /// <summary>
    /// Only the latest callback is kept, so a second Request before the first answer sends both
    /// answers to the second caller.
    /// </summary>
    private Action<bool> result;

    public void Request(Action<bool> result)
    {
        this.result = result;
        ReadTopEndlessRequest request = new ReadTopEndlessRequest();
        request.id = PlayerPrefs.GetString("currentID");
        request.size = SIZE;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result(false);
    }

    public override void Process(ReadTopEndlessResponse data)
    {
        if (data != null && data.status == (int)ClientLibStt.ACTION_OK && data.records != null)
        {
            // The list is cleared only on success, so a failed read leaves the previous rows in
            // place.
            GAMESTATE.ENDLESS.Clear();
            foreach (UserScore score in data.records)
            {
                UserEndless user = new UserEndless();
                user.id = score.k;
                user.name = score.n;
                user.score = score.a;
                user.hightWave = score.b;
                user.Second = score.timeSpan;
                user.idCountry = score.idCountry;
                GAMESTATE.ENDLESS.Add(user);
            }
            result(true);
        }
        else
        {
            result(false);
        }
    }
}
