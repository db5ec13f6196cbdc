/*
 * Wires three buttons so each click flips one boolean property (available, selected or defeated)
 * on a single MissionSelectCommanderCell.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;

public class MissionSelectTestVC : ViewController {
  #region Serialized Fields
  public Button Available;
  public Button Selected;
  public Button Defeated;
  
  public MissionSelectCommanderCell cell;
  #endregion

  /// <summary>
  /// Listeners are added once here. Each click inverts the current value, so two clicks restore the
  /// original state.
  /// </summary>
  protected override void OnLoad() {
    Available.onClick.AddListener(
      () => {
        cell.IsAvailable = !cell.IsAvailable;
      }
    );
    
    Selected.onClick.AddListener(
      () => {
        cell.IsSelected = !cell.IsSelected;
      }
    );
    
    Defeated.onClick.AddListener(
      () => {
        cell.IsDefeated = !cell.IsDefeated;
      }
    );
  }
}
