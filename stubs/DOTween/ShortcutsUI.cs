// Stands in for DOTween's UI shortcuts (DOTweenModuleUI) on UnityEngine.UI.Graphic.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            // DOTween calls SetTarget(target) on these tweens; these three methods do not.
            return ShortcutExtensions.ColorTo(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeTo(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.BlendableColorTo(() => target.color, c => target.color = c, endValue, duration);
        }
    }
}
