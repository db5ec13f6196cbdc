using UnityEngine;

using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// A tab cell that keeps a reference to the debug page prefab bound to it.
/// </summary>
public class DebugTab_Cell : TabViewCell {

  // Will point to the GameObject associated with the TabBarItem
  public GameObject DebugView;

}
