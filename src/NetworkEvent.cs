/*
 * Ids of the GlobalEvent messages about the server connection.
 */
public enum NetworkEvent
{
    ConnectSuccess,
    ReconnectNetworkEvent
}
