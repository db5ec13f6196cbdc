/*
 * Wraps one CampaignProfileData object as a message whose bytes are exactly those of the wrapped
 * object. Packing, unpacking, Size, Equals and GetHashCode all hand off to the inner object. The
 * setter and the default constructor keep the field non-null, so these calls can dereference it
 * without checks.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class CampaignProfileDataMessage {

  private CampaignProfileData _campaignData;

  /// <summary>
  /// Starts with an empty inner object rather than null, so Pack, Size, Equals and GetHashCode can
  /// be called on a message that was never filled.
  /// </summary>
  public CampaignProfileDataMessage() {
    campaignData = new CampaignProfileData();
  }

  public CampaignProfileDataMessage(CampaignProfileData campaignData) {
    this.campaignData = campaignData;
  }

  /// <summary>
  /// Goes straight to Unpack and not through the setter; the null check is not needed here because
  /// Unpack always assigns a newly constructed object.
  /// </summary>
  public CampaignProfileDataMessage(System.IO.Stream stream) {
    Unpack(stream);
  }

  public CampaignProfileDataMessage(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public CampaignProfileData campaignData {
    get {
      return _campaignData;
    }
    set {
      // Rejects null because every other member dereferences the field without checking it.
      if (value == null) {
        throw new System.ArgumentNullException("campaignData cannot be null.", "value");
      }
      _campaignData = value;
    }
  }

  public CampaignProfileDataMessage Initialize(CampaignProfileData campaignData) {
    this.campaignData = campaignData;
    return this;
  }

  public void Unpack(System.IO.Stream stream) {
    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
    Unpack(reader);
  }

  public void Unpack(System.IO.BinaryReader reader) {
    // Replaces the inner object with a new one read from the reader rather than updating the
    // existing one, so a reference taken earlier through campaignData keeps the old data.
    _campaignData = new CampaignProfileData(reader);
  }

  public void Pack(System.IO.Stream stream) {
    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(System.IO.BinaryWriter writer) {
    // Writes no length or tag of its own; the bytes come entirely from the inner object's Pack.
    _campaignData.Pack(writer);
  }

  public int Size {
    get {
      int size = 0;
      // Adds no bytes of its own, so the message size equals the inner object's Size.
      size += campaignData.Size;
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
    for (int i=0; i<a1.Count; ++i) {
      if (!a1[i].Equals(a2[i])) {
        return false;
      }
    }
    return true;
  }

  public static bool operator ==(CampaignProfileDataMessage a, CampaignProfileDataMessage b) {
    if (object.ReferenceEquals(a, null)) {
      return object.ReferenceEquals(b, null);
    }
    return a.Equals(b);
  }

  public static bool operator !=(CampaignProfileDataMessage a, CampaignProfileDataMessage b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as CampaignProfileDataMessage);
  }

  public bool Equals(CampaignProfileDataMessage p) {
    if (object.ReferenceEquals(p, null)) {
      return false;
    }
    // Equality depends entirely on the inner object's Equals; the other side's field is never
    // null, because the setter and Unpack both keep it set.
    return
      _campaignData.Equals(p._campaignData);
  }

  public override int GetHashCode() {
    int hash = 17;
    // Uses the inner object's hash, so two messages that are equal by Equals hash alike only if
    // CampaignProfileData keeps its own Equals and GetHashCode consistent.
    hash = hash * 23 + _campaignData.GetHashCode();
    return hash;
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
