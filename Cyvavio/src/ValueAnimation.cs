/*
 * Interpolates from start to end by the base class's eased progress, storing the result in Value
 * on each refresh.
 */
using Cyvavio.Core.UI.Navigation;

public class ValueAnimation : Animation {
  public float Value { get; private set; }

  private float _Start;
  private float _End;

  public ValueAnimation(float start, float end) {
    Value = 0f;

    _Start = start;
    _End = end;
  }

  protected override void RefreshAnimation() {
    Value = (_End - _Start) * CalculateEase() + _Start;
  }
}
