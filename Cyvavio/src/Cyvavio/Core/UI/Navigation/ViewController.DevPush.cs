namespace Cyvavio.Core.UI.Navigation
{
  /// <summary>
  /// The dev tools (NewGuyDev's test fixture page) open a screen by its prefab name on top of this one.
  /// </summary>
  public partial class ViewController
  {
    public void DevPushView(string prefabName)
    {
      _PushViewControllerWithPrefabName(prefabName);
    }
  }
}
