/*
 * Pairs a navigation direction with a transition type and four optional custom animations for the
 * source and destination, all left null by the constructor.
 */
using UnityEngine;

namespace Cyvavio.Core.UI.Navigation {
public struct TransitionInformation {
  public TransitionType Type;

  public NavigationDirection Direction;

  public Animation CustomSrcAnimationIn;

  public Animation CustomSrcAnimationOut;

  public Animation CustomDestAnimationIn;

  public Animation CustomDestAnimationOut;

  public TransitionInformation( NavigationDirection navigationDirection, TransitionType transitionType ) {
    Direction = navigationDirection;
    Type = transitionType;
    CustomSrcAnimationIn = null;
    CustomSrcAnimationOut = null;
    CustomDestAnimationIn = null;
    CustomDestAnimationOut = null;
  }
}
}
