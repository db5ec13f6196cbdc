using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// Store fetch result. The wire order is a success bool, a byte-length-prefixed UTF-8 error
    /// message, then a ushort count of StoreItems. Pack and Unpack must keep that order.
    /// </summary>
    public class StoreUpdated {
      private bool _success;
      private string _errorMessage;
      private StoreItem[] _storeItems;

      public StoreUpdated() {
      }

      public StoreUpdated(bool success,
        string errorMessage,
        StoreItem[] storeItems) {
        this.success = success;
        this.errorMessage = errorMessage;
        this.storeItems = storeItems;
      }

      public StoreUpdated(Stream stream) {
        Unpack(stream);
      }

      public StoreUpdated(BinaryReader reader) {
        Unpack(reader);
      }


      /// <summary>
      /// True when successfully fetched all items
      /// </summary>
      public bool success {
        get { return _success; }
        set {
          _success = value;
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
          // The limit is on UTF-8 bytes, not characters. For example, 128 two-byte characters make
          // 256 bytes and are rejected.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("errorMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _errorMessage = value;
        }
      }


      /// <summary>
      /// List of store item updates
      ///  
      /// (min: Empty, max: 65535) bytes up to 65535
      /// </summary>
      public StoreItem[] storeItems {
        get { return _storeItems; }
        set {

          // The 65535 cap matches the ushort count that Pack writes.
          if (value != null && value.LongLength > 65535) {
            throw new System.ArgumentException("storeItems variable-length array is too long. Must be less than or equal to 65535.", "value");
          }
          _storeItems = value;
        }
      }


      public StoreUpdated Initialize(
        bool success,
        string errorMessage,
        StoreItem[] storeItems) {
        this.success = success;
        this.errorMessage = errorMessage;
        this.storeItems = storeItems;
        return this;
      }

      //
      // Deserialization from stream or reader
      // 
      public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
      }

      /// <summary>
      /// The fields must be read in exactly the order Pack writes them, because the wire carries no
      /// field tags.
      /// </summary>
      public void Unpack(BinaryReader reader) {
        // success
        _success = reader.ReadBoolean();

        // errorMessage
        int errorMessageLength = reader.ReadByte();
        // ReadBytes returns fewer bytes without throwing if the stream ends, so a truncated
        // message gives a shortened string instead of an error.
        byte[] errorMessageBytes = reader.ReadBytes(errorMessageLength);
        // A null message packs as length 0, so it comes back as an empty string, not null.
        _errorMessage = System.Text.Encoding.UTF8.GetString(errorMessageBytes);

        // storeItems

        int storeItemsCount = reader.ReadUInt16();
        // BinaryReader reads the count little-endian, matching BinaryWriter on the packing side.
        _storeItems = new StoreItem[storeItemsCount];
        for (int i = 0; i < storeItemsCount; ++i) {
          _storeItems[i] = new StoreItem(reader);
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
        // success
        writer.Write(_success);

        // errorMessage
        if (_errorMessage != null) {
          // The setter already enforced the 255-byte limit, so the byte cast below keeps the true
          // length.
          byte[] errorMessageBytes = System.Text.Encoding.UTF8.GetBytes(_errorMessage);
          writer.Write((byte)(errorMessageBytes.Length));
          writer.Write(errorMessageBytes);
        } else {
          writer.Write((byte)0);
        }

        // storeItems

        if (_storeItems != null) {
          // A null array and an empty one both pack as count 0.
          writer.Write((ushort)(storeItems.Length));
          for (int i = 0; i < storeItems.Length; ++i) {
            if (storeItems[i] == null) {
              throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
            }
            _storeItems[i].Pack(writer);
          }
        } else {
          writer.Write((ushort)0);
        }
      }

      /**
       * Helper function to compute the size of each member of the class and report back the total size minus the size of
       * the header (tag and size fields).
       * 
       * NOTE: Variable-length data must have the size of the size member added in.
       **/
      public int Size {
        // Example: success with the message "ok" and no items gives 1 + (1 + 2) + 2 = 6.
        get {
          int size = 0;
          // success
          size += 1;

          // errorMessage
          size += 1;
          if (errorMessage != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(errorMessage);
          }

          // storeItems
          size += 2;
          if (storeItems != null) {
            for (int i = 0; i < storeItems.Length; ++i) {
              if (storeItems[i] == null) {
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += storeItems[i].Size;
            }
          }
          return size;
        }
      }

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

      public static bool operator ==(StoreUpdated a, StoreUpdated b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(StoreUpdated a, StoreUpdated b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as StoreUpdated);
      }

      /// <summary>
      /// Because a null message unpacks as "", an unpacked copy is unequal to an original whose
      /// message was null.
      /// </summary>
      public bool Equals(StoreUpdated p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return _success.Equals(p._success) && string.Equals(_errorMessage, p._errorMessage) && StoreUpdated.ArrayEquals(_storeItems, p._storeItems);
      }

      /// <summary>
      /// Only success feeds the hash, which keeps it consistent with Equals because equal objects
      /// always share success.
      /// </summary>
      public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _success.GetHashCode();
        return hash;
      }

    }
  }
