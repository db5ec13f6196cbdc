/*
 * Loads assets out of asset bundles whose file paths depend on the bundle mode, and shares each
 * bundle among all resources that name it. Every load or unload builds a key with GetBundlePath
 * from the project part of the resource key plus its variants. That key indexes three
 * dictionaries: the open bundles, their reference counts, and whether an async load of them is in
 * flight. Loads, synchronous or coroutine, reuse an open bundle and add one to its count, while
 * unloads take one off and close the bundle at zero. Force-load and force-unload open or close a
 * bundle by name outside that counting.
 */
using Cyvavio;
using UnityEngine;

public class ResourceWorker_AssetBundleRAMS : ResourceWorker
{
	/// <summary>
	/// Raised with the project-relative path whenever GetBundlePath cannot produce a full path.
	/// </summary>
	public delegate void FailedToGetRamsPathEventHandler(string ramsResourceKey);

	/// <summary>
	/// Number of outstanding loads per bundle path; a bundle is closed when this falls to zero.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, int> _NameToAssetBundleRefCountDictionary = new System.Collections.Generic.Dictionary<string, int>();

	private System.Collections.Generic.Dictionary<string, AssetBundle> _NameToAssetBundleDictionary = new System.Collections.Generic.Dictionary<string, AssetBundle>();

	/// <summary>
	/// True while LoadFromFileAsync for that bundle path is in flight; after it finishes the entry
	/// stays, set to false.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, bool> _AssetBundleLoadingStatusDictionary = new System.Collections.Generic.Dictionary<string, bool>();

	public event FailedToGetRamsPathEventHandler FailedToGetRamsPathEvent;

	public ResourceWorker_AssetBundleRAMS(ResourceRequestHandler.RequestType type)
	{
		_Type = type;
	}

	public ResourceWorker_AssetBundleRAMS()
	{
	}

