/*
 * How an asset record compares with the stored list: kept, new on disk, or missing from disk.
 */
public enum DataStyte
{
    normal,
    New,
    Miss,
}
