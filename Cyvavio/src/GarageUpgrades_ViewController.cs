/*
 * Drives the garage screen for one vehicle's upgrades. It shows an inventory list of owned,
 * eligible, unequipped upgrades, a list of the upgrades already equipped, a slot counter, and the
 * vehicle's name, images and level. Vehicle must be set before the view transitions in, since
 * WillTransitionIn takes VehicleID from it and every later refresh filters by VehicleID. Each
 * local profile update rebuilds both lists, recounts the slots and shows or hides the no-upgrades
 * text. Selecting a card opens an item detail modal. Autosave is off while the component is
 * enabled and is restored on disable.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Cyvavio.Models;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class GarageUpgrades_ViewController : ViewController
{
    public OverdriveImage VehicleImage;
    [SerializeField]
    private Color _vehicleColor;
    public Text VehicleName;
    public Text AvailableText;
    [SerializeField]
    private VehicleLevelView _VehicleLevelView;
    [SerializeField]
    private OverdriveImage _vehicleLogoImage;
    [SerializeField]
    private OverdriveText _noUpgradesText;
    [SerializeField]
    private GameObject _levelUpText;
    public byte VehicleID;
    public OverdriveImage VehicleProgBar;
    public ListView UpgradeListView;
    public ListView EquippedUpgradeListView;
    public Vehicle Vehicle;
    public Upgrade_WeightCounter WeightCounter;

    public Color VehicleColor
    {
        get
        {
            return _vehicleColor;
        }
        set
        {
            _vehicleColor = value;
        }
    }

    protected override void OnLoad()
    {
        base.OnLoad();
    }

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        // VehicleID is copied and handed to WeightCounter before any list is filled, because the
        // list builders and the slot count all read it.
        VehicleID = Vehicle.ModelId;
        WeightCounter.SetVehicleID(VehicleID);

        string vehicle_name = Vehicle.GetVehicleStringKey(VehicleID);
        DAS.Event("ui.garage.view_upgrades", vehicle_name);

        if (UpgradeListView != null)
        {
            // The card event and the data-updated handler are hooked only when a cell binding
            // exists. UnregisterCallbacks checks the same condition before unhooking
            // toggleNoUpgradesText.
            if (UpgradeListView.CellBinding != null)
            {
                ((CardItemCellBinding)UpgradeListView.CellBinding).OnCardSelected += OnCardSelected;
                UpdateInventoryData();
                UpgradeListView.DataSource.OnDataDidUpdate += this.toggleNoUpgradesText;
            }
            UpgradeListView.ReloadData();
        }

        if (EquippedUpgradeListView != null)
        {
            if (EquippedUpgradeListView.CellBinding != null)
            {
                ((CardItemCellBinding)EquippedUpgradeListView.CellBinding).OnCardSelected += OnCardSelected;
                UpdateEquippedData();
            }
            if (EquippedUpgradeListView.DataSource != null)
            {
                EquippedUpgradeListView.DataSource.OnDataDidUpdate += this.ReceivedEquippedUpgradesUpdated;
            }
            // Called directly so the slot counter is correct on entry, without waiting for the
            // data source to report an update.
            ReceivedEquippedUpgradesUpdated();
            EquippedUpgradeListView.ReloadData();
        }

        VehicleName.text = vehicle_name.ToUpper();
        AvailableText.text = string.Format (Localization.Get ("garage.upgradesView.availableUpgradesForCar"), vehicle_name);
        VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(VehicleID, VehicleImageType.Left, VehicleImageSize.Small));
        _vehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(VehicleID));

        ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
        _VehicleLevelView.SetVehicleLevel(profile, VehicleID);
        uint vehicleLevel = profile.GetVehicleLevel(VehicleID);
        // The level-up hint is hidden once the vehicle reaches VehicleLevelView.VEHICLE_MAX_LEVEL,
        // and nothing in this class turns it back on.
        if(vehicleLevel >= VehicleLevelView.VEHICLE_MAX_LEVEL)
        {
            _levelUpText.SetActive(false);
        }

        toggleNoUpgradesText();
    }

    protected override void RegisterCallbacks()
    {
        ApplicationServices.ProfileService.OnLocalProfileUpdated += this.ReceivedProfileDataUpdated;
    }

    protected override void UnregisterCallbacks()
    {
        ApplicationServices.ProfileService.OnLocalProfileUpdated -= this.ReceivedProfileDataUpdated;
        if (EquippedUpgradeListView.DataSource != null)
        {
            EquippedUpgradeListView.DataSource.OnDataDidUpdate -= this.ReceivedEquippedUpgradesUpdated;
        }
        if(UpgradeListView.CellBinding != null)
        {
            UpgradeListView.DataSource.OnDataDidUpdate -= this.toggleNoUpgradesText;
        }
    }

    /// <summary>
    /// Autosave is switched off while the screen is enabled. OnDisable turns it back on, requests a
    /// profile save and, for a logged-in account, syncs profile data to that account's UserId.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        ApplicationServices.ProfileService.SendSetAutosaveEnabled(false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ApplicationServices.ProfileService.SendSetAutosaveEnabled(true);
        ApplicationServices.ProfileService.SendRequestSaveProfile();
        if(ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
        {
            ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
        }        
    }

    void OnCardSelected(ItemCard_View view)
    {
        if (view.Item != null)
        {
            // Selecting a card clears its new mark before the modal opens.
            if(ApplicationServices.ProfileService.GetLocalProfile().NewUpgradeSet.Contains((int)view.Item.itemId))
            {
                ApplicationServices.ProfileService.SendUpgradeNoLongerNew(view.Item.itemId);
            }

            // The modal opens with the Equip action for this vehicle. Its close and action
            // callbacks both only dismiss it.
            var detailModal = PresentModalViewController(_ItemDetailModalPrefab) as ItemDetailModal_VC;
            detailModal.Initialize(view.Item, ItemAction.Equip, Vehicle.ModelId, true);
            detailModal.OnCloseButtonPressed += () =>
            {
                detailModal.DismissViewController();
            };
            detailModal.OnActionButtonPressed += (item, action) =>
            {
                detailModal.DismissViewController();
            };
        }

    }

    /// <summary>
    /// Rebuilds the equipped list from the profile's addon ids for this vehicle. A null addon list
    /// gives an empty list.
    /// </summary>
    void UpdateEquippedData()
    {
        List<GameUpgradeGen2> upgrades = new List<GameUpgradeGen2>();
        ProfileEquippedAddons.AddonList equippedUpgrades = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleID);
        if (equippedUpgrades != null)
        {
            foreach (var upgradeId in equippedUpgrades)
            {
                upgrades.Add(GameUpgradeGen2.GetUpgrade((ushort)upgradeId.id));
            }
        }
        var items = upgrades.Select((upgrade) => { return new ItemShopItem((uint)upgrade.Id, upgrade.Name, ItemShopType.Upgrade, 0); }).ToList();
        (EquippedUpgradeListView.DataSource as CardItemDataSource).Items = items;
        EquippedUpgradeListView.ReloadData();
    }

    void UpdateInventoryData()
    {
        List<GameUpgradeGen2> upgrades = new List<GameUpgradeGen2>();
        // While the onboarding director blocks garage data, the list is only reloaded and its
        // current items are left unchanged.
        if(SceneDirector.Instance.OnboardingDirector.GarageDataBlock)
        {
            UpgradeListView.ReloadData();
            return;
        }

        List<uint> equippedUpgrades = new List<uint>();
        ProfileEquippedAddons.AddonList equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleID);
        if (equippedAddons != null)
        {
            foreach (var upgrade in equippedAddons)
            {
                equippedUpgrades.Add(upgrade.id);
            }
        }

        // Keeps owned upgrades that are not on the vehicle and that list VehicleID in
        // EligibleVehicles. An upgrade with an empty EligibleVehicles array is never added. For
        // example, owned ids 5 and 7, with 5 equipped and 7 eligible, give a list with only 7.
        foreach (uint id in ApplicationServices.ProfileService.GetLocalProfile().UpgradeInventoryCountDict.Keys)
        {
            GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade((ushort)id);
            if (equippedUpgrades.Contains(id))
            {
                DAS.Debug("UpgradeInventoryDataSource.DuplicateFound", upgrade.Name);
                continue;
            }
            else if (upgrade.EligibleVehicles.Length > 0)
            {
                for (int i = 0; i < upgrade.EligibleVehicles.Length; i++)
                {
                    if (upgrade.EligibleVehicles[i] == VehicleID)
                    {
                        DAS.Debug("UpgradeInventoryDataSource.AddUpgradeToList", upgrade.Name);
                        upgrades.Add(upgrade);
                        break;
                    }
                }
            }
        }

        // Orders by AddOnStyle, then by Level within a style. Two upgrades of the same style at
        // levels 3 and 1 come out as 1, then 3.
        upgrades.Sort(
            (x, y) =>
            {
                if(x.AddOnStyle != y.AddOnStyle)
                {
                    return x.AddOnStyle.CompareTo(y.AddOnStyle);
                }
                return x.Level.CompareTo(y.Level);
            }
            );

        var items = upgrades.Select((upgrade) => { return new ItemShopItem((uint)upgrade.Id, upgrade.Name, ItemShopType.Upgrade, 0); }).ToList();
        (UpgradeListView.DataSource as CardItemDataSource).Items = items;
        UpgradeListView.ReloadData();
    }

    void ReceivedProfileDataUpdated()
    {
        DAS.Info("GarageUpgrades_VC", "ReceivedProfileDataUpdated");
        UpdateInventoryData();
        UpdateEquippedData();
        ReceivedEquippedUpgradesUpdated();
        toggleNoUpgradesText();
    }

    /// <summary>
    /// Sums NumSlotsUsed over the equipped upgrades for the weight counter. Upgrades using 1 and 2
    /// slots show 3, and a null list shows 0.
    /// </summary>
    void ReceivedEquippedUpgradesUpdated()
    {
        ProfileEquippedAddons.AddonList equippedAddons = ApplicationServices.ProfileService.GetLocalProfile().EquippedAddons.GetUpgradesForVehicle(VehicleID);


        uint totalSlots = 0;
        for (int i = 0; equippedAddons != null && i < equippedAddons.Count; i++)
        {
            GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(equippedAddons[i].id);
            totalSlots += upgrade.NumSlotsUsed;
        }
        WeightCounter.UpdateIconCount(totalSlots);
    }

    /// <summary>
    /// Shows the empty-state text when section 0 of the inventory data source has no items.
    /// </summary>
    private void toggleNoUpgradesText()
    {
        DataSource dataSource = UpgradeListView.DataSource;
        if(dataSource.NumberOfItems(0) < 1)
        {
            _noUpgradesText.gameObject.SetActive(true);
        }
        else
        {
            _noUpgradesText.gameObject.SetActive(false);
        }
    }

    void ReceivedDidSelectUpgradeCell(object item, IndexPath indexPath)
    {
      UpgradeListView.SelectItemAtIndexPath (indexPath);
      PlayerSelectedCellForItem(item);
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    }

    public override void PrepareForSegue(NavigationSegue segue)
    {
        base.PrepareForSegue(segue);
        switch (segue.Identifier)
        {
            case "Pop":
                // Returning to vehicle detail passes this screen's Vehicle to the destination
                // controller.
                if(segue.DestinationViewController is GarageVehicleDetail_ViewController)
                {
                    GarageVehicleDetail_ViewController vc = segue.DestinationViewController as GarageVehicleDetail_ViewController;
                    vc.Vehicle = this.Vehicle;
                }
                break;
        }
    }

    /// <summary>
    /// Only one detail view is created at a time: once _equipDetailView is set, later selections
    /// return early. vehicleID and vehicleName are assigned before SetDisplayObject because that
    /// call reads both.
    /// </summary>
    private void PlayerSelectedCellForItem(object item)
    {
        if (_equipDetailView != null)
        {
            return;
        }
        GameObject detailPrefab = GameObject.Instantiate(_equipDetailPrefab);
        GarageUpgradeDetailView detailView = detailPrefab.GetComponent<GarageUpgradeDetailView>();
        _equipDetailView = detailPrefab;
        if (detailView != null)
        {
            detailView.vehicleID = VehicleID;
            detailView.vehicleName = VehicleName.text;
            detailView.SetDisplayObject(item);
            detailPrefab.SetActive(false);
            this.PresentModalViewController(detailView);
        }
    }

    [SerializeField]
    private GameObject _equipDetailPrefab;
    private GameObject _equipDetailView;
    [SerializeField]
    private GameObject _ItemDetailModalPrefab;
}
