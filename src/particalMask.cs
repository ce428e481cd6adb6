/*
 * Clips the particle effects of a scroll list item to the list's mask: each frame clipRect takes the
 * world rectangle of parentMask, the area outside which the item's particles are cut.
 */
using UnityEngine;

public class particalMask : MonoBehaviour
{
    public RectTransform parentMask;
    public Rect clipRect;
    Vector3[] corners = new Vector3[4];

    void LateUpdate()
    {
        if (parentMask == null)
        {
            return;
        }
        parentMask.GetWorldCorners(corners);
        clipRect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }
}
