/*
 * Builds the alert shown when a game lobby fails, with localized title and message and an OK
 * button. GetLobbyFailAlert checks whether the local player paused the game. If not, it passes the
 * gamepad's game end state and the lobby failure reason to GetGameEndStrings. That method tries
 * the end-state overrides first, then the lobby-reason overrides, then the generic error. Each
 * override helper returns true only on a match; otherwise it sets both outputs to empty strings.
 */
using UnityEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.Core.Utilities;

public class LobbyFailAlertHelper : MonoBehaviour {
  /// <summary>
  /// A pause started by the local player shows the generic error instead of a disconnect reason.
  /// </summary>
  public AlertDescription GetLobbyFailAlert(GameLobbyFailedReason failedReason) {
    bool gameEndedAsPause = false;
    Gamepad lg = GameService.LocalGamepad;
    // The pause counts only when it is active and this player originated it.
    if (lg != null &&
        lg.PauseData.pauseState != GamePauseState.GamePauseStateNone &&
        lg.PauseData.originatorId == lg.Player.GamePlayerId) {
      gameEndedAsPause = true;
    }

    string alertTitle   = Localization.Get("gamepad.alertTitle.genericError");
    string alertMessage = Localization.Get("gamepad.alertMessage.genericError");
    // With no local gamepad the generic strings stay in place.
    if( !gameEndedAsPause && lg != null ) {
      // The out arguments overwrite the generic strings set above. When neither helper matches,
      // the fallback loads the same generic keys, so the result is unchanged.
      GetGameEndStrings(lg.GameEndState, failedReason, out alertTitle, out alertMessage);
    }

    AlertDescription alertDescription = new AlertDescription();
    alertDescription.ButtonFlags = AlertButtonFlag.OK;
    alertDescription.Title = alertTitle;
    alertDescription.Message = alertMessage;
    return alertDescription;
  }

  /// <summary>
  /// Only two reasons are mapped. HostDisconnected reuses the same keys as a server device
  /// disconnect. Any other reason returns false with empty strings, so callers must check the
  /// result before using them.
  /// </summary>
  private bool GetGameLobbyFailedOverrideStrings(GameLobbyFailedReason lobbyFailedReason, out string title, out string message) {
    switch(lobbyFailedReason) {
    case GameLobbyFailedReason.HostDisconnected:
      title = Localization.Get("gamepad.alertTitle.playerDisconnected");
      message = Localization.Get("gamepad.alertMessage.hostQuit");
      return true;
    case GameLobbyFailedReason.VehicleDisconnected:
      title = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
      message = Localization.Get("gamepad.alertMessage.vehicleDisconnected");
      return true;
    default:
      title = string.Empty;
      message = string.Empty;
      return false;
    }
  }

  /// <summary>
  /// Server and user vehicle disconnects share one pair of keys. For example,
  /// GameEndStateUserVehicleDisconnected gives the vehicleDisconnected title and message. Device
  /// disconnects share a title but differ in message.
  /// </summary>
  private bool GetGameEndOverrideStrings(GameEndState state, out string title, out string message) {
    switch(state) {
    case GameEndState.GameEndStateServerDeviceDisconnected:
      title = Localization.Get("gamepad.alertTitle.playerDisconnected");
      message = Localization.Get("gamepad.alertMessage.hostQuit");
      return true;
    case GameEndState.GameEndStateUserDeviceDisconnected:
      title = Localization.Get("gamepad.alertTitle.playerDisconnected");
      message = Localization.Get("gamepad.alertMessage.playerDisconnected");
      return true;
    case GameEndState.GameEndStateServerVehicleDisconnected:
    case GameEndState.GameEndStateUserVehicleDisconnected:
      title = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
      message = Localization.Get("gamepad.alertMessage.vehicleDisconnected");
      return true;
    case GameEndState.GameEndStateEmptyTeam:
      title = Localization.Get("gamepad.alertTitle.playerDisconnected");
      message = Localization.Get("gamepad.alertMessage.emptyTeam");
      return true;
    default:
      title = string.Empty;
      message = string.Empty;
      return false;
    }
  }

  /// <summary>
  /// The game end state takes priority over the lobby failure reason; the generic error is the last
  /// fallback.
  /// </summary>
  private void GetGameEndStrings(GameEndState state, GameLobbyFailedReason lobbyReason, out string title, out string message ) {
    if(GetGameEndOverrideStrings(state, out title, out message)) {
      return;
    }
    // Reached only when the end state had no override; this call replaces the empty strings left
    // by the first helper.
    if(GetGameLobbyFailedOverrideStrings(lobbyReason, out title, out message)) {
      return;
    }

    // Both helpers failed and left empty strings, so the generic error keys fill them here.
    title = Localization.Get("gamepad.alertTitle.genericError");
    message = Localization.Get("gamepad.alertMessage.genericError");
  }
}
