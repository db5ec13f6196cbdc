/*
 * Five binary record types built from fixed-width integers, one-byte enum values and strings
 * stored as a one-byte length followed by that many UTF-8 bytes. The string property setters
 * reject values whose UTF-8 form exceeds 255 bytes, which keeps the single length byte that Pack
 * writes from wrapping. Unpack assigns the fields directly and reads at most 255 bytes per string.
 * Size adds up the same pieces Pack writes, so Pack, Unpack and Size have to change together when
 * a field changes. Equality compares all fields, but the string-bearing types hash only their
 * numeric and enum fields, which stays consistent with Equals because equal records share those
 * fields.
 */
namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame
{
	using System;
	
/// <summary>
/// A 2-byte Id followed by a length-prefixed description.
/// </summary>
public class Achievement {
	private ushort _Id;
	/// <summary>
	/// Can be null. Pack writes null as length 0 and Unpack then produces an empty string, so after
	/// a round trip the value is "", which string.Equals does not treat as equal to null.
	/// </summary>
	private string _description;
	/// <summary>
	/// Constructors
	/// </summary>
	public Achievement() {}
	
	public Achievement(ushort Id, string description) {
		this.Id = Id;
		this.description = description;
	}
	
	/// <summary>
	/// Reads the record at once from the stream's current position, leaving the position just after
	/// the description bytes.
	/// </summary>
	public Achievement(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	public Achievement(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public ushort Id {
		get	{
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	public string description {
		get	{
			return _description;
		}
		set {
			// Null and empty values skip the byte count. The limit counts encoded bytes, not
			// characters: 100 characters that take 3 UTF-8 bytes each (300 bytes) are rejected,
			// while 255 ASCII characters are accepted.
			if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > (Byte.MaxValue)) {
				throw new ArgumentException("description string is too long. Must decode to less than or equal to " + (Byte.MaxValue) + " bytes.", "value");
			}
			_description = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public Achievement Initialize(ushort Id, string description)
	{
		// Runs through the property setters, so an over-long description throws here too; Id has
		// already been assigned by then and stays changed.
		this.Id = Id;
		this.description = description;
		return this;
	}
	
	
	public void Unpack(System.IO.Stream stream)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		Unpack(reader);
	}
	
	public void Unpack(System.IO.BinaryReader reader)
	{
		// Fields are read in Pack's order: Id, then the length byte, then the string bytes.
		_Id = reader.ReadUInt16();
		{
			// A single byte, so the length is 0 to 255; a length of 0 yields an empty string,
			// never null.
			int stringLength = reader.ReadByte();
			// If the stream ends early, ReadBytes returns fewer bytes instead of throwing, so a
			// truncated message decodes to a shorter string.
			byte[] stringBytes = reader.ReadBytes(stringLength);
			_description = System.Text.Encoding.UTF8.GetString(stringBytes);
		}
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_Id);
		// The setter's 255-byte limit keeps the (byte) cast from wrapping; the length is written
		// before the bytes so Unpack knows how many to read.
		if (_description != null) {
			byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(_description);
			writer.Write( (byte) stringBytes.Length );
			writer.Write( stringBytes );
		}
		else {
			writer.Write( (byte) 0 );
		}
	}

	
	/// <summary>
	/// Example: Id plus description "abc" is 2 + 1 + 3 = 6 bytes; with a null description it is 3,
	/// counting only the length byte.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 2;    // Id
			size += 1;    // string size as byte
			if (description != null) {
				size += System.Text.Encoding.UTF8.GetByteCount(description);
			}
			return size;
		}
	}
	
		#region Equality operators

	/// <summary>
	/// Same list helper as on the other records: reference-equal or both-null lists match, a single
	/// null or a count difference fails, and the elements are then compared in order with their own
	/// Equals.
	/// </summary>
	public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
	{
		if (object.ReferenceEquals(a1, a2))
			return true;

		if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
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

	
	public static bool operator == (Achievement a, Achievement b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		// a is non-null here, so a null b reaches the typed Equals and compares false.
		return a.Equals(b);
	}

	public static bool operator != (Achievement a, Achievement b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		// Null, or any object that is not an Achievement, becomes null through as and compares
		// false.
		return Equals(obj as Achievement);
	}

	public bool Equals (Achievement p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		return
			(_Id.Equals(p._Id)) &&
			(string.Equals(_description, p._description));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			// Only Id feeds the hash, so records that differ only in description collide while
			// Equals still tells them apart; with Id 7 the result is 17*23+7 = 398.
			hash = hash*23 + _Id.GetHashCode();
			return hash;
		}
	}
	#endregion
}

/// <summary>
/// Packed as id (2 bytes), bodyType (1 byte) and a length-prefixed imageName.
/// </summary>
public class AvatarCharacter {
	private ushort _id;
	private EAvatarBodyType _bodyType;
	private string _imageName;
	/// <summary>
	/// Constructors
	/// </summary>
	public AvatarCharacter() {}
	
	public AvatarCharacter(ushort id, EAvatarBodyType bodyType, string imageName) {
		this.id = id;
		this.bodyType = bodyType;
		this.imageName = imageName;
	}
	
	public AvatarCharacter(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	/// <summary>
	/// Runs Unpack, leaving the reader positioned after imageName for whatever the caller reads
	/// next.
	/// </summary>
	public AvatarCharacter(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public ushort id {
		get	{
			return _id;
		}
		set {
			_id = value;
		}
	}
	public EAvatarBodyType bodyType {
		get	{
			return _bodyType;
		}
		set {
			_bodyType = value;
		}
	}
	public string imageName {
		get	{
			return _imageName;
		}
		set {
			// Same 255-byte UTF-8 cap as the other string properties, which the one-byte length
			// prefix in Pack depends on.
			if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > (Byte.MaxValue)) {
				throw new ArgumentException("imageName string is too long. Must decode to less than or equal to " + (Byte.MaxValue) + " bytes.", "value");
			}
			_imageName = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public AvatarCharacter Initialize(ushort id, EAvatarBodyType bodyType, string imageName)
	{
		this.id = id;
		this.bodyType = bodyType;
		// If imageName is too long the setter throws, but id and bodyType have already been
		// changed.
		this.imageName = imageName;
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
		// The cast accepts any byte, so a value that matches no named EAvatarBodyType member is
		// kept as it is, not rejected.
		_bodyType = ( EAvatarBodyType ) reader.ReadByte();
		{
			int stringLength = reader.ReadByte();
			byte[] stringBytes = reader.ReadBytes(stringLength);
			_imageName = System.Text.Encoding.UTF8.GetString(stringBytes);
		}
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_id);
		// Exactly one byte is written, matching the single ReadByte in Unpack.
		writer.Write( (byte) _bodyType );
		if (_imageName != null) {
			byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(_imageName);
			writer.Write( (byte) stringBytes.Length );
			writer.Write( stringBytes );
		}
		else {
			writer.Write( (byte) 0 );
		}
	}

	
	/// <summary>
	/// Example: imageName "hero.png" (8 ASCII bytes) gives 2 + 1 + 1 + 8 = 12 bytes.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 2;    // id
			size += 1;    // bodyType
			size += 1;    // string size as byte
			if (imageName != null) {
				size += System.Text.Encoding.UTF8.GetByteCount(imageName);
			}
			return size;
		}
	}
	
		#region Equality operators

	public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
	{
		if (object.ReferenceEquals(a1, a2))
			return true;

		if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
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

	
	public static bool operator == (AvatarCharacter a, AvatarCharacter b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		return a.Equals(b);
	}

	public static bool operator != (AvatarCharacter a, AvatarCharacter b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		return Equals(obj as AvatarCharacter);
	}

	public bool Equals (AvatarCharacter p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		return
			(_id.Equals(p._id)) &&
			(_bodyType.Equals(p._bodyType)) &&
			(string.Equals(_imageName, p._imageName));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			hash = hash*23 + _id.GetHashCode();
			// An enum hashes through its underlying integer value; imageName is left out, as with
			// the other string fields.
			hash = hash*23 + _bodyType.GetHashCode();
			return hash;
		}
	}
	#endregion
}

/// <summary>
/// Packs id and partType, then three length-prefixed strings in the order imageName, name,
/// unlockString, each with its own length byte.
/// </summary>
public class AvatarBodyPart {
	private ushort _id;
	private EAvatarBodyPartType _partType;
	private string _imageName;
	private string _name;
	private string _unlockString;
	/// <summary>
	/// Constructors
	/// </summary>
	public AvatarBodyPart() {}
	
	public AvatarBodyPart(ushort id, EAvatarBodyPartType partType, string imageName, string name, string unlockString) {
		this.id = id;
		this.partType = partType;
		this.imageName = imageName;
		this.name = name;
		this.unlockString = unlockString;
	}
	
	public AvatarBodyPart(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	public AvatarBodyPart(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public ushort id {
		get	{
			return _id;
		}
		set {
			_id = value;
		}
	}
	public EAvatarBodyPartType partType {
		get	{
			return _partType;
		}
		set {
			_partType = value;
		}
	}
	public string imageName {
		get	{
			return _imageName;
		}
		set {
			if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > (Byte.MaxValue)) {
				throw new ArgumentException("imageName string is too long. Must decode to less than or equal to " + (Byte.MaxValue) + " bytes.", "value");
			}
			_imageName = value;
		}
	}
	public string name {
		get	{
			return _name;
		}
		set {
			if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > (Byte.MaxValue)) {
				throw new ArgumentException("name string is too long. Must decode to less than or equal to " + (Byte.MaxValue) + " bytes.", "value");
			}
			_name = value;
		}
	}
	public string unlockString {
		get	{
			return _unlockString;
		}
		set {
			if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > (Byte.MaxValue)) {
				throw new ArgumentException("unlockString string is too long. Must decode to less than or equal to " + (Byte.MaxValue) + " bytes.", "value");
			}
			_unlockString = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public AvatarBodyPart Initialize(ushort id, EAvatarBodyPartType partType, string imageName, string name, string unlockString)
	{
		this.id = id;
		this.partType = partType;
		this.imageName = imageName;
		this.name = name;
		this.unlockString = unlockString;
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
		// As with bodyType, any byte value is cast without being checked against the enum's
		// members.
		_partType = ( EAvatarBodyPartType ) reader.ReadByte();
		{
			// Each block reads one string. The order has to stay imageName, name, unlockString to
			// match Pack, because nothing in the bytes marks which string is which.
			int stringLength = reader.ReadByte();
			byte[] stringBytes = reader.ReadBytes(stringLength);
			_imageName = System.Text.Encoding.UTF8.GetString(stringBytes);
		}
		{
			int stringLength = reader.ReadByte();
			byte[] stringBytes = reader.ReadBytes(stringLength);
			_name = System.Text.Encoding.UTF8.GetString(stringBytes);
		}
		{
			int stringLength = reader.ReadByte();
			byte[] stringBytes = reader.ReadBytes(stringLength);
			_unlockString = System.Text.Encoding.UTF8.GetString(stringBytes);
		}
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_id);
		writer.Write( (byte) _partType );
		if (_imageName != null) {
			byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(_imageName);
			writer.Write( (byte) stringBytes.Length );
			writer.Write( stringBytes );
		}
		else {
			writer.Write( (byte) 0 );
		}
		if (_name != null) {
			byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(_name);
			writer.Write( (byte) stringBytes.Length );
			writer.Write( stringBytes );
		}
		else {
			writer.Write( (byte) 0 );
		}
		// A null string still emits its zero length byte, so the fields that follow stay aligned
		// for the reader.
		if (_unlockString != null) {
			byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(_unlockString);
			writer.Write( (byte) stringBytes.Length );
			writer.Write( stringBytes );
		}
		else {
			writer.Write( (byte) 0 );
		}
	}

	
	/// <summary>
	/// At least 2 + 1 + 3 = 6 bytes when every string is null or empty, and at most 6 + 3*255 =
	/// 771.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 2;    // id
			size += 1;    // partType
			size += 1;    // string size as byte
			if (imageName != null) {
				size += System.Text.Encoding.UTF8.GetByteCount(imageName);
			}
			size += 1;    // string size as byte
			if (name != null) {
				size += System.Text.Encoding.UTF8.GetByteCount(name);
			}
			size += 1;    // string size as byte
			if (unlockString != null) {
				size += System.Text.Encoding.UTF8.GetByteCount(unlockString);
			}
			return size;
		}
	}
	
		#region Equality operators

	public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
	{
		if (object.ReferenceEquals(a1, a2))
			return true;

		if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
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

	
	public static bool operator == (AvatarBodyPart a, AvatarBodyPart b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		return a.Equals(b);
	}

	public static bool operator != (AvatarBodyPart a, AvatarBodyPart b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		return Equals(obj as AvatarBodyPart);
	}

	public bool Equals (AvatarBodyPart p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		// All five fields take part; string.Equals compares ordinally and case-sensitively, and
		// null equals only null.
		return
			(_id.Equals(p._id)) &&
			(_partType.Equals(p._partType)) &&
			(string.Equals(_imageName, p._imageName)) &&
			(string.Equals(_name, p._name)) &&
			(string.Equals(_unlockString, p._unlockString));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			hash = hash*23 + _id.GetHashCode();
			hash = hash*23 + _partType.GetHashCode();
			return hash;
		}
	}
	#endregion
}

