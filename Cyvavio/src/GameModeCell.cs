/*
 * Defines a list cell for one game mode, holding its button, label, top image and lock icon.
 * Setting one sprite fills all three icon images at once.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameModeCell : ListViewCell
{
  public OverdriveButton cellButton;
  public Text GameModeLabel;
  public OverdriveImage TopImage;

  private bool _isLocked = false;
  /// <summary>
  /// The setter keeps the lock icon's visibility in step with the stored flag. It needs _LockedIcon
  /// assigned in the inspector.
  /// </summary>
  public bool isLocked
  {
    get
    {
      return _isLocked;
    }
    set
    {
      _isLocked = value;
      _LockedIcon.gameObject.SetActive(value);
    }
  }

  /// <summary>
  /// Write-only property: the same sprite goes to the center, left and right icon images.
  /// </summary>
  public Sprite IconSprite
  {
    set
    {
      _CenterIconImage.sprite = value;
      _LeftIconImage.sprite = value;
      _RightIconImage.sprite = value;
    }
  }

  [SerializeField] OverdriveImage _LockedIcon;
  [SerializeField] OverdriveImage _CenterIconImage;
  [SerializeField] OverdriveImage _LeftIconImage;
  [SerializeField] OverdriveImage _RightIconImage;
}
