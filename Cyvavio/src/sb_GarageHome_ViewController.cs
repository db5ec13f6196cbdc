/*
 * A garage screen that, on entering, logs analytics for the player's coins and for per-vehicle
 * counts of owned items and upgrades. It then sets up tabs that filter a vehicle list by vehicle
 * type. Tab visibility depends on whether the player has driven cars before and whether drive cars
 * are enabled. The first eligible tab is selected unless a tab index remembered in a static field
 * from an earlier visit overrides it. Selecting a tab switches the data source's type, refreshes
 * the list and scrolls to the top; selecting a vehicle stores it globally and segues to the car or
 * truck detail screen.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;
using Cyvavio.UI;

using MG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class sb_GarageHome_ViewController : ViewController {

    /// <summary>
    /// Opened with Application.OpenURL when the store service says the in-app store should not be
    /// shown.
    /// </summary>
    private const string STORE_URL = "http://store.example/cars";

    [SerializeField]
    private OverdriveButton _StoreButton;

    [SerializeField]
    private OverdriveTabSystem _TabGroup;

    [SerializeField]
    private ListView _ListView;

    [SerializeField]
    private GarageHome_VehicleCellBinding _VehicleCellBinding;

    [SerializeField]
    private GarageVehicleDataSource _VehicleDataSource;

    [SerializeField]
    private List<GarageVehicleDataSource.VehicleTypes> _TabVehicleTypes;

    /// <summary>
    /// Static, so it survives leaving and re-entering this screen. -1 means no remembered tab. Each
    /// tab selection sets it, and the back handler resets it.
    /// </summary>
    private static int _LastVisitedTabIndex = -1;

    private sb_NavBar _Navbar;

    protected override void WillTransitionIn() {
        ProfileData cachedProfile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

        // Cleared on entry; it is set again only when a vehicle cell is selected.
        GameManager.CurrentGarageVehicle = null;

        // Perform inventory analytics
        DAS.Event( "ui.garage", string.Empty );

        DAS.Event( "ui.garage.coins", string.Format( "{0}", cachedProfile.Coins ) );

        // Sums held counts per eligible model. For example, an item held 3 times that fits models
        // 1 and 2, plus another held twice that fits only model 2, gives {1: 3, 2: 5}.
        Dictionary<byte, int> vehicleItemInventoryCounts = new Dictionary<byte, int>();
        foreach ( KeyValuePair<uint, int> item in cachedProfile.ItemInventoryCountDict ) {
            GameItem gameItem = GameItem.GetItem( item.Key );
            // Each item adds its full count to every vehicle it is eligible for, so the totals
            // across vehicles can exceed the number of items held.
            for ( int vehicleIndex = 0; vehicleIndex < gameItem.EligibleVehicles.Length; ++vehicleIndex ) {
                byte modelId = gameItem.EligibleVehicles[ vehicleIndex ];
                int itemCount = item.Value;
                if ( vehicleItemInventoryCounts.ContainsKey( modelId ) ) {
                    itemCount += vehicleItemInventoryCounts[ modelId ];
                }

                vehicleItemInventoryCounts[ modelId ] = itemCount;
            }
        }

        foreach ( KeyValuePair<byte, int> vehicleItemCount in vehicleItemInventoryCounts ) {
            string vehicleName = Vehicle.GetVehicleStringKey( vehicleItemCount.Key );
            // One event per vehicle, with the vehicle's string key as the value and its count in
            // the "$data" entry.
            DAS.Event( "ui.garage.vehicle_items_available", vehicleName, new Dictionary<string, string> { { "$data", string.Format( "{0}", vehicleItemCount.Value ) } } );
        }

        // Same per-model summing as above, over the upgrade inventory instead of items.
        Dictionary<byte, int> vehicleUpgradesInventoryCounts = new Dictionary<byte, int>();
        foreach ( KeyValuePair<uint, int> item in cachedProfile.UpgradeInventoryCountDict ) {
            GameUpgradeGen2 gameItem = GameUpgradeGen2.GetUpgrade( item.Key );
            for ( int vehicleIndex = 0; vehicleIndex < gameItem.EligibleVehicles.Length; ++vehicleIndex ) {
                byte modelId = gameItem.EligibleVehicles[ vehicleIndex ];
                int itemCount = item.Value;
                if ( vehicleUpgradesInventoryCounts.ContainsKey( modelId ) ) {
                    itemCount += vehicleUpgradesInventoryCounts[ modelId ];
                }

                vehicleUpgradesInventoryCounts[ modelId ] = itemCount;
            }
        }

        foreach ( KeyValuePair<byte, int> vehicleItemCount in vehicleUpgradesInventoryCounts ) {
            string vehicleName = Vehicle.GetVehicleStringKey( vehicleItemCount.Key );
            DAS.Event( "ui.garage.vehicle_upgrades_available", vehicleName, new Dictionary<string, string> { { "$data", string.Format( "{0}", vehicleItemCount.Value ) } } );
        }

        AddOnClickListeners();

        // search for the existing navbar in the foreground view
        _Navbar = NavigationController.ForegroundView.GetSubview( "navbar" ) as sb_NavBar;

        // force Initialize the garage list view so that it doesn't call the data source repeatedly
        _ListView.ForceInitialize();

        // Runs after ForceInitialize, because Initialize refreshes this same list view through
        // SelectTab.
        Initialize();
    }

    /// <summary>
    /// The handlers are attached only when the transition in finishes and detached when the
    /// transition out starts. _Navbar must already have been found in WillTransitionIn.
    /// </summary>
    protected override void DidTransitionIn() {
        _TabGroup.OnTabSelected += OnTabSelectedEventHandler;
        _VehicleCellBinding.DidSelectVehicleCell += ReceivedDidSelectVehicleCell;

        _Navbar.ShowBackButton();
    }

    protected override void WillTransitionOut() {
        _TabGroup.OnTabSelected -= OnTabSelectedEventHandler;
        _VehicleCellBinding.DidSelectVehicleCell -= ReceivedDidSelectVehicleCell;
    }

    /// <summary>
    /// Clears the remembered tab before popping, so the next visit picks the default tab again.
    /// </summary>
    private void OnNavigationControllerBackPressed() {
        _LastVisitedTabIndex = -1;
        ViewPop();
    }

    private void OnTabSelectedEventHandler( OverdriveTab tab ) {
        // Expects the tab to carry an index; the same value both selects the tab and is remembered
        // for the next visit.
        SelectTab( tab.Index.Value );
        _LastVisitedTabIndex = tab.Index.Value;
    }

    [DevButton]
    private void TransitionToItemShop() {
        NavigationController.Push( "coinshop" );
    }

    private void AddOnClickListeners() {
        _StoreButton.onClick.AddListener( () => {
            // check if the store should be shown, if not show the store forbidden alert view
            if ( Cyvavio.ApplicationServices.StoreService.ShouldShowStore() ) {
                Cyvavio.RegionInfo cur_locale = Cyvavio.ApplicationServices.GetCurrentLocale();
                string locale = cur_locale.Locale;
                DAS.EventWithFunnelIdAsGroup( "app.store.enter", "GarageHome_ViewController", null );
                DAS.EventWithFunnelIdAsGroup( "app.store.enter.geo_error", locale, null );
                Cyvavio.ApplicationServices.StoreService.VisitStore();
                Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;
                Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;
                NavigationController.Push( "store_storyboard" );
            }
            else {
                Application.OpenURL( STORE_URL );
            }
        } );
    }

    private void ViewPop() {
        NavigationController.Pop();
    }

    private void ReceivedDidSelectVehicleCell( Vehicle vehicle, int index ) {
        GameAudioClient.PostUIEvent( GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall );
        GameManager.CurrentGarageVehicle = vehicle;

        // The model id is stored in a static on another component before the detail segue.
        TruckPowerPointComponent.sVehicleID = vehicle.ModelId;
        VehicleDetailPush( vehicle );
    }

    private void Initialize() {
        // With no tab types configured, only a warning is logged and no tab is selected.
        if ( _TabVehicleTypes.Count == 0 ) {
            Debug.LogWarning( "GarageHome_ViewController>TabVehicleTypes list is empty. Add types to match the tabs in the prefab.");
            return;
        }

        // Loads the driven-before list only to learn whether it is empty. SelectTab later reloads
        // the data for whichever tab is chosen.
        _VehicleDataSource.VehilcleTypeToShow= GarageVehicleDataSource.VehicleTypes.CarsDrivenBefore;
        _VehicleDataSource.UpdateData();
        bool hasDrivenCarsBefore = _VehicleDataSource.GetNumberOfItems() > 0;
        bool driveCarsEnabled = _VehicleDataSource.DriveCarsEnabled;

        // Starts at the last tab and lowers it to the smallest eligible index. Example: types
        // [DriveCars, CarsDrivenBefore, OverDriveCars] with drive cars disabled and no driven cars
        // hide tabs 0 and 1 and select tab 2. If no tab is eligible, the last tab is selected.
        int indexToSelect = _TabVehicleTypes.Count-1;
        for ( int i = 0; i < _TabVehicleTypes.Count; ++i ) {
            switch ( _TabVehicleTypes[ i ] ) {
            case GarageVehicleDataSource.VehicleTypes.CarsDrivenBefore:
                if ( hasDrivenCarsBefore ) {
                    _TabGroup.ShowTab( i );
                }
                else {
                    _TabGroup.HideTab( i );
                }

                if ( hasDrivenCarsBefore && i < indexToSelect ) {
                    indexToSelect = i;
                }
                break;
            // OverDriveCars and OverdriveTrucks tabs are neither shown nor hidden here and are
            // always eligible as the default.
            case GarageVehicleDataSource.VehicleTypes.OverDriveCars:
                if( i < indexToSelect) {
                    indexToSelect = i;
                }
                break;
            case GarageVehicleDataSource.VehicleTypes.OverdriveTrucks:
                if( i < indexToSelect) {
                    indexToSelect = i;
                }
                break;
            case GarageVehicleDataSource.VehicleTypes.DriveCars:
                if ( driveCarsEnabled ) {
                    _TabGroup.ShowTab( i );
                }
                else {
                    _TabGroup.HideTab( i );
                }

                if ( driveCarsEnabled && i < indexToSelect ) {
                    indexToSelect = i;
                }
                break;
            // Other types leave visibility unchanged and never become the default.
            default:
                break;
            }
        }

        // Restore tab selection
        if ( _LastVisitedTabIndex > -1 ) {
            indexToSelect = _LastVisitedTabIndex;
        }

        SelectTab( indexToSelect );
    }

    private void SelectTab( int index ) {
        // Out-of-range indices, including the -1 sentinel, are ignored, leaving the current tab
        // and list unchanged.
        if ( index < 0 || index >= _TabVehicleTypes.Count ) {
            return;
        }

        // The data source is switched and updated before the list refreshes, so RefreshView reads
        // the new tab's vehicles.
        _TabGroup.SelectedIndex = index;
        _VehicleDataSource.VehilcleTypeToShow = _TabVehicleTypes[index];
        _VehicleDataSource.UpdateData();

        // Reload listview data
        _ListView.RefreshView( true );
        _ListView.ScrollToIndex( 0 );
    }

    private void VehicleDetailPush( Vehicle vehicle ) {
        // Trucks use the truck details segue; every other vehicle class uses the car one.
        string segueIdentifier = ( vehicle.VehicleClass == VehicleClass.Truck ) ? "garage_details_truck" : "garage_details_car";
        NavigationController.Segue( segueIdentifier );
    }
}
