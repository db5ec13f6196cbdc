/*
 * Scales a transform evenly on all three axes from start to end, following the eased progress. If
 * the transform is gone, it calls ExecuteCallback and writes nothing.
 */
using UnityEngine;

using Cyvavio.Core.UI.Navigation;

public class ZoomAnimation : Cyvavio.Core.UI.Navigation.Animation {
  Transform _Transform;
  readonly float _StartScale;
  readonly float _EndScale;

  public ZoomAnimation(Transform transform, float start, float end) {
    _Transform = transform;

    _StartScale = start;
    _EndScale = end;
  }

  protected override void RefreshAnimation() {
    if (_Transform == null) {
      ExecuteCallback();
      return;
    }

    float currentScale = (_EndScale - _StartScale)*CalculateEase() + _StartScale;

    _Transform.localScale = new Vector3(currentScale, currentScale, currentScale);
  }
}
