/*
 * Where an asset is loaded from or saved to; the ResourceLoadType setting holds its number.
 */
public enum AssetsLoadSaveType
{
    ResourcesAssets = 0,
    PersistentAssets = 1,
    StreamingAssets = 2,
    PersistentToStreamingAssets = 3,
}
