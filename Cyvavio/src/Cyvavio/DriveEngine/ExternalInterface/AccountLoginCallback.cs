/*
 * Defines six message classes that each hold a few fields and convert them to and from a
 * length-prefixed binary layout through BinaryReader and BinaryWriter. Every class follows the
 * same pattern. Constructors and Initialize fill fields through size-checking setters. Pack writes
 * the fields in declaration order, Unpack reads them back in that same order, and Size predicts
 * how many bytes Pack will produce. Strings travel as a one-byte UTF-8 length followed by their
 * bytes, and arrays as a one-byte count followed by their elements. Equality compares every field
 * by value, while hash codes mix only some fields or none.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Cyvavio.DriveEngine.ExternalInterface
{
	/// <summary>
	/// Carries a user identifier, a success flag and a 16-bit error code. Its packed form is the
	/// length-prefixed userId, then one boolean byte, then the two-byte code.
	/// </summary>
	public class AccountLoginCallback
	{
		/// <summary>
		/// The setter keeps this within 255 UTF-8 bytes so that its length fits the one-byte prefix
		/// Pack writes.
		/// </summary>
		private string _userId;
		private bool _success;
		private short _errorCode;
	
		/// <summary>
		/// Leaves every field at its default: null, false and zero. Packing such an instance writes
		/// the four bytes 0, 0, 0, 0.
		/// </summary>
		public AccountLoginCallback () {
		}

		/// <summary>
		/// Goes through the property setters, so an oversized userId throws ArgumentException here,
		/// just as it does with Initialize.
		/// </summary>
		public AccountLoginCallback(string userId, bool success, short errorCode) {
			this.userId = userId;
			this.success = success;
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Reads one message from the current stream position. A stream that ends early makes the
		/// later reads throw EndOfStreamException.
		/// </summary>
		public AccountLoginCallback(Stream stream) {
			Unpack(stream);
		}

		public AccountLoginCallback(BinaryReader reader) {
			Unpack(reader);
		}
	
		public string userId {
			get{ return _userId; }
			set{
				// Null and empty strings skip the check. Otherwise the limit counts UTF-8 bytes,
				// not characters, so 100 three-byte characters (300 bytes) are rejected.
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_userId = value;
			}
		}
	
		public bool success {
			get{ return _success; }
			set{
				_success = value;
			}
		}
	
		public short errorCode {
			get{ return _errorCode; }
			set{
				_errorCode = value;
			}
		}
	
		/// <summary>
		/// Applies the same checks as the constructor but returns this, so an instance can be
		/// refilled and passed on in one expression. If userId is rejected, no field changes,
		/// because userId is assigned first.
		/// </summary>
		public AccountLoginCallback Initialize(string userId, bool success, short errorCode) {
			this.userId = userId;
			this.success = success;
			this.errorCode = errorCode;
			return this;
		}
	
		public void Unpack(Stream stream){
			// A new BinaryReader wraps the stream on each call and is not disposed, which leaves
			// the stream open for further reads.
			BinaryReader	reader = new BinaryReader(stream);
			Unpack(reader);
		}
	
		public void Unpack(BinaryReader reader){
			// ReadByte yields 0 to 255, so the decoded string stays within the setter's limit even
			// though Unpack assigns the fields directly and bypasses the setters.
			int outUserIdLength = reader.ReadByte();
			byte[] outUserIdBytes = reader.ReadBytes(outUserIdLength);
			// A zero length gives an empty string, never null. A message packed with a null userId
			// therefore comes back with "" and no longer Equals the original.
			_userId = System.Text.Encoding.UTF8.GetString(outUserIdBytes);
			_success = reader.ReadBoolean();
			// Reads two little-endian bytes, matching BinaryWriter.Write(short) in Pack.
			_errorCode = reader.ReadInt16();
		}
	
		public void Pack(Stream stream){
			// The writer is not disposed, so the stream stays open and more messages can be
			// appended after this one.
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
	
		public void Pack(BinaryWriter writer){
			// Null and empty both produce a single zero byte. The byte cast relies on the length
			// being at most 255, which the setter guarantees.
			if (_userId != null) {
				byte[] outUserIdBytes = System.Text.Encoding.UTF8.GetBytes(_userId);
				writer.Write((byte)outUserIdBytes.Length);
				writer.Write(outUserIdBytes);
			} else {
				writer.Write((byte)0);
			}
			// The bool is written as one byte (1 or 0), and the short as two little-endian bytes.
			writer.Write(_success);
			writer.Write(_errorCode);
		}
	
		/// <summary>
		/// Mirrors Pack byte for byte: 1 length byte plus the UTF-8 bytes of userId, 1 byte for
		/// success and 2 bytes for errorCode. For userId "ab" the total is 1 + 2 + 1 + 2 = 6.
		/// </summary>
		public int Size{
			get {
				int inSize = 0;
				inSize += 1;
				if (userId != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(userId);
				}
				inSize += 1;
				inSize += 2;
				return inSize;
			}
		}
		/// <summary>
		/// Compares two lists element by element with Equals. The same reference, or two nulls,
		/// gives true; one null or differing counts gives false. Because Equals is called on a1's
		/// element, a null entry in a1 throws NullReferenceException.
		/// </summary>
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2))
				return true;
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;
			
			if (a1.Count != a2.Count)
				return false;
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	
		/// <summary>
		/// Casting to object before the null checks keeps them from recursing into this operator.
		/// Two null references compare equal.
		/// </summary>
		public static bool operator == (AccountLoginCallback a, AccountLoginCallback b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.Equals(b);
		}

		public static bool operator != (AccountLoginCallback a, AccountLoginCallback b)
		{
			return !(a == b);
		}

		/// <summary>
		/// The as cast turns any other type into null, and Equals(null) returns false.
		/// </summary>
		public override bool Equals (object obj)
		{
			return Equals(obj as AccountLoginCallback);
		}

		public bool Equals (AccountLoginCallback p)
		{
			// If parameter is null, return false.
			if (object.ReferenceEquals(p, null))
				return false;
			
			// string.Equals is ordinal and null-safe, so two null userIds match, but null and ""
			// do not.
			return (string.Equals(_userId, p._userId)) && (_success.Equals(p._success)) && (_errorCode.Equals(p._errorCode));
		}

		/// <summary>
		/// Mixes only success and errorCode, so equal objects still hash equally. Messages that
		/// differ only in userId collide. For false and 0 the result is (17*23+0)*23+0 = 8993.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + _success.GetHashCode();
			hash = hash * 23 + _errorCode.GetHashCode();
			return hash;
		}
	}


	/// <summary>
	/// Has the same fields, layout, limits and equality as AccountLoginCallback, so both types
	/// produce identical bytes for identical values. The bytes alone do not show which of the two
	/// types wrote them.
	/// </summary>
	public class AccountLogoutCallback
	{
		private string _userId;
		private bool _success;
		private short _errorCode;
	
		public AccountLogoutCallback () {
		}

		public AccountLogoutCallback(string userId, bool success, short errorCode) {
			this.userId = userId;
			this.success = success;
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Reads the same 1+n+1+2 byte layout as the login message.
		/// </summary>
		public AccountLogoutCallback(Stream stream) {
			Unpack(stream);
		}

		public AccountLogoutCallback(BinaryReader reader) {
			Unpack(reader);
		}
	
		public string userId {
			get{ return _userId; }
			set{
				// The limit counts UTF-8 bytes; null and empty are always accepted.
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_userId = value;
			}
		}
	
		public bool success {
			get{ return _success; }
			set{
				_success = value;
			}
		}
	
		public short errorCode {
			get{ return _errorCode; }
			set{
				_errorCode = value;
			}
		}
	
		public AccountLogoutCallback Initialize(string userId, bool success, short errorCode) {
			this.userId = userId;
			this.success = success;
			this.errorCode = errorCode;
			return this;
		}
	
		public void Unpack(Stream stream){
			BinaryReader	reader = new BinaryReader(stream);
			Unpack(reader);
		}
	
		public void Unpack(BinaryReader reader){
			int outUserIdLength = reader.ReadByte();
			byte[] outUserIdBytes = reader.ReadBytes(outUserIdLength);
			// A zero length yields "", so a null userId does not survive a round trip unchanged.
			_userId = System.Text.Encoding.UTF8.GetString(outUserIdBytes);
			_success = reader.ReadBoolean();
			_errorCode = reader.ReadInt16();
		}
	
		public void Pack(Stream stream){
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
	
		public void Pack(BinaryWriter writer){
			if (_userId != null) {
				byte[] outUserIdBytes = System.Text.Encoding.UTF8.GetBytes(_userId);
				writer.Write((byte)outUserIdBytes.Length);
				writer.Write(outUserIdBytes);
			} else {
				writer.Write((byte)0);
			}
			writer.Write(_success);
			writer.Write(_errorCode);
		}
	
		/// <summary>
		/// The minimum is 4 bytes, reached when userId is null or empty.
		/// </summary>
		public int Size{
			get {
				int inSize = 0;
				inSize += 1;
				if (userId != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(userId);
				}
				inSize += 1;
				inSize += 2;
				return inSize;
			}
		}
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2))
				return true;
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;
			
			if (a1.Count != a2.Count)
				return false;
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	
		public static bool operator == (AccountLogoutCallback a, AccountLogoutCallback b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.Equals(b);
		}

		public static bool operator != (AccountLogoutCallback a, AccountLogoutCallback b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			return Equals(obj as AccountLogoutCallback);
		}

		public bool Equals (AccountLogoutCallback p)
		{
			// If parameter is null, return false.
			if (object.ReferenceEquals(p, null))
				return false;
			
			return (string.Equals(_userId, p._userId)) && (_success.Equals(p._success)) && (_errorCode.Equals(p._errorCode));
		}

		/// <summary>
		/// Like the login message, this leaves userId out of the hash, so only success and
		/// errorCode spread the values.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + _success.GetHashCode();
			hash = hash * 23 + _errorCode.GetHashCode();
			return hash;
		}
	}


	/// <summary>
	/// Carries nine fields: six length-prefixed strings, two booleans and one enum stored as a
	/// single byte, packed in declaration order.
	/// </summary>
	public class AccountUpdatedCallback
	{
		private string _userId;
		private string _profileId;
		private string _userName;
		private string _email;
		private bool _isEmailVerified;
		private ProfileAccountConnectionState _connectionState;
		private string _status;
		private string _dateOfBirth;
		private bool _isSynced;
	
		public AccountUpdatedCallback () {
		}

		/// <summary>
		/// The setters run in parameter order, so a rejected string throws after the earlier fields
		/// have already been assigned.
		/// </summary>
		public AccountUpdatedCallback(string userId, string profileId, string userName, string email, bool isEmailVerified, ProfileAccountConnectionState connectionState, string status, string dateOfBirth, bool isSynced) {
			this.userId = userId;
			this.profileId = profileId;
			this.userName = userName;
			this.email = email;
			this.isEmailVerified = isEmailVerified;
			this.connectionState = connectionState;
			this.status = status;
			this.dateOfBirth = dateOfBirth;
			this.isSynced = isSynced;
		}

		public AccountUpdatedCallback(Stream stream) {
			Unpack(stream);
		}

		public AccountUpdatedCallback(BinaryReader reader) {
			Unpack(reader);
		}
	
		public string userId {
			get{ return _userId; }
			set{
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_userId = value;
			}
		}
	
		public string profileId {
			get{ return _profileId; }
			set{
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("profileId string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_profileId = value;
			}
		}
	
		public string userName {
			get{ return _userName; }
			set{
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("userName string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_userName = value;
			}
		}
	
		public string email {
			get{ return _email; }
			set{
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("email string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_email = value;
			}
		}
	
		public bool isEmailVerified {
			get{ return _isEmailVerified; }
			set{
				_isEmailVerified = value;
			}
		}
	
		public ProfileAccountConnectionState connectionState {
			get{ return _connectionState; }
			set{
				_connectionState = value;
			}
		}
	
		public string status {
			get{ return _status; }
			set{
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("status string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_status = value;
			}
		}
	
		public string dateOfBirth {
			get{ return _dateOfBirth; }
			set{
				// The date of birth is kept as text; only its UTF-8 byte length is checked.
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("dateOfBirth string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_dateOfBirth = value;
			}
		}
	
		public bool isSynced {
			get{ return _isSynced; }
			set{
				_isSynced = value;
			}
		}
	
		/// <summary>
		/// Because the setters run in order, a string rejected partway through leaves this reused
		/// instance partly updated, with the earlier fields changed and the later ones unchanged.
		/// </summary>
		public AccountUpdatedCallback Initialize(string userId, string profileId, string userName, string email, bool isEmailVerified, ProfileAccountConnectionState connectionState, string status, string dateOfBirth, bool isSynced) {
			this.userId = userId;
			this.profileId = profileId;
			this.userName = userName;
			this.email = email;
			this.isEmailVerified = isEmailVerified;
			this.connectionState = connectionState;
			this.status = status;
			this.dateOfBirth = dateOfBirth;
			this.isSynced = isSynced;
			return this;
		}
	
		public void Unpack(Stream stream){
			BinaryReader	reader = new BinaryReader(stream);
			Unpack(reader);
		}
	
		/// <summary>
		/// The read order must match Pack exactly: userId, profileId, userName, email,
		/// isEmailVerified, connectionState, status, dateOfBirth, isSynced. Reordering either side
		/// shifts every later field.
		/// </summary>
		public void Unpack(BinaryReader reader){
			int outUserIdLength = reader.ReadByte();
			byte[] outUserIdBytes = reader.ReadBytes(outUserIdLength);
			_userId = System.Text.Encoding.UTF8.GetString(outUserIdBytes);

			int outProfileIdLength = reader.ReadByte();
			byte[] outProfileIdBytes = reader.ReadBytes(outProfileIdLength);
			_profileId = System.Text.Encoding.UTF8.GetString(outProfileIdBytes);

			int outUserNameLength = reader.ReadByte();
			byte[] outUserNameBytes = reader.ReadBytes(outUserNameLength);
			_userName = System.Text.Encoding.UTF8.GetString(outUserNameBytes);

			int outEmailLength = reader.ReadByte();
			byte[] outEmailBytes = reader.ReadBytes(outEmailLength);
			_email = System.Text.Encoding.UTF8.GetString(outEmailBytes);
			_isEmailVerified = reader.ReadBoolean();

			// The enum travels as one byte, so values outside 0 to 255 do not round-trip. The cast
			// also accepts a byte that matches no named member.
			_connectionState = (ProfileAccountConnectionState)reader.ReadByte();

			int outStatusLength = reader.ReadByte();
			byte[] outStatusBytes = reader.ReadBytes(outStatusLength);
			_status = System.Text.Encoding.UTF8.GetString(outStatusBytes);

			int outDateOfBirthLength = reader.ReadByte();
			byte[] outDateOfBirthBytes = reader.ReadBytes(outDateOfBirthLength);
			_dateOfBirth = System.Text.Encoding.UTF8.GetString(outDateOfBirthBytes);
			_isSynced = reader.ReadBoolean();
		}
	
		public void Pack(Stream stream){
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
	
		public void Pack(BinaryWriter writer){
			if (_userId != null) {
				byte[] outUserIdBytes = System.Text.Encoding.UTF8.GetBytes(_userId);
				writer.Write((byte)outUserIdBytes.Length);
				writer.Write(outUserIdBytes);
			} else {
				writer.Write((byte)0);
			}
			if (_profileId != null) {
				byte[] outProfileIdBytes = System.Text.Encoding.UTF8.GetBytes(_profileId);
				writer.Write((byte)outProfileIdBytes.Length);
				writer.Write(outProfileIdBytes);
			} else {
				writer.Write((byte)0);
			}
			if (_userName != null) {
				byte[] outUserNameBytes = System.Text.Encoding.UTF8.GetBytes(_userName);
				writer.Write((byte)outUserNameBytes.Length);
				writer.Write(outUserNameBytes);
			} else {
				writer.Write((byte)0);
			}
			if (_email != null) {
				byte[] outEmailBytes = System.Text.Encoding.UTF8.GetBytes(_email);
				writer.Write((byte)outEmailBytes.Length);
				writer.Write(outEmailBytes);
			} else {
				writer.Write((byte)0);
			}
			writer.Write(_isEmailVerified);
			// Written as a single byte to match the ReadByte in Unpack.
			writer.Write((byte)_connectionState);
			if (_status != null) {
				byte[] outStatusBytes = System.Text.Encoding.UTF8.GetBytes(_status);
				writer.Write((byte)outStatusBytes.Length);
				writer.Write(outStatusBytes);
			} else {
				writer.Write((byte)0);
			}
			if (_dateOfBirth != null) {
				byte[] outDateOfBirthBytes = System.Text.Encoding.UTF8.GetBytes(_dateOfBirth);
				writer.Write((byte)outDateOfBirthBytes.Length);
				writer.Write(outDateOfBirthBytes);
			} else {
				writer.Write((byte)0);
			}
			writer.Write(_isSynced);
		}
	
		/// <summary>
		/// Counts 1 prefix byte per string plus its UTF-8 bytes, and 1 byte each for the two
		/// booleans and the enum. With every string null the total is 6 prefixes + 3 = 9 bytes.
		/// </summary>
		public int Size{
			get {
				int inSize = 0;
				inSize += 1;
				if (userId != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(userId);
				}
				inSize += 1;
				if (profileId != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(profileId);
				}
				inSize += 1;
				if (userName != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(userName);
				}
				inSize += 1;
				if (email != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(email);
				}
				// These three increments are isEmailVerified, connectionState and the status
				// length prefix, in that order.
				inSize += 1;
				inSize += 1;
				inSize += 1;
				if (status != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(status);
				}
				inSize += 1;
				if (dateOfBirth != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(dateOfBirth);
				}
				inSize += 1;
				return inSize;
			}
		}
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2))
				return true;
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;
			
			if (a1.Count != a2.Count)
				return false;
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	
		public static bool operator == (AccountUpdatedCallback a, AccountUpdatedCallback b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.Equals(b);
		}

		public static bool operator != (AccountUpdatedCallback a, AccountUpdatedCallback b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			return Equals(obj as AccountUpdatedCallback);
		}

		public bool Equals (AccountUpdatedCallback p)
		{
			// If parameter is null, return false.
			if (object.ReferenceEquals(p, null))
				return false;
			
			return (string.Equals(_userId, p._userId)) && (string.Equals(_profileId, p._profileId)) && (string.Equals(_userName, p._userName)) && (string.Equals(_email, p._email)) && (_isEmailVerified.Equals(p._isEmailVerified)) && (_connectionState.Equals(p._connectionState)) && (string.Equals(_status, p._status)) && (string.Equals(_dateOfBirth, p._dateOfBirth)) && (_isSynced.Equals(p._isSynced));
		}

		/// <summary>
		/// Mixes only the two flags and connectionState. All six strings are left out, so messages
		/// that differ only in text share a hash.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + _isEmailVerified.GetHashCode();
			hash = hash * 23 + _connectionState.GetHashCode();
			hash = hash * 23 + _isSynced.GetHashCode();
			return hash;
		}
	}


	/// <summary>
	/// Wraps up to 255 SavedAccount entries, packed as a one-byte count followed by each entry's
	/// own packed form.
	/// </summary>
	public class SavedDriversCallback
	{
		private SavedAccount[] _savedAccounts;
	
		public SavedDriversCallback () {
		}

		public SavedDriversCallback(SavedAccount[] savedAccounts) {
			this.savedAccounts = savedAccounts;
		}

		public SavedDriversCallback(Stream stream) {
			Unpack(stream);
		}

		public SavedDriversCallback(BinaryReader reader) {
			Unpack(reader);
		}
	
		public SavedAccount[] savedAccounts {
			get{ return _savedAccounts; }
			set{
				// LongLength counts elements, not bytes. A null array is allowed and packs as
				// count 0.
				if ((value != null)&&(value.LongLength>255)) {
					throw new System.ArgumentException("savedAccounts variable-length array is too long. Must be less than or equal to 255.", "value");
				}
				_savedAccounts = value;
			}
		}
	
		public SavedDriversCallback Initialize(SavedAccount[] savedAccounts) {
			this.savedAccounts = savedAccounts;
			return this;
		}
	
		public void Unpack(Stream stream){
			BinaryReader	reader = new BinaryReader(stream);
			Unpack(reader);
		}
	
		/// <summary>
		/// Each entry is built by SavedAccount's BinaryReader constructor, which must consume
		/// exactly the bytes its Pack wrote; otherwise every later entry is misread.
		/// </summary>
		public void Unpack(BinaryReader reader){
			int outSavedAccountsLength = reader.ReadByte();
			// A count of 0 gives an empty array rather than null, so a null array comes back empty
			// and no longer Equals the original.
			_savedAccounts = new SavedAccount[outSavedAccountsLength];
			for (int savedAccountsIndex = 0; savedAccountsIndex < outSavedAccountsLength; savedAccountsIndex++) {
				_savedAccounts[savedAccountsIndex] = new SavedAccount(reader);
			}
		}
	
		public void Pack(Stream stream){
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
	
		public void Pack(BinaryWriter writer){
			if (_savedAccounts != null) {
				writer.Write((byte)_savedAccounts.Length);
				for (int savedAccountsIndex = 0; savedAccountsIndex < _savedAccounts.Length; savedAccountsIndex++) {
					// A null entry throws only when it is reached, after the count byte and any
					// earlier entries have already been written to the stream.
					if (_savedAccounts[savedAccountsIndex] == null) {
						throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
					}
					_savedAccounts[savedAccountsIndex].Pack(writer);
				}
			} else {
				writer.Write((byte)0);
			}
		}
	
		/// <summary>
		/// Sums 1 count byte plus each entry's Size. It throws on a null entry like Pack does, so
		/// calling it first detects such an entry before any byte is written.
		/// </summary>
		public int Size{
			get {
				int inSize = 0;
				inSize += 1;
				if (savedAccounts != null) {
					for (int savedAccountsIndex = 0; savedAccountsIndex < savedAccounts.Length; savedAccountsIndex++) {
						if (savedAccounts[savedAccountsIndex] == null) {
							throw new System.InvalidOperationException("Messages may not have null members.");
						}
						inSize += savedAccounts[savedAccountsIndex].Size;
					}
				}
				return inSize;
			}
		}
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2))
				return true;
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;
			
			if (a1.Count != a2.Count)
				return false;
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	
		public static bool operator == (SavedDriversCallback a, SavedDriversCallback b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.Equals(b);
		}

		public static bool operator != (SavedDriversCallback a, SavedDriversCallback b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			return Equals(obj as SavedDriversCallback);
		}

		public bool Equals (SavedDriversCallback p)
		{
			// If parameter is null, return false.
			if (object.ReferenceEquals(p, null))
				return false;
			
			// Relies on SavedAccount.Equals for each entry. Two null arrays match, but a null
			// array and an empty one do not.
			return ArrayEquals(_savedAccounts, p._savedAccounts);
		}

		/// <summary>
		/// Returns 17 for every instance. This keeps equal objects hashing equally but puts all
		/// instances in one hash bucket.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 17;
			return hash;
		}
	}


	/// <summary>
	/// Holds up to 255 strings, packed as a one-byte count and then, for each entry, a one-byte
	/// length and its UTF-8 bytes.
	/// </summary>
	public class NameSuggestionsCallback
	{
		private string[] _suggestedNames;
	
		public NameSuggestionsCallback () {
		}

		public NameSuggestionsCallback(string[] suggestedNames) {
			this.suggestedNames = suggestedNames;
		}

		public NameSuggestionsCallback(Stream stream) {
			Unpack(stream);
		}

		public NameSuggestionsCallback(BinaryReader reader) {
			Unpack(reader);
		}
	
		public string[] suggestedNames {
			get{ return _suggestedNames; }
			set{
				// Only the element count is checked here. Each name must also encode to at most
				// 255 UTF-8 bytes for its one-byte prefix to be correct; the caller has to ensure
				// that.
				if ((value != null)&&(value.LongLength>255)) {
					throw new System.ArgumentException("suggestedNames variable-length array is too long. Must be less than or equal to 255.", "value");
				}
				_suggestedNames = value;
			}
		}
	
		public NameSuggestionsCallback Initialize(string[] suggestedNames) {
			this.suggestedNames = suggestedNames;
			return this;
		}
	
		public void Unpack(Stream stream){
			BinaryReader	reader = new BinaryReader(stream);
			Unpack(reader);
		}
	
		public void Unpack(BinaryReader reader){
			int outSuggestedNamesLength = reader.ReadByte();
			_suggestedNames = new string[outSuggestedNamesLength];
			// Each name is read as its own length byte followed by that many bytes.
			for (int suggestedNamesIndex = 0; suggestedNamesIndex < outSuggestedNamesLength; suggestedNamesIndex++) {
				int outSuggestedNamesStringLength = reader.ReadByte();
				byte[] outSuggestedNamesStringBytes = reader.ReadBytes(outSuggestedNamesStringLength);
				_suggestedNames[suggestedNamesIndex] = System.Text.Encoding.UTF8.GetString(outSuggestedNamesStringBytes);
			}
		}
	
		public void Pack(Stream stream){
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
	
		public void Pack(BinaryWriter writer){
			if (_suggestedNames != null) {
				writer.Write((byte)_suggestedNames.Length);
				for (int suggestedNamesIndex = 0; suggestedNamesIndex < _suggestedNames.Length; suggestedNamesIndex++) {
					// Unlike SavedDriversCallback, null entries are allowed here: they are written
					// as length 0 and read back as empty strings.
					if (_suggestedNames[suggestedNamesIndex] != null) {
						byte[] outSuggestedNamesBytes = System.Text.Encoding.UTF8.GetBytes(_suggestedNames[suggestedNamesIndex]);
						writer.Write((byte)outSuggestedNamesBytes.Length);
						writer.Write(outSuggestedNamesBytes);
					} else {
						writer.Write((byte)0);
					}
				}
			} else {
				writer.Write((byte)0);
			}
		}
	
		/// <summary>
		/// One count byte plus, for each entry, one length byte and its UTF-8 bytes. For {"ab",
		/// null} that is 1 + (1+2) + (1+0) = 5.
		/// </summary>
		public int Size{
			get {
				int inSize = 0;
				inSize += 1;
				if (suggestedNames != null) {
					for (int suggestedNamesIndex = 0; suggestedNamesIndex < suggestedNames.Length; suggestedNamesIndex++) {
						inSize += 1;
						if (suggestedNames[suggestedNamesIndex] != null) {
							inSize += System.Text.Encoding.UTF8.GetByteCount(suggestedNames[suggestedNamesIndex]);
						}
					}
				}
				return inSize;
			}
		}
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2))
				return true;
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;
			
			if (a1.Count != a2.Count)
				return false;
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	
		public static bool operator == (NameSuggestionsCallback a, NameSuggestionsCallback b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.Equals(b);
		}

		public static bool operator != (NameSuggestionsCallback a, NameSuggestionsCallback b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			return Equals(obj as NameSuggestionsCallback);
		}

		public bool Equals (NameSuggestionsCallback p)
		{
			// If parameter is null, return false.
			if (object.ReferenceEquals(p, null))
				return false;
			
			// The comparison calls Equals on this instance's entries. A null entry in
			// _suggestedNames therefore throws NullReferenceException when the other array has the
			// same length.
			return ArrayEquals(_suggestedNames, p._suggestedNames);
		}

		/// <summary>
		/// Every instance hashes to 17; the names are not mixed in.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 17;
			return hash;
		}
	}


	/// <summary>
	/// Holds a single name string, packed as one length byte followed by its UTF-8 bytes.
	/// </summary>
	public class CheckName
	{
		private string _name;
	
		public CheckName () {
		}

		public CheckName(string name) {
			this.name = name;
		}

		public CheckName(Stream stream) {
			Unpack(stream);
		}

		public CheckName(BinaryReader reader) {
			Unpack(reader);
		}
	
		public string name {
			get{ return _name; }
			set{
				if (!string.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value)>255) {
					throw new System.ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_name = value;
			}
		}
	
		public CheckName Initialize(string name) {
			this.name = name;
			return this;
		}
	
		public void Unpack(Stream stream){
			BinaryReader	reader = new BinaryReader(stream);
			Unpack(reader);
		}
	
		/// <summary>
		/// Reads just one length-prefixed string, so a null name comes back as "".
		/// </summary>
		public void Unpack(BinaryReader reader){
			int outNameLength = reader.ReadByte();
			byte[] outNameBytes = reader.ReadBytes(outNameLength);
			_name = System.Text.Encoding.UTF8.GetString(outNameBytes);
		}
	
		public void Pack(Stream stream){
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
	
		public void Pack(BinaryWriter writer){
			if (_name != null) {
				byte[] outNameBytes = System.Text.Encoding.UTF8.GetBytes(_name);
				writer.Write((byte)outNameBytes.Length);
				writer.Write(outNameBytes);
			} else {
				writer.Write((byte)0);
			}
		}
	
		/// <summary>
		/// One prefix byte plus the UTF-8 byte count. "é" takes two bytes, so its Size is 3.
		/// </summary>
		public int Size{
			get {
				int inSize = 0;
				inSize += 1;
				if (name != null) {
					inSize += System.Text.Encoding.UTF8.GetByteCount(name);
				}
				return inSize;
			}
		}
		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
		{
			if (ReferenceEquals(a1, a2))
				return true;
			
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
				return false;
			
			if (a1.Count != a2.Count)
				return false;
			
			for (int i = 0; i < a1.Count; i++) {
				if (!a1[i].Equals(a2[i]))
				{
					return false;
				}
			}
			
			return true;
		}
	
		public static bool operator == (CheckName a, CheckName b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.Equals(b);
		}

		public static bool operator != (CheckName a, CheckName b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			return Equals(obj as CheckName);
		}

		public bool Equals (CheckName p)
		{
			// If parameter is null, return false.
			if (object.ReferenceEquals(p, null))
				return false;
			
			// The comparison is ordinal, so null and "" differ, and so do names that differ only
			// in case.
			return (string.Equals(_name, p._name));
		}

		/// <summary>
		/// A constant hash: the name is not mixed in, so every instance lands in the same bucket.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 17;
			return hash;
		}
	}
}
