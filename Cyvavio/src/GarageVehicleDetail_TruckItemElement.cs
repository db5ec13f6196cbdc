/*
 * One truck item tile inside a bay. After placing the tile, the controller sets its item and its
 * parent controller. A click on the tile's button hands that item back to the controller, which
 * then opens the upgrade modal.
 */
using Cyvavio.UI;
using UnityEngine;

public class GarageVehicleDetail_TruckItemElement : MonoBehaviour
{
  public OverdriveImage ItemImage;

  private GameItem _MyItem;

  private GarageVehicleDetail_ViewController _ParentViewController;

  private OverdriveButton _MyButton;

  /// <summary>
  /// One image per level step. The controller shows image i when the item's level is above i, so
  /// level 2 lights the first two images.
  /// </summary>
  public OverdriveImage[] ProgressImages = new OverdriveImage[3];

  public GameItem MyItem
  {
    set { _MyItem = value; }
  }

  public GarageVehicleDetail_ViewController ParentViewController
  {
    set { _ParentViewController = value; }
  }

  private void OnEnable()
  {
    _MyButton = GetComponent<OverdriveButton>();
    _MyButton.onClick.AddListener(OnClick);
  }

  private void OnDisable()
  {
    if (_MyButton != null)
    {
      // Clears the listeners, so re-enabling the tile does not stack a second OnClick handler.
      _MyButton.onClick.RemoveAllListeners();
    }
  }

  private void OnClick()
  {
    // tell parent which item this was
    _ParentViewController.TruckItemElementOnClick(_MyItem);
  }
}
