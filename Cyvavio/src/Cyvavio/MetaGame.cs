/*
 * Defines binary message types for meta-game data: a list of medals, lists of avatar characters
 * and body parts, a list of vehicle types, and the vehicle type record itself. Each class can be
 * built from values, or read from a Stream or BinaryReader by Unpack, and written back by Pack;
 * Size gives the byte count Pack emits. Every array goes on the wire as a length prefix followed
 * by each element's own packed form, so Pack, Unpack and Size must walk fields in the same order.
 * Property setters cap lengths to what the prefix can hold, and Pack refuses null array entries.
 */
using System.Collections.Generic;
using System;
namespace Cyvavio
{
  namespace DriveEngine
  {
    namespace ExternalInterface
    {
      namespace MetaGame
      {
        /// <summary>
        /// Wraps an array of medals whose count fits in a one-byte prefix.
        /// </summary>
        public class UpdateMedals
        {
          /// <summary>
          /// Only the setter, the constructors and Unpack assign this field, so its length never
          /// exceeds 255 and the byte cast in Pack never truncates.
          /// </summary>
          private Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal[] _medals;
          public UpdateMedals() {
          }
          /// <summary>
          /// Assigns through the property, so an array longer than 255 throws here rather than
          /// later in Pack.
          /// </summary>
          public UpdateMedals(Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal[] medals) {
            this.medals = medals;
          }
          /// <summary>
          /// Reads the whole message from the stream; the stream must be positioned at the length
          /// byte.
          /// </summary>
          public UpdateMedals(System.IO.Stream stream) {
            Unpack(stream);
          }
          public UpdateMedals(System.IO.BinaryReader reader) {
            Unpack(reader);
          }
          public Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal[] medals {
            get {
              return _medals;
            }
            set {
              // Null is allowed and packs as an empty list. The limit is 255 because Pack writes
              // the count as one byte; for example, 256 medals would wrap to a count of 0.
              if(value != null && value.LongLength > 255L) {
                throw new System.ArgumentException("medals variable-length array is too long. Must be less than or equal to 255.", "value");
              }
              _medals = value;
            }
          }
          /// <summary>
          /// Same checks as the constructor, but returns this so that a reused instance can be
          /// filled and passed on in one expression.
          /// </summary>
          public UpdateMedals Initialize(Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal[] medals) {
            this.medals = medals;
            return this;
          }
          public void Unpack(System.IO.Stream stream) {
            // The reader is not disposed here, so the stream stays open for the caller after the
            // message is read.
            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
            Unpack(binaryReader);
          }
          public void Unpack(System.IO.BinaryReader reader) {
            // ReadByte yields 0 to 255, so the count needs no further range check. A zero count
            // gives an empty array, not null.
            int lenmedals = reader.ReadByte();
            _medals = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal[lenmedals];
            for(int index124 = 0; index124 < lenmedals; index124++)             {
              // Each Medal reads its own bytes from the shared reader, so elements must be decoded
              // strictly in order.
              _medals[index124] = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal(reader);
            }
          }
          public void Pack(System.IO.Stream stream) {
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
            Pack(binaryWriter);
          }
          public void Pack(System.IO.BinaryWriter writer) {
            // A null array is written as a zero count. Unpack then rebuilds it as an empty array,
            // and ArrayEquals treats empty and null as different, so a round trip of a null list
            // does not compare equal to the original.
            if(_medals != null) {
              writer.Write((byte)(_medals).Length);
              for(int index125 = 0; index125 < _medals.Length; index125++)               {
                // Checked per element so that no count is followed by fewer elements than it
                // announces; elements before the null one have already been written when this
                // throws.
                if(_medals[index125] == null) {
                  throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                _medals[index125].Pack(writer);
              }
            } else {
              writer.Write((byte)0);
            }
          }
          /// <summary>
          /// Counts one byte for the prefix plus each element's Size. For example, three medals of
          /// 4 bytes each give 1 + 12 = 13; a null or empty array gives 1.
          /// </summary>
          public int Size {
            get {
              int size = 0;
              size++;
              if(medals != null) {
                for(int index126 = 0; index126 < medals.Length; index126++)                 {
                  if(medals[index126] == null) {
                    throw new System.InvalidOperationException("Messages may not have null members.");
                  }
                  size += medals[index126].Size;
                }
              }
              return size;
            }
          }
          /// <summary>
          /// Compares lists by reference first, then by count, then element by element with Equals.
          /// Two nulls are equal, one null is not. A null element in a1 makes the Equals call
          /// throw.
          /// </summary>
          public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if(object.ReferenceEquals(a1, a2)) {
              return true;
            }
            if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
              return false;
            }
            if((a1).Count != (a2).Count) {
              return false;
            }
            for(int index127 = 0; index127 < (a1).Count; index127++)             {
              if(!(a1[index127]).Equals(a2[index127])) {
                return false;
              }
            }
            return true;
          }
          /// <summary>
          /// Handles a null left operand itself so that null == null is true and null == x is false
          /// without calling Equals on null.
          /// </summary>
          public static bool operator ==(UpdateMedals a, UpdateMedals b) {
            if(object.ReferenceEquals(a, null)) {
              return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
          }
          public static bool operator !=(UpdateMedals a, UpdateMedals b) {
            return !(a == b);
          }
          /// <summary>
          /// The as cast turns a non-UpdateMedals argument into null, which the typed overload
          /// reports as not equal.
          /// </summary>
          public override bool Equals(object obj) {
            return this.Equals(obj as UpdateMedals);
          }
          public bool Equals(UpdateMedals p) {
            if(object.ReferenceEquals(p, null)) {
              return false;
            }
            return ArrayEquals<Cyvavio.DriveEngine.ExternalInterface.MetaGame.Medal>(_medals, p._medals);
          }
          /// <summary>
          /// Returns the same value for every instance; this stays consistent with Equals, since
          /// equal objects always share a hash, but all instances fall into one bucket.
          /// </summary>
          public override int GetHashCode() {
            int hash = 17;
            return hash;
          }
        }
        /// <summary>
        /// Carries two arrays, avatar characters and then avatar body parts, each with a two-byte
        /// count prefix.
        /// </summary>
        public class UpdateAvatarMetaData
        {
          private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter[] _avatarCharacter;
          private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart[] _avatarBodyPart;
          public UpdateAvatarMetaData() {
          }
          public UpdateAvatarMetaData(Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter[] avatarCharacter, Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart[] avatarBodyPart) {
            this.avatarCharacter = avatarCharacter;
            this.avatarBodyPart = avatarBodyPart;
          }
          public UpdateAvatarMetaData(System.IO.Stream stream) {
            Unpack(stream);
          }
          public UpdateAvatarMetaData(System.IO.BinaryReader reader) {
            Unpack(reader);
          }
          public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter[] avatarCharacter {
            get {
              return _avatarCharacter;
            }
            set {
              // The limit is 65535 because Pack writes the count as a UInt16.
              if(value != null && value.LongLength > 65535L) {
                throw new System.ArgumentException("avatarCharacter variable-length array is too long. Must be less than or equal to 65535.", "value");
              }
              _avatarCharacter = value;
            }
          }
          public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart[] avatarBodyPart {
            get {
              return _avatarBodyPart;
            }
            set {
              if(value != null && value.LongLength > 65535L) {
                throw new System.ArgumentException("avatarBodyPart variable-length array is too long. Must be less than or equal to 65535.", "value");
              }
              _avatarBodyPart = value;
            }
          }
          public UpdateAvatarMetaData Initialize(Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter[] avatarCharacter, Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart[] avatarBodyPart) {
            this.avatarCharacter = avatarCharacter;
            this.avatarBodyPart = avatarBodyPart;
            return this;
          }
          public void Unpack(System.IO.Stream stream) {
            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
            Unpack(binaryReader);
          }
          public void Unpack(System.IO.BinaryReader reader) {
            // Characters are read fully before the body-part count, matching the order Pack writes
            // them; swapping the two blocks would misread every following byte.
            int lenavatarCharacter = reader.ReadUInt16();
            _avatarCharacter = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter[lenavatarCharacter];
            for(int index128 = 0; index128 < lenavatarCharacter; index128++)             {
              // AvatarCharacter decodes its own bytes from the shared reader, so the next element
              // starts where this one stops.
              _avatarCharacter[index128] = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter (reader);
            }
            int lenavatarBodyPart = reader.ReadUInt16();
            _avatarBodyPart = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart[lenavatarBodyPart];
            for(int index129 = 0; index129 < lenavatarBodyPart; index129++)             {
              _avatarBodyPart[index129] = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart (reader);
            }
          }
          public void Pack(System.IO.Stream stream) {
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
            Pack(binaryWriter);
          }
          public void Pack(System.IO.BinaryWriter writer) {
            // Each null array is written as a zero UInt16 count, so an empty and a null array pack
            // to the same two bytes.
            if(_avatarCharacter != null) {
              writer.Write((UInt16)(_avatarCharacter).Length);
              for(int index130 = 0; index130 < _avatarCharacter.Length; index130++)               {
                // A null entry throws after the count and earlier elements are already on the
                // writer.
                if(_avatarCharacter[index130] == null) {
                  throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                _avatarCharacter[index130].Pack(writer);
              }
            } else {
              writer.Write((UInt16)0);
            }
            if(_avatarBodyPart != null) {
              writer.Write((UInt16)(_avatarBodyPart).Length);
              for(int index131 = 0; index131 < _avatarBodyPart.Length; index131++)               {
                if(_avatarBodyPart[index131] == null) {
                  throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                _avatarBodyPart[index131].Pack(writer);
              }
            } else {
              writer.Write((UInt16)0);
            }
          }
          /// <summary>
          /// Two bytes per count plus the elements' sizes. With both arrays null or empty the
          /// result is 4; with two characters of 10 bytes and no body parts it is 2 + 20 + 2 = 24.
          /// </summary>
          public int Size {
            get {
              int size = 0;
              size += 2;
              if(avatarCharacter != null) {
                for(int index132 = 0; index132 < avatarCharacter.Length; index132++)                 {
                  if(avatarCharacter[index132] == null) {
                    throw new System.InvalidOperationException("Messages may not have null members.");
                  }
                  size += avatarCharacter[index132].Size;
                }
              }
              size += 2;
              if(avatarBodyPart != null) {
                for(int index133 = 0; index133 < avatarBodyPart.Length; index133++)                 {
                  if(avatarBodyPart[index133] == null) {
                    throw new System.InvalidOperationException("Messages may not have null members.");
                  }
                  size += avatarBodyPart[index133].Size;
                }
              }
              return size;
            }
          }
          public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if(object.ReferenceEquals(a1, a2)) {
              return true;
            }
            if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
              return false;
            }
            if((a1).Count != (a2).Count) {
              return false;
            }
            for(int index134 = 0; index134 < (a1).Count; index134++)             {
              if(!(a1[index134]).Equals(a2[index134])) {
                return false;
              }
            }
            return true;
          }
          public static bool operator ==(UpdateAvatarMetaData a, UpdateAvatarMetaData b) {
            if(object.ReferenceEquals(a, null)) {
              return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
          }
          public static bool operator !=(UpdateAvatarMetaData a, UpdateAvatarMetaData b) {
            return !(a == b);
          }
          public override bool Equals(object obj) {
            return this.Equals(obj as UpdateAvatarMetaData);
          }
          /// <summary>
          /// Both arrays must match element by element; the &amp;&amp; stops early, so body parts
          /// are not compared when the characters differ.
          /// </summary>
          public bool Equals(UpdateAvatarMetaData p) {
            if(object.ReferenceEquals(p, null)) {
              return false;
            }
            return ArrayEquals<Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarCharacter>(_avatarCharacter, p._avatarCharacter) && ArrayEquals<Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarBodyPart>(_avatarBodyPart, p._avatarBodyPart);
          }
          /// <summary>
          /// Constant for every instance, as in the other list messages.
          /// </summary>
          public override int GetHashCode() {
            int hash = 17;
            return hash;
          }
        }
        /// <summary>
        /// Wraps an array of vehicle types whose count fits in a one-byte prefix.
        /// </summary>
        public class UpdateVehicleTypes
        {
          private Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType[] _vehicles;
          public UpdateVehicleTypes() {
          }
          public UpdateVehicleTypes(Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType[] vehicles) {
            this.vehicles = vehicles;
          }
          public UpdateVehicleTypes(System.IO.Stream stream) {
            Unpack(stream);
          }
          public UpdateVehicleTypes(System.IO.BinaryReader reader) {
            Unpack(reader);
          }
          public Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType[] vehicles {
            get {
              return _vehicles;
            }
            set {
              // The 255 limit matches the single count byte Pack writes.
              if(value != null && value.LongLength > 255L) {
                throw new System.ArgumentException("vehicles variable-length array is too long. Must be less than or equal to 255.", "value");
              }
              _vehicles = value;
            }
          }
          public UpdateVehicleTypes Initialize(Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType[] vehicles) {
            this.vehicles = vehicles;
            return this;
          }
          public void Unpack(System.IO.Stream stream) {
            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
            Unpack(binaryReader);
          }
          public void Unpack(System.IO.BinaryReader reader) {
            // A count of 0 yields an empty array, so a vehicle list packed from null comes back
            // empty.
            int lenvehicles = reader.ReadByte();
            _vehicles = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType[lenvehicles];
            for(int index135 = 0; index135 < lenvehicles; index135++)             {
              // Each VehicleType consumes its own fields from the reader, in the layout that
              // VehicleType.Unpack defines below.
              _vehicles[index135] = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType(reader);
            }
          }
          public void Pack(System.IO.Stream stream) {
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
            Pack(binaryWriter);
          }
          public void Pack(System.IO.BinaryWriter writer) {
            // Null packs as a zero count byte, same as an empty array.
            if(_vehicles != null) {
              writer.Write((byte)(_vehicles).Length);
              for(int index136 = 0; index136 < _vehicles.Length; index136++)               {
                if(_vehicles[index136] == null) {
                  throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                }
                _vehicles[index136].Pack(writer);
              }
            } else {
              writer.Write((byte)0);
            }
          }
          /// <summary>
          /// One prefix byte plus every vehicle's Size; for example, two vehicles of 9 bytes each
          /// give 1 + 18 = 19.
          /// </summary>
          public int Size {
            get {
              int size = 0;
              size++;
              if(vehicles != null) {
                for(int index137 = 0; index137 < vehicles.Length; index137++)                 {
                  if(vehicles[index137] == null) {
                    throw new System.InvalidOperationException("Messages may not have null members.");
                  }
                  size += vehicles[index137].Size;
                }
              }
              return size;
            }
          }
          public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if(object.ReferenceEquals(a1, a2)) {
              return true;
            }
            if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
              return false;
            }
            if((a1).Count != (a2).Count) {
              return false;
            }
            for(int index138 = 0; index138 < (a1).Count; index138++)             {
              if(!(a1[index138]).Equals(a2[index138])) {
                return false;
              }
            }
            return true;
          }
          public static bool operator ==(UpdateVehicleTypes a, UpdateVehicleTypes b) {
            if(object.ReferenceEquals(a, null)) {
              return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
          }
          public static bool operator !=(UpdateVehicleTypes a, UpdateVehicleTypes b) {
            return !(a == b);
          }
          public override bool Equals(object obj) {
            return this.Equals(obj as UpdateVehicleTypes);
          }
          public bool Equals(UpdateVehicleTypes p) {
            if(object.ReferenceEquals(p, null)) {
              return false;
            }
            return ArrayEquals<Cyvavio.DriveEngine.ExternalInterface.MetaGame.VehicleType>(_vehicles, p._vehicles);
          }
          public override int GetHashCode() {
            int hash = 17;
            return hash;
          }
        }
        /// <summary>
        /// Describes one vehicle type: a byte id, four UTF-8 strings each with a one-byte length
        /// prefix, and a class value stored as a single byte.
        /// </summary>
        public class VehicleType
        {
          private byte _modelId;
          private string _name;
          private string _displayName;
          private string _image;
          private string _gameSyncState;
          private MG.VehicleClass _vehicleClass;
          public VehicleType() {
          }
          /// <summary>
          /// Each string assignment goes through its setter, so an over-long value throws here.
          /// </summary>
          public VehicleType(byte modelId, string name, string displayName, string image, string gameSyncState, MG.VehicleClass vehicleClass) {
            this.modelId = modelId;
            this.name = name;
            this.displayName = displayName;
            this.image = image;
            this.gameSyncState = gameSyncState;
            this.vehicleClass = vehicleClass;
          }
          public VehicleType(System.IO.Stream stream) {
            Unpack(stream);
          }
          public VehicleType(System.IO.BinaryReader reader) {
            Unpack(reader);
          }
          public byte modelId {
            get {
              return _modelId;
            }
            set {
              _modelId = value;
            }
          }
          public string name {
            get {
              return _name;
            }
            set {
              // The limit is on UTF-8 bytes, not characters, because Pack writes the encoded
              // length as one byte. For example, a string of 128 two-byte characters such as "é"
              // is 256 bytes and is rejected.
              if(!System.String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
              }
              _name = value;
            }
          }
          public string displayName {
            get {
              return _displayName;
            }
            set {
              if(!System.String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("displayName string is too long. Must decode to less than or equal to 255 bytes.", "value");
              }
              _displayName = value;
            }
          }
          public string image {
            get {
              return _image;
            }
            set {
              // Same byte-length rule as name; null and empty both pass and both pack as a zero
              // length.
              if(!System.String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("image string is too long. Must decode to less than or equal to 255 bytes.", "value");
              }
              _image = value;
            }
          }
          public string gameSyncState {
            get {
              return _gameSyncState;
            }
            set {
              if(!System.String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("gameSyncState string is too long. Must decode to less than or equal to 255 bytes.", "value");
              }
              _gameSyncState = value;
            }
          }
          public MG.VehicleClass vehicleClass {
            get {
              return _vehicleClass;
            }
            set {
              _vehicleClass = value;
            }
          }
          /// <summary>
          /// Reuses the setters, so length checks apply and the instance is returned for chaining.
          /// </summary>
          public VehicleType Initialize(byte modelId, string name, string displayName, string image, string gameSyncState, MG.VehicleClass vehicleClass) {
            this.modelId = modelId;
            this.name = name;
            this.displayName = displayName;
            this.image = image;
            this.gameSyncState = gameSyncState;
            this.vehicleClass = vehicleClass;
            return this;
          }
          public void Unpack(System.IO.Stream stream) {
            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
            Unpack(binaryReader);
          }
          /// <summary>
          /// Fields are read in a fixed order: modelId, name, displayName, image, gameSyncState,
          /// then the class byte. Pack writes the same order, and any change must be made to both.
          /// </summary>
          public void Unpack(System.IO.BinaryReader reader) {
            _modelId = reader.ReadByte();
            int lenname = reader.ReadByte();
            // The prefix byte tells how many bytes to take, so at most 255 bytes are read per
            // string.
            byte[] bufname = reader.ReadBytes(lenname);
            // An empty buffer decodes to an empty string, so a string packed from null comes back
            // as "" and no longer equals the original under String.Equals.
            _name = System.Text.Encoding.UTF8.GetString(bufname);
            int lendisplayName = reader.ReadByte();
            byte[] bufdisplayName = reader.ReadBytes(lendisplayName);
            _displayName = System.Text.Encoding.UTF8.GetString(bufdisplayName);
            int lenimage = reader.ReadByte();
            byte[] bufimage = reader.ReadBytes(lenimage);
            _image = System.Text.Encoding.UTF8.GetString(bufimage);
            int lengameSyncState = reader.ReadByte();
            byte[] bufgameSyncState = reader.ReadBytes(lengameSyncState);
            _gameSyncState = System.Text.Encoding.UTF8.GetString(bufgameSyncState);
            // The stored byte is cast straight back to the class type with no check that it names
            // a defined value.
            _vehicleClass = (MG.VehicleClass)reader.ReadByte();
          }
          public void Pack(System.IO.Stream stream) {
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
            Pack(binaryWriter);
          }
          /// <summary>
          /// The class byte goes last, after the four strings.
          /// </summary>
          public void Pack(System.IO.BinaryWriter writer) {
            writer.Write(_modelId);
            if(_name != null) {
              // The byte count from GetBytes is what the prefix records, matching the limit the
              // setter checks.
              byte[] bufname = System.Text.Encoding.UTF8.GetBytes(_name);
              writer.Write((byte)(bufname).Length);
              writer.Write(bufname);
            } else {
              // Null writes only a zero length, so Unpack reads no string bytes for it.
              writer.Write((byte)0);
            }
            if(_displayName != null) {
              byte[] bufdisplayName = System.Text.Encoding.UTF8.GetBytes(_displayName);
              writer.Write((byte)(bufdisplayName).Length);
              writer.Write(bufdisplayName);
            } else {
              writer.Write((byte)0);
            }
            if(_image != null) {
              byte[] bufimage = System.Text.Encoding.UTF8.GetBytes(_image);
              writer.Write((byte)(bufimage).Length);
              writer.Write(bufimage);
            } else {
              writer.Write((byte)0);
            }
            if(_gameSyncState != null) {
              byte[] bufgameSyncState = System.Text.Encoding.UTF8.GetBytes(_gameSyncState);
              writer.Write((byte)(bufgameSyncState).Length);
              writer.Write(bufgameSyncState);
            } else {
              writer.Write((byte)0);
            }
            // The class value is narrowed to one byte on the way out, mirroring the byte read in
            // Unpack.
            writer.Write((byte)_vehicleClass);
          }
          /// <summary>
          /// One byte for modelId, one prefix byte per string plus its UTF-8 length, and one byte
          /// for the class: 6 bytes plus the string lengths. For example, name "Car" with the other
          /// strings empty or null gives 6 + 3 = 9.
          /// </summary>
          public int Size {
            get {
              int size = 0;
              size++;
              size++;
              if(name != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(name);
              }
              size++;
              if(displayName != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(displayName);
              }
              size++;
              if(image != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(image);
              }
              size++;
              if(gameSyncState != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(gameSyncState);
              }
              size++;
              return size;
            }
          }
          /// <summary>
          /// Present on each class; VehicleType's own Equals compares fields directly and does not
          /// call it.
          /// </summary>
          public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if(object.ReferenceEquals(a1, a2)) {
              return true;
            }
            if(object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
              return false;
            }
            if((a1).Count != (a2).Count) {
              return false;
            }
            for(int index139 = 0; index139 < (a1).Count; index139++)             {
              if(!(a1[index139]).Equals(a2[index139])) {
                return false;
              }
            }
            return true;
          }
          public static bool operator ==(VehicleType a, VehicleType b) {
            if(object.ReferenceEquals(a, null)) {
              return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
          }
          public static bool operator !=(VehicleType a, VehicleType b) {
            return !(a == b);
          }
          public override bool Equals(object obj) {
            return this.Equals(obj as VehicleType);
          }
          /// <summary>
          /// All six fields must match; strings use ordinal String.Equals, where null and ""
          /// differ.
          /// </summary>
          public bool Equals(VehicleType p) {
            if(object.ReferenceEquals(p, null)) {
              return false;
            }
            return _modelId.Equals(p._modelId) && System.String.Equals(_name, p._name) && System.String.Equals(_displayName, p._displayName) && System.String.Equals(_image, p._image) && System.String.Equals(_gameSyncState, p._gameSyncState) && _vehicleClass.Equals(p._vehicleClass);
          }
          /// <summary>
          /// Mixes only modelId and vehicleClass; equal objects share both, so the hash stays
          /// consistent with Equals. For modelId 5 the first step gives 17 * 23 + 5 = 396, which is
          /// then multiplied by 23 before the class hash is added.
          /// </summary>
          public override int GetHashCode() {
            int hash = 17;
            hash = hash * 23 + _modelId.GetHashCode();
            hash = hash * 23 + _vehicleClass.GetHashCode();
            return hash;
          }
        }
      }
    }
  }
}
