using Cyvavio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for the vehicle connection tool view.
/// </summary>
public class ConnectionToolView : Cyvavio.Core.UI.Navigation.ViewController {
  public delegate void CompletionBlock();
  public CompletionBlock Done;

  [SerializeField]
  private Button _CloseButton;

  [SerializeField]
  private Button _ConnectAllButton;

  [SerializeField]
  private Cyvavio.Core.UI.ListView _VehicleCollectionView;

  /// <summary>
  /// Button listeners are added here once per load; OnUnload removes only the cell-selection
  /// handler.
  /// </summary>
  protected override void ViewDidLoad() {
    base.ViewDidLoad();

    DAS.Debug("ConnectionToolView", "ViewDidLoad");

    _CloseButton.onClick.AddListener(() => {
      OnCloseButtonClicked();
    });

    _ConnectAllButton.onClick.AddListener(() => {
      OnConnectAllButtonClicked();
    });
  }

  /// <summary>
  /// Subscribing in Start rather than OnEnable keeps the allocating handler hookup to one time;
  /// OnUnload undoes it.
  /// </summary>
  public void Start() {
    DAS.Debug("ConnectionToolView", "Start");

    // onCellSelected is allocating.  Can't use cache strings. Might not fix but put into Start instead of OnEnable so it
    // only happens during application startup.
    VehicleCollectionViewCellBinding bind =
        (VehicleCollectionViewCellBinding)_VehicleCollectionView.CellBinding;
    // The cast throws if the binding is another type; null here only means no binding is assigned.
    if (bind != null) {
      bind.OnCellSelected += OnCellSelected;
    }
  }

  protected override void OnEnable() {
    base.OnEnable();

    DAS.Debug("ConnectionToolView", "OnEnable");
  }

  /// <summary>
  /// Done fires on every disable, not only after the close button, so it can run more than once per
  /// view.
  /// </summary>
  protected override void OnDisable() {
    base.OnDisable();

    DAS.Debug("ConnectionToolView", "OnDisable");

    if (Done != null) {
      Done();
    }
  }

  protected override void OnUnload() {
    VehicleCollectionViewCellBinding bind =
        (VehicleCollectionViewCellBinding)_VehicleCollectionView.CellBinding;
    if (bind != null) {
      bind.OnCellSelected -= OnCellSelected;
    }
  }

  private void OnCloseButtonClicked() {
    DAS.Debug("ConnectionToolView", "OnCloseButtonClicked");
    DismissViewController();
  }

  /// <summary>
  /// Connect all vehicles.
  /// 
  /// Note that we only connect to vehicles in the VehicleCollectionView (builtin vehicles and saved vehicles). 
  /// This allows QA to disable all built-in vehicles while testing saved vehicles.
  /// </summary>
  private void OnConnectAllButtonClicked() {
    // Only vehicles already in the list's data source are asked to connect, so vehicles left out
    // of that list stay untouched.
    VehicleCollectionViewDataSource dataSource =
        (VehicleCollectionViewDataSource)_VehicleCollectionView.DataSource;

    for (int i = 0; i < dataSource.Vehicles.Count; i++) {
      Cyvavio.Models.Vehicle vehicle = dataSource.Vehicles[i];
      DAS.Debug("ConnectionToolView", string.Format("Connect1: {0:X4}", vehicle.UuId));

      // The result callback is empty, so a failed connect request is not reported here.
      vehicle.SetDesiredConnectionState(DesiredConnectionState.Connected,
                                        (Cyvavio.OperationStatus status) => {});
    }

    DAS.Debug("ConnectionToolView",
              "OnConnectAllButtonClicked: " + dataSource.Vehicles.Count + " vehicles");
  }

  /// <summary>
  /// Tapping toggles the wanted state: connected goes to disconnected and disconnected to
  /// connected. Connecting and Disconnecting taps are ignored so an in-flight change is not
  /// reversed.
  /// </summary>
  private void OnCellSelected(Cyvavio.Models.Vehicle vehicle) {
    DAS.Debug("ConnectionToolView", string.Format("OnCellSelected: {0}", vehicle.ConnectionState));
    if (vehicle.ConnectionState == Cyvavio.ConnectionState.Connected) {
      vehicle.SetDesiredConnectionState(DesiredConnectionState.Disconnected,
                                        (Cyvavio.OperationStatus status) => {});
    }
    else if (vehicle.ConnectionState == Cyvavio.ConnectionState.Disconnected) {
      vehicle.SetDesiredConnectionState(DesiredConnectionState.Connected,
                                        (Cyvavio.OperationStatus status) => {});
    }
  }
}
