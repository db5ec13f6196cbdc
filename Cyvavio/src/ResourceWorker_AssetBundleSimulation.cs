/*
 * Implements a resource worker that loads nothing: the synchronous load returns null, and the
 * coroutine ends after one frame without calling responseCallback. Its helpers read the asset name
 * from the part of the key after the first slash, and the theme and skin ids from the first two
 * variants.
 */
using UnityEngine;

public class ResourceWorker_AssetBundleSimulation : ResourceWorker
{
	/// <summary>
	/// Keys are laid out as project/asset, so index 1 is the asset name.
	/// </summary>
	private const int _kAssetNamePathIndex = 1;

	private const int _kThemeIdVariantIndex = 0;

	private const int _kSkinIdVariantIndex = 1;

	public ResourceWorker_AssetBundleSimulation(ResourceRequestHandler.RequestType type)
	{
		_Type = type;
	}

	public ResourceWorker_AssetBundleSimulation()
	{
	}

	public override Object HandleLoadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Type assetType)
	{
		return null;
	}

	public override void HandleLoadRequestAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		ResourceCache.sInstance.StartCoroutine(LoadAsync(resourceObject, requestID, assetType, responseCallback));
	}

	private System.Collections.IEnumerator LoadAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		yield return null;
	}

	private string GetAssetName(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		return resourceObject.Key.Split('/')[_kAssetNamePathIndex];
	}

	private string GetThemeId(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		// A Variants list too short for the index yields an empty id; for example, one entry gives
		// a theme id but an empty skin id.
		if (resourceObject.Variants.Count <= _kThemeIdVariantIndex)
		{
			return string.Empty;
		}
		return resourceObject.Variants[_kThemeIdVariantIndex];
	}

	private string GetSkinId(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		if (resourceObject.Variants.Count <= _kSkinIdVariantIndex)
		{
			return string.Empty;
		}
		return resourceObject.Variants[_kSkinIdVariantIndex];
	}
}
