/*
 * Heads of the PVP messages the server sends (match found, match confirmed, race finished).
 */
public enum MessageEvent
{
    PVPMATCH = 35,
    PVPMATCHSURE = 37,
    PVPFINISH = 38
}
