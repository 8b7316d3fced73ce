/*
 * Redeems a gift code with the server and hands any new award to HandleAward. A reply counts as
 * new only when the award's Tit differs from the one saved in PlayerPrefs under "TitGiftCode", so
 * redeeming the same title a second time reports false.
 */
using System;
using UnityEngine;
using BraroTo.Message;
using BraroTo.Message.Impl.Ext;

public class GetGiftCodeRequest : RequestBehaviour<GetGiftcodeAwardRequest, GetGiftcodeAwardResponse> {

    private Action<bool> result;
    public void Request(string code, Action<bool> result) {
        this.result = result;

        GetGiftcodeAwardRequest request = new GetGiftcodeAwardRequest();
        request.code = code;
        PostRequest(request,10);
    }

    public override void OnError(string error)
    {
        // Reports failure without calling base.OnError.
        result(false);
    }

    public override void Process(GetGiftcodeAwardResponse data)
    {
        if(data.status==0)
	    {
            Award a = data.data.getAward();
            Debug.Log(data.data.Set1 + data.data.Set2 + data.data.Set3);
            // GAMESTATE.award is overwritten before the duplicate check, so even a repeated title
            // replaces it.
            GAMESTATE.award = a;
            string oldGift = PlayerPrefs.GetString("TitGiftCode", string.Empty);
            if (oldGift != a.Tit)
            {
                GAMESTATE.IsGift = 1;

                PlayerPrefs.SetString("TitGiftCode", a.Tit);
                Singleton<HandleAward>.Instance.OK_Start();
                result(true);
            }
            else
            {
                result(false);
            }
        }
        else
        {
            result(false);
        }
    }
}
