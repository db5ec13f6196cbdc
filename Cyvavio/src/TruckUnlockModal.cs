/*
 * Modal with two buttons wired on load. Close logs an event and dismisses the modal. Unlock logs
 * an event and raises OnUnlockEvent, leaving dismissal to whoever handles it.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class TruckUnlockModal : ViewController {

  public delegate void OnUnlockEventHandler(TruckUnlockModal unlockViewController);
  public event OnUnlockEventHandler OnUnlockEvent;

  [SerializeField]
  private OverdriveButton _CloseButton;
  [SerializeField]
  private OverdriveButton _UnlockButton;

  protected override void OnLoad() {
    base.OnLoad();
    _CloseButton.onClick.AddListener(OnCloseButtonPressed);
    _UnlockButton.onClick.AddListener(OnUnlockButtonPressed);
  }

  private void OnCloseButtonPressed() {
    DAS.Event("MatchSetup.TruckUnlock", "ClosePressed");
    DismissViewController();
  }

  private void OnUnlockButtonPressed() {
    DAS.Event("MatchSetup.TruckUnlock", "UnlockPressed");
    OnUnlockEvent(this);
  }
}
