/*
 * Base class for the per-RequestType loaders that ResourceRequestHandler dispatches to; its
 * synchronous load returns null and its other handlers do nothing unless a subclass overrides
 * them.
 */
using System;

using UnityEngine;

public class ResourceWorker {

  protected ResourceRequestHandler.RequestType _Type;

  public ResourceWorker(ResourceRequestHandler.RequestType type) {
    _Type = type;
  }

  /// <summary>
  /// Leaves _Type at None, the enum's first value.
  /// </summary>
  public ResourceWorker() {
    
  }

  public ResourceRequestHandler.RequestType Type {
    get { return _Type; }
  }

  public virtual void Init() {}

  public virtual UnityEngine.Object HandleLoadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, Type assetType) {
    return null;
  }

  public virtual void HandleLoadRequestAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, Guid requestID, Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback) {
  }

  public virtual void HandleUnloadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject) {
  }
}
