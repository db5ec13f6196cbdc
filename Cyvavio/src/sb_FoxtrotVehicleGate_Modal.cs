/*
 * Gates progress until a base-kit vehicle is found. The modal opens with a spinner and a disabled
 * Continue button. DidTransitionIn creates a vehicle pool, subscribes to its changes and starts
 * discovery, and WillTransitionOut stops and clears that pool. A base-kit model among the already
 * discovered ids or in an Appeared event marks the gate passed and enables Continue.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class sb_FoxtrotVehicleGate_Modal : ViewController {
  [SerializeField] public OverdriveButton CloseButton;
  [SerializeField] public OverdriveButton ContinueButton;
  [SerializeField] public GameObject SpinnerObj;

  [SerializeField]
  private OverdriveButton _GetFastAndFuriousButton;

  public delegate void VehicleGateComplete(sb_FoxtrotVehicleGate_Modal vc);
  public VehicleGateComplete OnVehicleGateCompleteEvent;

  public delegate void VehicleGateClosed(sb_FoxtrotVehicleGate_Modal vc);
  public VehicleGateClosed OnVehicleGateClosedEvent;

  private VehiclePool _VehiclePool = null;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    SpinnerObj.gameObject.SetActive(true);
    ContinueButton.interactable = false;
    CloseButton.onClick.AddListener(() => {
      if (OnVehicleGateClosedEvent != null) {
        OnVehicleGateClosedEvent(this);
      }
      NavigationController.DismissModal();
    });
    ContinueButton.onClick.AddListener(() => {
      // Disables itself before reporting, so a quick second press can't fire the completion event
      // twice.
      ContinueButton.interactable = false;
      if (OnVehicleGateCompleteEvent != null) {
        OnVehicleGateCompleteEvent(this);
      }
      NavigationController.DismissModal();
    });
    _GetFastAndFuriousButton.onClick.AddListener(() => {
      Application.OpenURL(CyvavioUrlHelper.GetFFAppStoreUrl());
    });
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    // The pool exists only from DidTransitionIn on; WillTransitionOut assumes it was created.
    _VehiclePool = VehiclePool.CreateVehiclePool();
    _VehiclePool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;
    _VehiclePool.StartDiscoveringVehicles();
    // Covers vehicles the pool already lists as discovered when this modal subscribes.
    CheckAlreadyDiscoveredVehicleIds();
  }

  protected override void WillTransitionOut() {
    base.WillTransitionOut();
    _VehiclePool.StopDiscoveringVehicles();
    _VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
    _VehiclePool.Clear();
  }

  private void UnlockIfDetectedBasekitVehicle(byte modelId) {
    // Non-base-kit models change nothing. Several base-kit vehicles each call
    // MarkHasPassedVehicleGate again.
    if (BaseKitService.BasekitVehicles.Contains(modelId)) {
      ApplicationServices.ContentUnlockService.MarkHasPassedVehicleGate();
      SpinnerObj.gameObject.SetActive(false);
      ContinueButton.interactable = true;
    }
  }

  private void CheckAlreadyDiscoveredVehicleIds() {
    foreach (var discoveredVehicleId in _VehiclePool.DiscoveredVehicleIds) {
      byte modelId = Vehicle.VehicleForUuId(discoveredVehicleId).ModelId;
      UnlockIfDetectedBasekitVehicle(modelId);
    }
  }

  private void ReceivedVehiclePoolContentsChangedEvent(UpdateType changeType, Vehicle vehicle) {
    // Only vehicles that appear count; other update types are ignored.
    if (changeType == UpdateType.Appeared) {
      UnlockIfDetectedBasekitVehicle(vehicle.ModelId);
    }
  }
}
