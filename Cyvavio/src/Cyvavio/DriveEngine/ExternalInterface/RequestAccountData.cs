/*
 * Carries a single user id and converts it to and from bytes: Pack writes a one-byte length
 * followed by the id's UTF-8 bytes, and Unpack reads them back in that order. Size gives the
 * packed length, and two instances are equal when their ids match as ordinal strings.
 */
using System;
using System.IO;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.DriveEngine.ExternalInterface
{
	/// <summary>
	/// Request account data.
	/// </summary>
	public class RequestAccountData {
	  public RequestAccountData() {
	  }
	  public RequestAccountData(string userId) {
	    this.userId = userId;
	  }
	  public RequestAccountData(Stream stream) {
	    Unpack(stream);
	  }
	  public RequestAccountData(BinaryReader reader) {
	    Unpack(reader);
	  }
	  
	  private string _userId;
	  public string userId
	  {
	    get { return _userId; }
	    set {
			// The 255 cap counts UTF-8 bytes, not characters, so 100 three-byte characters (300
			// bytes) are rejected.
			if ((value != null) && (!string.IsNullOrEmpty(value)) && (System.Text.Encoding.UTF8.GetByteCount(value) > 255)) {
				throw new System.ArgumentException("userId string is too long. Must decode to less than or equal to 255 bytes.", "value");
			}
			_userId = value;
		}
	  }
	  
	  public RequestAccountData Initialize(string userId) {
		this.userId = userId;
	    return this;
	  }
	  
	  public void Unpack(Stream stream) {
	    BinaryReader reader = new BinaryReader(stream);
	    Unpack(reader);
	  }
	  public void Unpack(BinaryReader reader) {
		// Reads the length byte, then that many bytes; the field is assigned directly, so a
		// decoded id never passes through the setter check.
		byte[] userId_bytes = reader.ReadBytes(reader.ReadByte());
		_userId = System.Text.Encoding.UTF8.GetString(userId_bytes);
	  }
	  
	   public void Pack(Stream stream) {
	    BinaryWriter writer = new BinaryWriter(stream);
	    Pack(writer);
	  }
	  public void Pack(BinaryWriter writer) {
		if (_userId == null) {
			// Null and empty ids both pack as a lone zero byte, and either one unpacks as an empty
			// string.
			writer.Write((byte)0);
		} else {
			byte[] userId_bytes = System.Text.Encoding.UTF8.GetBytes(_userId);
			// When the id came through the setter its byte count is at most 255, so this cast
			// keeps it exactly.
			writer.Write((byte)userId_bytes.Length);
			writer.Write(userId_bytes);
		}
	  }
	  
	  public int Size {
	    get {
	      int size = 0;
	      // One byte for the length prefix plus the id's UTF-8 bytes; e.g. "user1" gives 1 + 5 =
	      // 6, and a null id gives 1.
	      ++size;
		  if (this.userId != null) {
			size += System.Text.Encoding.UTF8.GetByteCount(this.userId);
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
	      // Each element's Equals is called, so a null element in a1 throws a
	      // NullReferenceException.
	      if (!a1[i].Equals(a2[i])) {
	        return false;
	      }
	    }
	    return true;
	  }
	  
	  public static bool operator == (RequestAccountData a, RequestAccountData b) {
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
	  
	  public static bool operator != (RequestAccountData a, RequestAccountData b) {
	    return !(a == b);
	  }
	  
	  public override bool Equals(object obj) {
	    // The as cast turns an argument of any other type into null, which the typed overload
	    // answers with false.
	    return Equals(obj as RequestAccountData);
	  }
	  
	  public bool Equals(RequestAccountData p) {
	    // If parameter is null, return false.
	    if (object.ReferenceEquals(p, null)) {
	      return false;
	    }
	
	    return ( string.Equals(_userId, p._userId) );
	  }
	  
	  public override int GetHashCode() {
	    // A constant hash agrees with Equals for every pair of instances.
	    int hash = 17;
	    return hash;
	  }
	}
}
