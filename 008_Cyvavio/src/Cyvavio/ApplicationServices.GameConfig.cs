namespace Cyvavio {
  public static partial class ApplicationServices {
    /// <summary>The configuration of the game being set up; the screens that pick a mode set it.</summary>
    public static GameConfig GameConfig { get; set; }
  }
}
