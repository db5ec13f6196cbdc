/*
 * Drives the garage screen for equipping items on one vehicle. On transition in, it reads the
 * vehicle from Vehicle and fills the card list with unequipped items eligible for that vehicle. It
 * then builds four slot objects in each of the weapon and special grids and shows equipped items
 * in them, locking slots beyond the profile's bay capacity. Profile-service events and the
 * equipped data source's update event re-run the list and slot refresh, and card or slot taps open
 * an item-detail modal. Autosave is off while the view is enabled; on disable it is turned back
 * on, followed by a save and an account sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Bridge;
using static Cyvavio.ApplicationServices;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Models;
using Cyvavio;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class GarageItems_ViewController : ViewController
{
    public OverdriveImage VehicleImage;
    [SerializeField]
    private UnityEngine.Color _vehicleColor;
    public UnityEngine.UI.Text VehicleName;
    [SerializeField]
    private VehicleLevelView _VehicleLevelView;
    public byte VehicleID;
    public OverdriveImage VehicleProgBar;
    [SerializeField]
    private OverdriveImage _vehicleLogoImage;
    public ListView ItemListView;
    public UnityEngine.Color WeaponItemColor;
    public UnityEngine.Color SupportItemColor;
    public UnityEngine.Color DisabledBayColor;
    /// <summary>
    /// Glow and background colors that SetSlotEmpty applies to every empty or locked slot.
    /// </summary>
    private UnityEngine.Color UNEQUIPPED_GLOW = new UnityEngine.Color(0.443f, 0.859f, 1f, 0.784f);
    private UnityEngine.Color UNEQUIPPED_BG = new UnityEngine.Color(0.243f, 0.745f, 1f, 0.5f);
    public Vehicle Vehicle;
    [SerializeField]
    private GameObject equipDetailPrefab;
    private GameObject equipDetailView;
    [SerializeField]
    private ItemEquippedDataSource _EquippedData;
    public List<EquippedItem_Slot> _EquippedWeaponsSlots;
    /// <summary>
    /// Rebuilt on every UpdateEquipSlots call; the specials list takes every equipped item whose
    /// bay is not the attack bay.
    /// </summary>
    private List<GameItem> _EquippedWeapons;
    public List<EquippedItem_Slot> _EquippedSpecialsSlots;
    private List<GameItem> _EquippedSpecials;
    [SerializeField]
    private GameObject _itemSelectPrefab;
    [SerializeField]
    private GridLayoutGroup _specialItemGrid;
    [SerializeField]
    private GridLayoutGroup _weaponItemGrid;
    [SerializeField]
    private GameObject _ItemDetailModalPrefab;
    /// <summary>
    /// Setting the color also tints the VehicleName label so the two stay matched.
    /// </summary>
    public UnityEngine.Color VehicleColor
    {
        get
        {
            return _vehicleColor;
        }
        set
        {
            _vehicleColor = value;
            VehicleName.color = value;
        }
    }
    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        // VehicleID must be set first, because UpdateInventoryData, the equipped data source and
        // the image lookups below all read it.
        VehicleID = Vehicle.ModelId;
        string vehicleName = Vehicle.GetVehicleStringKey(VehicleID);
        ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
        DAS.Event("ui.garage.view_items", vehicleName, null);
        if (ItemListView != null)
        {
            // Card taps are routed to OnCardSelected through the cell binding, and the card data
            // is rebuilt; the list reloads even when there is no binding.
            if (ItemListView.CellBinding != null)
            {
                ((CardItemCellBinding)ItemListView.CellBinding).OnCardSelected += new ItemCard_View.CardSelectedEvent(OnCardSelected);
                UpdateInventoryData();
            }
            ItemListView.ReloadData();
        }
        GridLayoutGroup[] itemGrids = new GridLayoutGroup[]
        {
            _weaponItemGrid,
            _specialItemGrid
        };
        uint[] itemTypeArr = new uint[]
        {
            GameItem.ATTACK_BAY_TYPE,
            GameItem.SUPPORT_BAY_TYPE
        };
        UnityEngine.Color[] itemColorArr = new UnityEngine.Color[]
        {
            this.WeaponItemColor,
            this.SupportItemColor
        };
        // Index 0 pairs the weapon grid with the attack bay type and weapon color; index 1 pairs
        // the special grid with the support bay type and support color, taken from the three
        // parallel arrays above.
        for (uint j = 0u; j < 2u; j += 1u)
        {
            RectTransform rectTransform = itemGrids[j].transform as RectTransform;
            // Each cell gets half the grid's width and height, so the four slots fit two by two. A
            // 400 by 300 grid gives 200 by 150 cells, ignoring any spacing or padding.
            float widthCell = rectTransform.rect.width / 2f;
            float heightCell = rectTransform.rect.height / 2f;
            itemGrids[j].cellSize = new Vector2(widthCell, heightCell);
            for (uint i = 0u; i < 4u; i += 1u)
            {
                GameObject obj = UnityEngine.Object.Instantiate<GameObject>(_itemSelectPrefab);
                EquippedItem_Slot _item = obj.GetComponent<EquippedItem_Slot>();
                _item.bayType = itemTypeArr[j];
                OverdriveImage _bgImage = obj.GetComponent<OverdriveImage>();
                _bgImage.color = itemColorArr[j];
                obj.transform.SetParent(itemGrids[j].transform);
                // SetParent keeps the world transform by default, which can change the local
                // scale, so the scale is reset to one.
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        // Collects every slot under this view, including those just created, and splits them by
        // bay type. The lists are cleared first so they hold only the slots found now.
        EquippedItem_Slot[] _itemSlots = GetComponentsInChildren<EquippedItem_Slot>();
        _EquippedSpecialsSlots.Clear();
        _EquippedWeaponsSlots.Clear();
        for (int k = 0; k < _itemSlots.Length; k++)
        {
            if (_itemSlots[k].bayType == GameItem.ATTACK_BAY_TYPE)
            {
                _EquippedWeaponsSlots.Add(_itemSlots[k]);
            }
            else
            {
                _EquippedSpecialsSlots.Add(_itemSlots[k]);
            }
        }
        // The data source is given the vehicle before the update event is hooked, and the slots
        // are then filled once directly.
        _EquippedData.VehicleID = VehicleID;
        _EquippedData.OnDataDidUpdate += new Action(UpdateEquipSlots);
        UpdateEquipSlots();
        VehicleName.text = vehicleName.ToUpper();
        VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(VehicleID, VehicleImageType.Right, VehicleImageSize.Large), null);
        _vehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(VehicleID), null);
        _VehicleLevelView.SetVehicleLevel(profile, VehicleID);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Autosave stays off while this view is active; OnDisable turns it back on.
        ApplicationServices.ProfileService.SendSetAutosaveEnabled(false);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        ApplicationServices.ProfileService.SendSetAutosaveEnabled(true);
        // Requests a save on leaving, then syncs the profile to the account only when a user is
        // logged in.
        ApplicationServices.ProfileService.SendRequestSaveProfile();
        if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
        {
            ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
        }
    }
    protected override void RegisterCallbacks()
    {
        // Profile-wide updates refresh both the list and the slots, while vehicle-item and
        // inventory updates rebuild only the card list.
        ApplicationServices.ProfileService.OnLocalProfileUpdated += new Action(ReceivedProfileDataUpdated);
        ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated += new Action(UpdateInventoryData);
        ApplicationServices.ProfileService.OnLocalProfileItemsInventoryUpdated += new Action(UpdateInventoryData);
    }
    protected override void UnregisterCallbacks()
    {
        // Removing a new Action works because delegates to the same instance method compare equal.
        // Slot info-button listeners are stripped here as well.
        ApplicationServices.ProfileService.OnLocalProfileVehicleItemsUpdated -= new Action(UpdateInventoryData);
        ApplicationServices.ProfileService.OnLocalProfileItemsInventoryUpdated -= new Action(UpdateInventoryData);
        _EquippedData.OnDataDidUpdate -= new Action(UpdateEquipSlots);
        ApplicationServices.ProfileService.OnLocalProfileUpdated -= new Action(ReceivedProfileDataUpdated);
        for (int i = 0; i < _EquippedWeaponsSlots.Count; i++)
        {
            _EquippedWeaponsSlots[i].infoButton.onClick.RemoveAllListeners();
        }

        for (int i = 0; i < _EquippedSpecialsSlots.Count; i++)
        {
            _EquippedSpecialsSlots[i].infoButton.onClick.RemoveAllListeners();
        }
    }
    private void OnCardSelected(ItemCard_View view)
    {
        if (view.Item != null)
        {
            // Opening a card clears the item's new flag in the profile before the details are
            // shown.
            if (ApplicationServices.ProfileService.GetLocalProfile().NewItemSet.Contains((int)view.Item.itemId))
            {
                ApplicationServices.ProfileService.SendItemNoLongerNew(view.Item.itemId);
            }
            ItemDetailModal_VC detailModal = PresentModalViewController(_ItemDetailModalPrefab) as ItemDetailModal_VC;
            detailModal.Initialize(view.Item, ItemAction.Equip, Vehicle.ModelId, true);
            // Both the close and the action button only dismiss the modal.
            detailModal.OnCloseButtonPressed += delegate
            {
                detailModal.DismissViewController();
            }; 
            detailModal.OnActionButtonPressed += delegate (ItemShopItem item, ItemAction action)
            {
                detailModal.DismissViewController();
            };
        }
    }
    private void UpdateInventoryData()
    {
        List<GameItem> items = new List<GameItem>();
        // While the onboarding director blocks garage data, the list reloads with its current
        // items instead of being rebuilt from the profile.
        if (SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
        {
            ItemListView.ReloadData();
            return;
        }
        List<uint> listEquipped = new List<uint>();
        // IDs of items equipped on this vehicle; a null addon list leaves nothing excluded.
        ProfileEquippedAddons.AddonList listForVehicle = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemsForVehicle(VehicleID);
        if (listForVehicle != null)
        {
            foreach (ProfileEquippedAddons.Addon addon in listForVehicle)
            {
                listEquipped.Add(addon.id);
            }
        }
        // Each inventory key not equipped here is kept only if this vehicle is among its eligible
        // vehicles. The break prevents a second add if the vehicle is listed twice.
        foreach (uint key in ApplicationServices.ProfileService.GetLocalProfile().ItemInventoryCountDict.Keys)
        {
            if (!listEquipped.Contains(key))
            {
                GameItem item = GameItem.GetItem(key);
                if (item.EligibleVehicles.Length > 0)
                {
                    for (int j = 0; j < item.EligibleVehicles.Length; j++)
                    {
                        if (item.EligibleVehicles[j] == VehicleID)
                        {
                            items.Add(item);
                            break;
                        }
                    }
                }
            }
        }
        // Sorts ascending by bay type, then add-on style, then level. For example, two items with
        // the same bay and style order level 1 before level 3.
        items.Sort(delegate (GameItem x, GameItem y)
        {
            if (x.BayType != y.BayType)
            {
                return x.BayType.CompareTo(y.BayType);
            }
            if (x.AddOnStyle != y.AddOnStyle)
            {
                return x.AddOnStyle.CompareTo(y.AddOnStyle);
            }
            return x.Level.CompareTo(y.Level);
        });
        // Each item becomes an ItemShopItem of type Item with 0 as its last argument, which the
        // card data source then shows.
        List<ItemShopItem> list = (from gItem in items
                                   select new ItemShopItem(gItem.ItemType, gItem.ItemName, ItemShopType.Item, 0u)).ToList<ItemShopItem>();
        (ItemListView.DataSource as CardItemDataSource).Items = list;
        ItemListView.ReloadData();
    }
    private void UpdateEquipSlots()
    {
        // Capacity sets how many slots of each kind are open; slots from that index on are drawn
        // locked. With a weapon capacity of 2 and four weapon slots, slots 0 and 1 are open and
        // slots 2 and 3 are locked.
        uint numWeaponWells = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemBayCapacity(VehicleID, GameItem.ATTACK_BAY_TYPE);
        uint numSpecialWells = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetItemBayCapacity(VehicleID, GameItem.SUPPORT_BAY_TYPE);
        for (int j = 0; j < _EquippedWeaponsSlots.Count; j++)
        {
            // The int index and the uint capacity are compared as long, so there is no sign issue.
            SetSlotEmpty(_EquippedWeaponsSlots[j], j >= numWeaponWells);
        }
        for (int k = 0; k < _EquippedSpecialsSlots.Count; k++)
        {
            SetSlotEmpty(_EquippedSpecialsSlots[k], k >= numSpecialWells);
        }
        _EquippedSpecials = new List<GameItem>();
        _EquippedWeapons = new List<GameItem>();
        // Every equipped item comes from section 0 of the equipped data source and is split by bay
        // type, keeping the data source's order.
        for (uint j = 0u; j < _EquippedData.NumberOfItems(0u); j += 1u)
        {
            GameItem item = _EquippedData.ObjectAtIndexPath(new IndexPath(0u, j)) as GameItem;
            if (item.BayType == GameItem.ATTACK_BAY_TYPE)
            {
                _EquippedWeapons.Add(item);
            }
            else
            {
                _EquippedSpecials.Add(item);
            }
        }
        // Items fill slots in order, and any beyond the slot count are not shown. Slots left
        // without an item keep the empty or locked state set above.
        for (int k = 0; k < _EquippedWeapons.Count; k++)
        {
            if (k < _EquippedWeaponsSlots.Count)
            {
                SetSlotItem(_EquippedWeaponsSlots[k], _EquippedWeapons[k], k);
            }
        }
        for (int l = 0; l < _EquippedSpecials.Count; l++)
        {
            if (l < _EquippedSpecialsSlots.Count)
            {
                SetSlotItem(_EquippedSpecialsSlots[l], _EquippedSpecials[l], l);
            }
        }
    }
    private void SetSlotItem(EquippedItem_Slot slot, GameItem item, int index)
    {
        slot.itemImage.enabled = true;
        slot.itemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium), null);
        // Records the slot's position, which the click handler passes on to the list selection.
        IndexPath ip = new IndexPath(0u, (uint)index);
        // Cleared first because slots are refilled on every update and would otherwise gain one
        // listener per refresh.
        slot.infoButton.onClick.RemoveAllListeners();
        slot.infoButton.onClick.AddListener(delegate
        {
            ReceivedDidSelectItemCell(item, ip);
        });
        // Panel and background colors come from the skin data of the item's first eligible
        // vehicle.
        slot.itemPanel.color = VehicleSkinData.CurrentData.VehicleSkinDataDict[item.EligibleVehicles[0]].skinHighlight1;
        slot.itemBackground.color = VehicleSkinData.CurrentData.VehicleSkinDataDict[item.EligibleVehicles[0]].skinBaseColor;
    }
    private void SetSlotEmpty(EquippedItem_Slot slot, bool isLocked)
    {
        // Cleared so an emptied slot no longer opens item details. Only locked slots get a new
        // listener, which opens the upgrade-needed pop-up.
        slot.infoButton.onClick.RemoveAllListeners();
        if (isLocked)
        {
            slot.LockImage.SetActive(true);
            slot.itemImage.enabled = false;
            slot.infoButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnSelectedLockedSlot));
        }
        else
        {
            slot.LockImage.SetActive(false);
            slot.itemImage.enabled = false;
        }
        slot.itemPanel.color = UNEQUIPPED_GLOW;
        slot.itemBackground.color = UNEQUIPPED_BG;
    }
    private void OnSelectedLockedSlot()
    {
        Cyvavio.UI.PopUp.sInstance.Create<GarageUpgradeNeeded_PopUp>(true, null);
    }
    private void ReceivedProfileDataUpdated()
    {
        DAS.Info("Garage_Equip_Item", "ReceivedProfileDataUpdated");
        // A profile change can alter both the inventory and the equipped items, so the list and
        // the slots are both refreshed.
        ItemListView.ReloadData();
        UpdateEquipSlots();
    }
    private void ReceivedDidSelectItemCell(object item, IndexPath indexPath)
    {
        ItemListView.SelectItemAtIndexPath(indexPath);
        PlayerSelectedCellForItem(item);
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    }
    private void PlayerSelectedCellForItem(object item)
    {
        ItemDetailModal_VC detailModal = PresentModalViewController(_ItemDetailModalPrefab) as ItemDetailModal_VC;
        // The object must be a GameItem. It is wrapped as an ItemShopItem of type Item so the
        // modal gets the same kind of input as a card tap.
        GameItem gameItem = (GameItem)item;
        ItemShopItem shopItem = new ItemShopItem(gameItem.ItemType, gameItem.ItemName, ItemShopType.Item, 0u);
        detailModal.Initialize(shopItem, ItemAction.Equip, Vehicle.ModelId, true);
        detailModal.OnCloseButtonPressed += delegate
        {
            detailModal.DismissViewController();
        };
        detailModal.OnActionButtonPressed += delegate (ItemShopItem itemSI, ItemAction action)
        {
            detailModal.DismissViewController();
        };
    }
    public override void PrepareForSegue(NavigationSegue segue)
    {
        base.PrepareForSegue(segue);
        string identifier = segue.Identifier;
        // Only a Pop segue to GarageVehicleDetail_ViewController hands back the current Vehicle; a
        // null or other identifier passes nothing.
        if (identifier != null)
        {
            if (!(identifier == "Pop"))
            {
                return;
            }
            if (segue.DestinationViewController is GarageVehicleDetail_ViewController)
            {
                GarageVehicleDetail_ViewController vehicleViewController = segue.DestinationViewController as GarageVehicleDetail_ViewController;
                vehicleViewController.Vehicle = Vehicle;
            }
        }
    }
}
