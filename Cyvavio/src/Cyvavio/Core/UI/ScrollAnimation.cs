/*
 * Scrolls a ScrollRect along one axis, from where it stood when the animation was built toward a
 * target normalized position, blending by the base class's eased progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI
{
  public class ScrollAnimation : Navigation.Animation
  {
    private UnityEngine.UI.ScrollRect _ScrollRect;
    private readonly float _EndNormalized;
    private readonly bool _IsHorizontal;
    private readonly Vector2 _InitialPos;

    public ScrollAnimation(UnityEngine.UI.ScrollRect rect, bool horizontal, float endNormalized)
    {
      _ScrollRect = rect;
      // The start is captured here, so any scrolling before the first refresh is overridden by the
      // blend.
      _InitialPos = rect.normalizedPosition;
      _EndNormalized = endNormalized;
      _IsHorizontal = horizontal;
    }

    protected override void RefreshAnimation()
    {
      if (_ScrollRect == null)
      {
        ExecuteCallback();
      }
      else
      {
        if (_IsHorizontal)
        {
          // With start 0.2, end 1 and an ease value of 0.5, the position becomes 0.6.
          _ScrollRect.horizontalNormalizedPosition = (_EndNormalized - _InitialPos.x) * CalculateEase() + _InitialPos.x;
        }
        else
        {
          _ScrollRect.verticalNormalizedPosition = (_EndNormalized - _InitialPos.y) * CalculateEase() + _InitialPos.y;
        }
      }
    }
  }

} // namespace Cyvavio.Core.UI
