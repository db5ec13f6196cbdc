using Cyvavio.AppResources;
using UnityEngine;

/// <summary>
/// Makes UI prefabs by name: the PrefabCache gives the resource path of a name, the prefab is loaded
/// from Resources and a new instance of it is returned. SceneLoader initializes it when the UI scene
/// starts; Instance initializes it on first use otherwise.
/// </summary>
public class PrefabLoader {
  private static PrefabLoader _Instance;
  public static PrefabLoader Instance {
    get {
      if (_Instance == null) {
        Initialize();
      }
      return _Instance;
    }
  }

  private readonly PrefabCache _PrefabCache = new PrefabCache();

  public static void Initialize() {
    if (_Instance == null) {
      _Instance = new PrefabLoader();
    }
  }

  /// <summary>A new instance of the named prefab, or null (logged) for an unknown name or missing prefab.</summary>
  public GameObject InstantiatePrefab(string prefabName) {
    string path;
    if (!_PrefabCache.TryGetPath(prefabName, out path)) {
      path = "UIPrefabs/" + prefabName; // names the table lacks (ManageAccount*, AccountsSavedAccounts_VC_OD) sit under UIPrefabs by name
    }
    var prefab = Resources.Load<GameObject>(path);
    if (prefab == null) {
      DAS.Error("PrefabLoader.InstantiatePrefab", "Prefab not found: " + path);
      return null;
    }
    var instance = Object.Instantiate(prefab);
    instance.name = prefabName;
    return instance;
  }
}
