using System;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// Finds the UI prefab of a view controller class: the prefab under Resources/UIPrefabs whose root
  /// holds a component of that class. Its name is what PrefabLoader instantiates (the dev tools list
  /// the DevFixture screens by it and push them with it).
  /// </summary>
  public static class ViewService {
    /// <summary>The prefab's name, or null when no UI prefab holds the class.</summary>
    public static string GetPrefabFromViewController(Type viewControllerType) {
      foreach (UnityEngine.Object found in Resources.LoadAll("UIPrefabs", viewControllerType)) {
        Component component = found as Component;
        if (component != null) {
          return component.gameObject.name;
        }
      }
      return null;
    }
  }
}
