using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BaseStation;

/// <summary>The top-level WorldMap object that builds the actual track and vehicle data</summary>
class WorldMap : MonoBehaviour {

// Public Events:
  public event WorldMapInputEventHandler mapInputEvent;

// Private Members:
  private bool                                      _TrackIsComplete;
  private List<WorldTrackPieceData>                 _TrackPieceData;
  private WorldVehiclePose[]                        _VehiclePoses;
  private WorldVehicleData[]                        _VehicleData;
  private Dictionary<ulong, GameObject>             _VehicleMap;

  [SerializeField] private GameObject _StraightPiecePrefab;
  [SerializeField] private GameObject _LeftCurvePrefab; 
  [SerializeField] private GameObject _RightCurvePrefab;
  [SerializeField] private GameObject _StartPiecePrefab; 
  [SerializeField] private GameObject _JumpPiecePrefab;
  [SerializeField] private GameObject _LandingPiecePrefab; 
  [SerializeField] private GameObject _IntersectionPiecePrefab; 
  [SerializeField] private GameObject _ZoneFxPiecePrefab; 
  [SerializeField] private GameObject _ZoneFxPieceReversePrefab;
  [SerializeField] private GameObject _WorldMapVehiclePrefab;

// Public Members:
  /// <summary>This map allows other objects to lookup which track piece is responsible when selection events occur</summary>
  public Dictionary<int, GameObject> TrackPieceMap;

// Constants:
  private HashSet<Vector3> _IntersectionPositions;
  /// <summary>
  /// Meters along one straight piece; with 256 pixels per piece this sets the scalar below: 256 /
  /// 0.56 = 457.14285 pixels per meter.
  /// </summary>
  public const float TRACK_PIECE_LENGTH_METERS = 0.56f;
  /// <summary>
  /// Post-line and pre-line lengths add up to one full piece: 0.22 + 0.34 = 0.56 meters.
  /// </summary>
  public const float START_PIECE_POST_LINE_LENGTH_METERS = 0.22f;
  public const float START_PIECE_PRE_LINE_LENGTH_METERS = 0.34f;
  public const float TRACK_PIECE_LENGTH_PIXELS = 256f;
  /// <summary>
  /// Half of the 256-pixel piece length, so a piece's position is shifted from its start point to
  /// its middle along its heading.
  /// </summary>
  public const float TRACK_PIECE_POSITION_BIAS = 128f;
  /// <summary>
  /// Pixels per meter, equal to TRACK_PIECE_LENGTH_PIXELS / TRACK_PIECE_LENGTH_METERS; change the
  /// three together.
  /// </summary>
  public const float TRACK_PIECE_POSITION_SCALAR = 457.14285f;
  public const float TRACK_PIECE_IMAGE_TRANSPARENCY = 0.75f;
  /// <summary>
  /// Equals 0.28 * sqrt(2), the straight-line distance from start to end of a quarter turn of
  /// radius 0.28 m (half a piece length).
  /// </summary>
  public const float CURVE_PIECE_VECTOR_MAGNITUDE = 0.3959798f;
  /// <summary>
  /// Pi/4 radians: the chord of a 90 degree turn points 45 degrees off the entry heading.
  /// </summary>
  public const float CURVE_PIECE_THETA_OFFSET = 0.7853982f;

// Monobehavior Functions:
  /// <summary>Use this for initialization</summary>
  public void Awake()
  {
    // Created in Awake so the Update and Clear methods can run before any track or vehicle data
    // arrives.
    _VehicleMap = new Dictionary<ulong, GameObject>();
    TrackPieceMap = new Dictionary<int, GameObject>();
    _IntersectionPositions = new HashSet<Vector3>();
  }

// Public Functions:
  /// <summary>Use this to update a track with data from a WorldTrackData packet</summary>
  public void UpdateTrackData(WorldTrackData trackData)
  {
    // Vehicles are only re-shown or hidden when the completeness flag flips, not on every packet.
    if(_TrackIsComplete != trackData.trackIsComplete)
    {
      _TrackIsComplete = trackData.trackIsComplete;
      SetVehicleVisibility(trackData.trackIsComplete);  // set vehicle visibility on track change.
    }
    // Copied into a new list so later changes to the packet's array do not alter the built model.
    _TrackPieceData = new List<WorldTrackPieceData>(trackData.worldTrackPieceData);
    UpdateTrackModel();
  }

