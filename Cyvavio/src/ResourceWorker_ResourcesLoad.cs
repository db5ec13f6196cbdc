/*
 * Loads assets from Unity's Resources folders, using the entry's FileLocation as the resource
 * path. The synchronous load returns the asset without storing it on the entry, while the
 * coroutine stores it in Asset before calling back.
 */
using UnityEngine;

public class ResourceWorker_ResourcesLoad : ResourceWorker
{
	public ResourceWorker_ResourcesLoad(ResourceRequestHandler.RequestType type)
	{
		_Type = type;
	}

	public ResourceWorker_ResourcesLoad()
	{
	}

	public override Object HandleLoadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Type assetType)
	{
		// Resources.Load gives null when nothing of that type exists at the path.
		return Resources.Load(resourceObject.FileLocation, assetType);
	}

	public override void HandleLoadRequestAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		ResourceCache.sInstance.StartCoroutine(LoadAsync(resourceObject, requestID, assetType, responseCallback));
	}

	public override void HandleUnloadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		resourceObject.Asset = null;
		resourceObject.RefCount = 0;
		// UnloadUnusedAssets frees every asset no longer referenced anywhere, not just this
		// entry's; clearing Asset first drops this entry's reference.
		Resources.UnloadUnusedAssets();
		DAS.Debug(this + ".HandleUnloadRequest", "File unloaded: " + resourceObject.FileLocation + " from a Resources.Load API");
	}

	private System.Collections.IEnumerator LoadAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		ResourceRequest asyncRequest = Resources.LoadAsync(resourceObject.FileLocation, assetType);
		// Polls once per frame, logging progress as a percentage, until Unity reports the request
		// done.
		while (!asyncRequest.isDone)
		{
			DAS.Debug(this + ".LoadAsync", "Request ID: + " + requestID + " in progress, " + asyncRequest.progress * 100f + "%");
			yield return null;
		}
		DAS.Debug(this + ".LoadAsync", "Request ID: + " + requestID + " finished, " + asyncRequest.progress * 100f + "%");
		resourceObject.Asset = asyncRequest.asset;
		responseCallback?.Invoke(resourceObject, requestID);
	}
}
