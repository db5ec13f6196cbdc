/*
 * Holds one item record, made of a nested vehicle add-on plus a bay, timing, a loadout flag, two
 * strings and a power weight, and converts it to and from a binary layout. The add-on is read and
 * written first, by its own Unpack and Pack on the same reader or writer, and this record's fields
 * follow in a fixed order. Size adds the add-on's size to the bytes counted here. The setters keep
 * the add-on non-null and cap both strings at 255 UTF-8 bytes, while Unpack fills the fields
 * directly.
 */
namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
{
  public class GameItem {
    private GameVehicleAddOn _vehicleAddOn;
    private uint _bayType;
    private float _activationDelay;
    private bool _isAvailableInLoadout;
    private string _armoryMovie;
    private string _trait;
    private float _itemPower;
    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public GameItem() {
      // The add-on starts as a fresh instance so that Pack, Size and GetHashCode, which call into
      // it without a null check, work on a default-constructed item.
      vehicleAddOn = new GameVehicleAddOn();
    }

    /// <summary>
    /// Explicit value constructor
    /// </summary>
    public GameItem(GameVehicleAddOn vehicleAddOn, uint bayType, float activationDelay, bool isAvailableInLoadout, string armoryMovie, string trait, float itemPower) {
      // Assigns through the setters, so a null add-on throws ArgumentNullException and an
      // over-long string throws ArgumentException.
      this.vehicleAddOn = vehicleAddOn;
      this.bayType = bayType;
      this.activationDelay = activationDelay;
      this.isAvailableInLoadout = isAvailableInLoadout;
      this.armoryMovie = armoryMovie;
      this.trait = trait;
      this.itemPower = itemPower;
    }

    /// <summary>
    /// Buffer unpack constructor
    /// </summary>
    public GameItem(global::System.IO.Stream stream) {
      Unpack(stream);
    }

    /// <summary>
    /// Buffer unpack from a BinaryReader
    /// </summary>
    public GameItem(global::System.IO.BinaryReader reader) {
      // Lets an outer record parse this item in place from its own reader.
      Unpack(reader);
    }
    #endregion

    #region Public Properties

    public GameVehicleAddOn vehicleAddOn {
      get { return _vehicleAddOn; }
      set {
        // Null is rejected because Pack, Size, Equals and GetHashCode all call members on the
        // add-on without checking for null.
        if (value == null)
        {
          throw new global::System.ArgumentNullException("vehicleAddOn cannot be null.", "value");
        }
        _vehicleAddOn = value;
      }
    }

    /// <summary>
    /// bay type this is assigned to, if bay type is out of range (ie ItemBayType.OUT_OF_RANGE) assume it isn't assigned to any bay
    /// </summary>
    public uint bayType {
      get { return _bayType; }
      set { _bayType = value; }
    }

    ///<summary>
    /// activationDelay, value is between [0, 3]
    /// </summary>
    public float activationDelay {
      get { return _activationDelay; }
      set { _activationDelay = value; }
    }

    public bool isAvailableInLoadout {
      get { return _isAvailableInLoadout; }
      set { _isAvailableInLoadout = value; }
    }

    public string armoryMovie {
      get { return _armoryMovie; }
      set {
        // Counts UTF-8 bytes, not characters, so that the value fits the one-byte length Pack
        // writes. Null and empty strings pass.
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("armoryMovie string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _armoryMovie = value;
      }
    }

    ///<summary>
    /// trait name (see Traits.csv for list)
    /// </summary>
    public string trait {
      get { return _trait; }
      set {
        if( !string.IsNullOrEmpty( value ) && (global::System.Text.Encoding.UTF8.GetByteCount(value) > 255))
        {
          throw new global::System.ArgumentException("trait string is too long. Must decode to less than or equal to 255 bytes.", "value");
        }
        _trait = value;
      }
    }

    ///<summary>
    /// item power weight
    /// </summary>
    public float itemPower {
      get { return _itemPower; }
      set { _itemPower = value; }
    }
    #endregion

    /// <summary>
    /// Explicit property value initialization
    /// </summary>
    public GameItem Initialize(GameVehicleAddOn vehicleAddOn, uint bayType, float activationDelay, bool isAvailableInLoadout, string armoryMovie, string trait, float itemPower) {
      // Returns this for chaining. A setter that throws leaves every property assigned before it
      // already changed.
      this.vehicleAddOn = vehicleAddOn;
      this.bayType = bayType;
      this.activationDelay = activationDelay;
      this.isAvailableInLoadout = isAvailableInLoadout;
      this.armoryMovie = armoryMovie;
      this.trait = trait;
      this.itemPower = itemPower;
      return this;
    }

    /// <summary>
    /// Buffer unpack from a Stream
    /// </summary>
    public void Unpack(global::System.IO.Stream stream) {
      var reader = new global::System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    /// <summary>
    /// Buffer unpack from a BinaryReader
    /// </summary>
    public void Unpack(global::System.IO.BinaryReader reader) {
      // The add-on's bytes come first, and it moves the reader past its own layout before bayType
      // is read. After it, bayType takes 4 bytes, activationDelay 4, the flag 1, each string a
      // length byte plus its text, and itemPower 4.
      _vehicleAddOn = new global::Cyvavio.DriveEngine.ExternalInterface.MetaGame.GameVehicleAddOn(reader);
      _bayType = reader.ReadUInt32();
      _activationDelay = reader.ReadSingle();
      _isAvailableInLoadout = reader.ReadBoolean();
      {
        // A zero length gives an empty string, so an item packed with a null armoryMovie or trait
        // comes back with empty strings.
        int __count0 = reader.ReadByte();
        byte[] __bytes0 = reader.ReadBytes(__count0);
        _armoryMovie = global::System.Text.Encoding.UTF8.GetString(__bytes0);
      }
      {
        int __count1 = reader.ReadByte();
        byte[] __bytes1 = reader.ReadBytes(__count1);
        _trait = global::System.Text.Encoding.UTF8.GetString(__bytes1);
      }
      _itemPower = reader.ReadSingle();
    }

    /// <summary>
    /// Buffer pack to a Stream
    /// </summary>
    public void Pack(global::System.IO.Stream stream) {
      var writer = new global::System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    /// <summary>
    /// Buffer pack to a BinaryWriter
    /// </summary>
    public void Pack(global::System.IO.BinaryWriter writer) {
      // Mirrors Unpack's order exactly, with the add-on writing itself first to the same writer.
      _vehicleAddOn.Pack(writer);
      writer.Write(_bayType);
      writer.Write(_activationDelay);
      writer.Write(_isAvailableInLoadout);
      // A null string writes a lone 0 length. Otherwise its byte count, kept at 255 or below by
      // the setter, goes in one byte before the text.
      if (_armoryMovie != null) {
        byte[] __bytes0 = global::System.Text.Encoding.UTF8.GetBytes(_armoryMovie);
        writer.Write((byte)(__bytes0.Length));
        writer.Write(__bytes0);
      }
      else {
        writer.Write((byte)0);
      }
      if (_trait != null) {
        byte[] __bytes1 = global::System.Text.Encoding.UTF8.GetBytes(_trait);
        writer.Write((byte)(__bytes1.Length));
        writer.Write(__bytes1);
      }
      else {
        writer.Write((byte)0);
      }
      writer.Write(_itemPower);
    }

    ///<summary>
    /// Size, in bytes, of the serialized object
    /// </summary>
    public int Size {
      get {
        // With both strings null this returns the add-on's size plus 4 + 4 + 1 + 1 + 1 + 4 = 15
        // bytes, and a trait of "abc" adds 3 more.
        int __size = 0;
        __size += vehicleAddOn.Size;
        __size += sizeof(uint); // bayType
        __size += sizeof(float); // activationDelay
        __size += 1; // isAvailableInLoadout
        __size += 1; // armoryMovie::Length
        if (armoryMovie != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(armoryMovie); // armoryMovie
        }
        __size += 1; // trait::Length
        if (trait != null) {
          __size += global::System.Text.Encoding.UTF8.GetByteCount(trait); // trait
        }
        __size += sizeof(float); // itemPower
        return __size;
      }
    }

    #region Equality members

    /// <summary>
    /// ArrayEquals array helper function.
    /// </summary>
    public static bool ArrayEquals<T>(global::System.Collections.Generic.IList<T> a1, global::System.Collections.Generic.IList<T> a2)
    {
      // Lists that are the same reference match, including two nulls. Otherwise both must be
      // non-null, with equal counts and pairwise-equal elements.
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
    public static bool operator ==(GameItem a, GameItem b)
    {
      // A null left operand equals only null; otherwise the typed Equals decides.
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    /// <summary>
    /// NotEquals operator.
    /// </summary>
    public static bool operator !=(GameItem a, GameItem b)
    {
      return !(a == b);
    }

    /// <summary>
    /// Default object equality function.
    /// </summary>
    public override bool Equals(object obj)
    {
      // Anything that is not a GameItem becomes null through the cast and compares unequal.
      return this.Equals(obj as GameItem);
    }

    /// <summary>
    /// Typed equality function.
    /// </summary>
    public bool Equals(GameItem p)
    {
      // The add-on is compared with its own Equals, and the float fields use float.Equals, under
      // which NaN equals NaN.
      if (object.ReferenceEquals(p, null))
      {
        return false;
      }
      // A null armoryMovie or trait compares equal only to null. After Unpack both are
      // non-null.
      return 
          (_vehicleAddOn.Equals(p._vehicleAddOn)) &&
          (_bayType.Equals(p._bayType)) &&
          (_activationDelay.Equals(p._activationDelay)) &&
          (_isAvailableInLoadout.Equals(p._isAvailableInLoadout)) &&
          (string.Equals(_armoryMovie, p._armoryMovie)) &&
          (string.Equals(_trait, p._trait)) &&
          (_itemPower.Equals(p._itemPower));
    }

    /// <summary>
    /// Hash code over the value fields
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        // Uses the same 17-and-23 mix as Commander, covering the add-on's hash and the numeric and
        // flag fields but not the two strings, and wraps on overflow inside unchecked.
        int result = 17;
        result = result * 23 + _vehicleAddOn.GetHashCode();
        result = result * 23 + _bayType.GetHashCode();
        result = result * 23 + _activationDelay.GetHashCode();
        result = result * 23 + _isAvailableInLoadout.GetHashCode();
        result = result * 23 + _itemPower.GetHashCode();
        return result;
      }
    }
    #endregion
  }
} // end namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