  /// <summary>Use this to update a track with data from a WorldTrackVizData packet</summary>
  public void UpdateTrackData(WorldTrackVizData trackVizData)
  {
    if(_TrackIsComplete != trackVizData.trackIsComplete)
    {
      _TrackIsComplete = trackVizData.trackIsComplete;
      SetVehicleVisibility(trackVizData.trackIsComplete); // set vehicle visibility on track change.
    }
    // The string format carries only piece order, so positions are rebuilt here by walking it from
    // the origin.
    _TrackPieceData = ParseTrackVizString(trackVizData.trackVizString);
    UpdateTrackModel();
  }

  /// <summary>Use this to update the list of available vehicles & their parameters</summary>
  public void UpdateVehicleData(WorldVehicleData[] vehicleData)
  {
    // Replacing vehicle data destroys and rebuilds every vehicle object, so existing poses are
    // lost until the next pose batch.
    _VehicleData = vehicleData;
    UpdateVehicleMap();
  }

  /// <summary>Use this to update the vehicles with a batch of new pose data. Expects the complete list of vehicles</summary>
  public void UpdateVehiclePoses(WorldVehiclePose[] vehiclePoses)
  {
    // Poses for ids not in the current vehicle map are skipped, so this must follow
    // UpdateVehicleData to have any effect.
    _VehiclePoses = vehiclePoses;
    UpdateVehicleModels();
  }

  /// <summary>Use this to set the current visibility of vehicles on the world map</summary>
  public void SetVehicleVisibility(bool setVisibility)
  {
    foreach (var kp in _VehicleMap)
    {
      kp.Value.SetActive(setVisibility);
    }
  }

  /// <summary>Use this to clear the current track</summary>
  public void ClearTrackData()
  {
    // Cleared together with the pieces so intersection de-duplication starts fresh on each
    // rebuild.
    _IntersectionPositions.Clear();
    foreach (GameObject trackPiece in TrackPieceMap.Values)
    {
      WorldMapTrackPiece trackPieceGeneric = trackPiece.GetComponent<WorldMapTrackPiece>();
      // Unsubscribed before Destroy so the handler list does not keep a reference to destroyed
      // pieces.
      trackPieceGeneric.TrackPieceInputEvent -= TrackPieceInputEventHandler;
      Destroy(trackPiece);
    }
    TrackPieceMap.Clear();
  }

  /// <summary>Use this to clear the current vehicle data</summary>
  public void ClearVehicleData()
  {
    foreach (GameObject vehicle in _VehicleMap.Values)
    {
      Destroy(vehicle);
    }
    _VehicleMap.Clear();
  }

