/*
 * Which game server list to use; the setting "IPEndPortType" holds it as a number.
 */
public enum IPEndPortType
{
    Auto,
    TestServer,
    LocalServer
}
