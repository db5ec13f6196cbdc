/*
 * List cell for one parade setting, holding its input, icon, texts, button, setting id and bound
 * data.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class ParadeListViewCell : ListViewCell {

  private CanvasGroup _CanvasGroup;

  public OverdriveInputField settingInput;
  public OverdriveImage settingIcon;
  public Text settingName;
  public Text settingDescription;
  public OverdriveButton cellButton;
  public string settingId;
  public ParadeUIData data;

  protected override void OnLoad() {
    base.OnLoad();
  }

  protected override void OnEnable() {
    base.OnEnable();

    _CanvasGroup = GetComponent<CanvasGroup>();
  }

  /// <summary>
  /// OnEnable must have run first, since _CanvasGroup is only fetched there.
  /// </summary>
  public void SetInteractable(bool active) {
    _CanvasGroup.interactable = active;
  }
}
