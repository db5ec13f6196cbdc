using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// Result of e-mailing the cart. The wire order is success (bool), errorCode (Int16), then a
    /// byte-length-prefixed UTF-8 errorMessage.
    /// </summary>
    public class EmailCartCallback {
      private bool _success;
      private short _errorCode;
      private string _errorMessage;

      public EmailCartCallback() {
      }

      public EmailCartCallback(bool success,
        short errorCode,
        string errorMessage) {
        this.success = success;
        this.errorCode = errorCode;
        this.errorMessage = errorMessage;
      }

      public EmailCartCallback(Stream stream) {
        Unpack(stream);
      }

      public EmailCartCallback(BinaryReader reader) {
        Unpack(reader);
      }


      /// <summary>
      /// True if the email has been successfully sent out
      /// </summary>
      public bool success {
        get { return _success; }
        set {
          _success = value;
        }
      }

      /// <summary>
      /// Mandatory if success == false
      /// </summary>
      public short errorCode {
        get { return _errorCode; }
        set {
          _errorCode = value;
        }
      }

      /// <summary>
      /// Mandatory if success == false
      ///  
      /// (min: 0, max: 255 bytes) bytes up to 255
      /// </summary>
      public string errorMessage {
        get { return _errorMessage; }
        set {
          // The check applies only when the setter is used. Unpack writes the field directly, but
          // a one-byte length cannot exceed 255 anyway.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("errorMessage string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _errorMessage = value;
        }
      }


      public EmailCartCallback Initialize(
        bool success,
        short errorCode,
        string errorMessage) {
        this.success = success;
        this.errorCode = errorCode;
        this.errorMessage = errorMessage;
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
      /// Fields must be read in the same order as Pack writes them, because the format has no tags.
      /// </summary>
      public void Unpack(BinaryReader reader) {
        // success
        _success = reader.ReadBoolean();

        // errorCode
        _errorCode = reader.ReadInt16();

        // errorMessage
        int errorMessageLength = reader.ReadByte();
        byte[] errorMessageBytes = reader.ReadBytes(errorMessageLength);
        // Invalid UTF-8 bytes are decoded to replacement characters, not rejected.
        _errorMessage = System.Text.Encoding.UTF8.GetString(errorMessageBytes);

      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      /// <summary>
      /// The success flag and error code are always written, even when success is true.
      /// </summary>
      public void Pack(BinaryWriter writer) {
        // success
        writer.Write(_success);

        // errorCode
        writer.Write(_errorCode);

        // errorMessage
        if (_errorMessage != null) {
          byte[] errorMessageBytes = System.Text.Encoding.UTF8.GetBytes(_errorMessage);
          writer.Write((byte)(errorMessageBytes.Length));
          writer.Write(errorMessageBytes);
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
        // Example: a failure carrying the message "timeout" gives 1 + 2 + (1 + 7) = 11.
        get {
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

      public static bool operator ==(EmailCartCallback a, EmailCartCallback b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(EmailCartCallback a, EmailCartCallback b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as EmailCartCallback);
      }

      /// <summary>
      /// String comparison is ordinal and case-sensitive.
      /// </summary>
      public bool Equals(EmailCartCallback p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return _success.Equals(p._success) && _errorCode.Equals(p._errorCode) && string.Equals(_errorMessage, p._errorMessage);
      }

      /// <summary>
      /// Hashes only success and errorCode. Equal objects always match on these, so hashing stays
      /// consistent with Equals.
      /// </summary>
      public override int GetHashCode() {
        int hash = 17;
        hash = hash * 23 + _success.GetHashCode();
        hash = hash * 23 + _errorCode.GetHashCode();
        return hash;
      }

    }
  }
