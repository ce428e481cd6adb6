/*
 * Helpers that build a UI window's prefab path from its type and attach an instantiated copy under
 * a parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIFrameUtility
{

    /// <summary>
    /// 获取UI窗体路径
    /// </summary>
    public static string GetUIWindowPrefabPath(System.Type t)
    {
        // A type named LoginWindow with a UIPath entry of "UI" gives "UI/LoginWindow/LoginWindow".
        return PathManager.GetOriginalPathData("UIPath") + "/" + t.Name + "/" + t.Name;
    }


    /// <summary>
    /// 将Prefab添加到子节点身上
    /// </summary>
    /// <param name="parent">父窗体</param>
    /// <param name="child">子窗体</param>
    public static GameObject AddPrefabToChild(GameObject parent, GameObject child)
    {
        GameObject go = null;
        if (parent && child)
        {
            go = GameObject.Instantiate(child);

            RectTransform goTrans = go.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            goTrans.SetParent(parent.transform, false);
        }
        return go;
    }
}
