// Stand-in for Gallery, the Android plugin that asks for the storage permission before a share. The device
// stand-in grants it at once, so askPermission answers true and callBackk is not needed.
public class Gallery
{
    public static readonly Gallery Instance = new Gallery();

    public CallBack<bool> callBackk;

    public bool askPermission()
    {
        return true;
    }
}
