using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// Same wire layout as AddMultipleCartItems: one count byte, then each CartItemUpdate packed in
    /// order.
    /// </summary>
    public class SetCartItemQuantity {
      private CartItemUpdate[] _cartItemUpdates;

      public SetCartItemQuantity() {
      }

      public SetCartItemQuantity(CartItemUpdate[] cartItemUpdates) {
        this.cartItemUpdates = cartItemUpdates;
      }

      public SetCartItemQuantity(Stream stream) {
        Unpack(stream);
      }

      public SetCartItemQuantity(BinaryReader reader) {
        Unpack(reader);
      }


      /// <summary>
      /// List of cart item updates which determines which items and what quantity the player wants to buy.
      ///  
      /// (min: Empty, max: 255) bytes up to 255
      /// </summary>
      public CartItemUpdate[] cartItemUpdates {
        get { return _cartItemUpdates; }
        set {

          // Null is allowed and packs as a zero count. The 255 cap matches the one-byte count on
          // the wire.
          if (value != null && value.LongLength > 255) {
            throw new System.ArgumentException("cartItemUpdates variable-length array is too long. Must be less than or equal to 255.", "value");
          }
          _cartItemUpdates = value;
        }
      }


      public SetCartItemQuantity Initialize(
        CartItemUpdate[] cartItemUpdates) {
        this.cartItemUpdates = cartItemUpdates;
        return this;
      }

      //
      // Deserialization from stream or reader
      // 
      public void Unpack(Stream stream) {
        // The reader is left undisposed so the caller keeps ownership of the stream.
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      public void Unpack(BinaryReader reader) {
        // cartItemUpdates

        int cartItemUpdatesCount = reader.ReadByte();
        // Never left null after unpacking. A zero count yields an empty array.
        _cartItemUpdates = new CartItemUpdate[cartItemUpdatesCount];
        for (int i = 0; i < cartItemUpdatesCount; ++i) {
          _cartItemUpdates[i] = new CartItemUpdate(reader);
        }

      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      public void Pack(BinaryWriter writer) {
        // cartItemUpdates

        if (_cartItemUpdates != null) {
          // This cast is safe because the setter rejects more than 255 entries.
          writer.Write((byte)(cartItemUpdates.Length));
          for (int i = 0; i < cartItemUpdates.Length; ++i) {
            // A null entry throws after part of the message has already been written.
            if (cartItemUpdates[i] == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            _cartItemUpdates[i].Pack(writer);
          }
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
        // Counts one byte for the count plus each entry's own Size. An empty or null list gives 1.
        get {
          int size = 0;
          // cartItemUpdates
          size += 1;
          if (cartItemUpdates != null) {
            for (int i = 0; i < cartItemUpdates.Length; ++i) {
              if (cartItemUpdates[i] == null) {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += cartItemUpdates[i].Size;
            }
          }
          return size;
        }
      }

      /// <summary>
      /// Order matters here. The same items in a different order compare unequal.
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

      public static bool operator ==(SetCartItemQuantity a, SetCartItemQuantity b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(SetCartItemQuantity a, SetCartItemQuantity b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as SetCartItemQuantity);
      }

      public bool Equals(SetCartItemQuantity p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return SetCartItemQuantity.ArrayEquals(_cartItemUpdates, p._cartItemUpdates);
      }

      /// <summary>
      /// The constant hash keeps Equals consistent but makes hashed lookups degrade to linear
      /// search.
      /// </summary>
      public override int GetHashCode() {
        int hash = 17;
        return hash;
      }

    }
  }
