/*
 * Requests loading (0) or unloading (1) a soundboard.
 */
namespace Cyvavio.DriveEngine.Audio.Soundboard
{
  public enum ActionType : byte
  {
    LoadSoundboard   = 0,
    UnloadSoundboard = 1
  }
}
