/*
 * Holds one SDK message payload together with a one-byte tag that names its kind, and turns it
 * into bytes and back. A caller fills the union through a typed setter, through Initialize, or
 * through a constructor that unpacks. Each of these paths writes _tag and _state, and the typed
 * getters check _tag before they cast _state. Pack writes the tag byte and then lets the payload
 * pack itself. Unpack reads the tag byte and passes the same reader to that payload's reader
 * constructor. Size predicts how many bytes Pack will emit, and equality and hashing compare the
 * tag first and then the payload.
 */
namespace BaseStation {
  /// <summary>
  /// Tagged union holding at most one SDK command or reply. _tag records which property may be
  /// read, and _state holds the payload as an object. Every setter and Initialize updates both
  /// together so that they stay in step.
  /// </summary>
  public class SdkMessageContents {
    /// <summary>
    /// Starts empty, with the tag set to INVALID and the state set to null. Every typed getter
    /// throws until a member is assigned.
    /// </summary>
    public SdkMessageContents() { }
    /// <summary>
    /// Reads the whole message from the stream at construction; see Unpack for the byte layout.
    /// </summary>
    public SdkMessageContents(System.IO.Stream stream) { Unpack(stream); }
    /// <summary>
    /// Works like the stream constructor, but reads from a reader the caller already holds, so
    /// several messages can be read one after another from one reader. On an exhausted stream the
    /// first ReadByte throws EndOfStreamException, and construction fails before any member is set.
    /// </summary>
    public SdkMessageContents(System.IO.BinaryReader reader) { Unpack(reader); }
    /// <summary>
    /// The numeric values are the tag bytes used on the wire. Renumbering an entry changes how
    /// existing packed messages are read.
    /// </summary>
    public enum Tag {
      /// <summary>
      /// A message whose first byte is 0 is read as an SdkError payload. The switches in Unpack,
      /// Pack and Size all key on these numbers, so each entry here must match its case label in
      /// all three.
      /// </summary>
      errorMessage = 0,
      notification = 1,
      trackPosRequest = 2,
      trackPosResponse = 3,
      changeSpeed = 4,
      changeLane = 5,
      turn180 = 6,
      setDrivingDirIntent = 7,
      setTopLightsRGB = 8,
      setTopLights = 9,
      setGunLights = 10,
      setTailLights = 11,
      /// <summary>
      /// setLights is a separate member from the top, gun and tail light members at 8 through 11,
      /// and it has its own payload type and tag byte.
      /// </summary>
      setLights = 12,
      runPlaybackSeqOnce = 13,
      loadPlaybackSeq = 14,
      loadLoopingPlaybackSeq = 15,
      playbackSeqLoaded = 16,
      runPlaybackSeq = 17,
      stopPlaybackSeq = 18,
      unloadPlaybackSeq = 19,
      dataRequest = 20,
      sequenceName = 21,
      createScript = 22,
      deleteScript = 23,
      runScript = 24,
      /// <summary>
      /// 25 is the highest listed value. A new kind needs a number no higher than 254, because Pack
      /// casts the tag to a byte and 255 is taken by INVALID. It also needs a property, an
      /// Initialize branch, and cases in Unpack, Pack and Size.
      /// </summary>
      stopScript = 25,
      /// <summary>
      /// Marks an empty union. Setting any member to null, or calling Initialize with an unlisted
      /// type, returns the union to this value.
      /// </summary>
      INVALID = 255
    };

    /// <summary>
    /// Holds the payload boxed as object, and the typed getters cast it back to the type that goes
    /// with _tag. The setters and the final branch of Initialize set it to null whenever they set
    /// the tag to INVALID.
    /// </summary>
    private object _state;
    /// <summary>
    /// Starts as INVALID, so a newly built union reports no member, packs as the single byte 255
    /// and has a Size of 1.
    /// </summary>
    private Tag _tag = Tag.INVALID;

    /// <summary>
    /// Check this before reading a typed property, because a property whose tag is not current
    /// throws.
    /// </summary>
    public Tag GetTag() { return _tag; }
    /// <summary>
    /// Returns the payload as object with no tag check. On a newly built union this is null, and
    /// the caller must cast the result to the type that GetTag names.
    /// </summary>
    public object GetState() { return _state; }