/// <summary>
/// Seven ushort fields with a fixed 14-byte layout and no strings.
/// </summary>
public class AvatarPaperDoll {
	private ushort _character;
	private ushort _head;
	private ushort _chest;
	private ushort _belt;
	private ushort _gloves;
	private ushort _color1;
	private ushort _color2;
	/// <summary>
	/// Constructors
	/// </summary>
	public AvatarPaperDoll() {}
	
	/// <summary>
	/// Uses plain setters that check nothing, so any ushort value is accepted.
	/// </summary>
	public AvatarPaperDoll(ushort character, ushort head, ushort chest, ushort belt, ushort gloves, ushort color1, ushort color2) {
		this.character = character;
		this.head = head;
		this.chest = chest;
		this.belt = belt;
		this.gloves = gloves;
		this.color1 = color1;
		this.color2 = color2;
	}
	
	public AvatarPaperDoll(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	public AvatarPaperDoll(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public ushort character {
		get	{
			return _character;
		}
		set {
			_character = value;
		}
	}
	public ushort head {
		get	{
			return _head;
		}
		set {
			_head = value;
		}
	}
	public ushort chest {
		get	{
			return _chest;
		}
		set {
			_chest = value;
		}
	}
	public ushort belt {
		get	{
			return _belt;
		}
		set {
			_belt = value;
		}
	}
	public ushort gloves {
		get	{
			return _gloves;
		}
		set {
			_gloves = value;
		}
	}
	public ushort color1 {
		get	{
			return _color1;
		}
		set {
			_color1 = value;
		}
	}
	public ushort color2 {
		get	{
			return _color2;
		}
		set {
			_color2 = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public AvatarPaperDoll Initialize(ushort character, ushort head, ushort chest, ushort belt, ushort gloves, ushort color1, ushort color2)
	{
		this.character = character;
		this.head = head;
		this.chest = chest;
		this.belt = belt;
		this.gloves = gloves;
		this.color1 = color1;
		this.color2 = color2;
		return this;
	}
	
	
	public void Unpack(System.IO.Stream stream)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		Unpack(reader);
	}
	
	public void Unpack(System.IO.BinaryReader reader)
	{
		// Seven consecutive 2-byte reads; the order must match Pack field by field, because the
		// stream holds nothing to tell the values apart.
		_character = reader.ReadUInt16();
		_head = reader.ReadUInt16();
		_chest = reader.ReadUInt16();
		_belt = reader.ReadUInt16();
		_gloves = reader.ReadUInt16();
		_color1 = reader.ReadUInt16();
		_color2 = reader.ReadUInt16();
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_character);
		writer.Write(_head);
		writer.Write(_chest);
		writer.Write(_belt);
		writer.Write(_gloves);
		writer.Write(_color1);
		writer.Write(_color2);
	}

	
	/// <summary>
	/// 7 × 2 = 14 bytes, whatever the values are.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 2;    // character
			size += 2;    // head
			size += 2;    // chest
			size += 2;    // belt
			size += 2;    // gloves
			size += 2;    // color1
			size += 2;    // color2
			return size;
		}
	}
	
