/*
 * Builds a one-entry message under the key "MC" and hands it to the base class SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;


public class SignInNet : NetWorkSendReceiveBase
{
    public void SingInSuccess()
    {
        Dictionary<string, object> _dic = new Dictionary<string, object>();
        _dic.Add("MC", 39);
        SendMessage(_dic);
    }
}
