/*
 * Asks the server whether an id may use a PvP privilege and reports a code to an optional
 * callback. The code is 0 when status is 0 and ok is true, and -2 when status is 0 but ok is
 * false. It is -1 for a null response, any other status or an error, so callers can tell a refusal
 * from a failure.
 */
using BraroTo.Message;
using System;

namespace BraroTo
{
    public class ValidatePvPPrivilegeBehaviour : RequestBehaviour<ValidatePvPPrivilegeRequest, ValidatePvPPrivilegeResponse>
    {
        private Action<int> callback;
        public void Request(string id, Action<int> callback = null)
        {
            this.callback = callback;

            ValidatePvPPrivilegeRequest req = new ValidatePvPPrivilegeRequest();
            req.id = id;
            PostRequest(req, timeout: 5);
        }
        public override void OnError(string OnError)
        {
            if (callback != null)
            {
                callback(-1);
            }
        }
        public override void Process(ValidatePvPPrivilegeResponse data)
        {
            if (callback != null)
            {
                if (data != null && data.status == 0)
                {
                    if (data.ok)
                    {
                        callback(0);
                    }
                    else
                    {
                        callback(-2);
                    }
                }
                else
                {
                    callback(-1);
                }
            }
        }
    }
}
