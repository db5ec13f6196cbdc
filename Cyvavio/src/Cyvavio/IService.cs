namespace Cyvavio {
  /// <summary>
  /// An application service held by ApplicationServices. Initialize runs once, when LoadServices builds
  /// the services; a service hooks up to the engine messages it cares about there.
  /// </summary>
  public interface IService {
    void Initialize();
  }
}
