// Replacement for DOTween's shortcut extensions, written for this stand-in: the DO* methods the game calls on
// Transform, RectTransform, CanvasGroup and UI graphics (Image, Text). Each makes a playing tween of one property.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        /// <summary>World Euler angles, each axis turning the short way (under 180 degrees) to the end angle.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, LerpAngles);
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener<float>(target, () => target.alpha, v => target.alpha = v, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        /// <summary>Image.DOColor and Text.DOColor.</summary>
        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener<Color>(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        }

        static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            return a + new Vector3(Turn(b.x - a.x), Turn(b.y - a.y), Turn(b.z - a.z)) * t;
        }

        static float Turn(float d)
        {
            d %= 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}
