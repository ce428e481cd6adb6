/*
 * Tweens the full color or only the alpha of UI Graphics or SpriteRenderers. Whether the target
 * has a RectTransform decides which of the two kinds is used. On first use, StartRun fills the
 * target list through GetItem, sets each target to the start color and creates one tween per
 * target. SetTweenEndState fetches the targets and writes the end color directly. The target lists
 * are cached on this instance and reused by later runs.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[System.Serializable]
public class ColorAnimData : AnimDataBase
{
    /// <summary>
    /// When true, each target keeps its RGB and only alpha moves, from fromColor.a to toColor.a.
    /// </summary>
    public bool isOnlyUseAlpha = false;

    /// <summary>
    /// When true, the targets are every Graphic or SpriteRenderer the helper finds under the
    /// transform; otherwise only the component on the transform itself.
    /// </summary>
    public bool isContainChild = false;

    public Color fromColor = Color.white;
    public Color toColor = Color.white;

    /// <summary>
    /// Cached targets: filled by GetItem only while the list is empty, then reused by every later
    /// StartRun on this instance.
    /// </summary>
    List<SpriteRenderer> spriteRendererLists = new List<SpriteRenderer>();
    List<UnityEngine.UI.Graphic> uiGraphicList = new List<UnityEngine.UI.Graphic>();

    public ColorAnimData()
    {
        movementType = AnimationMovementType.Color;
    }


    protected override Tween[] StartRun(Transform trans)
    {
        List<Tween> tweenList = new List<Tween>();

        // A RectTransform selects the UI Graphic path; any other transform uses SpriteRenderers.
        if (trans.GetComponent<RectTransform>())
        {
            if (uiGraphicList.Count == 0)
            {
                GetItem(trans);
            }

            // Still empty after the lookup means nothing to animate; returning null makes Do skip
            // loop and delay setup.
            if (uiGraphicList.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < uiGraphicList.Count; i++)
            {
                if (!isOnlyUseAlpha)
                {
                    // The start color is written immediately, before any delay set by Do takes
                    // effect, so the target shows fromColor while it waits.
                    uiGraphicList[i].color = fromColor;
                    tweenList.Add(uiGraphicList[i].DOBlendableColor(toColor, duration));
                }
                else
                {
                    // Example: a graphic at (1,0,0,1) with fromColor.a 0 becomes (1,0,0,0) and
                    // then fades its alpha toward toColor.a.
                    uiGraphicList[i].color = new Color(uiGraphicList[i].color.r, uiGraphicList[i].color.g, uiGraphicList[i].color.b, fromColor.a);
                    tweenList.Add(uiGraphicList[i].DOFade(toColor.a, duration));
                }
            }
        }
        else
        {
            if (spriteRendererLists.Count == 0)
            {
                GetItem(trans);
            }

            if (spriteRendererLists.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < spriteRendererLists.Count; i++)
            {
                if (!isOnlyUseAlpha)
                {
                    spriteRendererLists[i].color = fromColor;
                    tweenList.Add(spriteRendererLists[i].DOBlendableColor(toColor, duration));
                }
                else
                {
                    spriteRendererLists[i].color = new Color(spriteRendererLists[i].color.r, spriteRendererLists[i].color.g, spriteRendererLists[i].color.b, fromColor.a);
                    tweenList.Add(spriteRendererLists[i].DOFade(toColor.a, duration));
                }
            }
        }

        return tweenList.ToArray();
    }

    /// <summary>
    /// Appends the single component, unless already listed, when isContainChild is false; replaces
    /// the whole list with the helper's result when it is true.
    /// </summary>
    void GetItem(Transform trans)
    {
        if (trans.GetComponent<RectTransform>())
        {
            if (!isContainChild)
            {
                UnityEngine.UI.Graphic grap = trans.GetComponent<UnityEngine.UI.Graphic>();
                if (grap && !uiGraphicList.Contains(grap))
                {
                    uiGraphicList.Add(grap);
                }
            }
            else
            {
                uiGraphicList = GALMETOR.Utils.GetComponentsInAllChildrens<UnityEngine.UI.Graphic>(trans);
            }
        }
        else
        {
            if (!isContainChild)
            {
                SpriteRenderer spriteRenderer = trans.GetComponent<SpriteRenderer>();
                if (spriteRenderer && !spriteRendererLists.Contains(spriteRenderer))
                {
                    spriteRendererLists.Add(spriteRenderer);
                }
            }
            else
            {
                spriteRendererLists = GALMETOR.Utils.GetComponentsInAllChildrens<SpriteRenderer>(trans);
            }

        }
    }

    public override void SetTweenEndState(Transform trans)
    {
        // Targets are fetched here as well, so the end state can be applied even when StartRun has
        // never run.
        GetItem(trans);
        if (trans.GetComponent<RectTransform>())
        {
            for (int i = 0; i < uiGraphicList.Count; i++)
            {
                if (!isOnlyUseAlpha)
                {
                    uiGraphicList[i].color = toColor;
                }
                else
                {
                    uiGraphicList[i].color = new Color(uiGraphicList[i].color.r, uiGraphicList[i].color.g, uiGraphicList[i].color.b, toColor.a);
                }
            }
        }
        else
        {
            for (int i = 0; i < spriteRendererLists.Count; i++)
            {
                if (!isOnlyUseAlpha)
                {
                    spriteRendererLists[i].color = toColor;
                }
                else
                {
                    spriteRendererLists[i].color = new Color(spriteRendererLists[i].color.r, spriteRendererLists[i].color.g, spriteRendererLists[i].color.b, toColor.a);
                }
            }
        }
    }
}
