namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
{
  public class GameDefinition
  {
    private byte _gameTypeId;

    ///  Minimum players required to play this game, and therefore one cannot create tournaments for
    ///  the modal game with fewer players.
    private byte _minPlayers;

    //immutable: name of game type

    private string _name;

    //immutable: units in which to count score

    private string _scoreUnits;

    ///  Immutable: One line per description, which are meant to be combined with newline characters.
    private string[] _descriptionLines;

    ///  Immutable: score values that define the rankings e.g., <20 = Rank 1, <50 = Rank 2, etc.
    private int[] _scoreValues;

    //constructor
    public GameDefinition()
    {
    }

    public GameDefinition(byte gameTypeId, byte minPlayers, string name, string scoreUnits, string[] descriptionLines, int[] scoreValues)
    {
      // Goes through the property setters so the 255 limits apply at construction too.
      this.gameTypeId = gameTypeId;
      this.minPlayers = minPlayers;
      this.name = name;
      this.scoreUnits = scoreUnits;
      this.descriptionLines = descriptionLines;
      this.scoreValues = scoreValues;
    }

    public GameDefinition(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public GameDefinition(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    public byte gameTypeId
    {
      get
      {
        return _gameTypeId;
      }
      set
      {
        _gameTypeId = value;
      }
    }

    ///  
    ///  Minimum players required to play this game, and therefore one cannot create tournaments for
    ///  the modal game with fewer players.
    /// 
    public byte minPlayers
    {
      get
      {
        return _minPlayers;
      }
      set
      {
        _minPlayers = value;
      }
    }

    ///  
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    /// 
    public string name
    {
      get
      {
        return _name;
      }
      set
      {
        // The limit counts UTF-8 bytes, not characters, because Pack writes the byte count in a
        // single byte. 128 copies of "é" (2 bytes each) make 256 bytes and are rejected. Null and
        // empty skip the check and pack as length 0.
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _name = value;
      }
    }

    ///  
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    /// 
    public string scoreUnits
    {
      get
      {
        return _scoreUnits;
      }
      set
      {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("scoreUnits string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _scoreUnits = value;
      }
    }

    ///  
    ///  Array of strings is not allowed to have null entries.
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    ///  Immutable: One line per description, which are meant to be combined with newline characters.
    /// 
    public string[] descriptionLines
    {
      get
      {
        return _descriptionLines;
      }
      set
      {
        // The count is packed in one byte, so at most 255 lines.
        if (value != null && value.LongLength > 255)
          throw new System.ArgumentException("descriptionLines variable-length array is too long. Must be less than or equal to 255.", "value");
        _descriptionLines = value;
      }
    }

    ///  
    ///  Immutable: score values that define the rankings e.g., <20 = Rank 1, <50 = Rank 2, etc.
    /// 
    public int[] scoreValues
    {
      get
      {
        return _scoreValues;
      }
      set
      {
        // The count is packed in one byte, so at most 255 scores, each 4 bytes.
        if (value != null && value.LongLength > 255)
          throw new System.ArgumentException("scoreValues variable-length array is too long. Must be less than or equal to 255.", "value");
        _scoreValues = value;
      }
    }

    /// <summary>
    /// Assigns through the setters in order, so an over-long value throws after earlier fields have
    /// already changed. Returns this so calls can be chained.
    /// </summary>
    public GameDefinition Initialize(byte gameTypeId, byte minPlayers, string name, string scoreUnits, string[] descriptionLines, int[] scoreValues)
    {
      this.gameTypeId = gameTypeId;
      this.minPlayers = minPlayers;
      this.name = name;
      this.scoreUnits = scoreUnits;
      this.descriptionLines = descriptionLines;
      this.scoreValues = scoreValues;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      // The reader is not disposed, which leaves the caller's stream open; disposing a
      // BinaryReader would close the stream.
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // Field order here must match Pack exactly. There are no tags or markers, so each read
      // depends on the bytes consumed before it. Fields are set directly, bypassing the setters;
      // the one-byte prefixes already keep lengths within their limits.
      _gameTypeId = reader.ReadByte();
      _minPlayers = reader.ReadByte();
      {
        int count = reader.ReadByte();
        // ReadBytes returns fewer bytes rather than throwing if the stream ends early, so a
        // truncated message yields a shorter string. ReadByte itself throws EndOfStreamException
        // at end of stream.
        byte[] bytes = reader.ReadBytes(count);
        // An absent value decodes as an empty string, never null, so a null name packed earlier
        // comes back as "" rather than null.
        _name = System.Text.Encoding.UTF8.GetString(bytes);
      }
      {
        int count = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(count);
        _scoreUnits = System.Text.Encoding.UTF8.GetString(bytes);
      }
      {
        int length = reader.ReadByte();
        // A count of 0 gives an empty array, never null. A null array packed earlier comes back
        // empty, and ArrayEquals treats null and empty as different.
        _descriptionLines = new string[length];
        for (var i = 0; i < length; i++)
        {
          int count = reader.ReadByte();
          byte[] bytes = reader.ReadBytes(count);
          _descriptionLines[i] = System.Text.Encoding.UTF8.GetString(bytes);
        }
      }
      {
        int length = reader.ReadByte();
        _scoreValues = new int[length];
        for (var i = 0; i < length; i++)
        {
          // ReadInt32 reads 4 bytes little-endian, matching BinaryWriter.Write(int) in Pack.
          _scoreValues[i] = reader.ReadInt32();
        }
      }
    }

    public void Pack(System.IO.Stream stream)
    {
      // The writer is not disposed, so the caller's stream is not closed.
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      {
        writer.Write(_gameTypeId);
      }
      {
        writer.Write(_minPlayers);
      }
      {
        if (_name != null)
        {
          byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_name);
          // The setter caps the UTF-8 length at 255, so this byte cast keeps the full length.
          writer.Write((byte)(bytes.Length));
          writer.Write(bytes);
        }
        else
        {
          // A null string is written as length 0, the same bytes as an empty string.
          writer.Write((byte)0);
        }
      }
      {
        if (_scoreUnits != null)
        {
          byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_scoreUnits);
          writer.Write((byte)(bytes.Length));
          writer.Write(bytes);
        }
        else
        {
          writer.Write((byte)0);
        }
      }
      {
        if (_descriptionLines != null)
        {
          writer.Write((byte)(_descriptionLines.Length));
          for (var i = 0; i < _descriptionLines.Length; i++)
          {
            // Null lines pack as zero-length strings and read back as empty strings.
            if (_descriptionLines[i] != null)
            {
              byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_descriptionLines[i]);
              writer.Write((byte)(bytes.Length));
              writer.Write(bytes);
            }
            else
            {
              writer.Write((byte)0);
            }
          }
        }
        else
        {
          // A null array writes count 0, which is indistinguishable on the wire from an empty
          // array.
          writer.Write((byte)0);
        }
      }
      {
        if (_scoreValues != null)
        {
          writer.Write((byte)(_scoreValues.Length));
          for (var i = 0; i < _scoreValues.Length; i++)
          {
            writer.Write(_scoreValues[i]);
          }
        }
        else
        {
          writer.Write((byte)0);
        }
      }
    }

    /// <summary>
    /// Must agree byte for byte with Pack: a 1-byte prefix before each string and array, plus
    /// content. Example: name "Race" (4), scoreUnits "pts" (3), lines {"a","bc"}, scores {20,50}
    /// gives 2 + 5 + 4 + (1+2+3) + (1+8) = 26.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        //gameTypeId
        size += 1;
        //minPlayers
        size += 1;
        //name
        size += 1; //for size
        if (name != null)
        {
          size += System.Text.Encoding.UTF8.GetByteCount(name);
        }
        //scoreUnits
        size += 1; //for size
        if (scoreUnits != null)
        {
          size += System.Text.Encoding.UTF8.GetByteCount(scoreUnits);
        }
        //descriptionLines
        size += 1; //for size
        if (descriptionLines != null)
        {
          for (var i = 0; i < descriptionLines.Length; i++)
          {
            size += 1; //for size of string
            if (descriptionLines[i] != null)
            {
              size += System.Text.Encoding.UTF8.GetByteCount(descriptionLines[i]);
            }
          }
        }
        //scoreValues
        size += 1; //for length
        if (scoreValues != null)
        {
          size += scoreValues.Length * 4;
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
    {
      // The same reference, including both being null, counts as equal before any null check.
      if (System.Object.ReferenceEquals(a1, a2))
        return true;
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++)
      {
        // Elements use their own Equals, so message-type elements compare by value through their
        // overrides.
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(GameDefinition a, GameDefinition b)
    {
      // A null left operand is handled here so Equals is never called on null; two nulls are
      // equal.
      if (System.Object.ReferenceEquals(a, null))
        return System.Object.ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(GameDefinition a, GameDefinition b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      // The as cast turns any other type into null, which the typed Equals reports as unequal.
      return Equals(obj as GameDefinition);
    }

    public bool Equals(GameDefinition p)
    {
      if (System.Object.ReferenceEquals(p, null))
      {
        return false;
      }
      return (_gameTypeId.Equals(p._gameTypeId)) && (_minPlayers.Equals(p._minPlayers)) && (string.Equals(_name, p._name)) && (string.Equals(_scoreUnits, p._scoreUnits)) && ArrayEquals(_descriptionLines, p._descriptionLines) && ArrayEquals(_scoreValues, p._scoreValues);
    }

    public override int GetHashCode()
    {
      // Overflow is fine, just wrap
      unchecked
      {
        int hash = 17;
        // Only the two id bytes feed the hash. Equal definitions always share them, so the hash
        // stays consistent with Equals, while definitions that differ only in text or arrays
        // collide. With gameTypeId 3 and minPlayers 2: 17*23+3 = 394, then 394*23+2 = 9064.
        hash = hash * 23 + _gameTypeId.GetHashCode();
        hash = hash * 23 + _minPlayers.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Has no fields: Pack writes nothing, Unpack reads nothing and Size is always 0.
  /// </summary>
  public class RequestGameTypeUpdateAll
  {
    //constructor
    public RequestGameTypeUpdateAll()
    {
    }

    public RequestGameTypeUpdateAll(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public RequestGameTypeUpdateAll(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    public void Unpack(System.IO.Stream stream)
    {
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
    }

    public void Pack(System.IO.Stream stream)
    {
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
    }

    public int Size
    {
      get
      {
        int size = 0;
        return size;
      }
    }
  }

  /// <summary>
  /// Carries the full list of game definitions, packed back to back after a one-byte count.
  /// </summary>
  public class UpdateGameTypes
  {
    /// <summary>
    ///  All game types in the system.
    /// </summary>
    private GameDefinition[] _gameTypes;

    //constructor
    public UpdateGameTypes()
    {
    }

    public UpdateGameTypes(GameDefinition[] gameTypes)
    {
      this.gameTypes = gameTypes;
    }

    public UpdateGameTypes(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public UpdateGameTypes(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    ///  
    ///  Array of structs is not allowed to have null entries.
    ///  All game types in the system.
    /// 
    public GameDefinition[] gameTypes
    {
      get
      {
        return _gameTypes;
      }
      set
      {
        if (value != null && value.LongLength > 255)
          throw new System.ArgumentException("gameTypes variable-length array is too long. Must be less than or equal to 255.", "value");
        _gameTypes = value;
      }
    }

    public UpdateGameTypes Initialize(GameDefinition[] gameTypes)
    {
      this.gameTypes = gameTypes;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      {
        // The count is one byte, up to 255 definitions. Each GameDefinition consumes its own
        // variable length, so entries must be read in sequence.
        int length = reader.ReadByte();
        _gameTypes = new GameDefinition[length];
        for (var i = 0; i < length; i++)
        {
          _gameTypes[i] = new GameDefinition(reader);
        }
      }
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      {
        if (_gameTypes != null)
        {
          // The count byte is written before entries are checked, so a null entry throws after
          // part of the message is already in the stream.
          writer.Write((byte)(_gameTypes.Length));
          for (var i = 0; i < _gameTypes.Length; i++)
          {
            if (_gameTypes[i] == null)
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            _gameTypes[i].Pack(writer);
          }
        }
        else
        {
          writer.Write((byte)0);
        }
      }
    }

    public int Size
    {
      get
      {
        int size = 0;
        //gameTypes
        size += 1; //for length
        if (gameTypes != null)
        {
          for (var i = 0; i < gameTypes.Length; i++)
          {
            // Size throws for a null entry just as Pack does, so a size is never reported for a
            // message that cannot be packed.
            if (gameTypes[i] == null)
              throw new System.InvalidOperationException("Messages may not have null members.");
            size += gameTypes[i].Size;
          }
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
    {
      if (System.Object.ReferenceEquals(a1, a2))
        return true;
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(UpdateGameTypes a, UpdateGameTypes b)
    {
      if (System.Object.ReferenceEquals(a, null))
        return System.Object.ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(UpdateGameTypes a, UpdateGameTypes b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as UpdateGameTypes);
    }

    public bool Equals(UpdateGameTypes p)
    {
      if (System.Object.ReferenceEquals(p, null))
      {
        return false;
      }
      // Definitions are compared by value through GameDefinition.Equals.
      return ArrayEquals(_gameTypes, p._gameTypes);
    }

    public override int GetHashCode()
    {
      // Overflow is fine, just wrap
      unchecked
      {
        int hash = 17;
        // Every instance returns 17. That never contradicts Equals, but it puts all instances in
        // the same hash bucket.
        return hash;
      }
    }
  }

  /// <summary>
  /// Wire form: the add-on's own bytes, then effectName and effectValue, each with a one-byte
  /// length prefix.
  /// </summary>
  public class GameUpgrade
  {
    private GameVehicleAddOn _vehicleAddOn;

    ///  Maps to what is in the add on rule effect text file 
    private string _effectName;

    ///  Maps to what is in the add on rule effect text file 
    private string _effectValue;

    //constructor
    public GameUpgrade()
    {
      // Creating the add-on here lets Pack, Size, Equals and GetHashCode use it without a null
      // check; the setter rejects null afterwards.
      vehicleAddOn = new GameVehicleAddOn();
    }

    public GameUpgrade(GameVehicleAddOn vehicleAddOn, string effectName, string effectValue)
    {
      this.vehicleAddOn = vehicleAddOn;
      this.effectName = effectName;
      this.effectValue = effectValue;
    }

    public GameUpgrade(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public GameUpgrade(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    public GameVehicleAddOn vehicleAddOn
    {
      get
      {
        return _vehicleAddOn;
      }
      set
      {
        if (value == null)
          throw new System.ArgumentNullException("vehicleAddOn cannot be null.", "value");
        _vehicleAddOn = value;
      }
    }

    ///  
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    ///  Maps to what is in the add on rule effect text file 
    /// 
    public string effectName
    {
      get
      {
        return _effectName;
      }
      set
      {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("effectName string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _effectName = value;
      }
    }

    ///  
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    ///  Maps to what is in the add on rule effect text file 
    /// 
    public string effectValue
    {
      get
      {
        return _effectValue;
      }
      set
      {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("effectValue string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _effectValue = value;
      }
    }

    public GameUpgrade Initialize(GameVehicleAddOn vehicleAddOn, string effectName, string effectValue)
    {
      this.vehicleAddOn = vehicleAddOn;
      this.effectName = effectName;
      this.effectValue = effectValue;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      // The add-on is read first because it comes first on the wire; how many bytes it consumes is
      // decided by GameVehicleAddOn itself.
      _vehicleAddOn = new GameVehicleAddOn(reader);
      {
        int count = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(count);
        _effectName = System.Text.Encoding.UTF8.GetString(bytes);
      }
      {
        int count = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(count);
        _effectValue = System.Text.Encoding.UTF8.GetString(bytes);
      }
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      {
        _vehicleAddOn.Pack(writer);
      }
      {
        if (_effectName != null)
        {
          byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_effectName);
          writer.Write((byte)(bytes.Length));
          writer.Write(bytes);
        }
        else
        {
          writer.Write((byte)0);
        }
      }
      {
        if (_effectValue != null)
        {
          byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_effectValue);
          writer.Write((byte)(bytes.Length));
          writer.Write(bytes);
        }
        else
        {
          writer.Write((byte)0);
        }
      }
    }

    /// <summary>
    /// The total is the add-on's Size plus 1 + UTF-8 length for each string; for example "speed"
    /// and "10" add 6 + 3 = 9 bytes.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        //vehicleAddOn
        size += vehicleAddOn.Size;
        //effectName
        size += 1; //for size
        if (effectName != null)
        {
          size += System.Text.Encoding.UTF8.GetByteCount(effectName);
        }
        //effectValue
        size += 1; //for size
        if (effectValue != null)
        {
          size += System.Text.Encoding.UTF8.GetByteCount(effectValue);
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
    {
      if (System.Object.ReferenceEquals(a1, a2))
        return true;
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(GameUpgrade a, GameUpgrade b)
    {
      if (System.Object.ReferenceEquals(a, null))
        return System.Object.ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(GameUpgrade a, GameUpgrade b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as GameUpgrade);
    }

    public bool Equals(GameUpgrade p)
    {
      if (System.Object.ReferenceEquals(p, null))
      {
        return false;
      }
      return (_vehicleAddOn.Equals(p._vehicleAddOn)) && (string.Equals(_effectName, p._effectName)) && (string.Equals(_effectValue, p._effectValue));
    }

    public override int GetHashCode()
    {
      // Overflow is fine, just wrap
      unchecked
      {
        int hash = 17;
        // Only the add-on feeds the hash, so upgrades differing only in effect text collide.
        hash = hash * 23 + _vehicleAddOn.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Fixed 9-byte record: rewardId and count as UInt16, weight as a 4-byte float, reward type as
  /// one byte, in that order.
  /// </summary>
  public class LootDropReward
  {
    ///  
    ///  Reference to the id for the reward. If rewardType is Money, this is 0
    /// 
    private ushort _rewardId;

    ///  
    ///  Count of how many of this reward they can get (for total rewards, it is what the player earned for one completion of all)
    ///  (for incremental rewards, it is how much they get each interval)
    /// 
    private ushort _count;

    ///  
    ///  Weight to use for loot drop box distribution (split by lootpack size) 
    /// 
    private float _weight;

    ///  
    ///  Type of reward at the loot drop box (e.g., Total, Interval) 
    /// 
    private ELootDropRewardType _eLootDropRewardType;

    //constructor
    public LootDropReward()
    {
    }

    public LootDropReward(ushort rewardId, ushort count, float weight, ELootDropRewardType eLootDropRewardType)
    {
      this.rewardId = rewardId;
      this.count = count;
      this.weight = weight;
      this.eLootDropRewardType = eLootDropRewardType;
    }

    public LootDropReward(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public LootDropReward(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    ///  
    ///  Reference to the id for the reward. If rewardType is Money, this is 0
    /// 
    public ushort rewardId
    {
      get
      {
        return _rewardId;
      }
      set
      {
        _rewardId = value;
      }
    }

    ///  
    ///  Count of how many of this reward they can get (for total rewards, it is what the player earned for one completion of all)
    ///  (for incremental rewards, it is how much they get each interval)
    /// 
    public ushort count
    {
      get
      {
        return _count;
      }
      set
      {
        _count = value;
      }
    }

    ///  
    ///  Weight to use for loot drop box distribution (split by lootpack size) 
    /// 
    public float weight
    {
      get
      {
        return _weight;
      }
      set
      {
        _weight = value;
      }
    }

    ///  
    ///  Type of reward at the loot drop box (e.g., Total, Interval) 
    /// 
    public ELootDropRewardType eLootDropRewardType
    {
      get
      {
        return _eLootDropRewardType;
      }
      set
      {
        _eLootDropRewardType = value;
      }
    }

    public LootDropReward Initialize(ushort rewardId, ushort count, float weight, ELootDropRewardType eLootDropRewardType)
    {
      this.rewardId = rewardId;
      this.count = count;
      this.weight = weight;
      this.eLootDropRewardType = eLootDropRewardType;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      _rewardId = reader.ReadUInt16();
      _count = reader.ReadUInt16();
      _weight = reader.ReadSingle();
      // Any byte is accepted and cast to the enum without a range check, so values with no named
      // member are kept as read.
      _eLootDropRewardType = (ELootDropRewardType) reader.ReadByte();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      {
        writer.Write(_rewardId);
      }
      {
        writer.Write(_count);
      }
      {
        // Written as a 4-byte IEEE 754 single, so the weight round-trips exactly.
        writer.Write(_weight);
      }
      {
        // The enum is narrowed to one byte, so only values 0–255 survive a round trip.
        writer.Write((byte) _eLootDropRewardType);
      }
    }

    public int Size
    {
      get
      {
        int size = 0;
        //rewardId
        size += 2;
        //count
        size += 2;
        //weight
        size += 4;
        //eLootDropRewardType
        size += 1;
        return size;
      }
    }

    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
    {
      if (System.Object.ReferenceEquals(a1, a2))
        return true;
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(LootDropReward a, LootDropReward b)
    {
      if (System.Object.ReferenceEquals(a, null))
        return System.Object.ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(LootDropReward a, LootDropReward b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LootDropReward);
    }

    public bool Equals(LootDropReward p)
    {
      if (System.Object.ReferenceEquals(p, null))
      {
        return false;
      }
      // Weights compare with float.Equals, which is exact: two weights differing in the last bit
      // are unequal, and NaN equals NaN.
      return (_rewardId.Equals(p._rewardId)) && (_count.Equals(p._count)) && (_weight.Equals(p._weight)) && (_eLootDropRewardType.Equals(p._eLootDropRewardType));
    }

    public override int GetHashCode()
    {
      // Overflow is fine, just wrap
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _rewardId.GetHashCode();
        hash = hash * 23 + _count.GetHashCode();
        hash = hash * 23 + _weight.GetHashCode();
        hash = hash * 23 + _eLootDropRewardType.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Wire form: id as UInt16, name and image with one-byte length prefixes, then a UInt16 count
  /// followed by fixed-size rewards.
  /// </summary>
  public class LootDropBox
  {
    ///  
    ///  Unique identifer for the loot drop box 
    /// 
    private ushort _id;
    private string _name;

    ///  
    ///  Reference to the sprite on the NGUI atlas 
    /// 
    private string _image;

    ///  
    ///  List of rewards in this loot drop box 
    /// 
    private LootDropReward[] _rewards;

    //constructor
    public LootDropBox()
    {
    }

    public LootDropBox(ushort id, string name, string image, LootDropReward[] rewards)
    {
      this.id = id;
      this.name = name;
      this.image = image;
      this.rewards = rewards;
    }

    public LootDropBox(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public LootDropBox(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    ///  
    ///  Unique identifer for the loot drop box 
    /// 
    public ushort id
    {
      get
      {
        return _id;
      }
      set
      {
        _id = value;
      }
    }

    ///  
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    /// 
    public string name
    {
      get
      {
        return _name;
      }
      set
      {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _name = value;
      }
    }

    ///  
    ///  Byte arrays are decoded using UTF8. Null values are equivalent to unicode strings of zero length (but not equivalent to
    ///  unicode strings consisting of exactly one NUL character). Some serializers may elide nulls with zero length.
    ///  Reference to the sprite on the NGUI atlas 
    /// 
    public string image
    {
      get
      {
        return _image;
      }
      set
      {
        if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255)
          throw new System.ArgumentException("image string is too long. Must decode to less than or equal to 255 bytes.", "value");
        _image = value;
      }
    }

    ///  
    ///  Array of structs is not allowed to have null entries.
    ///  List of rewards in this loot drop box 
    /// 
    public LootDropReward[] rewards
    {
      get
      {
        return _rewards;
      }
      set
      {
        // The limit is 65535 because the count is packed as UInt16, unlike the one-byte counts in
        // the other messages.
        if (value != null && value.LongLength > 65535)
          throw new System.ArgumentException("rewards variable-length array is too long. Must be less than or equal to 65535.", "value");
        _rewards = value;
      }
    }

    public LootDropBox Initialize(ushort id, string name, string image, LootDropReward[] rewards)
    {
      this.id = id;
      this.name = name;
      this.image = image;
      this.rewards = rewards;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      _id = reader.ReadUInt16();
      {
        int count = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(count);
        _name = System.Text.Encoding.UTF8.GetString(bytes);
      }
      {
        int count = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(count);
        _image = System.Text.Encoding.UTF8.GetString(bytes);
      }
      {
        // This count is two bytes, not one as for the GameDefinition arrays.
        int length = reader.ReadUInt16();
        _rewards = new LootDropReward[length];
        for (var i = 0; i < length; i++)
        {
          _rewards[i] = new LootDropReward(reader);
        }
      }
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      {
        writer.Write(_id);
      }
      {
        if (_name != null)
        {
          byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_name);
          writer.Write((byte)(bytes.Length));
          writer.Write(bytes);
        }
        else
        {
          writer.Write((byte)0);
        }
      }
      {
        if (_image != null)
        {
          byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_image);
          writer.Write((byte)(bytes.Length));
          writer.Write(bytes);
        }
        else
        {
          writer.Write((byte)0);
        }
      }
      {
        if (_rewards != null)
        {
          // The count is written before entries are checked, so a null reward throws after the
          // count and any earlier rewards are already in the stream.
          writer.Write((ushort)(_rewards.Length));
          for (var i = 0; i < _rewards.Length; i++)
          {
            if (_rewards[i] == null)
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            _rewards[i].Pack(writer);
          }
        }
        else
        {
          // A null rewards array writes a two-byte zero count and reads back as an empty array.
          writer.Write((ushort)0);
        }
      }
    }

    public int Size
    {
      get
      {
        int size = 0;
        //id
        size += 2;
        //name
        size += 1; //for size
        if (name != null)
        {
          size += System.Text.Encoding.UTF8.GetByteCount(name);
        }
        //image
        size += 1; //for size
        if (image != null)
        {
          size += System.Text.Encoding.UTF8.GetByteCount(image);
        }
        //rewards
        size += 2; //for length
        if (rewards != null)
        {
          // Each reward takes a fixed 9 bytes on the wire (2 id, 2 count, 4 weight, 1 type),
          // matching LootDropReward.Size. That lets the total be computed without visiting
          // entries: three rewards add 27 bytes after the 2-byte count. This must change whenever
          // LootDropReward's layout changes.
          size += rewards.Length * 9;
        }
        return size;
      }
    }

    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
    {
      if (System.Object.ReferenceEquals(a1, a2))
        return true;
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(LootDropBox a, LootDropBox b)
    {
      if (System.Object.ReferenceEquals(a, null))
        return System.Object.ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(LootDropBox a, LootDropBox b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LootDropBox);
    }

    public bool Equals(LootDropBox p)
    {
      if (System.Object.ReferenceEquals(p, null))
      {
        return false;
      }
      return (_id.Equals(p._id)) && (string.Equals(_name, p._name)) && (string.Equals(_image, p._image)) && ArrayEquals(_rewards, p._rewards);
    }

    public override int GetHashCode()
    {
      // Overflow is fine, just wrap
      unchecked
      {
        int hash = 17;
        // Only the id feeds the hash, so boxes sharing an id but differing elsewhere collide.
        hash = hash * 23 + _id.GetHashCode();
        return hash;
      }
    }
  }

  /// <summary>
  /// Fixed 7-byte record: rewardId, count, type byte, claimedCount. The type byte sits between the
  /// two counts on the wire.
  /// </summary>
  public class LootReceived
  {
    ///  
    ///  Id for the reward. If type code is Money, this is 0
    /// 
    private ushort _rewardId;

    ///  
    ///  Count of the number of items received. In a multi-open situation, this can be multiplied, so it won't be 1
    /// 
    private ushort _count;

    ///  
    ///  Type code for the loot drop, whether interval or set totals 
    /// 
    private ELootDropRewardType _eLootDropRewardType;

    ///  
    ///  Count of how many of this reward the player has claimed 
    /// 
    private ushort _claimedCount;

    //constructor
    public LootReceived()
    {
    }

    public LootReceived(ushort rewardId, ushort count, ELootDropRewardType eLootDropRewardType, ushort claimedCount)
    {
      this.rewardId = rewardId;
      this.count = count;
      this.eLootDropRewardType = eLootDropRewardType;
      this.claimedCount = claimedCount;
    }

    public LootReceived(System.IO.Stream stream)
    {
      Unpack(stream);
    }

    public LootReceived(System.IO.BinaryReader reader)
    {
      Unpack(reader);
    }

    ///  
    ///  Id for the reward. If type code is Money, this is 0
    /// 
    public ushort rewardId
    {
      get
      {
        return _rewardId;
      }
      set
      {
        _rewardId = value;
      }
    }

    ///  
    ///  This should be multipled by the quest box count. So if you open two reward boxes and a reward from a quest or achievement, you get three times the base reward.
    /// 
    public ushort count
    {
      get
      {
        return _count;
      }
      set
      {
        _count = value;
      }
    }

    ///  
    ///  Type code for the loot drop, whether interval or set totals 
    /// 
    public ELootDropRewardType eLootDropRewardType
    {
      get
      {
        return _eLootDropRewardType;
      }
      set
      {
        _eLootDropRewardType = value;
      }
    }

    public ushort claimedCount
    {
      get
      {
        return _claimedCount;
      }
      set
      {
        _claimedCount = value;
      }
    }

    public LootReceived Initialize(ushort rewardId, ushort count, ELootDropRewardType eLootDropRewardType, ushort claimedCount)
    {
      this.rewardId = rewardId;
      this.count = count;
      this.eLootDropRewardType = eLootDropRewardType;
      this.claimedCount = claimedCount;
      return this;
    }

    public void Unpack(System.IO.Stream stream)
    {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(System.IO.BinaryReader reader)
    {
      _rewardId = reader.ReadUInt16();
      _count = reader.ReadUInt16();
      // Any byte is accepted as the reward type; values with no named member are kept as read.
      _eLootDropRewardType = (ELootDropRewardType) reader.ReadByte();
      _claimedCount = reader.ReadUInt16();
    }

    public void Pack(System.IO.Stream stream)
    {
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(System.IO.BinaryWriter writer)
    {
      {
        writer.Write(_rewardId);
      }
      {
        writer.Write(_count);
      }
      {
        // The enum is narrowed to one byte, so only values 0–255 survive a round trip.
        writer.Write((byte) _eLootDropRewardType);
      }
      {
        writer.Write(_claimedCount);
      }
    }

    public int Size
    {
      get
      {
        // 2 + 2 + 1 + 2 = 7 bytes, independent of the values held.
        int size = 0;
        //rewardId
        size += 2;
        //count
        size += 2;
        //eLootDropRewardType
        size += 1;
        //claimedCount
        size += 2;
        return size;
      }
    }

    public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
    {
      if (System.Object.ReferenceEquals(a1, a2))
        return true;
      if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null))
        return false;
      if (a1.Count != a2.Count)
        return false;
      for (int i = 0; i < a1.Count; i++)
      {
        if (!a1[i].Equals(a2[i]))
          return false;
      }
      return true;
    }

    public static bool operator ==(LootReceived a, LootReceived b)
    {
      if (System.Object.ReferenceEquals(a, null))
        return System.Object.ReferenceEquals(b, null);
      return a.Equals(b);
    }

    public static bool operator !=(LootReceived a, LootReceived b)
    {
      return !(a == b);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LootReceived);
    }

    public bool Equals(LootReceived p)
    {
      if (System.Object.ReferenceEquals(p, null))
      {
        return false;
      }
      return (_rewardId.Equals(p._rewardId)) && (_count.Equals(p._count)) && (_eLootDropRewardType.Equals(p._eLootDropRewardType)) && (_claimedCount.Equals(p._claimedCount));
    }

    public override int GetHashCode()
    {
      // Overflow is fine, just wrap
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + _rewardId.GetHashCode();
        hash = hash * 23 + _count.GetHashCode();
        hash = hash * 23 + _eLootDropRewardType.GetHashCode();
        hash = hash * 23 + _claimedCount.GetHashCode();
        return hash;
      }
    }
  }
}
