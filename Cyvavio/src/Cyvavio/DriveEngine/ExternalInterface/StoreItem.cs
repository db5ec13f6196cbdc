/*
 * Describes one store catalog entry and serializes it to and from a fixed-order binary layout.
 * Most string setters cap values at 255 UTF-8 bytes to fit a one-byte length prefix. description
 * and shortDescription allow 65535 bytes under a two-byte prefix, and virtualRewards allows up to
 * 65535 entries under a two-byte count. Unpack fills the backing fields directly in the order Pack
 * writes them, and Size adds up the same widths, so a field change must be made in all three.
 * Equality covers every field, comparing the array element by element, while the hash uses only
 * the four fixed-width values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface
{

	public class StoreItem // Begin class StoreItem
	{
		/// <summary>
		/// String fields and the rewards array start null. Pack writes null as a zero length or
		/// count, and Unpack returns empty strings and an empty array in their place.
		/// </summary>
		private string _sku;
		private string _name;
		private string _image;
		private string _description;
		private string _shortDescription;
		private string _regularPrice;
		private string _specialPrice;
		private bool _isSalable = false;
		private StoreCategory _category;
		private string _categoryString;
		private string _appId;
		/// <summary>
		/// Signed, so negative values survive the round trip as two-byte little-endian integers.
		/// </summary>
		private short _maxCount = 0;
		private bool _onSale = false;
		/// <summary>
		/// The setter keeps the caller's array itself, so later edits to that array also change
		/// this item and its packed output.
		/// </summary>
		private ushort[] _virtualRewards = null;
		/// <summary>
		/// Leaves all fields at their defaults. Such an item packs to 18 bytes of prefixes, flags
		/// and numbers.
		/// </summary>
		public StoreItem() {

		}

		/// <summary>
		/// Assigns through the properties, so the length limits apply. An over-long value throws
		/// after the earlier fields have already been set.
		/// </summary>
		public StoreItem(string sku,string name,string image,string description,string shortDescription,string regularPrice,string specialPrice,bool isSalable,StoreCategory category,string categoryString,string appId,short maxCount,bool onSale,ushort[] virtualRewards) {
			this.sku = sku;
			this.name = name;
			this.image = image;
			this.description = description;
			this.shortDescription = shortDescription;
			this.regularPrice = regularPrice;
			this.specialPrice = specialPrice;
			this.isSalable = isSalable;
			this.category = category;
			this.categoryString = categoryString;
			this.appId = appId;
			this.maxCount = maxCount;
			this.onSale = onSale;
			this.virtualRewards = virtualRewards;
		}

		/// <summary>
		/// Decodes from the stream's current position, so the stream must hold a record in Pack's
		/// layout.
		/// </summary>
		public StoreItem(Stream stream) {
			Unpack(stream);
		}


		public StoreItem(BinaryReader reader) {
			Unpack(reader);
		}

		public string sku {
			get { return _sku; }
			set {
				// Counts UTF-8 bytes, not characters. For example, 128 three-byte characters make
				// 384 bytes and throw, even though the text is only 128 characters long.
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_sku = value; 
			}
		}

		public string name {
			get { return _name; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_name = value; 
			}
		}

		public string image {
			get { return _image; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("image string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_image = value; 
			}
		}

		public string description {
			get { return _description; }
			set {
				// This setter and shortDescription's measure against UInt16.MaxValue, matching the
				// two-byte prefix Pack writes for them; a 70000-byte text throws here.
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > UInt16.MaxValue )) {
					throw new ArgumentException("description string is too long. Must decode to less than or equal to 65535 bytes.", "value");
				}
				_description = value; 
			}
		}

		public string shortDescription {
			get { return _shortDescription; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > UInt16.MaxValue )) {
					throw new ArgumentException("shortDescription string is too long. Must decode to less than or equal to 65535 bytes.", "value");
				}
				_shortDescription = value; 
			}
		}

		public string regularPrice {
			get { return _regularPrice; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("regularPrice string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_regularPrice = value; 
			}
		}

		public string specialPrice {
			get { return _specialPrice; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("specialPrice string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_specialPrice = value; 
			}
		}

		public bool isSalable {
			get { return _isSalable; }
			set { _isSalable = value; }
		}

		/// <summary>
		/// Stored and packed as one byte. Unpack casts any byte back to StoreCategory without
		/// checking that a member with that value is defined.
		/// </summary>
		public StoreCategory category {
			get { return _category; }
			set { _category = value; }
		}

		public string categoryString {
			get { return _categoryString; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("categoryString string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_categoryString = value; 
			}
		}

		public string appId {
			get { return _appId; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("appId string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_appId = value; 
			}
		}

		public short maxCount {
			get { return _maxCount; }
			set { _maxCount = value; }
		}

		public bool onSale {
			get { return _onSale; }
			set { _onSale = value; }
		}

		public ushort[] virtualRewards {
			get { return _virtualRewards; }
			set {
				// Uses LongLength so the whole array size is tested. 65535 entries is the most the
				// two-byte count in Pack can carry.
				if (value != null && (value.LongLength > ushort.MaxValue)) {
					throw new ArgumentException("virtualRewards variable-length array is too long. Must be less than or equal to 65535.", "value");
				}
				_virtualRewards = value;
			}
		}

		/// <summary>
		/// Does the same checked assignments as the full constructor on an existing instance,
		/// returning this so the call can be chained.
		/// </summary>
		public StoreItem Initialize(string sku,string name,string image,string description,string shortDescription,string regularPrice,string specialPrice,bool isSalable,StoreCategory category,string categoryString,string appId,short maxCount,bool onSale,ushort[] virtualRewards) {
			this.sku = sku;
			this.name = name;
			this.image = image;
			this.description = description;
			this.shortDescription = shortDescription;
			this.regularPrice = regularPrice;
			this.specialPrice = specialPrice;
			this.isSalable = isSalable;
			this.category = category;
			this.categoryString = categoryString;
			this.appId = appId;
			this.maxCount = maxCount;
			this.onSale = onSale;
			this.virtualRewards = virtualRewards;
			return this;
		}

		/// <summary>
		/// Unpack from the specified stream.
		/// </summary>
		public void Unpack(Stream stream) {
			// The reader is not disposed, leaving the caller's stream open after the record.
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		/// <summary>
		/// Unpack using the specified BinaryReader.
		/// </summary>
		public void Unpack(BinaryReader reader) {
			// Reads in Pack's order: three strings with one-byte prefixes, then description and
			// shortDescription with two-byte prefixes, then the two price strings with one-byte
			// prefixes. After those come isSalable, category, categoryString, appId, maxCount,
			// onSale and the rewards list. If the stream is cut short, ReadBytes returns short
			// arrays for strings, while ReadByte, ReadUInt16 and the other fixed-width reads throw
			// EndOfStreamException.
			int _skiLen = reader.ReadByte();
			byte[] _sku__bytes = reader.ReadBytes(_skiLen);
			_sku = Encoding.UTF8.GetString(_sku__bytes);
			int _nameLen = reader.ReadByte();
			byte[] _name__bytes = reader.ReadBytes(_nameLen);
			_name = Encoding.UTF8.GetString(_name__bytes);
			int _imaLen = reader.ReadByte();
			byte[] _image__bytes = reader.ReadBytes(_imaLen);
			_image = Encoding.UTF8.GetString(_image__bytes);
			// Reads a two-byte little-endian prefix, so this text and shortDescription may run up
			// to 65535 bytes.
			int _descripLen = reader.ReadUInt16();
			byte[] _description__bytes = reader.ReadBytes(_descripLen);
			_description = Encoding.UTF8.GetString(_description__bytes);
			int _shortLen = reader.ReadUInt16();
			byte[] _shortDescription__bytes = reader.ReadBytes(_shortLen);
			_shortDescription = Encoding.UTF8.GetString(_shortDescription__bytes);
			int _regLen = reader.ReadByte();
			byte[] _regularPrice__bytes = reader.ReadBytes(_regLen);
			_regularPrice = Encoding.UTF8.GetString(_regularPrice__bytes);
			int _specLen = reader.ReadByte();
			byte[] _specialPrice__bytes = reader.ReadBytes(_specLen);
			_specialPrice = Encoding.UTF8.GetString(_specialPrice__bytes);
			// ReadBoolean treats any nonzero byte as true; Pack writes true as 1.
			_isSalable = reader.ReadBoolean();
			_category = (StoreCategory)reader.ReadByte();
			int _categorLen = reader.ReadByte();
			byte[] _categoryString__bytes = reader.ReadBytes(_categorLen);
			_categoryString = Encoding.UTF8.GetString(_categoryString__bytes);
			int _appLen = reader.ReadByte();
			byte[] _appId__bytes = reader.ReadBytes(_appLen);
			_appId = Encoding.UTF8.GetString(_appId__bytes);
			_maxCount = reader.ReadInt16();
			_onSale = reader.ReadBoolean();
			// The count is read first and the array is sized from it, so a zero count gives an
			// empty array rather than null. Each entry then takes two bytes.
			int _virtualRewardsLength = reader.ReadUInt16();
			_virtualRewards = new ushort[_virtualRewardsLength];
			for (int _idx1 = 0; _idx1 < _virtualRewardsLength; _idx1++) {
				_virtualRewards[_idx1] = reader.ReadUInt16();
			}
		}

		/// <summary>
		/// Pack to the specified stream.
		/// </summary>
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		/// <summary>
		/// Pack using the specified BinaryWriter.
		/// </summary>
		public void Pack(BinaryWriter writer) {
			// Each string is written as its byte length, cast to the prefix width, followed by its
			// UTF-8 bytes. The setter limits keep the length within that width.
			if (_sku != null) {
				byte[] _sku__bytes = Encoding.UTF8.GetBytes(_sku);
				writer.Write((byte)_sku__bytes.Length);
				writer.Write(_sku__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_name != null) {
				byte[] _name__bytes = Encoding.UTF8.GetBytes(_name);
				writer.Write((byte)_name__bytes.Length);
				writer.Write(_name__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_image != null) {
				byte[] _image__bytes = Encoding.UTF8.GetBytes(_image);
				writer.Write((byte)_image__bytes.Length);
				writer.Write(_image__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_description != null) {
				byte[] _description__bytes = Encoding.UTF8.GetBytes(_description);
				// Uses a two-byte prefix here to match ReadUInt16 in Unpack; a one-byte prefix
				// would shift every field after it.
				writer.Write((ushort)_description__bytes.Length);
				writer.Write(_description__bytes);
			} else {
				writer.Write((ushort)0);
			}
			if (_shortDescription != null) {
				byte[] _shortDescription__bytes = Encoding.UTF8.GetBytes(_shortDescription);
				writer.Write((ushort)_shortDescription__bytes.Length);
				writer.Write(_shortDescription__bytes);
			} else {
				writer.Write((ushort)0);
			}
			if (_regularPrice != null) {
				byte[] _regularPrice__bytes = Encoding.UTF8.GetBytes(_regularPrice);
				writer.Write((byte)_regularPrice__bytes.Length);
				writer.Write(_regularPrice__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_specialPrice != null) {
				byte[] _specialPrice__bytes = Encoding.UTF8.GetBytes(_specialPrice);
				writer.Write((byte)_specialPrice__bytes.Length);
				writer.Write(_specialPrice__bytes);
			} else {
				writer.Write((byte)0);
			}
			writer.Write(_isSalable);
			// The enum is narrowed to the single byte that Unpack reads back.
			writer.Write((byte)_category);
			if (_categoryString != null) {
				byte[] _categoryString__bytes = Encoding.UTF8.GetBytes(_categoryString);
				writer.Write((byte)_categoryString__bytes.Length);
				writer.Write(_categoryString__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_appId != null) {
				byte[] _appId__bytes = Encoding.UTF8.GetBytes(_appId);
				writer.Write((byte)_appId__bytes.Length);
				writer.Write(_appId__bytes);
			} else {
				writer.Write((byte)0);
			}
			writer.Write(_maxCount);
			writer.Write(_onSale);
			// A null array is written as a zero count with no entries, so it reads back the same
			// as an empty array.
			if (_virtualRewards != null) {
				writer.Write((ushort)_virtualRewards.Length);
				foreach (ushort _virtRewar in _virtualRewards) {
					writer.Write(_virtRewar);
				}
			} else {
				writer.Write((ushort)0);
			}
		}/// <summary>
		/// Gets the size in bytes of this message when packed.
		/// </summary>
		public int Size {
			get {
				// Sums the same widths Pack writes. For sku "A1", three rewards and every other
				// string null, the total is 18 fixed bytes + 2 for the sku + 3 * 2 for the rewards
				// = 26.
				int size = 0;
				size += 1; // For SkiLen marker
				if (sku != null) {
					size += Encoding.UTF8.GetByteCount(sku);
				} // End handle string non-null
				size += 1; // For NameLen marker
				if (name != null) {
					size += Encoding.UTF8.GetByteCount(name);
				} // End handle string non-null
				size += 1; // For ImaLen marker
				if (image != null) {
					size += Encoding.UTF8.GetByteCount(image);
				} // End handle string non-null
				size += 2; // For DescriptionLen marker
				if (description != null) {
					size += Encoding.UTF8.GetByteCount(description);
				} // End handle string non-null
				size += 2; // For ShortDescriptionLen marker
				if (shortDescription != null) {
					size += Encoding.UTF8.GetByteCount(shortDescription);
				} // End handle string non-null
				size += 1; // For RegularPriceLen marker
				if (regularPrice != null) {
					size += Encoding.UTF8.GetByteCount(regularPrice);
				} // End handle string non-null
				size += 1; // For SpecialPriceLen marker
				if (specialPrice != null) {
					size += Encoding.UTF8.GetByteCount(specialPrice);
				} // End handle string non-null
				size += 1; // For IsSalable size
				size += 1; // For Category size
				size += 1; // For CategorLen marker
				if (categoryString != null) {
					size += Encoding.UTF8.GetByteCount(categoryString);
				} // End handle string non-null
				size += 1; // For AppLen marker
				if (appId != null) {
					size += Encoding.UTF8.GetByteCount(appId);
				} // End handle string non-null
				size += 2; // For MaxCount size
				size += 1; // For OnSale size
				size += 2; // For VirtualRewardsLength marker
				if (virtualRewards != null) {
					size += (virtualRewards.Length * 2); // For VirtualRewards
				} // End check array non-null
				return size;
			}
		}
		/// <summary>
		/// Compares two IList arrays
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
			// Equals uses this for virtualRewards. The same reference or both null match, one null
			// does not, and otherwise the counts and then each element are compared in order.
			if (ReferenceEquals(a1, a2))
				return true;

			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;

			if (a1.Count != a2.Count)
				return false;

			for (int i = 0; i < a1.Count; i++) {
				// ushort elements are equal only when their values match. A null array and an
				// empty array never match, because only one of them is null.
				if (!a1[i].Equals(a2[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// A null left side equals only a null right side; otherwise the typed Equals decides.
		/// </summary>
		public static bool operator ==(StoreItem a, StoreItem b) {
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}

			return a.Equals(b);
		}

		public static bool operator !=(StoreItem a, StoreItem b) {
			return !(a == b);
		}

		public override bool Equals(System.Object obj) {
			// The as cast maps null and other types to null, for which the typed Equals returns
			// false.
			return Equals(obj as StoreItem);
		}

		/// <summary>
		/// Compares every field. Strings use ordinal String.Equals and rewards go element by
		/// element through ArrayEquals, so a null value and an empty one differ.
		/// </summary>
		public bool Equals(StoreItem p) {
			// If parameter is null, return false.
			if (ReferenceEquals(p, null)) {
				return false;
			}

			// Return true if the fields match.
			return 
				String.Equals(_sku, p._sku) &&
				String.Equals(_name, p._name) &&
				String.Equals(_image, p._image) &&
				String.Equals(_description, p._description) &&
				String.Equals(_shortDescription, p._shortDescription) &&
				String.Equals(_regularPrice, p._regularPrice) &&
				String.Equals(_specialPrice, p._specialPrice) &&
				_isSalable.Equals(p._isSalable) &&
				_category.Equals(p._category) &&
				String.Equals(_categoryString, p._categoryString) &&
				String.Equals(_appId, p._appId) &&
				_maxCount.Equals(p._maxCount) &&
				_onSale.Equals(p._onSale) &&
				ArrayEquals(_virtualRewards, p._virtualRewards);
		}
		/// <summary>
		/// Uses only the four fixed-width fields, all of which Equals also compares, so equal items
		/// hash alike; items that differ only in strings or rewards collide. With every field at
		/// its default, each value hashes to 0 and the result is 17 * 23 * 23 * 23 * 23 = 4757297.
		/// </summary>
		public override int GetHashCode() {
			int hash = 17;
			// unchecked lets the repeated multiply-add wrap on overflow instead of throwing in a
			// checked build.
			unchecked {
				hash = hash * 23 + _isSalable.GetHashCode();
				hash = hash * 23 + _category.GetHashCode();
				hash = hash * 23 + _maxCount.GetHashCode();
				hash = hash * 23 + _onSale.GetHashCode();
			}
			return hash;
		}

	};	// End class StoreItem
} // End namespace Cyvavio.DriveEngine.ExternalInterface
