/*
 * State of the connection to the game server.
 */
public enum NetworkState
{
    NoConnected,
    Connecting,
    Connected,
    FaildToConnect
}