    /// <summary>
    /// Every member property below has this shape: the getter checks _tag and casts _state, and the
    /// setter derives the tag from whether the value is null. The union holds only one member at a
    /// time, so assigning any member replaces whatever was stored before, whatever its kind.
    /// </summary>
    public SdkError errorMessage {
      // Reads succeed only when this member is the one stored. Reading any other member, or
      // reading an empty union, throws InvalidOperationException.
      get {
        // Comparing against the tag rather than testing the payload's runtime type is what makes
        // the tag the single source of truth for which getter may be used.
        if (_tag != Tag.errorMessage)
          throw new System.InvalidOperationException(
              "Cannot access union member \"errorMessage\" when a value of type " +
              _tag + " is stored.");
        // The cast cannot fail on type, because this tag is only set by this setter, by Unpack
        // through this setter, or by Initialize<SdkError>. Each of these stores an SdkError or
        // null. It returns null only when Initialize<SdkError>(null) stored a null payload under
        // this tag.
        return (SdkError)_state;
      }
      set {
        // Assigning null clears the union to INVALID instead of storing a null payload under this
        // tag.
        _tag = (value != null) ? Tag.errorMessage : Tag.INVALID;
        // With a null value, _state becomes null at the same time the tag becomes INVALID, so the
        // union no longer refers to the old payload.
        _state = value;
      }
    }

