/*
 * Defines the binary messages for directed tasks: a per-task container and a task description at
 * global scope, plus, under the ExternalInterface namespace, messages that raise an event, raise
 * one by id, claim, skip, sync a task list and report completion. Each type writes its fields with
 * Pack in a fixed order and reads them back with Unpack in the same order. Integers are
 * fixed-width little-endian through BinaryWriter and BinaryReader, and each UTF-8 string and the
 * task array carry a single count byte in front. Size adds up exactly the bytes Pack emits, so
 * Pack, Unpack and Size must change together. DirectedTaskEvent payloads and nested containers
 * read, write and measure themselves, while setters enforce the 255 limits the one-byte prefixes
 * can hold, and Equals, == and GetHashCode compare by value.
 */
using System.Collections.Generic; public class DirectedTaskContainer {
    /// <summary>
    /// Packed first, as eight bytes.
    /// </summary>
    private ulong _eventId;
    /// <summary>
    /// Non-null after every constructor: the default constructor creates one, the setter rejects
    /// null, and Unpack always builds a fresh instance from the reader. Pack, Size, Equals and
    /// GetHashCode call into it without checking.
    /// </summary>
    private DirectedTaskEvent _eventData;
    /// <summary>
    /// Held as an enum but packed as one byte, so only values that fit in a byte round-trip. Unpack
    /// casts whatever byte it reads without checking it against the defined members.
    /// </summary>
    private DirectedTaskStatus _status;
    private byte _slot;
    /// <summary>
    /// Four unsigned bytes on the wire, packed after the two single-byte fields.
    /// </summary>
    private uint _coinReward;
    /// <summary>
    /// May be null, which packs as a zero length byte. Otherwise its setter caps it at 255 UTF-8
    /// bytes so its length fits the one-byte prefix Pack writes.
    /// </summary>
    private string _titleKey;
    /// <summary>
    /// Same 255-byte cap and null handling as titleKey, and packed directly after it.
    /// </summary>
    private string _bodyKey;
    /// <summary>
    /// Leaves eventId, status, slot and coinReward at zero and both keys null. It still gives
    /// eventData a fresh default instance, because every packing and comparison path dereferences
    /// it.
    /// </summary>
    public DirectedTaskContainer() {
        eventData = new DirectedTaskEvent();
    }
    /// <summary>
    /// Runs each argument through its property setter, so a null eventData throws
    /// ArgumentNullException and an over-long key throws ArgumentException. eventData is assigned
    /// before the keys, so a null payload is reported ahead of any key problem.
    /// </summary>
    public DirectedTaskContainer(ulong eventId, DirectedTaskEvent eventData, DirectedTaskStatus status, byte slot, uint coinReward, string titleKey, string bodyKey) {
        this.eventId = eventId;
        this.eventData = eventData;
        this.status = status;
        this.slot = slot;
        this.coinReward = coinReward;
        this.titleKey = titleKey;
        this.bodyKey = bodyKey;
    }
    /// <summary>
    /// Reads one container starting at the stream's current position; the layout and end-of-stream
    /// behaviour are those of Unpack(BinaryReader).
    /// </summary>
    public DirectedTaskContainer(System.IO.Stream stream) {
        Unpack(stream);
    }
    public DirectedTaskContainer(System.IO.BinaryReader reader) {
        Unpack(reader);
    }
    public ulong eventId {
        get {
            return _eventId;
        }
        set {
            _eventId = value;
        }
    }
    /// <summary>
    /// This setter is the only guard on the payload. Assigning null throws before the field
    /// changes, so the previous payload stays in place.
    /// </summary>
    public DirectedTaskEvent eventData {
        get {
            return _eventData;
        }
        set {
            if (value == null) {
                throw new System.ArgumentNullException("eventData cannot be null.", "value");
            }
            _eventData = value;
        }
    }
    public DirectedTaskStatus status {
        get {
            return _status;
        }
        set {
            _status = value;
        }
    }
    public byte slot {
        get {
            return _slot;
        }
        set {
            _slot = value;
        }
    }
    public uint coinReward {
        get {
            return _coinReward;
        }
        set {
            _coinReward = value;
        }
    }
    public string titleKey {
        get {
            return _titleKey;
        }
        set {
            // The cap counts UTF-8 bytes, not characters. 255 ASCII characters pass, but 128
            // characters that each encode to two bytes come to 256 bytes and throw. Null and empty
            // values skip the count entirely.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("titleKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _titleKey = value;
        }
    }
    public string bodyKey {
        get {
            return _bodyKey;
        }
        set {
            // Same byte-count rule as titleKey. A rejected value throws before assignment, so the
            // previous key is kept.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("bodyKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _bodyKey = value;
        }
    }
    /// <summary>
    /// Applies the same validation as the full constructor but reuses this instance and returns it,
    /// so setup can be chained. Every field is overwritten, in the same order the constructor uses.
    /// </summary>
    public DirectedTaskContainer Initialize(ulong eventId, DirectedTaskEvent eventData, DirectedTaskStatus status, byte slot, uint coinReward, string titleKey, string bodyKey) {
        this.eventId = eventId;
        this.eventData = eventData;
        this.status = status;
        this.slot = slot;
        this.coinReward = coinReward;
        this.titleKey = titleKey;
        this.bodyKey = bodyKey;
        return this;
    }
    /// <summary>
    /// Wraps the stream in a new BinaryReader, so reading begins wherever the stream currently sits
    /// and moves it past exactly the bytes one packed container occupies.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        Unpack(reader);
    }
    /// <summary>
    /// Reads the fields in the same order Pack writes them: eventId (8 bytes), the event payload,
    /// status and slot (1 byte each), coinReward (4 bytes), then each key as a length byte followed
    /// by that many UTF-8 bytes. It assigns backing fields directly and skips the setters, which is
    /// harmless because a one-byte length cannot exceed 255.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
        // ReadUInt64 throws EndOfStreamException when fewer than eight bytes remain.
        _eventId = reader.ReadUInt64();
        // The payload parses itself from the same reader and consumes however many bytes its own
        // format takes before status is read, so its format fixes where every later field begins.
        _eventData = new DirectedTaskEvent(reader);
        // Any byte value is accepted and cast. An undefined value becomes an enum holding that raw
        // number.
        _status = (DirectedTaskStatus)reader.ReadByte();
        _slot = reader.ReadByte();
        _coinReward = reader.ReadUInt32();
        // A length byte of 0 gives an empty string, so a key packed from null comes back as empty
        // rather than null, and Equals then treats the two as different.
        int __titleKey_length = reader.ReadByte();
        // ReadBytes returns a shorter array instead of throwing when the stream ends early, so a
        // truncated key decodes from whatever bytes were left.
        byte[] __titleKey_bytes = reader.ReadBytes(__titleKey_length);
        _titleKey = System.Text.Encoding.UTF8.GetString(__titleKey_bytes);
        int __bodyKey_length = reader.ReadByte();
        byte[] __bodyKey_bytes = reader.ReadBytes(__bodyKey_length);
        _bodyKey = System.Text.Encoding.UTF8.GetString(__bodyKey_bytes);
    }
    public void Pack(System.IO.Stream stream) {
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Pack(writer);
    }
    /// <summary>
    /// Writes the layout Unpack reads. The payload packs itself between eventId and status, so the
    /// reader must call the payload's reader at the same point.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
        writer.Write(_eventId);
        _eventData.Pack(writer);
        // Narrows the enum to one byte, and Unpack widens it back with a cast.
        writer.Write((byte)_status);
        writer.Write(_slot);
        writer.Write(_coinReward);
        // Null writes only a zero length byte with no body, which is the same output an empty
        // string produces.
        if (_titleKey != null) {
            byte[] __titleKey_bytes_unmanaged = System.Text.Encoding.UTF8.GetBytes(_titleKey);
            // The setter's 255-byte cap keeps this cast from dropping high bits. For example,
            // "abc" writes the byte 3 followed by the three ASCII bytes.
            writer.Write((byte)__titleKey_bytes_unmanaged.Length);
            writer.Write(__titleKey_bytes_unmanaged);
        } else {
            writer.Write((byte)0);
        }
        if (_bodyKey != null) {
            byte[] __bodyKey_bytes_unmanaged = System.Text.Encoding.UTF8.GetBytes(_bodyKey);
            writer.Write((byte)__bodyKey_bytes_unmanaged.Length);
            writer.Write(__bodyKey_bytes_unmanaged);
        } else {
            writer.Write((byte)0);
        }
    }
    /// <summary>
    /// Mirrors Pack byte for byte: 8 for eventId, the payload's own Size, 1 each for status and
    /// slot, 4 for coinReward, then 1 length byte plus the UTF-8 byte count for each key. With
    /// titleKey "abc" and bodyKey null it returns 19 plus eventData.Size. The string byte counts
    /// are recomputed on each read.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            size += 8;
            size += eventData.Size;
            size += 1;
            size += 1;
            size += 4;
            size += 1;
            if (titleKey != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(titleKey);
            }
            size += 1;
            if (bodyKey != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(bodyKey);
            }
            return size;
        }
    }
    /// <summary>
    /// Element-wise comparison for array fields. The same reference, including both null, is equal;
    /// exactly one null is not; different counts are not. Otherwise each pair is compared with the
    /// first list's element Equals, in index order, stopping at the first mismatch.
    /// </summary>
    public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
        if (object.ReferenceEquals(a1, a2)) {
            return true;
        }
        if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
            return false;
        }
        if (a1.Count != a2.Count) {
            return false;
        }
        for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Null-safe value equality. A null left side equals only a null right side; otherwise the
    /// comparison goes to the typed Equals, which compares fields, not references.
    /// </summary>
    public static bool operator ==(DirectedTaskContainer a, DirectedTaskContainer b) {
        if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }
    public static bool operator !=(DirectedTaskContainer a, DirectedTaskContainer b) {
        return !(a == b);
    }
    /// <summary>
    /// The as-cast turns an object of any other type into null, and the typed overload then returns
    /// false.
    /// </summary>
    public override bool Equals(object obj) {
        return Equals(obj as DirectedTaskContainer);
    }
    /// <summary>
    /// Compares every field, including the payload through its own Equals and both keys with
    /// ordinal string.Equals. Under that comparison a null key and an empty key differ.
    /// </summary>
    public bool Equals(DirectedTaskContainer p) {
        if (object.ReferenceEquals(p, null)) {
            return false;
        }
        return _eventId.Equals(p._eventId) && _eventData.Equals(p._eventData) && _status.Equals(p._status) && _slot.Equals(p._slot) && _coinReward.Equals(p._coinReward) && string.Equals(_titleKey, p._titleKey) && string.Equals(_bodyKey, p._bodyKey);
    }
    /// <summary>
    /// Seeds with 17 and folds each field in by multiplying by 23, wrapping on overflow in the
    /// default unchecked context. Both keys are left out, so containers that differ only in their
    /// keys share a hash; equal containers still always hash alike.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _eventId.GetHashCode();
        hash = hash * 23 + _eventData.GetHashCode();
        hash = hash * 23 + _status.GetHashCode();
        hash = hash * 23 + _slot.GetHashCode();
        hash = hash * 23 + _coinReward.GetHashCode();
        return hash;
    }
}
/// <summary>
/// Describes a task without the per-instance status and slot but with a name. Its packed order is
/// eventId, payload, coinReward, then three length-prefixed strings.
/// </summary>
public class DirectedTaskMeta {
    /// <summary>
    /// Eight bytes, packed first.
    /// </summary>
    private ulong _eventId;
    /// <summary>
    /// Kept non-null by the same rules as in DirectedTaskContainer: the default constructor fills
    /// it, the setter rejects null, and Unpack rebuilds it.
    /// </summary>
    private DirectedTaskEvent _eventData;
    /// <summary>
    /// Follows the payload directly here, with no status or slot bytes in between.
    /// </summary>
    private uint _coinReward;
    private string _titleKey;
    private string _bodyKey;
    /// <summary>
    /// A third string under the same 255-UTF-8-byte rule, packed after bodyKey.
    /// </summary>
    private string _name;
    /// <summary>
    /// Only the payload is created; eventId and coinReward stay zero and all three strings null.
    /// </summary>
    public DirectedTaskMeta() {
        eventData = new DirectedTaskEvent();
    }
    /// <summary>
    /// Validates through the setters: a null payload or any string over 255 UTF-8 bytes throws.
    /// </summary>
    public DirectedTaskMeta(ulong eventId, DirectedTaskEvent eventData, uint coinReward, string titleKey, string bodyKey, string name) {
        this.eventId = eventId;
        this.eventData = eventData;
        this.coinReward = coinReward;
        this.titleKey = titleKey;
        this.bodyKey = bodyKey;
        this.name = name;
    }
    public DirectedTaskMeta(System.IO.Stream stream) {
        Unpack(stream);
    }
    public DirectedTaskMeta(System.IO.BinaryReader reader) {
        Unpack(reader);
    }
    public ulong eventId {
        get {
            return _eventId;
        }
        set {
            _eventId = value;
        }
    }
    /// <summary>
    /// Assigning null throws before the field changes, so the previous payload is kept.
    /// </summary>
    public DirectedTaskEvent eventData {
        get {
            return _eventData;
        }
        set {
            if (value == null) {
                throw new System.ArgumentNullException("eventData cannot be null.", "value");
            }
            _eventData = value;
        }
    }
    public uint coinReward {
        get {
            return _coinReward;
        }
        set {
            _coinReward = value;
        }
    }
    public string titleKey {
        get {
            return _titleKey;
        }
        set {
            // A multi-byte character counts for each of its bytes, so fewer than 255 characters
            // can already exceed the cap.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("titleKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _titleKey = value;
        }
    }
    public string bodyKey {
        get {
            return _bodyKey;
        }
        set {
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("bodyKey string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _bodyKey = value;
        }
    }
    public string name {
        get {
            return _name;
        }
        set {
            // Same byte-count cap as the two keys; a rejected name throws before assignment and
            // leaves the old one.
            if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
                throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _name = value;
        }
    }
    /// <summary>
    /// Chained variant of the full constructor. It overwrites all six fields on this instance
    /// through the setters and returns it.
    /// </summary>
    public DirectedTaskMeta Initialize(ulong eventId, DirectedTaskEvent eventData, uint coinReward, string titleKey, string bodyKey, string name) {
        this.eventId = eventId;
        this.eventData = eventData;
        this.coinReward = coinReward;
        this.titleKey = titleKey;
        this.bodyKey = bodyKey;
        this.name = name;
        return this;
    }
    /// <summary>
    /// A fresh BinaryReader over the stream reads from its current position.
    /// </summary>
    public void Unpack(System.IO.Stream stream) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        Unpack(reader);
    }
    /// <summary>
    /// Same scheme as the container without the status and slot bytes, with name read after
    /// bodyKey. Because the layouts differ, bytes packed by one of these types cannot be unpacked
    /// as the other.
    /// </summary>
    public void Unpack(System.IO.BinaryReader reader) {
        _eventId = reader.ReadUInt64();
        _eventData = new DirectedTaskEvent(reader);
        _coinReward = reader.ReadUInt32();
        int __titleKey_length = reader.ReadByte();
        // A length byte read past the end of the stream yields a short array rather than an
        // exception.
        byte[] __titleKey_bytes = reader.ReadBytes(__titleKey_length);
        _titleKey = System.Text.Encoding.UTF8.GetString(__titleKey_bytes);
        int __bodyKey_length = reader.ReadByte();
        byte[] __bodyKey_bytes = reader.ReadBytes(__bodyKey_length);
        _bodyKey = System.Text.Encoding.UTF8.GetString(__bodyKey_bytes);
        // As with the keys, a zero length gives an empty name, not null.
        int __name_length = reader.ReadByte();
        byte[] __name_bytes = reader.ReadBytes(__name_length);
        _name = System.Text.Encoding.UTF8.GetString(__name_bytes);
    }
    public void Pack(System.IO.Stream stream) {
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Pack(writer);
    }
    /// <summary>
    /// Writes the fields in the order Unpack reads them, and the payload packs itself between
    /// eventId and coinReward.
    /// </summary>
    public void Pack(System.IO.BinaryWriter writer) {
        writer.Write(_eventId);
        _eventData.Pack(writer);
        writer.Write(_coinReward);
        if (_titleKey != null) {
            byte[] __titleKey_bytes_unmanaged = System.Text.Encoding.UTF8.GetBytes(_titleKey);
            // The 255-byte cap applied by the setter is what keeps this length within one byte.
            writer.Write((byte)__titleKey_bytes_unmanaged.Length);
            writer.Write(__titleKey_bytes_unmanaged);
        } else {
            writer.Write((byte)0);
        }
        if (_bodyKey != null) {
            byte[] __bodyKey_bytes_unmanaged = System.Text.Encoding.UTF8.GetBytes(_bodyKey);
            writer.Write((byte)__bodyKey_bytes_unmanaged.Length);
            writer.Write(__bodyKey_bytes_unmanaged);
        } else {
            writer.Write((byte)0);
        }
        // A null name writes one zero byte, the same as an empty name.
        if (_name != null) {
            byte[] __name_bytes_unmanaged = System.Text.Encoding.UTF8.GetBytes(_name);
            writer.Write((byte)__name_bytes_unmanaged.Length);
            writer.Write(__name_bytes_unmanaged);
        } else {
            writer.Write((byte)0);
        }
    }
    /// <summary>
    /// Matches Pack: 8 plus payload Size plus 4, then one length byte and the UTF-8 byte count for
    /// each of the three strings. With all three strings null the result is 15 plus eventData.Size.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            size += 8;
            size += eventData.Size;
            size += 4;
            size += 1;
            if (titleKey != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(titleKey);
            }
            size += 1;
            if (bodyKey != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(bodyKey);
            }
            size += 1;
            if (name != null) {
                size += System.Text.Encoding.UTF8.GetByteCount(name);
            }
            return size;
        }
    }
    /// <summary>
    /// Same element-wise rule as in DirectedTaskContainer: identical references match, one null
    /// does not, and counts must agree before elements are compared in order.
    /// </summary>
    public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
        if (object.ReferenceEquals(a1, a2)) {
            return true;
        }
        if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
            return false;
        }
        if (a1.Count != a2.Count) {
            return false;
        }
        for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Two nulls are equal; otherwise the typed Equals decides.
    /// </summary>
    public static bool operator ==(DirectedTaskMeta a, DirectedTaskMeta b) {
        if (object.ReferenceEquals(a, null)) {
            return object.ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }
    public static bool operator !=(DirectedTaskMeta a, DirectedTaskMeta b) {
        return !(a == b);
    }
    /// <summary>
    /// Objects of other types become null through the cast and compare unequal.
    /// </summary>
    public override bool Equals(object obj) {
        return Equals(obj as DirectedTaskMeta);
    }
    /// <summary>
    /// All six fields must match, with ordinal string comparison for titleKey, bodyKey and name.
    /// </summary>
    public bool Equals(DirectedTaskMeta p) {
        if (object.ReferenceEquals(p, null)) {
            return false;
        }
        return _eventId.Equals(p._eventId) && _eventData.Equals(p._eventData) && _coinReward.Equals(p._coinReward) && string.Equals(_titleKey, p._titleKey) && string.Equals(_bodyKey, p._bodyKey) && string.Equals(_name, p._name);
    }
    /// <summary>
    /// Covers only eventId, the payload and coinReward. The three strings are left out, which keeps
    /// equal objects hashing alike.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _eventId.GetHashCode();
        hash = hash * 23 + _eventData.GetHashCode();
        hash = hash * 23 + _coinReward.GetHashCode();
        return hash;
    }
}
namespace Cyvavio {
    namespace DriveEngine {
        namespace ExternalInterface {
            using System.Collections.Generic;
            /// <summary>
            /// Wraps a single event payload and adds no framing of its own. Its packed bytes are
            /// exactly the payload's bytes, and Size equals eventData.Size.
            /// </summary>
            public class RaiseDirectedTaskEvent {
                /// <summary>
                /// Non-null by the same three routes as the other payload fields: the default
                /// constructor, the null-rejecting setter, and Unpack.
                /// </summary>
                private DirectedTaskEvent _eventData;
                public RaiseDirectedTaskEvent() {
                    eventData = new DirectedTaskEvent();
                }
                /// <summary>
                /// Passing null throws ArgumentNullException from the setter.
                /// </summary>
                public RaiseDirectedTaskEvent(DirectedTaskEvent eventData) {
                    this.eventData = eventData;
                }
                public RaiseDirectedTaskEvent(System.IO.Stream stream) {
                    Unpack(stream);
                }
                public RaiseDirectedTaskEvent(System.IO.BinaryReader reader) {
                    Unpack(reader);
                }
                public DirectedTaskEvent eventData {
                    get {
                        return _eventData;
                    }
                    // A null assignment throws before the field changes.
                    set {
                        if (value == null) {
                            throw new System.ArgumentNullException("eventData cannot be null.", "value");
                        }
                        _eventData = value;
                    }
                }
                /// <summary>
                /// Replaces the payload through the setter and returns this instance for chaining.
                /// </summary>
                public RaiseDirectedTaskEvent Initialize(DirectedTaskEvent eventData) {
                    this.eventData = eventData;
                    return this;
                }
                public void Unpack(System.IO.Stream stream) {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    Unpack(reader);
                }
                /// <summary>
                /// Replaces the payload with a new instance read from the reader, rather than
                /// refilling the existing object.
                /// </summary>
                public void Unpack(System.IO.BinaryReader reader) {
                    _eventData = new DirectedTaskEvent(reader);
                }
                public void Pack(System.IO.Stream stream) {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                    Pack(writer);
                }
                /// <summary>
                /// Delegates entirely to the payload, so this message's bytes are indistinguishable
                /// from a bare packed DirectedTaskEvent.
                /// </summary>
                public void Pack(System.IO.BinaryWriter writer) {
                    _eventData.Pack(writer);
                }
                public int Size {
                    get {
                        int size = 0;
                        size += eventData.Size;
                        return size;
                    }
                }
                /// <summary>
                /// Element-wise array comparison, with the same null and count rules as the other
                /// message types.
                /// </summary>
                public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
                    if (object.ReferenceEquals(a1, a2)) {
                        return true;
                    }
                    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                        return false;
                    }
                    if (a1.Count != a2.Count) {
                        return false;
                    }
                    for (int i = 0; i < a1.Count; i++) {
                        if (!a1[i].Equals(a2[i])) {
                            return false;
                        }
                    }
                    return true;
                }
                /// <summary>
                /// Null-safe; a non-null left side defers to the typed Equals.
                /// </summary>
                public static bool operator ==(RaiseDirectedTaskEvent a, RaiseDirectedTaskEvent b) {
                    if (object.ReferenceEquals(a, null)) {
                        return object.ReferenceEquals(b, null);
                    }
                    return a.Equals(b);
                }
                public static bool operator !=(RaiseDirectedTaskEvent a, RaiseDirectedTaskEvent b) {
                    return !(a == b);
                }
                public override bool Equals(object obj) {
                    return Equals(obj as RaiseDirectedTaskEvent);
                }
                /// <summary>
                /// Equal when the payloads are equal by the payload's own Equals.
                /// </summary>
                public bool Equals(RaiseDirectedTaskEvent p) {
                    if (object.ReferenceEquals(p, null)) {
                        return false;
                    }
                    return _eventData.Equals(p._eventData);
                }
                /// <summary>
                /// The result is 17 * 23 + the payload's hash, i.e. 391 plus that hash.
                /// </summary>
                public override int GetHashCode() {
                    int hash = 17;
                    hash = hash * 23 + _eventData.GetHashCode();
                    return hash;
                }
            }
            /// <summary>
            /// Carries only an event id, eight bytes on the wire, where RaiseDirectedTaskEvent
            /// carries the full payload.
            /// </summary>
            public class RaiseDirectedTaskEventId {
                private ulong _eventId;
                /// <summary>
                /// eventId stays 0; there is no reference field to initialise and nothing to
                /// validate.
                /// </summary>
                public RaiseDirectedTaskEventId() {
                }
                public RaiseDirectedTaskEventId(ulong eventId) {
                    this.eventId = eventId;
                }
                /// <summary>
                /// Consumes exactly eight bytes from the stream's current position.
                /// </summary>
                public RaiseDirectedTaskEventId(System.IO.Stream stream) {
                    Unpack(stream);
                }
                public RaiseDirectedTaskEventId(System.IO.BinaryReader reader) {
                    Unpack(reader);
                }
                public ulong eventId {
                    get {
                        return _eventId;
                    }
                    set {
                        _eventId = value;
                    }
                }
                /// <summary>
                /// Sets the id and returns this for chaining.
                /// </summary>
                public RaiseDirectedTaskEventId Initialize(ulong eventId) {
                    this.eventId = eventId;
                    return this;
                }
                public void Unpack(System.IO.Stream stream) {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    Unpack(reader);
                }
                /// <summary>
                /// Throws EndOfStreamException if fewer than eight bytes remain.
                /// </summary>
                public void Unpack(System.IO.BinaryReader reader) {
                    _eventId = reader.ReadUInt64();
                }
                public void Pack(System.IO.Stream stream) {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                    Pack(writer);
                }
                public void Pack(System.IO.BinaryWriter writer) {
                    // Little-endian: an id of 1 packs as 01 followed by seven 00 bytes.
                    writer.Write(_eventId);
                }
                /// <summary>
                /// Always 8, since the only field is a fixed-width ulong.
                /// </summary>
                public int Size {
                    get {
                        int size = 0;
                        size += 8;
                        return size;
                    }
                }
                public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
                    if (object.ReferenceEquals(a1, a2)) {
                        return true;
                    }
                    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                        return false;
                    }
                    if (a1.Count != a2.Count) {
                        return false;
                    }
                    for (int i = 0; i < a1.Count; i++) {
                        if (!a1[i].Equals(a2[i])) {
                            return false;
                        }
                    }
                    return true;
                }
                public static bool operator ==(RaiseDirectedTaskEventId a, RaiseDirectedTaskEventId b) {
                    if (object.ReferenceEquals(a, null)) {
                        return object.ReferenceEquals(b, null);
                    }
                    return a.Equals(b);
                }
                public static bool operator !=(RaiseDirectedTaskEventId a, RaiseDirectedTaskEventId b) {
                    return !(a == b);
                }
                public override bool Equals(object obj) {
                    return Equals(obj as RaiseDirectedTaskEventId);
                }
                /// <summary>
                /// Two instances are equal exactly when their ids match.
                /// </summary>
                public bool Equals(RaiseDirectedTaskEventId p) {
                    if (object.ReferenceEquals(p, null)) {
                        return false;
                    }
                    return _eventId.Equals(p._eventId);
                }
                /// <summary>
                /// For eventId 5 this gives 391 plus the hash of 5.
                /// </summary>
                public override int GetHashCode() {
                    int hash = 17;
                    hash = hash * 23 + _eventId.GetHashCode();
                    return hash;
                }
            }
            /// <summary>
            /// Same single eight-byte field as RaiseDirectedTaskEventId and SkipDirectedTask.
            /// Nothing in the packed bytes tells these three apart, so the receiver must already
            /// know which type to unpack.
            /// </summary>
            public class ClaimDirectedTask {
                private ulong _eventId;
                /// <summary>
                /// Leaves eventId at 0.
                /// </summary>
                public ClaimDirectedTask() {
                }
                public ClaimDirectedTask(ulong eventId) {
                    this.eventId = eventId;
                }
                public ClaimDirectedTask(System.IO.Stream stream) {
                    Unpack(stream);
                }
                public ClaimDirectedTask(System.IO.BinaryReader reader) {
                    Unpack(reader);
                }
                public ulong eventId {
                    get {
                        return _eventId;
                    }
                    set {
                        _eventId = value;
                    }
                }
                /// <summary>
                /// Sets the id and returns this.
                /// </summary>
                public ClaimDirectedTask Initialize(ulong eventId) {
                    this.eventId = eventId;
                    return this;
                }
                public void Unpack(System.IO.Stream stream) {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    Unpack(reader);
                }
                /// <summary>
                /// Reads eight little-endian bytes and throws EndOfStreamException on a short
                /// stream.
                /// </summary>
                public void Unpack(System.IO.BinaryReader reader) {
                    _eventId = reader.ReadUInt64();
                }
                public void Pack(System.IO.Stream stream) {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                    Pack(writer);
                }
                public void Pack(System.IO.BinaryWriter writer) {
                    // Writes exactly the eight bytes that Unpack reads back.
                    writer.Write(_eventId);
                }
                /// <summary>
                /// Constant 8.
                /// </summary>
                public int Size {
                    get {
                        int size = 0;
                        size += 8;
                        return size;
                    }
                }
                /// <summary>
                /// Same element-wise rule as the other types: the same reference matches, one null
                /// does not, and counts must agree before elements are compared.
                /// </summary>
                public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
                    if (object.ReferenceEquals(a1, a2)) {
                        return true;
                    }
                    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                        return false;
                    }
                    if (a1.Count != a2.Count) {
                        return false;
                    }
                    for (int i = 0; i < a1.Count; i++) {
                        if (!a1[i].Equals(a2[i])) {
                            return false;
                        }
                    }
                    return true;
                }
                public static bool operator ==(ClaimDirectedTask a, ClaimDirectedTask b) {
                    if (object.ReferenceEquals(a, null)) {
                        return object.ReferenceEquals(b, null);
                    }
                    return a.Equals(b);
                }
                public static bool operator !=(ClaimDirectedTask a, ClaimDirectedTask b) {
                    return !(a == b);
                }
                public override bool Equals(object obj) {
                    return Equals(obj as ClaimDirectedTask);
                }
                /// <summary>
                /// Compares ids only.
                /// </summary>
                public bool Equals(ClaimDirectedTask p) {
                    if (object.ReferenceEquals(p, null)) {
                        return false;
                    }
                    return _eventId.Equals(p._eventId);
                }
                public override int GetHashCode() {
                    int hash = 17;
                    hash = hash * 23 + _eventId.GetHashCode();
                    return hash;
                }
            }
            /// <summary>
            /// Another eight-byte id message laid out like ClaimDirectedTask; only the type chosen
            /// at unpack time separates them.
            /// </summary>
            public class SkipDirectedTask {
                private ulong _eventId;
                /// <summary>
                /// eventId defaults to 0.
                /// </summary>
                public SkipDirectedTask() {
                }
                public SkipDirectedTask(ulong eventId) {
                    this.eventId = eventId;
                }
                public SkipDirectedTask(System.IO.Stream stream) {
                    Unpack(stream);
                }
                public SkipDirectedTask(System.IO.BinaryReader reader) {
                    Unpack(reader);
                }
                public ulong eventId {
                    get {
                        return _eventId;
                    }
                    set {
                        _eventId = value;
                    }
                }
                public SkipDirectedTask Initialize(ulong eventId) {
                    this.eventId = eventId;
                    return this;
                }
                public void Unpack(System.IO.Stream stream) {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    Unpack(reader);
                }
                /// <summary>
                /// Eight bytes, little-endian; a short stream throws EndOfStreamException.
                /// </summary>
                public void Unpack(System.IO.BinaryReader reader) {
                    _eventId = reader.ReadUInt64();
                }
                public void Pack(System.IO.Stream stream) {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                    Pack(writer);
                }
                public void Pack(System.IO.BinaryWriter writer) {
                    writer.Write(_eventId);
                }
                /// <summary>
                /// Fixed at 8.
                /// </summary>
                public int Size {
                    get {
                        int size = 0;
                        size += 8;
                        return size;
                    }
                }
                /// <summary>
                /// Element-wise comparison with the same null and count rules as elsewhere in this
                /// document.
                /// </summary>
                public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
                    if (object.ReferenceEquals(a1, a2)) {
                        return true;
                    }
                    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                        return false;
                    }
                    if (a1.Count != a2.Count) {
                        return false;
                    }
                    for (int i = 0; i < a1.Count; i++) {
                        if (!a1[i].Equals(a2[i])) {
                            return false;
                        }
                    }
                    return true;
                }
                public static bool operator ==(SkipDirectedTask a, SkipDirectedTask b) {
                    if (object.ReferenceEquals(a, null)) {
                        return object.ReferenceEquals(b, null);
                    }
                    return a.Equals(b);
                }
                public static bool operator !=(SkipDirectedTask a, SkipDirectedTask b) {
                    return !(a == b);
                }
                public override bool Equals(object obj) {
                    return Equals(obj as SkipDirectedTask);
                }
                /// <summary>
                /// Equal when the ids match.
                /// </summary>
                public bool Equals(SkipDirectedTask p) {
                    if (object.ReferenceEquals(p, null)) {
                        return false;
                    }
                    return _eventId.Equals(p._eventId);
                }
                public override int GetHashCode() {
                    int hash = 17;
                    hash = hash * 23 + _eventId.GetHashCode();
                    return hash;
                }
            }
            /// <summary>
            /// Carries a task list and a refresh time: a count byte, then each
            /// DirectedTaskContainer packed back to back, then an eight-byte refreshTime.
            /// </summary>
            public class DirectedTaskDataSync {
                /// <summary>
                /// Null after the default constructor. Pack and Size treat null as an empty list,
                /// while Unpack always leaves a non-null array, possibly of length zero.
                /// </summary>
                private DirectedTaskContainer[] _tasks;
                private ulong _refreshTime;
                public DirectedTaskDataSync() {
                }
                /// <summary>
                /// Goes through the setter, so more than 255 tasks throws ArgumentException.
                /// </summary>
                public DirectedTaskDataSync(DirectedTaskContainer[] tasks, ulong refreshTime) {
                    this.tasks = tasks;
                    this.refreshTime = refreshTime;
                }
                public DirectedTaskDataSync(System.IO.Stream stream) {
                    Unpack(stream);
                }
                public DirectedTaskDataSync(System.IO.BinaryReader reader) {
                    Unpack(reader);
                }
                public DirectedTaskContainer[] tasks {
                    get {
                        return _tasks;
                    }
                    set {
                        // Counts entries with LongLength and allows at most 255 so the count fits
                        // one byte. Entries are not checked here; a null entry fails only later,
                        // in Pack or Size.
                        if (value != null && value.LongLength > 255L) {
                            throw new System.ArgumentException("tasks variable-length array is too long. Must be less than or equal to 255.", "value");
                        }
                        _tasks = value;
                    }
                }
                public ulong refreshTime {
                    get {
                        return _refreshTime;
                    }
                    set {
                        _refreshTime = value;
                    }
                }
                /// <summary>
                /// Same checks as the constructor, applied to this instance, which is then
                /// returned.
                /// </summary>
                public DirectedTaskDataSync Initialize(DirectedTaskContainer[] tasks, ulong refreshTime) {
                    this.tasks = tasks;
                    this.refreshTime = refreshTime;
                    return this;
                }
                public void Unpack(System.IO.Stream stream) {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    Unpack(reader);
                }
                /// <summary>
                /// Reads the count, then that many containers, each consuming its own variable
                /// length, so refreshTime can only be found after every container has been parsed.
                /// </summary>
                public void Unpack(System.IO.BinaryReader reader) {
                    int __tasks_length = reader.ReadByte();
                    // A count of zero produces an empty array, not null.
                    _tasks = new DirectedTaskContainer[__tasks_length];
                    for (int i = 0; i < __tasks_length; i++) {
                        _tasks[i] = new DirectedTaskContainer(reader);
                    }
                    _refreshTime = reader.ReadUInt64();
                }
                public void Pack(System.IO.Stream stream) {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                    Pack(writer);
                }
                /// <summary>
                /// Writes the count byte, then each container, then refreshTime, matching the order
                /// Unpack reads.
                /// </summary>
                public void Pack(System.IO.BinaryWriter writer) {
                    if (_tasks != null) {
                        // The setter's 255 limit keeps this cast from wrapping.
                        writer.Write((byte)_tasks.Length);
                        for (int i = 0; i < _tasks.Length; i++) {
                            // The check happens partway through writing: the count and any earlier
                            // containers are already in the writer when a null entry throws, so
                            // the output is left partly written.
                            if (_tasks[i] == null) {
                                throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
                            }
                            _tasks[i].Pack(writer);
                        }
                    } else {
                        // A null array is written the same way as an empty one, a single zero
                        // byte.
                        writer.Write((byte)0);
                    }
                    writer.Write(_refreshTime);
                }
                /// <summary>
                /// Sums 1 for the count, each container's own Size, and 8 for refreshTime. For
                /// example, two 30-byte containers give 1 + 60 + 8 = 69, and a null or empty list
                /// gives 9.
                /// </summary>
                public int Size {
                    get {
                        int size = 0;
                        size += 1;
                        if (tasks != null) {
                            for (int i = 0; i < tasks.Length; i++) {
                                // A null entry throws here just as it does in Pack, so Size cannot
                                // be used to pre-check a list containing nulls.
                                if (tasks[i] == null) {
                                    throw new System.InvalidOperationException("Messages may not have null members.");
                                }
                                size += tasks[i].Size;
                            }
                        }
                        size += 8;
                        return size;
                    }
                }
                /// <summary>
                /// The one place in this document where the array comparison is actually applied:
                /// Equals passes the two task arrays to it.
                /// </summary>
                public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
                    if (object.ReferenceEquals(a1, a2)) {
                        return true;
                    }
                    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                        return false;
                    }
                    if (a1.Count != a2.Count) {
                        return false;
                    }
                    for (int i = 0; i < a1.Count; i++) {
                        if (!a1[i].Equals(a2[i])) {
                            return false;
                        }
                    }
                    return true;
                }
                /// <summary>
                /// Null-safe entry point to the value comparison below.
                /// </summary>
                public static bool operator ==(DirectedTaskDataSync a, DirectedTaskDataSync b) {
                    if (object.ReferenceEquals(a, null)) {
                        return object.ReferenceEquals(b, null);
                    }
                    return a.Equals(b);
                }
                public static bool operator !=(DirectedTaskDataSync a, DirectedTaskDataSync b) {
                    return !(a == b);
                }
                public override bool Equals(object obj) {
                    return Equals(obj as DirectedTaskDataSync);
                }
                /// <summary>
                /// A null argument is unequal.
                /// </summary>
                public bool Equals(DirectedTaskDataSync p) {
                    if (object.ReferenceEquals(p, null)) {
                        return false;
                    }
                    // Containers are compared pairwise with their value Equals, so two syncs match
                    // when they list equal tasks in the same order with the same refresh time.
                    // Under ArrayEquals a null array and an empty array compare unequal.
                    return ArrayEquals<DirectedTaskContainer>(_tasks, p._tasks) && _refreshTime.Equals(p._refreshTime);
                }
                /// <summary>
                /// Hashes refreshTime alone, so every sync with the same refresh time shares a hash
                /// whatever its tasks; equal syncs still hash alike.
                /// </summary>
                public override int GetHashCode() {
                    int hash = 17;
                    hash = hash * 23 + _refreshTime.GetHashCode();
                    return hash;
                }
            }
            /// <summary>
            /// Reports a completed task by id alone, packed as eight bytes just like the claim and
            /// skip requests.
            /// </summary>
            public class OnDirectedTaskComplete {
                private ulong _eventId;
                /// <summary>
                /// eventId starts at 0.
                /// </summary>
                public OnDirectedTaskComplete() {
                }
                public OnDirectedTaskComplete(ulong eventId) {
                    this.eventId = eventId;
                }
                public OnDirectedTaskComplete(System.IO.Stream stream) {
                    Unpack(stream);
                }
                public OnDirectedTaskComplete(System.IO.BinaryReader reader) {
                    Unpack(reader);
                }
                public ulong eventId {
                    get {
                        return _eventId;
                    }
                    set {
                        _eventId = value;
                    }
                }
                /// <summary>
                /// Sets the id and returns this for chaining.
                /// </summary>
                public OnDirectedTaskComplete Initialize(ulong eventId) {
                    this.eventId = eventId;
                    return this;
                }
                public void Unpack(System.IO.Stream stream) {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    Unpack(reader);
                }
                /// <summary>
                /// Eight little-endian bytes; throws EndOfStreamException if the stream runs short.
                /// </summary>
                public void Unpack(System.IO.BinaryReader reader) {
                    _eventId = reader.ReadUInt64();
                }
                public void Pack(System.IO.Stream stream) {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                    Pack(writer);
                }
                public void Pack(System.IO.BinaryWriter writer) {
                    // Emits the same eight bytes Unpack consumes.
                    writer.Write(_eventId);
                }
                /// <summary>
                /// Constant 8, matching the single ulong.
                /// </summary>
                public int Size {
                    get {
                        int size = 0;
                        size += 8;
                        return size;
                    }
                }
                /// <summary>
                /// Same element-wise array comparison as the other types.
                /// </summary>
                public static bool ArrayEquals<_type>(IList<_type> a1, IList<_type> a2) {
                    if (object.ReferenceEquals(a1, a2)) {
                        return true;
                    }
                    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
                        return false;
                    }
                    if (a1.Count != a2.Count) {
                        return false;
                    }
                    for (int i = 0; i < a1.Count; i++) {
                        if (!a1[i].Equals(a2[i])) {
                            return false;
                        }
                    }
                    return true;
                }
                /// <summary>
                /// Two nulls are equal; otherwise the typed Equals decides.
                /// </summary>
                public static bool operator ==(OnDirectedTaskComplete a, OnDirectedTaskComplete b) {
                    if (object.ReferenceEquals(a, null)) {
                        return object.ReferenceEquals(b, null);
                    }
                    return a.Equals(b);
                }
                public static bool operator !=(OnDirectedTaskComplete a, OnDirectedTaskComplete b) {
                    return !(a == b);
                }
                public override bool Equals(object obj) {
                    return Equals(obj as OnDirectedTaskComplete);
                }
                /// <summary>
                /// Equal exactly when the ids match.
                /// </summary>
                public bool Equals(OnDirectedTaskComplete p) {
                    if (object.ReferenceEquals(p, null)) {
                        return false;
                    }
                    return _eventId.Equals(p._eventId);
                }
                /// <summary>
                /// 17 * 23 plus the id's hash, the same scheme every type here uses.
                /// </summary>
                public override int GetHashCode() {
                    int hash = 17;
                    hash = hash * 23 + _eventId.GetHashCode();
                    return hash;
                }
            }
        }
    }
}
