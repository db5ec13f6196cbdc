using UnityEngine;
using static Cyvavio.ApplicationServices;

/// <summary>
/// Panel that asks the base station for track and vehicle data, caches each reply, and forwards it
/// to a WorldMap instance that it fits to its own RectTransform.
/// </summary>
public class sb_FTUE_WorldMap_Panel : MonoBehaviour {

  #region MemberVariables

  /// <summary>
  /// Raised whenever the child WorldMap raises mapInputEvent, passing the same args through
  /// unchanged.
  /// </summary>
  public event WorldMapInputEventHandler mapPanelInputEvent;

#pragma warning disable 414


  [SerializeField]
  bool _DisplayDebugFrames = false;

  // if true, requests world data broadcasts while enabled (in OnEnable) and stops them in OnDisable
  [SerializeField]
  bool _RequestBroadcastOnEnable = false;

  // if true, requests the track viz string in OnEnable
  [SerializeField]
  bool _RequestTrackVizStringOnEnable = false;

  [SerializeField]
  GameObject _WorldMapPrefab;
#pragma warning restore 414

  // runtime references to map UI components
  GameObject _WorldMapGO;
  WorldMap _WorldMap;
  bool _MapInitialized = false;

  // stored data from BaseStation messages
  BaseStation.WorldVehicleData[] _VehicleData;
  BaseStation.WorldVehiclePose[] _VehiclePoses;
  BaseStation.WorldTrackVizData _TrackVizData;

  // flags for when a given message type has been receieved
  bool _VehicleDataIsDirty = false;
  bool _VehiclePosesIsDirty = false;
  bool _TrackVizDataIsDirty = false;

  /// <summary>
  /// Set only after track data reaches the map, so the costly fit runs at most once per frame and
  /// only when the layout changed.
  /// </summary>
  bool _ScaleMapOnLateUpdate = false;

  /// <summary>
  /// Half a track piece in map units. Extents are grown by this times the map scale so that the
  /// bounds reach the outer edge of the pieces, not their centres.
  /// </summary>
  public const float TRACK_PIECE_HALF_WIDTH = 128.0f;

  /// <summary>
  /// Broadcast period asked of the base station. At 33 ms that is about 30 updates a second.
  /// </summary>
  public const ushort WORLD_BROADCAST_INTERVAL_MS = 33;

#endregion

#region MonoBehaviour

/// <summary>
/// Callbacks are registered before any request goes out, so that replies to these requests are not
/// missed.
/// </summary>
protected virtual void OnEnable() {
    RegisterEventCallbacks();

    // ask robot for track layout
    if (_RequestTrackVizStringOnEnable) {
      RequestTrackVizString();
    }

    // need to request all world data in diagset view
    if (_RequestBroadcastOnEnable) {
      RequestWorldDataBroadcast();
    }

    // Vehicle parameters are requested on every enable, whatever the two flags are set to.
    RequestVehicleData();

    // CreateMap returns early once the map exists, so enabling again reuses the same map.
    CreateMap();
  }

  protected virtual void OnDisable() {
    UnRegisterEventCallbacks();

    // Stops the broadcast only if this panel started it, which keeps start and stop paired.
    if (_RequestBroadcastOnEnable) {
      ReleaseWorldDataBroadcast();
    }
  }

  /// <summary>
  /// Catches dirty data that arrived before the map existed. ReceiveBsMessageEvent already applies
  /// it at once when it can.
  /// </summary>
  private void Update() {
    // update any data for which a new message has been recieved
    if (_TrackVizDataIsDirty || _VehicleDataIsDirty || _VehiclePosesIsDirty) {
      UpdateWorldMap();
    }
  }

  void LateUpdate() {
    // format map if it was updated
    if (_ScaleMapOnLateUpdate) {
      TransformWorldMap();
      _ScaleMapOnLateUpdate = false;
    }
  }

  #endregion

  #region MapManagement

