/*
 * Serialized references to the name text, class text and animation container of one item view.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;

public class PauseViewItemModule : View {
  public OverdriveText ItemNameText;
  public Transform ItemAnimationContainer;
  public OverdriveText ItemClassText;
}
