using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components
{
  /// <summary>
  /// A framed panel: the background image drawn behind it and the panel that holds its content.
  /// A button on a window takes the background as its target graphic.
  /// </summary>
  public class CyvavioWindow : MonoBehaviour
  {
    public Image BackgroundImage;
    public RectTransform ContentPanel;
  }
}
