#pragma warning disable 162

using System;
using System.IO;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface {
    /// <summary>
    /// Carries a single unsigned 16-bit commander id. On the wire it is exactly those two bytes, in
    /// little-endian order, which is how BinaryWriter always writes integers.
    /// </summary>
    public class RequestOneCommanderRewardData {
        private ushort _commanderId;
            
        /// <summary>
        /// Leaves the id at zero. A default instance that is packed without being set writes two
        /// zero bytes.
        /// </summary>
        public RequestOneCommanderRewardData() { 
        }

        /// <summary>
        /// Assigns through the property. For this type that is a plain store, but it keeps the same
        /// shape as the types whose setters check array lengths.
        /// </summary>
        public RequestOneCommanderRewardData(ushort commanderId ) {
            this.commanderId = commanderId;
        }

        /// <summary>
        /// Reads the id from the stream's current position. The stream must still hold at least two
        /// bytes, or BinaryReader throws EndOfStreamException.
        /// </summary>
        public RequestOneCommanderRewardData(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Consumes exactly two bytes from the reader and leaves it just past this message, so the
        /// next message can be read with the same reader.
        /// </summary>
        public RequestOneCommanderRewardData(BinaryReader reader) {
            Unpack(reader);
        }

        // commanderId
        public ushort commanderId { 
            get { return _commanderId; }
            set { _commanderId = value; } 
        }

        /// <summary>
        /// Sets the id and returns the same instance. A default-constructed or reused object can
        /// then be filled and passed on in one expression.
        /// </summary>
        public RequestOneCommanderRewardData Initialize(ushort commanderId) {
            this.commanderId = commanderId;
            return this;
        }

        public void Unpack(Stream stream) {
            // Each call wraps the stream in a new BinaryReader and never disposes it, so the
            // stream stays open and the caller keeps reading from where this message ended.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// There is no tag or length prefix, so the read order must match Pack's write order
        /// exactly. Any field added on one side must be added at the same position on the other.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _commanderId = reader.ReadUInt16();
        }

        public void Pack(Stream stream) {
            // Each call wraps the stream in a new BinaryWriter that is never disposed, so the
            // caller keeps ownership of the stream and can write further messages after this one.
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_commanderId);
        }

        /// <summary>
        /// Fixed at 2 because the only field is a ushort. This must change together with Pack if
        /// fields are added.
        /// </summary>
        public int Size {
            get {
                return 2;
            }
        }

        /// <summary>
        /// First checks whether both lists are the same reference, then treats a single null as
        /// unequal, then compares counts, then compares each element with Equals. For example,
        /// [1,2] against [1,2] is true, [1,2] against [1] is false, and null against an empty list
        /// is false. When T is a reference type, a null element in a1 makes its Equals call throw.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Tests a for null first so that null == null is true without calling a method on null.
        /// Otherwise it defers to Equals, which returns false when only b is null.
        /// </summary>
        public static bool operator ==(RequestOneCommanderRewardData a, RequestOneCommanderRewardData b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(RequestOneCommanderRewardData a, RequestOneCommanderRewardData b) {
            return !(a == b);
        }

        /// <summary>
        /// The as cast yields null for an object of any other type, so the typed Equals then
        /// returns false instead of throwing.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as RequestOneCommanderRewardData);
        }

        public bool Equals(RequestOneCommanderRewardData p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            // Two requests are equal exactly when their commander ids match.
            return _commanderId.Equals(p._commanderId);
        }

        /// <summary>
        /// Starts from 17 and folds each field in by multiplying by 23 and adding the field's hash.
        /// The unchecked block lets the product wrap instead of throwing. For id 5 the result is
        /// 17*23+5 = 396, because a ushort hashes to its own value.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = (hash * 23) + _commanderId.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// Pairs a commander id with up to 255 LootReceived records. On the wire this is the two-byte
    /// id, a one-byte count, and then each record as LootReceived packs itself.
    /// </summary>
    public class CommanderRewardsUpdatedCallback {
        private ushort _commanderId;
        /// <summary>
        /// May be null. Pack writes a null array as a zero count, while Unpack always builds a
        /// non-null array, so a null array comes back empty after a round trip.
        /// </summary>
        private Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] _lootReceived;
            
        public CommanderRewardsUpdatedCallback() { 
        }

        /// <summary>
        /// Assigns through the properties, so an array longer than 255 makes this constructor throw
        /// ArgumentException.
        /// </summary>
        public CommanderRewardsUpdatedCallback(ushort commanderId, Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] lootReceived ) {
            this.commanderId = commanderId;
            this.lootReceived = lootReceived;
        }

        public CommanderRewardsUpdatedCallback(Stream stream) {
            Unpack(stream);
        }

        /// <summary>
        /// Reads the id, the count and every record from the reader, and leaves it positioned just
        /// after the last record.
        /// </summary>
        public CommanderRewardsUpdatedCallback(BinaryReader reader) {
            Unpack(reader);
        }

        // commanderId
        public ushort commanderId { 
            get { return _commanderId; }
            set { _commanderId = value; } 
        }

        // lootReceived
        public Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] lootReceived { 
            get { return _lootReceived; }
            // The 255 cap keeps the count within the single byte that Pack writes. Without it, the
            // byte cast would keep only the low eight bits: a 256-entry array would be written
            // with a count of 0 and still be followed by 256 records.
            set { 
                if (value != null && value.LongLength > 255L) {
                    throw new System.ArgumentException (
                        "lootReceived variable-length array is too long. Must be less than or equal to 255.", 
                        "value");
                }

                _lootReceived = value; 
            } 
        }

        /// <summary>
        /// Goes through the setter, so it applies the same 255-entry check before returning this
        /// for chaining.
        /// </summary>
        public CommanderRewardsUpdatedCallback Initialize(
            ushort commanderId,
            Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] lootReceived) {
            this.commanderId = commanderId;
            this.lootReceived = lootReceived;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads the id, then a byte count from 0 to 255, then builds that many LootReceived
        /// objects from the same reader in sequence. If the stream ends partway through, the read
        /// throws after _commanderId has already been overwritten.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _commanderId = reader.ReadUInt16();
            int lootReceived_length = reader.ReadByte();
            // Allocates a fresh array on every call and replaces any array the instance held.
            // Callers still holding the old reference keep its old contents.
            _lootReceived = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[lootReceived_length];
            for (int i = 0; i < lootReceived_length; ++i) {
                _lootReceived[i] = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived(reader);
            }
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Writes the id, then the count, then each record. The count is cast straight from the
        /// array length, relying on the setter's cap.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_commanderId);
            if (_lootReceived != null) {
                writer.Write((byte) _lootReceived.Length);
                for (int i = 0; i < _lootReceived.Length; ++i) {
                    // A null entry aborts with InvalidOperationException. By then the id, the
                    // count and any earlier records have already been written, so the stream is
                    // left holding an incomplete message.
                    if (_lootReceived[i] == null) {
                        throw new System.InvalidOperationException ("Arrays in messages may not have null entries.");
                    }

                    _lootReceived[i].Pack(writer);
                }
            } else {
                writer.Write((byte) 0);
            }
        }

        /// <summary>
        /// Adds 2 bytes for the id and 1 for the count, then counts 7 bytes for each LootReceived.
        /// With three records that is 2+1+21 = 24 bytes; a null or empty array gives 3.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 2;
                size += 1;
                {
                    if (lootReceived != null) {
                        size += lootReceived.Length * 7;
                    }
                }
                return size;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(CommanderRewardsUpdatedCallback a, CommanderRewardsUpdatedCallback b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(CommanderRewardsUpdatedCallback a, CommanderRewardsUpdatedCallback b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as CommanderRewardsUpdatedCallback);
        }

        public bool Equals(CommanderRewardsUpdatedCallback p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            // Compares the id, then the arrays element by element through ArrayEquals. A null
            // array and an empty array therefore count as different.
            return 
                _commanderId.Equals(p._commanderId)
                 && ArrayEquals(_lootReceived, p._lootReceived);
        }

        /// <summary>
        /// Hashes only the id and leaves the array out. Equal objects still get equal hashes, but
        /// messages that differ only in their loot share a hash.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = (hash * 23) + _commanderId.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// Carries a list of up to 65535 unsigned 32-bit loot drop ids, written as a ushort count
    /// followed by four bytes per id.
    /// </summary>
    public class LooseLootUpdatedCallback {
        private uint[] _lootDropIds;
            
        public LooseLootUpdatedCallback() { 
        }

        public LooseLootUpdatedCallback(uint[] lootDropIds ) {
            this.lootDropIds = lootDropIds;
        }

        /// <summary>
        /// Reads the count and the ids from the stream's current position. It needs two bytes plus
        /// four per id still available.
        /// </summary>
        public LooseLootUpdatedCallback(Stream stream) {
            Unpack(stream);
        }

        public LooseLootUpdatedCallback(BinaryReader reader) {
            Unpack(reader);
        }

        // lootDropIds
        public uint[] lootDropIds { 
            get { return _lootDropIds; }
            set { 
                // Caps the length at 65535 so it fits the ushort count that Pack writes. A longer
                // array would have its count truncated by the cast, and the ids would no longer
                // line up with it.
                if (value != null && value.LongLength > 65535L) {
                    throw new System.ArgumentException (
                        "lootDropIds variable-length array is too long. Must be less than or equal to 65535.", 
                        "value");
                }

                _lootDropIds = value; 
            } 
        }

        public LooseLootUpdatedCallback Initialize(
            uint[] lootDropIds) {
            this.lootDropIds = lootDropIds;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // The count is read as a ushort, so at most 65535 ids follow, each read as a four-byte
            // little-endian uint.
            int lootDropIds_length = reader.ReadUInt16();
            _lootDropIds = new uint[lootDropIds_length];
            for (int i = 0; i < lootDropIds_length; ++i) {
                _lootDropIds[i] = reader.ReadUInt32();
            }
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// A null array packs as count 0 with no ids, which is the same bytes as an empty array.
        /// After Unpack the receiver always sees an empty array.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            if (_lootDropIds != null) {
                writer.Write((ushort) _lootDropIds.Length);
                for (int i = 0; i < _lootDropIds.Length; ++i) {
                    writer.Write(_lootDropIds[i]);
                }
            } else {
                writer.Write((ushort) 0);
            }
        }

        /// <summary>
        /// Two bytes of count plus four per id. For 3 ids that is 2+12 = 14 bytes.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 2;
                {
                    if (lootDropIds != null) {
                        size += lootDropIds.Length * 4;
                    }
                }
                return size;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(LooseLootUpdatedCallback a, LooseLootUpdatedCallback b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(LooseLootUpdatedCallback a, LooseLootUpdatedCallback b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as LooseLootUpdatedCallback);
        }

        public bool Equals(LooseLootUpdatedCallback p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            // Equality rests only on the id lists, compared position by position, so [1,2] and
            // [2,1] are different messages.
            return 
                ArrayEquals(_lootDropIds, p._lootDropIds);
        }

        /// <summary>
        /// Every instance returns 17. That agrees with Equals for any contents, but all instances
        /// land in the same hash bucket.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                return hash;
            }
        }
    }

    /// <summary>
    /// A fixed 11-byte record: a commander id (2 bytes), a star level (1 byte) and an attempt count
    /// (8 bytes), in that order.
    /// </summary>
    public class LocalPlayerCommanderStars {
        private ushort _commanderId;
        private byte _starLevel;
        private ulong _attemptCount;
            
        public LocalPlayerCommanderStars() { 
        }

        /// <summary>
        /// Assigns all three fields through their properties; none of them has any range check.
        /// </summary>
        public LocalPlayerCommanderStars(ushort commanderId, byte starLevel, ulong attemptCount ) {
            this.commanderId = commanderId;
            this.starLevel = starLevel;
            this.attemptCount = attemptCount;
        }

        public LocalPlayerCommanderStars(Stream stream) {
            Unpack(stream);
        }

        public LocalPlayerCommanderStars(BinaryReader reader) {
            Unpack(reader);
        }

        // commanderId
        public ushort commanderId { 
            get { return _commanderId; }
            set { _commanderId = value; } 
        }

        // starLevel
        public byte starLevel { 
            get { return _starLevel; }
            set { _starLevel = value; } 
        }

        // attemptCount
        public ulong attemptCount { 
            get { return _attemptCount; }
            set { _attemptCount = value; } 
        }

        public LocalPlayerCommanderStars Initialize(
            ushort commanderId,
            byte starLevel,
            ulong attemptCount) {
            this.commanderId = commanderId;
            this.starLevel = starLevel;
            this.attemptCount = attemptCount;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads the id, the level and the count in the same order Pack writes them. Swapping any
        /// two reads would shift every later field to the wrong bytes.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _commanderId = reader.ReadUInt16();
            _starLevel = reader.ReadByte();
            _attemptCount = reader.ReadUInt64();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Writes the fields in the order Unpack expects: the ushort id, the level byte, then the
        /// eight-byte count.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_commanderId);
            writer.Write(_starLevel);
            writer.Write(_attemptCount);
        }

        /// <summary>
        /// 2 + 1 + 8 = 11, matching the three writes in Pack.
        /// </summary>
        public int Size {
            get {
                return 11;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(LocalPlayerCommanderStars a, LocalPlayerCommanderStars b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(LocalPlayerCommanderStars a, LocalPlayerCommanderStars b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as LocalPlayerCommanderStars);
        }

        public bool Equals(LocalPlayerCommanderStars p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            return 
                _commanderId.Equals(p._commanderId)
                 && _starLevel.Equals(p._starLevel)
                 && _attemptCount.Equals(p._attemptCount);
        }

        /// <summary>
        /// Folds the three fields in their wire order. For id 1 and level 2, the first two steps
        /// give (17*23+1)*23+2 = 9018, which is then multiplied by 23 before the count's hash is
        /// added.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = (hash * 23) + _commanderId.GetHashCode();
                hash = (hash * 23) + _starLevel.GetHashCode();
                hash = (hash * 23) + _attemptCount.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// A four-byte request holding a commander id, a star type byte and a vehicle-match flag, which
    /// travels as one byte.
    /// </summary>
    public class RequestOpenLootDrop {
        private ushort _commanderId;
        private byte _starType;
        private bool _tryToMatchVehicle;
            
        public RequestOpenLootDrop() { 
        }

        /// <summary>
        /// Stores the three values through their properties, and none of them is range-checked, so
        /// any star type byte from 0 to 255 is accepted.
        /// </summary>
        public RequestOpenLootDrop(ushort commanderId, byte starType, bool tryToMatchVehicle ) {
            this.commanderId = commanderId;
            this.starType = starType;
            this.tryToMatchVehicle = tryToMatchVehicle;
        }

        public RequestOpenLootDrop(Stream stream) {
            Unpack(stream);
        }

        public RequestOpenLootDrop(BinaryReader reader) {
            Unpack(reader);
        }

        // commanderId
        public ushort commanderId { 
            get { return _commanderId; }
            set { _commanderId = value; } 
        }

        // starType
        public byte starType { 
            get { return _starType; }
            set { _starType = value; } 
        }

        // tryToMatchVehicle
        public bool tryToMatchVehicle { 
            get { return _tryToMatchVehicle; }
            set { _tryToMatchVehicle = value; } 
        }

        public RequestOpenLootDrop Initialize(
            ushort commanderId,
            byte starType,
            bool tryToMatchVehicle) {
            this.commanderId = commanderId;
            this.starType = starType;
            this.tryToMatchVehicle = tryToMatchVehicle;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// The field order is id, star type, flag. ReadBoolean returns true for any nonzero byte,
        /// so only 0 reads back as false.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _commanderId = reader.ReadUInt16();
            _starType = reader.ReadByte();
            _tryToMatchVehicle = reader.ReadBoolean();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// BinaryWriter writes the bool as a single byte, 1 for true and 0 for false.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_commanderId);
            writer.Write(_starType);
            writer.Write(_tryToMatchVehicle);
        }

        /// <summary>
        /// 2 bytes for the id, 1 for the star type and 1 for the flag.
        /// </summary>
        public int Size {
            get {
                return 4;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(RequestOpenLootDrop a, RequestOpenLootDrop b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(RequestOpenLootDrop a, RequestOpenLootDrop b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as RequestOpenLootDrop);
        }

        public bool Equals(RequestOpenLootDrop p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            return 
                _commanderId.Equals(p._commanderId)
                 && _starType.Equals(p._starType)
                 && _tryToMatchVehicle.Equals(p._tryToMatchVehicle);
        }

        /// <summary>
        /// A bool hashes to 1 or 0 and a byte to its own value. With id 3, star type 1 and the flag
        /// true, the steps are 17*23+3 = 394, 394*23+1 = 9063, and 9063*23+1 = 208450.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = (hash * 23) + _commanderId.GetHashCode();
                hash = (hash * 23) + _starType.GetHashCode();
                hash = (hash * 23) + _tryToMatchVehicle.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// A five-byte request pairing a 32-bit loot index with the vehicle-match flag.
    /// </summary>
    public class RequestOpenLooseLootDrop {
        private uint _lootIndex;
        private bool _tryToMatchVehicle;
            
        public RequestOpenLooseLootDrop() { 
        }

        public RequestOpenLooseLootDrop(uint lootIndex, bool tryToMatchVehicle ) {
            this.lootIndex = lootIndex;
            this.tryToMatchVehicle = tryToMatchVehicle;
        }

        public RequestOpenLooseLootDrop(Stream stream) {
            Unpack(stream);
        }

        public RequestOpenLooseLootDrop(BinaryReader reader) {
            Unpack(reader);
        }

        // lootIndex
        public uint lootIndex { 
            get { return _lootIndex; }
            set { _lootIndex = value; } 
        }

        // tryToMatchVehicle
        public bool tryToMatchVehicle { 
            get { return _tryToMatchVehicle; }
            set { _tryToMatchVehicle = value; } 
        }

        public RequestOpenLooseLootDrop Initialize(
            uint lootIndex,
            bool tryToMatchVehicle) {
            this.lootIndex = lootIndex;
            this.tryToMatchVehicle = tryToMatchVehicle;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads the four-byte index before the one-byte flag, which is the same order Pack uses.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _lootIndex = reader.ReadUInt32();
            _tryToMatchVehicle = reader.ReadBoolean();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        public void Pack(BinaryWriter writer) {
            writer.Write(_lootIndex);
            writer.Write(_tryToMatchVehicle);
        }

        /// <summary>
        /// 4 bytes for the uint index plus 1 for the bool.
        /// </summary>
        public int Size {
            get {
                return 5;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(RequestOpenLooseLootDrop a, RequestOpenLooseLootDrop b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(RequestOpenLooseLootDrop a, RequestOpenLooseLootDrop b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as RequestOpenLooseLootDrop);
        }

        public bool Equals(RequestOpenLooseLootDrop p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            return 
                _lootIndex.Equals(p._lootIndex)
                 && _tryToMatchVehicle.Equals(p._tryToMatchVehicle);
        }

        /// <summary>
        /// Folds the index and then the flag. For index 2 and the flag false, the result is
        /// (17*23+2)*23+0 = 393*23 = 9039.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = (hash * 23) + _lootIndex.GetHashCode();
                hash = (hash * 23) + _tryToMatchVehicle.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// Carries the same LootReceived record list as CommanderRewardsUpdatedCallback, but with no
    /// commander id and a ushort count, which allows up to 65535 entries.
    /// </summary>
    public class LootOpenedContentsCallback {
        private Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] _lootReceived;
            
        public LootOpenedContentsCallback() { 
        }

        /// <summary>
        /// Assigns through the setter, so an array of more than 65535 entries makes construction
        /// throw ArgumentException.
        /// </summary>
        public LootOpenedContentsCallback(Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] lootReceived ) {
            this.lootReceived = lootReceived;
        }

        public LootOpenedContentsCallback(Stream stream) {
            Unpack(stream);
        }

        public LootOpenedContentsCallback(BinaryReader reader) {
            Unpack(reader);
        }

        // lootReceived
        public Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] lootReceived { 
            get { return _lootReceived; }
            set { 
                // The cap matches the ushort count prefix that Pack writes. An array past it would
                // have its count wrapped by the cast.
                if (value != null && value.LongLength > 65535L) {
                    throw new System.ArgumentException (
                        "lootReceived variable-length array is too long. Must be less than or equal to 65535.", 
                        "value");
                }

                _lootReceived = value; 
            } 
        }

        public LootOpenedContentsCallback Initialize(
            Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[] lootReceived) {
            this.lootReceived = lootReceived;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads a two-byte count, then that many LootReceived records from the same reader. An
        /// empty message still takes the two count bytes.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            int lootReceived_length = reader.ReadUInt16();
            _lootReceived = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived[lootReceived_length];
            for (int i = 0; i < lootReceived_length; ++i) {
                _lootReceived[i] = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.LootReceived(reader);
            }
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Unlike CommanderRewardsUpdatedCallback there is no id, so the message starts directly
        /// with the ushort count.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            if (_lootReceived != null) {
                writer.Write((ushort) _lootReceived.Length);
                for (int i = 0; i < _lootReceived.Length; ++i) {
                    // Throws on a null record. The count and any earlier records are already
                    // written by then, so the stream is left with an incomplete message.
                    if (_lootReceived[i] == null) {
                        throw new System.InvalidOperationException ("Arrays in messages may not have null entries.");
                    }

                    _lootReceived[i].Pack(writer);
                }
            } else {
                writer.Write((ushort) 0);
            }
        }

        /// <summary>
        /// The 2-byte count plus 7 bytes for each LootReceived. A null or empty list gives 2, and
        /// 10 records give 72.
        /// </summary>
        public int Size {
            get {
                int size = 0;
                size += 2;
                {
                    if (lootReceived != null) {
                        size += lootReceived.Length * 7;
                    }
                }
                return size;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(LootOpenedContentsCallback a, LootOpenedContentsCallback b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(LootOpenedContentsCallback a, LootOpenedContentsCallback b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as LootOpenedContentsCallback);
        }

        public bool Equals(LootOpenedContentsCallback p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            // Only the record arrays are compared, each element through LootReceived's own Equals.
            return 
                ArrayEquals(_lootReceived, p._lootReceived);
        }

        /// <summary>
        /// Returns a constant, which stays consistent with Equals for any contents because the
        /// array is not hashed.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                return hash;
            }
        }
    }

    /// <summary>
    /// A one-byte message holding a single on/off setting.
    /// </summary>
    public class SetAutosaveEnabled {
        private bool _autosaveEnabled;
            
        public SetAutosaveEnabled() { 
        }

        public SetAutosaveEnabled(bool autosaveEnabled ) {
            this.autosaveEnabled = autosaveEnabled;
        }

        public SetAutosaveEnabled(Stream stream) {
            Unpack(stream);
        }

        public SetAutosaveEnabled(BinaryReader reader) {
            Unpack(reader);
        }

        // autosaveEnabled
        public bool autosaveEnabled { 
            get { return _autosaveEnabled; }
            set { _autosaveEnabled = value; } 
        }

        public SetAutosaveEnabled Initialize(
            bool autosaveEnabled) {
            this.autosaveEnabled = autosaveEnabled;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        public void Unpack(BinaryReader reader) {
            // Any nonzero byte in the stream is read as enabled.
            _autosaveEnabled = reader.ReadBoolean();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Writes 1 for true and 0 for false.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_autosaveEnabled);
        }

        public int Size {
            get {
                // One byte, because BinaryWriter writes a bool as a single byte.
                return 1;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(SetAutosaveEnabled a, SetAutosaveEnabled b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(SetAutosaveEnabled a, SetAutosaveEnabled b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SetAutosaveEnabled);
        }

        public bool Equals(SetAutosaveEnabled p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            return 
                _autosaveEnabled.Equals(p._autosaveEnabled);
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                // true hashes to 1 and false to 0, so the result is always either 392 or 391.
                hash = (hash * 23) + _autosaveEnabled.GetHashCode();
                return hash;
            }
        }
    }

    /// <summary>
    /// A twelve-byte message: a 32-bit vehicle type id followed by a 64-bit count.
    /// </summary>
    public class SetTimesSelected {
        private uint _vechicleTypeID;
        /// <summary>
        /// Backs the property named value. Inside that property's setter, the keyword value means
        /// the incoming argument, not the property itself.
        /// </summary>
        private ulong _value;
            
        public SetTimesSelected() { 
        }

        /// <summary>
        /// Here value is the constructor parameter and this.value is the property. The this
        /// qualifier is what keeps the line from assigning the parameter to itself.
        /// </summary>
        public SetTimesSelected(uint vechicleTypeID, ulong value ) {
            this.vechicleTypeID = vechicleTypeID;
            this.value = value;
        }

        public SetTimesSelected(Stream stream) {
            Unpack(stream);
        }

        public SetTimesSelected(BinaryReader reader) {
            Unpack(reader);
        }

        // vechicleTypeID
        public uint vechicleTypeID { 
            get { return _vechicleTypeID; }
            set { _vechicleTypeID = value; } 
        }

        // value
        public ulong value { 
            get { return _value; }
            set { _value = value; } 
        }

        /// <summary>
        /// The same this qualification applies to the parameter named value here before the
        /// instance is returned.
        /// </summary>
        public SetTimesSelected Initialize(
            uint vechicleTypeID,
            ulong value) {
            this.vechicleTypeID = vechicleTypeID;
            this.value = value;
            return this;
        }

        public void Unpack(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Reads the uint type id and then the ulong count, matching Pack. The whole message needs
        /// twelve bytes in the stream.
        /// </summary>
        public void Unpack(BinaryReader reader) {
            _vechicleTypeID = reader.ReadUInt32();
            _value = reader.ReadUInt64();
        }

        public void Pack(Stream stream) {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Writes the four-byte id and then the eight-byte count. There is no separator, so the
        /// order alone tells the fields apart.
        /// </summary>
        public void Pack(BinaryWriter writer) {
            writer.Write(_vechicleTypeID);
            writer.Write(_value);
        }

        public int Size {
            get {
                // 4 bytes for the id plus 8 for the count.
                return 12;
            }
        }

        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
            if (System.Object.ReferenceEquals(a1, a2)) {
                return true;
            }

            if (System.Object.ReferenceEquals(a1, null) || System.Object.ReferenceEquals(a2, null)) {
                return false;
            }

            if (a1.Count != a2.Count) {
                return false;
            }

            for (int i = 0; i < a1.Count; ++i) {
                if (!a1[i].Equals(a2[i])) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator ==(SetTimesSelected a, SetTimesSelected b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null)) {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(SetTimesSelected a, SetTimesSelected b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as SetTimesSelected);
        }

        public bool Equals(SetTimesSelected p) {
            // If parameter is null, return false.
            if (System.Object.ReferenceEquals(p, null)) {
                return false;
            }

            // Both the type id and the count must match.
            return 
                _vechicleTypeID.Equals(p._vechicleTypeID)
                 && _value.Equals(p._value);
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                // Folds the type id and then the count. For a type id of 4, the first step gives
                // 17*23+4 = 395, because a uint hashes to its own bits.
                hash = (hash * 23) + _vechicleTypeID.GetHashCode();
                hash = (hash * 23) + _value.GetHashCode();
                return hash;
            }
        }
    }
}

#pragma warning restore 162
