/*
 * Draws a red rectangle gizmo centred on this object, `weight` wide and `height` tall. With the
 * defaults at the origin, the corners are (-480,320) and (480,-320).
 */
using UnityEngine;

/// <summary>
/// 在编辑器中绘制提示区域边框
/// </summary>
public class ScreenTipService : MonoBehaviour
{
    //遮罩图层提示区域高度
    public int height = 640;
    //遮罩图层提示区域宽度
    public int weight = 960;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        // The halving uses integer division, so odd sizes are truncated; a width of 961 gives 480.
        Vector3 v1 = new Vector3(transform.position.x - weight / 2, transform.position.y + height / 2, 0);
        Vector3 v2 = new Vector3(transform.position.x + weight / 2, transform.position.y + height / 2, 0);
        Vector3 v3 = new Vector3(transform.position.x + weight / 2, transform.position.y - height / 2, 0);
        Vector3 v4 = new Vector3(transform.position.x - weight / 2, transform.position.y - height / 2, 0);

        Gizmos.DrawLine(v1, v2);
        Gizmos.DrawLine(v2, v3);
        Gizmos.DrawLine(v3, v4);
        Gizmos.DrawLine(v4, v1);
    }
}
