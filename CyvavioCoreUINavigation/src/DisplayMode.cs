/*
 * Ways of navigating to a screen; ViewController starts at Default.
 */
namespace Cyvavio.Core.UI.Navigation
{
  public enum DisplayMode
  {
		Default = 0,
    Segue,
    Push,
    Modal
  }
}
