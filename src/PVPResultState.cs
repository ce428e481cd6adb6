/*
 * Result of one side of a PVP race.
 */
public enum PVPResultState
{
    win,
    lose,
    draw,
    running
}
