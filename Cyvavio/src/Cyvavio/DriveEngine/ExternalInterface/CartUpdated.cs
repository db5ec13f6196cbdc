/*
 * Holds the result of a cart update (a success flag, an error code, an error message, a list of
 * cart items and a subtotal) and converts it to and from a binary layout. Unpack reads the fields
 * in a fixed order: a one-byte bool, a two-byte Int16, a UTF-8 error message after a one-byte
 * length, a UInt16 count followed by that many CartItem records, and a UTF-8 subtotal after a
 * one-byte length. Pack writes the same order and Size adds up the same widths, so the three must
 * change together. The property setters cap each string at 255 UTF-8 bytes and the item array at
 * 65535 entries so that the prefixes can hold them; Unpack writes the fields directly and skips
 * those checks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    public class CartUpdated {
      private bool _success;
      private short _errorCode;
      private string _errorMessage;
      private CartItem[] _cartItems;
      private string _subtotal;

      public CartUpdated() {
      }

      /// <summary>
      /// Assigns through the setters, so the length limits apply and an oversized argument throws
      /// before the remaining fields are set.
      /// </summary>
      public CartUpdated(bool success,
        short errorCode,
        string errorMessage,
        CartItem[] cartItems,
        string subtotal) {
        this.success = success;
        this.errorCode = errorCode;
        this.errorMessage = errorMessage;
        this.cartItems = cartItems;
        this.subtotal = subtotal;
      }

      public CartUpdated(Stream stream) {
        Unpack(stream);
      }

      public CartUpdated(BinaryReader reader) {
        Unpack(reader);
      }


      /// <summary>
      /// True when successfully added item to cart
      /// </summary>
      public bool success {
        get { return _success; }
        set {
          _success = value;
        }
      }

      /// <summary>
      /// Error code (if unsuccessful)
      /// </summary>
      public short errorCode {
        get { return _errorCode; }
        set {
          _errorCode = value;
        }
      }

      /// <summary>
      /// Error message (if unsuccessful)
      ///  
      /// (min: 0, max: 255 bytes) bytes up to 255
      /// </summary>
      public string errorMessage {
        get { return _errorMessage; }
        set {
          // IsNullOrEmpty short-circuits, so null and "" skip the byte count. The limit is in
          // UTF-8 bytes, not characters: 100 characters that each take three bytes come to 300
          // bytes and throw.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("errorMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _errorMessage = value;
        }
      }


      /// <summary>
      /// List of cart items
      ///  
      /// (min: Empty, max: 65535) bytes up to 65535
      /// </summary>
      public CartItem[] cartItems {
        get { return _cartItems; }
        set {

          // 65535 is the largest count the UInt16 prefix written by Pack can hold.
          if (value != null && value.LongLength > 65535) {
            throw new System.ArgumentException("cartItems variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
          _cartItems = value;
        }
      }


      /// <summary>
      /// Subtotal value
      ///  
      /// (min: 0, max: 255 bytes) bytes up to 255
      /// </summary>
      public string subtotal {
        get { return _subtotal; }
        set {
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("subtotal string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _subtotal = value;
        }
      }


      /// <summary>
      /// Fields are set in parameter order, so if a later setter throws, the earlier fields keep
      /// their new values; returns this so calls can be chained.
      /// </summary>
      public CartUpdated Initialize(
        bool success,
        short errorCode,
        string errorMessage,
        CartItem[] cartItems,
        string subtotal) {
        this.success = success;
        this.errorCode = errorCode;
        this.errorMessage = errorMessage;
        this.cartItems = cartItems;
        this.subtotal = subtotal;
        return this;
      }

      //
      // Deserialization from stream or reader
      // 
      public void Unpack(Stream stream) {
        // The reader is not disposed, so the caller's stream stays open after unpacking.
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      public void Unpack(BinaryReader reader) {
        // success
        _success = reader.ReadBoolean();

        // errorCode
        _errorCode = reader.ReadInt16();

        // errorMessage
        int errorMessageLength = reader.ReadByte();
        // The length byte limits the read to 0..255 bytes. A zero length gives "", so a message
        // packed as null comes back as an empty string.
        byte[] errorMessageBytes = reader.ReadBytes(errorMessageLength);
        _errorMessage = System.Text.Encoding.UTF8.GetString(errorMessageBytes);

        // cartItems

        int cartItemsCount = reader.ReadUInt16();
        // The array is sized from the count on the wire before any item is read. Each CartItem
        // constructor consumes its own bytes from the same reader, so the items must be read
        // strictly in sequence.
        _cartItems = new CartItem[cartItemsCount];
        for (int i = 0; i < cartItemsCount; ++i) {
          _cartItems[i] = new CartItem(reader);
        }

        // subtotal
        int subtotalLength = reader.ReadByte();
        byte[] subtotalBytes = reader.ReadBytes(subtotalLength);
        _subtotal = System.Text.Encoding.UTF8.GetString(subtotalBytes);

      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      public void Pack(BinaryWriter writer) {
        // success
        writer.Write(_success);

        // errorCode
        writer.Write(_errorCode);

        // errorMessage
        if (_errorMessage != null) {
          // The byte array is written directly, not through writer.Write(string), so the prefix is
          // a single byte rather than BinaryWriter's 7-bit encoded length. The setter limit keeps
          // the byte cast from wrapping.
          byte[] errorMessageBytes = System.Text.Encoding.UTF8.GetBytes(_errorMessage);
          writer.Write((byte)(errorMessageBytes.Length));
          writer.Write(errorMessageBytes);
        } else {
          writer.Write((byte)0);
        }

        // cartItems

        if (_cartItems != null) {
          writer.Write((ushort)(cartItems.Length));
          for (int i = 0; i < cartItems.Length; ++i) {
            // By the time a null entry throws, the count and the earlier items are already
            // written. Reading Size first raises the same error without writing anything.
            if (cartItems[i] == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            _cartItems[i].Pack(writer);
          }
        } else {
          // A null array is written as a zero count, and Unpack turns it into an empty array.
          writer.Write((ushort)0);
        }
        // subtotal
        if (_subtotal != null) {
          byte[] subtotalBytes = System.Text.Encoding.UTF8.GetBytes(_subtotal);
          writer.Write((byte)(subtotalBytes.Length));
          writer.Write(subtotalBytes);
        } else {
          writer.Write((byte)0);
        }
      }

      /**
       * Helper function to compute the size of each member of the class and report back the total size minus the size of
       * the header (tag and size fields).
       * 
       * NOTE: Variable-length data must have the size of the size member added in.
       **/
      public int Size {
        get {
          // Example: success 1 + errorCode 2 + prefix 1 + "Out of stock" 12 + count 2 + no items +
          // prefix 1 + "0.00" 4 = 23 bytes.
          int size = 0;
          // success
          size += 1;

          // errorCode
          size += 2;

          // errorMessage
          size += 1;
          if (errorMessage != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(errorMessage);
          }

          // cartItems
          size += 2;
          if (cartItems != null) {
            for (int i = 0; i < cartItems.Length; ++i) {
              if (cartItems[i] == null) {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += cartItems[i].Size;
            }
          }
          // subtotal
          size += 1;
          if (subtotal != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(subtotal);
          }
          return size;
        }
      }

      /// <summary>
      /// Returns true when both lists are the same reference or both are null, false when only one
      /// is null or the counts differ. Otherwise it compares the elements in order, so CartItem's
      /// own Equals decides each pair.
      /// </summary>
      public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
        if (object.ReferenceEquals(a1, a2)) {
          return true;
        }
        if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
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

      public static bool operator ==(CartUpdated a, CartUpdated b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          // A null left side equals only a null right side, which keeps a.Equals from running on
          // null.
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(CartUpdated a, CartUpdated b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as CartUpdated);
      }

      public bool Equals(CartUpdated p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return _success.Equals(p._success) && _errorCode.Equals(p._errorCode) && string.Equals(_errorMessage, p._errorMessage) && CartUpdated.ArrayEquals(_cartItems, p._cartItems) && string.Equals(_subtotal, p._subtotal);
      }

      public override int GetHashCode() {
        // Only success and errorCode feed the hash. Equal objects still share a hash, but messages
        // that differ only in text, items or subtotal collide.
        int hash = 17;
        hash = hash * 23 + _success.GetHashCode();
        hash = hash * 23 + _errorCode.GetHashCode();
        return hash;
      }

    }
  }
