using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface
{
    /// <summary>
    /// A request with no fields, so it packs to zero bytes and Size is 0.
    /// </summary>
    public class FetchCartUrl {
      
      public FetchCartUrl() {
      }

      public FetchCartUrl(Stream stream) {
        Unpack(stream);
      }

      public FetchCartUrl(BinaryReader reader) {
        Unpack(reader);
      }


      //
      // Deserialization from stream or reader
      // 
      public void Unpack(Stream stream) {
      }

      /// <summary>
      /// Consumes nothing from the reader, which leaves the position of any following data
      /// untouched.
      /// </summary>
      public void Unpack(BinaryReader reader) {
      }

      // 
      // Serialization to stream or writer
      // 
      public void Pack(Stream stream) {
      }

      /// <summary>
      /// Writes nothing. The message is identified entirely outside this class.
      /// </summary>
      public void Pack(BinaryWriter writer) {
      }

      /**
       * Helper function to compute the size of each member of the class and report back the total size minus the size of
       * the header (tag and size fields).
       * 
       * NOTE: Variable-length data must have the size of the size member added in.
       **/
      public int Size {
        // Always 0, since there are no fields.
        get {
          int size = 0;
          return size;
        }
      }

    }
  }
