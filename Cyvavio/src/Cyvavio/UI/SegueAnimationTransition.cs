using System;
using System.Collections;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

namespace Cyvavio.UI
{
  /// <summary>
  /// Animates the change from one view controller to another on the frame loop and reports when
  /// it is done. Subclasses animate in AnimateTransition and call AnimationCompleted at the end.
  /// </summary>
  public abstract class SegueAnimationTransition
  {
    public enum AnimationType
    {
      Fade,
      Slide
    }

    public const float DefaultAnimationDuration = 0.3f;

    public float AnimationDuration = DefaultAnimationDuration;

    protected MonoBehaviour Host { get; private set; }
    protected ViewController SourceViewController { get; private set; }
    protected ViewController DestinationViewController { get; private set; }
    protected NavigationSegueDirection Direction { get; private set; }

    private Action _OnCompleted;
    private bool _Completed;

    public static SegueAnimationTransition Create(AnimationType type, float duration)
    {
      if (duration <= 0.0f)
      {
        return new SegueAnimationTransition_None();
      }
      SegueAnimationTransition transition;
      if (type == AnimationType.Slide)
      {
        transition = new SlideSegueAnimationTransition();
      }
      else
      {
        transition = new FadeSegueAnimationTransition();
      }
      transition.AnimationDuration = duration;
      return transition;
    }

    /// <summary>
    /// Starts the animation; host runs its coroutine, so it must stay active until the end.
    /// </summary>
    public void Begin(MonoBehaviour host, ViewController source, ViewController destination, NavigationSegueDirection direction, Action onCompleted)
    {
      Host = host;
      SourceViewController = source;
      DestinationViewController = destination;
      Direction = direction;
      _OnCompleted = onCompleted;
      AnimateTransition();
    }

    protected abstract void AnimateTransition();

    protected void AnimationCompleted()
    {
      if (_Completed)
      {
        return;
      }
      _Completed = true;
      if (_OnCompleted != null)
      {
        _OnCompleted();
      }
    }

    /// <summary>
    /// Calls step with the progress from 0 to 1 over AnimationDuration, then completes.
    /// </summary>
    protected void Animate(Action<float> step)
    {
      Host.StartCoroutine(AnimateRoutine(step));
    }

    private IEnumerator AnimateRoutine(Action<float> step)
    {
      float elapsed = 0.0f;
      step(0.0f);
      while (elapsed < AnimationDuration)
      {
        yield return null;
        elapsed += Time.deltaTime;
        step(Mathf.Clamp01(elapsed / AnimationDuration));
      }
      step(1.0f);
      AnimationCompleted();
    }

    protected static CanvasGroup CanvasGroupOf(ViewController vc)
    {
      if (vc == null)
      {
        return null;
      }
      CanvasGroup group = vc.GetComponent<CanvasGroup>();
      return group != null ? group : vc.gameObject.AddComponent<CanvasGroup>();
    }
  }

  /// <summary>The destination fades in while the source fades out.</summary>
  internal class FadeSegueAnimationTransition : SegueAnimationTransition
  {
    protected override void AnimateTransition()
    {
      CanvasGroup src = CanvasGroupOf(SourceViewController);
      CanvasGroup dest = CanvasGroupOf(DestinationViewController);
      Animate(t => {
        if (src != null) src.alpha = 1.0f - t;
        if (dest != null) dest.alpha = t;
        if (t >= 1.0f && src != null) src.alpha = 1.0f;
      });
    }
  }

  /// <summary>
  /// The destination slides in from the right going forward (from the left in reverse) and the
  /// source slides out the other way.
  /// </summary>
  internal class SlideSegueAnimationTransition : SegueAnimationTransition
  {
    protected override void AnimateTransition()
    {
      RectTransform src = SourceViewController != null ? SourceViewController.transform as RectTransform : null;
      RectTransform dest = DestinationViewController != null ? DestinationViewController.transform as RectTransform : null;
      float width = dest != null ? dest.rect.width : 0.0f;
      float sign = Direction == NavigationSegueDirection.Reverse ? -1.0f : 1.0f;
      Vector2 srcStart = src != null ? src.anchoredPosition : Vector2.zero;
      Vector2 destEnd = dest != null ? dest.anchoredPosition : Vector2.zero;
      Animate(t => {
        if (dest != null) dest.anchoredPosition = destEnd + new Vector2(sign * width * (1.0f - t), 0);
        if (src != null) src.anchoredPosition = (t >= 1.0f) ? srcStart : srcStart - new Vector2(sign * width * t, 0);
      });
    }
  }
}
