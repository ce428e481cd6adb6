/*
 * Base classes that bind a message controller to one protocol entry. CompareMessage matches an
 * incoming message's "MC" value against that entry's receive head. ReceviceMessageFromServer
 * forwards to the virtual ReceviceMessage, which subclasses override. Receive-only controllers
 * bind once in Register, while send-and-receive controllers bind again on every outgoing message
 * before handing it to NetworkManager.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMETOR;


public class NetWorkMessageControllBase
{
    protected ProtocolData protocolData;
    public NetworkMessageControlType messageControlType;

    /// <summary>
    /// protocolData must be set, by Register or SendMessage, before this is called, and resData
    /// must contain "MC". The match is by string, so a numeric MC of 5 matches a head of "5".
    /// </summary>
    public bool CompareMessage(Dictionary<string, object> resData)
    {
        if (this.protocolData.receiveFromServerHead == resData["MC"].ToString())
        {
            return true;
        }
        return false;
    }

    public void ReceviceMessageFromServer(Dictionary<string, object> mes)
    {
        ReceviceMessage(mes);
    }

    protected virtual void ReceviceMessage(Dictionary<string, object> mes)
    {

    }
}

public class NetWorkReceiveBase : NetWorkMessageControllBase
{
    /// <summary>
    /// A head that matches no protocol is only logged, so protocolData stays null and a later
    /// CompareMessage throws.
    /// </summary>
    public void Register(string receiveMC)
    {
        messageControlType=NetworkMessageControlType.Receive;
        this.protocolData = ProtocolController.Instance.GetProtocolDataByReceiveFromServerHead(receiveMC);

        if (protocolData == null)
        {
            Debug.LogError("no suce receiveMC : " + receiveMC);
        }
    }

}

public class NetWorkSendReceiveBase : NetWorkMessageControllBase
{
    /// <summary>
    /// Binding happens on each send, so after a send the controller matches replies for the head of
    /// its most recent message.
    /// </summary>
    protected void SendMessage(Dictionary<string, object> mes,bool isInMessageQueueFirst=false)
    {
        messageControlType=NetworkMessageControlType.Send_Receive;
        this.protocolData = ProtocolController.Instance.GetProtocolDataBySendToServerHead(mes["MC"].ToString());
        // With an unknown MC, this controller is removed from NetworkManager and nothing is sent.
        if (protocolData == null)
        {
            Debug.LogError("no such MC :" + mes["MC"]);
            NetworkManager.Instance.RemoveMessageController(this);
            return;
        }

        NetworkManager.Instance.SendMessage(mes,isInMessageQueueFirst);

    }
}
