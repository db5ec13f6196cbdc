/*
 * Shows a modal saying a different app is needed for a pair of vehicles. The modal reports which
 * button was pressed through two public delegates, then dismisses itself.
 */
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class sb_FTUE_Mismatch_Modal : ViewController {
  [SerializeField] private OverdriveButton _CancelButton;
  [SerializeField] private OverdriveButton _GetAppButton;
  [SerializeField] private OverdriveText _TitleText;
  [SerializeField] private OverdriveText _DescriptionText;
  [SerializeField] private OverdriveImage _AppIcon;

  public delegate void OnCancelButtonPressed(sb_FTUE_Mismatch_Modal vc);
  public OnCancelButtonPressed OnCancelButtonPressedEvent;
  
  public delegate void OnGetAppButtonPressed(sb_FTUE_Mismatch_Modal vc);
  public OnGetAppButtonPressed OnGetAppButtonPressedEvent;

  /// <summary>
  /// Fills the texts and wires the buttons. Each call adds another listener to each button, so a
  /// second call makes one press fire twice.
  /// </summary>
  public void Initialize(string neededSku,
                         byte vehicle1,
                         byte vehicle2) {
    string vehicleName1 = Vehicle.GetVehicleDisplayName(vehicle1);
    string vehicleName2 = Vehicle.GetVehicleDisplayName(vehicle2);
    string appName = Localization.Get("app." + neededSku + ".name");
    // The app name is the "{0}" of the title format and is upper-cased there. The description gets
    // the app name, vehicle 1 and vehicle 2 as arguments 0, 1 and 2.
    _TitleText.text = string.Format(Localization.Get("ftue.new.modalSku.title"), appName.ToUpper());
    _DescriptionText.text = string.Format(Localization.Get("ftue.new.modalSku.description"), appName, vehicleName1, vehicleName2);
    _CancelButton.onClick.AddListener(CancelButtonPressed);
    _GetAppButton.onClick.AddListener(GetAppButtonPressed);
  }

  private void CancelButtonPressed() {
    if (OnCancelButtonPressedEvent != null) {
      // Subscribers run before DismissModal, while the modal is still presented; a null delegate
      // is skipped.
      OnCancelButtonPressedEvent(this);
    }
    NavigationController.DismissModal();
  }

  private void GetAppButtonPressed() {
    if (OnGetAppButtonPressedEvent != null) {
      OnGetAppButtonPressedEvent(this);
    }
    NavigationController.DismissModal();
  }
}
