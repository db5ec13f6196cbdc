using Cyvavio.UI;
using UnityEngine;

namespace Cyvavio.Core.UI.Navigation
{
  /// <summary>
  /// Screens that open a whole section (the profile, store, garage or tracks storyboard) push it by its
  /// prefab name: PrefabLoader makes the prefab, and its view controller goes on this controller's
  /// navigation stack with a fade.
  /// </summary>
  public partial class ViewController
  {
    protected void _PushViewControllerWithPrefabName(string prefabName)
    {
      GameObject instance = PrefabLoader.Instance.InstantiatePrefab(prefabName);
      ViewController vc = instance != null ? instance.GetComponent<ViewController>() : null;
      if (vc == null)
      {
        Debug.LogError("ViewController._PushViewControllerWithPrefabName: no view controller in " + prefabName);
        if (instance != null)
        {
          Destroy(instance);
        }
        return;
      }
      NavigationController.PushViewController(vc, SegueAnimationTransition.AnimationType.Fade);
    }
  }
}
