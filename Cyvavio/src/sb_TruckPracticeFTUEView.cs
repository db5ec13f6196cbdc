/*
 * A training popup that shows one of two slide sets, chosen by the local player's vehicle model.
 * Both slide controllers and objects are switched off first, then only the chosen set is switched
 * on: MODEL_ID_FREEWHEEL gets the Freewheel slides, and every other model gets the X52 slides.
 * Either the practice button or a slide controller's CloseModal event raises OnCloseEvent and then
 * dismisses the modal. The CloseModal subscriptions are added when the view transitions in and
 * removed when it transitions out.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Audio;

public class sb_TruckPracticeFTUEView : ViewController {

  public delegate void OnCloseOverlayEvent(sb_TruckPracticeFTUEView view);
  public event OnCloseOverlayEvent OnCloseEvent;

  [SerializeField] private sb_SlideController _X52SlidesController;
  [SerializeField] private sb_SlideController _FreewheelSlidesController;
  [SerializeField] private GameObject _X52SlidesObject;
  [SerializeField] private GameObject _FreewheelSlidesObject;
  
  [SerializeField] private OverdriveButton _PracticeButton;

  protected override void WillTransitionIn() {
    if (_FreewheelSlidesController != null) {
      _FreewheelSlidesController.enabled = false;
    }
    if (_X52SlidesController != null) {
      _X52SlidesController.enabled = false;
    }

    // Both slide objects start hidden, so the switch below alone decides which set is visible.
    _X52SlidesObject.SetActive(false);
    _FreewheelSlidesObject.SetActive(false);

    if (_PracticeButton != null) {
      _PracticeButton.onClick.AddListener(OnPracticeButtonPressed);
    }

    // Both controllers are subscribed whichever set is shown, so both must be assigned.
    // WillTransitionOut removes the same two handlers, which keeps subscriptions balanced across
    // transitions.
    _X52SlidesController.CloseModal += OnCloseModal;
    _FreewheelSlidesController.CloseModal += OnCloseModal;

    var modelID = SceneDirector.Instance.Context.Lobby.LobbyData.LocalPlayer.Vehicle.ModelId;
    switch (modelID) {
      case Cyvavio.Models.VehiclePool.MODEL_ID_FREEWHEEL:
        if (_FreewheelSlidesController != null) {
          _FreewheelSlidesController.enabled = true;
        }
        _X52SlidesObject.SetActive(false);
        _FreewheelSlidesObject.SetActive(true);
        break;

      case Cyvavio.Models.VehiclePool.MODEL_ID_X52:
      case Cyvavio.Models.VehiclePool.MODEL_ID_X52ICE:
        if (_X52SlidesController != null) {
          _X52SlidesController.enabled = true;
        }
        _X52SlidesObject.SetActive(true);
        _FreewheelSlidesObject.SetActive(false);
        break;

      // Any model not matched above, including an unknown one, falls back to the X52 slides.
      default:
        if (_X52SlidesController != null) {
          _X52SlidesController.enabled = true;
        }
        _X52SlidesObject.SetActive(true);
        _FreewheelSlidesObject.SetActive(false);
        break;
    }

    // The onboarding popup sound plays after the visible slide set has been chosen.
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Onboarding_Popup);
  }

  protected override void WillTransitionOut() {
    _X52SlidesController.CloseModal -= OnCloseModal;
    _FreewheelSlidesController.CloseModal -= OnCloseModal;
  }

  /// <summary>
  /// Close listeners are optional here because of the null check. A listener runs before the modal
  /// is dismissed.
  /// </summary>
  private void OnPracticeButtonPressed() {
    DAS.Debug("TruckPracticeFTUE_VC", "Try Now Button Pressed");
    if (OnCloseEvent != null) {
      OnCloseEvent(this);
    }
    NavigationController.DismissModal();
  }

  /// <summary>
  /// Handles the CloseModal event from either slide controller in the same way as the practice
  /// button.
  /// </summary>
  private void OnCloseModal() {
    if (OnCloseEvent != null) {
      OnCloseEvent(this);
    }
    NavigationController.DismissModal();
  }
} 