	public override Object HandleLoadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Type assetType)
	{
		// Keys have the form project/asset, and the project part picks the bundle; a key with no
		// slash makes the [1] index throw.
		string projName = resourceObject.Key.Split('/')[0];
		string assetName = resourceObject.Key.Split('/')[1];
		string bundlePath = string.Empty;
		if (_NameToAssetBundleDictionary.ContainsKey(GetBundlePath(projName, resourceObject)))
		{
			resourceObject.AssetBundle = _NameToAssetBundleDictionary[GetBundlePath(projName, resourceObject)];
			// A bundle that is already open is shared, so this load only adds to its count.
			_NameToAssetBundleRefCountDictionary[GetBundlePath(projName, resourceObject)]++;
		}
		else
		{
			bundlePath = GetBundlePath(projName, resourceObject);
			if (string.IsNullOrEmpty(bundlePath))
			{
				DAS.Warn(this + ".HandleLoadRequest", "Failed to get bundle path for: " + GetBundlePath(projName, resourceObject));
				resourceObject.AssetBundle = null;
				resourceObject.Asset = null;
				resourceObject.FileLocation = string.Empty;
				return null;
			}
			// This synchronous load is skipped while LoadAsync is still loading the same bundle.
			if (_AssetBundleLoadingStatusDictionary.ContainsKey(bundlePath) && _AssetBundleLoadingStatusDictionary[bundlePath])
			{
				DAS.Warn(this + ".HandleLoadRequest", "Bundle is still loading asynchronously: " + bundlePath);
				return null;
			}
			// Blocks until the whole bundle is read from disk.
			resourceObject.AssetBundle = AssetBundle.LoadFromFile(bundlePath);
			if (resourceObject.AssetBundle == null)
			{
				DAS.Warn(this + ".HandleLoadRequest", "Failed to find bundle at path: " + bundlePath);
				return null;
			}
			// The bundle is named by its full path, the same string used as its dictionary key.
			resourceObject.AssetBundle.name = GetBundlePath(projName, resourceObject);
			DAS.Debug(this + ".HandleLoadRequest", "Bundle loaded: " + resourceObject.AssetBundle.name + " from the AssetBundle API");
			_NameToAssetBundleRefCountDictionary.Add(GetBundlePath(projName, resourceObject), 1);
			_NameToAssetBundleDictionary.Add(GetBundlePath(projName, resourceObject), resourceObject.AssetBundle);
		}
		resourceObject.Asset = resourceObject.AssetBundle.LoadAsset(assetName, assetType);
		// bundlePath is set only when the bundle is freshly opened, so a load served from an
		// already open bundle leaves FileLocation empty.
		resourceObject.FileLocation = bundlePath;
		DAS.Debug(this + ".HandleLoadRequest", "File loaded: " + assetName + " from the AssetBundle API");
		return resourceObject.Asset;
	}

	public override void HandleLoadRequestAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		// Runs on ResourceCache's coroutine host, so the work carries on over later frames.
		ResourceCache.sInstance.StartCoroutine(LoadAsync(resourceObject, requestID, assetType, responseCallback));
	}

	public override void HandleUnloadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		resourceObject.Asset = null;
		// The per-resource RefCount is cleared outright, while the bundle's shared count below
		// drops by only one for this call.
		resourceObject.RefCount = 0;
		string projName = resourceObject.Key.Split('/')[0];
		DAS.Debug(this + ".HandleUnloadRequest", "Attempting to unload asset bundle: " + GetBundlePath(projName, resourceObject));
		if (_NameToAssetBundleRefCountDictionary.ContainsKey(GetBundlePath(projName, resourceObject)))
		{
			_NameToAssetBundleRefCountDictionary[GetBundlePath(projName, resourceObject)]--;
			if (_NameToAssetBundleRefCountDictionary[GetBundlePath(projName, resourceObject)] <= 0)
			{
				_NameToAssetBundleRefCountDictionary.Remove(GetBundlePath(projName, resourceObject));
				_NameToAssetBundleDictionary.Remove(GetBundlePath(projName, resourceObject));
				// Passing true also destroys every asset loaded from this bundle, not just the
				// bundle's own data.
				resourceObject.AssetBundle.Unload(unloadAllLoadedObjects: true);
				DAS.Debug(this + ".HandleUnloadRequest", "Unloaded Bundle: " + GetBundlePath(projName, resourceObject));
			}
		}
	}

	/// <summary>
	/// Opens a whole bundle by name with no resource entry, so no variant suffix is added. A bundle
	/// that is already open is left as it is, and the callback is not called.
	/// </summary>
	public void HandleForceLoadBundleRequest(string assetBundleName, System.Guid requestID, ResourceCache.ForceLoadBundleResponseEventHandler responseCallback)
	{
		if (!_NameToAssetBundleDictionary.ContainsKey(GetBundlePath(assetBundleName)))
		{
			ResourceCache.sInstance.StartCoroutine(ForceLoadAsync(assetBundleName, requestID, responseCallback));
		}
		else
		{
			DAS.Warn(this + ".HandleForceLoadBundleRequest", "Asset Bundle: " + GetBundlePath(assetBundleName) + " is already loaded!");
		}
	}

	public void HandleForceUnloadBundleRequest(string assetBundleName, System.Guid requestID)
	{
		if (_NameToAssetBundleDictionary.ContainsKey(GetBundlePath(assetBundleName)))
		{
			// The count is dropped along with the bundle, however many loads still share it.
			_NameToAssetBundleRefCountDictionary.Remove(GetBundlePath(assetBundleName));
			_NameToAssetBundleDictionary[GetBundlePath(assetBundleName)].Unload(unloadAllLoadedObjects: true);
			_NameToAssetBundleDictionary.Remove(GetBundlePath(assetBundleName));
			DAS.Debug(this + ".HandleForceUnloadBundleRequest", "Unloaded Bundle: " + GetBundlePath(assetBundleName));
		}
		else
		{
			DAS.Warn(this + ".HandleForceUnloadBundleRequest", "Asset Bundle: " + GetBundlePath(assetBundleName) + " is already unloaded!");
		}
	}

	/// <summary>
	/// Mirrors HandleLoadRequest across frames, with one extra case: when another coroutine is
	/// already opening the same bundle, this one waits for it instead of opening the file again.
	/// </summary>
	private System.Collections.IEnumerator LoadAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		string projName = resourceObject.Key.Split('/')[0];
		string assetName = resourceObject.Key.Split('/')[1];
		string bundlePath = string.Empty;
		if (_NameToAssetBundleDictionary.ContainsKey(GetBundlePath(projName, resourceObject)))
		{
			resourceObject.AssetBundle = _NameToAssetBundleDictionary[GetBundlePath(projName, resourceObject)];
			_NameToAssetBundleRefCountDictionary[GetBundlePath(projName, resourceObject)]++;
		}
		else if (_AssetBundleLoadingStatusDictionary.ContainsKey(GetBundlePath(projName, resourceObject)) && _AssetBundleLoadingStatusDictionary[GetBundlePath(projName, resourceObject)])
		{
			// Polls once per frame until the opening coroutine clears the flag, then takes the
			// bundle it stored and counts this request.
			while (_AssetBundleLoadingStatusDictionary[GetBundlePath(projName, resourceObject)])
			{
				yield return null;
			}
			resourceObject.AssetBundle = _NameToAssetBundleDictionary[GetBundlePath(projName, resourceObject)];
			_NameToAssetBundleRefCountDictionary[GetBundlePath(projName, resourceObject)]++;
		}
		else
		{
			bundlePath = GetBundlePath(projName, resourceObject);
			if (string.IsNullOrEmpty(bundlePath))
			{
				DAS.Warn(this + ".LoadAsync", "Failed to get bundle path for: " + resourceObject.Key);
				resourceObject.AssetBundle = null;
				resourceObject.Asset = null;
				resourceObject.FileLocation = string.Empty;
				responseCallback?.Invoke(resourceObject, requestID);
				yield break;
			}
			AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(bundlePath);
			// The flag is set before the first yield, so a LoadAsync started later in the same
			// frame already sees the load in flight.
			if (_AssetBundleLoadingStatusDictionary.ContainsKey(GetBundlePath(projName, resourceObject)))
			{
				UpdateAssetBundleLoadingStatus(GetBundlePath(projName, resourceObject), status: true);
			}
			else
			{
				_AssetBundleLoadingStatusDictionary.Add(GetBundlePath(projName, resourceObject), value: true);
			}
			yield return bundleLoadRequest;
			resourceObject.AssetBundle = bundleLoadRequest.assetBundle;
			if (resourceObject.AssetBundle == null)
			{
				DAS.Warn(this + ".LoadAsync", "Failed to find bundle at path: " + bundlePath);
			}
			else
			{
				resourceObject.AssetBundle.name = GetBundlePath(projName, resourceObject);
				DAS.Debug(this + ".LoadAsync", "Bundle loaded: " + resourceObject.AssetBundle.name + " from the AssetBundle API");
			}
			_NameToAssetBundleRefCountDictionary.Add(GetBundlePath(projName, resourceObject), 1);
			_NameToAssetBundleDictionary.Add(GetBundlePath(projName, resourceObject), resourceObject.AssetBundle);
			// Clearing the flag releases any coroutines waiting in the loop above.
			UpdateAssetBundleLoadingStatus(GetBundlePath(projName, resourceObject), status: false);
		}
		// The asset itself also loads asynchronously, and the callback fires only once it is
		// ready.
		AssetBundleRequest loadAssetRequest = resourceObject.AssetBundle.LoadAssetAsync(assetName, assetType);
		yield return loadAssetRequest;
		resourceObject.Asset = loadAssetRequest.asset;
		resourceObject.FileLocation = bundlePath;
		responseCallback?.Invoke(resourceObject, requestID);
		DAS.Debug(this + ".LoadAsync", "File loaded: " + assetName + " from the AssetBundle API");
	}

	/// <summary>
	/// Opens the bundle over frames and reports success or failure through responseCallback.
	/// </summary>
	private System.Collections.IEnumerator ForceLoadAsync(string assetBundleName, System.Guid requestID, ResourceCache.ForceLoadBundleResponseEventHandler responseCallback)
	{
		string bundlePath = string.Empty;
		bundlePath = GetBundlePath(assetBundleName);
		AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(bundlePath);
		yield return bundleLoadRequest;
		if (bundleLoadRequest.assetBundle != null)
		{
			// A force-loaded bundle starts at count zero. A later load raises it to one, and the
			// matching unload brings it back to zero, which closes the bundle.
			_NameToAssetBundleRefCountDictionary.Add(GetBundlePath(assetBundleName), 0);
			_NameToAssetBundleDictionary.Add(GetBundlePath(assetBundleName), bundleLoadRequest.assetBundle);
			responseCallback?.Invoke(success: true, requestID);
			DAS.Debug(this + ".ForceLoadAsync", "Bundle loaded: " + GetBundlePath(assetBundleName) + " from the AssetBundle API");
		}
		else
		{
			responseCallback?.Invoke(success: false, requestID);
			DAS.Debug(this + ".ForceLoadAsync", "Bundle failed to load: " + GetBundlePath(assetBundleName) + " from the AssetBundle API");
		}
	}

	/// <summary>
	/// Builds the key and path for a bundle by appending the first and then the second variant,
	/// lower-cased and after underscores. For example, project Town with Variants [Night, EN]
	/// becomes asset-bundles/town_night_en in Network mode. Without a resource entry, as in the
	/// force calls, no suffix is added.
	/// </summary>
	private string GetBundlePath(string assetBundleName, ResourceCacheManifestScriptableObject.ResourceObject resourceObject = null)
	{
		string bundleSceneTheme = ((resourceObject != null && resourceObject.Variants.Count > 0) ? resourceObject.Variants[0] : string.Empty);
		string languageId = ((resourceObject != null && resourceObject.Variants.Count > 1) ? resourceObject.Variants[1] : string.Empty);
		if (!string.IsNullOrEmpty(bundleSceneTheme))
		{
			assetBundleName = assetBundleName + "_" + bundleSceneTheme.ToLower();
		}
		if (!string.IsNullOrEmpty(languageId))
		{
			assetBundleName = assetBundleName + "_" + languageId.ToLower();
		}
		string projectRelativePath = "asset-bundles/" + assetBundleName.ToLower();
		string result = null;
		// Network mode asks ApplicationServices for the full path; any mode other than Network and
		// Local leaves result null.
		if (ResourceCache.sInstance.sAssetBundleMode == ResourceCache.AssetBundleEditorModes.Network)
		{
			result = ApplicationServices.GetPathForRAMSAsset(projectRelativePath);
		}
		else if (ResourceCache.sInstance.sAssetBundleMode == ResourceCache.AssetBundleEditorModes.Local)
		{
			result = GetLocalABPathForBuildTarget() + "/" + assetBundleName;
		}
		// The event carries the project-relative path, not the full one.
		if (string.IsNullOrEmpty(result))
		{
			FailedToGetRamsPathEvent?.Invoke(projectRelativePath);
		}
		// A bundle not found (not on disk) answers an empty path, which no lookup holds.
		return result ?? string.Empty;
	}

	private void UpdateAssetBundleLoadingStatus(string assetBundleName, bool status)
	{
		// Indexer assignment adds the entry when it is absent and overwrites it otherwise.
		_AssetBundleLoadingStatusDictionary[assetBundleName] = status;
	}

	private string GetLocalABPathForBuildTarget()
	{
		return null;
	}
}
