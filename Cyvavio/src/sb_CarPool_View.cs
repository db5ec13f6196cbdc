/*
 * Developer screen for choosing which vehicles make up the saved vehicle filter and for pushing
 * firmware to them. On entry it reads the saved filter from VehicleServices, turns filtering off,
 * shows those vehicles in the pool grid and starts discovery. Newly appearing vehicles with a
 * strong enough signal get cells in the available grid, and tapping a cell moves it between the
 * two grids. Each cell is redrawn from the vehicle events that StartObservingVehicle subscribes
 * to. On exit it unsubscribes, writes the pool grid's ids back as the filter, re-enables filtering
 * and destroys the cells; ViewModel holds all of this state and must exist before
 * RegisterCallbacks and until after UnregisterCallbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;

public class sb_CarPool_View : ViewController, QualeLia.QualeLiaViewDataSource, IGlobalDevView
{
  /// <summary>
  /// Only vehicles reported by discovery must pass this threshold to get a cell, and the test is
  /// strictly greater: RSSI -50 passes, while -54 and -60 do not. Vehicles from the saved filter
  /// skip the check.
  /// </summary>
  public static readonly int MIN_VEHICLE_RSSI_VALUE = -54;

  /// <summary>
  /// State for one visit, built in CreateDataModels and dropped in DestroyDataModels. Each vehicle
  /// with a cell is in VehiclesById and in exactly one of PoolVehicles or AvailableVehicles.
  /// CellsByVehicleId and VehicleIdsByCell map both ways between a vehicle id and its cell, the
  /// latter keyed by the cell's instance id. ObservedVehicles records which vehicles currently have
  /// this view's handlers attached.
  /// </summary>
  private class CarPoolViewData
  {
    public VehiclePool VehiclePool = VehiclePool.CreateVehiclePool();
    /// <summary>
    /// Ids of the saved filter at entry. AddVehicle puts a vehicle in the pool grid only if its id
    /// is listed here, so every other vehicle starts in the available grid.
    /// </summary>
    public List<ulong> InitialPoolVehicleIds = new List<ulong>();
    public List<Vehicle> PoolVehicles = new List<Vehicle>();
    public List<Vehicle> AvailableVehicles = new List<Vehicle>();
    public List<ushort> AvailableFirmwareVersions = new List<ushort>();
    public HashSet<Vehicle> ObservedVehicles = new HashSet<Vehicle>();
    public Dictionary<ulong, Vehicle> VehiclesById = new Dictionary<ulong, Vehicle>();
    public Dictionary<ulong, GameObject> CellsByVehicleId = new Dictionary<ulong, GameObject>();
    public Dictionary<int, ulong> VehicleIdsByCell = new Dictionary<int, ulong>();

    ~CarPoolViewData()
    {
    }

    /// <summary>
    /// Destroys every cell registered through AddCellForVehicle and empties the id-to-cell map. The
    /// reverse map and the vehicle lists are left as they are, because the whole object is dropped
    /// right after.
    /// </summary>
    public void DestroyGameObjects()
    {
      foreach(GameObject cell in CellsByVehicleId.Values)
      {
        GameObject.Destroy(cell);
      }

      CellsByVehicleId.Clear();
    }
  }

  public NewGuyDev NewGuyDev { get; set; }
  [SerializeField] private GameObject VehicleCell;
  [SerializeField] private GameObject AvailableContainer;
  [SerializeField] private GameObject PoolContainer;
  [SerializeField] private Button BackButton;
  [SerializeField] private Button FirmwareButton;
  [SerializeField] private Button ConnectionToolButton;
  [SerializeField] private GameObject _ModalPanel;
  [SerializeField] private QualeLia.QualeLiaView _FirmwareListView;
  [SerializeField] private FirmwareListCell _FirmwareListCell;
  [SerializeField] private ConnectionToolView _ConnectionToolView;
  private UnityEngine.RectTransform _AvailableRect;
  private UnityEngine.RectTransform _PoolRect;
  /// <summary>
  /// Exists only between Initialize and DestroyDataModels and is null outside that span, so every
  /// method that reads it depends on that order.
  /// </summary>
  private CarPoolViewData ViewModel { get; set; }

  /// <summary>
  /// Fills the available grid with four placeholder cells holding fixed values. These cells are not
  /// entered in CellsByVehicleId or VehicleIdsByCell and get no tap listener, so DestroyGameObjects
  /// does not remove them and tapping them does nothing.
  /// </summary>
  private void setupForUnityEditor()
  {
    int numVehicles = 4;

    for(int i = 0; i < numVehicles; ++i)
    {
      GameObject cellElement = GameObject.Instantiate(VehicleCell);
      cellElement.transform.SetParent(AvailableContainer.transform);
      cellElement.transform.localScale = _AvailableRect.localScale;
      LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);

      CarPoolCell carCell = cellElement.GetComponent<CarPoolCell>();
      carCell.setName("Vehicle - " + i);
      carCell.setRSSI(-100);
      carCell.setIdentifier((ulong)(13758215393799503872 + (ulong)i), "<car type>");
      carCell.setStatus(8521, "<status>");
    }
  }

  /// <summary>
  /// The two rects are cached before Initialize because adding cells marks both of them for layout
  /// rebuild. Initialize creates ViewModel before RegisterCallbacks subscribes to its pool.
  /// </summary>
  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();
    DAS.Debug("OverDevCarPool", "WillTransitionIn");

    BackButton.onClick.AddListener(delegate()
    {
      OnBackButtonPressed();
    });

    FirmwareButton.onClick.AddListener(delegate()
    {
      OnFirmwareButtonPressed();
    });

    ConnectionToolButton.onClick.AddListener(delegate()
    {
      OnConnectionToolButtonPressed();
    });

    _AvailableRect = AvailableContainer.GetComponent<RectTransform>();
    _PoolRect = PoolContainer.GetComponent<RectTransform>();
    Initialize();
    RegisterCallbacks();
  }

  /// <summary>
  /// Unsubscribing comes first so that it runs while ViewModel still exists; Uninitialize saves the
  /// pool and then sets ViewModel to null.
  /// </summary>
  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
    Uninitialize();
    base.WillTransitionOut();
  }

  private void CreateDataModels()
  {
    ViewModel = new CarPoolViewData();
  }

  private void DestroyDataModels()
  {
    ViewModel.DestroyGameObjects();
    ViewModel = null;
  }

  /// <summary>
  /// Reads the saved filter and disables it so discovery is not limited to those ids, then rebuilds
  /// the pool from the saved ids. Each saved vehicle is added with isFiltered false, so it shows in
  /// the pool grid whatever its signal strength. A duplicate id gets no second cell, because
  /// AddVehicle skips ids that already have one.
  /// </summary>
  private void SetupInitialVehiclePool()
  {
    ViewModel.InitialPoolVehicleIds = VehicleServices.GetFilter();
    VehicleServices.SetFilterEnabled(false);

    ViewModel.VehiclePool.FilterIds.Clear();
    ViewModel.VehiclePool.Clear();

    for (int i = 0; i < ViewModel.InitialPoolVehicleIds.Count; ++i)
    {
      ulong vehicle_id = ViewModel.InitialPoolVehicleIds[i];
      ViewModel.VehiclePool.AddVehicleWithId(vehicle_id);
      Vehicle v = Vehicle.VehicleForUuId(vehicle_id);
      AddVehicle(v, false);
      UpdateCellForVehicle(v);
      StartObservingVehicle(v);
    }
  }

  private void RegisterCallbacks()
  {
    ViewModel.VehiclePool.ContentsChangedEvent += HandlePoolContentsChanged;
  }

  private void UnregisterCallbacks()
  {
    ViewModel.VehiclePool.ContentsChangedEvent -= HandlePoolContentsChanged;
  }

  /// <summary>
  /// CreateDataModels comes first because every later step reads ViewModel. The firmware versions
  /// are loaded before the list view is given this object as its data source.
  /// </summary>
  private void Initialize()
  {
    DAS.Debug("OverDevCarPool", "OnEnable");
    CreateDataModels();
    LoadAvailableFirmwareVersions();
    InitFirmwareListView();

    SetupInitialVehiclePool();

    uint numPossibleVirtualVehicles = 1;
    VehicleServices.DiscoverVirtualVehicles(ViewModel.InitialPoolVehicleIds, numPossibleVirtualVehicles);
    ViewModel.VehiclePool.StartDiscoveringVehicles();
  }

  private void Uninitialize()
  {
    DAS.Debug("OverDevCarPool", "OnDisable");

    ViewModel.VehiclePool.StopDiscoveringVehicles();

    // Stop observing vehicles.
    HashSet<Vehicle> observedVehicles = new HashSet<Vehicle>(ViewModel.ObservedVehicles);
    // Iterates a copy because StopObservingVehicle removes entries from ObservedVehicles, and
    // changing a HashSet inside its own foreach throws InvalidOperationException.
    foreach(Vehicle v in observedVehicles)
    {
      StopObservingVehicle(v);
    }

    // SaveCarPool, reached through OnExit, reads PoolVehicles, so it must run before
    // DestroyDataModels discards ViewModel.
    OnExit();
    DestroyDataModels();
  }

  private void InitFirmwareListView()
  {
    DAS.Debug("OverDevCarPool", "InitFirmwareListView");
    _ModalPanel.SetActive(false);
    _FirmwareListView.dataSource = this;
  }

  /// <summary>
  /// By the time Uninitialize calls this, every vehicle has already been unsubscribed, and
  /// StopObservingVehicle ignores vehicles not in ObservedVehicles. The loop therefore changes
  /// nothing on that path, and the step that matters is the save.
  /// </summary>
  private void OnExit()
  {
    // Stop observing all vehicles.
    List<ulong> vehicleIds = new List<ulong>(ViewModel.VehiclesById.Keys);
    for(int i = 0; i < vehicleIds.Count; ++i)
    {
      Vehicle v = ViewModel.VehiclesById[vehicleIds[i]];
      StopObservingVehicle(v);
    }

    SaveCarPool();
  }

  /// <summary>
  /// Only Appeared is handled; any other update type is ignored, so a vehicle that leaves keeps its
  /// cell. An appearing vehicle below the RSSI threshold gets no cell yet but is still observed, so
  /// a later RSSI event with a reading above -54 creates its cell through
  /// HandleVehicleChangedEvent.
  /// </summary>
  protected virtual void HandlePoolContentsChanged(UpdateType updateType, Vehicle vehicle)
  {
    DAS.Debug("OverDevCarPool", "Pool Contents Changed: " + vehicle.UuId);

    if (updateType == UpdateType.Appeared)
    {
      AddVehicle(vehicle, true);
      UpdateCellForVehicle(vehicle);
      StartObservingVehicle(vehicle);
    }
  }

  /// <summary>
  /// The old and new states are not used; the cell is redrawn from the vehicle's current state.
  /// </summary>
  private void HandleVehicleConnectionStateChangedEvent(Vehicle vehicle, ConnectionState oldState, ConnectionState newState)
  {
    HandleVehicleChangedEvent(vehicle);
  }

  /// <summary>
  /// Shared handler for name, firmware, battery, RSSI, proximity and connection events. AddVehicle
  /// does nothing for a vehicle that already has a cell, so this creates a late cell once the
  /// signal passes the threshold and otherwise refreshes the existing one.
  /// </summary>
  private void HandleVehicleChangedEvent(Vehicle vehicle)
  {
    AddVehicle(vehicle, true);
    UpdateCellForVehicle(vehicle);
  }

  /// <summary>
  /// Detaches the same seven handlers that StartObservingVehicle attached. It does nothing for a
  /// vehicle that is not in ObservedVehicles.
  /// </summary>
  private void StopObservingVehicle(Vehicle vehicle)
  {
    if(ViewModel.ObservedVehicles.Contains(vehicle))
    {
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

  private void StartObservingVehicle(Vehicle vehicle)
  {
    // The membership check keeps handlers from being attached twice. A double subscription would
    // redraw twice per event and leave one subscription in place after a single
    // StopObservingVehicle.
    if (ViewModel.ObservedVehicles.Contains(vehicle) == false)
    {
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
  /// Redraws a vehicle's cell from its current properties and skips vehicles without a cell. The
  /// background is chosen in order: a connected vehicle is blue, otherwise a virtual one is dark
  /// green, otherwise a disconnected one is gray, and any other state gets a shade of red from its
  /// RSSI.
  /// </summary>
  private void UpdateCellForVehicle(Vehicle vehicle)
  {
    ulong vehicle_id = vehicle.UuId;
    GameObject cellElement = null;

    if (ViewModel.CellsByVehicleId.TryGetValue(vehicle_id, out cellElement))
    {
      CarPoolCell carCell = cellElement.GetComponent<CarPoolCell>();
      carCell.setIdentifier(vehicle_id, vehicle.Model);
      carCell.setRSSI(vehicle.RSSI);
      carCell.setName(vehicle.Name);
      carCell.setStatus(vehicle.FirmwareVersion, string.Empty);

      // Update the Background color of the cell based on connection state
      if (vehicle.ConnectionState == ConnectionState.Connected)
      {
        // Blue background for connected cars
        carCell.setBackgroundColor(UnityEngine.Color.blue);
      }
      else if (Vehicle.IsVirtual(vehicle.UuId))
      {
        // Virtual robots needs to scan -> just dark green
        UnityEngine.Color darkGreen = UnityEngine.Color.green;
        // Color.green has full green; lowering that channel to 0.7 gives the darker shade.
        darkGreen.g = 0.7f;
        carCell.setBackgroundColor(darkGreen);
      }
      else if (vehicle.ConnectionState == ConnectionState.Disconnected)
      {
        // No green for disconnected cars, but the device still exists (in ios scan memory)
        carCell.setBackgroundColor(UnityEngine.Color.gray);
      }
      else
      {
        // Un-connected cars! Set the background color deeper red with increasing range
        float rssiColorAdjust = 0f;
        float rssi = (float)vehicle.RSSI;
        // Readings at or below -50 leave the adjustment at 0, which gives a black background.
        // Above -50 the reading is capped at -35 and mapped linearly. For example, -45 gives v =
        // -10 and 1 - (-10 / -15) = 0.33, while -35 or stronger gives 1.0, so the red grows as the
        // signal gets stronger.
        if (rssi > -50f) 
        {
          rssi = Math.Min(-35.0f, rssi);
          float v = rssi + 35.0f;
          rssiColorAdjust = 1.0f - (v / (-35.0f + 20.0f));
        }

        // Can't apply alpha to color if UI animation sets Button color
        // so, just get the color close
        UnityEngine.Color background = UnityEngine.Color.black;
        // Only the red channel is set on opaque black, so the result runs from black to full red.
        background.r = rssiColorAdjust;
        carCell.setBackgroundColor(background);
      }

      // The vehicle image uses the small, left-facing variant for the vehicle's model id.
      carCell.setVehicleImage(MetaGameServices.GetVehicleImageResourceKey(vehicle.ModelId,  VehicleImageType.Left,  VehicleImageSize.Small));
    }
  }

  /// <summary>
  /// Firmware events arrive by vehicle id, and ids without a cell are ignored. Each event with
  /// updating false hides the progress bar and plays the completion sound.
  /// </summary>
  private void HandleFirmwareEvent(ulong vehicleId, bool updating, float progress)
  {
    GameObject cellElement = null;
    if (ViewModel.CellsByVehicleId.TryGetValue(vehicleId, out cellElement))
    {
      CarPoolCell carCell = cellElement.GetComponent<CarPoolCell>();
      UpdateCellProgressBar(carCell, updating, progress);
      if(updating == false)
      {
        GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Firmware_Update_Complete);
      }
    }
  }

  private void UpdateCellProgressBar(CarPoolCell cell, bool updating, float progress)
  {
    if(updating)
    {
      cell._progressBar.gameObject.SetActive(true);
      cell._progressBar.value = progress;
    }
    else
    {
      cell._progressBar.gameObject.SetActive(false);
    }
  }

  // Pool cell callbacks
  public void HandleCellTapped(GameObject cellElement)
  {
    // The id is looked up here only for the log; swapVehicleCell repeats the lookup. Every cell
    // with this listener was entered in VehicleIdsByCell by AddCellForVehicle.
    ulong id = ViewModel.VehicleIdsByCell[cellElement.GetInstanceID()];
    DAS.Debug("OverDevCarPool", "Cell Tapped! vehicleId = " + id);

    swapVehicleCell(cellElement);
  }

  /// <summary>
  /// Only Connected and Disconnected are acted on, and a vehicle in any other state is left alone.
  /// Either request redraws the cell when its callback runs, whatever status it reports.
  /// </summary>
  private void ToggleConnectionState(Vehicle vehicle)
  {
    switch(vehicle.ConnectionState)
    {
      case ConnectionState.Connected:
        vehicle.SetDesiredConnectionState(DesiredConnectionState.Disconnected, 
          delegate(OperationStatus status) 
          {
            UpdateCellForVehicle(vehicle);
          }
        );
        break;

      case ConnectionState.Disconnected:
        vehicle.SetDesiredConnectionState(DesiredConnectionState.Connected, 
          delegate(OperationStatus status) 
          {
            UpdateCellForVehicle(vehicle);
          }
        );
        break;
    }
  }

  // Swap between grids
  private void swapVehicleCell(GameObject cellElement)
  {
    // Moves the vehicle between PoolVehicles and AvailableVehicles and reparents its cell to
    // match. Only the lists and the grids change here; the filter is written from PoolVehicles
    // when the screen exits.
    ulong id = ViewModel.VehicleIdsByCell[cellElement.GetInstanceID()];

    Vehicle vehicle = ViewModel.VehiclesById[id];
    if(ViewModel.PoolVehicles.Contains(vehicle))
    {
      ViewModel.AvailableVehicles.Add(vehicle);
      ViewModel.PoolVehicles.Remove(vehicle);

      SwapParentGridForVehicle(vehicle, PoolContainer, AvailableContainer);
    }
    else if(ViewModel.AvailableVehicles.Contains(vehicle))
    {
      ViewModel.PoolVehicles.Add(vehicle);
      ViewModel.AvailableVehicles.Remove(vehicle);

      SwapParentGridForVehicle(vehicle, AvailableContainer, PoolContainer);
    }
  }

  /// <summary>
  /// The cell is found by vehicle id and takes the new grid's scale. Both grids are marked for
  /// rebuild because one loses a child and the other gains it.
  /// </summary>
  private void SwapParentGridForVehicle(Vehicle vehicle, GameObject oldParent, GameObject newParent)
  {
    var vehicle_id = vehicle.UuId;
    
    GameObject cellElement = ViewModel.CellsByVehicleId[vehicle_id];
    cellElement.transform.SetParent(newParent.transform);
    cellElement.transform.localScale = newParent.transform.localScale;
    LayoutRebuilder.MarkLayoutForRebuild(_PoolRect);
    LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);
  }

  /// <summary>
  /// Creates a cell only for a vehicle that has none and, when isFiltered is true, only if its RSSI
  /// is above MIN_VEHICLE_RSSI_VALUE: a discovered vehicle at -60 is skipped, while one at -40 gets
  /// a cell. VehiclesById is filled only here, so a vehicle skipped for a weak signal has no entry
  /// there.
  /// </summary>
  private void AddVehicle(Vehicle vehicle, bool isFiltered)
  {
    var vehicle_id = vehicle.UuId;

    if (ViewModel.CellsByVehicleId.ContainsKey(vehicle_id) == false &&
        (isFiltered == false || vehicle.RSSI > MIN_VEHICLE_RSSI_VALUE))
    {
      DAS.Debug("OverDevCarPool", "Add new vehicle cell - Vehicle: " + vehicle.Name + "  RSSI: " + vehicle.RSSI);

      ViewModel.VehiclesById[vehicle_id] = vehicle;

      // Vehicles from the saved filter go to the pool grid and all others go to the available
      // grid.
      if (ViewModel.InitialPoolVehicleIds.Contains(vehicle_id))
      {
        ViewModel.PoolVehicles.Add(vehicle);
        AddCellForVehicle(vehicle,  PoolContainer);
      }
      else
      {
        ViewModel.AvailableVehicles.Add(vehicle);
        AddCellForVehicle(vehicle,  AvailableContainer);
      }

      UpdateCellForVehicle(vehicle);

      LayoutRebuilder.MarkLayoutForRebuild(_PoolRect);
      LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);
    }
  }

  /// <summary>
  /// Registers the new cell in both maps before wiring the tap listener, because HandleCellTapped
  /// looks the cell up by instance id. The closure captures this cell, so each button reports its
  /// own cell.
  /// </summary>
  private void AddCellForVehicle(Vehicle vehicle, GameObject obj)
  {
    ulong b_id = vehicle.UuId;

    GameObject cellElement = GameObject.Instantiate(VehicleCell);
    if(null != cellElement)
    {
      DAS.Debug("OverDevCarPool", "Added cell: " + cellElement);
      cellElement.transform.SetParent(obj.transform);
      cellElement.transform.localScale = obj.transform.localScale;
      LayoutRebuilder.MarkLayoutForRebuild(_PoolRect);
      LayoutRebuilder.MarkLayoutForRebuild(_AvailableRect);

      ViewModel.CellsByVehicleId[b_id] = cellElement;
      ViewModel.VehicleIdsByCell[cellElement.GetInstanceID()] = b_id;

      CarPoolCell carCell = cellElement.GetComponent<CarPoolCell>();
      carCell._button.onClick.AddListener(delegate () { HandleCellTapped(cellElement); });
    }
  }

  /// <summary>
  /// Writes the ids in PoolVehicles as the new vehicle filter and turns filtering back on, then
  /// gives the pool the same ids and clears its contents. car_ids is a lazy query that runs twice,
  /// once by ToList and once by the HashSet, and both runs see the same list because nothing
  /// changes it in between.
  /// </summary>
  private void SaveCarPool()
  {
    DAS.Debug("OverDevCarPool", "SaveCarPool");

    // Create list of car ids
    IEnumerable<ulong> car_ids = ViewModel.PoolVehicles.Select(vehicle => vehicle.UuId);

    VehicleServices.SetFilter(car_ids.ToList());
    VehicleServices.SetFilterEnabled(true);

    ViewModel.VehiclePool.FilterIds = new HashSet<ulong>(car_ids);
    ViewModel.VehiclePool.Clear();
  }

  //
  // UIEvent handlers
  //
  public void OnBackButtonPressed()
  {
    DAS.Debug("OverDevCarPool", "BackButtonPressed");
    NavigationController.DismissModal();
  }

  /// <summary>
  /// Reloading first makes the rows match AvailableFirmwareVersions before the panel is shown. The
  /// Cancel row and UpdateFirmware hide the panel again.
  /// </summary>
  public void OnFirmwareButtonPressed()
  {
    DAS.Debug("OverDevCarPool", "FirmwareButtonPressed");
    _FirmwareListView.ReloadData();

    _ModalPanel.SetActive(true);
    _FirmwareListView.gameObject.SetActive(true);
  }

  public void OnConnectionToolButtonPressed()
  {
    DAS.Debug("OverDevCarPool", "ConnectionToolButtonPressed");
  }

  //
  // Firmware/ListView management
  //
  private void LoadAvailableFirmwareVersions()
  {
    // Fills the list from the service, then reorders it. With service versions [A, B, C] and
    // current version X: reversing gives [C, B, A], moving the first entry to the end gives [B, A,
    // C], inserting X gives [X, B, A, C], and appending 1 gives [X, B, A, C, 1]. If the service
    // returns no versions, the list is just [X, 1].
    VehicleServices.GetAvailableFirmwareVersions(ViewModel.AvailableFirmwareVersions);
    
    if (ViewModel.AvailableFirmwareVersions.Count > 0)
    {
      // Reverse order so latest firmware is first.
      ViewModel.AvailableFirmwareVersions.Reverse();

      // Move latest firmware version to the end of list
      ushort latest = ViewModel.AvailableFirmwareVersions[0];
      ViewModel.AvailableFirmwareVersions.RemoveAt(0);
      ViewModel.AvailableFirmwareVersions.Add(latest);
    }

    // Add current version at top of list
    ushort currentVersion = VehicleServices.GetCurrentFirmware();
    ViewModel.AvailableFirmwareVersions.Insert(0, currentVersion);

    // Add bootloader firmware at end of list
    ViewModel.AvailableFirmwareVersions.Add(1);
  }

  /// <summary>
  /// Sends the chosen version to each pooled vehicle that is not virtual and is neither
  /// disconnected nor connecting. A vehicle is updated when the update is forced or when its
  /// firmware differs from the chosen version.
  /// </summary>
  private void UpdateFirmware(ushort version, bool force)
  {
    DAS.Debug("OverDevCarPool", string.Format("UpdateFirmware: {0:X4}", version));
    _ModalPanel.gameObject.SetActive(false);
    
    for(int i = 0; i < ViewModel.PoolVehicles.Count; ++i)
    {
      Vehicle vehicle = ViewModel.PoolVehicles[i];

      // Skip virtual vehicles.
      if (Vehicle.IsVirtual(vehicle.UuId))
        continue;

      // Skip vehicles that are not connected
      if (vehicle.ConnectionState == ConnectionState.Disconnected ||
          vehicle.ConnectionState == ConnectionState.Connecting)
        continue;
      
      if (force || vehicle.FirmwareVersion != version)
      {
        ushort update_version = version;
        DAS.Debug("OverDevCarPool", string.Format("Vehicle.Firmware: {0:X4} -> {1:X4}", vehicle.FirmwareVersion, version));
        FirmwareUpdateOptions options = FirmwareUpdateOptions.None;
        
        if(force)
        {
          options |= FirmwareUpdateOptions.Force;
        }

        // Update to current firmware from bootloader.
        if(version == 1)
        {
          // Choosing 1 sets the bootloader option and swaps the target for
          // Vehicle.GetCurrentFirmwareVersion(). The earlier comparison still used 1, so any
          // vehicle that does not report firmware 1 is updated.
          options |= FirmwareUpdateOptions.Bootloader;
          update_version = Vehicle.GetCurrentFirmwareVersion();
        }
        
        vehicle.UpdateFirmware(update_version, options);
      }
    }
  }

  //
  // QualeLia.QualeLiaViewDataSource
  //
  public int GetNumberOfRowsForListView(QualeLia.QualeLiaView listView)
  {
    // One row per entry in AvailableFirmwareVersions plus the Cancel row, so five versions give
    // six rows.
    int n = ViewModel.AvailableFirmwareVersions.Count() + 1; // + Cancel option
    DAS.Debug("CarPoolFirmwareDataSource", string.Format("GetNumberOfRows: {0}", n));
    return n;
  }

  /// <summary>
  /// Builds a new cell for each row. The row equal to the version count is Cancel. Row 0 is a
  /// forced install of its version, labeled in four hex digits, so 42 shows as "Force (002A)"; a
  /// version of 1 is labeled Bootloader, and the others show their hex value. Row 0 is checked
  /// before the bootloader test, so it is always labeled Force.
  /// </summary>
  public QualeLia.QualeLiaViewCell GetCellForRowInListView(QualeLia.QualeLiaView listView, int row)
  {
    FirmwareListCell cell = GameObject.Instantiate(_FirmwareListCell);

    // Last cell is "Cancel" option
    if(row == ViewModel.AvailableFirmwareVersions.Count())
    {
      cell.text.text = "Cancel";
      cell.button.onClick.AddListener(delegate ()
        {
          DAS.Debug("FirmwareListCell", "Cancel");
          _ModalPanel.SetActive(false);
        });
    }
    else
    {
      ushort version = ViewModel.AvailableFirmwareVersions[row];
      bool force = false;
      string title;

      if (row == 0)
      {
        force = true;
        title = string.Format("Force ({0:X4})", version);
      }
      else if (version == 1)
      {
        title = "Bootloader";
      }
      else
      {
        title = string.Format("{0:X4}", version);
      }

      cell.text.text = title;
      cell.button.onClick.AddListener(delegate()
      {
        // version and force are locals of this call, so each button's closure keeps the values of
        // its own row.
        UpdateFirmware(version, force);
      });
    }

    DAS.Debug("CarPoolFirmwareDataSource", string.Format("GetCellForRow: {0}", cell == null ? "null" : cell.text.text));
    return cell;
  }
}
