/*
 * Countdown cell that, on SetupCell, loads the mutator's icon sprite from the "Icons/" key path.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

public class MutatorCountdownCell : View {
  [SerializeField]
  private OverdriveImage _mutatorIcon;
  [SerializeField]
  private OverdriveText _mutatorName;

  public void SetupCell(MutatorUIData data) {
    _mutatorIcon.SetSpriteFromKey("Icons/" + data.iconImage);
  }
}
