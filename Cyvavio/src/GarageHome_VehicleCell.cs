/*
 * List cell that holds serialized references to a vehicle's name image, picture, select button
 * with its text and image, hit-box and switch buttons, and canvas group. These are exposed as
 * read-only properties, while the level, battery, firmware and locked elements are plain public
 * fields. DASSuffix labels the select and hit-box buttons.
 */
using Cyvavio.Core.UI;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class GarageHome_VehicleCell : ListViewCell
{
  [SerializeField] private OverdriveImage _VehicleNameImage;
  [SerializeField] private OverdriveImage _VehicleImage;
  [SerializeField] private OverdriveText _SelectButtonText;
  [SerializeField] private OverdriveButton _SelectButton;
  [SerializeField] private OverdriveImage _SelectButtonImage;
  [SerializeField] private OverdriveButton _HitBoxButton;
  [SerializeField] private OverdriveButton _SwitchVehicleButton;
  [SerializeField] private CanvasGroup _CanvasGroup;
  public OverdriveText LevelText;
  public OverdriveImage LevelTextBackground;
  public GameObject IconBattery;
  public GameObject IconFirmware;

  public OverdriveText LockedText;

  /// <summary>
  /// Gives the two buttons distinct labels. For example, suffix "3" yields "select.3" and
  /// "hitbox.3".
  /// </summary>
  public void DASSuffix(string suffix)
  {
    _SelectButton.DASSuffix = "select." + suffix;
    _HitBoxButton.DASSuffix = "hitbox." + suffix;
  }

  public OverdriveImage VehicleNameImage
  {
    get
    {
      return _VehicleNameImage;
    }
  }

  public OverdriveImage VehicleImage
  {
    get
    {
      return _VehicleImage;
    }
  }

  public OverdriveText SelectButtonText
  {
    get
    {
      return _SelectButtonText;
    }
  }

  public OverdriveButton SelectButton
  {
    get
    {
      return _SelectButton;
    }
  }

  public OverdriveImage SelectButtonImage
  {
    get
    {
      return _SelectButtonImage;
    }
  }

  public OverdriveButton HitBoxButton
  {
    get
    {
      return _HitBoxButton;
    }
  }

  /// <summary>
  /// Lets callers fade or block the whole cell at once.
  /// </summary>
  public CanvasGroup CanvasGroup
  {
    get
    {
      return _CanvasGroup;
    }
  }

  public OverdriveButton SwitchVehicleButton
  {
    get
    {
      return _SwitchVehicleButton;
    }
  }
}
