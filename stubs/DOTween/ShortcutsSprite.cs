// Stands in for DOTween's sprite shortcuts (DOTweenModuleSprite) on SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            // DOTween calls SetTarget(target) on this tween; this method does not.
            return ShortcutExtensions.FadeTo(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOBlendableColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ShortcutExtensions.BlendableColorTo(() => target.color, c => target.color = c, endValue, duration);
        }
    }
}