  /// <summary>
  /// initialize map GameObjects and subscribe to map events
  /// </summary>
  private void CreateMap() {
    // Guards against a second instantiate and a second subscription when the panel is disabled and
    // enabled again.
    if (_MapInitialized) {
      return;
    }

    _WorldMapGO = Instantiate(_WorldMapPrefab);
    _WorldMap = _WorldMapGO.GetComponent<WorldMap>();

    // Parents the map to this panel and resets its local offset and scale, so the extent maths
    // below works in this panel's local space.
    _WorldMapGO.transform.SetParent(transform);
    _WorldMapGO.transform.localPosition = Vector3.zero;
    _WorldMapGO.transform.localScale = Vector3.one;

    _WorldMap.mapInputEvent += new WorldMapInputEventHandler(this.MapInputEventHandler);

    _MapInitialized = true;
  }

  #endregion

  #region BaseStationMessageHandling

  private void RegisterEventCallbacks() {
    GameService.OnBsMessageReceived += this.ReceiveBsMessageEvent;
  }

  private void UnRegisterEventCallbacks() {
    GameService.OnBsMessageReceived -= this.ReceiveBsMessageEvent;
  }

  /// <summary>
  /// Asks for a formatted string of track types (i.e "SCsFSCcCScScsFSCcCScFSCcCScScS")
  /// </summary>
  protected void RequestTrackVizString() {
    var data = new BaseStation.WorldDataRequest();
    data.requestType = BaseStation.EWorldDataRequestType.TrackVizStringRequest;

    var message = new BaseStation.WorldMessage();
    message.messageContents.dataRequest = data;

    var content = new BaseStation.BsMessageContents();
    content.worldMessage = message;

    GameService.SendBsMessage(content);
  }

  /// <summary>
  /// Asks for launch parameters for each known vehicle (ie commands robots to run launch procedure)
  /// </summary>
  protected void RequestVehicleData() {
    var data = new BaseStation.WorldDataRequest();
    data.requestType = BaseStation.EWorldDataRequestType.VehicleParameterRequest;

    var message = new BaseStation.WorldMessage();
    message.messageContents.dataRequest = data;

    var content = new BaseStation.BsMessageContents();
    content.worldMessage = message;

    GameService.SendBsMessage(content);
  }

  /// <summary>
  /// Asks for all world data (ie all robots and all track pieces)
  /// </summary>
  protected void RequestWorldDataBroadcast() {
    var data = new BaseStation.WorldDataRequest();
    data.requestType = BaseStation.EWorldDataRequestType.BroadcastRequest;
    data.broadcastRequest.interval_ms = WORLD_BROADCAST_INTERVAL_MS;

    var message = new BaseStation.WorldMessage();
    message.messageContents.dataRequest = data;

    var content = new BaseStation.BsMessageContents();
    content.worldMessage = message;

    GameService.SendBsMessage(content);
  }

  /// <summary>
  ///  Stop requesting world data
  /// </summary>
  protected void ReleaseWorldDataBroadcast() {
    var data = new BaseStation.WorldDataRequest();
    data.requestType = BaseStation.EWorldDataRequestType.StopBroadcastRequest;

    var message = new BaseStation.WorldMessage();
    message.messageContents.dataRequest = data;

    var content = new BaseStation.BsMessageContents();
    content.worldMessage = message;

    GameService.SendBsMessage(content);
  }

