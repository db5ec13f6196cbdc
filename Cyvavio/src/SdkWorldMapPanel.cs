/*
 * Lets a user pick a point on the world map and send a stop-at-position script for a chosen
 * vehicle over the SDK message channel. A map click becomes a track position request, and the
 * response places a cursor and is kept in _CursorData. The send button then builds a create-script
 * message from that data. Script notifications from the engine drive the rest of the lifecycle: a
 * created script is told to run, and a completed one is deleted. Cancel all deletes every token
 * handed out so far and removes the cursor.
 */
using System;
using BaseStation;
using UnityEngine;
using UnityEngine.UI;

public class SdkWorldMapPanel : SdkPanel 
{

  [SerializeField] GameObject _WorldMapPanelGO;
  WorldMapPanel _WorldMapPanel;

  [SerializeField] GameObject _CursorPrefab;
  GameObject _CursorGO;
  /// <summary>
  /// Set once a response lands on a known track piece; cleared by each send and by cancel, so one
  /// placed cursor yields at most one script.
  /// </summary>
  bool _CursorIsValid = false;
  SdkTrackPositionResponse _CursorData;

  [SerializeField] SdkVehicleSelectionDropdown _VehicleSelectDropdown;
  [SerializeField] Dropdown _BehaviorSelectDropdown;
  [SerializeField] Button _SendMessageButton;

  [SerializeField] Button _CancelAllCommandsButton;
  
  /// <summary>
  /// The counter is an int, but each id is cast to ushort, so request ids wrap back to 0 after
  /// 65535.
  /// </summary>
  int _CurrentRequestId = 0;
  /// <summary>
  /// Next token for a created script; OnCancelAll relies on tokens being handed out from 0 upward
  /// in steps of one.
  /// </summary>
  ushort _CurrentScriptToken = 0;

  /// <summary>
  /// Looks up the map component before registering, because RegisterEventCallbacks subscribes to
  /// that component's input event.
  /// </summary>
  protected override void OnEnable() 
  {
    base.OnEnable();
    _WorldMapPanel = _WorldMapPanelGO.GetComponent<WorldMapPanel>();

    RegisterEventCallbacks();
  }

  /// <summary>
  /// Removes the same handlers that OnEnable added, so re-enabling does not stack duplicate
  /// listeners.
  /// </summary>
  protected override void OnDisable() 
  {
    base.OnDisable();

    UnRegisterEventCallbacks();
  }

  private void RegisterEventCallbacks() {
    _WorldMapPanel.mapPanelInputEvent += MapPanelInputEventHandler;
    _SendMessageButton.onClick.AddListener(OnSendMessage);
    _CancelAllCommandsButton.onClick.AddListener(OnCancelAll);
  }

  private void UnRegisterEventCallbacks() {
    _WorldMapPanel.mapPanelInputEvent -= MapPanelInputEventHandler;
    _SendMessageButton.onClick.RemoveListener(OnSendMessage);
    _CancelAllCommandsButton.onClick.RemoveListener(OnCancelAll);
  }

  private void MapPanelInputEventHandler(WorldMapInputEventArgs args) {
    RequestLocationInTrackSpace(args.trackPieceId, args.inputRelativePosition);
  }

  /// <summary>
  /// Only the piece id and the x/y of the click are sent; the id is narrowed to a byte, so ids
  /// above 255 keep only their low 8 bits, and reverse driving is always false.
  /// </summary>
  private void RequestLocationInTrackSpace(int trackPieceId, Vector3 position) {
    SdkTrackPositionRequest msg = new SdkTrackPositionRequest() {
      requestId = (ushort)(_CurrentRequestId++),
      roadPieceId = (byte)trackPieceId,
      xPos = position.x,
      yPos = position.y,
      drivingInReverse = false,
    };

    SdkMessageContents contents = new SdkMessageContents() {
      trackPosRequest = msg
    };

    SdkMessage sdkMessage = new SdkMessage() {
      messageContents = contents,
    };

    SendSDKMessage(sdkMessage);
  }

