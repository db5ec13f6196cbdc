/*
 * Holds one cart line and converts it to and from a fixed-order binary layout. Values come in
 * through the constructors, Initialize or the properties. The string setters reject text over 255
 * UTF-8 bytes, so each string fits a one-byte length prefix. Unpack fills the backing fields
 * directly from a BinaryReader. Pack writes fields in exactly the order Unpack reads them, and
 * Size adds up the same widths, so all three must change together. Equality compares every field,
 * while the hash mixes only the two numeric ones.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface
{

	public class CartItem // Begin class CartItem
	{
		/// <summary>
		/// Numeric fields start at zero and string fields at null. Pack writes a null string as a
		/// zero-length prefix, and Unpack reads that back as an empty string, not null.
		/// </summary>
		private uint _itemId = 0;
		private string _sku;
		private byte _quantity = 0;
		private string _name;
		private string _formattedPrice;
		private string _formattedCurrency;
		private string _priceAmount;
		private string _formattedRowPrice;
		private string _formattedRowCurrency;
		private string _rowPriceAmount;
		/// <summary>
		/// Leaves every field at its default. Such an instance packs to 13 bytes: 4 for the id, 1
		/// for quantity and 8 zero length prefixes.
		/// </summary>
		public CartItem() {

		}

		/// <summary>
		/// Assigns through the properties rather than the fields, so each string is length-checked.
		/// An over-long string throws ArgumentException, but the fields assigned before it stay
		/// set.
		/// </summary>
		public CartItem(uint itemId,string sku,byte quantity,string name,string formattedPrice,string formattedCurrency,string priceAmount,string formattedRowPrice,string formattedRowCurrency,string rowPriceAmount) {
			this.itemId = itemId;
			this.sku = sku;
			this.quantity = quantity;
			this.name = name;
			this.formattedPrice = formattedPrice;
			this.formattedCurrency = formattedCurrency;
			this.priceAmount = priceAmount;
			this.formattedRowPrice = formattedRowPrice;
			this.formattedRowCurrency = formattedRowCurrency;
			this.rowPriceAmount = rowPriceAmount;
		}

		/// <summary>
		/// Decodes a whole item starting at the stream's current position, so the stream must hold
		/// a record laid out as Pack writes it.
		/// </summary>
		public CartItem(Stream stream) {
			Unpack(stream);
		}


		/// <summary>
		/// Lets a caller decoding several records in sequence share one reader, so items are read
		/// back to back.
		/// </summary>
		public CartItem(BinaryReader reader) {
			Unpack(reader);
		}

		public uint itemId {
			get { return _itemId; }
			set { _itemId = value; }
		}

		public string sku {
			get { return _sku; }
			set {
				// The limit counts UTF-8 bytes, not characters. For example, 200 two-byte
				// characters encode to 400 bytes and throw, while null and empty strings always
				// pass.
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_sku = value; 
			}
		}

		/// <summary>
		/// A single byte, so quantities run from 0 to 255 and take one byte when packed.
		/// </summary>
		public byte quantity {
			get { return _quantity; }
			set { _quantity = value; }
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

		public string formattedPrice {
			get { return _formattedPrice; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("formattedPrice string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_formattedPrice = value; 
			}
		}

		public string formattedCurrency {
			get { return _formattedCurrency; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("formattedCurrency string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_formattedCurrency = value; 
			}
		}

		public string priceAmount {
			get { return _priceAmount; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("priceAmount string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_priceAmount = value; 
			}
		}

		public string formattedRowPrice {
			get { return _formattedRowPrice; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("formattedRowPrice string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_formattedRowPrice = value; 
			}
		}

		public string formattedRowCurrency {
			get { return _formattedRowCurrency; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("formattedRowCurrency string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_formattedRowCurrency = value; 
			}
		}

		public string rowPriceAmount {
			get { return _rowPriceAmount; }
			set {
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("rowPriceAmount string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_rowPriceAmount = value; 
			}
		}

		/// <summary>
		/// Does the same checked assignments as the full constructor, but on an existing instance.
		/// Returning this lets creation and filling happen in one expression.
		/// </summary>
		public CartItem Initialize(uint itemId,string sku,byte quantity,string name,string formattedPrice,string formattedCurrency,string priceAmount,string formattedRowPrice,string formattedRowCurrency,string rowPriceAmount) {
			this.itemId = itemId;
			this.sku = sku;
			this.quantity = quantity;
			this.name = name;
			this.formattedPrice = formattedPrice;
			this.formattedCurrency = formattedCurrency;
			this.priceAmount = priceAmount;
			this.formattedRowPrice = formattedRowPrice;
			this.formattedRowCurrency = formattedRowCurrency;
			this.rowPriceAmount = rowPriceAmount;
			return this;
		}

		/// <summary>
		/// Unpack from the specified stream.
		/// </summary>
		public void Unpack(Stream stream) {
			// The reader is neither disposed nor closed here, so the caller's stream stays open,
			// positioned just after the record.
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		/// <summary>
		/// Unpack using the specified BinaryReader.
		/// </summary>
		public void Unpack(BinaryReader reader) {
			// Reads fields in Pack's order: a little-endian 4-byte id, then each string as a
			// one-byte length followed by that many UTF-8 bytes, with the one-byte quantity
			// between sku and name. The property setters are bypassed, but the one-byte prefix
			// already caps each string at 255 bytes. A missing id or prefix byte throws
			// EndOfStreamException, while ReadBytes returns a shorter array if the stream ends
			// inside a string.
			_itemId = reader.ReadUInt32();
			// A zero prefix yields an empty string, so a null packed earlier comes back as empty,
			// and String.Equals treats the copy as different from the original.
			int _skuLen = reader.ReadByte();
			byte[] _sku__bytes = reader.ReadBytes(_skuLen);
			_sku = Encoding.UTF8.GetString(_sku__bytes);
			_quantity = reader.ReadByte();
			int _namLen = reader.ReadByte();
			byte[] _name__bytes = reader.ReadBytes(_namLen);
			_name = Encoding.UTF8.GetString(_name__bytes);
			int _formLen = reader.ReadByte();
			byte[] _formattedPrice__bytes = reader.ReadBytes(_formLen);
			_formattedPrice = Encoding.UTF8.GetString(_formattedPrice__bytes);
			int _formatLen = reader.ReadByte();
			byte[] _formattedCurrency__bytes = reader.ReadBytes(_formatLen);
			_formattedCurrency = Encoding.UTF8.GetString(_formattedCurrency__bytes);
			int _priceLen = reader.ReadByte();
			byte[] _priceAmount__bytes = reader.ReadBytes(_priceLen);
			_priceAmount = Encoding.UTF8.GetString(_priceAmount__bytes);
			int _formatLen1 = reader.ReadByte();
			byte[] _formattedRowPrice__bytes = reader.ReadBytes(_formatLen1);
			_formattedRowPrice = Encoding.UTF8.GetString(_formattedRowPrice__bytes);
			int _formatLen2 = reader.ReadByte();
			byte[] _formattedRowCurrency__bytes = reader.ReadBytes(_formatLen2);
			_formattedRowCurrency = Encoding.UTF8.GetString(_formattedRowCurrency__bytes);
			int _rowPriceLen = reader.ReadByte();
			byte[] _rowPriceAmount__bytes = reader.ReadBytes(_rowPriceLen);
			_rowPriceAmount = Encoding.UTF8.GetString(_rowPriceAmount__bytes);
		}

		/// <summary>
		/// Pack to the specified stream.
		/// </summary>
		public void Pack(Stream stream) {
			// The writer is not disposed, leaving the stream open for further writes.
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		/// <summary>
		/// Pack using the specified BinaryWriter.
		/// </summary>
		public void Pack(BinaryWriter writer) {
			writer.Write(_itemId);
			if (_sku != null) {
				// The byte count is cast to a one-byte prefix, which the setters keep at 255 or
				// below, so the prefix matches the bytes that follow.
				byte[] _sku__bytes = Encoding.UTF8.GetBytes(_sku);
				writer.Write((byte)_sku__bytes.Length);
				writer.Write(_sku__bytes);
			} else {
				// Null is encoded as a zero length with no bytes after it, the same as an empty
				// string.
				writer.Write((byte)0);
			}
			writer.Write(_quantity);
			if (_name != null) {
				byte[] _name__bytes = Encoding.UTF8.GetBytes(_name);
				writer.Write((byte)_name__bytes.Length);
				writer.Write(_name__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_formattedPrice != null) {
				byte[] _formattedPrice__bytes = Encoding.UTF8.GetBytes(_formattedPrice);
				writer.Write((byte)_formattedPrice__bytes.Length);
				writer.Write(_formattedPrice__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_formattedCurrency != null) {
				byte[] _formattedCurrency__bytes = Encoding.UTF8.GetBytes(_formattedCurrency);
				writer.Write((byte)_formattedCurrency__bytes.Length);
				writer.Write(_formattedCurrency__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_priceAmount != null) {
				byte[] _priceAmount__bytes = Encoding.UTF8.GetBytes(_priceAmount);
				writer.Write((byte)_priceAmount__bytes.Length);
				writer.Write(_priceAmount__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_formattedRowPrice != null) {
				byte[] _formattedRowPrice__bytes = Encoding.UTF8.GetBytes(_formattedRowPrice);
				writer.Write((byte)_formattedRowPrice__bytes.Length);
				writer.Write(_formattedRowPrice__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_formattedRowCurrency != null) {
				byte[] _formattedRowCurrency__bytes = Encoding.UTF8.GetBytes(_formattedRowCurrency);
				writer.Write((byte)_formattedRowCurrency__bytes.Length);
				writer.Write(_formattedRowCurrency__bytes);
			} else {
				writer.Write((byte)0);
			}
			if (_rowPriceAmount != null) {
				byte[] _rowPriceAmount__bytes = Encoding.UTF8.GetBytes(_rowPriceAmount);
				writer.Write((byte)_rowPriceAmount__bytes.Length);
				writer.Write(_rowPriceAmount__bytes);
			} else {
				writer.Write((byte)0);
			}
		}/// <summary>
		/// Gets the size in bytes of this message when packed.
		/// </summary>
		public int Size {
			get {
				// Mirrors Pack: fixed widths for the numbers, plus one prefix byte and the UTF-8
				// byte count for each string. For sku "AB", name "Tea" and every other string
				// null, the total is 4 + 1 + 2 + 1 + 1 + 3 + 6 = 18.
				int size = 0;
				size += 4; // For ItemId size
				size += 1; // For SkuLen marker
				if (sku != null) {
					size += Encoding.UTF8.GetByteCount(sku);
				} // End handle string non-null
				size += 1; // For Quantity size
				size += 1; // For NamLen marker
				if (name != null) {
					size += Encoding.UTF8.GetByteCount(name);
				} // End handle string non-null
				size += 1; // For FormLen marker
				if (formattedPrice != null) {
					size += Encoding.UTF8.GetByteCount(formattedPrice);
				} // End handle string non-null
				size += 1; // For FormatLen marker
				if (formattedCurrency != null) {
					size += Encoding.UTF8.GetByteCount(formattedCurrency);
				} // End handle string non-null
				size += 1; // For PriceLen marker
				if (priceAmount != null) {
					size += Encoding.UTF8.GetByteCount(priceAmount);
				} // End handle string non-null
				size += 1; // For FormatLen1 marker
				if (formattedRowPrice != null) {
					size += Encoding.UTF8.GetByteCount(formattedRowPrice);
				} // End handle string non-null
				size += 1; // For FormatLen2 marker
				if (formattedRowCurrency != null) {
					size += Encoding.UTF8.GetByteCount(formattedRowCurrency);
				} // End handle string non-null
				size += 1; // For RowPriceLen marker
				if (rowPriceAmount != null) {
					size += Encoding.UTF8.GetByteCount(rowPriceAmount);
				} // End handle string non-null
				return size;
			}
		}
		/// <summary>
		/// Compares two IList arrays
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
			// The same reference, including both null, counts as equal before any element is read.
			if (ReferenceEquals(a1, a2))
				return true;

			// If exactly one list is null they are unequal; this check also keeps the Count reads
			// below from touching null.
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;

			if (a1.Count != a2.Count)
				return false;

			for (int i = 0; i < a1.Count; i++) {
				// Each element of a1 has its own Equals called, so a1 must hold no null elements.
				if (!a1[i].Equals(a2[i]))
					return false;
			}

			return true;
		}

		public static bool operator ==(CartItem a, CartItem b) {
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}

			// A non-null left side defers to Equals(CartItem), which returns false when b is null.
			return a.Equals(b);
		}

		public static bool operator !=(CartItem a, CartItem b) {
			return !(a == b);
		}

		public override bool Equals(System.Object obj) {
			// The as cast turns null or any object that is not a CartItem into null, which the
			// typed Equals rejects.
			return Equals(obj as CartItem);
		}

		/// <summary>
		/// Compares all ten fields. Strings use ordinal String.Equals, so case matters and null
		/// differs from empty.
		/// </summary>
		public bool Equals(CartItem p) {
			// If parameter is null, return false.
			if (ReferenceEquals(p, null)) {
				return false;
			}

			// Return true if the fields match.
			return 
				_itemId.Equals(p._itemId) &&
				String.Equals(_sku, p._sku) &&
				_quantity.Equals(p._quantity) &&
				String.Equals(_name, p._name) &&
				String.Equals(_formattedPrice, p._formattedPrice) &&
				String.Equals(_formattedCurrency, p._formattedCurrency) &&
				String.Equals(_priceAmount, p._priceAmount) &&
				String.Equals(_formattedRowPrice, p._formattedRowPrice) &&
				String.Equals(_formattedRowCurrency, p._formattedRowCurrency) &&
				String.Equals(_rowPriceAmount, p._rowPriceAmount);
		}
		/// <summary>
		/// Mixes only itemId and quantity, which Equals also compares, so equal items always share
		/// a hash; items that differ only in text collide. For itemId 5 and quantity 2: 17 * 23 + 5
		/// = 396, then 396 * 23 + 2 = 9110.
		/// </summary>
		public override int GetHashCode() {
			int hash = 17;
			// unchecked lets the multiply-add wrap on overflow instead of throwing in a checked
			// build.
			unchecked {
				hash = hash * 23 + _itemId.GetHashCode();
				hash = hash * 23 + _quantity.GetHashCode();
			}
			return hash;
		}

	};	// End class CartItem
} // End namespace Cyvavio.DriveEngine.ExternalInterface
