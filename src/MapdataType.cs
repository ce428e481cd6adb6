/*
 * Which map settings file MapSettingDataController saves: the whole-map one or the level one.
 */
public enum MapdataType
{
    simple,
    Level
}
