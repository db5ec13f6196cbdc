/*
 * Base class for time-driven UI animations. A driver calls Step with each frame's elapsed seconds,
 * which moves a normalized position from 0 toward 1. The subclass then applies the eased value in
 * RefreshAnimation, the per-step callback is raised, and once the position reaches 1 the
 * completion callback is raised. Completion or End marks the instance for removal, which a driver
 * checks through ReadyToRemove. FadeIn and FadeOut build a new 150 ms fade with no canvas group
 * each time they are read.
 */
using UnityEngine;

namespace Cyvavio.Core.UI.Navigation {
public abstract class Animation {
  public delegate void AnimationCompletedDelegate( Animation animation );

  public delegate void AnimationStepDelegate( Animation animation, float normalizedTime );

  public static Animation FadeIn {
    get {
      var fadeAnimation = new FadeAnimation( null, 0.0f, 1.0f );
      fadeAnimation.DurationMilliseconds = 150;
      return fadeAnimation;
    }
  }

  public static Animation FadeOut {
    get {
      var fadeAnimation = new FadeAnimation( null, 1.0f, 0.0f );
      fadeAnimation.DurationMilliseconds = 150;
      return fadeAnimation;
    }
  }

  public int DurationMilliseconds = 500;

  private float _CurrentNormalizedPosition = 0.0f;

  private bool _MarkForRemoval = false;

  private bool _HasBeenExecuted = false;

  public Easing Easing = Easing.Linear;

  internal AnimationState _AnimationState = AnimationState.Initial;

  internal GameObject OperatingGameObject = null;

  public AnimationState State {
    get {
      return _AnimationState;
    }
  }

  protected abstract void RefreshAnimation();

  public AnimationCompletedDelegate OnAnimationCompleted;

  public AnimationStepDelegate OnAnimationUpdate;

  /// <summary>
  /// Marks for removal on every call, but invokes the completion callback at most once and then
  /// clears both callbacks, so later steps raise no events.
  /// </summary>
  protected void ExecuteCallback() {
    MarkForRemoval();
    if( OnAnimationCompleted != null && !_HasBeenExecuted ) {
      _HasBeenExecuted = true;
      OnAnimationCompleted( this );
      OnAnimationCompleted = null;
      OnAnimationUpdate = null;
    }
  }

  protected void ExecuteStepCallback() {
    if( OnAnimationUpdate != null ) {
      OnAnimationUpdate( this, _CurrentNormalizedPosition );
    }
  }

  /// <summary>
  /// Maps the normalized position through the chosen curve; Smooth is 3t²−2t³, so t = 0.5 gives 0.5
  /// and t = 0.25 gives 0.15625.
  /// </summary>
  protected float CalculateEase() {
    switch( Easing ) {
      case Easing.Linear:
        return _CurrentNormalizedPosition;

      case Easing.Smooth: {
        var squared = _CurrentNormalizedPosition * _CurrentNormalizedPosition;
        var cubed = _CurrentNormalizedPosition * squared;
        return 3.0f * squared - 2.0f * cubed;
      }
      case Easing.CubicEaseOut: {
        return _CurrentNormalizedPosition * _CurrentNormalizedPosition * _CurrentNormalizedPosition;
      }
      case Easing.CubicEaseIn: {
        return Mathf.Pow( _CurrentNormalizedPosition, 0.33333f );
      }
      default:
        return _CurrentNormalizedPosition;
    }
  }

  public void Step( float time ) {
    // Calculate new position
    var timeInMilliseconds = (int)( time * 1000 );
    // Frame time is truncated to whole milliseconds before dividing; e.g. 0.0167 s on a 500 ms
    // animation adds 16/500 = 0.032.
    var position = (float)timeInMilliseconds / DurationMilliseconds;
    _CurrentNormalizedPosition += position;
    var finish = _CurrentNormalizedPosition >= 1.0f;
    if( finish ) {
      _CurrentNormalizedPosition = 1.0f;
      _AnimationState = AnimationState.Completed;
    }
    // Execute animation
    RefreshAnimation();
    ExecuteStepCallback();
    if( finish ) {
      ExecuteCallback();
    }
  }

  public void End() {
    _AnimationState = AnimationState.Stopped;
    _CurrentNormalizedPosition = 1.5f;
    ExecuteCallback();
  }

  public void MarkForRemoval() {
    _MarkForRemoval = true;
  }

  public bool ReadyToRemove() {
    return _MarkForRemoval;
  }
}
}