		#region Equality operators

	public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
	{
		if (object.ReferenceEquals(a1, a2))
			return true;

		if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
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

	
	public static bool operator == (AvatarPaperDoll a, AvatarPaperDoll b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		return a.Equals(b);
	}

	public static bool operator != (AvatarPaperDoll a, AvatarPaperDoll b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		return Equals(obj as AvatarPaperDoll);
	}

	public bool Equals (AvatarPaperDoll p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		return
			(_character.Equals(p._character)) &&
			(_head.Equals(p._head)) &&
			(_chest.Equals(p._chest)) &&
			(_belt.Equals(p._belt)) &&
			(_gloves.Equals(p._gloves)) &&
			(_color1.Equals(p._color1)) &&
			(_color2.Equals(p._color2));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			// Each step multiplies by 23 before adding, so field position matters and swapping the
			// head and chest values usually changes the hash. For example, character 1 gives
			// 17*23+1 = 392, and head is added to 392*23 next.
			hash = hash*23 + _character.GetHashCode();
			hash = hash*23 + _head.GetHashCode();
			hash = hash*23 + _chest.GetHashCode();
			hash = hash*23 + _belt.GetHashCode();
			hash = hash*23 + _gloves.GetHashCode();
			hash = hash*23 + _color1.GetHashCode();
			hash = hash*23 + _color2.GetHashCode();
			return hash;
		}
	}
	#endregion
}