  /// <summary>Use this to instantiate a model of the current track data</summary>
  private void UpdateTrackModel()
  {
    // The whole track is rebuilt on every update; piece ids restart at zero, so ids held elsewhere
    // refer to the new pieces.
    ClearTrackData();
    int currPieceId = 0;
    foreach (WorldTrackPieceData pieceData in _TrackPieceData)
    {
      // 1. Instantiate the track piece associated with the tracklay data
      GameObject trackPiece = null;
      switch (pieceData.trackPieceType)
      {
        case EWorldTrackPieceType.Straight:
          trackPiece  = Instantiate(_StraightPiecePrefab);
          break;
        case EWorldTrackPieceType.ZoneFx:
          trackPiece = Instantiate(_ZoneFxPiecePrefab);
          break;
        case EWorldTrackPieceType.ZoneFxReverse:
          trackPiece = Instantiate(_ZoneFxPieceReversePrefab);
          break;
        case EWorldTrackPieceType.StartPreStartingLine:
          trackPiece = Instantiate(_StartPiecePrefab);
          break;
        // No object is made here; the piece is skipped and does not advance the piece id counter.
        case EWorldTrackPieceType.StartPostStartingLine:
          // ** Start Post Starting Line und Start Pre Starting Line are two separate track pieces,
          // ** each with its own RFID. However, if the train is running in the opposite
          // ** direction, and this RFID is read first, _DO NOT_ instantiate a track piece 
          // ** here. Instead, wait for the Start Pre Starting Line RFID to be read,
          // ** which will "double-wide" the instantiated track piece. This is because
          // ** the sim does not have the ability to instantiate a 'raw' track piece.
          break;
        case EWorldTrackPieceType.CurveLeft:
          trackPiece = Instantiate(_LeftCurvePrefab);
          break;
        case EWorldTrackPieceType.CurveRight:
          trackPiece = Instantiate(_RightCurvePrefab);
          break;
        // Only the unreversed Entry_0 and Exit_0 codes produce an object; all other intersection
        // entries fall through with a null piece and are skipped.
        case EWorldTrackPieceType.Intersection:
          // Only do one intersection per set of 4.
          if (pieceData.intersectionCode == EWorldIntersectionCode.Entry_0 && !pieceData.isReversed)
          {
            trackPiece = Instantiate(_IntersectionPiecePrefab);
          }
          else if (pieceData.intersectionCode == EWorldIntersectionCode.Exit_0 && !pieceData.isReversed)
          {
            trackPiece = Instantiate(_IntersectionPiecePrefab);
          }
          break;
        case EWorldTrackPieceType.JumpLaunch:
          trackPiece = Instantiate(_JumpPiecePrefab);
          break;
        case EWorldTrackPieceType.JumpLanding:
          trackPiece = Instantiate(_LandingPiecePrefab);
          break;
      } // end switch(pieceData.trackPieceType)

      // Only do the bulk of the positional updates if there is wrapper.
      if (trackPiece != null)
      {
        // Moves the piece by half a piece length along its heading; at worldRot 0 this is +128 px
        // on x only.
        float xBias           = TRACK_PIECE_POSITION_BIAS * Mathf.Cos(pieceData.worldRot);
        float yBias           = TRACK_PIECE_POSITION_BIAS * Mathf.Sin(pieceData.worldRot);
        
        // This decides the new local position
        Vector3 newPosition = new Vector3
          (
            (pieceData.worldX * TRACK_PIECE_POSITION_SCALAR) + xBias,
            (pieceData.worldY * TRACK_PIECE_POSITION_SCALAR) + yBias,
            0.0f
          );
        // Filter out multiple intersections that may appear local identical locations
        Vector3 nextPositionToAdd;
        // Positions are rounded to whole pixels so intersection entries landing on nearly the same
        // spot are treated as one; a second hit is destroyed and gets no id.
        if (pieceData.trackPieceType == EWorldTrackPieceType.Intersection)
        {
          nextPositionToAdd = new Vector3(Mathf.Round(newPosition.x),
                                          Mathf.Round(newPosition.y),
                                          Mathf.Round(newPosition.z));
          if (!_IntersectionPositions.Add(nextPositionToAdd))
          {
            // This track piece is already taken
            Destroy(trackPiece);
            // Skips registration, so a dropped duplicate does not consume a piece id.
            continue;
          }
        }
          
        // Use this to import molded track pieces
        Vector3 newEuler = new Vector3
        (
          0.0f,
          0.0f,
          57.29578f * pieceData.worldRot
        );

        // This sets the pieces _under_ the world map piece
        trackPiece.transform.SetParent(transform);
        // First sibling draws first, so pieces sit beneath the vehicles, which are added as last
        // siblings.
        trackPiece.transform.SetAsFirstSibling();
                
        // Set the new scale, rotation, and position in one shot
        trackPiece.transform.localScale    = Vector3.one;
        // 57.29578 converts radians to degrees, e.g. pi/2 rad gives 90 degrees about z.
        trackPiece.transform.localEulerAngles = newEuler;
        trackPiece.transform.localPosition = newPosition;

        //Change the transparency of the OverdriveImage
        OverdriveImage overdriveImage = trackPiece.GetComponentInChildren<OverdriveImage>();
        // Requires an OverdriveImage somewhere under each prefab; only alpha is changed, the tint
        // stays.
        Color pieceColor = overdriveImage.color;
        pieceColor.a = TRACK_PIECE_IMAGE_TRANSPARENCY;
        overdriveImage.color = pieceColor;
        
        // Register the new track piece
        TrackPieceMap.Add(currPieceId, trackPiece);

        // Obtain reference to said piece, and initialize it
        WorldMapTrackPiece trackPieceGeneric = trackPiece.GetComponent<WorldMapTrackPiece>();
        trackPieceGeneric.PieceId = currPieceId;
        trackPieceGeneric.Scalar = TRACK_PIECE_POSITION_SCALAR;
        trackPieceGeneric.Bias = TRACK_PIECE_POSITION_BIAS;
        trackPieceGeneric.TrackPieceInputEvent += TrackPieceInputEventHandler;
        trackPieceGeneric.TrackPieceType = pieceData.trackPieceType;

        // Update the counter 
        if (pieceData.trackPieceType == EWorldTrackPieceType.StartPreStartingLine)
        {
          // A start pre-line piece is drawn double wide and stands for the post-line piece too, so
          // it takes two ids, e.g. ids 3 and 4, and the next piece gets 5.
          ++currPieceId;
        }

        // Only pieces that were actually instantiated advance the id, so ids count drawn pieces,
        // not entries in the data.
        ++currPieceId;
      }

    } // end foreach(pieceData in _TrackLayData)
  }

