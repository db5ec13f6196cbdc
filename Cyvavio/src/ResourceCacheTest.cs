/*
 * Editor context-menu commands load the sprite named by ResourceKey into the OverdriveImage on
 * this object, either synchronously or asynchronously. Another command asks the shared
 * ResourceCache to unload unused assets.
 */
using UnityEngine;

public class ResourceCacheTest : MonoBehaviour
{
  public string ResourceKey = string.Empty;

  [ContextMenu("Load Asset Sync")]
  void LoadAssetSync()
  {
    this.GetComponent<OverdriveImage>().SetSpriteFromKey(ResourceKey, null);
  }

  [ContextMenu("Load Asset Async")]
  void LoadAssetAsync()
  {
    this.GetComponent<OverdriveImage>().SetSpriteFromKeyAsync(ResourceKey, "common/loading");
  }

  [ContextMenu("Unload Unused Assets")]
  void UnloadUnusedAssets()
  {
    ResourceCache.sInstance.UnloadUnusedAssets();
  }

}
