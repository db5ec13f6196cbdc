/*
 * Shows a time-trial player's car image and a title that follows the gamepad's delocalized state.
 * InitializeForPlayer loads the large left-facing image for the player's vehicle model, stores the
 * gamepad and subscribes to its delocalize event. Each event picks the title again, choosing
 * between the place-car and lining-up messages. OnDisable unsubscribes.
 */
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;
using UnityEngine.UI;
using UnityEngine;
using Cyvavio.DriveEngine;
using Cyvavio.Core.Utilities;

public class TimeTrialLineUpCar_ViewController : ViewController {
  [SerializeField]
  OverdriveImage _CarImage;
  [SerializeField]
  Text _TitleText;
  Gamepad _gamepad;

  public void InitializeForPlayer(byte playerId, Gamepad gamepad) {
    byte modelId = 0;
    // The model comes from GameService's gamepad for playerId, not from the gamepad argument.
    modelId = ApplicationServices.GameService.Gamepads[playerId].Player.Vehicle.ModelId;
    
    _CarImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(modelId, VehicleImageType.Left, VehicleImageSize.Large));
    _gamepad = gamepad;
    if (gamepad != null) {
      _gamepad.OnDelocalizedEvent += ReceiveDelocalizeEvent;
    }

    SetTitleText();
  }

  void SetTitleText() {
    // With no gamepad the title keeps whatever text it already had.
    if (_gamepad == null) {
      return;
    }

    if (_gamepad.IsDelocalized) {
      _TitleText.text = Localization.Get("timetrial.place_car_message").ToUpper();
    } else {
      _TitleText.text = Localization.Get("timetrial.lining_up_message").ToUpper();
    }
  }

  /// <summary>
  /// Unsubscribing stops the stored gamepad from calling back into this controller after it is
  /// disabled.
  /// </summary>
  protected override void OnDisable() {
    if (_gamepad != null) {
      _gamepad.OnDelocalizedEvent -= ReceiveDelocalizeEvent;
    }
  }

  void ReceiveDelocalizeEvent() {
    SetTitleText();
  }
}