  /// <summary>Use this to update any current vehicle on the world map</summary>
  private void UpdateVehicleMap()
  {
    // A duplicate mfgId in the incoming array makes Dictionary.Add throw, leaving the rest of the
    // vehicles unbuilt.
    ClearVehicleData();
    foreach (WorldVehicleData vid in _VehicleData)
    {
      // 1. Instantiate the vehicle
      GameObject vehicle = Instantiate(_WorldMapVehiclePrefab);

      // Set the transform
      vehicle.transform.SetParent(transform);
      // Last sibling draws on top of every track piece.
      vehicle.transform.SetAsLastSibling();
      vehicle.transform.localScale      = Vector3.one;
      vehicle.transform.localPosition   = Vector3.zero;
      vehicle.transform.localEulerAngles= Vector3.zero;

      // Update the vehicle's data
      WorldMapVehicle vehicleComponent = vehicle.GetComponent<WorldMapVehicle>();
      vehicleComponent.SetVehicleData(vid);


      // Register the new vehicle
      _VehicleMap.Add(vid.mfgId, vehicle);

    } // end foreach(vid in _VechicleData)
    // New vehicles follow the current completeness flag, so they stay hidden while the track is
    // incomplete.
    SetVehicleVisibility(_TrackIsComplete);
  }

