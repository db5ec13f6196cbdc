namespace Cyvavio {
  public partial class BaseBehaviour {
    /// <summary>
    /// The scene's context (lobby, directors), held by the SceneDirector.
    /// </summary>
    protected SceneContext Context {
      get { return global::SceneDirector.Instance.Context; }
    }
  }
}
