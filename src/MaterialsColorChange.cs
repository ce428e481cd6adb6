/*
 * Fades a MeshRenderer's material alpha in or out over a given time. FadeIn and FadeOut fetch the
 * renderer on first use, set the starting alpha and start the animation. Update then interpolates
 * linearly each frame and snaps to the target at the end. Colour channels always come from
 * showColor, not from the material's own colour.
 */
using UnityEngine;

public class MaterialsColorChange : MonoBehaviour
{
    private MeshRenderer mesh;
    public bool isAnim;
    public Color showColor = Color.white;
    public float startAlpha;
    public float aimAlpha;
    public float totalTime;
    public float currentTime;

    public float defaultAlpha = 1;//物体初始透明度，只会在初始化时被修改，不需要设置

    void Start()
    {

    }

    void init()
    {
        mesh = GetComponent<MeshRenderer>();
        // The default alpha is captured only on first use, so an alpha changed before then becomes
        // the fade-in target.
        defaultAlpha = mesh.material.color.a;
    }

    void Update()
    {
        if (isAnim)
        {
            currentTime += Time.deltaTime;

            if (currentTime < totalTime)
            {
                setAlpha(Lerp(startAlpha, aimAlpha, currentTime / totalTime));
            }
            else
            {
                isAnim = false;
                // Ending exactly on the target: with totalTime 2, a frame at currentTime 2.1 sets
                // the alpha to aimAlpha.
                setAlpha(Lerp(startAlpha, aimAlpha, 1));
            }
        }
    }

    public void FadeIn(float time)
    {
        if (!mesh)
        {
            init();
        }

        aimAlpha = defaultAlpha;
        setAlpha(0);
        startAnim(time);
    }

    public void FadeOut(float time)
    {
        if (!mesh)
        {
            init();
        }
        aimAlpha = 0;
        setAlpha(defaultAlpha);
        startAnim(time);
    }

    void startAnim(float time)
    {

        // This is read back after setAlpha, so it is 0 for FadeIn and defaultAlpha for FadeOut; a
        // time of 0 jumps to the target on the next Update.
        startAlpha = mesh.material.color.a;
        isAnim = true;
        totalTime = time;
        currentTime = 0;
    }

    public void setAlpha(float a)
    {
        if (!mesh)
        {
            init();
        }
        showColor.a = a;
        mesh.material.color = showColor;
    }

    public float Lerp(float from, float to, float t)
    {
        return Mathf.Lerp(from, to, t);
    }
}
