/*
 * Declares a view controller holding only a public close button.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class DevPrefsView_ViewController : ViewController {
  public Button CloseButton;
}
