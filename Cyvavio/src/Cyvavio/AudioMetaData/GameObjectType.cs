// The audio game objects that events, switches and parameters are posted on. No file of the project
// holds it; written from its callers (messages_structures.cs, AudioMessages.cs, GameAudioClient.cs),
// which read and write it as a 4-byte unsigned value.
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
