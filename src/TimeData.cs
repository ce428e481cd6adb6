/*
 * A time span split into hours, minutes and seconds.
 */
public struct TimeData
{
    public int Hour;
    public int Minute;
    public int Second;
}
