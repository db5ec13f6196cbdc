/*
 * List cell for one mutator, holding references to its toggle, icon, texts, button and accents;
 * the toggle resets off on load.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class MutatorListViewCell : ListViewCell {
  private CanvasGroup cg;

  public Toggle mutatorToggle;
  public OverdriveImage mutatorIcon;
  public Text mutatorName;
  public Text mutatorDescription;
  public OverdriveButton cellButton;
  public GameObject InactiveAccent;
  public GameObject ActiveAccent;
  protected override void OnLoad() {
    base.OnLoad();
    mutatorToggle.isOn = false;
  }

  protected override void OnEnable() {
    base.OnEnable();
    cg = GetComponent<CanvasGroup>();
  }

  /// <summary>
  /// Relies on cg being fetched in OnEnable, and hides the toggle whenever the cell is not
  /// interactive.
  /// </summary>
  public void SetInteractable(bool active) {
    cg.interactable = active;
    mutatorToggle.gameObject.SetActive(active);
  }
}
