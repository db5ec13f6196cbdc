/*
 * Places a RectTransform's anchoredPosition between two points using the eased position. When
 * OperatingGameObject is set, it supplies the RectTransform on each refresh, and a missing one
 * ends the animation.
 */
using UnityEngine;

namespace Cyvavio.Core.UI.Navigation {
public class TranslateAnimation : Animation {
  private RectTransform _Rect;

  private readonly Vector2 _StartPos;

  private readonly Vector2 _EndPos;

  public TranslateAnimation( RectTransform rect, Vector2 start, Vector2 end ) {
    _Rect = rect;
    _StartPos = start;
    _EndPos = end;
  }

  protected override void RefreshAnimation() {
    if( OperatingGameObject != null ) {
      _Rect = OperatingGameObject.GetComponent<RectTransform>();
    }
    if( _Rect == null ) {
      ExecuteCallback();
      return;
    }
    _Rect.anchoredPosition = ( _EndPos - _StartPos ) * CalculateEase() + _StartPos;
  }
}
}
