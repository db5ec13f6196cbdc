/*
 * A list-view cell that holds references to the UI pieces of one vehicle slot: name and vehicle
 * images, a level label, battery and firmware icons, a locked label, and select and switch
 * buttons. Most references are private serialized fields that the Unity Inspector fills in, and
 * read-only properties expose them. DASSuffix is the only behaviour.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

public class SlotVehicleCell : global::Cyvavio.Core.UI.ListViewCell {

  /// <summary>
  /// Sets the select button's DAS suffix to "select." plus the given text, for example "select.3"
  /// for suffix "3".
  /// </summary>
  public void DASSuffix(string suffix) {
    _SelectButton.DASSuffix = "select." + suffix;
  }

  #region Editor Properties

  /// <summary>
  /// Unity serializes private fields marked this way, so they are set in the Inspector. The getter
  /// gives other code read access without letting it reassign the reference.
  /// </summary>
  [SerializeField]
  private OverdriveImage _VehicleNameImage;

  public OverdriveImage VehicleNameImage {
    get { return _VehicleNameImage; }
  }

  [SerializeField]
  private OverdriveImage _VehicleImage;

  public OverdriveImage VehicleImage {
    get { return _VehicleImage; }
  }

  [SerializeField]
  private OverdriveText _SelectButtonText;

  public OverdriveText SelectButtonText {
    get { return _SelectButtonText; }
  }

  [SerializeField]
  private OverdriveButton _SelectButton;

  public OverdriveButton SelectButton {
    get { return _SelectButton; }
  }

  [SerializeField]
  private OverdriveImage _SelectButtonImage;

  public OverdriveImage SelectButtonImage {
    get { return _SelectButtonImage; }
  }

  [SerializeField]
  private CanvasGroup _CanvasGroup;

  public CanvasGroup CanvasGroup {
    get { return _CanvasGroup; }
  }

  /// <summary>
  /// These public fields are serialized by Unity and can also be reassigned by any code.
  /// </summary>
  public OverdriveText LevelText;

  public GameObject LevelTextBackground;

  public GameObject IconBattery;

  public GameObject IconFirmware;

  public OverdriveText LockedText;

  /// <summary>
  /// The select button's DASSuffix is changed by the method above, but this switch button's is not.
  /// </summary>
  [SerializeField]
  private OverdriveButton _SwitchVehicleButton;

  public OverdriveButton SwitchVehicleButton {
    get { return _SwitchVehicleButton; }
  }

  #endregion
}
