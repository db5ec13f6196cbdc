/*
 * Defines seven message classes that each hold a few strings, booleans or a short and turn them
 * into bytes and back. Pack writes the fields in a fixed order through a BinaryWriter: each string
 * as one length byte followed by its UTF-8 bytes, each bool as one byte, and the short as two
 * bytes. Unpack reads the same fields in the same order, so both methods must change together.
 * Size gives the byte count Pack will write. The string setters reject values longer than 255
 * UTF-8 bytes so the length fits in one byte, and equality compares field values rather than
 * references.
 */
using System;
using System.Collections.Generic;

namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Create a new account. 
      /// </summary>
      public class CreateAccount {
        /// <summary>
        /// Backing fields in wire order. The strings stay null after the default constructor. After
        /// Unpack they are never null, because a zero length decodes to an empty string.
        /// </summary>
        private string _driverName;
        private string _password;
        private string _dateOfBirth;
        private string _email;
        private string _profileId;
        private bool _migrateGuestProfile;
        private bool _signupForMailingList;

        /// <summary>
        /// Leaves every string null and both flags false. Pack still works on such an instance and
        /// writes a zero length byte for each null string.
        /// </summary>
        public CreateAccount() {
        }

        /// <summary>
        /// Assigns through the properties, so each string passes the 255-byte check. If a later
        /// argument is too long, the ArgumentException is thrown after the earlier fields have
        /// already been set.
        /// </summary>
        public CreateAccount(
                string driverName, 
                string password, 
                string dateOfBirth, 
                string email, 
                string profileId, 
                bool migrateGuestProfile, 
                bool signupForMailingList) {
          this.driverName = driverName;
          this.password = password;
          this.dateOfBirth = dateOfBirth;
          this.email = email;
          this.profileId = profileId;
          this.migrateGuestProfile = migrateGuestProfile;
          this.signupForMailingList = signupForMailingList;
        }

        /// <summary>
        /// Builds the message straight from bytes at the stream's current position. The properties
        /// are not used, and each string is limited to 255 bytes by its one-byte length anyway.
        /// </summary>
        public CreateAccount(System.IO.Stream stream) {
          Unpack(stream);
        }

        /// <summary>
        /// Reads from a caller-owned reader, so several messages can be read one after another from
        /// the same stream.
        /// </summary>
        public CreateAccount(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public string driverName {
          get {
            return _driverName;
          }
          set {
            // Null and empty values skip the check. The limit counts UTF-8 bytes, not characters:
            // 255 ASCII letters pass, but 128 copies of a two-byte character such as "é" make 256
            // bytes and throw.
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("driverName string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _driverName = value;
          }
        }
        
        public string password {
          get {
            return _password;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("password string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _password = value;
          }
        }
        
        public string dateOfBirth {
          get {
            return _dateOfBirth;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("dateOfBirth string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _dateOfBirth = value;
          }
        }
        
        public string email {
          get {
            return _email;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("email string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _email = value;
          }
        }
        
        public string profileId {
          get {
            return _profileId;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("profileId string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _profileId = value;
          }
        }
        
        public bool migrateGuestProfile {
          get {
            return _migrateGuestProfile;
          }
          set {
            _migrateGuestProfile = value;
          }
        }
        
        public bool signupForMailingList {
          get {
            return _signupForMailingList;
          }
          set {
            _signupForMailingList = value;
          }
        }
        
        /// <summary>
        /// Does the same work as the full constructor on an existing instance and returns that
        /// instance so calls can be chained. A rejected string leaves the fields before it already
        /// changed.
        /// </summary>
        public CreateAccount Initialize(
                string driverName, 
                string password, 
                string dateOfBirth, 
                string email, 
                string profileId, 
                bool migrateGuestProfile, 
                bool signupForMailingList) {
          this.driverName = driverName;
          this.password = password;
          this.dateOfBirth = dateOfBirth;
          this.email = email;
          this.profileId = profileId;
          this.migrateGuestProfile = migrateGuestProfile;
          this.signupForMailingList = signupForMailingList;
          return this;
        }

        /// <summary>
        /// Wraps the stream in a reader that is never disposed here, so the stream stays open for
        /// the caller after the fields are read.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(System.IO.BinaryReader reader) {
          // The length byte ranges from 0 to 255. If the stream ends early, ReadBytes returns only
          // the bytes that remain, and the next ReadByte or ReadBoolean throws
          // EndOfStreamException.
          int driverNameLength = reader.ReadByte();
          byte[] driverNameTemp = reader.ReadBytes(driverNameLength);
          // Decodes the bytes as UTF-8. A length of zero gives an empty string, not null, so a
          // null written by Pack reads back as "".
          _driverName = System.Text.Encoding.UTF8.GetString(driverNameTemp);
          int passwordLength = reader.ReadByte();
          byte[] passwordTemp = reader.ReadBytes(passwordLength);
          _password = System.Text.Encoding.UTF8.GetString(passwordTemp);
          int dateOfBirthLength = reader.ReadByte();
          byte[] dateOfBirthTemp = reader.ReadBytes(dateOfBirthLength);
          _dateOfBirth = System.Text.Encoding.UTF8.GetString(dateOfBirthTemp);
          int emailLength = reader.ReadByte();
          byte[] emailTemp = reader.ReadBytes(emailLength);
          _email = System.Text.Encoding.UTF8.GetString(emailTemp);
          int profileIdLength = reader.ReadByte();
          byte[] profileIdTemp = reader.ReadBytes(profileIdLength);
          _profileId = System.Text.Encoding.UTF8.GetString(profileIdTemp);
          // Each flag takes one byte, and any nonzero value reads as true. These two bytes must
          // come after the five strings, matching the order in Pack.
          _migrateGuestProfile = reader.ReadBoolean();
          _signupForMailingList = reader.ReadBoolean();
        }

        /// <summary>
        /// Wraps the stream in a writer that is never disposed here, so the stream is not closed by
        /// this call.
        /// </summary>
        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Writes the five strings, then the two flags, in exactly the order Unpack reads them.
        /// Reordering either method breaks the round trip.
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          if (_driverName != null) {
            byte[] driverNameBytes = System.Text.Encoding.UTF8.GetBytes(_driverName);
            // The setters keep every value at 255 bytes or fewer, so this byte cast holds the full
            // length and the reader consumes exactly driverNameBytes.Length bytes.
            writer.Write((byte)(driverNameBytes.Length));
            writer.Write(driverNameBytes);
          }
          else {
            // A null string is written as a zero length with no bytes, which is identical on the
            // wire to an empty string.
            writer.Write((byte)0);
          }
          if (_password != null) {
            byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(_password);
            writer.Write((byte)(passwordBytes.Length));
            writer.Write(passwordBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_dateOfBirth != null) {
            byte[] dateOfBirthBytes = System.Text.Encoding.UTF8.GetBytes(_dateOfBirth);
            writer.Write((byte)(dateOfBirthBytes.Length));
            writer.Write(dateOfBirthBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_email != null) {
            byte[] emailBytes = System.Text.Encoding.UTF8.GetBytes(_email);
            writer.Write((byte)(emailBytes.Length));
            writer.Write(emailBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_profileId != null) {
            byte[] profileIdBytes = System.Text.Encoding.UTF8.GetBytes(_profileId);
            writer.Write((byte)(profileIdBytes.Length));
            writer.Write(profileIdBytes);
          }
          else {
            writer.Write((byte)0);
          }
          // BinaryWriter writes each bool as a single byte, 1 for true and 0 for false.
          writer.Write(_migrateGuestProfile);
          writer.Write(_signupForMailingList);
        }

        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            if (driverName != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(driverName);
            sizeInBytes += 1;
            if (password != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(password);
            sizeInBytes += 1;
            if (dateOfBirth != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(dateOfBirth);
            sizeInBytes += 1;
            if (email != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(email);
            sizeInBytes += 1;
            if (profileId != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(profileId);
            sizeInBytes += 1;
            sizeInBytes += 1;
            return sizeInBytes;
          }
        }

        /// <summary>
        /// Returns true when both lists are the same reference or both are null. Returns false when
        /// only one is null or the counts differ. Otherwise it compares elements pairwise with
        /// Equals, so [1,2] and [1,2] match but [1,2] and [2,1] do not.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// A null left side equals only a null right side. Otherwise the call is passed to the
        /// typed Equals, which returns false for a null right side.
        /// </summary>
        public static bool operator ==(CreateAccount a, CreateAccount b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(CreateAccount a, CreateAccount b)
        {
          // Defined as the exact negation of ==, so both operators agree in every case.
          return !(a == b);
        }

        /// <summary>
        /// The as cast turns any object of another type into null, and the typed Equals returns
        /// false for null.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as CreateAccount);
        }

        /// <summary>
        /// Compares all seven fields by value; string Equals is ordinal and case-sensitive. Two
        /// messages unpacked from identical bytes compare equal.
        /// </summary>
        public bool Equals(CreateAccount p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _driverName.Equals(p._driverName) &&
              _password.Equals(p._password) &&
              _dateOfBirth.Equals(p._dateOfBirth) &&
              _email.Equals(p._email) &&
              _profileId.Equals(p._profileId) &&
              _migrateGuestProfile.Equals(p._migrateGuestProfile) &&
              _signupForMailingList.Equals(p._signupForMailingList);
        }

        /// <summary>
        /// Mixes only the two flags, starting from 17 and multiplying by 23 at each step. Equal
        /// messages have equal flags, so they get equal hashes. For example, true and false give
        /// (17*23 + 1)*23 + 0 = 9016.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          hashCode = hashCode * 23 + _migrateGuestProfile.GetHashCode();
          hashCode = hashCode * 23 + _signupForMailingList.GetHashCode();
          return hashCode;
        }
      }
    }
  }
}
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Carries four strings in the order userId, driverName, password, email, with no other
      /// fields. It uses the same length-prefixed encoding as CreateAccount.
      /// </summary>
      public class UpdateAccount {
        /// <summary>
        /// After the default constructor these are null. After Unpack each holds a string, possibly
        /// empty.
        /// </summary>
        private string _userId;
        private string _driverName;
        private string _password;
        private string _email;

        public UpdateAccount() {
        }

        /// <summary>
        /// Each value goes through its property setter, so a string over 255 UTF-8 bytes throws
        /// before the later fields are assigned.
        /// </summary>
        public UpdateAccount(
                string userId, 
                string driverName, 
                string password, 
                string email) {
          this.userId = userId;
          this.driverName = driverName;
          this.password = password;
          this.email = email;
        }

        /// <summary>
        /// Fills the fields directly from the stream. The stream must be positioned at the start of
        /// this message's userId length byte.
        /// </summary>
        public UpdateAccount(System.IO.Stream stream) {
          Unpack(stream);
        }

        public UpdateAccount(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public string userId {
          get {
            return _userId;
          }
          set {
            // Rejects only non-empty values whose UTF-8 encoding exceeds 255 bytes. Null and ""
            // are always accepted.
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _userId = value;
          }
        }
        
        public string driverName {
          get {
            return _driverName;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("driverName string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _driverName = value;
          }
        }
        
        public string password {
          get {
            return _password;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("password string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _password = value;
          }
        }
        
        public string email {
          get {
            return _email;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("email string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _email = value;
          }
        }
        
        /// <summary>
        /// Returns this for chaining. It overwrites all four fields, so any field not meant to
        /// change must be passed in again.
        /// </summary>
        public UpdateAccount Initialize(
                string userId, 
                string driverName, 
                string password, 
                string email) {
          this.userId = userId;
          this.driverName = driverName;
          this.password = password;
          this.email = email;
          return this;
        }

        /// <summary>
        /// The reader created here is left undisposed, so the caller keeps control of the stream.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        public void Unpack(System.IO.BinaryReader reader) {
          // Reads four length-prefixed UTF-8 strings in a row. The first byte is userId's length,
          // so a stream holding 02 75 31 00 00 00 gives userId "u1" and three empty strings.
          int userIdLength = reader.ReadByte();
          byte[] userIdTemp = reader.ReadBytes(userIdLength);
          _userId = System.Text.Encoding.UTF8.GetString(userIdTemp);
          int driverNameLength = reader.ReadByte();
          byte[] driverNameTemp = reader.ReadBytes(driverNameLength);
          _driverName = System.Text.Encoding.UTF8.GetString(driverNameTemp);
          int passwordLength = reader.ReadByte();
          byte[] passwordTemp = reader.ReadBytes(passwordLength);
          _password = System.Text.Encoding.UTF8.GetString(passwordTemp);
          int emailLength = reader.ReadByte();
          byte[] emailTemp = reader.ReadBytes(emailLength);
          _email = System.Text.Encoding.UTF8.GetString(emailTemp);
        }

        /// <summary>
        /// The writer is not disposed, so the stream remains open after Pack returns.
        /// </summary>
        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Writes userId, driverName, password and email in the order Unpack expects. A null field
        /// costs one zero byte.
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          if (_userId != null) {
            byte[] userIdBytes = System.Text.Encoding.UTF8.GetBytes(_userId);
            // The setter limit keeps this length at 255 or below, so the byte cast stores the true
            // length.
            writer.Write((byte)(userIdBytes.Length));
            writer.Write(userIdBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_driverName != null) {
            byte[] driverNameBytes = System.Text.Encoding.UTF8.GetBytes(_driverName);
            writer.Write((byte)(driverNameBytes.Length));
            writer.Write(driverNameBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_password != null) {
            byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(_password);
            writer.Write((byte)(passwordBytes.Length));
            writer.Write(passwordBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_email != null) {
            byte[] emailBytes = System.Text.Encoding.UTF8.GetBytes(_email);
            writer.Write((byte)(emailBytes.Length));
            writer.Write(emailBytes);
          }
          else {
            writer.Write((byte)0);
          }
        }

        /// <summary>
        /// Adds one prefix byte per string plus its UTF-8 length. With userId "u1" and the rest
        /// null, this gives 4 + 2 = 6, the length of 02 75 31 00 00 00.
        /// </summary>
        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            if (userId != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(userId);
            sizeInBytes += 1;
            if (driverName != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(driverName);
            sizeInBytes += 1;
            if (password != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(password);
            sizeInBytes += 1;
            if (email != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(email);
            return sizeInBytes;
          }
        }

        /// <summary>
        /// This is the same list comparison as in CreateAccount: reference or double-null gives
        /// true, a single null or a count mismatch gives false, and otherwise elements are compared
        /// in order.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// Handles a null left operand by reference. Otherwise the typed Equals decides.
        /// </summary>
        public static bool operator ==(UpdateAccount a, UpdateAccount b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(UpdateAccount a, UpdateAccount b)
        {
          return !(a == b);
        }

        /// <summary>
        /// Passing a non-UpdateAccount object yields null from the cast and therefore false.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as UpdateAccount);
        }

        /// <summary>
        /// Compares the four strings with ordinal string equality, in field order.
        /// </summary>
        public bool Equals(UpdateAccount p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _userId.Equals(p._userId) &&
              _driverName.Equals(p._driverName) &&
              _password.Equals(p._password) &&
              _email.Equals(p._email);
        }

        /// <summary>
        /// Returns 17 for every instance, so equal messages always share a hash whatever their
        /// field values.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          return hashCode;
        }
      }
    }
  }
}
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Holds a single string and encodes it as one length byte followed by its UTF-8 bytes.
      /// </summary>
      public class SetDateOfBirth {
        private string _dateOfBirth;

        public SetDateOfBirth() {
        }

        public SetDateOfBirth(
                string dateOfBirth) {
          // Goes through the property, so the 255-byte limit applies at construction.
          this.dateOfBirth = dateOfBirth;
        }

        /// <summary>
        /// Reads one length-prefixed string from the stream's current position.
        /// </summary>
        public SetDateOfBirth(System.IO.Stream stream) {
          Unpack(stream);
        }

        public SetDateOfBirth(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public string dateOfBirth {
          get {
            return _dateOfBirth;
          }
          set {
            // A null or empty value is stored without a byte count. Anything longer than 255 UTF-8
            // bytes throws ArgumentException and leaves the old value in place.
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("dateOfBirth string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _dateOfBirth = value;
          }
        }
        
        /// <summary>
        /// Replaces the value through the property and returns this so setup can be chained.
        /// </summary>
        public SetDateOfBirth Initialize(
                string dateOfBirth) {
          this.dateOfBirth = dateOfBirth;
          return this;
        }

        /// <summary>
        /// Leaves the stream open, because the wrapping reader is not disposed.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// For the bytes 03 61 62 63, this reads length 3 and then decodes "abc".
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
          int dateOfBirthLength = reader.ReadByte();
          byte[] dateOfBirthTemp = reader.ReadBytes(dateOfBirthLength);
          _dateOfBirth = System.Text.Encoding.UTF8.GetString(dateOfBirthTemp);
        }

        /// <summary>
        /// The writer is not disposed, so the stream stays open for further writes.
        /// </summary>
        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Writes 03 61 62 63 for "abc" and a single 00 for both null and "".
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          if (_dateOfBirth != null) {
            byte[] dateOfBirthBytes = System.Text.Encoding.UTF8.GetBytes(_dateOfBirth);
            writer.Write((byte)(dateOfBirthBytes.Length));
            writer.Write(dateOfBirthBytes);
          }
          else {
            writer.Write((byte)0);
          }
        }

        /// <summary>
        /// One prefix byte plus the UTF-8 byte count. "abc" gives 4, and null gives 1.
        /// </summary>
        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            if (dateOfBirth != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(dateOfBirth);
            return sizeInBytes;
          }
        }

        /// <summary>
        /// Compares two lists elementwise after the reference, null and count checks, returning at
        /// the first mismatch.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// A null left operand is equal only to a null right operand. Anything else goes to the
        /// typed Equals.
        /// </summary>
        public static bool operator ==(SetDateOfBirth a, SetDateOfBirth b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(SetDateOfBirth a, SetDateOfBirth b)
        {
          return !(a == b);
        }

        /// <summary>
        /// Returns false for null and for objects of other types, through the as cast.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as SetDateOfBirth);
        }

        /// <summary>
        /// Equal exactly when both hold the same string, compared ordinally.
        /// </summary>
        public bool Equals(SetDateOfBirth p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _dateOfBirth.Equals(p._dateOfBirth);
        }

        /// <summary>
        /// The constant 17 matches every instance, so it stays consistent with Equals for any
        /// value.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          return hashCode;
        }
      }
    }
  }
}
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Holds one string, encoded on the wire as a length byte and its UTF-8 bytes, exactly like
      /// SetDateOfBirth.
      /// </summary>
      public class ForgotPassword {
        private string _email;

        public ForgotPassword() {
        }

        public ForgotPassword(
                string email) {
          // Uses the property setter, so an email over 255 UTF-8 bytes throws here.
          this.email = email;
        }

        /// <summary>
        /// Reads the length byte and the string bytes directly into the field, bypassing the
        /// setter.
        /// </summary>
        public ForgotPassword(System.IO.Stream stream) {
          Unpack(stream);
        }

        public ForgotPassword(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public string email {
          get {
            return _email;
          }
          set {
            // The check measures UTF-8 bytes, so non-ASCII characters count as two to four bytes
            // each toward the 255 limit.
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("email string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _email = value;
          }
        }
        
        /// <summary>
        /// Sets the field through the property and returns the same instance.
        /// </summary>
        public ForgotPassword Initialize(
                string email) {
          this.email = email;
          return this;
        }

        /// <summary>
        /// Creates a reader over the stream without disposing it, then delegates to the reader
        /// overload.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// After this runs, _email is never null; a zero length gives "".
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
          int emailLength = reader.ReadByte();
          byte[] emailTemp = reader.ReadBytes(emailLength);
          _email = System.Text.Encoding.UTF8.GetString(emailTemp);
        }

        /// <summary>
        /// The writer is not disposed, so the caller's stream is left open.
        /// </summary>
        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Emits the length byte and then the bytes. A null field becomes a lone zero byte that
        /// reads back as an empty string.
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          if (_email != null) {
            byte[] emailBytes = System.Text.Encoding.UTF8.GetBytes(_email);
            writer.Write((byte)(emailBytes.Length));
            writer.Write(emailBytes);
          }
          else {
            writer.Write((byte)0);
          }
        }

        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            if (email != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(email);
            return sizeInBytes;
          }
        }

        /// <summary>
        /// Treats two null lists, or the same list instance, as equal. Otherwise it needs equal
        /// counts and pairwise-equal elements.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// Checks the left side for null by reference, so a user-defined == is not called
        /// recursively.
        /// </summary>
        public static bool operator ==(ForgotPassword a, ForgotPassword b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(ForgotPassword a, ForgotPassword b)
        {
          return !(a == b);
        }

        /// <summary>
        /// Casts with as, so an object of another type compares unequal.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as ForgotPassword);
        }

        /// <summary>
        /// Compares the single string with ordinal equality.
        /// </summary>
        public bool Equals(ForgotPassword p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _email.Equals(p._email);
        }

        /// <summary>
        /// Every instance hashes to 17.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          return hashCode;
        }
      }
    }
  }
}
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Result after a Forgot Password request. 
      /// </summary>
      public class ForgotPasswordCallback {
        /// <summary>
        /// The bool takes one byte on the wire and the short takes two.
        /// </summary>
        private bool _success;
        private short _errorCode;

        public ForgotPasswordCallback() {
        }

        /// <summary>
        /// Neither property validates, so any bool and any short value is accepted.
        /// </summary>
        public ForgotPasswordCallback(
                bool success, 
                short errorCode) {
          this.success = success;
          this.errorCode = errorCode;
        }

        /// <summary>
        /// Reads exactly three bytes: the flag, then the short.
        /// </summary>
        public ForgotPasswordCallback(System.IO.Stream stream) {
          Unpack(stream);
        }

        public ForgotPasswordCallback(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public bool success {
          get {
            return _success;
          }
          set {
            _success = value;
          }
        }
        
        /// <summary>
        /// The full short range from -32768 to 32767 is stored and sent unchanged.
        /// </summary>
        public short errorCode {
          get {
            return _errorCode;
          }
          set {
            _errorCode = value;
          }
        }
        
        /// <summary>
        /// Sets both fields and returns this for chaining.
        /// </summary>
        public ForgotPasswordCallback Initialize(
                bool success, 
                short errorCode) {
          this.success = success;
          this.errorCode = errorCode;
          return this;
        }

        /// <summary>
        /// The reader is not disposed, so the stream stays open after the three bytes are consumed.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// Reads the flag first and the short second, matching Pack. A stream shorter than three
        /// bytes throws EndOfStreamException.
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
          _success = reader.ReadBoolean();
          // BinaryReader decodes the short as little-endian, so 05 00 reads as 5 and FE FF reads
          // as -2.
          _errorCode = reader.ReadInt16();
        }

        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Writes the flag as 01 or 00, then the short as two little-endian bytes. For example,
        /// false and 5 give 00 05 00.
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          writer.Write(_success);
          writer.Write(_errorCode);
        }

        /// <summary>
        /// Both fields have fixed widths, so this is always 1 + 2 = 3 bytes, whatever the values.
        /// </summary>
        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            sizeInBytes += 2;
            return sizeInBytes;
          }
        }

        /// <summary>
        /// Elementwise list comparison using each element's Equals, after the reference, null and
        /// count checks.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// If the left side is null, the result is true only when the right side is also null.
        /// </summary>
        public static bool operator ==(ForgotPasswordCallback a, ForgotPasswordCallback b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(ForgotPasswordCallback a, ForgotPasswordCallback b)
        {
          return !(a == b);
        }

        /// <summary>
        /// The as cast makes any non-ForgotPasswordCallback object compare unequal.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as ForgotPasswordCallback);
        }

        /// <summary>
        /// Equal when both the flag and the short match.
        /// </summary>
        public bool Equals(ForgotPasswordCallback p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _success.Equals(p._success) &&
              _errorCode.Equals(p._errorCode);
        }

        /// <summary>
        /// Folds both fields into the hash, starting from 17 with multiplier 23, so messages that
        /// differ only in success usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          hashCode = hashCode * 23 + _success.GetHashCode();
          hashCode = hashCode * 23 + _errorCode.GetHashCode();
          return hashCode;
        }
      }
    }
  }
}
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Carries a single string, written as one length byte followed by its UTF-8 bytes.
      /// </summary>
      public class LoginWithUserId {
        private string _userId;

        public LoginWithUserId() {
        }

        public LoginWithUserId(
                string userId) {
          // The value passes through the property, so one over 255 UTF-8 bytes throws here.
          this.userId = userId;
        }

        /// <summary>
        /// Reads the string directly from the current stream position.
        /// </summary>
        public LoginWithUserId(System.IO.Stream stream) {
          Unpack(stream);
        }

        public LoginWithUserId(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public string userId {
          get {
            return _userId;
          }
          set {
            // Null and empty values pass unchecked. Any other value must encode to 255 UTF-8 bytes
            // or fewer.
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _userId = value;
          }
        }
        
        /// <summary>
        /// Replaces the value through the property and returns this.
        /// </summary>
        public LoginWithUserId Initialize(
                string userId) {
          this.userId = userId;
          return this;
        }

        /// <summary>
        /// The created reader is not disposed, so the stream stays usable.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// A zero length byte gives an empty string, so _userId is never null after this call.
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
          int userIdLength = reader.ReadByte();
          byte[] userIdTemp = reader.ReadBytes(userIdLength);
          _userId = System.Text.Encoding.UTF8.GetString(userIdTemp);
        }

        /// <summary>
        /// The writer is not disposed, so the stream is not closed.
        /// </summary>
        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Writes the length and bytes, or a single 00 for null. On the wire, null and "" look the
        /// same.
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          if (_userId != null) {
            byte[] userIdBytes = System.Text.Encoding.UTF8.GetBytes(_userId);
            writer.Write((byte)(userIdBytes.Length));
            writer.Write(userIdBytes);
          }
          else {
            writer.Write((byte)0);
          }
        }

        /// <summary>
        /// For userId "u1" this returns 1 + 2 = 3.
        /// </summary>
        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            if (userId != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(userId);
            return sizeInBytes;
          }
        }

        /// <summary>
        /// This is the same list comparison used by the other messages: reference or both-null
        /// gives true, and otherwise equal counts and elementwise Equals are required.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// Tests null by reference on the left, then passes to the typed Equals.
        /// </summary>
        public static bool operator ==(LoginWithUserId a, LoginWithUserId b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(LoginWithUserId a, LoginWithUserId b)
        {
          return !(a == b);
        }

        /// <summary>
        /// Returns false for objects of other types, since the as cast yields null.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as LoginWithUserId);
        }

        /// <summary>
        /// Compares the one string ordinally.
        /// </summary>
        public bool Equals(LoginWithUserId p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _userId.Equals(p._userId);
        }

        /// <summary>
        /// Every instance returns 17.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          return hashCode;
        }
      }
    }
  }
}
namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      /// <summary>
      /// Log in to an account.
      /// </summary>
      public class LoginWithUsernamePassword {
        /// <summary>
        /// Wire order is driverName, then password, each with its own length byte.
        /// </summary>
        private string _driverName;
        private string _password;

        public LoginWithUsernamePassword() {
        }

        public LoginWithUsernamePassword(
                string driverName, 
                string password) {
          // Sets driverName first, so a too-long password throws after driverName has already been
          // stored.
          this.driverName = driverName;
          this.password = password;
        }

        /// <summary>
        /// Reads both length-prefixed strings from the stream's current position.
        /// </summary>
        public LoginWithUsernamePassword(System.IO.Stream stream) {
          Unpack(stream);
        }

        public LoginWithUsernamePassword(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public string driverName {
          get {
            return _driverName;
          }
          set {
            // A driverName of 300 ASCII characters is 300 bytes, which is over 255, so it throws
            // and the field is unchanged.
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("driverName string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _driverName = value;
          }
        }
        
        public string password {
          get {
            return _password;
          }
          set {
            if (!(String.IsNullOrEmpty(value)) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new System.ArgumentException("password string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _password = value;
          }
        }
        
        /// <summary>
        /// Sets both strings through their properties and returns this for chaining.
        /// </summary>
        public LoginWithUsernamePassword Initialize(
                string driverName, 
                string password) {
          this.driverName = driverName;
          this.password = password;
          return this;
        }

        /// <summary>
        /// Leaves the stream open, because the wrapping reader is not disposed.
        /// </summary>
        public void Unpack(System.IO.Stream stream) {
          System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// For the bytes 03 41 6E 6E 02 70 77, this reads driverName "Ann" and password "pw".
        /// Reading stops right after the password bytes.
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
          int driverNameLength = reader.ReadByte();
          byte[] driverNameTemp = reader.ReadBytes(driverNameLength);
          _driverName = System.Text.Encoding.UTF8.GetString(driverNameTemp);
          int passwordLength = reader.ReadByte();
          byte[] passwordTemp = reader.ReadBytes(passwordLength);
          _password = System.Text.Encoding.UTF8.GetString(passwordTemp);
        }

        /// <summary>
        /// The wrapping writer is not disposed, so the caller keeps the stream.
        /// </summary>
        public void Pack(System.IO.Stream stream) {
          System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
          Pack(writer);
        }

        /// <summary>
        /// Writes driverName and then password, each as a length byte plus UTF-8 bytes. The order
        /// must match Unpack.
        /// </summary>
        public void Pack(System.IO.BinaryWriter writer) {
          if (_driverName != null) {
            byte[] driverNameBytes = System.Text.Encoding.UTF8.GetBytes(_driverName);
            writer.Write((byte)(driverNameBytes.Length));
            writer.Write(driverNameBytes);
          }
          else {
            writer.Write((byte)0);
          }
          if (_password != null) {
            byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(_password);
            writer.Write((byte)(passwordBytes.Length));
            writer.Write(passwordBytes);
          }
          else {
            writer.Write((byte)0);
          }
        }

        /// <summary>
        /// With "Ann" and "pw" this is 1 + 3 + 1 + 2 = 7, the length of 03 41 6E 6E 02 70 77.
        /// </summary>
        public int Size {
          get {
            int sizeInBytes = 0;
            sizeInBytes += 1;
            if (driverName != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(driverName);
            sizeInBytes += 1;
            if (password != null)
            sizeInBytes += System.Text.Encoding.UTF8.GetByteCount(password);
            return sizeInBytes;
          }
        }

        /// <summary>
        /// Compares lists by reference and null first, then by count, then element by element.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          if (ReferenceEquals(a1,a2))
            return true;
          if (ReferenceEquals(a1,null) || ReferenceEquals(a2,null))
            return false;
          if (a1.Count != a2.Count)
            return false;
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i]))
              return false;
          }
          return true;
        }

        /// <summary>
        /// A null left operand equals only null. Otherwise the typed Equals decides.
        /// </summary>
        public static bool operator ==(LoginWithUsernamePassword a, LoginWithUsernamePassword b)
        {
          // check for both being null
          if (ReferenceEquals(a,null))
            return ReferenceEquals(b,null);
          return a.Equals(b);
        }

        public static bool operator !=(LoginWithUsernamePassword a, LoginWithUsernamePassword b)
        {
          return !(a == b);
        }

        /// <summary>
        /// Any object that is not a LoginWithUsernamePassword casts to null and compares unequal.
        /// </summary>
        public override bool Equals(object obj)
          {
          return Equals(obj as LoginWithUsernamePassword);
        }

        /// <summary>
        /// Both strings must match ordinally, so the comparison is case-sensitive.
        /// </summary>
        public bool Equals(LoginWithUsernamePassword p)
        {
          // Check for null
          if (ReferenceEquals(p,null))
            return false;

          return 
              _driverName.Equals(p._driverName) &&
              _password.Equals(p._password);
        }

        /// <summary>
        /// Returns 17 for every instance, so equal messages always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
          int hashCode = 17;
          return hashCode;
        }
      }
    }
  }
}
