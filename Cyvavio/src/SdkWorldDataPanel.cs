/*
 * Drives a debug panel for world data: on first enable it sends a start-game message and wires
 * five buttons, each wrapping one world data request in a base station message sent through
 * GameService. Replies come back later through the ReceiveBsMessageEvent override, not from the
 * button handlers. That method switches on the world message tag and writes vehicle poses or
 * vehicle parameters into at most two car text fields. For track data it sorts the pieces by
 * distance and prints one line per piece into a single text field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using static Cyvavio.ApplicationServices;

/// <summary>
/// Sends world data requests to the base station and shows the replies for two cars and the sorted
/// track pieces.
/// </summary>
public class SdkWorldDataPanel : SdkPanel {
  [SerializeField] private Button _GetCarPosesButton;
  [SerializeField] private Button _GetCarDataButton;
  [SerializeField] private Button _GetTrackDataButton;
  [SerializeField] private Button _StartBroadcastButton;
  [SerializeField] private Button _StopBroadcastButton;

  /// <summary>
  /// Holds the latest track reply, sorted in place; each new track reply replaces it.
  /// </summary>
  private BaseStation.WorldTrackPieceData[] _TrackData;

  [SerializeField] private Text _CarZeroMessageField;
  [SerializeField] private Text _CarOneMessageField;
  [SerializeField] private Text _TrackDataTextField;

  /// <summary>
  /// Maps reply position to display, so the i-th vehicle in a reply is written to field i.
  /// </summary>
  private Text[] _MessageFields;

  private bool _InitializedUI;

  /// <summary>
  /// Calls the base first, then SetupUI, which does its work only on the first enable.
  /// </summary>
  protected override void OnEnable() {
    base.OnEnable();

    SetupUI();
  }

  private void SetupUI() {
    // Guards the setup, so a re-enable neither repeats the start-game message nor adds duplicate
    // listeners.
    if (_InitializedUI == true) {
      return;
    }
    _InitializedUI = true;

    // Only two fields exist; cars past the second in a reply are not shown.
    _MessageFields = new Text[]{_CarZeroMessageField, _CarOneMessageField};

    DAS.Info("GamepadInputVC_OD", "Send Start Game");
    // Sent once per panel lifetime, before any request buttons are wired.
    GameService.SendStartGame();

    // Each request listener builds the same nesting (request inside a WorldMessage inside
    // BsMessageContents); only the request type differs between buttons.
    _GetCarPosesButton.onClick.AddListener(() => {
      BaseStation.WorldDataRequest request = new BaseStation.WorldDataRequest();
      request.requestType = BaseStation.EWorldDataRequestType.VehiclePositionRequest;
      BaseStation.WorldMessage msg = new BaseStation.WorldMessage();
      msg.messageContents.dataRequest = request;
      BaseStation.BsMessageContents contents = new BaseStation.BsMessageContents();
      contents.worldMessage = msg;
      GameService.SendBsMessage(contents);
    } );

    // Its reply carries the worldVehicleParams tag and is shown by the second case of
    // ReceiveBsMessageEvent.
    _GetCarDataButton.onClick.AddListener(() => {
      BaseStation.WorldDataRequest request = new BaseStation.WorldDataRequest();
      request.requestType = BaseStation.EWorldDataRequestType.VehicleParameterRequest;
      BaseStation.WorldMessage msg = new BaseStation.WorldMessage();
      msg.messageContents.dataRequest = request;
      BaseStation.BsMessageContents contents = new BaseStation.BsMessageContents();
      contents.worldMessage = msg;
      GameService.SendBsMessage(contents);
    } );

    _GetTrackDataButton.onClick.AddListener(() => {
      BaseStation.WorldDataRequest request = new BaseStation.WorldDataRequest();
      request.requestType = BaseStation.EWorldDataRequestType.TrackDataRequest;
      BaseStation.WorldMessage msg = new BaseStation.WorldMessage();
      msg.messageContents.dataRequest = request;
      BaseStation.BsMessageContents contents = new BaseStation.BsMessageContents();
      contents.worldMessage = msg;
      GameService.SendBsMessage(contents);
    } );

    // The interval is set only for this request type; the other requests leave broadcastRequest at
    // its default.
    _StartBroadcastButton.onClick.AddListener(() => {
      BaseStation.WorldDataRequest request = new BaseStation.WorldDataRequest();
      request.requestType = BaseStation.EWorldDataRequestType.BroadcastRequest;
      // Asks for an update every 250 ms, which is 4 per second.
      request.broadcastRequest.interval_ms = 250;
      BaseStation.WorldMessage msg = new BaseStation.WorldMessage();
      msg.messageContents.dataRequest = request;
      BaseStation.BsMessageContents contents = new BaseStation.BsMessageContents();
      contents.worldMessage = msg;
      GameService.SendBsMessage(contents);
    } );

    // Sends no interval, only the stop request type.
    _StopBroadcastButton.onClick.AddListener(() => {
      BaseStation.WorldDataRequest request = new BaseStation.WorldDataRequest();
      request.requestType = BaseStation.EWorldDataRequestType.StopBroadcastRequest;
      BaseStation.WorldMessage msg = new BaseStation.WorldMessage();
      msg.messageContents.dataRequest = request;
      BaseStation.BsMessageContents contents = new BaseStation.BsMessageContents();
      contents.worldMessage = msg;
      GameService.SendBsMessage(contents);
    } );
  }

  /// <summary>
  /// Messages that are not world messages are ignored without logging; world messages with an
  /// unhandled tag fall through to the default case and are logged.
  /// </summary>
  protected override void ReceiveBsMessageEvent(BaseStation.BsMessageContents msgContents) {
    // Shared by all cases; in track data it only numbers the lines from 0.
    int carIndex = 0;

    if (msgContents.GetTag() == BaseStation.BsMessageContents.Tag.worldMessage) {
      BaseStation.WorldMessage bsMsg = msgContents.worldMessage;
      switch (bsMsg.messageContents.GetTag()) {
        case BaseStation.WorldMessageContents.Tag.worldVehiclePoses:
          BaseStation.WorldVehiclePose[] carPositions = bsMsg.messageContents.worldVehiclePoses.worldVehiclePoses;
          foreach (BaseStation.WorldVehiclePose car in carPositions) {
            // Stops once both fields are used; for example, with three poses the third pose is not
            // shown.
            if (carIndex >= _MessageFields.Length) {
              break;
            }
            // The id is shown in hex here, for example 26 shows as 1A, but decimal in the
            // parameter reply.
            _MessageFields[carIndex].text = "Car: " + car.mfgId.ToString("X")
                                          + "\r\nX: " + car.worldX
                                          + "\r\nY: " + car.worldY
                                          + "\r\nTheta: " + car.worldRot_rad;
            carIndex++;
          }
          break;
        // Parameter replies overwrite the same two fields that pose replies use, so the last reply
        // of either kind is what shows.
        case BaseStation.WorldMessageContents.Tag.worldVehicleParams:
          BaseStation.WorldVehicleData[] carData = bsMsg.messageContents.worldVehicleParams.worldVehicleData;
          foreach (BaseStation.WorldVehicleData vehicle in carData) {
            if (carIndex >= _MessageFields.Length) {
              break;
            }
            _MessageFields[carIndex].text = "Car: " + vehicle.mfgId
                                          + "\r\nType: " + vehicle.vehicleTypeName
                                          + "\r\nHeight: " + vehicle.height
                                          + "\r\nLength: " + vehicle.length
                                          + "\r\nWidth: " + vehicle.halfWidth
                                          + "\r\nVehicle ID: " + vehicle.vehicleId;
            carIndex++;
          }
          break;
        case BaseStation.WorldMessageContents.Tag.worldTrackData:
          // The sort below works on this stored array, so _TrackData itself ends up in distance
          // order.
          _TrackData = bsMsg.messageContents.worldTrackData.worldTrackPieceData;

          // The sign of the result orders the pieces: x at 2.5 and y at 1.0 give 150, which is
          // positive, so x sorts after y.
          System.Array.Sort(_TrackData, delegate(BaseStation.WorldTrackPieceData x, BaseStation.WorldTrackPieceData y) {
            // The distance difference is scaled by 100 and truncated, so pieces closer than 0.01
            // apart compare as equal: a difference of 0.005 gives 0. Array.Sort is unstable, so
            // the order of such pieces is not fixed.
            return (int)((x.minFlatDistance - y.minFlatDistance) * 100f);
          } );

          // All pieces are gathered into one string and assigned once, so the field shows the full
          // list in one update.
          StringBuilder builder = new StringBuilder();
          builder.Append("Track Data: \r\n");

          foreach (BaseStation.WorldTrackPieceData piece in _TrackData) {
            // Index is right-aligned in width 2 and values use 3 decimals in width 6, e.g. 1.5
            // shows as " 1.500".
            builder.Append(string.Format("#{0,2:#0}: X: {1,6:0.000} Y: {2,6:0.000} Θ: {3,6:0.000} DFS: {4, 6:0.000} Type: {5}", carIndex, piece.worldX, piece.worldY, piece.worldRot, piece.minFlatDistance, piece.trackPieceType));
            // The intersection code is appended on the same line as the piece, before its line
            // break.
            if (piece.trackPieceType == BaseStation.EWorldTrackPieceType.Intersection) {
              builder.Append("IxCode: " + piece.intersectionCode.ToString());
            }
            builder.Append("\r\n");
            carIndex++;
          }

          // Replaces the previous text completely, so pieces from an earlier, longer reply do not
          // remain.
          _TrackDataTextField.text = builder.ToString();
          break;
        default:
          // Logs the outer message tag, which here is always worldMessage, not the inner world
          // message tag that went unhandled.
          DAS.Debug("GamepadSDKV_OD", "Received unhandled BsMessage. Type: " + msgContents.GetTag().ToString());
          break;
      }
    }
  }
}
