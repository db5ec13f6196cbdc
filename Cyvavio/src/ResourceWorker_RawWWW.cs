/*
 * Loads textures, sprites and audio clips from raw files, either from the disk path in
 * FileLocation or, when no file is there, from the Key used as a URL. The synchronous path handles
 * only images already on disk and decodes their bytes in place. The coroutine path goes through
 * WWW and hands the result to responseCallback. Unload destroys whatever was created and resets
 * the entry's reference count.
 */
using System.IO;
using UnityEngine;

public class ResourceWorker_RawWWW : ResourceWorker
{
	public ResourceWorker_RawWWW(ResourceRequestHandler.RequestType type)
	{
		_Type = type;
	}

	public ResourceWorker_RawWWW()
	{
	}

	public override void HandleLoadRequestAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		// The existence check decides once, before the coroutine starts, whether it reads from
		// disk or from the network.
		if (File.Exists(resourceObject.FileLocation))
		{
			ResourceCache.sInstance.StartCoroutine(LoadAsync(resourceObject, requestID, assetType, responseCallback, onDisk: true));
		}
		else
		{
			ResourceCache.sInstance.StartCoroutine(LoadAsync(resourceObject, requestID, assetType, responseCallback, onDisk: false));
		}
	}

	public override Object HandleLoadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Type assetType)
	{
		if (File.Exists(resourceObject.FileLocation))
		{
			if (assetType == typeof(Sprite))
			{
				// The 2x2 size is only a starting point, because LoadImage resizes the texture to
				// the decoded image.
				Texture2D texture2D = new Texture2D(2, 2, TextureFormat.ARGB32, mipChain: false);
				texture2D.LoadImage(File.ReadAllBytes(resourceObject.FileLocation));
				// The pivot sits at the centre at 100 pixels per world unit, so a 256x128 image
				// gives a sprite 2.56 by 1.28 units.
				Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.one * 0.5f, 100f);
				resourceObject.Asset = sprite;
			}
			else if (assetType == typeof(Texture) || assetType == typeof(Texture2D))
			{
				Texture2D texture2D2 = new Texture2D(2, 2, TextureFormat.ARGB32, mipChain: false);
				texture2D2.LoadImage(File.ReadAllBytes(resourceObject.FileLocation));
				resourceObject.Asset = texture2D2;
			}
			else
			{
				DAS.Warn(this + ".HandleLoadRequest", "Failed to load asset of type: " + assetType.ToString() + " because loading of that type is not supported in Unity.");
			}
		}
		// With no file on disk, or with an unsupported type, nothing is loaded and whatever Asset
		// already held is returned.
		return resourceObject.Asset;
	}

	public override void HandleUnloadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		if (resourceObject.Asset != null)
		{
			// Plain textures and other assets such as an AudioClip from LoadAsync are destroyed
			// directly; a Sprite has its texture destroyed.
			if (resourceObject.Asset.GetType() == typeof(Texture) || resourceObject.Asset.GetType() == typeof(Texture2D))
			{
				Object.Destroy(resourceObject.Asset);
			}
			else if (resourceObject.Asset is Sprite)
			{
				Object.Destroy(((Sprite)resourceObject.Asset).texture);
			}
			else
			{
				Object.Destroy(resourceObject.Asset);
			}
			resourceObject.Asset = null;
		}
		if (resourceObject.RefCount != 0)
		{
			resourceObject.RefCount = 0;
			DAS.Warn(this + ".HandleUnloadRequest", "Resource: " + resourceObject.Key + " was unloaded with a non 0 ref count!");
		}
		DAS.Debug(this + ".HandleUnloadRequest", "File unloaded: " + resourceObject.FileLocation + " from a WWW API");
	}

	private System.Collections.IEnumerator LoadAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback, bool onDisk)
	{
		// Off disk, the Key itself is the address that gets fetched.
		string filePath = resourceObject.Key;
		if (onDisk)
		{
			filePath = "file://" + resourceObject.FileLocation;
		}
		WWW loadRequest = new WWW(filePath);
		yield return loadRequest;
		if (assetType == typeof(Sprite))
		{
			Texture2D texture = loadRequest.texture;
			Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f, 100f);
			resourceObject.Asset = sprite;
		}
		else if (assetType == typeof(Texture) || assetType == typeof(Texture2D))
		{
			resourceObject.Asset = loadRequest.texture;
		}
		else if (assetType == typeof(AudioClip))
		{
			resourceObject.Asset = loadRequest.GetAudioClip();
		}
		else
		{
			DAS.Warn(this + ".LoadAsync", "Failed to load asset of type: " + assetType.ToString() + " because loading of that type is not supported in Unity.");
		}
		// Disposed only after the texture or clip has been taken out of it.
		loadRequest.Dispose();
		// Invoked without a null check, so responseCallback must be supplied here.
		responseCallback(resourceObject, requestID);
	}
}