  /// <summary>Use this to update any current vehicle on the world map</summary>
  private void UpdateVehicleModels()
  {
    // Do nothing if there are no vehicles
    if (_VehicleMap.Count == 0)
    {
      // Avoids walking a pose batch when no vehicle objects exist to move.
      return;
    }

    // Update each pose
    foreach (WorldVehiclePose poseData in _VehiclePoses)
    {
      GameObject vehicle;
      bool exist = _VehicleMap.TryGetValue(poseData.mfgId, out vehicle);
      if (!exist)
      {
        // Poses for vehicles not known from the parameter data are ignored.
        continue;
      }
      
      // Update the vehicle
      WorldMapVehicle vehicleComponent = vehicle.GetComponent<WorldMapVehicle>();
      vehicleComponent.UpdatePose(poseData);

      // Update the vehicle's transform
      vehicle.transform.localPosition = new Vector3
      (
        poseData.worldX * TRACK_PIECE_POSITION_SCALAR,
        poseData.worldY * TRACK_PIECE_POSITION_SCALAR,
        0.0f
      );
      // Vehicle positions get no bias, unlike track pieces, since a pose is already the vehicle's
      // own point.
      vehicle.transform.localEulerAngles = new Vector3
      (
        0.0f,
        0.0f,
        57.29578f * poseData.worldRot_rad
      );
    } // end foreach(vid in _VechicleData)
  }

