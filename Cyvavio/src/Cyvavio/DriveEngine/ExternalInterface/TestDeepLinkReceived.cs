using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// Carries a deep-link message as a single byte-length-prefixed UTF-8 string.
    /// </summary>
    public class TestDeepLinkReceived {
      private string _deepLinkMessage;

      public TestDeepLinkReceived() {
      }

      public TestDeepLinkReceived(string deepLinkMessage) {
        this.deepLinkMessage = deepLinkMessage;
      }

      public TestDeepLinkReceived(Stream stream) {
        Unpack(stream);
      }

      public TestDeepLinkReceived(BinaryReader reader) {
        Unpack(reader);
      }


      /// <summary>
      /// The message received in the most recent deeplink.
      /// (min: 0, max: 255 bytes) bytes up to 255
      /// </summary>
      public string deepLinkMessage {
        get { return _deepLinkMessage; }
        set {
          // Rejects more than 255 UTF-8 bytes, since the length prefix is a single byte.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("deepLinkMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _deepLinkMessage = value;
        }
      }


      public TestDeepLinkReceived Initialize(
        string deepLinkMessage) {
        this.deepLinkMessage = deepLinkMessage;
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
      /// Reads exactly 1 + length bytes, so a message that follows in the same stream starts right
      /// after this one.
      /// </summary>
      public void Unpack(BinaryReader reader) {
        // deepLinkMessage
        int deepLinkMessageLength = reader.ReadByte();
        byte[] deepLinkMessageBytes = reader.ReadBytes(deepLinkMessageLength);
        // A null message packs as length 0 and so comes back as "", not null.
        _deepLinkMessage = System.Text.Encoding.UTF8.GetString(deepLinkMessageBytes);

      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      public void Pack(BinaryWriter writer) {
        // deepLinkMessage
        if (_deepLinkMessage != null) {
          // The string is encoded twice in total, once here and once in the setter's byte count,
          // so Size and Pack agree on the length.
          byte[] deepLinkMessageBytes = System.Text.Encoding.UTF8.GetBytes(_deepLinkMessage);
          writer.Write((byte)(deepLinkMessageBytes.Length));
          writer.Write(deepLinkMessageBytes);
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
        // Example: "race" gives 1 + 4 = 5.
        get {
          int size = 0;
          // deepLinkMessage
          size += 1;
          if (deepLinkMessage != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(deepLinkMessage);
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

      public static bool operator ==(TestDeepLinkReceived a, TestDeepLinkReceived b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(TestDeepLinkReceived a, TestDeepLinkReceived b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as TestDeepLinkReceived);
      }

      public bool Equals(TestDeepLinkReceived p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return string.Equals(_deepLinkMessage, p._deepLinkMessage);
      }

      /// <summary>
      /// Constant, and therefore consistent with Equals on the string.
      /// </summary>
      public override int GetHashCode() {
        int hash = 17;
        return hash;
      }

    }
  }
