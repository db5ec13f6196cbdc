/*
 * Easing curve choices, with explicit integer values from zero to three.
 */
namespace Cyvavio.Core.UI.Navigation
{
  public enum Easing
  {
    Linear = 0,
    Smooth = 1,
    CubicEaseOut = 2,
    CubicEaseIn = 3
  }
}
