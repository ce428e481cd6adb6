/*
 * Kinds of mission level lists; the names are part of the level list keys and save file names.
 */
public enum LevelMapType
{
    TraditionalForest,
    HallowmasType
}
