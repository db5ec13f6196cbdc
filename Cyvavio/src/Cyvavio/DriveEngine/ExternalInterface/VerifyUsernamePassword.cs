/*
 * Holds a driver name and a password and converts them to and from bytes. Each string is written
 * as a one-byte length followed by its UTF-8 bytes, with the driver name first. Unpack must read
 * the fields in that same order, because the stream carries no field markers. Size predicts the
 * total packed length, and equality requires both strings to match.
 */
using System;
using System.IO;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface
{
	/// <summary>
	/// Verify username password.
	/// </summary>
	public class VerifyUsernamePassword {
	  public VerifyUsernamePassword() {
	  }
	  public VerifyUsernamePassword(string driverName, string password) {
	    this.driverName = driverName;
	    this.password = password;
	  }
	  public VerifyUsernamePassword(Stream stream) {
	    Unpack(stream);
	  }
	  public VerifyUsernamePassword(BinaryReader reader) {
	    Unpack(reader);
	  }
	  
	  private string _driverName;
	  public string driverName
	  {
	    get { return _driverName; }
	    set {
			// Null and empty names pass; any other name must encode to at most 255 UTF-8 bytes so
			// its length fits the prefix byte.
			if ((value != null) && (!string.IsNullOrEmpty(value)) && (System.Text.Encoding.UTF8.GetByteCount(value) > 255)) {
				throw new System.ArgumentException("driverName string is too long. Must decode to less than or equal to 255 bytes.", "value");
			}
			_driverName = value;
		}
	  }
	  private string _password;
	  public string password
	  {
	    get { return _password; }
	    set {
			// The same 255-byte limit applies to the password, counted in UTF-8 bytes: 128
			// two-byte characters (256 bytes) throw.
			if ((value != null) && (!string.IsNullOrEmpty(value)) && (System.Text.Encoding.UTF8.GetByteCount(value) > 255)) {
				throw new System.ArgumentException("password string is too long. Must decode to less than or equal to 255 bytes.", "value");
			}
			_password = value;
		}
	  }
	  
	  public VerifyUsernamePassword Initialize(string driverName, string password) {
		this.driverName = driverName;
		this.password = password;
	    return this;
	  }
	  
	  public void Unpack(Stream stream) {
	    BinaryReader reader = new BinaryReader(stream);
	    Unpack(reader);
	  }
	  public void Unpack(BinaryReader reader) {
		// The name is read first, taking as many bytes as its length byte says; both fields are
		// assigned directly, skipping the setters.
		byte[] driverName_bytes = reader.ReadBytes(reader.ReadByte());
		_driverName = System.Text.Encoding.UTF8.GetString(driverName_bytes);
		// The password's length byte comes right after the name bytes; if the two fields were read
		// in the other order, the name's bytes would be read as the password's length.
		byte[] password_bytes = reader.ReadBytes(reader.ReadByte());
		_password = System.Text.Encoding.UTF8.GetString(password_bytes);
	  }
	  
	   public void Pack(Stream stream) {
	    BinaryWriter writer = new BinaryWriter(stream);
	    Pack(writer);
	  }
	  public void Pack(BinaryWriter writer) {
		if (_driverName == null) {
			// A null name writes only a zero length, the same as an empty name, so it unpacks as
			// an empty string.
			writer.Write((byte)0);
		} else {
			byte[] driverName_bytes = System.Text.Encoding.UTF8.GetBytes(_driverName);
			writer.Write((byte)driverName_bytes.Length);
			writer.Write(driverName_bytes);
		}
		if (_password == null) {
			// A null password is packed as an empty one and reads back as an empty string.
			writer.Write((byte)0);
		} else {
			byte[] password_bytes = System.Text.Encoding.UTF8.GetBytes(_password);
			writer.Write((byte)password_bytes.Length);
			writer.Write(password_bytes);
		}
	  }
	  
	  public int Size {
	    get {
	      // Counts one prefix byte and the UTF-8 bytes for each string; e.g. name "bob" and
	      // password "pw" give 1 + 3 + 1 + 2 = 7.
	      int size = 0;
	      ++size;
		  if (this.driverName != null) {
			size += System.Text.Encoding.UTF8.GetByteCount(this.driverName);
		  }
		  ++size;
		  if (this.password != null) {
			size += System.Text.Encoding.UTF8.GetByteCount(this.password);
		  }
	      return size;
	    }
	  }
	  
	  public static bool ArrayEquals<T>(System.Collections.Generic.IList<T> a1, System.Collections.Generic.IList<T> a2) {
	    if (object.ReferenceEquals(a1, a2)) {
	      return true;
	    }
	    if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null)) {
	      return false;
	    }
	    if (a1.Count != a2.Count) {
	      return false;
	    }
	    for(int i=0; i<a1.Count; ++i) {
	      // Each element's Equals is called, so a null element in a1 throws.
	      if (!a1[i].Equals(a2[i])) {
	        return false;
	      }
	    }
	    return true;
	  }
	  
	  public static bool operator == (VerifyUsernamePassword a, VerifyUsernamePassword b) {
	    // If both are null, or both are same instance, return true.
	    if (System.Object.ReferenceEquals(a, b)) {
	      return true;
	    }
	
	    // If one is null, but not both, return false.
	    if (((object)a == null) || ((object)b == null)) {
	      return false;
	    }
	
	    return a.Equals(b);
	  }
	  
	  public static bool operator != (VerifyUsernamePassword a, VerifyUsernamePassword b) {
	    return !(a == b);
	  }
	  
	  public override bool Equals(object obj) {
	    // The as cast makes an argument of any other type null, which the typed overload treats as
	    // unequal.
	    return Equals(obj as VerifyUsernamePassword);
	  }
	  
	  public bool Equals(VerifyUsernamePassword p) {
	    // If parameter is null, return false.
	    if (object.ReferenceEquals(p, null)) {
	      return false;
	    }
	
	    // Both strings are compared ordinally, and a null field matches only another null.
	    return ( string.Equals(_driverName, p._driverName) &&  string.Equals(_password, p._password) );
	  }
	  
	  public override int GetHashCode() {
	    // The hash is a constant 17, so it agrees with Equals for every pair.
	    int hash = 17;
	    return hash;
	  }
	}
}
