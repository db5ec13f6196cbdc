/*
 * Shows details for the garage's current vehicle and switches between its tab views.
 * WillTransitionIn caches the model id and the local profile, then PopulateVehicleData fills in
 * the name, the images, the level view, the store button and the developer XP button. The store
 * button and tab listeners are added only in DidTransitionIn and removed in WillTransitionOut, so
 * they are live only while the view is on screen. Picking a tab hides every view in _Tabs and
 * shows the one at the tab's index; an index outside the array is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core;

public class sb_GarageVehicleDetails_ViewController : ViewController
{
  
  #region Variables

  // serialized variables
  [SerializeField]
  protected OverdriveImage _VehicleLogoImage;
  [SerializeField]
  protected OverdriveImage _VehicleImage;
  [SerializeField]
  protected VehicleLevelView _VehicleLevelView;
  [SerializeField]
  protected OverdriveImage _VehicleProgBar;
  [SerializeField]
  protected Text _VehicleName;
  [SerializeField]
  protected Color _VehicleColor;
  /// <summary>
  /// Setting the color also recolors the name text, so _VehicleName must be assigned before this
  /// setter runs.
  /// </summary>
  public Color VehicleColor
  {
    get { return _VehicleColor; }
    set
    {
      _VehicleColor = value;
      _VehicleName.color = value;
    }
  }
  [SerializeField]
  protected OverdriveButton _StoreButton;
  [SerializeField]
  protected OverdriveTabSystem _TabGroup;
  [SerializeField]
  protected View[] _Tabs;
  [SerializeField]
  protected Button _AddXPButton;
  
  /// <summary>
  /// Cached in WillTransitionIn; PopulateVehicleData, the XP coroutine and the level view all read
  /// these cached values instead of querying again.
  /// </summary>
  protected byte _VehicleModelID;
  protected ProfileData _Profile;
  protected string _DASEventClassName = "sb_GarageVehicleDetails_ViewController";
  #endregion
  
  #region View Controller Lifecycle

  protected override void WillTransitionIn()
  {
    // Must run before PopulateVehicleData, which reads both cached values.
    _VehicleModelID = GameManager.CurrentGarageVehicle.ModelId;
    _Profile = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

    PopulateVehicleData();
  }
  protected override void DidTransitionIn()
  {
    _StoreButton.onClick.AddListener(OnStoreButtonClicked);
    _TabGroup.OnTabSelected += OnTabSelectedEventHandler;
  }
  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();

    CyvavioBadgeManager.UnregisterBadgeSource("GarageUpgrade");
    CyvavioBadgeManager.UnregisterBadgeSource("GarageItem");
  }
  private void UnregisterCallbacks()
  {
    // RemoveAllListeners clears every listener on the store button, not only OnStoreButtonClicked.
    _StoreButton.onClick.RemoveAllListeners();
    _TabGroup.OnTabSelected -= OnTabSelectedEventHandler;
  }
  #endregion

  #region Button and UI Events
  
  /// <summary>
  /// The name and level come from the cached _VehicleModelID, while the images are keyed on
  /// GameManager.CurrentGarageVehicle.ModelId, the value that was cached in WillTransitionIn.
  /// </summary>
  protected void PopulateVehicleData()
  {
    string vehicleDisplayName = Cyvavio.Models.Vehicle.GetVehicleDisplayName(_VehicleModelID);
    bool showStore = (Cyvavio.ApplicationServices.StoreService.ShouldShowStore());
    bool vehicleInStore = (Cyvavio.ApplicationServices.StoreService.IsVehicleInCatalog(_VehicleModelID));
    _VehicleName.text = vehicleDisplayName.ToUpper();

    // show vehicle image
    _VehicleImage.SetSpriteFromKey(Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey(GameManager.CurrentGarageVehicle.ModelId,
                                                                                           Cyvavio.Bridge.VehicleImageType.Right,
                                                                                           Cyvavio.Bridge.VehicleImageSize.Large));
    _VehicleLogoImage.SetSpriteFromKey(Cyvavio.Bridge.MetaGameServices.GetVehicleLogoResourceKey(GameManager.CurrentGarageVehicle.ModelId));

    _VehicleLevelView.SetVehicleLevel(_Profile, _VehicleModelID);

    // configure store button
    _StoreButton.gameObject.SetActive(showStore && vehicleInStore);

    SetupAddXPButton(vehicleDisplayName);
    DAS.Event("ui.garage.vehicle", vehicleDisplayName);
  }

  /// <summary>
  /// The button is shown only when developer features are enabled. Its click calls the
  /// ProfileGiveXP console function with the vehicle's display name and 500, then refreshes the
  /// level view after a short delay.
  /// </summary>
  protected void SetupAddXPButton(string vehicleName)
  {
    _AddXPButton.gameObject.SetActive(Cyvavio.DriveEngineContext.sInstance.AreDevFeaturesEnabled());
    _AddXPButton.onClick.AddListener(() =>
    {
      DAS.Info("ProfileGiveXP." + vehicleName, "500");
      ConsoleVarMenu.CallConsoleFunction("ProfileGiveXP", string.Format("{0} {1}", vehicleName, "500"));
      StartCoroutine(UpdateVehicleLevel());
    });
  }

  /// <summary>
  /// Waits 0.1 seconds before reading the level again into the level view, so the refresh runs
  /// after the console XP call and not in the same frame.
  /// </summary>
  protected IEnumerator UpdateVehicleLevel()
  {
    yield return new WaitForSeconds(0.1f);
    _VehicleLevelView.SetVehicleLevel(_Profile, _VehicleModelID);
  }

  /// <summary>
  /// Logs two store-entry events, the second grouped by the current locale string. It then sets the
  /// store service to open on the expansion cars category with this vehicle preselected. These
  /// flags are set before Push so that they are already in place when the store storyboard opens.
  /// </summary>
  protected void OnStoreButtonClicked()
  {
    Cyvavio.RegionInfo info = Cyvavio.ApplicationServices.GetCurrentLocale();    
    string countryId = info.Locale;
    DAS.EventWithFunnelIdAsGroup("app.store.enter",_DASEventClassName);
    DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", countryId);
    

    Cyvavio.ApplicationServices.StoreService.VisitStore();
    Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;
    Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = Cyvavio.DriveEngine.ExternalInterface.StoreCategory.StoreCategoryExpansionCars;
    Cyvavio.ApplicationServices.StoreService.ShowSpecificVehicle = true;
    Cyvavio.ApplicationServices.StoreService.StartingVehicleId = GameManager.CurrentGarageVehicle.ModelId;
    NavigationController.Push("store_storyboard");
  }
  #endregion

  #region Tab System Handling

  /// <summary>
  /// Passes the tab's index to SelectTab, so the order of the tabs must match the order of _Tabs.
  /// </summary>
  protected void OnTabSelectedEventHandler(OverdriveTab tab)
  {
    SelectTab(tab.Index.Value);
  }
  /// <summary>
  /// Shows exactly one tab view. For example, with three tabs and index 1, tabs 0 and 2 are hidden
  /// and tab 1 is shown; an index of -1 or 3 leaves every tab as it was.
  /// </summary>
  protected void SelectTab(int index)
  {
    // make sure the index is valid
    if (!IsValidIndex(index))
    {
      return;
    }
    // disable all other tabs
    for (int i = 0; i < _Tabs.Length; i++)
    {
      _Tabs[i].gameObject.SetActive(false);
    }
    // enable the tab at new index
    _Tabs[index].gameObject.SetActive(true);
  }
  // Check if passed in index is valid
  protected bool IsValidIndex(int index)
  {
    return (index > -1 && index < _Tabs.Length);
  }
  #endregion
}