    /// <summary>
    /// Uses tag byte 1 with an SdkNotification payload, and follows the same getter and setter
    /// rules as errorMessage.
    /// </summary>
    public SdkNotification notification {
      get {
        if (_tag != Tag.notification)
          throw new System.InvalidOperationException(
              "Cannot access union member \"notification\" when a value of type " +
              _tag + " is stored.");
        return (SdkNotification)_state;
      }
      set {
        _tag = (value != null) ? Tag.notification : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Uses tag byte 2. trackPosRequest and trackPosResponse are separate members, so a union that
    /// holds one of them throws when the other is read.
    /// </summary>
    public SdkTrackPositionRequest trackPosRequest {
      get {
        if (_tag != Tag.trackPosRequest)
          throw new System.InvalidOperationException(
              "Cannot access union member \"trackPosRequest\" when a value of type " +
              _tag + " is stored.");
        return (SdkTrackPositionRequest)_state;
      }
      set {
        _tag = (value != null) ? Tag.trackPosRequest : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Uses tag byte 3. Unpack reads it back with the SdkTrackPositionResponse reader constructor.
    /// </summary>
    public SdkTrackPositionResponse trackPosResponse {
      get {
        if (_tag != Tag.trackPosResponse)
          throw new System.InvalidOperationException(
              "Cannot access union member \"trackPosResponse\" when a value of type " +
              _tag + " is stored.");
        return (SdkTrackPositionResponse)_state;
      }
      set {
        _tag = (value != null) ? Tag.trackPosResponse : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Uses tag byte 4 with an SdkChangeSpeed payload. Assigning it discards any lane, turn or
    /// light command held before.
    /// </summary>
    public SdkChangeSpeed changeSpeed {
      get {
        if (_tag != Tag.changeSpeed)
          throw new System.InvalidOperationException(
              "Cannot access union member \"changeSpeed\" when a value of type " +
              _tag + " is stored.");
        return (SdkChangeSpeed)_state;
      }
      set {
        _tag = (value != null) ? Tag.changeSpeed : Tag.INVALID;
        _state = value;
      }
    }

    public SdkChangeLane changeLane {
      get {
        if (_tag != Tag.changeLane)
          throw new System.InvalidOperationException(
              "Cannot access union member \"changeLane\" when a value of type " +
              _tag + " is stored.");
        return (SdkChangeLane)_state;
      }
      set {
        _tag = (value != null) ? Tag.changeLane : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The member name turn180 differs from its payload type name SdkTurn180Command. Initialize
    /// maps that type to this tag, which is byte 6.
    /// </summary>
    public SdkTurn180Command turn180 {
      get {
        if (_tag != Tag.turn180)
          throw new System.InvalidOperationException(
              "Cannot access union member \"turn180\" when a value of type " +
              _tag + " is stored.");
        return (SdkTurn180Command)_state;
      }
      set {
        _tag = (value != null) ? Tag.turn180 : Tag.INVALID;
        _state = value;
      }
    }

    public SdkSetDrivingDirIntent setDrivingDirIntent {
      get {
        if (_tag != Tag.setDrivingDirIntent)
          throw new System.InvalidOperationException(
              "Cannot access union member \"setDrivingDirIntent\" when a value of type " +
              _tag + " is stored.");
        return (SdkSetDrivingDirIntent)_state;
      }
      set {
        _tag = (value != null) ? Tag.setDrivingDirIntent : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// setTopLightsRGB (8) and setTopLights (9) are distinct members with distinct payload types,
    /// so a union holding one throws when the other is read.
    /// </summary>
    public SdkSetTopLightsRGB setTopLightsRGB {
      get {
        if (_tag != Tag.setTopLightsRGB)
          throw new System.InvalidOperationException(
              "Cannot access union member \"setTopLightsRGB\" when a value of type " +
              _tag + " is stored.");
        return (SdkSetTopLightsRGB)_state;
      }
      set {
        _tag = (value != null) ? Tag.setTopLightsRGB : Tag.INVALID;
        _state = value;
      }
    }

    public SdkSetTopLights setTopLights {
      get {
        if (_tag != Tag.setTopLights)
          throw new System.InvalidOperationException(
              "Cannot access union member \"setTopLights\" when a value of type " +
              _tag + " is stored.");
        return (SdkSetTopLights)_state;
      }
      set {
        _tag = (value != null) ? Tag.setTopLights : Tag.INVALID;
        _state = value;
      }
    }

    public SdkSetGunLights setGunLights {
      get {
        if (_tag != Tag.setGunLights)
          throw new System.InvalidOperationException(
              "Cannot access union member \"setGunLights\" when a value of type " +
              _tag + " is stored.");
        return (SdkSetGunLights)_state;
      }
      set {
        _tag = (value != null) ? Tag.setGunLights : Tag.INVALID;
        _state = value;
      }
    }

    public SdkSetTailLights setTailLights {
      get {
        if (_tag != Tag.setTailLights)
          throw new System.InvalidOperationException(
              "Cannot access union member \"setTailLights\" when a value of type " +
              _tag + " is stored.");
        return (SdkSetTailLights)_state;
      }
      set {
        _tag = (value != null) ? Tag.setTailLights : Tag.INVALID;
        _state = value;
      }
    }

    public SdkSetLights setLights {
      get {
        if (_tag != Tag.setLights)
          throw new System.InvalidOperationException(
              "Cannot access union member \"setLights\" when a value of type " +
              _tag + " is stored.");
        return (SdkSetLights)_state;
      }
      set {
        _tag = (value != null) ? Tag.setLights : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Uses tag byte 13. The playback-sequence members take the consecutive bytes 13 through 19.
    /// </summary>
    public SdkRunPlaybackSeqOnce runPlaybackSeqOnce {
      get {
        if (_tag != Tag.runPlaybackSeqOnce)
          throw new System.InvalidOperationException(
              "Cannot access union member \"runPlaybackSeqOnce\" when a value of type " +
              _tag + " is stored.");
        return (SdkRunPlaybackSeqOnce)_state;
      }
      set {
        _tag = (value != null) ? Tag.runPlaybackSeqOnce : Tag.INVALID;
        _state = value;
      }
    }

    public SdkLoadPlaybackSeq loadPlaybackSeq {
      get {
        if (_tag != Tag.loadPlaybackSeq)
          throw new System.InvalidOperationException(
              "Cannot access union member \"loadPlaybackSeq\" when a value of type " +
              _tag + " is stored.");
        return (SdkLoadPlaybackSeq)_state;
      }
      set {
        _tag = (value != null) ? Tag.loadPlaybackSeq : Tag.INVALID;
        _state = value;
      }
    }

    public SdkLoadLoopingPlaybackSeq loadLoopingPlaybackSeq {
      get {
        if (_tag != Tag.loadLoopingPlaybackSeq)
          throw new System.InvalidOperationException(
              "Cannot access union member \"loadLoopingPlaybackSeq\" when a value of type " +
              _tag + " is stored.");
        return (SdkLoadLoopingPlaybackSeq)_state;
      }
      set {
        _tag = (value != null) ? Tag.loadLoopingPlaybackSeq : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Uses tag byte 16 with an SdkPlaybackSeqLoaded payload. It sits among the playback commands
    /// in the enum but has its own type.
    /// </summary>
    public SdkPlaybackSeqLoaded playbackSeqLoaded {
      get {
        if (_tag != Tag.playbackSeqLoaded)
          throw new System.InvalidOperationException(
              "Cannot access union member \"playbackSeqLoaded\" when a value of type " +
              _tag + " is stored.");
        return (SdkPlaybackSeqLoaded)_state;
      }
      set {
        _tag = (value != null) ? Tag.playbackSeqLoaded : Tag.INVALID;
        _state = value;
      }
    }

    public SdkRunPlaybackSeq runPlaybackSeq {
      get {
        if (_tag != Tag.runPlaybackSeq)
          throw new System.InvalidOperationException(
              "Cannot access union member \"runPlaybackSeq\" when a value of type " +
              _tag + " is stored.");
        return (SdkRunPlaybackSeq)_state;
      }
      set {
        _tag = (value != null) ? Tag.runPlaybackSeq : Tag.INVALID;
        _state = value;
      }
    }

    public SdkStopPlaybackSeq stopPlaybackSeq {
      get {
        if (_tag != Tag.stopPlaybackSeq)
          throw new System.InvalidOperationException(
              "Cannot access union member \"stopPlaybackSeq\" when a value of type " +
              _tag + " is stored.");
        return (SdkStopPlaybackSeq)_state;
      }
      set {
        _tag = (value != null) ? Tag.stopPlaybackSeq : Tag.INVALID;
        _state = value;
      }
    }

    public SdkUnloadPlaybackSeq unloadPlaybackSeq {
      get {
        if (_tag != Tag.unloadPlaybackSeq)
          throw new System.InvalidOperationException(
              "Cannot access union member \"unloadPlaybackSeq\" when a value of type " +
              _tag + " is stored.");
        return (SdkUnloadPlaybackSeq)_state;
      }
      set {
        _tag = (value != null) ? Tag.unloadPlaybackSeq : Tag.INVALID;
        _state = value;
      }
    }

    public SdkDataRequest dataRequest {
      get {
        if (_tag != Tag.dataRequest)
          throw new System.InvalidOperationException(
              "Cannot access union member \"dataRequest\" when a value of type " +
              _tag + " is stored.");
        return (SdkDataRequest)_state;
      }
      set {
        _tag = (value != null) ? Tag.dataRequest : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The member name sequenceName stores payload type SdkPlaybackSeqName under tag byte 21, and
    /// Initialize&lt;SdkPlaybackSeqName&gt; selects this tag.
    /// </summary>
    public SdkPlaybackSeqName sequenceName {
      get {
        if (_tag != Tag.sequenceName)
          throw new System.InvalidOperationException(
              "Cannot access union member \"sequenceName\" when a value of type " +
              _tag + " is stored.");
        return (SdkPlaybackSeqName)_state;
      }
      set {
        _tag = (value != null) ? Tag.sequenceName : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The script members take tag bytes 22 through 25, each with its own payload type.
    /// </summary>
    public SdkCreateScript createScript {
      get {
        if (_tag != Tag.createScript)
          throw new System.InvalidOperationException(
              "Cannot access union member \"createScript\" when a value of type " +
              _tag + " is stored.");
        return (SdkCreateScript)_state;
      }
      set {
        _tag = (value != null) ? Tag.createScript : Tag.INVALID;
        _state = value;
      }
    }

    public SdkDeleteScript deleteScript {
      get {
        if (_tag != Tag.deleteScript)
          throw new System.InvalidOperationException(
              "Cannot access union member \"deleteScript\" when a value of type " +
              _tag + " is stored.");
        return (SdkDeleteScript)_state;
      }
      set {
        _tag = (value != null) ? Tag.deleteScript : Tag.INVALID;
        _state = value;
      }
    }

    public SdkRunScript runScript {
      get {
        if (_tag != Tag.runScript)
          throw new System.InvalidOperationException(
              "Cannot access union member \"runScript\" when a value of type " +
              _tag + " is stored.");
        return (SdkRunScript)_state;
      }
      set {
        _tag = (value != null) ? Tag.runScript : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// stopScript, at tag 25, is the last listed member. The switches in Unpack, Pack and Size also
    /// end with it.
    /// </summary>
    public SdkStopScript stopScript {
      get {
        if (_tag != Tag.stopScript)
          throw new System.InvalidOperationException(
              "Cannot access union member \"stopScript\" when a value of type " +
              _tag + " is stored.");
        return (SdkStopScript)_state;
      }
      set {
        _tag = (value != null) ? Tag.stopScript : Tag.INVALID;
        _state = value;
      }
    }

    /** Convenience method for initializing the union with a value. */
    public SdkMessageContents Initialize<T>(T state) {
      // Assigned first so that every matched branch only has to set the tag. The final branch
      // overwrites it again.
      _state = state;
      // Matching is on the type argument T, not on the runtime type of state. For example,
      // Initialize<object>(someError) falls to the final branch and clears the union. A null
      // argument with T set to SdkError leaves tag errorMessage with a null payload, which Pack
      // and Size then reject.
      if (typeof(T) == typeof(SdkError)) _tag = Tag.errorMessage;
      else if (typeof(T) == typeof(SdkNotification)) _tag = Tag.notification;
      else if (typeof(T) == typeof(SdkTrackPositionRequest)) _tag = Tag.trackPosRequest;
      else if (typeof(T) == typeof(SdkTrackPositionResponse)) _tag = Tag.trackPosResponse;
      else if (typeof(T) == typeof(SdkChangeSpeed)) _tag = Tag.changeSpeed;
      else if (typeof(T) == typeof(SdkChangeLane)) _tag = Tag.changeLane;
      else if (typeof(T) == typeof(SdkTurn180Command)) _tag = Tag.turn180;
      else if (typeof(T) == typeof(SdkSetDrivingDirIntent)) _tag = Tag.setDrivingDirIntent;
      else if (typeof(T) == typeof(SdkSetTopLightsRGB)) _tag = Tag.setTopLightsRGB;
      else if (typeof(T) == typeof(SdkSetTopLights)) _tag = Tag.setTopLights;
      else if (typeof(T) == typeof(SdkSetGunLights)) _tag = Tag.setGunLights;
      else if (typeof(T) == typeof(SdkSetTailLights)) _tag = Tag.setTailLights;
      else if (typeof(T) == typeof(SdkSetLights)) _tag = Tag.setLights;
      else if (typeof(T) == typeof(SdkRunPlaybackSeqOnce)) _tag = Tag.runPlaybackSeqOnce;
      else if (typeof(T) == typeof(SdkLoadPlaybackSeq)) _tag = Tag.loadPlaybackSeq;
      else if (typeof(T) == typeof(SdkLoadLoopingPlaybackSeq)) _tag = Tag.loadLoopingPlaybackSeq;
      else if (typeof(T) == typeof(SdkPlaybackSeqLoaded)) _tag = Tag.playbackSeqLoaded;
      else if (typeof(T) == typeof(SdkRunPlaybackSeq)) _tag = Tag.runPlaybackSeq;
      else if (typeof(T) == typeof(SdkStopPlaybackSeq)) _tag = Tag.stopPlaybackSeq;
      else if (typeof(T) == typeof(SdkUnloadPlaybackSeq)) _tag = Tag.unloadPlaybackSeq;
      else if (typeof(T) == typeof(SdkDataRequest)) _tag = Tag.dataRequest;
      else if (typeof(T) == typeof(SdkPlaybackSeqName)) _tag = Tag.sequenceName;
      else if (typeof(T) == typeof(SdkCreateScript)) _tag = Tag.createScript;
      else if (typeof(T) == typeof(SdkDeleteScript)) _tag = Tag.deleteScript;
      else if (typeof(T) == typeof(SdkRunScript)) _tag = Tag.runScript;
      else if (typeof(T) == typeof(SdkStopScript)) _tag = Tag.stopScript;
      else {
        // An unlisted T clears both fields, so the union never holds a payload without a tag.
        _state = null;
        // This branch is reached for any T not listed above, including object, so calling it with
        // a loosely typed variable empties the union even when the value's runtime type is listed.
        _tag = Tag.INVALID;
      }
      // Returning this lets the call be chained onto construction, as in new
      // SdkMessageContents().Initialize(request), where T is inferred from the argument's static
      // type.
      return this;
    }

    /// <summary>
    /// Wraps the stream in a BinaryReader that is never disposed, so the caller's stream stays open
    /// and keeps its position just past the message.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
      // The reader reads from the caller's stream, so every byte that the tag read and the payload
      // constructor consume also advances that stream.
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      // Both overloads produce the same result; this one only supplies the reader.
      this.Unpack(reader);
    }

    /// <summary>
    /// Reads one tag byte, then hands the same reader to the matching payload constructor. The
    /// payload bytes must follow the tag directly, which is the layout Pack writes.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
      // The tag is held in a local instead of being written to _tag at once. As a result, a
      // payload constructor that throws does not leave the new tag stored beside the old payload.
      Tag tag;
      // The tag is a single byte on the wire, so every Tag value must fit in 0..255. The listed
      // values are 0 through 25, plus 255 for INVALID.
      tag = (Tag)reader.ReadByte();
      // As an example, the byte 4 followed by a changeSpeed body selects the changeSpeed case, and
      // new SdkChangeSpeed(reader) reads the body. A byte with no case, such as 255, causes no
      // payload bytes to be read, so the reader stops right after the tag.
      switch (tag) {
        case Tag.errorMessage:
          // Each case goes through the property setter, which sets _tag and _state together. A
          // payload constructor that throws leaves this instance as it was before the call.
          this.errorMessage = new SdkError(reader);
          break;
        case Tag.notification:
          this.notification = new SdkNotification(reader);
          break;
        case Tag.trackPosRequest:
          this.trackPosRequest = new SdkTrackPositionRequest(reader);
          break;
        case Tag.trackPosResponse:
          this.trackPosResponse = new SdkTrackPositionResponse(reader);
          break;
        case Tag.changeSpeed:
          this.changeSpeed = new SdkChangeSpeed(reader);
          break;
        case Tag.changeLane:
          this.changeLane = new SdkChangeLane(reader);
          break;
        // Tag byte 6 is read by the SdkTurn180Command constructor. The case label, the property
        // and the payload type must agree, or the bytes after the tag are parsed as the wrong
        // kind.
        case Tag.turn180:
          this.turn180 = new SdkTurn180Command(reader);
          break;
        case Tag.setDrivingDirIntent:
          this.setDrivingDirIntent = new SdkSetDrivingDirIntent(reader);
          break;
        case Tag.setTopLightsRGB:
          this.setTopLightsRGB = new SdkSetTopLightsRGB(reader);
          break;
        case Tag.setTopLights:
          this.setTopLights = new SdkSetTopLights(reader);
          break;
        case Tag.setGunLights:
          this.setGunLights = new SdkSetGunLights(reader);
          break;
        case Tag.setTailLights:
          this.setTailLights = new SdkSetTailLights(reader);
          break;
        case Tag.setLights:
          this.setLights = new SdkSetLights(reader);
          break;
        case Tag.runPlaybackSeqOnce:
          this.runPlaybackSeqOnce = new SdkRunPlaybackSeqOnce(reader);
          break;
        case Tag.loadPlaybackSeq:
          this.loadPlaybackSeq = new SdkLoadPlaybackSeq(reader);
          break;
        case Tag.loadLoopingPlaybackSeq:
          this.loadLoopingPlaybackSeq = new SdkLoadLoopingPlaybackSeq(reader);
          break;
        case Tag.playbackSeqLoaded:
          this.playbackSeqLoaded = new SdkPlaybackSeqLoaded(reader);
          break;
        case Tag.runPlaybackSeq:
          this.runPlaybackSeq = new SdkRunPlaybackSeq(reader);
          break;
        case Tag.stopPlaybackSeq:
          this.stopPlaybackSeq = new SdkStopPlaybackSeq(reader);
          break;
        case Tag.unloadPlaybackSeq:
          this.unloadPlaybackSeq = new SdkUnloadPlaybackSeq(reader);
          break;
        case Tag.dataRequest:
          this.dataRequest = new SdkDataRequest(reader);
          break;
        // Tag byte 21 sends the reader to the SdkPlaybackSeqName constructor and stores the result
        // through the sequenceName setter.
        case Tag.sequenceName:
          this.sequenceName = new SdkPlaybackSeqName(reader);
          break;
        case Tag.createScript:
          this.createScript = new SdkCreateScript(reader);
          break;
        case Tag.deleteScript:
          this.deleteScript = new SdkDeleteScript(reader);
          break;
        case Tag.runScript:
          this.runScript = new SdkRunScript(reader);
          break;
        case Tag.stopScript:
          this.stopScript = new SdkStopScript(reader);
          break;
      }
      // For every listed tag this repeats the value the setter already stored.
      this._tag = tag;
    }

    /// <summary>
    /// The BinaryWriter is not disposed, so the caller's stream stays open after the message is
    /// written.
    /// </summary>
    public void Pack(System.IO.Stream stream) {
      // The message is written at the stream's current position, and any bytes already before that
      // position are left in place.
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      this.Pack(writer);
    }

    /// <summary>
    /// Layout is one tag byte followed by the payload's own packed bytes. Unpack reads back in the
    /// same order, so the two switches must list the same cases.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
      // The tag byte is written before the payload is checked for null.
      writer.Write((byte)GetTag());
      // The tag is read again with GetTag, and nothing between the Write and this point changes
      // it. For INVALID, or any other byte with no case, the switch writes nothing more, so an
      // empty union packs to the single byte 255.
      switch (GetTag()) {
        case Tag.errorMessage:
          // The getter has already confirmed that the tag matches, so this check only fires when
          // the stored payload itself is null.
          if (errorMessage == null) {
            // This is reached only after Initialize stored null under a listed type, for example
            // Initialize<SdkError>(null). By then the tag byte is already in the writer, so the
            // stream holds one byte with no payload after it.
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          // The payload appends its own bytes through the same writer. The number of bytes it
          // writes must equal its Size for this union's Size to predict the packed length
          // correctly.
          errorMessage.Pack(writer);
          break;
        case Tag.notification:
          if (notification == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          notification.Pack(writer);
          break;
        case Tag.trackPosRequest:
          if (trackPosRequest == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          trackPosRequest.Pack(writer);
          break;
        case Tag.trackPosResponse:
          if (trackPosResponse == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          trackPosResponse.Pack(writer);
          break;
        case Tag.changeSpeed:
          if (changeSpeed == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          changeSpeed.Pack(writer);
          break;
        case Tag.changeLane:
          if (changeLane == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          changeLane.Pack(writer);
          break;
        case Tag.turn180:
          if (turn180 == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          // The turn180 payload is written by SdkTurn180Command.Pack right after tag byte 6, which
          // is the order its reader constructor in Unpack expects.
          turn180.Pack(writer);
          break;
        case Tag.setDrivingDirIntent:
          if (setDrivingDirIntent == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          setDrivingDirIntent.Pack(writer);
          break;
        case Tag.setTopLightsRGB:
          if (setTopLightsRGB == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          setTopLightsRGB.Pack(writer);
          break;
        case Tag.setTopLights:
          if (setTopLights == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          setTopLights.Pack(writer);
          break;
        case Tag.setGunLights:
          if (setGunLights == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          setGunLights.Pack(writer);
          break;
        case Tag.setTailLights:
          if (setTailLights == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          setTailLights.Pack(writer);
          break;
        case Tag.setLights:
          if (setLights == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          setLights.Pack(writer);
          break;
        case Tag.runPlaybackSeqOnce:
          if (runPlaybackSeqOnce == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          runPlaybackSeqOnce.Pack(writer);
          break;
        case Tag.loadPlaybackSeq:
          if (loadPlaybackSeq == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          loadPlaybackSeq.Pack(writer);
          break;
        case Tag.loadLoopingPlaybackSeq:
          if (loadLoopingPlaybackSeq == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          loadLoopingPlaybackSeq.Pack(writer);
          break;
        case Tag.playbackSeqLoaded:
          if (playbackSeqLoaded == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          playbackSeqLoaded.Pack(writer);
          break;
        case Tag.runPlaybackSeq:
          if (runPlaybackSeq == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          runPlaybackSeq.Pack(writer);
          break;
        case Tag.stopPlaybackSeq:
          if (stopPlaybackSeq == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          stopPlaybackSeq.Pack(writer);
          break;
        case Tag.unloadPlaybackSeq:
          if (unloadPlaybackSeq == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          unloadPlaybackSeq.Pack(writer);
          break;
        case Tag.dataRequest:
          if (dataRequest == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          dataRequest.Pack(writer);
          break;
        case Tag.sequenceName:
          if (sequenceName == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          // The sequenceName payload is written by SdkPlaybackSeqName.Pack after tag byte 21.
          sequenceName.Pack(writer);
          break;
        case Tag.createScript:
          if (createScript == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          createScript.Pack(writer);
          break;
        case Tag.deleteScript:
          if (deleteScript == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          deleteScript.Pack(writer);
          break;
        case Tag.runScript:
          if (runScript == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          runScript.Pack(writer);
          break;
        case Tag.stopScript:
          if (stopScript == null) {
            throw new System.InvalidOperationException(
                "Arrays in messages may not have null entries.");
          }
          stopScript.Pack(writer);
          break;
      }
    }

    /// <summary>
    /// Packed length in bytes: one tag byte plus the payload's own Size. For example, a payload
    /// whose Size is 3 packs to 4 bytes in total.
    /// </summary>
    public int Size {
      get {
        // Starts at 1 to count the tag byte that Pack always writes, even when the tag matches no
        // case.
        int size_ = 1;
        // The switch mirrors the one in Pack case for case. A kind that Pack writes but this
        // switch omits would report only the 1 tag byte.
        switch (GetTag()) {
          case Tag.errorMessage:
            // Throws instead of counting zero bytes, because a tagged message with no payload
            // cannot be packed.
            if (errorMessage == null) {
              // This is the same null case as in Pack, reachable only after Initialize with a null
              // argument of a listed type. Unlike Pack, nothing has been written yet, so reading
              // Size first detects the problem before any byte reaches the stream.
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            // As an example, an errorMessage payload whose own Size is 5 gives 1 + 5 = 6, which is
            // the number of bytes Pack then writes.
            size_ += errorMessage.Size;
            break;
          case Tag.notification:
            if (notification == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += notification.Size;
            break;
          case Tag.trackPosRequest:
            if (trackPosRequest == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += trackPosRequest.Size;
            break;
          case Tag.trackPosResponse:
            if (trackPosResponse == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += trackPosResponse.Size;
            break;
          case Tag.changeSpeed:
            if (changeSpeed == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += changeSpeed.Size;
            break;
          case Tag.changeLane:
            if (changeLane == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += changeLane.Size;
            break;
          case Tag.turn180:
            if (turn180 == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += turn180.Size;
            break;
          case Tag.setDrivingDirIntent:
            if (setDrivingDirIntent == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += setDrivingDirIntent.Size;
            break;
          case Tag.setTopLightsRGB:
            if (setTopLightsRGB == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += setTopLightsRGB.Size;
            break;
          case Tag.setTopLights:
            if (setTopLights == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += setTopLights.Size;
            break;
          case Tag.setGunLights:
            if (setGunLights == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += setGunLights.Size;
            break;
          case Tag.setTailLights:
            if (setTailLights == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += setTailLights.Size;
            break;
          case Tag.setLights:
            if (setLights == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += setLights.Size;
            break;
          case Tag.runPlaybackSeqOnce:
            if (runPlaybackSeqOnce == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += runPlaybackSeqOnce.Size;
            break;
          case Tag.loadPlaybackSeq:
            if (loadPlaybackSeq == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += loadPlaybackSeq.Size;
            break;
          case Tag.loadLoopingPlaybackSeq:
            if (loadLoopingPlaybackSeq == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += loadLoopingPlaybackSeq.Size;
            break;
          case Tag.playbackSeqLoaded:
            if (playbackSeqLoaded == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += playbackSeqLoaded.Size;
            break;
          case Tag.runPlaybackSeq:
            if (runPlaybackSeq == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += runPlaybackSeq.Size;
            break;
          case Tag.stopPlaybackSeq:
            if (stopPlaybackSeq == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += stopPlaybackSeq.Size;
            break;
          case Tag.unloadPlaybackSeq:
            if (unloadPlaybackSeq == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += unloadPlaybackSeq.Size;
            break;
          case Tag.dataRequest:
            if (dataRequest == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += dataRequest.Size;
            break;
          case Tag.sequenceName:
            if (sequenceName == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += sequenceName.Size;
            break;
          case Tag.createScript:
            if (createScript == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += createScript.Size;
            break;
          case Tag.deleteScript:
            if (deleteScript == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += deleteScript.Size;
            break;
          case Tag.runScript:
            if (runScript == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += runScript.Size;
            break;
          case Tag.stopScript:
            if (stopScript == null) {
              throw new System.InvalidOperationException(
                  "Messages may not have null members.");
            }
            size_ += stopScript.Size;
            break;
        }
        // Nothing is cached, so each read recomputes the value from the payload's current Size. A
        // caller can use it to size a buffer right before Pack.
        return size_;
      }
    }

    /// <summary>
    /// Uses ReferenceEquals for the null tests so that this operator does not call itself. Two null
    /// references compare equal, and null never equals an instance.
    /// </summary>
    public static bool operator ==(SdkMessageContents a, SdkMessageContents b) {
      // Checking a first lets null == null return true without calling any method on a null
      // reference.
      if (System.Object.ReferenceEquals(a, null)) {
        return System.Object.ReferenceEquals(b, null);
      }
      // Dispatches to the virtual Equals, which ends in the typed overload.
      return ((System.Object)a).Equals(b);
    }

    /// <summary>
    /// Defined as the negation of ==, so the two operators cannot disagree, including when either
    /// operand is null.
    /// </summary>
    public static bool operator !=(SdkMessageContents a, SdkMessageContents b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      // The "as" cast turns any object that is not an SdkMessageContents into null, which then
      // compares unequal.
      return this.Equals(obj as SdkMessageContents);
    }

    /// <summary>
    /// Equal only when both unions carry the same tag and their payloads compare equal through the
    /// payload's own Equals.
    /// </summary>
    public bool Equals(SdkMessageContents p) {
      // Unlike the == operator, this method always has a non-null receiver, so a null argument can
      // only mean the two are unequal.
      if (System.Object.ReferenceEquals(p, null)) {
        return false;
      }
      // The tag is compared first, so payloads of different kinds never reach their Equals. Static
      // Object.Equals treats two null payloads as equal, so two newly built unions compare equal.
      // Otherwise it calls the first payload's Equals, so two changeSpeed unions with equal
      // payloads give true.
      return this._tag == p._tag && System.Object.Equals(this._state, p._state);
    }

    /// <summary>
    /// Combines the tag and the payload with the 17/23 multiply-add pattern. For example, with a
    /// tag hash of 4 and a payload hash of 10: (17*23 + 4)*23 + 10 = 9095. The arithmetic is
    /// unchecked, so it may wrap on overflow. Equal unions give equal hashes as long as the payload
    /// types keep Equals and GetHashCode consistent.
    /// </summary>
    public override int GetHashCode() {
      // The hash is computed from the current tag and payload. Any setter, Initialize or Unpack
      // call can change it, so a union changed while it is a key in a hashed collection stays
      // filed under its old hash.
      int hash_ = 17;
      hash_ = hash_ * 23 + _tag.GetHashCode();
      // A null payload contributes 0, so the hash of a newly built union depends only on the
      // INVALID tag.
      hash_ = hash_ * 23 + (_state == null ? 0 : _state.GetHashCode());
      return hash_;
    }
  };
}
