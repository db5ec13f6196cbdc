/*
 * Defines a profile record and a message that wraps it, both following the same pack, unpack, size
 * and equality pattern. ProfileData writes, in this order, a bool, a 64-bit integer, a
 * UInt16-counted array of ABTestData, a CampaignProfileData, a ContentUnlockData and a final bool.
 * It hands the same BinaryWriter or BinaryReader to each nested object so their bytes follow one
 * another in one stream. Unpack must read in exactly that order, and Size sums the same parts so
 * it matches what Pack writes. ProfileDataCladMessage adds no bytes of its own: its packed form is
 * the profile's.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MetaGame{

  public class ProfileData {
    private bool _hasSeenCalibration;
    private Int64 _creationDateSec;
    private ABTestData[] _abTestData;
    private CampaignProfileData _campaignData;
    private ContentUnlockData _contentUnlockData;
    private bool _hyperSpeedEnabled;

    /// <summary>
    /// The two nested objects are created up front because their setters reject null and Pack,
    /// Size, Equals and GetHashCode all dereference them. abTestData is left null, which packs as a
    /// zero count.
    /// </summary>
    public ProfileData() {
      campaignData = new CampaignProfileData();
      contentUnlockData = new ContentUnlockData();
    }

    public ProfileData(
      bool hasSeenCalibration,
      Int64 creationDateSec,
      ABTestData[] abTestData,
      CampaignProfileData campaignData,
      ContentUnlockData contentUnlockData,
      bool hyperSpeedEnabled)
    {
      this.hasSeenCalibration = hasSeenCalibration;
      this.creationDateSec = creationDateSec;
      this.abTestData = abTestData;
      this.campaignData = campaignData;
      this.contentUnlockData = contentUnlockData;
      this.hyperSpeedEnabled = hyperSpeedEnabled;
    }

    /// <summary>
    /// This path skips the default constructor; Unpack assigns every field, building fresh nested
    /// objects, so none of them is left null.
    /// </summary>
    public ProfileData(Stream stream)
    {
      Unpack(stream);
    }

    public ProfileData(BinaryReader reader)
    {
      Unpack(reader);
    }

    public bool hasSeenCalibration {
      get { return _hasSeenCalibration; }
      set {
        this._hasSeenCalibration = value;
      }
    }
    public Int64 creationDateSec {
      get { return _creationDateSec; }
      set {
        this._creationDateSec = value;
      }
    }
    public ABTestData[] abTestData {
      get { return _abTestData; }
      set {
        if (value != null && value.LongLength > 65535) {
          throw new ArgumentException("abTestData variable-length array is too long. Must be less than or equal to 65535.", "value");
        }
        this._abTestData = value;
      }
    }
    public CampaignProfileData campaignData {
      get { return _campaignData; }
      set {
        // Refusing null here keeps the non-null rule that Pack, Size and Equals rely on after any
        // assignment.
        if (value == null) {
          throw new ArgumentNullException("campaignData cannot be null.", "value");
        }
        this._campaignData = value;
      }
    }
    public ContentUnlockData contentUnlockData {
      get { return _contentUnlockData; }
      set {
        if (value == null) {
          throw new ArgumentNullException("contentUnlockData cannot be null.", "value");
        }
        this._contentUnlockData = value;
      }
    }
    public bool hyperSpeedEnabled {
      get { return _hyperSpeedEnabled; }
      set {
        this._hyperSpeedEnabled = value;
      }
    }

    public ProfileData Initialize(
      bool hasSeenCalibration,
      Int64 creationDateSec,
      ABTestData[] abTestData,
      CampaignProfileData campaignData,
      ContentUnlockData contentUnlockData,
      bool hyperSpeedEnabled)
    {
      this.hasSeenCalibration = hasSeenCalibration;
      this.creationDateSec = creationDateSec;
      this.abTestData = abTestData;
      this.campaignData = campaignData;
      this.contentUnlockData = contentUnlockData;
      this.hyperSpeedEnabled = hyperSpeedEnabled;
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      _hasSeenCalibration = reader.ReadBoolean();
      _creationDateSec = reader.ReadInt64();
      // Read as an unsigned 16-bit value, so the count ranges from 0 to 65535; zero gives an empty
      // array rather than null.
      Int32 arrayLength2 = reader.ReadUInt16();
      _abTestData = new ABTestData[arrayLength2];
      for (int i2 = 0; i2 < arrayLength2; i2++) {
        // Each element reads its own two length-prefixed keys from the shared reader, so all
        // elements are consumed before the nested objects that follow them.
        _abTestData[i2] = new ABTestData(reader);
      }
      _campaignData = new CampaignProfileData(reader);
      _contentUnlockData = new ContentUnlockData(reader);
      _hyperSpeedEnabled = reader.ReadBoolean();
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      writer.Write(_hasSeenCalibration);
      // BinaryWriter writes the Int64 as 8 little-endian bytes and each bool as one byte.
      writer.Write(_creationDateSec);
      if (_abTestData != null) {
        // array abTestData
        writer.Write((UInt16)_abTestData.Length);
        for (int i2 = 0; i2 < _abTestData.Length; i2++) {
          // When this throws, the count and any earlier entries have already been written, so the
          // writer holds a partial profile.
          if (_abTestData[i2] == null) {
            throw new System.InvalidOperationException("Arrays in messages may not have null entries.");
          }
          _abTestData[i2].Pack(writer);
        }
      }
      else {
        // NULL array abTestData
        writer.Write((UInt16)0);
      }
      _campaignData.Pack(writer);
      _contentUnlockData.Pack(writer);
      writer.Write(_hyperSpeedEnabled);
    }

    public int Size {
      get {
        {
          // With no A/B entries and an empty unlock list this comes to 1 + 8 + 2 +
          // campaignData.Size + 2 + 1 bytes.
          int size = 0;
          // hasSeenCalibration
          size += sizeof(bool);
          // creationDateSec
          size += sizeof(Int64);
          // abTestData
          // 2 bytes for array length
          size += sizeof(UInt16);
          if (abTestData != null) {
            for (int i2 = 0; i2 < abTestData.Length; i2++) {
              if (abTestData[i2] == null) {
                // Same null-entry rule as Pack, so Size fails for any profile that Pack would also
                // refuse.
                throw new System.InvalidOperationException("Messages may not have null members.");
              }
              size += abTestData[i2].Size;
            }
          }
          size += campaignData.Size;
          size += contentUnlockData.Size;
          // hyperSpeedEnabled
          size += sizeof(bool);
          return size;
        }
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }

    public static bool operator ==(ProfileData a, ProfileData b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ProfileData a, ProfileData b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ProfileData);
    }

    public bool Equals(ProfileData p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      // A null array equals only a null array; entries compare through ABTestData.Equals, so key
      // strings decide, not references.
      return
        (_hasSeenCalibration.Equals(p._hasSeenCalibration)) &&
        (_creationDateSec.Equals(p._creationDateSec)) &&
        (ArrayEquals<ABTestData>(_abTestData, p._abTestData)) &&
        (_campaignData.Equals(p._campaignData)) &&
        (_contentUnlockData.Equals(p._contentUnlockData)) &&
        (_hyperSpeedEnabled.Equals(p._hyperSpeedEnabled));
    }

    public override int GetHashCode() {
      unchecked {
        // abTestData is left out of the hash; every hashed field is also compared in Equals, so
        // equal profiles still hash alike.
        int hash = 17;
        hash = hash * 23 + _hasSeenCalibration.GetHashCode();
        hash = hash * 23 + _creationDateSec.GetHashCode();
        hash = hash * 23 + _campaignData.GetHashCode();
        hash = hash * 23 + _contentUnlockData.GetHashCode();
        hash = hash * 23 + _hyperSpeedEnabled.GetHashCode();
        return hash;
      }
    }
  } // end class ProfileData

} // end namespace MetaGame
namespace ProfileDataMessages{

  public class ProfileDataCladMessage {
    private MetaGame.ProfileData _profileData;

    public ProfileDataCladMessage() {
      // Starts from a default profile so the non-null rule on profileData holds before anything is
      // assigned.
      profileData = new MetaGame.ProfileData();
    }

    public ProfileDataCladMessage(
      MetaGame.ProfileData profileData)
    {
      this.profileData = profileData;
    }

    public ProfileDataCladMessage(Stream stream)
    {
      Unpack(stream);
    }

    public ProfileDataCladMessage(BinaryReader reader)
    {
      Unpack(reader);
    }

    public MetaGame.ProfileData profileData {
      get { return _profileData; }
      set {
        if (value == null) {
          throw new ArgumentNullException("profileData cannot be null.", "value");
        }
        this._profileData = value;
      }
    }

    public ProfileDataCladMessage Initialize(
      MetaGame.ProfileData profileData)
    {
      this.profileData = profileData;
      return this;
    }

    public void Unpack(Stream stream)
    {
      var reader = new System.IO.BinaryReader(stream);
      Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
      // No header or tag is read: the message's bytes are exactly one packed ProfileData.
      _profileData = new MetaGame.ProfileData(reader);
    }

    public void Pack (Stream stream)
    {
      var writer = new System.IO.BinaryWriter(stream);
      Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
      _profileData.Pack(writer);
    }

    public int Size {
      get {
        {
          int size = 0;
          // Matches profileData.Size because Pack writes nothing besides the profile.
          size += profileData.Size;
          return size;
        }
      }
    }

    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (ReferenceEquals(a1, a2)) {
        return true;
      }
      if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
        return false;
      }
      if (a1.Count != a2.Count) {
        return false;
      }
      for (int i = 0; i < a1.Count; i++) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }

    public static bool operator ==(ProfileDataCladMessage a, ProfileDataCladMessage b) {
      if (ReferenceEquals(a, null)) {
        return ReferenceEquals(b, null);
      }
      return a.Equals(b);
    }

    public static bool operator !=(ProfileDataCladMessage a, ProfileDataCladMessage b) {
      return !(a == b);
    }

    public override bool Equals(object obj) {
      return Equals(obj as ProfileDataCladMessage);
    }

    public bool Equals(ProfileDataCladMessage p) {
      if (ReferenceEquals(p, null)) {
        return false;
      }
      return
        (_profileData.Equals(p._profileData));
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 17;
        // Folds the profile's hash into the seed, so two messages with equal profiles hash alike.
        hash = hash * 23 + _profileData.GetHashCode();
        return hash;
      }
    }
  } // end class ProfileDataCladMessage

} // end namespace ProfileDataMessages
