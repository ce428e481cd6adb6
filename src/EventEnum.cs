/*
 * The game's GlobalEvent keys.
 */
public enum EventEnum
{
    downLoadProgress
}
