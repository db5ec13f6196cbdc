/*
 * Detail screen for one vehicle type. InitDetailView passes the id to the available-inventory list
 * and to the item and upgrade panel, and the back button destroys the whole screen.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.Bridge;

public class ProtoGarageVehicleDetail : MonoBehaviour {

  [SerializeField]
  private OverdriveImage VehicleImage;
  [SerializeField]
  private VehicleAvailableInventoryFilterListController AvailableListData;
  [SerializeField]
  private Button BackButton;
  [SerializeField]
  private ItemAndUpgradePanel m_ItemAndUpgradePanel;
  [SerializeField]
  private byte PrefabVehicleTypeId;
  
  // Use this for initialization
  void Start ()
  {
    BackButton.onClick.AddListener(() =>
    {
      OnBackButtonPressed();
    });
  }

  public void InitDetailView(byte vehicleTypeId)
  {
    AvailableListData.VehicleTypeId = vehicleTypeId;
    m_ItemAndUpgradePanel.VehicleTypeId = vehicleTypeId;
  }

	private void OnBackButtonPressed()
	{
		// Because the screen is destroyed rather than hidden, each visit needs a fresh instance
		// and a new InitDetailView call.
		Destroy(this.gameObject);
	}
}
