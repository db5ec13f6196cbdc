namespace Cyvavio.Util.CyvavioLab {

  /// <summary>
  /// Container for `ActivateExperiment()` message.
  /// </summary>
  public class ActivateExperimentRequest {

    #region Public Fields
      
      /// <summary>
      /// The parameterless form leaves both keys null, and Pack then writes a zero length byte for
      /// each.
      /// </summary>
      public ActivateExperimentRequest() {}
      
      /// <summary>
      /// Container for `activate_experiment()` message.
      /// </summary>
      public ActivateExperimentRequest(string experiment_key, string user_id) {
        // Assigning through the properties applies the 255-byte limit, so an over-long key throws
        // here.
        this.experiment_key = experiment_key;
        this.user_id = user_id;
      }
      
      /// <summary>
      /// Create and initialize with an existing byte stream.
      /// </summary>
      public ActivateExperimentRequest(System.IO.Stream stream) {
        Unpack(stream);
      }
      
      /// <summary>
      /// Create and initialize with an existing byte stream.
      /// </summary>
      public ActivateExperimentRequest(System.IO.BinaryReader reader) {
        Unpack(reader);
      }

      
    #endregion
    
    #region Public Properties

        
      
      /// <summary>
      /// Used to identify this experiment from other experiments.
      /// </summary>
      public string experiment_key
      {
        get { return _experiment_key; }
        set {
          // The 255-byte cap exists because Pack writes the length as one byte. A longer string
          // would not fit that count. Null and empty skip the check and pack as length 0. Example:
          // "é" is 2 UTF-8 bytes, so 128 of them (256 bytes) throw.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("experiment_key string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _experiment_key = value;
        }
      }
      
      // (experiment_key field value.)
      private string _experiment_key;

        
      
      /// <summary>
      /// User identifier.
      /// </summary>
      public string user_id
      {
        get { return _user_id; }
        set {
          // Same one-byte length limit as experiment_key.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("user_id string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _user_id = value;
        }
      }
      
      // (user_id field value.)
      private string _user_id;

      /// Initialize the structure with the given values.
      public ActivateExperimentRequest Initialize(string experiment_key, string user_id)
      {
        this.experiment_key = experiment_key;
        this.user_id = user_id;
        return this;
      }
      
      /// De-serialize and initialize object from a byte stream.
      public void Unpack(System.IO.Stream stream) {
        // The reader is not disposed, so the caller's stream stays open after unpacking.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        Unpack(reader);
      }

      /// De-serialize and initialize object from a byte stream.
      public void Unpack(System.IO.BinaryReader reader) {
        {
        // Each string is one length byte followed by that many UTF-8 bytes. experiment_key comes
        // first and user_id second, matching Pack. The private field is set directly, and a
        // one-byte length never exceeds the setter's cap.
        byte array_length = reader.ReadByte();
        // ReadBytes returns fewer bytes at end of stream instead of throwing, so a cut-off message
        // gives a shorter string. A missing length byte throws EndOfStreamException.
        byte[] array_elements_as_bytes = reader.ReadBytes(array_length);
        // A zero length gives an empty string, never null.
        _experiment_key = System.Text.Encoding.UTF8.GetString(array_elements_as_bytes);
      }
        {
        byte array_length = reader.ReadByte();
        byte[] array_elements_as_bytes = reader.ReadBytes(array_length);
        _user_id = System.Text.Encoding.UTF8.GetString(array_elements_as_bytes);
      }
      }
      
      /// Serialize the structure to a byte stream.
      public void Pack(System.IO.Stream stream) {
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Pack(writer);
      }

      /// Serialize the structure to a byte stream.
      public void Pack(System.IO.BinaryWriter writer) {
        // Null is written as length 0, the same as an empty string, so it reads back as "" and not
        // as null.
        if (_experiment_key != null) {
          {
          byte[] array_elements_as_bytes = System.Text.Encoding.UTF8.GetBytes(_experiment_key);
          // The setter's 255-byte cap keeps this cast from dropping high bits of the length.
          writer.Write((byte)array_elements_as_bytes.Length);
          writer.Write(array_elements_as_bytes);
        }
        } else {
          writer.Write((byte)0);
        }
        if (_user_id != null) {
          {
          byte[] array_elements_as_bytes = System.Text.Encoding.UTF8.GetBytes(_user_id);
          writer.Write((byte)array_elements_as_bytes.Length);
          writer.Write(array_elements_as_bytes);
        }
        } else {
          writer.Write((byte)0);
        }
      }
      
      /// Get the number of bytes that Pack() will write.
      public int Size
      {
        get {
          int byte_count = 0;
          // There is one length byte per string, even when the string is null. Example:
          // experiment_key "abc" with user_id null gives 1 + 3 + 1 = 5 bytes.
          byte_count++;
          if (experiment_key != null) {
          {
          byte_count += System.Text.Encoding.UTF8.GetByteCount(experiment_key);
        }
        }
          byte_count++;
          if (user_id != null) {
          {
          byte_count += System.Text.Encoding.UTF8.GetByteCount(user_id);
        }
        }
          return byte_count;
        }
      }

      /// Tests equality between two lists.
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
        for (int i = 0; i < a1.Count; ++i) {
          if (!a1[i].Equals(a2[i])) {
            return false;
          }
        }
        return true;
      }

      /// Tests equality.
      public static bool operator ==(ActivateExperimentRequest a, ActivateExperimentRequest b) {
        // Two null references compare equal, while a null on only one side compares unequal.
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        return a.Equals(b);
      }

      /// Tests inequality.
      public static bool operator !=(ActivateExperimentRequest a, ActivateExperimentRequest b) {
        return !(a == b);
      }

      /// Tests equality.
      public override bool Equals(object obj) {
        // A different type becomes null through 'as' and so compares unequal.
        return Equals(obj as ActivateExperimentRequest);
      }

      /// Tests equality.
      public bool Equals(ActivateExperimentRequest p) {
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        return string.Equals(_experiment_key, p._experiment_key) && string.Equals(_user_id, p._user_id);
      }

      /// Get the hash code.
      public override int GetHashCode() {
        // The values are mutable so it is not safe to cache the result here.
        int hash = 17;
        return hash;
      }

    #endregion
    
  } // end class ActivateExperimentRequest
  

  /// <summary>
  /// Container for `ActivateExperiment()` message.
  /// </summary>
  public class ActivateExperimentResponse {

    #region Public Fields
      
      public ActivateExperimentResponse() {}
      
      /// <summary>
      /// Container for `activate_experiment()` message.
      /// </summary>
      public ActivateExperimentResponse(AssignmentStatus status, string variation_key) {
        this.status = status;
        this.variation_key = variation_key;
      }
      
      /// <summary>
      /// Create and initialize with an existing byte stream.
      /// </summary>
      public ActivateExperimentResponse(System.IO.Stream stream) {
        Unpack(stream);
      }
      
      /// <summary>
      /// Create and initialize with an existing byte stream.
      /// </summary>
      public ActivateExperimentResponse(System.IO.BinaryReader reader) {
        Unpack(reader);
      }

      
    #endregion
    
    #region Public Properties

        
      
      /// <summary>
      /// assignment status.
      /// </summary>
      public AssignmentStatus status
      {
        get { return _status; }
        set { _status = value; }
      }
      
      // (status enum.)
      private AssignmentStatus _status;

        
      
      /// <summary>
      /// feature flag variant representing user's assigned variant.
      /// </summary>
      public string variation_key
      {
        get { return _variation_key; }
        set {
          // This keeps the length within the single byte Pack writes. Null and empty pack as
          // length 0.
          if (!string.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
            throw new System.ArgumentException("variation_key string is too long. Must decode to less than or equal to 255 bytes.", "value");
          }
          _variation_key = value;
        }
      }
      
      // (variation_key field value.)
      private string _variation_key;

      /// Initialize the structure with the given values.
      public ActivateExperimentResponse Initialize(AssignmentStatus status, string variation_key)
      {
        this.status = status;
        this.variation_key = variation_key;
        return this;
      }
      
      /// De-serialize and initialize object from a byte stream.
      public void Unpack(System.IO.Stream stream) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        Unpack(reader);
      }

      /// De-serialize and initialize object from a byte stream.
      public void Unpack(System.IO.BinaryReader reader) {
        // Status is one byte ahead of variation_key, and Pack writes them in this same order. The
        // byte is cast to AssignmentStatus as read.
        _status = ((AssignmentStatus)reader.ReadByte());
        {
        byte array_length = reader.ReadByte();
        byte[] array_elements_as_bytes = reader.ReadBytes(array_length);
        _variation_key = System.Text.Encoding.UTF8.GetString(array_elements_as_bytes);
      }
      }
      
      /// Serialize the structure to a byte stream.
      public void Pack(System.IO.Stream stream) {
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        Pack(writer);
      }

      /// Serialize the structure to a byte stream.
      public void Pack(System.IO.BinaryWriter writer) {
        // Status goes out as a single byte and must come first to match Unpack.
        writer.Write((byte)_status);
        if (_variation_key != null) {
          {
          byte[] array_elements_as_bytes = System.Text.Encoding.UTF8.GetBytes(_variation_key);
          writer.Write((byte)array_elements_as_bytes.Length);
          writer.Write(array_elements_as_bytes);
        }
        } else {
          writer.Write((byte)0);
        }
      }
      
      /// Get the number of bytes that Pack() will write.
      public int Size
      {
        get {
          int byte_count = 0;
          // The first increment counts the status byte and the second the variation_key length
          // byte. Example: variation_key "on" gives 1 + 1 + 2 = 4 bytes.
          byte_count++;
          byte_count++;
          if (variation_key != null) {
          {
          byte_count += System.Text.Encoding.UTF8.GetByteCount(variation_key);
        }
        }
          return byte_count;
        }
      }

      /// Tests equality between two lists.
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
        for (int i = 0; i < a1.Count; ++i) {
          if (!a1[i].Equals(a2[i])) {
            return false;
          }
        }
        return true;
      }

      /// Tests equality.
      public static bool operator ==(ActivateExperimentResponse a, ActivateExperimentResponse b) {
        if (object.ReferenceEquals(a, null)) {
          return object.ReferenceEquals(b, null);
        }
        return a.Equals(b);
      }

      /// Tests inequality.
      public static bool operator !=(ActivateExperimentResponse a, ActivateExperimentResponse b) {
        return !(a == b);
      }

      /// Tests equality.
      public override bool Equals(object obj) {
        return Equals(obj as ActivateExperimentResponse);
      }

      /// Tests equality.
      public bool Equals(ActivateExperimentResponse p) {
        if (object.ReferenceEquals(p, null)) {
          return false;
        }
        return _status.Equals(p._status) && string.Equals(_variation_key, p._variation_key);
      }

      /// Get the hash code.
      public override int GetHashCode() {
        // The values are mutable so it is not safe to cache the result here.
        int hash = 17;
        // Only _status feeds the hash. Objects equal under Equals share a status, so their hashes
        // match.
        hash = (hash * 23) + _status.GetHashCode();
        return hash;
      }

    #endregion
    
  } // end class ActivateExperimentResponse
  
} // end namespace Cyvavio.Util.CyvavioLab
