/*
 * The menus' background: Init points a camera at a new render texture and returns it for a RawImage;
 * Remove points the camera back at the screen.
 */
using UnityEngine;

public static class UIMaskRenderTexture
{
    static Camera camera;

    public static Texture Init(Camera cam)
    {
        Remove();
        camera = cam;
        camera.targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
        return camera.targetTexture;
    }

    public static void Remove()
    {
        if (camera != null)
        {
            camera.targetTexture = null;
        }
        camera = null;
    }
}