  /// <summary>
  /// Unpack BaseStation messages we recieve from the game service
  /// </summary>
  /// <param name="msgContents"> Message data (oneOf poses, tvd, data request, etc). </param>
  protected virtual void ReceiveBsMessageEvent(BaseStation.BsMessageContents msgContents) {
    // Only world messages are read. Other tags are ignored and do not trigger a map update.
    var tag = msgContents.GetTag();
    if (tag == (BaseStation.BsMessageContents.Tag.worldMessage)) {
      BaseStation.WorldMessage worldMsg = msgContents.worldMessage;
      switch (worldMsg.messageContents.GetTag()) {
        case (BaseStation.WorldMessageContents.Tag.worldVehiclePoses): {
            _VehiclePoses = worldMsg.messageContents.worldVehiclePoses.worldVehiclePoses;
            _VehiclePosesIsDirty = true;
          }
          break;
        case (BaseStation.WorldMessageContents.Tag.worldVehicleParams): {
            _VehicleData = worldMsg.messageContents.worldVehicleParams.worldVehicleData;
            _VehicleDataIsDirty = true;
          }
          break;
        case (BaseStation.WorldMessageContents.Tag.WorldTrackVizData): {
            _TrackVizData = worldMsg.messageContents.WorldTrackVizData;
            _TrackVizDataIsDirty = true;
          }
          break;
      }
      // Runs for every world message, including tags the switch does not handle. With no dirty
      // flag set, nothing changes.
      UpdateWorldMap();
    }
  }

  /// <summary>
  /// update the world map p.r.i.o.r.i.t.i.z.i.n.g the order we do so
  /// </summary>
  private void UpdateWorldMap() {
    // If the map does not exist yet, the dirty flags stay set and Update retries later.
    if (_WorldMap != null) {
      // Vehicle data is pushed before poses and track data, and each flag is cleared only once its
      // data has been handed over.
      if (_VehicleDataIsDirty) {
        _WorldMap.UpdateVehicleData(_VehicleData);
        _VehicleDataIsDirty = false;
      }

      if (_VehiclePosesIsDirty) {
        _WorldMap.UpdateVehiclePoses(_VehiclePoses);
        _VehiclePosesIsDirty = false;
      }

      if (_TrackVizDataIsDirty) {
        _WorldMap.UpdateTrackData(_TrackVizData);
        _TrackVizDataIsDirty = false;

        _ScaleMapOnLateUpdate = true;         //< Only scale the map on track data updates; don't need to do the transformation that often
      }
    }
  }

  #endregion

  #region Utilities

  /// <summary>
  /// Resets the transform, rotates the map to match the parent's orientation, scales it to 0.7,
  /// then centres it. Each step depends on extents measured after the step before it.
  /// </summary>
  public void TransformWorldMap() {
    // undo any previous transformations before calculating new extents
    _WorldMapGO.transform.localScale = Vector3.one;
    _WorldMapGO.transform.localPosition = Vector3.zero;
    _WorldMapGO.transform.localEulerAngles = Vector3.zero;

    WorldMapExtents extents = new WorldMapExtents();
    GetLocalMapExtents(ref extents);

    if (_DisplayDebugFrames) {
      DrawDebugExtents(extents, Color.red);
    }

    float parentWidth = (transform as RectTransform).sizeDelta.x;
    float parentHeight = (transform as RectTransform).sizeDelta.y;

    // rotate map 90 degrees if layout would otherwise require us to scale the map down to fit parent element
    if (((extents.xDim >= extents.yDim) && (parentWidth < parentHeight))
        || ((extents.xDim < extents.yDim) && (parentWidth >= parentHeight))) {
      _WorldMapGO.transform.localEulerAngles += new Vector3(0.0f, 0.0f, 90.0f);

      // swap xDim / yDim to reflect new extents across the correct axes
      float temp = extents.xDim;
      extents.xDim = extents.yDim;
      extents.yDim = temp;
    }

    {
      // A fixed scale of 0.7 is always applied. The map is not scaled to the parent's size.
      float scale = 0.7f;
      _WorldMapGO.transform.localScale *= scale;
      // Extents are measured again after scaling, because centring has to use the scaled
      // positions.
      GetLocalMapExtents(ref extents);

      if (_DisplayDebugFrames) {
        DrawDebugExtents(extents, Color.yellow);
      }

      // center the map on the parent element (after being scaled down if necessary - extents are based on the map after it has been scaled)
      _WorldMapGO.transform.localPosition -= new Vector3(extents.xCenter, extents.yCenter, 0.0f);

      if (_DisplayDebugFrames) {
        GetLocalMapExtents(ref extents);
        DrawDebugExtents(extents, Color.green);
      }
    }
  }

