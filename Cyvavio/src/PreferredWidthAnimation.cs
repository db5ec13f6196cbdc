/*
 * Animates two layout elements at once. The selected one moves from the start width to the end
 * width, and the deselected one takes start + end minus that, so their summed width stays
 * constant. For example, start 150, end 470 and ease 0.25 give 230 and 390.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreferredWidthAnimation : Cyvavio.Core.UI.Navigation.Animation {
  LayoutElement _ElementSelect;
  LayoutElement _ElementDeselect;
  readonly float _StartWidth;
  readonly float _EndWidth;

  public PreferredWidthAnimation(LayoutElement select, LayoutElement deselect, float start, float end) {
    _ElementSelect = select;
    _ElementDeselect = deselect;
    _StartWidth = start;
    _EndWidth = end;
  }

  protected override void RefreshAnimation() {
    // If either element is null or destroyed, it calls ExecuteCallback instead of writing any
    // widths.
    if (_ElementSelect == null || _ElementDeselect == null) {
      ExecuteCallback();
      return;
    }

    _ElementSelect.preferredWidth = (_EndWidth - _StartWidth)*CalculateEase() + _StartWidth;
    _ElementDeselect.preferredWidth = _StartWidth + _EndWidth - _ElementSelect.preferredWidth;

    (_ElementSelect.transform as RectTransform).sizeDelta = new Vector2(_ElementSelect.preferredWidth, (_ElementSelect.transform as RectTransform).sizeDelta.y);
    (_ElementDeselect.transform as RectTransform).sizeDelta = new Vector2(_ElementDeselect.preferredWidth, (_ElementDeselect.transform as RectTransform).sizeDelta.y);
  }
}