/// <summary>
/// A 4-byte rewardValue followed by a length-prefixed description.
/// </summary>
public class CommanderStar {
	private uint _rewardValue;
	private string _description;
	/// <summary>
	/// Constructors
	/// </summary>
	public CommanderStar() {}
	
	public CommanderStar(uint rewardValue, string description) {
		this.rewardValue = rewardValue;
		this.description = description;
	}
	
	public CommanderStar(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	/// <summary>
	/// Unpack runs here; if ReadUInt32 throws on a short stream, the description keeps its default
	/// of null.
	/// </summary>
	public CommanderStar(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public uint rewardValue {
		get	{
			return _rewardValue;
		}
		set {
			_rewardValue = value;
		}
	}
	public string description {
		get	{
			return _description;
		}
		set {
			if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > (Byte.MaxValue)) {
				throw new ArgumentException("description string is too long. Must decode to less than or equal to " + (Byte.MaxValue) + " bytes.", "value");
			}
			_description = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public CommanderStar Initialize(uint rewardValue, string description)
	{
		this.rewardValue = rewardValue;
		this.description = description;
		return this;
	}
	
	
	public void Unpack(System.IO.Stream stream)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		Unpack(reader);
	}
	
	public void Unpack(System.IO.BinaryReader reader)
	{
		// Four bytes, little-endian, then the one-byte length and the UTF-8 string.
		_rewardValue = reader.ReadUInt32();
		{
			int stringLength = reader.ReadByte();
			byte[] stringBytes = reader.ReadBytes(stringLength);
			_description = System.Text.Encoding.UTF8.GetString(stringBytes);
		}
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_rewardValue);
		// Same null handling as the other strings: null becomes a single 0 length byte.
		if (_description != null) {
			byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(_description);
			writer.Write( (byte) stringBytes.Length );
			writer.Write( stringBytes );
		}
		else {
			writer.Write( (byte) 0 );
		}
	}

	
	/// <summary>
	/// Example: a 10-character ASCII description gives 4 + 1 + 10 = 15 bytes.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 4;    // rewardValue
			size += 1;    // string size as byte
			if (description != null) {
				size += System.Text.Encoding.UTF8.GetByteCount(description);
			}
			return size;
		}
	}
	
		#region Equality operators

	public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2)
	{
		if (object.ReferenceEquals(a1, a2))
			return true;

		if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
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

	
	public static bool operator == (CommanderStar a, CommanderStar b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		return a.Equals(b);
	}

	public static bool operator != (CommanderStar a, CommanderStar b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		return Equals(obj as CommanderStar);
	}

	public bool Equals (CommanderStar p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		return
			(_rewardValue.Equals(p._rewardValue)) &&
			(string.Equals(_description, p._description));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			// Only rewardValue is hashed, and a uint hashes to its own value, so rewardValue 100
			// gives 391 + 100 = 491.
			hash = hash*23 + _rewardValue.GetHashCode();
			return hash;
		}
	}
	#endregion
}
}
