/*
 * Routes load, unload and bundle requests from ResourceCache to a ResourceWorker chosen by the
 * entry's RequestType. GetWorker creates each worker on first use and keeps it in workerList, so
 * each type is served by one shared worker for the life of the handler.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ResourceRequestHandler {
  public enum RequestType {
    None,
    AssetBundleWWW,
    AssetBundleSimulation,
    AssetBundleRAMS,
    RawWWW,
    RawRAMS,
    ResourcesLoad,
    WebpRAMS
  }

  private List<ResourceWorker> workerList = new List<ResourceWorker>();
	
	public ResourceRequestHandler() {
	  
	}

  /// <summary>
  /// Synchronous load through the worker for the entry's type; the asset type is passed as a Type
  /// because workers are not generic.
  /// </summary>
  public UnityEngine.Object MakeLoadRequest<AssetType>(ResourceCacheManifestScriptableObject.ResourceObject resourceObject) where AssetType : UnityEngine.Object {
    ResourceWorker worker = GetWorker(resourceObject.Type);
    return worker.HandleLoadRequest(resourceObject, typeof(AssetType));
  }

  /// <summary>
  /// ResourceCache passes its HandleResponse as responseCallback, and the worker reports back with
  /// the same requestID when loading ends.
  /// </summary>
  public void MakeLoadRequestAsync<AssetType>(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, Guid requestID, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback) where AssetType : UnityEngine.Object {
    ResourceWorker worker = GetWorker(resourceObject.Type);
    worker.HandleLoadRequestAsync(resourceObject, requestID, typeof(AssetType), responseCallback);
  }

  public void MakeUnloadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject) {
    ResourceWorker worker = GetWorker(resourceObject.Type);
    worker.HandleUnloadRequest(resourceObject);
  }

  /// <summary>
  /// Bundle-level requests always go to the AssetBundleRAMS worker, cast to its subclass to reach
  /// the bundle handlers.
  /// </summary>
  public void ForceLoadBundle(string assetBundleName, Guid requestID, ResourceCache.ForceLoadBundleResponseEventHandler responseCallback) {
    ResourceWorker resourceWorker = GetWorker(RequestType.AssetBundleRAMS);
    ResourceWorker_AssetBundleRAMS worker = resourceWorker as ResourceWorker_AssetBundleRAMS;
    worker.HandleForceLoadBundleRequest(assetBundleName, requestID, responseCallback);
  }

  public void ForceUnloadBundle(string assetBundleName, Guid requestID) {
    ResourceWorker resourceWorker = GetWorker(RequestType.AssetBundleRAMS);
    ResourceWorker_AssetBundleRAMS worker = resourceWorker as ResourceWorker_AssetBundleRAMS;
    worker.HandleForceUnloadBundleRequest(assetBundleName, requestID);
  }
	
  /// <summary>
  /// Returns the stored worker for the type, or creates, stores and returns a new one; None is
  /// rejected with null before any lookup.
  /// </summary>
  private ResourceWorker GetWorker(RequestType type) {
    if (type == RequestType.None) {
      DAS.Error(ToString() + ".GetWorker", "Request type not set in request");
      return null;
    }

    for (int i = 0; i < workerList.Count; i++) {
      if (workerList[i].Type == type) {
        return workerList[i];
      }
    }

    ResourceWorker worker = null;
    switch(type) {
      case RequestType.AssetBundleRAMS:
        worker = new ResourceWorker_AssetBundleRAMS(type);
        break;
      case RequestType.AssetBundleSimulation:
        worker = new ResourceWorker_AssetBundleSimulation(type);
        break;
      case RequestType.AssetBundleWWW:
        worker = new ResourceWorker(type);
        break;
      case RequestType.RawRAMS:
        worker = new ResourceWorker(type);
        break;
      case RequestType.RawWWW:
        worker = new ResourceWorker_RawWWW(type);
        break;
      case RequestType.ResourcesLoad:
        worker = new ResourceWorker_ResourcesLoad(type);
        break;
      case RequestType.WebpRAMS:
        worker = new ResourceWorker_WebpRAMS(type);
        break;
      default:
        DAS.Error(ToString() + ".GetWorker", "You are trying to create a worker for a type that has yet to be set up. Type: " + type.ToString());
        break;
    }

    workerList.Add(worker);
    return worker;
  }
}