  /// <summary>
  /// Calculates local geometric extents of the map in coordinates local to the anchor parent element
  /// </summary>
  /// <param name="extents"> output WorldMapExtents, as described below. </param>
  private void GetLocalMapExtents(ref WorldMapExtents extents) {
    // Bounds start at 0, so the origin is always inside them. With no pieces, the extents are just
    // the half-width padding around 0.
    extents.xMin = 0;
    extents.yMin = 0;
    extents.xMax = 0;
    extents.yMax = 0;

    // scan track pieces to find map extents
    foreach (var trackPiece in _WorldMap.TrackPieceMap.Values) {
      Vector3 relPiecePos = transform.InverseTransformPoint(trackPiece.transform.position);
      // The else-if is safe here: with bounds starting at 0, a value above max can never also be
      // below min.
      if (relPiecePos.x > extents.xMax)
        extents.xMax = relPiecePos.x;
      else if (relPiecePos.x < extents.xMin)
        extents.xMin = relPiecePos.x;
      if (relPiecePos.y > extents.yMax)
        extents.yMax = relPiecePos.y;
      else if (relPiecePos.y < extents.yMin)
        extents.yMin = relPiecePos.y;
    }


    {
      // Assumes the scale is uniform and only reads x. This is 1 on the first pass and 0.7 after
      // scaling, which shrinks the padding to match.
      float ltwScaleFactor = _WorldMapGO.transform.localScale.x;
      // adjust extents so that they define border of visible track pieces
      extents.xMin -= TRACK_PIECE_HALF_WIDTH * ltwScaleFactor;
      extents.yMin -= TRACK_PIECE_HALF_WIDTH * ltwScaleFactor;

      extents.xMax += TRACK_PIECE_HALF_WIDTH * ltwScaleFactor;
      extents.yMax += TRACK_PIECE_HALF_WIDTH * ltwScaleFactor;

      extents.xDim = extents.xMax - extents.xMin;
      extents.yDim = extents.yMax - extents.yMin;

      // Example: xMin -200 and xMax 600 give a centre of 200, so the map is shifted 200 to the
      // left.
      extents.xCenter = (extents.xMax + extents.xMin) / 2;
      extents.yCenter = (extents.yMax + extents.yMin) / 2;

    }
  }

  private void DrawDebugExtents(WorldMapExtents extents, Color color) {
    Vector3 topLeft = transform.TransformPoint(new Vector3(extents.xMin, extents.yMin, 0.0f));
    Vector3 topRight = transform.TransformPoint(new Vector3(extents.xMax, extents.yMin, 0.0f));
    Vector3 botLeft = transform.TransformPoint(new Vector3(extents.xMin, extents.yMax, 0.0f));
    Vector3 botRight = transform.TransformPoint(new Vector3(extents.xMax, extents.yMax, 0.0f));
    // Each line stays on screen for 5 seconds, so the red, yellow and green frames from one fit
    // can be compared.
    Debug.DrawLine(topLeft, botLeft, color, 5.0f);
    Debug.DrawLine(topLeft, topRight, color, 5.0f);
    Debug.DrawLine(botLeft, botRight, color, 5.0f);
    Debug.DrawLine(topRight, botRight, color, 5.0f);
  }

  private void MapInputEventHandler(WorldMapInputEventArgs args) {
    if (mapPanelInputEvent != null) {
      mapPanelInputEvent(args);
    }
  }

  /// <summary>
  /// return a track piece object from the world map given id
  /// </summary>
  public WorldMapTrackPiece GetTrackPieceById(int trackPieceId) {
    GameObject trackPieceGO = null;
    // Returns null for an unknown id instead of throwing.
    if (_WorldMap.TrackPieceMap.TryGetValue(trackPieceId, out trackPieceGO)) {
      return trackPieceGO.GetComponent<WorldMapTrackPiece>();
    } else {
      return null;
    }
  }

  #endregion

}
