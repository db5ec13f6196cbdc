using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    // A message used to ask the app to compute and respond with the 
    // current deep link message.
    public class CheckForDeepLinkMessage {
      
      /// <summary>
      /// Has no fields, so packing writes nothing and Size is always 0.
      /// </summary>
      public CheckForDeepLinkMessage() {
      }

      public CheckForDeepLinkMessage(Stream stream) {
        Unpack(stream);
      }

      public CheckForDeepLinkMessage(BinaryReader reader) {
        Unpack(reader);
      }


      //
      // Deserialization from stream or reader
      // 
      public void Unpack(Stream stream) {
      }

      /// <summary>
      /// Reads nothing, so the reader position is unchanged.
      /// </summary>
      public void Unpack(BinaryReader reader) {
      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
      }

      public void Pack(BinaryWriter writer) {
      }

      /**
       * Helper function to compute the size of each member of the class and report back the total size minus the size of
       * the header (tag and size fields).
       * 
       * NOTE: Variable-length data must have the size of the size member added in.
       **/
      public int Size {
        // Zero, because the message carries no data.
        get {
          int size = 0;
          return size;
        }
      }

    }
  }
