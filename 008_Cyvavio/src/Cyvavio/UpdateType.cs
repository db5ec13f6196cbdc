namespace Cyvavio {
  /// <summary>
  /// How a vehicle in a pool changed, as vehicle discovery reports it (its values cross the native
  /// discovery callback). Added is the name the lobby pool uses for a vehicle that appeared.
  /// </summary>
  public enum UpdateType {
    Appeared = 0,
    Updated = 1,
    Disappeared = 2,
    Added = Appeared
  }
}
