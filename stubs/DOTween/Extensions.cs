// Stand-in for DOTween (DG.Tweening): the settings, control and shortcut extension methods the app calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        /// <summary>Recycling only reuses instances in DOTween; here every tween is new.</summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>The target jumps to the given end value and tweens back to where it was.</summary>
        public static Tweener From(this Tweener t) { return From(t, false); }
        public static Tweener From(this Tweener t, bool isRelative)
        {
            var f = t as TweenerCore<float>; if (f != null) { f.SetFrom(isRelative); return t; }
            var v2 = t as TweenerCore<Vector2>; if (v2 != null) { v2.SetFrom(isRelative); return t; }
            var v3 = t as TweenerCore<Vector3>; if (v3 != null) { v3.SetFrom(isRelative); return t; }
            var c = t as TweenerCore<Color>; if (c != null) { c.SetFrom(isRelative); return t; }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) DOTween.KillTween(t, complete); }
        public static void Complete(this Tween t) { if (t != null) DOTween.CompleteTween(t); }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.isPlaying = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.isPlaying = false; return t; }
        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying && !t.isComplete; }
        public static float Duration(this Tween t, bool includeLoops = true) { return includeLoops ? t.FullDuration : t.duration; }
        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) { return new WaitForTweenInstruction(t); }
    }

    /// <summary>Yield instruction for WaitForCompletion: the stand-in's coroutines run it as a nested routine.</summary>
    public sealed class WaitForTweenInstruction : YieldInstruction, System.Collections.IEnumerator
    {
        readonly Tween t;
        internal WaitForTweenInstruction(Tween t) { this.t = t; }
        public object Current { get { return null; } }
        public bool MoveNext() { return t != null && t.active && !t.isComplete; }
        public void Reset() { }
    }

    public static class ShortcutExtensions
    {
        static T On<T>(T t, object target) where T : Tween { t.target = target; return t; }

        static Color WithAlpha(Color c, float a) { c.a = a; return c; }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration), target);
        }
        public static Tweener DOFade(this Image target, float endValue, float duration) { return DOFade((Graphic)target, endValue, duration); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return DOFade((Graphic)target, endValue, duration); }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration), target);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return On(DOTween.To(() => target.color, c => target.color = c, endValue, duration), target);
        }
        public static Tweener DOColor(this Image target, Color endValue, float duration) { return DOColor((Graphic)target, endValue, duration); }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration), target);
        }
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return On(DOTween.To(() => target.value, v => target.value = snapping ? Mathf.Round(v) : v, endValue, duration), target);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration), target);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(DOTween.To(() => target.localPosition.x, x =>
            {
                var p = target.localPosition; p.x = snapping ? Mathf.Round(x) : x; target.localPosition = p;
            }, endValue, duration), target);
        }
        /// <summary>Rotates to the given euler angles; FastBeyond360 turns the whole way (720 is two turns).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var angles = target.eulerAngles;
            // In Fast mode this stub lerps each euler angle on its own, so a turn from 350 to 10
            // degrees runs 340 degrees backwards through 180. DOTween's Fast mode instead takes
            // the shortest way, which is 20 degrees here.
            if (mode == RotateMode.Fast)
                return On(DOTween.To(() => target.rotation.eulerAngles, v => target.eulerAngles = v, endValue, duration), target);
            var from = Vector3.zero;
            return On(DOTween.To(() => from, v => { target.eulerAngles = angles + v; from = v; },
                mode == RotateMode.FastBeyond360 ? endValue - angles : endValue, duration), target);
        }
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return On(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, endValue, duration), target);
        }
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return On(DOTween.To(() => target.sizeDelta, v => target.sizeDelta = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, endValue, duration), target);
        }
        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
