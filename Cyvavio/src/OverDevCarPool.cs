/*
 * Lays out a development screen where nearby vehicles appear as cells in two grids, a pool and an
 * available list. Tapping a cell moves it between the grids, and leaving the screen saves the
 * pool's ids as the vehicle-services filter. OnEnable builds a fresh CarPoolViewData, loads
 * firmware choices, seeds the pool from the saved filter with filtering off, and starts discovery.
 * Pool and per-vehicle events then pass through AddVehicle and UpdateCellForVehicle to keep the
 * cells current. OnDisable stops discovery and observation, saves, and drops ViewModel. The class
 * also feeds a firmware list whose rows send updates to connected pool vehicles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Linq;
using System.Collections.Generic;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using QualeLia;

public class OverDevCarPool : ViewController, QualeLiaViewDataSource, IGlobalDevView {
  /// <summary>
  /// AddVehicle with isFiltered set accepts only an RSSI strictly above this, so -53 passes and -54
  /// is rejected.
  /// </summary>
  public static readonly int MIN_VEHICLE_RSSI_VALUE = -54;

  [SerializeField] private GameObject VehicleCell;
  [SerializeField] private GameObject AvailableContainer;
  [SerializeField] private GameObject PoolContainer;
  [SerializeField] private Button BackButton;
  [SerializeField] private Button FirmwareButton;
  [SerializeField] private Button ConnectionToolButton;
  [SerializeField] private GameObject _ModalPanel;
  [SerializeField] private QualeLiaView _FirmwareListView;
  [SerializeField] private FirmwareListCell _FirmwareListCell;
  [SerializeField] private ConnectionToolView _ConnectionToolView;
  /// <summary>
  /// Cached in Awake; after any cell is added or moved, both grids are marked for a layout rebuild.
  /// </summary>
  private RectTransform _AvailableRect;
  private RectTransform _PoolRect;

  public NewGuyDev NewGuyDev { get; set; }

  private CarPoolViewData ViewModel { get; set; }

  /// <summary>
  /// Holds all state for one enable cycle; VehicleIdsByCell maps a cell's GameObject instance id
  /// back to its vehicle, the reverse of CellsByVehicleId.
  /// </summary>
  private class CarPoolViewData {
    public VehiclePool VehiclePool = VehiclePool.CreateVehiclePool();
    /// <summary>
    /// Decides which grid a newly added vehicle lands in, even after the user has moved cells
    /// around.
    /// </summary>
    public List<ulong> InitialPoolVehicleIds = new List<ulong>();
    public List<Vehicle> PoolVehicles = new List<Vehicle>();
    public List<Vehicle> AvailableVehicles = new List<Vehicle>();
    public List<ushort> AvailableFirmwareVersions = new List<ushort>();
    /// <summary>
    /// Guards event subscription so each vehicle's handlers are attached at most once.
    /// </summary>
    public HashSet<Vehicle> ObservedVehicles = new HashSet<Vehicle>();
    public Dictionary<ulong, Vehicle> VehiclesById = new Dictionary<ulong, Vehicle>();
    public Dictionary<ulong, GameObject> CellsByVehicleId = new Dictionary<ulong, GameObject>();
    public Dictionary<int, ulong> VehicleIdsByCell = new Dictionary<int, ulong>();

    ~CarPoolViewData() {
    }

    public void DestroyGameObjects() {
      foreach (var cell in CellsByVehicleId.Values) {
        UnityEngine.Object.Destroy(cell);
      }
      CellsByVehicleId.Clear();
    }
  }

  /// <summary>
  /// Fills the available grid with four placeholder cells that have fixed names, an RSSI of -100
  /// and consecutive ids from a fixed base, without touching ViewModel.
  /// </summary>
  private void setupForUnityEditor() {
    var CellCount = 4;
    for (int counter = 0; counter < CellCount; counter++) {
      var cell = Instantiate(VehicleCell);
      cell.transform.SetParent(AvailableContainer.transform);
      cell.transform.localScale = _AvailableRect.localScale;
      LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);

      var carPoolCell = cell.GetComponent<CarPoolCell>();
      carPoolCell.setName("Vehicle - " + counter);
      carPoolCell.setRSSI(-100);
      var vehicleId = 13758215393799503872 + (ulong)counter;
      carPoolCell.setIdentifier(vehicleId, "<car type>");
      carPoolCell.setStatus(8521, "<status>");
    }
  }

  /// <summary>
  /// Wires the three buttons and caches the grid RectTransforms used for layout rebuilds.
  /// </summary>
  protected override void Awake() {
    base.Awake();

    DAS.Debug("OverDevCarPool", "Awake");

    BackButton.onClick.AddListener(() => { OnBackButtonPressed(); });
    FirmwareButton.onClick.AddListener(() => { OnFirmwareButtonPressed(); });
    ConnectionToolButton.onClick.AddListener(() => { OnConnectionToolButtonPressed(); });

    _AvailableRect = AvailableContainer.GetComponent<RectTransform>();
    _PoolRect = PoolContainer.GetComponent<RectTransform>();
  }

  private void CreateDataModels() {
    ViewModel = new CarPoolViewData();
  }

  private void DestroyDataModels() {
    ViewModel.DestroyGameObjects();
    ViewModel = null;
  }

  /// <summary>
  /// Saved ids are added with isFiltered false, so they get a pool cell whatever their signal
  /// strength; a repeated id finds its cell already present and adds nothing.
  /// </summary>
  private void SetupInitialVehiclePool() {
    // Keep track of filter vehicles (vehicles the user cares about)
    ViewModel.InitialPoolVehicleIds = VehicleServices.GetFilter();

    // Firstly, disable the filter.  We need to know about all the connected robots, so turn the filter off for now
    VehicleServices.SetFilterEnabled(false);

    // Create our pool of vehicles
    ViewModel.VehiclePool.FilterIds.Clear();
    // Emptied first so a second enable does not carry vehicles over.
    ViewModel.VehiclePool.Clear();
    for (int counter = 0; counter < ViewModel.InitialPoolVehicleIds.Count; counter++) {
      var vehicleId = ViewModel.InitialPoolVehicleIds[counter];

      // Add a vehicle to the VehiclePool with the specified UUID
      ViewModel.VehiclePool.AddVehicleWithId(vehicleId);

      var vehicle = Vehicle.VehicleForUuId(vehicleId);
      AddVehicle(vehicle, false);
      UpdateCellForVehicle(vehicle);
      StartObservingVehicle(vehicle);
    }
  }

  protected override void RegisterCallbacks() {
    base.RegisterCallbacks();
    ViewModel.VehiclePool.ContentsChangedEvent += HandlePoolContentsChanged;
  }

  protected override void UnregisterCallbacks() {
    base.UnregisterCallbacks();
    ViewModel.VehiclePool.ContentsChangedEvent -= HandlePoolContentsChanged;
  }

  protected override void OnEnable() {
    DAS.Debug("OverDevCarPool", "OnEnable");

    CreateDataModels();

    base.OnEnable();

    LoadAvailableFirmwareVersions();
    InitFirmwareListView();

    SetupInitialVehiclePool();
    // Searches for virtual vehicles with the saved ids for one second, then starts pool discovery,
    // whose ContentsChangedEvent reaches HandlePoolContentsChanged.
    uint timeToRunSearchInSeconds = 1;
    VehicleServices.DiscoverVirtualVehicles(ViewModel.InitialPoolVehicleIds, timeToRunSearchInSeconds);
    ViewModel.VehiclePool.StartDiscoveringVehicles();
  }

  /// <summary>
  /// Stopping observation removes entries from ObservedVehicles, so the loop walks a copy; changing
  /// a HashSet during foreach throws.
  /// </summary>
  protected override void OnDisable() {
    DAS.Debug("OverDevCarPool", "OnDisable");

    base.OnDisable();

    ViewModel.VehiclePool.StopDiscoveringVehicles();

    // Stop observing vehicles
    var observedVehicles = new HashSet<Vehicle>(ViewModel.ObservedVehicles);
    foreach (var vehicle in observedVehicles) {
      StopObservingVehicle(vehicle);
    }

    // OnExit repeats StopObservingVehicle over VehiclesById, which is harmless because of the
    // Contains guard, then saves before ViewModel is dropped.
    OnExit();
    DestroyDataModels();
  }

  private void InitFirmwareListView() {
    DAS.Debug("OverDevCarPool", "InitFirmwareListView");

    _ModalPanel.SetActive(false);
    _FirmwareListView.dataSource = this;
  }

  /// <summary>
  /// Detaches every listed vehicle's handlers, then writes the pool as the new filter.
  /// </summary>
  private void OnExit() {
    // Stop draining from all the vehicles
    var vehicleKeys = new List<ulong>(ViewModel.VehiclesById.Keys);
    for (int counter = 0; counter < vehicleKeys.Count; counter++) {
      var vehicle = ViewModel.VehiclesById[vehicleKeys[counter]];
      StopObservingVehicle(vehicle);
    }

    SaveCarPool();
  }

  // Update & Selection

  protected virtual void HandlePoolContentsChanged(UpdateType updateType, Vehicle vehicle) {
    DAS.Debug("OverDevCarPool", "Pool Contents Changed: " + vehicle.UuId);
    // Other update types are ignored; a vehicle that leaves the pool keeps its cell.
    if (updateType == UpdateType.Appeared) {
      // Don't filter (RSSI test) pool vehicles because CoreTech will move them back to available pool when RSSI test fails again.
      AddVehicle(vehicle, true);

      // A weak vehicle gets no cell, so the update does nothing, but it is still observed; its
      // later RSSI events call AddVehicle again and add it once the signal rises above the
      // threshold.
      UpdateCellForVehicle(vehicle);
      StartObservingVehicle(vehicle);
    }
  }

  /// <summary>
  /// Only adapts the connection-state signature to the shared change handler.
  /// </summary>
  private void HandleVehicleConnectionStateChangedEvent(Vehicle vehicle, ConnectionState oldState, ConnectionState newState) {
    HandleVehicleChangedEvent(vehicle);
  }

  private void HandleVehicleChangedEvent(Vehicle vehicle) {
    AddVehicle(vehicle, true);  // We can add it again (it won't get added the 2nd time), because some vehicle values might not be loaded when we first add it
    UpdateCellForVehicle(vehicle);
  }

  /// <summary>
  /// Must unsubscribe exactly the events StartObservingVehicle subscribes, or a handler stays
  /// attached to the vehicle.
  /// </summary>
  private void StopObservingVehicle(Vehicle vehicle) {
    if (ViewModel.ObservedVehicles.Contains(vehicle)) {
      vehicle.NameEvent -= HandleVehicleChangedEvent;
      vehicle.FirmwareVersionEvent -= HandleVehicleChangedEvent;
      vehicle.ConnectionStateEvent -= HandleVehicleConnectionStateChangedEvent;
      vehicle.BatteryStateEvent -= HandleVehicleChangedEvent;
      vehicle.RSSIEvent -= HandleVehicleChangedEvent;
      vehicle.ProximityEvent -= HandleVehicleChangedEvent;
      vehicle.FirmwareUpdateEvent -= HandleFirmwareEvent;
      ViewModel.ObservedVehicles.Remove(vehicle);
    }
  }

  /// <summary>
  /// The set is checked first because subscribing twice would run every handler twice per event.
  /// </summary>
  private void StartObservingVehicle(Vehicle vehicle) {
    if (!ViewModel.ObservedVehicles.Contains(vehicle)) {
      ViewModel.ObservedVehicles.Add(vehicle);
      vehicle.NameEvent += HandleVehicleChangedEvent;
      vehicle.FirmwareVersionEvent += HandleVehicleChangedEvent;
      vehicle.ConnectionStateEvent += HandleVehicleConnectionStateChangedEvent;
      vehicle.BatteryStateEvent += HandleVehicleChangedEvent;
      vehicle.RSSIEvent += HandleVehicleChangedEvent;
      vehicle.ProximityEvent += HandleVehicleChangedEvent;
      vehicle.FirmwareUpdateEvent += HandleFirmwareEvent;
    }
  }

  /// <summary>
  /// Does nothing for a vehicle without a cell. For the background, connected wins over virtual,
  /// virtual wins over disconnected, and any other state, such as connecting, is shaded by signal.
  /// </summary>
  private void UpdateCellForVehicle(Vehicle vehicle) {
    var vehicleId = vehicle.UuId;
    GameObject cell = null;
    if (ViewModel.CellsByVehicleId.TryGetValue(vehicleId, out cell)) {
      var carPoolCell = cell.GetComponent<CarPoolCell>();
      carPoolCell.setIdentifier(vehicleId, vehicle.Model);
      carPoolCell.setRSSI(vehicle.RSSI);
      carPoolCell.setName(vehicle.Name);
      carPoolCell.setStatus(vehicle.FirmwareVersion, String.Empty);

      if (vehicle.ConnectionState == ConnectionState.Connected) {
        carPoolCell.setBackgroundColor(Color.blue);
      }
      else if (Vehicle.IsVirtual(vehicle.UuId)) {
        // Green with its green channel lowered to 0.7, a darker green.
        Color virtualColor = Color.green;
        virtualColor.g = 0.7f;

        carPoolCell.setBackgroundColor(virtualColor);
      }
      else if (vehicle.ConnectionState == ConnectionState.Disconnected) {
        carPoolCell.setBackgroundColor(Color.gray);
      }
      else {
        // Scale from red at max power to black at 0 power
        var powerFactor = 0.0f;
        // Below -50 the factor stays 0 (black). At -40, min(-35, -40) = -40, plus 35 is -5, and 1
        // - (-5 / -15) gives about 0.67. Anything at or above -35 clamps to a factor of 1, full
        // red.
        float signal = vehicle.RSSI;
        if (signal > -50) {
          signal = Math.Min(-35, signal);
          var transformedSignal = signal + 35;
          powerFactor = 1 - (transformedSignal / -15);
        }

        Color powerColor = Color.black;
        powerColor.r = powerFactor;
        carPoolCell.setBackgroundColor(powerColor);
      }

      // Set the robot's icon
      carPoolCell.setVehicleImage(MetaGameServices.GetVehicleImageResourceKey(vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small));
    }
  }

  /// <summary>
  /// Routes firmware progress to the vehicle's cell by id; vehicles without a cell are ignored.
  /// </summary>
  private void HandleFirmwareEvent(ulong vehicleId, bool updating, float progress) {
    GameObject cell = null;
    if (ViewModel.CellsByVehicleId.TryGetValue(vehicleId, out cell)) {
      var carPoolCell = cell.GetComponent<CarPoolCell>();
      UpdateCellProgressBar(carPoolCell, updating, progress);
    }
  }

  /// <summary>
  /// Shows the bar at the reported progress while updating and hides it otherwise.
  /// </summary>
  private void UpdateCellProgressBar(CarPoolCell cell, bool updating, float progress) {
    if (updating) {
      cell._progressBar.gameObject.SetActive(true);
      cell._progressBar.value = progress;
    }
    else {
      cell._progressBar.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// The id comes from the instance-id map filled in AddCellForVehicle.
  /// </summary>
  public void HandleCellTapped(GameObject cellElement) {
    var vehicleId = ViewModel.VehicleIdsByCell[cellElement.GetInstanceID()];
    DAS.Debug("OverDevCarPool", "Cell Tapped! vehicleId = " + vehicleId);

    swapVehicleCell(cellElement);
  }

  /// <summary>
  /// A disconnected vehicle is asked to connect and a connected one to disconnect; in other states
  /// nothing happens. The callback refreshes the cell with whatever state follows.
  /// </summary>
  private void ToggleConnectionState(Vehicle vehicle) {
    var state = vehicle.ConnectionState;
    switch (state) {
      case ConnectionState.Disconnected:
        vehicle.SetDesiredConnectionState(DesiredConnectionState.Connected, (status) => { UpdateCellForVehicle(vehicle); });
        break;
      case ConnectionState.Connected:
        vehicle.SetDesiredConnectionState(DesiredConnectionState.Disconnected, (status) => { UpdateCellForVehicle(vehicle); });
        break;
      case ConnectionState.Connecting:
      default:
        break;
    }
  }

  /// <summary>
  /// Moves the vehicle between the two lists and reparents its cell; PoolVehicles is what
  /// SaveCarPool later stores. A vehicle in neither list is left alone.
  /// </summary>
  private void swapVehicleCell(GameObject cellElement) {
    var vehicleId = ViewModel.VehicleIdsByCell[cellElement.GetInstanceID()];
    Vehicle vehicle = ViewModel.VehiclesById[vehicleId];

    if (ViewModel.PoolVehicles.Contains(vehicle)) {
      ViewModel.AvailableVehicles.Add(vehicle);
      ViewModel.PoolVehicles.Remove(vehicle);

      SwapParentGridForVehicle(vehicle, PoolContainer, AvailableContainer);
    }
    else if (ViewModel.AvailableVehicles.Contains(vehicle)) {
      ViewModel.PoolVehicles.Add(vehicle);
      ViewModel.AvailableVehicles.Remove(vehicle);

      SwapParentGridForVehicle(vehicle, AvailableContainer, PoolContainer);
    }
  }

  /// <summary>
  /// The cell takes the new grid's scale, and both grids are rebuilt because one loses a child and
  /// the other gains one.
  /// </summary>
  private void SwapParentGridForVehicle(Vehicle vehicle, GameObject oldParent, GameObject newParent) {
    var vehicleId = vehicle.UuId;
    GameObject cell = ViewModel.CellsByVehicleId[vehicleId];
    cell.transform.SetParent(newParent.transform);
    cell.transform.localScale = newParent.transform.localScale;
    LayoutRebuilder.MarkLayoutForRebuild(_PoolRect);
    LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);
  }

  /// <summary>
  /// An existing cell makes this a no-op, so repeated calls are safe. isFiltered false skips the
  /// RSSI test. Placement follows InitialPoolVehicleIds.
  /// </summary>
  private void AddVehicle(Vehicle vehicle, bool isFiltered) {
    var vehicleId = vehicle.UuId;
    if (!ViewModel.CellsByVehicleId.ContainsKey(vehicleId)) {
      if (!isFiltered || vehicle.RSSI > MIN_VEHICLE_RSSI_VALUE) {
        DAS.Debug("OverDevCarPool", "Add new vehicle cell - Vehicle: " + vehicle.Name + "  RSSI: " + vehicle.RSSI);
        ViewModel.VehiclesById[vehicleId] = vehicle;

        if (ViewModel.InitialPoolVehicleIds.Contains(vehicleId)) {
          ViewModel.PoolVehicles.Add(vehicle);
          AddCellForVehicle(vehicle, PoolContainer);
        }
        else {
          ViewModel.AvailableVehicles.Add(vehicle);
          AddCellForVehicle(vehicle, AvailableContainer);
        }

        UpdateCellForVehicle(vehicle);

        LayoutRebuilder.MarkLayoutForRebuild(_PoolRect);
        LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);
      }
    }
  }

  /// <summary>
  /// Registers the cell in both lookup maps; the tap listener captures this cell so
  /// HandleCellTapped can find its vehicle.
  /// </summary>
  private void AddCellForVehicle(Vehicle vehicle, GameObject obj) {
    var vehicleId = vehicle.UuId;
    var cellElement = Instantiate(VehicleCell);
    if (null != cellElement) {
      DAS.Debug("OverDevCarPool", "Added cell: " + cellElement);
      cellElement.transform.SetParent(obj.transform);
      cellElement.transform.localScale = obj.transform.localScale;
      LayoutRebuilder.MarkLayoutForRebuild(_PoolRect);
      LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);

      ViewModel.CellsByVehicleId[vehicleId] = cellElement;
      ViewModel.VehicleIdsByCell[cellElement.GetInstanceID()] = vehicleId;

      var carPoolCell = cellElement.GetComponent<CarPoolCell>();
      carPoolCell._button.onClick.AddListener(() => { HandleCellTapped(cellElement); });
    }
  }

  //////////////////////////////////////////////////
  //  Save CarPool & Transition back to Main scene

  private void SaveCarPool() {
    DAS.Debug("OverDevCarPool", "SaveCarPool");

    // Select is lazy and is enumerated twice below, once for the service filter and once for
    // FilterIds, both reading PoolVehicles as it is now.
    var vehicleIds = ViewModel.PoolVehicles.Select(vehicle => vehicle.UuId);
    VehicleServices.SetFilter(vehicleIds.ToList());
    VehicleServices.SetFilterEnabled(true);  // Enable the filter so we only know about the selected pool next time we return to this scene!

    ViewModel.VehiclePool.FilterIds = new HashSet<ulong>(vehicleIds);
    // Cleared after FilterIds is set so the pool keeps only the filter.
    ViewModel.VehiclePool.Clear();
  }

  //////////////////////////////////////////////////
  //  Navigation

  public void OnBackButtonPressed() {
    DAS.Debug("OverDevCarPool", "BackButtonPressed");

    DismissViewController();
  }

  /// <summary>
  /// ReloadData asks this class again for the row count and cells, so the list reflects the current
  /// firmware versions.
  /// </summary>
  public void OnFirmwareButtonPressed() {
    DAS.Debug("OverDevCarPool", "FirmwareButtonPressed");

    _FirmwareListView.ReloadData();
    _ModalPanel.SetActive(true);
    _FirmwareListView.gameObject.SetActive(true);
  }

  /// <summary>
  /// Sets the filter to the pool and runs OnDisable by hand, which stops discovery and saves,
  /// before showing the tool. Done then runs OnEnable to rebuild from the saved filter.
  /// </summary>
  public void OnConnectionToolButtonPressed() {
    DAS.Debug("OverDevCarPool", "ConnectionToolButtonPressed");

    // Set up the filter so we only know about vehicles in the pool
    {
      var vehicleIds = ViewModel.PoolVehicles.Select(vehicle => vehicle.UuId);
      VehicleServices.SetFilter(vehicleIds.ToList());
      VehicleServices.SetFilterEnabled(true);
      ViewModel.VehiclePool.FilterIds = new HashSet<ulong>(vehicleIds);
    }

    var viewController = Instantiate(_ConnectionToolView);
    viewController.Done = () => {
      OnEnable();  // Resync the pool with the firmware
    };
    OnDisable();
    PresentModalViewController(viewController);
  }

  /// <summary>
  /// If the service fills [A, B, C] and the current version is X, reversing gives [C, B, A]. Moving
  /// the first item to the end gives [B, A, C], inserting X gives [X, B, A, C], and appending 1
  /// gives [X, B, A, C, 1]. Row 0 therefore always holds the current version.
  /// </summary>
  private void LoadAvailableFirmwareVersions() {
    VehicleServices.GetAvailableFirmwareVersions(ViewModel.AvailableFirmwareVersions);

    // Move the main release to the front of the array
    if (ViewModel.AvailableFirmwareVersions.Count > 0) {
      ViewModel.AvailableFirmwareVersions.Reverse();
      var mainVersion = ViewModel.AvailableFirmwareVersions[0];
      ViewModel.AvailableFirmwareVersions.RemoveAt(0);
      ViewModel.AvailableFirmwareVersions.Add(mainVersion);
    }

    // Insert the current version at the front of the array
    var currentVersion = VehicleServices.GetCurrentFirmware();
    ViewModel.AvailableFirmwareVersions.Insert(0, currentVersion);

    // Don't forget about the bootloader!
    ViewModel.AvailableFirmwareVersions.Add(1);
  }

  /// <summary>
  /// Hides the modal, then updates only pool vehicles that are neither virtual, disconnected nor
  /// connecting, and skips those already on the version unless force is set.
  /// </summary>
  private void UpdateFirmware(ushort version, bool force) {
    DAS.Debug("OverDevCarPool", "UpdateFirmware: " + string.Format("{0:X4}", version));

    _ModalPanel.gameObject.SetActive(false);
    for (int i = 0; i < ViewModel.PoolVehicles.Count; ++i) {
      Vehicle vehicle = ViewModel.PoolVehicles[i];

      // Skip virtual vehicles
      if (Vehicle.IsVirtual(vehicle.UuId)) {
        continue;
      }

      // Skip disconnected or connecting vehicles
      if ((vehicle.ConnectionState == ConnectionState.Disconnected) || (vehicle.ConnectionState == ConnectionState.Connecting)) {
        continue;
      }

      // Only update the firmware if it hasn't been updated, or if update was forced.
      if ((force) || (vehicle.FirmwareVersion != version)) {
        // _deltaFilePath starts as the chosen version and is replaced only for the bootloader
        // entry.
        var _deltaFilePath = version;
        DAS.Debug("OverDevCarPool", string.Format("Vehicle.Firmware: {0:X4} -> {1:X4}", vehicle.FirmwareVersion, version));

        var firmwareUpdateOptions = FirmwareUpdateOptions.None;
        if (force) {
          firmwareUpdateOptions |= FirmwareUpdateOptions.Force;
        }
        // The value 1 is the bootloader entry appended in LoadAvailableFirmwareVersions.
        if (version == 1) {
          firmwareUpdateOptions |= FirmwareUpdateOptions.Bootloader;

          // Do a normal update -- don't need the version param
          _deltaFilePath = Vehicle.GetCurrentFirmwareVersion();
        }
        vehicle.UpdateFirmware(_deltaFilePath, firmwareUpdateOptions);
      }
    }
  }

  #region Firmware Data Source
  /// <summary>
  /// One extra row for Cancel, so [X, B, A, C, 1] gives 6 rows, with row 5 as Cancel.
  /// </summary>
  public int GetNumberOfRowsForListView(QualeLiaView listView) {
    var _numberOfFirmwareVersions = ViewModel.AvailableFirmwareVersions.Count() + 1; // plus one for the 'cancel option'
    DAS.Debug("CarPoolFirmwareDataSource", string.Format("GetNumberOfRows: {0}", _numberOfFirmwareVersions));

    return _numberOfFirmwareVersions;
  }

  /// <summary>
  /// Row Count is Cancel and row 0 is a forced update to the current version. The value 1 shows as
  /// Bootloader, and any other value shows as four hex digits, so 0x2A reads 002A.
  /// </summary>
  public QualeLiaViewCell GetCellForRowInListView(QualeLiaView listView, int row) {
    var cell = Instantiate(_FirmwareListCell);

    if (row == ViewModel.AvailableFirmwareVersions.Count()) {
      // cancel
      cell.text.text = "Cancel";
      cell.button.onClick.AddListener(() => {
        DAS.Debug("FirmwareListCell", "Cancel");
        // Hides only the modal panel; nothing is updated.
        _ModalPanel.SetActive(false);
      });
    }
    else {
      var version = ViewModel.AvailableFirmwareVersions[row];

      // Set up the button handler.
      bool force = false;
      string cellText = "";
      if (row == 0) {
        // During the lifecycle of a dev unit, it may be left in a bad state
        // that prevents normal updating. To recover from this state, add a
        // build numbered "Force" to the Firmware tab and allow uses to force
        // update, ignoring and damage or corruption.

        force = true;
        cellText = String.Format("Force ({0:X4})", version);
      }
      else {
        if (version == 1) {
          cellText = "Bootloader";
        }
        else {
          cellText = String.Format("{0:X4}", version);
        }
      }
      cell.text.text = cellText;
      // The closure captures this row's version and force, so each cell triggers its own update.
      cell.button.onClick.AddListener(() => {
        UpdateFirmware(version, force);
      });
    }

    DAS.Debug("CarPoolFirmwareDataSource", string.Format("GetCellForRow: {0}", cell != null ? cell.text.text : "null"));

    return cell;
  }
  #endregion
}
