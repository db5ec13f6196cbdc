/*
 * Builds one slot per vehicle item bay in the inventory panel, and a click moves a slot between
 * the inventory and the item list. Update recounts each panel's direct children every frame for
 * the three titles, so the titles follow any reparenting with no extra calls.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GarageDetailView : MonoBehaviour
{
  [SerializeField]
  private GameObject InventoryObject;
  [SerializeField]
  private GameObject WeaponListObject;
  [SerializeField]
  private GameObject ItemListObject;

  [SerializeField]
  private Text InvTitle;
  [SerializeField]
  private Text WeaponTitle;
  [SerializeField]
  private Text ItemTitle;

  [SerializeField]
  private GameObject ListObject;

  private List<GameObject> InventoryList;
  private int itemCount;
  private int weaponCount;
  private int invCount;

  // Use this for initialization
  private void Start()
  {
  }

  // Update is called once per frame
  private void Update()
  {
    UpdateUI();
  }

  public void Setup(Cyvavio.Models.Vehicle vehicle)
  {
    var itemBaysList = vehicle.ItemBays.ToList();

    for (var i = 0; i < itemBaysList.Count; i++)
    {
      var itemBay = itemBaysList[i];
      var list = Instantiate(ListObject);
      list.transform.SetParent(InventoryObject.transform);
      var inv = InventoryObject.GetComponent<RectTransform>();
      // Rebuild the layout
      list.transform.localScale = inv.localScale;
      LayoutRebuilder.MarkLayoutForRebuild(inv);
      var slot = list.GetComponent<GarageDetailSlot>();
      slot.Setup(itemBay.Name);
      // The listener carries no slot; the handler finds the clicked slot through the event
      // system's current selection.
      slot.SlotButton.onClick.AddListener(() => ItemSlotButtonClicked());
    }
  }

  private void ItemSlotButtonClicked()
  {
    var parent = EventSystem.current.currentSelectedGameObject;
    // The selected object must be the slot root, since it is both compared and moved. A slot
    // outside the inventory, such as one in the item list, goes back to the inventory.
    if (parent.transform.parent == InventoryObject.transform)
    {
      parent.transform.SetParent(ItemListObject.transform);
    }
    else
    {
      parent.transform.SetParent(InventoryObject.transform);
    }
    LayoutRebuilder.MarkLayoutForRebuild(ItemListObject.transform as RectTransform);
    LayoutRebuilder.MarkLayoutForRebuild(WeaponListObject.transform as RectTransform);
    LayoutRebuilder.MarkLayoutForRebuild(InventoryObject.transform as RectTransform);
  }

  private void UpdateUI()
  {
    // With three bays and nothing else in the inventory, one click gives "INVENTORY (2)" and
    // "ITEMS (1)".
    itemCount = ItemListObject.transform.childCount;
    weaponCount = WeaponListObject.transform.childCount;
    invCount = InventoryObject.transform.childCount;

    ItemTitle.text = System.String.Format("ITEMS ({0})", itemCount);
    WeaponTitle.text = System.String.Format("WEAPONS ({0})", weaponCount);
    InvTitle.text = System.String.Format("INVENTORY ({0})", invCount);
  }
}
