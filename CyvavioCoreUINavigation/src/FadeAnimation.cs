/*
 * Sets a CanvasGroup's alpha between the start and end values using the eased position. When
 * OperatingGameObject is set, its CanvasGroup is fetched again on each refresh, and a missing
 * group ends the animation.
 */
using UnityEngine;

namespace Cyvavio.Core.UI.Navigation {
public class FadeAnimation : Animation {
  private CanvasGroup _CanvasGroup;

  private readonly float _StartAlpha;

  private readonly float _EndAlpha;

  public FadeAnimation( CanvasGroup canvasGroup, float start, float end ) {
    _CanvasGroup = canvasGroup;
    _StartAlpha = start;
    _EndAlpha = end;
  }

  protected override void RefreshAnimation() {
    if( OperatingGameObject != null ) {
      _CanvasGroup = OperatingGameObject.GetComponent<CanvasGroup>();
    }
    if( _CanvasGroup == null ) {
      ExecuteCallback();
      return;
    }

    _CanvasGroup.alpha = ( _EndAlpha - _StartAlpha ) * CalculateEase() + _StartAlpha;
  }

}
}
