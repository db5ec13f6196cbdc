/*
 * Three fixed-size binary messages, each made of plain numeric or boolean fields. Pack writes the
 * fields through a BinaryWriter and Unpack reads them back in the same order, so the reader must
 * consume them in exactly the sequence the writer emitted. The Stream overloads wrap the stream in
 * a new reader or writer and hand off to the reader/writer overloads, and the reader constructors
 * call Unpack directly. Size gives the packed byte count, which is constant for these types: 8, 1
 * and 6 bytes. Equality compares the fields by value, and the hash mixes the same fields, so equal
 * messages hash equally.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
	using System;
	
public class SeenCoinShop {
	/// <summary>
	/// Holds the value that Pack writes as 8 bytes; the property setter adds no check, so any ulong
	/// round-trips unchanged.
	/// </summary>
	private ulong _secondsTimeStamp;
	/// <summary>
	/// Constructors
	/// </summary>
	public SeenCoinShop() {}
	
	public SeenCoinShop(ulong secondsTimeStamp) {
		this.secondsTimeStamp = secondsTimeStamp;
	}
	
	/// <summary>
	/// Chains to the reader constructor, so the message is read at construction from the stream's
	/// current position; with fewer than 8 bytes left, ReadUInt64 throws EndOfStreamException.
	/// </summary>
	public SeenCoinShop(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	public SeenCoinShop(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public ulong secondsTimeStamp {
		get	{
			return _secondsTimeStamp;
		}
		set {
			_secondsTimeStamp = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public SeenCoinShop Initialize(ulong secondsTimeStamp)
	{
		// Returns the same instance, so a default-constructed object can be filled and used in one
		// expression.
		this.secondsTimeStamp = secondsTimeStamp;
		return this;
	}
	
	
	public void Unpack(System.IO.Stream stream)
	{
		// The reader is never disposed, so the caller's stream stays open for further reads after
		// this message.
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		Unpack(reader);
	}
	
	public void Unpack(System.IO.BinaryReader reader)
	{
		// BinaryReader reads the eight bytes little-endian, the same byte order BinaryWriter uses
		// in Pack.
		_secondsTimeStamp = reader.ReadUInt64();
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		// The writer is not disposed, which leaves the caller's stream open after the write.
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_secondsTimeStamp);
	}

	
	/// <summary>
	/// Fixed at 8 because the only field is a ulong; this must stay equal to the bytes Pack writes.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 8;    // secondsTimeStamp
			return size;
		}
	}
	
		#region Equality operators

	/// <summary>
	/// Compares two lists element by element. The same reference, including both null, gives true;
	/// exactly one null or different counts give false. Otherwise each pair is compared with Equals
	/// in index order, stopping at the first mismatch: [1,2] against [1,3] fails at index 1.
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

	
	public static bool operator == (SeenCoinShop a, SeenCoinShop b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		// a is non-null here, so a null b reaches the typed Equals and yields false.
		return a.Equals(b);
	}

	public static bool operator != (SeenCoinShop a, SeenCoinShop b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		// The as cast yields null for any object that is not a SeenCoinShop, and the typed
		// overload turns that into false.
		return Equals(obj as SeenCoinShop);
	}

	public bool Equals (SeenCoinShop p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		return
			(_secondsTimeStamp.Equals(p._secondsTimeStamp));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			// Example: with secondsTimeStamp 5 the ulong hash is 5, so the result is 17*23+5 =
			// 396; unchecked makes overflow from larger values wrap instead of throwing in a
			// checked build.
			hash = hash*23 + _secondsTimeStamp.GetHashCode();
			return hash;
		}
	}
	#endregion
}

/// <summary>
/// Carries one flag, packed as a single byte.
/// </summary>
public class NewItemsCoinShop {
	private bool _hasNewItems;
	/// <summary>
	/// Constructors
	/// </summary>
	public NewItemsCoinShop() {}
	
	public NewItemsCoinShop(bool hasNewItems) {
		this.hasNewItems = hasNewItems;
	}
	
	public NewItemsCoinShop(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	public NewItemsCoinShop(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public bool hasNewItems {
		get	{
			return _hasNewItems;
		}
		set {
			_hasNewItems = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public NewItemsCoinShop Initialize(bool hasNewItems)
	{
		this.hasNewItems = hasNewItems;
		return this;
	}
	
	
	public void Unpack(System.IO.Stream stream)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		Unpack(reader);
	}
	
	public void Unpack(System.IO.BinaryReader reader)
	{
		// ReadBoolean treats any nonzero byte as true, so only a zero byte unpacks to false; Pack
		// writes 1 or 0.
		_hasNewItems = reader.ReadBoolean();
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_hasNewItems);
	}

	
	public int Size 
	{
		get {
			int size = 0;
			size += 1;    // hasNewItems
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

	
	public static bool operator == (NewItemsCoinShop a, NewItemsCoinShop b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		return a.Equals(b);
	}

	public static bool operator != (NewItemsCoinShop a, NewItemsCoinShop b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		return Equals(obj as NewItemsCoinShop);
	}

	public bool Equals (NewItemsCoinShop p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		return
			(_hasNewItems.Equals(p._hasNewItems));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			// A bool hashes to 1 for true and 0 for false, so only two results are possible: 392
			// and 391.
			hash = hash*23 + _hasNewItems.GetHashCode();
			return hash;
		}
	}
	#endregion
}

/// <summary>
/// Two fields are packed back to back, cost first and then index; changing the order in only one of
/// Pack or Unpack would misread both.
/// </summary>
public class ReRoll {
	private uint _rollCost;
	private short _rollIndex;
	/// <summary>
	/// Constructors
	/// </summary>
	public ReRoll() {}
	
	public ReRoll(uint rollCost, short rollIndex) {
		this.rollCost = rollCost;
		this.rollIndex = rollIndex;
	}
	
	public ReRoll(System.IO.Stream stream) : this(new System.IO.BinaryReader(stream)) {}
	
	public ReRoll(System.IO.BinaryReader reader) {
		Unpack(reader);
	}
	
	
	/// <summary>
	/// Accessors
	/// </summary>
	public uint rollCost {
		get	{
			return _rollCost;
		}
		set {
			_rollCost = value;
		}
	}
	public short rollIndex {
		get	{
			return _rollIndex;
		}
		set {
			_rollIndex = value;
		}
	}
	
	
	/// <summary>
	/// Initialize this object with the given values
	/// </summary>
	public ReRoll Initialize(uint rollCost, short rollIndex)
	{
		this.rollCost = rollCost;
		this.rollIndex = rollIndex;
		return this;
	}
	
	
	public void Unpack(System.IO.Stream stream)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		Unpack(reader);
	}
	
	public void Unpack(System.IO.BinaryReader reader)
	{
		_rollCost = reader.ReadUInt32();
		// Must mirror Pack: 4 bytes of unsigned cost, then 2 bytes of signed index, which can come
		// back negative.
		_rollIndex = reader.ReadInt16();
	}
	
	
	public void Pack(System.IO.Stream stream)
	{
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		Pack(writer);
	}
	
	public void Pack(System.IO.BinaryWriter writer)
	{
		writer.Write(_rollCost);
		writer.Write(_rollIndex);
	}

	
	/// <summary>
	/// 4 + 2 = 6 bytes, the same for every value.
	/// </summary>
	public int Size 
	{
		get {
			int size = 0;
			size += 4;    // rollCost
			size += 2;    // rollIndex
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

	
	public static bool operator == (ReRoll a, ReRoll b)
	{
		// If both are null, or both are same instance, return true.
		if (object.ReferenceEquals(a, null))
			return object.ReferenceEquals(b, null);

		return a.Equals(b);
	}

	public static bool operator != (ReRoll a, ReRoll b)
	{
		return !(a == b);
	}

	public override bool Equals(System.Object obj)
	{
		return Equals(obj as ReRoll);
	}

	public bool Equals (ReRoll p)
	{
		// If parameter is null, return false.
		if (object.ReferenceEquals(p, null))
			return false;

		// Both fields must match; && stops at the first difference.
		return
			(_rollCost.Equals(p._rollCost)) &&
			(_rollIndex.Equals(p._rollIndex));
	}
	
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = 17;
			// Example: with cost 2 the first step gives 391+2 = 393, which is then multiplied by
			// 23 before the index's hash is added.
			hash = hash*23 + _rollCost.GetHashCode();
			hash = hash*23 + _rollIndex.GetHashCode();
			return hash;
		}
	}
	#endregion
}
}
