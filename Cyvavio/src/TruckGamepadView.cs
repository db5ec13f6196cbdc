/*
 * Truck gamepad view with a hold-to-drive throttle button, a rage meter and overlay, and a horn. A
 * press sends throttle-on to GameService; a release starts a 10-frame countdown in Update, after
 * which throttle-off is sent and the saved drag threshold is restored. Pressing again before the
 * countdown ends cancels the pending throttle-off without sending a second throttle-on.
 */
using Cyvavio.AudioMetaData;
using static Cyvavio.ApplicationServices;
using ApplicationServices = Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class TruckGamepadView : BaseGamepadView {

  public OverdriveButton TruckThrottleButton;
  public OverdriveImage RageMeterFill;
  public GameObject RageModeOverlay;
  public OverdriveImage RageModeFill;
  public OverdriveButton RageModeButton;
  public OverdriveText RageKillLabel;
  public OverdriveText RageCountdownLabel;
  public OverdriveButton RageOverlayHornButton;
  public OverdriveText CurrentRageKills;

  /// <summary>
  /// Meter value divided by item duration. For example, 6 and 12 give 0.5.
  /// </summary>
  public float RageCountDownValue;
  /// <summary>
  /// 0 means no release is pending; a positive value is the number of frames left before
  /// throttle-off.
  /// </summary>
  private int _ExtraFrames = 0;
  /// <summary>
  /// Overwritten in OnLoad with the current EventSystem's value, which Update restores after a
  /// release.
  /// </summary>
  private int _SavedDragThreshold = 5;

  protected override void OnLoad() {
    base.OnLoad();

    RageOverlayHornButton.onClick.AddListener(OnHornButtonPressed);

    _SavedDragThreshold = EventSystem.current.pixelDragThreshold;
  }

  public void ShowRageModeOverlay() {
    RageCountDownValue = LocalGamepad.RageModeBSMeterValue / LocalGamepad.RageModeItemUseDuration;
    CurrentRageKills.text = LocalGamepad.RageModeBSKillCount.ToString();
    RageModeOverlay.SetActive(true);
  }

  public void HideRageModeOverlay() {
    RageMeterFill.fillAmount = 0;
    RageModeOverlay.SetActive(false);
  }

  public void SetThrottleEnabled(bool isSetEnabled, Gamepad gamepad) {
    LocalGamepad = gamepad;
    // Clearing both events first keeps repeated enables from registering handlers twice; disabling
    // leaves none. A release countdown already running is not cleared here, so its throttle-off
    // still fires.
    TruckThrottleButton.onPress.RemoveAllListeners();
    TruckThrottleButton.onRelease.RemoveAllListeners();
    TruckThrottleButton.animator.enabled = true;
    TruckThrottleButton.animator.SetTrigger("Normal");

    if (isSetEnabled) {
      TruckThrottleButton.onPress.AddListener(ThrottleButtonDownHandler);
      TruckThrottleButton.onRelease.AddListener(ThrottleButtonUpHandler);
      // Drops any pending release so the next press sends throttle-on.
      _ExtraFrames = 0;
    }
  }

  private void ThrottleButtonDownHandler() {
    if (TruckThrottleButton.interactable) {
      // Set to 0 so we can stay in drag area for a
      // few frames without losing our button
	    EventSystem.current.pixelDragThreshold = 0;

	    // A re-press within the countdown only cancels the pending throttle-off; throttle-on is
	    // still active from the earlier press.
	    if (_ExtraFrames == 0) {
	      ApplicationServices.GameService.SendTruckThrottleChange(LocalGamepad.Player.GamePlayerId, true);
      }
      else {
        _ExtraFrames = 0;
      }
    }
  }

  private void ThrottleButtonUpHandler() {
    if (TruckThrottleButton.interactable) {
      // 10 frames is about 0.17 s at 60 fps.
      _ExtraFrames = 10;
    }
  }

  private void Update() {
    if (_ExtraFrames > 0) {
      // The decrement runs first, so a count of 10 sends throttle-off on the tenth Update.
      if (--_ExtraFrames == 0) {
        ApplicationServices.GameService.SendTruckThrottleChange(LocalGamepad.Player.GamePlayerId, false);
	    EventSystem.current.pixelDragThreshold = _SavedDragThreshold;
      }
    }
  }

  private void OnHornButtonPressed() {
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx__Trucks_Gamepad_Horn);
  }

  /// <summary>
  /// The base sets the fill to 1 and the default color. The fill then stays default unless
  /// MaxSecondSlice is at least 1.
  /// </summary>
  public override void ResetEnergyMeter() {
    base.ResetEnergyMeter();

    if (EnergyFill.fillAmount <= LocalGamepad.Energy.MaxFirstSlice)
    {
      EnergyFill.color = Color.red;
    }
    else if (EnergyFill.fillAmount <= LocalGamepad.Energy.MaxSecondSlice)
    {
      EnergyFill.color = Color.yellow;
    }
    else
    {
      EnergyFill.color = DEFAULT_ENERGY_COLOR;
    }
  }
}
