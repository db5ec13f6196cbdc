using UnityEngine;
using static Cyvavio.ApplicationServices;
using BaseStation;

/// <summary>
/// Hosts one WorldMap, feeds it base-station messages, and fits it to this panel's RectTransform.
/// </summary>
public class WorldMapPanel : MonoBehaviour
{

// Events:
  public event WorldMapInputEventHandler mapPanelInputEvent;

// Serialized Data:
  [SerializeField] private bool       _DisplayDebugFrames;
  [SerializeField] private bool       _RequestBroadcastOnEnable;
  [SerializeField] private bool       _RequestTrackVizStringOnEnable;
  [SerializeField] private GameObject _WorldMapPrefab;

// Private Members:
  private GameObject                  _WorldMapGO;
  private WorldMap                    _WorldMap;
  private bool                        _MapInitialized;

  private WorldVehicleData[]          _VehicleData;
  private WorldVehiclePose[]          _VehiclePoses;
  private WorldTrackVizData           _TrackVizData;

  private bool                        _VehicleDataIsDirty;
  private bool                        _VehiclePosesIsDirty;
  private bool                        _TrackVizDataIsDirty;

  private bool                        _ScaleMapOnLateUpdate;

// Constants:
  public const float                  TRACK_PIECE_HALF_WIDTH         = 128.0f;
  /// <summary>
  /// Requested broadcast period; 33 ms gives about 30 updates per second.
  /// </summary>
  public const ushort                 WORLD_BROADCAST_INTERVAL_MS    = 33;

// Monobehavior Functions:
  protected virtual void OnEnable()
  {
    // Subscribed before sending requests so replies that arrive at once are not missed.
    RegisterEventCallbacks();
    
    
    if (_RequestTrackVizStringOnEnable)
    {
      RequestTrackVizString();
    }

    if (_RequestBroadcastOnEnable)
    {
      RequestWorldDataBroadcast();
    }

    // Sent on every enable so the vehicle list is refreshed after the panel was hidden.
    RequestVehicleData();
    
    // Note: May actually need to move this to the transform.
    CreateMap();
  }

  protected virtual void OnDisable()
  {
    UnRegisterEventCallbacks();
    
    if (_RequestBroadcastOnEnable)
    {
      // Only stops a broadcast this panel asked for, matching the flag checked in OnEnable.
      ReleaseWorldDataBroadcast();
    }
  }

  private void Update()
  {
    // Retries dirty data that arrived before the map existed.
    if (_TrackVizDataIsDirty || _VehicleDataIsDirty || _VehiclePosesIsDirty)
    {
      UpdateWorldMap();
    }
  }

  private void LateUpdate()
  {
    if (_ScaleMapOnLateUpdate)
    {
      // Fitting waits until LateUpdate so all pieces built this frame are placed before extents
      // are measured.
      TransformWorldMap();
      _ScaleMapOnLateUpdate = false;
    }
  }

// Private Functions:
  private void CreateMap()
  {
    if (_MapInitialized)
    {
      // The map is created once; later enables reuse it.
      return;
    }
    
    _WorldMapGO = Instantiate( _WorldMapPrefab );
    _WorldMap = _WorldMapGO.GetComponent<WorldMap>();
    
    _WorldMapGO.transform.SetParent( this.transform );
    _WorldMapGO.transform.localPosition = Vector3.zero;
    // Scale reset because parenting may keep the instance's world scale instead of the prefab
    // scale.
    _WorldMapGO.transform.localScale = Vector3.one;
    
    _WorldMap.mapInputEvent += MapInputEventHandler;
    _MapInitialized = true;
  }

  private void RegisterEventCallbacks()
  {
    GameService.OnBsMessageReceived += ReceiveBsMessageEvent;
  }

  private void UnRegisterEventCallbacks()
  {
    GameService.OnBsMessageReceived -= ReceiveBsMessageEvent;
  }

  /// <summary>Use this to request the Track Viz String</summary>
  protected void RequestTrackVizString()
  {
    // Create the request
    WorldDataRequest worldDataRequest   = new WorldDataRequest();
    worldDataRequest.requestType        = EWorldDataRequestType.TrackVizStringRequest;

    // Create the message
    WorldMessage requestWorldMessage    = new WorldMessage();
    requestWorldMessage.messageContents.dataRequest = worldDataRequest;

    // Create the message contents
    BsMessageContents bsmc              = new BsMessageContents();
    bsmc.worldMessage                   = requestWorldMessage;

    // Send the message
    GameService.SendBsMessage( bsmc );
  }

  /// <summary>Use this to request Vehicle Data</summary>
  protected void RequestVehicleData()
  {
    // Create a World Data Request packet
    WorldDataRequest worldDataRequest   = new WorldDataRequest();
    worldDataRequest.requestType        = EWorldDataRequestType.VehicleParameterRequest;
    
    // Create a World Message indicating we want a World Data Request
    WorldMessage requestWorldMessage    = new WorldMessage();
    requestWorldMessage.messageContents.dataRequest = worldDataRequest;
    
    // Create a Base Station Message Contents object to be sent
    BsMessageContents bsmc              = new BsMessageContents();
    bsmc.worldMessage                   = requestWorldMessage;

    // Send the Base Station Message Contents
    GameService.SendBsMessage( bsmc );
  }

