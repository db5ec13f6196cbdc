/*
 * Makes one garage item tile clickable: while the tile is enabled, a click on its button passes
 * the assigned item to the parent truck detail controller. Listeners are removed on disable, so
 * repeated enable cycles do not stack them.
 */
using Cyvavio.UI;
using UnityEngine;

public class sb_GarageVehicleDetail_TruckItemElement : MonoBehaviour {
  public OverdriveImage ItemImage;
  public OverdriveImage[] ProgressImages = new OverdriveImage[3];

  private GameItem _MyItem;
  private sb_GarageVehicleDetailsTruck_ViewController _ParentViewController;
  private OverdriveButton _MyButton;

  public GameItem MyItem {
    set { _MyItem = value; }
  }

  public sb_GarageVehicleDetailsTruck_ViewController ParentViewController {
    set { _ParentViewController = value; }
  }

  private void OnEnable() {
    _MyButton = GetComponent<OverdriveButton>();
    _MyButton.onClick.AddListener(OnClick);
  }

  private void OnDisable() {
    if (_MyButton != null) {
      _MyButton.onClick.RemoveAllListeners();
    }
  }

  /// <summary>
  /// ParentViewController must be assigned before the first click.
  /// </summary>
  private void OnClick() {
    _ParentViewController.TruckItemElementOnClick(_MyItem);
  }
}