  /// <summary>
  /// Only track position responses and script notifications are handled; any other tag is ignored.
  /// </summary>
  protected override void ReceiveSdkMessageEvent(SdkMessageContents messageContents) {
    switch (messageContents.GetTag()) {
      // Each response moves the cursor and replaces _CursorData, which OnSendMessage reads for the
      // target.
      case SdkMessageContents.Tag.trackPosResponse: {
          SdkTrackPositionResponse msg = messageContents.trackPosResponse;
          PlaceCursorAtLocalPos(msg.roadPieceIndex, msg.xPos, msg.yPos);
          _CursorData = msg;
          break;
        }
      case SdkMessageContents.Tag.notification: {
          switch (messageContents.notification.GetTag()) {
            case SdkNotification.Tag.scriptNotification:
              SdkScriptNotification notification = messageContents.notification.scriptNotification;
              switch (notification.notificationType) {
                // A Created notification is answered by running the script under the same token,
                // so a script starts only after the engine reports it exists.
                case EScriptNotificationType.Created: {
                    SdkRunScript runScriptMsg = new SdkRunScript() {
                      scriptToken = notification.scriptToken,
                    };
                    SdkMessageContents messageOut = new SdkMessageContents() {
                      runScript = runScriptMsg
                    };

                    SdkMessage sdkMessage = new SdkMessage(messageOut);
                    SendSDKMessage(sdkMessage);
                    break;
                  }
                // A finished script is deleted by the same token it was created with.
                case EScriptNotificationType.Completed: {
                    SdkDeleteScript deleteScriptMsg = new SdkDeleteScript() {
                      scriptToken = notification.scriptToken
                    };
                    SdkMessageContents messageOut = new SdkMessageContents() {
                      deleteScript = deleteScriptMsg
                    };

                    SdkMessage sdkMessage = new SdkMessage(messageOut);
                    SendSDKMessage(sdkMessage);
                    break;
                  }
              }
              break;
          }
          break;
        }
    }
  }

  /// <summary>
  /// Creates the cursor on first use as the last child of the map so it draws above the pieces, and
  /// resets its scale to one after reparenting.
  /// </summary>
  private void PlaceCursorAtLocalPos(int roadPieceID, float localX, float localY) {
    if (_CursorGO == null) {
      _CursorGO = UnityEngine.Object.Instantiate(_CursorPrefab);

      _CursorGO.transform.SetParent(_WorldMapPanelGO.transform);
      _CursorGO.transform.SetAsLastSibling();
      _CursorGO.transform.localScale = Vector3.one;
    }

    Vector3 localPos = new Vector3(localX, localY, 0.0f);
    WorldMapTrackPiece worldMapPiece = _WorldMapPanel.GetTrackPieceById(roadPieceID);
    // An unknown piece id leaves the cursor where it was and does not mark it valid.
    if (worldMapPiece != null) {
      Vector3 mapRoadPosition = _WorldMapPanel.GetTrackPieceById(roadPieceID).TrackPiecePosToUiGlobalPos(localPos);
      _CursorGO.transform.position = mapRoadPosition;

      _CursorIsValid = true;
    }
  }

  /// <summary>
  /// The dropdown index is cast straight to this enum, so option 0 must be stop-at-position.
  /// </summary>
  enum ESdkMapBehavior {
    StopAtPosition = 0,
  }

  /// <summary>
  /// Does nothing until a cursor has been placed; the flag is cleared before building, so each
  /// placed cursor is sent once.
  /// </summary>
  private void OnSendMessage() {
    if (_CursorIsValid) {
      _CursorIsValid = false;
      ESdkMapBehavior behavior = (ESdkMapBehavior)_BehaviorSelectDropdown.value;
      switch (behavior) {
        case ESdkMapBehavior.StopAtPosition: {
            // The target comes entirely from the last track position response, and the vehicle id
            // is narrowed to a byte.
            SdkStopAtPositionConfig config = new SdkStopAtPositionConfig() {
              controlledVehicles = {
                vehicles = new byte[] {
                  (byte)_VehicleSelectDropdown.GetSelectedVehicleId(),
                }
                
              },
              endRoadPieceIndex = _CursorData.roadPieceIndex,
              endSectionIndex = _CursorData.drivableSectionIndex,
              targetLane = _CursorData.lane,
              distAlongLane_m = _CursorData.distanceAlongDrivableSection,
            };

            SdkScriptConfig scriptConfig = new SdkScriptConfig() {
              stopAtPosition = config
            };

            // Post-increment gives this script the current token and reserves the next one.
            SdkCreateScript comsg = new SdkCreateScript() {
              scriptToken = _CurrentScriptToken++,
              scriptConfig = scriptConfig,
            };

            SdkMessageContents contents = new SdkMessageContents() {
              createScript = comsg
            };

            SdkMessage sdkMessage = new SdkMessage() {
              messageContents = contents
            };

            SendSDKMessage(sdkMessage);
          }
          break;
      }
    }
  }

  // send messages to remove ALL scripts from the engine
  private void OnCancelAll() {
    // Walks tokens from 0 up to the last one issued, including scripts already deleted on
    // completion, and asks the engine to stop running instances; the counter is not reset, so
    // later scripts keep getting new tokens.
    for (ushort scriptToken = 0; scriptToken < _CurrentScriptToken; ++scriptToken) {
      SdkDeleteScript deleteScriptMsg = new SdkDeleteScript() {
        scriptToken = scriptToken,
        stopRunningInstances = true
      };
      SdkMessageContents contents = new SdkMessageContents() {
        deleteScript = deleteScriptMsg
      };
      SdkMessage sdkMessage = new SdkMessage(contents);
      SendSDKMessage(sdkMessage);
    }

    // The cursor is destroyed and the reference cleared, so the next response creates a new one.
    Destroy(_CursorGO);
    _CursorIsValid = false;
    _CursorGO = null;
  }
}
