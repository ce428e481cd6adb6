/*
 * How a message controller is bound: Receive for server pushes (stays registered),
 * Send_Receive for one request and its reply (removed after the reply).
 */
public enum NetworkMessageControlType
{
    Receive,
    Send_Receive
}
