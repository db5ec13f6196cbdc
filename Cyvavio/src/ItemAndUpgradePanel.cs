/*
 * Shows one vehicle type's name and small left-facing image and forwards the type id to an item
 * list and an upgrade list, so setting VehicleTypeId refreshes the whole panel at once.
 */
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.Models;
using UnityEngine;
using UnityEngine.UI;

public class ItemAndUpgradePanel : MainThreadBehaviour {
  [SerializeField]
  byte m_VehicleTypeId = 0;
  public byte VehicleTypeId
  {
    get { return m_VehicleTypeId; }
    set
    {
      // Stored first because updateViewObjects reads the id back through the property.
      m_VehicleTypeId = value;
      
      // Update view
      updateViewObjects();

      Debug.Log("Item&Upgrade Panel - Change VehicleTypeId: " + VehicleTypeId);
    }
  }
  
  [SerializeField]
  private OverdriveImage m_VehicleImage;
  [SerializeField]
  private Text m_VehicleTypeNameText;
  [SerializeField]
  private Text m_ItemCountText;
  [SerializeField]
  private Text m_UpgradeCountText;
  [SerializeField]
  private VehicleItemInventoryListController ItemListData;
  [SerializeField]
  private VehicleUpgradeInventoryListController UpgradeListData;

  private void updateViewObjects()
  {
    Debug.Log("Item&Upgrade Panel - Change VehicleTypeId: " + m_VehicleTypeId);
    
    m_VehicleTypeNameText.text = Cyvavio.Models.Vehicle.GetVehicleStringKey(VehicleTypeId);
    m_VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(VehicleTypeId, VehicleImageType.Left, VehicleImageSize.Small));
    // The list controllers rebuild on this assignment only once their own Start has run; before
    // that they just keep the id for Start to use.
    ItemListData.VehicleTypeId = m_VehicleTypeId;
    UpgradeListData.VehicleTypeId = m_VehicleTypeId;
  }
}
