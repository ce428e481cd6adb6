/*
 * One unlocked part id as the server lists it.
 */
public class RecordData
{
    public int id;
}
