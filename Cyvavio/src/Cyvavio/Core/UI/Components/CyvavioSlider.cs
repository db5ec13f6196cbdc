using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components
{
  /// <summary>
  /// The app's slider control (the gamepad's pause slider); a plain UI Slider.
  /// </summary>
  public class CyvavioSlider : Slider
  {
  }
}
