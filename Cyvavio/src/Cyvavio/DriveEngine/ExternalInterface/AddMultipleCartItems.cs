using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// Message asking to add several cart items at once. On the wire it is one count byte followed
    /// by each CartItemUpdate packed in order.
    /// </summary>
    public class AddMultipleCartItems {
      private CartItemUpdate[] _cartItemUpdates;

      public AddMultipleCartItems() {
      }

      /// <summary>
      /// Assigns through the property so the 255-entry limit is checked here as well.
      /// </summary>
      public AddMultipleCartItems(CartItemUpdate[] cartItemUpdates) {
        this.cartItemUpdates = cartItemUpdates;
      }

      /// <summary>
      /// Reads the message from the current stream position. The constructor fails if the stream
      /// ends early.
      /// </summary>
      public AddMultipleCartItems(Stream stream) {
        Unpack(stream);
      }

      public AddMultipleCartItems(BinaryReader reader) {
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

          // A null array is allowed here and packs as an empty list. The 255 cap keeps the count
          // within the single byte Pack writes.
          if (value != null && value.LongLength > 255) {
            throw new System.ArgumentException("cartItemUpdates variable-length array is too long. Must be less than or equal to 255.", "value");
          }
          _cartItemUpdates = value;
        }
      }


      /// <summary>
      /// Returns this so that construction and assignment can be chained. It goes through the same
      /// length check.
      /// </summary>
      public AddMultipleCartItems Initialize(
        CartItemUpdate[] cartItemUpdates) {
        this.cartItemUpdates = cartItemUpdates;
        return this;
      }

      //
      // Deserialization from stream or reader
      // 
      public void Unpack(Stream stream) {
        // The reader is not disposed, so the caller's stream stays open after reading.
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      public void Unpack(BinaryReader reader) {
        // cartItemUpdates

        int cartItemUpdatesCount = reader.ReadByte();
        // Unpack always produces a non-null array, so a null array that was packed comes back as
        // an empty one.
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
          // The byte cast cannot truncate because the setter caps the length at 255.
          writer.Write((byte)(cartItemUpdates.Length));
          for (int i = 0; i < cartItemUpdates.Length; ++i) {
            // Fails partway through, after the count byte and any earlier entries have already
            // gone to the writer.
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
        // Example: two updates of 3 bytes each give 1 + 3 + 3 = 7.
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
      /// Two null lists are equal, and a null list never equals an empty one. Elements are compared
      /// with Equals, so a null element throws.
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

      public static bool operator ==(AddMultipleCartItems a, AddMultipleCartItems b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(AddMultipleCartItems a, AddMultipleCartItems b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as AddMultipleCartItems);
      }

      public bool Equals(AddMultipleCartItems p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return AddMultipleCartItems.ArrayEquals(_cartItemUpdates, p._cartItemUpdates);
      }

      /// <summary>
      /// Always returns the same constant, which stays consistent with Equals but puts every
      /// instance in the same hash bucket.
      /// </summary>
      public override int GetHashCode() {
        int hash = 17;
        return hash;
      }

    }
  }
