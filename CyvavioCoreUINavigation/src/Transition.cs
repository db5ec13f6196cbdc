/*
 * Builds the pair of animations played when one view replaces another: slot 0 animates the source
 * view out and slot 1 animates the destination in. The transition type picks a slide, a fade or
 * nothing. Any custom animation set for the direction then replaces the matching slot. Modal views
 * get a plain fade-in.
 */
namespace Cyvavio.Core.UI.Navigation
{
  using UnityEngine;

  public static class Transition
  {
    private static Vector2 MAIN_POSITION = Vector2.zero;
    /// <summary>
    /// Horizontal offsets of 1920 units on either side of MAIN_POSITION, used as start and end
    /// points for slides.
    /// </summary>
    private static Vector2 LEFT_POSITION = new Vector2(-1920, 0);
    private static Vector2 RIGHT_POSITION = new Vector2(1920, 0);

    public static Animation[] GenerateAnimation(ViewController src, ViewController dest, NavigationDirection direction, TransitionInformation transition)
    {
      Animation[] animations = new Animation[2];

      if (transition.Type == TransitionType.Slide)
      {
        if (direction == NavigationDirection.Forward)
        {
          // A null src leaves slot 0 null, so only the destination moves.
          animations[0] = (src == null) ? null : new TranslateAnimation(src.View.transform as RectTransform, MAIN_POSITION, LEFT_POSITION);
          // Forward slides move src from the centre to the left while dest enters from the right;
          // backward slides mirror this.
          animations[1] = new TranslateAnimation(dest.View.transform as RectTransform, RIGHT_POSITION, MAIN_POSITION);
        }
        else
        {
          animations[0] = (src == null) ? null : new TranslateAnimation(src.View.transform as RectTransform, MAIN_POSITION, RIGHT_POSITION);
          animations[1] = new TranslateAnimation(dest.View.transform as RectTransform, LEFT_POSITION, MAIN_POSITION);
        }
      }
      else if (transition.Type == TransitionType.Fade)
      {
        animations[0] = (src == null) ? null : new FadeAnimation(src.View.GetComponent<CanvasGroup>(), 1f, 0f);
        animations[1] = new FadeAnimation(dest.View.GetComponent<CanvasGroup>(), 0f, 1f);
        if (src != null)
        {
          // The duration is set only on slots that were created, since slot 0 is null without a
          // source.
          animations[0].DurationMilliseconds = 200;
        }
        animations[1].DurationMilliseconds = 200;
      }
      else
      { // if transition type is None, don't animate anything
        animations[0] = null;
        animations[1] = null;
      }

      if (direction == NavigationDirection.Forward)
      {
        // Custom animations are retargeted to the given views before use. Because this reads
        // src.View, a custom source animation needs a non-null src.
        if (transition.CustomSrcAnimationIn != null)
        {
          transition.CustomSrcAnimationIn.OperatingGameObject = src.View.gameObject;
          animations[0] = transition.CustomSrcAnimationIn;
        }
        if (transition.CustomDestAnimationIn != null)
        {
          transition.CustomDestAnimationIn.OperatingGameObject = dest.View.gameObject;
          animations[1] = transition.CustomDestAnimationIn;
        }
      }
      else
      {
        if (transition.CustomSrcAnimationOut != null)
        {
          transition.CustomSrcAnimationOut.OperatingGameObject = src.View.gameObject;
          animations[0] = transition.CustomSrcAnimationOut;
        }
        if (transition.CustomDestAnimationOut != null)
        {
          transition.CustomDestAnimationOut.OperatingGameObject = dest.View.gameObject;
          animations[1] = transition.CustomDestAnimationOut;
        }
      }

      return animations;
    }

    public static Animation GenerateModalAnimation(ViewController dest)
    {
      // Reads the CanvasGroup from the controller itself rather than from its View, unlike
      // GenerateAnimation.
      return new FadeAnimation(dest.GetComponent<CanvasGroup>(), 0f, 1f);
    }
  }
}
