using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// Request to e-mail the cart. The whole payload is one byte-length-prefixed UTF-8 string.
    /// </summary>
    public class EmailCart {
      private string _email;

      public EmailCart() {
      }

      public EmailCart(string email) {
        this.email = email;
      }

      public EmailCart(Stream stream) {
        Unpack(stream);
      }

      public EmailCart(BinaryReader reader) {
        Unpack(reader);
      }


      /// <summary>
      /// Player or User's email address
      ///  
      /// (min: 0, max: 255 bytes) bytes up to 255
      /// </summary>
      public string email {
        get { return _email; }
        set {
          // The limit counts UTF-8 bytes, so non-ASCII addresses reach it with fewer characters.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("email string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _email = value;
        }
      }


      public EmailCart Initialize(
        string email) {
        this.email = email;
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
      /// A length of 0 reads as an empty string, whether the sender packed null or "".
      /// </summary>
      public void Unpack(BinaryReader reader) {
        // email
        int emailLength = reader.ReadByte();
        byte[] emailBytes = reader.ReadBytes(emailLength);
        _email = System.Text.Encoding.UTF8.GetString(emailBytes);

      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
      }

      public void Pack(BinaryWriter writer) {
        // email
        if (_email != null) {
          // The byte cast is exact because the setter rejects more than 255 bytes.
          byte[] emailBytes = System.Text.Encoding.UTF8.GetBytes(_email);
          writer.Write((byte)(emailBytes.Length));
          writer.Write(emailBytes);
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
          int size = 0;
          // email
          size += 1;
          if (email != null) {
            size += System.Text.Encoding.UTF8.GetByteCount(email);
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

      public static bool operator ==(EmailCart a, EmailCart b) {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        // Return true if the fields match:
        return a.Equals(b);
      }

      public static bool operator !=(EmailCart a, EmailCart b) {
        return !(a == b);
      }

      public override bool Equals(object obj) {
        return Equals(obj as EmailCart);
      }

      public bool Equals(EmailCart p) {
        // If paramter is null return false.
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        // Return true if the fields match:
        return string.Equals(_email, p._email);
      }

      /// <summary>
      /// The constant hash is consistent with Equals but gives no spread between instances.
      /// </summary>
      public override int GetHashCode() {
        int hash = 17;
        return hash;
      }

    }
  }