  /// <summary>
  /// Walks the string piece by piece, each starting where the previous ended. Example: "SL" puts S
  /// at (0,0) heading 0, then L at (0.56,0) heading 0; after L the heading becomes pi/2.
  /// </summary>
  private List<WorldTrackPieceData> ParseTrackVizString(string trackVizString)
  {
    // temporary WorldTrackPieceData prefab character is track piece type
    EWorldTrackPieceType trackType = EWorldTrackPieceType.Straight;

    // Generated list
    List<WorldTrackPieceData> trackData = new List<WorldTrackPieceData>();

    // First track data instance is at origin
    float xPos   = 0.0f;
    // Meters, in the same frame as pose data, so the same scalar maps both to pixels.
    float yPos   = 0.0f;
    float rotRad = 0.0f;

    // pos/rot deltas below are used to produce the list
    float xPosD   = 0.0f;
    // Deltas from the current character are applied after the piece is recorded, so each piece
    // stores its own start point.
    float yPosD   = 0.0f;
    float rotRadD = 0.0f;

    // convert to upper-case (just in case), iterate over each character in the trackvizstring
    string capitalizedStr = trackVizString.ToUpper();
    // Upper-casing makes lower-case identifiers parse the same as upper-case ones.
    foreach (var chr in capitalizedStr)
    {
      switch (chr)
      {
        // BEGIN: StartPostStartingLine
        case 'B':
          trackType = EWorldTrackPieceType.StartPostStartingLine;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD   = START_PIECE_POST_LINE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD   = START_PIECE_POST_LINE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD = 0.0f;
          break;
        // END: StartPostStartingLine
          
        // BEGIN: StartPreStartingLine
        case 'E':
          trackType = EWorldTrackPieceType.StartPreStartingLine;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD   = START_PIECE_PRE_LINE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD   = START_PIECE_PRE_LINE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD = 0.0f;
          break;
        // END: StartPreStartingLine

        // BEGIN: Straight Track Piece
        case 'S':
          trackType = EWorldTrackPieceType.Straight;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD   = 0.0f;
          break;
        // END: Straight Track Piece
          
        // BEGIN: ZoneFx
        case 'Z':
          trackType = EWorldTrackPieceType.ZoneFx;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD = 0.0f;
          break;
        // END: ZoneFx

        // BEGIN: ZoneFxReverse
        case 'W':
          trackType = EWorldTrackPieceType.ZoneFxReverse;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD = 0.0f;
          break;
        // END: ZoneFxReverse
          
        // BEGIN: Curve Right
        case 'R':
          trackType = EWorldTrackPieceType.CurveRight;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = CURVE_PIECE_VECTOR_MAGNITUDE * Mathf.Cos(rotRad - CURVE_PIECE_THETA_OFFSET);
          yPosD     = CURVE_PIECE_VECTOR_MAGNITUDE * Mathf.Sin(rotRad - CURVE_PIECE_THETA_OFFSET);
          rotRadD   = -Mathf.PI/2.0f; // 90 degrees of rotation
          break;
        // END: Curve Right

        // BEGIN: Curve Left
        case 'L':
          trackType = EWorldTrackPieceType.CurveLeft;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = CURVE_PIECE_VECTOR_MAGNITUDE * Mathf.Cos(rotRad + CURVE_PIECE_THETA_OFFSET);
          yPosD     = CURVE_PIECE_VECTOR_MAGNITUDE * Mathf.Sin(rotRad + CURVE_PIECE_THETA_OFFSET);
          rotRadD   = Mathf.PI/2.0f; // 90 degrees of rotation
          break;
        // END: Curve Left

        // BEGIN: Intersection
        case 'I':
          trackType = EWorldTrackPieceType.Intersection;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD   = 0.0f;
          break;
        // END: Intersection
          
        // BEGIN: Jump Start
        case 'H':
        // Four characters map to the same launch piece; the map does not distinguish them.
        case 'J':
        case 'M':
        case 'N':
          trackType = EWorldTrackPieceType.JumpLaunch;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD   = 0.0f;
              break;
        // END: Jump Start
          
        // BEGIN: Jump Air
        case 'K':
        // Four characters map to the same landing piece.
        case 'O':
        case 'P':
        case 'U':
          trackType = EWorldTrackPieceType.JumpLanding;
          // Note: Offsets use worldRot _before_ it is updated by the if-else block below
          xPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Cos(rotRad);
          yPosD     = TRACK_PIECE_LENGTH_METERS * Mathf.Sin(rotRad);
          rotRadD   = 0.0f;
          break;
        // END: Jump Air
          
        // BEGIN: Terminator
        case '*':
          // The terminator adds no piece and leaves position and heading as they were; characters
          // after it are still parsed.
          trackType = EWorldTrackPieceType.InvalidPieceType;
          break;
        // END: Terminator

        // Unrecognized track piece identifiers that should not be ignored
        default:
          // Unknown characters are logged and skipped without moving the position, so later pieces
          // shift back by the missing piece.
          trackType = EWorldTrackPieceType.InvalidPieceType;
          DAS.Error("WorldMap.UnrecognizedTrackPieceType", string.Format("Unrecognized track piece identifier: {0}", chr));
          break;
      } // end switch(chr)

      // Update the position and rotation for the first iteration
      // Each successive iteration will set a position via rotation and a preexisting position
      if (trackType != EWorldTrackPieceType.InvalidPieceType)
      {
        WorldTrackPieceData newTrackPiece = new WorldTrackPieceData();
        newTrackPiece.trackPieceType = trackType;
        // Intersections will all be identical due to the Track Viz String Format
        if (trackType == EWorldTrackPieceType.Intersection)
        {
          // Every intersection is marked Entry_0 and unreversed, so each one qualifies to be drawn
          // and the rounded-position check removes overlaps.
          newTrackPiece.intersectionCode = EWorldIntersectionCode.Entry_0;
        }
        newTrackPiece.worldX = xPos;
        newTrackPiece.worldY = yPos;
        newTrackPiece.worldRot = rotRad;
        xPos += xPosD;
        yPos += yPosD;
        // The heading is not wrapped, so it keeps growing past 2 pi on looping tracks; sin and cos
        // give the same result.
        rotRad += rotRadD;
        trackData.Add(newTrackPiece);

        DAS.Info("POSITION :", chr + " [ " + newTrackPiece.worldX + " , " + newTrackPiece.worldY + " ] rotat_rad = " + rotRad);
      }

    } // end foreach (chr in trackVizString)

    // An empty or all-invalid string yields an empty list, which clears the map.
    return trackData;
  }

  private void TrackPieceInputEventHandler(WorldMapInputEventArgs args)
  {
    // Null check covers the case where no listener has subscribed.
    if (mapInputEvent != null)
    {
      mapInputEvent(args);
    }
  }

} // end class WorldMap
