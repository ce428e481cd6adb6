// Stand-in for Photoshot, the device screenshot helper. Nothing is drawn, so the screenshot is a blank
// placeholder file under persistentDataPath; its path goes to the callback.
using System.IO;
using UnityEngine;

public class Photoshot
{
    public static readonly Photoshot Instance = new Photoshot();

    public void CaptureScreenshot(CallBack<string> callBack)
    {
        string path = Path.Combine(Application.persistentDataPath, "screenshot.png");
        File.WriteAllBytes(path, new byte[0]);
        callBack(path);
    }
}
