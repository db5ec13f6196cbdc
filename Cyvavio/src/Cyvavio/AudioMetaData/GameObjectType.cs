// The audio game objects that events, switches and parameters are posted on. The messages
// (messages_structures.cs, AudioMessages.cs) read and write it as a 4-byte unsigned value.
namespace Cyvavio.AudioMetaData
{
  public enum GameObjectType : uint
  {
    Invalid = 0,
    Default,
    UI,
    Intercom,
  }
}
