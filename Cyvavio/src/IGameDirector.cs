/// <summary>
/// One of the game's directors (lobby, music, requests, overlays, resources, ...), created once for
/// the app and initialized before use.
/// </summary>
public interface IGameDirector {
  void Initialize();
}
