/*
 * Holds one commander's settings as a flat record and converts it to and from a compact binary
 * layout. Values come in through the constructors, Initialize or the property setters, which cap
 * strings at 255 UTF-8 bytes and fix images at 4 entries and stars at 3. Unpack skips those
 * setters and fills the backing fields straight from a BinaryReader. Pack writes the same fields
 * in the same order that Unpack reads them, and Size predicts how many bytes Pack will emit.
 * Equality compares every field, while the hash mixes only the numeric and flag fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
{
  public class Commander {
    /// <summary>
    /// The fields are declared in the same order as the bytes Pack writes and Unpack reads. A new
    /// field has to go in at the same spot in Pack, Unpack, Size, Equals, the value constructor and
    /// Initialize, or the layout falls out of step.
    /// </summary>
    private byte _commanderId;
    private byte _displayOrder;
    private byte _vehicleLevel;
    private byte _preferenceVehicleId;
    private byte _preferenceGameDefinitionId;
    private ushort _preferenceValueToReach;
    private ushort _preferenceItemId;
    private bool _selectable;
    private string _name;
    private string _friendlyName;
    private string _style;
    private string _description;
    private string _visualBundle;
    /// <summary>
    /// Once set through the property or by Unpack, this array always has exactly 4 slots, but a
    /// slot may still be null until a pack and unpack round trip turns it into an empty string.
    /// </summary>
    private string[] _images;
    private string _gameSyncState;
    /// <summary>
    /// Holds exactly 3 entries, and Pack and Size throw InvalidOperationException if any entry is
    /// null.
    /// </summary>
    private CommanderStar[] _stars;
    /// <summary>
    /// This array and the one below have variable length: a one-byte count goes before their
    /// entries on the wire, so at most 255 entries fit.
    /// </summary>
    private string[] _vehicleRestrictions;
    private DrivingLicenseCategory[] _drivingLicenseCategory;
    private byte _openPlayUnlockRank;
    private byte _tier;
    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public Commander() {
      // The setters fix the array lengths from the start, but all 4 image slots and all 3 star
      // slots begin as null. The stars must be filled before Pack or Size, which throw on a null
      // star. Strings stay null and pack as zero-length.
      images = new string[4];
      stars = new CommanderStar[3];
    }

    /// <summary>
    /// Explicit value constructor
    /// </summary>
    public Commander(byte commanderId, byte displayOrder, byte vehicleLevel, byte preferenceVehicleId, byte preferenceGameDefinitionId, ushort preferenceValueToReach, ushort preferenceItemId, bool selectable, string name, string friendlyName, string style, string description, string visualBundle, string[] images, string gameSyncState, CommanderStar[] stars, string[] vehicleRestrictions, DrivingLicenseCategory[] drivingLicenseCategory, byte openPlayUnlockRank, byte tier) {
      // Every assignment goes through the property setters, so an over-long string or a wrongly
      // sized array throws ArgumentException during construction.
      this.commanderId = commanderId;
      this.displayOrder = displayOrder;
      this.vehicleLevel = vehicleLevel;
      this.preferenceVehicleId = preferenceVehicleId;
      this.preferenceGameDefinitionId = preferenceGameDefinitionId;
      this.preferenceValueToReach = preferenceValueToReach;
      this.preferenceItemId = preferenceItemId;
      this.selectable = selectable;
      this.name = name;
      this.friendlyName = friendlyName;
      this.style = style;
      this.description = description;
      this.visualBundle = visualBundle;
      this.images = images;
      this.gameSyncState = gameSyncState;
      this.stars = stars;
      this.vehicleRestrictions = vehicleRestrictions;
      this.drivingLicenseCategory = drivingLicenseCategory;
      this.openPlayUnlockRank = openPlayUnlockRank;
      this.tier = tier;
    }

    /// <summary>
    /// Buffer unpack constructor
    /// </summary>
    public Commander(global::System.IO.Stream stream) {
      // Reads the whole record from the stream's current position, using the layout described at
      // Unpack.
      Unpack(stream);
    }

    /// <summary>
    /// Buffer unpack from a BinaryReader
    /// </summary>
    public Commander(global::System.IO.BinaryReader reader) {
      // Lets an outer record hand over its own reader so the nested record parses from the same
      // position, the way Unpack builds each CommanderStar.
      Unpack(reader);
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Commander ID
    /// </summary>
    public byte commanderId {
      get { return _commanderId; }
      set { _commanderId = value; }
    }

    ///<summary>
    /// Order in game (-1 for dev commander)
    /// </summary>
    public byte displayOrder {
      get { return _displayOrder; }
      set { _displayOrder = value; }
    }

    ///<summary>
    /// Vehicle level or 0 for niceness rank
    /// </summary>
    public byte vehicleLevel {
      get { return _vehicleLevel; }
      set { _vehicleLevel = value; }
    }

    ///<summary>
    /// Vehicle ID for vehicle level preference
    /// </summary>
    public byte preferenceVehicleId {
      get { return _preferenceVehicleId; }
      set { _preferenceVehicleId = value; }
    }

    ///<summary>
    /// Comp game id, 0 for niceness rank preference
    /// </summary>
    public byte preferenceGameDefinitionId {
      get { return _preferenceGameDefinitionId; }
      set { _preferenceGameDefinitionId = value; }
    }

    ///<summary>
    /// niceness value over the previous comp for comp wins preference
    /// </summary>
    public ushort preferenceValueToReach {
      get { return _preferenceValueToReach; }
      set { _preferenceValueToReach = value; }
    }

    ///<summary>
    /// item ID for achievement preference
    /// </summary>
    public ushort preferenceItemId {
      get { return _preferenceItemId; }
      set { _preferenceItemId = value; }
    }

    ///<summary>
    /// dev-only commanders have only one star level, dev-only commanders have this set to true
    /// </summary>
    public bool selectable {
      get { return _selectable; }
      set { _selectable = value; }
    }

    ///<summary>
    /// name of the commander
    /// </summary>
    public string name {
      get { return _name; }
      set {
        // The limit counts UTF-8 bytes, not characters: 200 copies of a two-byte character such as
        // "é" make 400 bytes and throw, while null and empty strings pass. The 255 cap matches the
        // single length byte that Pack writes in front of the string.
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _name = value;
      }
    }

    ///<summary>
    /// friendlyname of the commander
    /// </summary>
    public string friendlyName {
      get { return _friendlyName; }
      set {
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("friendlyName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _friendlyName = value;
      }
    }

    ///<summary>
    /// name of unlockable text style
    /// </summary>
    public string style {
      get { return _style; }
      set {
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("style string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _style = value;
      }
    }

    ///<summary>
    /// Description
    /// </summary>
    public string description {
      get { return _description; }
      set {
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("description string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _description = value;
      }
    }

    ///<summary>
    /// Path to visual bundle, which contains the character model and scripts that are used to construct the character
    /// </summary>
    public string visualBundle {
      get { return _visualBundle; }
      set {
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("visualBundle string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _visualBundle = value;
      }
    }

    ///<summary>
    /// Image asset names (see Commanders.csv for a list of valid names)
    /// </summary>
    public string[] images {
      get { return _images; }
      set {
        // Null and any length other than 4 are both rejected, because Pack, Size and Unpack always
        // walk exactly 4 entries with no count byte. The entries themselves are not checked, and a
        // null entry packs as an empty string.
        if (value == null) {
          throw new global::System.ArgumentException("images fixed-length array is null. Must have a length of 4.", "value");
        }
        if (value.Length != 4) {
          throw new global::System.ArgumentException("images fixed-length array is the wrong size. Must have a length of 4.", "value");
        }
        _images = value;
      }
    }

    ///<summary>
    /// Filepath to file containing game state for rehydration after sync
    /// </summary>
    public string gameSyncState {
      get { return _gameSyncState; }
      set {
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("gameSyncState string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _gameSyncState = value;
      }
    }

    public CommanderStar[] stars {
      get { return _stars; }
      set {
        // Only the array and its length are checked here. A null entry is accepted, but it later
        // makes Pack and Size throw InvalidOperationException.
        if (value == null) {
          throw new global::System.ArgumentException("stars fixed-length array is null. Must have a length of 3.", "value");
        }
        if (value.Length != 3) {
          throw new global::System.ArgumentException("stars fixed-length array is the wrong size. Must have a length of 3.", "value");
        }
        _stars = value;
      }
    }

    ///<summary>
    /// Array of vehicle restrictions for this commander (via clade names in Vehicles.csv)
    /// </summary>
    public string[] vehicleRestrictions {
      get { return _vehicleRestrictions; }
      set {
        // Null is allowed and packs as a count of 0, so after a round trip it comes back as an
        // empty array rather than null. The 255 limit matches the one-byte count that goes before
        // the entries.
        if (value != null && (value.LongLength > 255)) {
          throw new global::System.ArgumentException("vehicleRestrictions variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _vehicleRestrictions = value;
      }
    }

    ///<summary>
    /// Array of license types this commander has open play rank ups in
    /// </summary>
    public DrivingLicenseCategory[] drivingLicenseCategory {
      get { return _drivingLicenseCategory; }
      set {
        // Same rule as vehicleRestrictions: null packs as a count of 0, and each entry travels as
        // one byte cast from the enum.
        if (value != null && (value.LongLength > 255)) {
          throw new global::System.ArgumentException("drivingLicenseCategory variable-length array is too long. Must be less than or equal to 255.", "value");
        }
        _drivingLicenseCategory = value;
      }
    }

    ///<summary>
    /// Open play rank cap to unlock this commander
    /// </summary>
    public byte openPlayUnlockRank {
      get { return _openPlayUnlockRank; }
      set { _openPlayUnlockRank = value; }
    }

    ///<summary>
    /// Nemesis tier 
    /// </summary>
    public byte tier {
      get { return _tier; }
      set { _tier = value; }
    }
    #endregion

    /// <summary>
    /// Explicit property value initialization
    /// </summary>
    public Commander Initialize(byte commanderId, byte displayOrder, byte vehicleLevel, byte preferenceVehicleId, byte preferenceGameDefinitionId, ushort preferenceValueToReach, ushort preferenceItemId, bool selectable, string name, string friendlyName, string style, string description, string visualBundle, string[] images, string gameSyncState, CommanderStar[] stars, string[] vehicleRestrictions, DrivingLicenseCategory[] drivingLicenseCategory, byte openPlayUnlockRank, byte tier) {
      // Assigns through the setters in declaration order. If one setter throws, the properties
      // before it already hold the new values and the ones after keep their old values. Returns
      // this so that creation and setup chain, as in new Commander().Initialize(...).
      this.commanderId = commanderId;
      this.displayOrder = displayOrder;
      this.vehicleLevel = vehicleLevel;
      this.preferenceVehicleId = preferenceVehicleId;
      this.preferenceGameDefinitionId = preferenceGameDefinitionId;
      this.preferenceValueToReach = preferenceValueToReach;
      this.preferenceItemId = preferenceItemId;
      this.selectable = selectable;
      this.name = name;
      this.friendlyName = friendlyName;
      this.style = style;
      this.description = description;
      this.visualBundle = visualBundle;
      this.images = images;
      this.gameSyncState = gameSyncState;
      this.stars = stars;
      this.vehicleRestrictions = vehicleRestrictions;
      this.drivingLicenseCategory = drivingLicenseCategory;
      this.openPlayUnlockRank = openPlayUnlockRank;
      this.tier = tier;
      return this;
    }

    /// <summary>
    /// Buffer unpack from a Stream
    /// </summary>
    public void Unpack(global::System.IO.Stream stream) {
      // Wraps the stream in a BinaryReader and passes it to the reader overload. The reader is not
      // disposed here, so the stream stays open for the caller.
      var reader = new global::System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Buffer unpack from a BinaryReader
    /// </summary>
    public void Unpack(global::System.IO.BinaryReader reader) {
      // Reads straight into the backing fields, so no setter check runs; the fixed array sizes
      // still hold because Unpack allocates those arrays itself. The numbers come first: five
      // single bytes, two 16-bit values that BinaryReader reads little-endian, then one byte for
      // the flag.
      _commanderId = reader.ReadByte();
      _displayOrder = reader.ReadByte();
      _vehicleLevel = reader.ReadByte();
      _preferenceVehicleId = reader.ReadByte();
      _preferenceGameDefinitionId = reader.ReadByte();
      _preferenceValueToReach = reader.ReadUInt16();
      _preferenceItemId = reader.ReadUInt16();
      _selectable = reader.ReadBoolean();
      {
        // Each string is a one-byte length followed by that many UTF-8 bytes, so a length of 0
        // gives an empty string, never null. For example, a prefix of 3 followed by the three
        // bytes of "Ava" yields "Ava".
        int __count0 = reader.ReadByte();
        byte[] __bytes0 = reader.ReadBytes(__count0);
        _name = global::System.Text.Encoding.UTF8.GetString(__bytes0);
      }
      {
        int __count1 = reader.ReadByte();
        byte[] __bytes1 = reader.ReadBytes(__count1);
        _friendlyName = global::System.Text.Encoding.UTF8.GetString(__bytes1);
      }
      {
        int __count2 = reader.ReadByte();
        byte[] __bytes2 = reader.ReadBytes(__count2);
        _style = global::System.Text.Encoding.UTF8.GetString(__bytes2);
      }
      {
        int __count3 = reader.ReadByte();
        byte[] __bytes3 = reader.ReadBytes(__count3);
        _description = global::System.Text.Encoding.UTF8.GetString(__bytes3);
      }
      {
        int __count4 = reader.ReadByte();
        byte[] __bytes4 = reader.ReadBytes(__count4);
        _visualBundle = global::System.Text.Encoding.UTF8.GetString(__bytes4);
      }
      // The images carry no count on the wire: exactly 4 length-prefixed strings follow, matching
      // the fixed length the setter enforces.
      _images = new string[4];
      for ( int i0 = 0; i0 < 4; i0++ ) {
        {
          int __count6 = reader.ReadByte();
          byte[] __bytes6 = reader.ReadBytes(__count6);
          _images[i0] = global::System.Text.Encoding.UTF8.GetString(__bytes6);
        }
      }
      {
        int __count7 = reader.ReadByte();
        byte[] __bytes7 = reader.ReadBytes(__count7);
        _gameSyncState = global::System.Text.Encoding.UTF8.GetString(__bytes7);
      }
      // Each of the 3 stars parses itself from the same reader and consumes its own layout before
      // the next star begins, so any change to CommanderStar's layout shifts every field that
      // follows.
      _stars = new CommanderStar[3];
      for ( int i1 = 0; i1 < 3; i1++ ) {
        _stars[i1] = new global::Cyvavio.DriveEngine.ExternalInterface.MetaGame.CommanderStar(reader);
      }
      // Variable-length arrays start with a one-byte count, and a count of 0 gives an empty array.
      // Each restriction after the count is a length-prefixed string like the ones above.
      int __count10 = reader.ReadByte();
      _vehicleRestrictions = new string[__count10];
      for ( int i2 = 0; i2 < __count10; i2++ ) {
        {
          int __count11 = reader.ReadByte();
          byte[] __bytes11 = reader.ReadBytes(__count11);
          _vehicleRestrictions[i2] = global::System.Text.Encoding.UTF8.GetString(__bytes11);
        }
      }
      int __count12 = reader.ReadByte();
      _drivingLicenseCategory = new DrivingLicenseCategory[__count12];
      for ( int i3 = 0; i3 < __count12; i3++ ) {
        // Each category is one byte cast to the enum. A byte with no named member still converts
        // without error.
        _drivingLicenseCategory[i3] = (global::Cyvavio.DriveEngine.ExternalInterface.MetaGame.DrivingLicenseCategory)reader.ReadByte();
      }
      // The last two single bytes end the record, leaving the reader just past tier and ready for
      // whatever follows in the stream.
      _openPlayUnlockRank = reader.ReadByte();
      _tier = reader.ReadByte();
    }

    /// <summary>
    /// Buffer pack to a Stream
    /// </summary>
    public void Pack(global::System.IO.Stream stream) {
      // Wraps the stream in a BinaryWriter and passes it to the writer overload. The writer is not
      // disposed here, so the stream stays open for the caller.
      var writer = new global::System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Buffer pack to a BinaryWriter
    /// </summary>
    public void Pack(global::System.IO.BinaryWriter writer) {
      // Writes fields in exactly the order Unpack reads them, so reordering either side corrupts
      // every record the other side reads. Single-byte fields take 1 byte each, and the two ushort
      // fields take 2 bytes each, little-endian.
      writer.Write(_commanderId);
      writer.Write(_displayOrder);
      writer.Write(_vehicleLevel);
      writer.Write(_preferenceVehicleId);
      writer.Write(_preferenceGameDefinitionId);
      writer.Write(_preferenceValueToReach);
      writer.Write(_preferenceItemId);
      writer.Write(_selectable);
      // A null string is written as a bare 0 length, which Unpack turns back into an empty string.
      // Otherwise the UTF-8 byte count, kept at 255 or below by the setter, is cast to one byte;
      // "Ava" writes 3 followed by its three bytes.
      if (_name != null) {
        byte[] __bytes0 = global::System.Text.Encoding.UTF8.GetBytes(_name);
        writer.Write((byte)(__bytes0.Length));
        writer.Write(__bytes0);
      }
      else {
        writer.Write((byte)0);
      }
      if (_friendlyName != null) {
        byte[] __bytes1 = global::System.Text.Encoding.UTF8.GetBytes(_friendlyName);
        writer.Write((byte)(__bytes1.Length));
        writer.Write(__bytes1);
      }
      else {
        writer.Write((byte)0);
      }
      if (_style != null) {
        byte[] __bytes2 = global::System.Text.Encoding.UTF8.GetBytes(_style);
        writer.Write((byte)(__bytes2.Length));
        writer.Write(__bytes2);
      }
      else {
        writer.Write((byte)0);
      }
      if (_description != null) {
        byte[] __bytes3 = global::System.Text.Encoding.UTF8.GetBytes(_description);
        writer.Write((byte)(__bytes3.Length));
        writer.Write(__bytes3);
      }
      else {
        writer.Write((byte)0);
      }
      if (_visualBundle != null) {
        byte[] __bytes4 = global::System.Text.Encoding.UTF8.GetBytes(_visualBundle);
        writer.Write((byte)(__bytes4.Length));
        writer.Write(__bytes4);
      }
      else {
        writer.Write((byte)0);
      }
      // The setter and both construction paths keep _images non-null with 4 slots, which this loop
      // relies on. No count byte is written, and null slots go out as empty strings.
      for ( int i0 = 0; i0 < 4; i0++ ) {
        if (_images[i0] != null) {
          byte[] __bytes6 = global::System.Text.Encoding.UTF8.GetBytes(_images[i0]);
          writer.Write((byte)(__bytes6.Length));
          writer.Write(__bytes6);
        }
        else {
          writer.Write((byte)0);
        }
      }
      if (_gameSyncState != null) {
        byte[] __bytes7 = global::System.Text.Encoding.UTF8.GetBytes(_gameSyncState);
        writer.Write((byte)(__bytes7.Length));
        writer.Write(__bytes7);
      }
      else {
        writer.Write((byte)0);
      }
      // Stars have no length prefix and no empty form, so a null star cannot be encoded and
      // packing stops with InvalidOperationException. Bytes already written for earlier fields
      // stay in the stream.
      for ( int i1 = 0; i1 < 3; i1++ ) {
        if (_stars[i1] == null) {
          throw new global::System.InvalidOperationException("Arrays in messages may not have null entries.");
        }
        _stars[i1].Pack(writer);
      }
      // Writes the count byte first, then each restriction as a length-prefixed string. A null
      // array writes only the count 0.
      if (_vehicleRestrictions != null) {
        writer.Write((byte)(_vehicleRestrictions.Length));
        for ( int i2 = 0; i2 < _vehicleRestrictions.Length; i2++ ) {
          if (_vehicleRestrictions[i2] != null) {
            byte[] __bytes11 = global::System.Text.Encoding.UTF8.GetBytes(_vehicleRestrictions[i2]);
            writer.Write((byte)(__bytes11.Length));
            writer.Write(__bytes11);
          }
          else {
            writer.Write((byte)0);
          }
        }
      }
      else {
        writer.Write((byte)0);
      }
      // Each enum value is narrowed to one byte, matching the single ReadByte per entry in Unpack.
      if (_drivingLicenseCategory != null) {
        writer.Write((byte)(_drivingLicenseCategory.Length));
        for ( int i3 = 0; i3 < _drivingLicenseCategory.Length; i3++ ) {
          writer.Write((byte)_drivingLicenseCategory[i3]);
        }
      }
      else {
        writer.Write((byte)0);
      }
      // The final two bytes mirror the last two reads in Unpack.
      writer.Write(_openPlayUnlockRank);
      writer.Write(_tier);
    }

    ///<summary>
    /// Size, in bytes, of the serialized object
    /// </summary>
    public int Size {
      get {
        // Mirrors Pack byte for byte: each string adds 1 for its length prefix plus its UTF-8 byte
        // count, and a null string adds only the prefix. With all strings null and both variable
        // arrays null or empty, the total is 10 + 5 + 4 + 1 + 1 + 1 + 1 + 1 = 24 bytes plus the
        // sizes of the 3 stars.
        int __size = 0;
        __size += 1; // commanderId
        __size += 1; // displayOrder
        __size += 1; // vehicleLevel
        __size += 1; // preferenceVehicleId
        __size += 1; // preferenceGameDefinitionId
        __size += 2; // preferenceValueToReach
        __size += 2; // preferenceItemId
        __size += 1; // selectable
        __size += 1; // name::Length
        if (name != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(name); // name
        }
        __size += 1; // friendlyName::Length
        if (friendlyName != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(friendlyName); // friendlyName
        }
        __size += 1; // style::Length
        if (style != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(style); // style
        }
        __size += 1; // description::Length
        if (description != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(description); // description
        }
        __size += 1; // visualBundle::Length
        if (visualBundle != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(visualBundle); // visualBundle
        }
        // The 4 images add 4 prefix bytes plus their text, with no count byte, as in Pack.
        for ( int i0 = 0; i0 < 4; i0++ ) {
          __size += 1; // images::Length
          if (images[i0] != null) {
            __size += global::System.Text.Encoding.UTF8.GetByteCount(images[i0]); // images
          }
        }
        __size += 1; // gameSyncState::Length
        if (gameSyncState != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(gameSyncState); // gameSyncState
        }
        for ( int i1 = 0; i1 < 3; i1++ ) {
          // Throws just as Pack does when a star is missing, since a null star has no size to add.
          if (stars[i1] == null) {
            throw new global::System.InvalidOperationException("Messages may not have null members.");
          }
          __size += stars[i1].Size;
        }
        // Adds one count byte, then a prefix byte plus text for each restriction. For restrictions
        // "a" and "bc" this adds 1 + (1 + 1) + (1 + 2) = 6.
        __size += 1; // vehicleRestrictions::Length
        if (vehicleRestrictions != null) {
          for ( var i2 = 0; i2 < vehicleRestrictions.Length; i2++ ) {
            __size += 1; // vehicleRestrictions
            if (vehicleRestrictions[i2] != null) {
              __size += global::System.Text.Encoding.UTF8.GetByteCount(vehicleRestrictions[i2]); // vehicleRestrictions
            }
          }
        }
        __size += 1; // drivingLicenseCategory::Length
        if (drivingLicenseCategory != null) {
          // Each category takes one byte, so the array length equals its byte count.
          __size += drivingLicenseCategory.Length; // drivingLicenseCategory
        }
        __size += 1; // openPlayUnlockRank
        __size += 1; // tier
        return __size;
      }
    }

    #region Equality members

    /// <summary>
    /// ArrayEquals array helper function.
    /// </summary>
    public static bool ArrayEquals<T>(global::System.Collections.Generic.IList<T> a1, global::System.Collections.Generic.IList<T> a2)
    {
      // Lists that are the same reference count as equal, which includes two nulls. If only one is
      // null they are unequal. Otherwise the counts must match, and the elements are compared
      // pairwise with Equals in index order, stopping at the first mismatch.
      if (object.ReferenceEquals(a1, a2))
      {
        return true;
      }
      if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
      {
        return false;
      }
      if (a1.Count != a2.Count)
      {
        return false;
      }
      for (int i=0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Equality operator.
    /// </summary>
    public static bool operator ==(Commander a, Commander b)
    {
      // A null left side equals only a null right side. Otherwise the typed Equals decides, and it
      // returns false for a null right side.
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    /// <summary>
    /// NotEquals operator.
    /// </summary>
    public static bool operator !=(Commander a, Commander b)
    {
      return !(a == b);
    }

    /// <summary>
    /// Default object equality function.
    /// </summary>
    public override bool Equals(object obj)
    {
      // The as-cast turns any object that is not a Commander into null, which the typed overload
      // reports as unequal.
      return this.Equals(obj as Commander);
    }

    /// <summary>
    /// Typed equality function.
    /// </summary>
    public bool Equals(Commander p)
    {
      // Compares every field, and the four arrays go through ArrayEquals so that their contents,
      // not their references, decide. The && chain stops at the first field that differs.
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }
      return 
          (_commanderId.Equals(p._commanderId)) &&
          (_displayOrder.Equals(p._displayOrder)) &&
          (_vehicleLevel.Equals(p._vehicleLevel)) &&
          (_preferenceVehicleId.Equals(p._preferenceVehicleId)) &&
          (_preferenceGameDefinitionId.Equals(p._preferenceGameDefinitionId)) &&
          (_preferenceValueToReach.Equals(p._preferenceValueToReach)) &&
          (_preferenceItemId.Equals(p._preferenceItemId)) &&
          (_selectable.Equals(p._selectable)) &&
          (_name.Equals(p._name)) &&
          (_friendlyName.Equals(p._friendlyName)) &&
          (_style.Equals(p._style)) &&
          (_description.Equals(p._description)) &&
          (_visualBundle.Equals(p._visualBundle)) &&
          (ArrayEquals(_images, p._images)) &&
          (_gameSyncState.Equals(p._gameSyncState)) &&
          (ArrayEquals(_stars, p._stars)) &&
          (ArrayEquals(_vehicleRestrictions, p._vehicleRestrictions)) &&
          (ArrayEquals(_drivingLicenseCategory, p._drivingLicenseCategory)) &&
          (_openPlayUnlockRank.Equals(p._openPlayUnlockRank)) &&
          (_tier.Equals(p._tier));
    }

    /// <summary>
    /// Hash code over the value fields
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        // Starts at 17 and, for each field, multiplies by 23 and adds that field's hash, wrapping
        // on overflow inside unchecked. Only the numeric and flag fields take part, so commanders
        // that differ only in text or arrays share a hash, which still agrees with Equals. For
        // example, commanderId 5 makes the first step 17 * 23 + 5 = 396.
        int result = 17;
        result = result * 23 + _commanderId.GetHashCode();
        result = result * 23 + _displayOrder.GetHashCode();
        result = result * 23 + _vehicleLevel.GetHashCode();
        result = result * 23 + _preferenceVehicleId.GetHashCode();
        result = result * 23 + _preferenceGameDefinitionId.GetHashCode();
        result = result * 23 + _preferenceValueToReach.GetHashCode();
        result = result * 23 + _preferenceItemId.GetHashCode();
        result = result * 23 + _selectable.GetHashCode();
        result = result * 23 + _openPlayUnlockRank.GetHashCode();
        result = result * 23 + _tier.GetHashCode();
        return result;
      }
    }
    #endregion
  }
} // end namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
