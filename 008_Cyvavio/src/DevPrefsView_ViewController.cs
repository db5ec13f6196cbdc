using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;

/// <summary>
/// Holds only a serialized close button; no behaviour of its own.
/// </summary>
public class DevPrefsView_ViewController : ViewController {
  public Button CloseButton;
}
