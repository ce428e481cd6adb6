/*
 * Passes a hint to its single item only when no hint is playing; hints that arrive meanwhile are
 * dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallHintWindow : UIWindowBase
{
    public SmallHintItem item;

    public void Initialize(float duration, string content)
    {
        if (!item.isRunning)
        {
            item.Init(duration, content);
        }
    }
}
