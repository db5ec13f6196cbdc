/*
 * List cell for a multiplayer player row. It exposes a write-only title, its button for binders to
 * add and clear listeners on, and a write-only icon type that maps each of four kinds to a sprite
 * key.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class MultiPlayerListCell : ListViewCell
{
  public enum MultiPlayerIconType {
    WiFi,
    BLE,
    BLEWifi,
    AI
  }
  [SerializeField] private OverdriveImage _IconImage;
  [SerializeField] private Text _CellTitleText;
  [SerializeField] private Button _CellButton;

  public string Title
  {
    set { _CellTitleText.text = value; }
  }

  public Button CellButton
  {
    get { return _CellButton; }

  }

  public MultiPlayerIconType IconType
  {
    set
    {
      // A value outside the four cases leaves the key null, and that null is still passed to
      // SetSpriteFromKey.
      string iconImageResource = null;
      switch (value)
      {
        case MultiPlayerIconType.WiFi:
        {
          iconImageResource = "Icons/wifiIcon";
          break;
        }
        case MultiPlayerIconType.BLE:
        {
          iconImageResource = "Icons/bleIcon";
          break;
        }
        case MultiPlayerIconType.BLEWifi:
        {
          iconImageResource = "Icons/blewifiIcon";
          break;
        }
        case MultiPlayerIconType.AI:
        {
          iconImageResource = "Icons/aiIcon";
          break;
        }
      }
      _IconImage.SetSpriteFromKey(iconImageResource);
    }
  }
}
