/*
 * Slides a UI element rightward at speed anchored units per second. It snaps back to zero,
 * including y and z, once x passes the width of its great-grandparent rect, which must exist. At
 * speed 30 and width 300, one pass takes 10 seconds.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Timers;

public class ShineService : MonoBehaviour
{
    RectTransform rectTr;
    RectTransform parentTr;
    public float speed = 30;
	void Start ()
    {
        rectTr = GetComponent<RectTransform>();
        parentTr = transform.parent.parent.parent.GetComponent<RectTransform>();
	}
	void Update ()
    {
        Vector3 pos = rectTr.anchoredPosition3D;
        pos += new Vector3(speed * Time.deltaTime, 0, 0);
        rectTr.anchoredPosition3D = pos;

        if (rectTr.anchoredPosition3D.x > parentTr.rect.width)
        {
            rectTr.anchoredPosition3D = Vector3.zero;
        }
	}
}