  /// <summary>Use this to request a periodic World Data broadcast</summary>
  protected void RequestWorldDataBroadcast()
  {
    // Create a World Data Request packet
    WorldDataRequest worldDataRequest   = new WorldDataRequest();
    worldDataRequest.requestType        = EWorldDataRequestType.BroadcastRequest;
    // Interval in milliseconds, see WORLD_BROADCAST_INTERVAL_MS.
    worldDataRequest.broadcastRequest.interval_ms = WORLD_BROADCAST_INTERVAL_MS;
    
    // Create a World Message indicating we want a World Data Request
    WorldMessage requestWorldMessage    = new WorldMessage();
    requestWorldMessage.messageContents.dataRequest = worldDataRequest;
    
    // Create a Base Station Message Contents object to be sent
    BsMessageContents bsmc              = new BsMessageContents();
    bsmc.worldMessage                   = requestWorldMessage;

    // Send the Base Station Message Contents
    GameService.SendBsMessage( bsmc );
  }

  /// <summary>Use this to stop the World Data broadcast</summary>
  protected void ReleaseWorldDataBroadcast()
  {
    // Create a World Data Request packet
    WorldDataRequest worldDataRequest   = new WorldDataRequest();
    worldDataRequest.requestType        = EWorldDataRequestType.StopBroadcastRequest;

    // Create a World Message indicating we want a World Data Request
    WorldMessage requestWorldMessage    = new WorldMessage();
    requestWorldMessage.messageContents.dataRequest = worldDataRequest;

    // Create a Base Station Message Contents object to be sent
    BsMessageContents bsmc              = new BsMessageContents();
    bsmc.worldMessage                   = requestWorldMessage;
    
    // Send the Base Station Message Contents
    GameService.SendBsMessage( bsmc );
  }

  protected virtual void ReceiveBsMessageEvent(BsMessageContents msgContents)
  {
    if (msgContents.GetTag() == BsMessageContents.Tag.worldMessage)
    {
      WorldMessage worldMessage = msgContents.worldMessage;
      switch( worldMessage.messageContents.GetTag() )
      {
        // This is used to update all vehicle poses
        case WorldMessageContents.Tag.worldVehiclePoses:
            _VehiclePoses = worldMessage.messageContents.worldVehiclePoses.worldVehiclePoses;
            _VehiclePosesIsDirty = true;
            break;

        // This is used to update all primary vehicle param
        case  WorldMessageContents.Tag.worldVehicleParams:
            _VehicleData = worldMessage.messageContents.worldVehicleParams.worldVehicleData;
            _VehicleDataIsDirty = true;
            break;
        
        // This is used to update the track piece data
        case WorldMessageContents.Tag.WorldTrackVizData:
          _TrackVizData = worldMessage.messageContents.WorldTrackVizData;
          _TrackVizDataIsDirty = true;
          break;

        default:
          break;
      }

      // Data is applied at once when the map exists; otherwise the dirty flags keep it for Update.
      UpdateWorldMap();

    } // end if  msgType == worldMessage
  }

  private void UpdateWorldMap()
  {
    // Just exit if there's no map object yet
    if (_WorldMap != null)
    {
      // Update vehicle data
      if (_VehicleDataIsDirty)
      {
        // Vehicle data is applied before poses so a batch that arrives together finds the vehicles
        // it refers to.
        _WorldMap.UpdateVehicleData(_VehicleData);
        _VehicleDataIsDirty = false;
      }

      // Update vehicle poses
      if (_VehiclePosesIsDirty)
      {
        _WorldMap.UpdateVehiclePoses(_VehiclePoses);
        _VehiclePosesIsDirty = false;
      }

      // Update vehicle viz
      if (_TrackVizDataIsDirty)
      {
        _WorldMap.UpdateTrackData(_TrackVizData);
        _TrackVizDataIsDirty = false;
        // Only a new track layout triggers a refit; vehicle motion never rescales the map.
        _ScaleMapOnLateUpdate = true;
      }
    } // end if _worldMap != null

  }

