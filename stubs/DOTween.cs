// Stand-in for the DOTween kit: tweens jump straight to their end value; nothing is animated.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        InOutBack
    }

    public class Tween { }

    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// These are empty here; in DOTween, DORewind and DORestart rewind and replay the
        /// animation.
        /// </summary>
        public void DORewind() { }
        public void DORestart() { }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            target.localScale = Vector3.one * endValue;
            return new Tween();
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            target.anchoredPosition = endValue;
            return new Tween();
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { return tween; }
    }
}
