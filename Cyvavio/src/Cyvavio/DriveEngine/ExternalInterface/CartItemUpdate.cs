using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface
{

	/// <summary>
	/// Packed layout: uint itemId, ushort quantity, then a sku with a one-byte length prefix, 7
	/// bytes plus the sku bytes in all.
	/// </summary>
	public class CartItemUpdate // Begin class CartItemUpdate
	{
		private uint _itemId = 0;
		private ushort _quantity = 0;
		private string _sku;
		public CartItemUpdate() {

		}

		public CartItemUpdate(uint itemId,ushort quantity,string sku) {
			this.itemId = itemId;
			this.quantity = quantity;
			this.sku = sku;
		}

		public CartItemUpdate(Stream stream) {
			Unpack(stream);
		}


		public CartItemUpdate(BinaryReader reader) {
			Unpack(reader);
		}

		public uint itemId {
			get { return _itemId; }
			set { _itemId = value; }
		}

		public ushort quantity {
			get { return _quantity; }
			set { _quantity = value; }
		}

		public string sku {
			get { return _sku; }
			set {
				// The sku length must fit the single prefix byte written in Pack.
				if (!String.IsNullOrEmpty(value) && ( Encoding.UTF8.GetByteCount(value) > Byte.MaxValue )) {
					throw new ArgumentException("sku string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_sku = value; 
			}
		}

		public CartItemUpdate Initialize(uint itemId,ushort quantity,string sku) {
			this.itemId = itemId;
			this.quantity = quantity;
			this.sku = sku;
			return this;
		}

		/// <summary>
		/// Unpack from the specified stream.
		/// </summary>
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		/// <summary>
		/// Unpack using the specified BinaryReader.
		/// </summary>
		public void Unpack(BinaryReader reader) {
			_itemId = reader.ReadUInt32();
			// Quantity is two bytes here, unlike the one-byte quantity in CartItem; Pack writes it
			// in the same position.
			_quantity = reader.ReadUInt16();
			int _skuLen = reader.ReadByte();
			byte[] _sku__bytes = reader.ReadBytes(_skuLen);
			// A null sku was packed as length 0 and reads back as an empty string, which Equals
			// treats as different from null.
			_sku = Encoding.UTF8.GetString(_sku__bytes);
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
			writer.Write(_itemId);
			writer.Write(_quantity);
			if (_sku != null) {
				byte[] _sku__bytes = Encoding.UTF8.GetBytes(_sku);
				writer.Write((byte)_sku__bytes.Length);
				writer.Write(_sku__bytes);
			} else {
				writer.Write((byte)0);
			}
		}/// <summary>
		/// Gets the size in bytes of this message when packed.
		/// </summary>
		public int Size {
			get {
				int size = 0;
				// For example, sku "AB" gives 4 + 2 + 1 + 2 = 9 bytes.
				size += 4; // For ItemId size
				size += 2; // For Quantity size
				size += 1; // For SkuLen marker
				if (sku != null) {
					size += Encoding.UTF8.GetByteCount(sku);
				} // End handle string non-null
				return size;
			}
		}
		/// <summary>
		/// Compares two IList arrays
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
			if (ReferenceEquals(a1, a2))
				return true;

			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;

			if (a1.Count != a2.Count)
				return false;

			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
					return false;
			}

			return true;
		}

		public static bool operator ==(CartItemUpdate a, CartItemUpdate b) {
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}

			return a.Equals(b);
		}

		public static bool operator !=(CartItemUpdate a, CartItemUpdate b) {
			return !(a == b);
		}

		public override bool Equals(System.Object obj) {
			return Equals(obj as CartItemUpdate);
		}

		public bool Equals(CartItemUpdate p) {
			// If parameter is null, return false.
			if (ReferenceEquals(p, null)) {
				return false;
			}

			// Return true if the fields match.
			return 
				_itemId.Equals(p._itemId) &&
				_quantity.Equals(p._quantity) &&
				String.Equals(_sku, p._sku);
		}
		/// <summary>
		/// The sku is left out of the hash; that stays consistent with Equals, but updates that
		/// differ only in sku collide.
		/// </summary>
		public override int GetHashCode() {
			int hash = 17;
			unchecked {
				hash = hash * 23 + _itemId.GetHashCode();
				hash = hash * 23 + _quantity.GetHashCode();
			}
			return hash;
		}

	};	// End class CartItemUpdate
} // End namespace Cyvavio.DriveEngine.ExternalInterface
