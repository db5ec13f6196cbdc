/*
 * Defines a message with no fields at all: packing writes nothing, unpacking reads nothing, and
 * Size is 0. With no Equals override, two instances are equal only if they are the same object.
 */
namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {

public class RequestProfileDataCompleted {

  public RequestProfileDataCompleted() {
  }

  public RequestProfileDataCompleted(System.IO.Stream stream) {
    Unpack(stream);
  }

  public RequestProfileDataCompleted(System.IO.BinaryReader reader) {
    Unpack(reader);
  }

  public void Unpack(System.IO.Stream stream) {
  }

  public void Unpack(System.IO.BinaryReader reader) {
  }

  public void Pack(System.IO.Stream stream) {
  }

  /// <summary>
  /// Writes nothing, so a packed instance takes up no bytes.
  /// </summary>
  public void Pack(System.IO.BinaryWriter writer) {
  }

  public int Size {
    get {
      return 0;
    }
  }
}
} // end namespace ExternalInterface
} // end namespace DriveEngine
} // end namespace Cyvavio
