/*
 * Keeps a list of animations, steps each one with the frame's delta time in Update, then drops
 * those marked for removal. Starting an animation registers a completion handler that marks it for
 * removal, and then steps the whole list at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio.Core.UI.Navigation {
public class AnimationController : MonoBehaviour {
  public List<Animation> animations = new List<Animation>();

  private void Start() {
  }

  public void StartAnimation( Animation animation ) {
    StartAnimation( animation, animation.DurationMilliseconds );
  }

  public void StartAnimation( Animation animation, int durationMilliseconds ) {
    animation.DurationMilliseconds = durationMilliseconds;
    animation.OnAnimationCompleted += OnAnimationCompleted;
    animations.Add( animation );
    animation._AnimationState = AnimationState.Running;
    Update();
  }

  /// <summary>
  /// Acts only on animations in the list; End then fires their completion callback.
  /// </summary>
  public void EndAnimation( Animation animation ) {
    if( animations.Contains( animation ) ) {
      animations.Remove( animation );
      animation.End();
    }
  }

  public void StartAnimations( IEnumerable<Animation> animationList, int durationMilliseconds ) {
    animations.AddRange( animationList );
    foreach( var animation in animationList ) {
      animation.DurationMilliseconds = durationMilliseconds;
      animation.OnAnimationCompleted += OnAnimationCompleted;
    }
    Update();
  }

  private void OnAnimationCompleted( Animation animation ) {
    animation.MarkForRemoval();
  }

  private void Update() {
    for( var i = 0; i < animations.Count; ++i ) {
      animations[i].Step( Time.deltaTime );
    }
    // Walks backward so RemoveAt does not shift entries that have not been checked yet.
    for( var i = animations.Count - 1; i >= 0; --i ) {
      if( animations[i].ReadyToRemove() ) {
        animations.RemoveAt( i );
      }
    }
  }
}
}
