/*
 * Places a UI tick horizontally and shows either its white or its black variant.
 */
using UnityEngine;

public class TickService : MonoBehaviour
{
    public GameObject white;
    public GameObject black;
    RectTransform rt;
    bool isW;
    public void set(float pos, bool isWhite)
    {
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
        // Variants toggle only when the colour changes. isW starts false, so a first call with
        // false keeps both objects as set in the scene.
        if (isWhite != isW)
        {
            isW = isWhite;
            if (isW)
            {
                white.SetActive(true);
                black.SetActive(false);
            }
            else
            {
                white.SetActive(false);
                black.SetActive(true);
            }
        }

        // pos becomes the anchored x, and y is reset to 0.
        rt.anchoredPosition = new Vector3(pos, 0, 0);
    }
}