  public void TransformWorldMap()
  {
    // First, reset rotation and translation
    _WorldMapGO.transform.localScale = Vector3.one;
    _WorldMapGO.transform.localPosition = Vector3.zero;
    // Reset first so each fit starts from the unscaled, unrotated map and earlier fits do not
    // compound.
    _WorldMapGO.transform.localEulerAngles = Vector3.zero;

    // Get initial extents
    WorldMapExtents extents = new WorldMapExtents();
    GetLocalMapExtents(ref extents);
    if (_DisplayDebugFrames)
    {
      DrawDebugExtents(extents, Color.red);
    }
    
    // Determine screen AR
    float screenW = (transform as RectTransform).sizeDelta.x;
    float screenH = (transform as RectTransform).sizeDelta.y;

    // If orientation of map and screen disagree, rotate 90 degrees
    if ((extents.xDim >= extents.yDim && screenW < screenH)
        || (extents.xDim < extents.yDim && screenW >= screenH))
    {
      // Rotating the map swaps its width and height, so the measured dimensions are swapped to
      // match.
      _WorldMapGO.transform.localEulerAngles += new Vector3(0.0f, 0.0f, 90.0f);
      float temp = extents.xDim;
      extents.xDim = extents.yDim;
      extents.yDim = temp;
    }

    // if screen AR is wider, scale to height, otherwise scale to width
    float screenR = screenW/screenH;

    // if map AR is wider, scale to height, otherwise scale to screen width
    float mapR = extents.xDim/extents.yDim;

    // Determine scale factor
    float scale = (mapR >= screenR) ? (screenW/extents.xDim) : (screenH/extents.yDim);
    
    // Apply uniform scale to world map
    _WorldMapGO.transform.localScale *= scale;

    // Update extents once everything has shuffled around
    GetLocalMapExtents(ref extents);
    if (_DisplayDebugFrames)
    {
      DrawDebugExtents(extents, Color.yellow);
    }
    
    // Translate map to match center
    _WorldMapGO.transform.localPosition -= new Vector3(extents.xCenter, extents.yCenter, 0.0f);
    if (_DisplayDebugFrames)
    {
      GetLocalMapExtents(ref extents);
      DrawDebugExtents(extents, Color.green);
    }
} // end TransformWorldMap

  /// <summary> gets the extents of a WorldMap in local-space (so that they can be transformed) </summary>
  private void GetLocalMapExtents(ref WorldMapExtents extents)
  {
    // Starting at zero means the box always contains the panel origin, even if every piece lies to
    // one side.
    extents.xMin = 0.0f;
    extents.yMin = 0.0f;
    extents.xMax = 0.0f;
    extents.yMax = 0.0f;
    foreach(GameObject track in _WorldMap.TrackPieceMap.Values)
    {

      // Get map space position for track
      Vector3 localPieceSpace = transform.InverseTransformPoint(track.transform.position);

      // update extents with max and min position coordinates
      if (localPieceSpace.x > extents.xMax)
      {
        extents.xMax = localPieceSpace.x;
      }
      else if (localPieceSpace.x < extents.xMin)
      {
        extents.xMin = localPieceSpace.x;
      }
      
      if (localPieceSpace.y > extents.yMax)
      {
        extents.yMax = localPieceSpace.y;
      }
      else if (localPieceSpace.y < extents.yMin)
      {
        extents.yMin = localPieceSpace.y;
      }
    }

    // Grow each extent by its unscaled quadrant (i.e. half a whole track piece)
    float xTransformScale = _WorldMapGO.transform.localScale.x;
    extents.xMin -= TRACK_PIECE_HALF_WIDTH * xTransformScale;
    extents.yMin -= TRACK_PIECE_HALF_WIDTH * xTransformScale;
    extents.xMax += TRACK_PIECE_HALF_WIDTH * xTransformScale;
    extents.yMax += TRACK_PIECE_HALF_WIDTH * xTransformScale;
    
    // Update dimensions
    extents.xDim = extents.xMax - extents.xMin;
    extents.yDim = extents.yMax - extents.yMin;

    // Update extents
    extents.xCenter = (extents.xMax + extents.xMin)/2.0f;
    extents.yCenter = (extents.yMax + extents.yMin)/2.0f;
    
  } // end GetLocalMapExtents

  /// <summary> draws debug frames </summary>
  private void DrawDebugExtents(WorldMapExtents extents, Color color)
  {
    // Calc draw points
    Vector3 p0 = transform.TransformPoint(new Vector3(extents.xMin, extents.yMin, 0.0f));
    Vector3 p1 = transform.TransformPoint(new Vector3(extents.xMax, extents.yMin, 0.0f));
    Vector3 p2 = transform.TransformPoint(new Vector3(extents.xMin, extents.yMax, 0.0f));
    Vector3 p3 = transform.TransformPoint(new Vector3(extents.xMax, extents.yMax, 0.0f));

    // Draw all 4 sides; lines last for 5 seconds
    Debug.DrawLine(p0, p2, color, 5.0f, false);
    Debug.DrawLine(p0, p1, color, 5.0f, false);
    Debug.DrawLine(p2, p3, color, 5.0f, false);
    Debug.DrawLine(p1, p3, color, 5.0f, false);
  } // end DrawDebugExtents

  private void MapInputEventHandler(WorldMapInputEventArgs args)
  {
    if (mapPanelInputEvent != null)
    {
      mapPanelInputEvent(args);
    }
  }

  public WorldMapTrackPiece GetTrackPieceById(int trackPieceId)
  {
    GameObject retval;
    // Ids are those assigned in the last track rebuild; an unknown id returns null.
    if (_WorldMap.TrackPieceMap.TryGetValue(trackPieceId, out retval))
    {
      return retval.GetComponent<WorldMapTrackPiece>();
    }
    return null;
  } // end GetTrackPieceById

  
} // end class WorldMapPanel
