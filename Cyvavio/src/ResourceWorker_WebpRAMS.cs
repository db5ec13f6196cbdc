/*
 * Decodes WebP image files through the native TextureServices call into native textures, which
 * Unity wraps as external Texture2D objects and, when asked, as Sprites. The asynchronous entry
 * point runs the same synchronous decode inside a coroutine, and unload destroys the texture that
 * was created.
 */
using UnityEngine;

public class ResourceWorker_WebpRAMS : ResourceWorker
{
	public ResourceWorker_WebpRAMS(ResourceRequestHandler.RequestType type)
	{
		_Type = type;
	}

	public ResourceWorker_WebpRAMS()
	{
	}

	public override void HandleLoadRequestAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		ResourceCache.sInstance.StartCoroutine(LoadAsync(resourceObject, requestID, assetType, responseCallback));
	}

	public override Object HandleLoadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Type assetType)
	{
		if (assetType == typeof(Sprite))
		{
			// The file path is FileLocation, a slash, the Key and the suffix .png.webp; for
			// example, FileLocation cache and Key icon give cache/icon.png.webp.
			string filePath = resourceObject.FileLocation + "/" + resourceObject.Key + ".png" + ".webp";
			int width, height, format, numMipmaps;
			var ptrImage = TextureServices.CreateOpenGLTextureFromWEBP(filePath, 4, out width, out height, out numMipmaps, out format);
			// A zero pointer means no texture came back, so Asset is left as it was and then
			// returned.
			if (ptrImage != System.IntPtr.Zero)
			{
				// The texture wraps the native handle rather than copying pixels, takes its format
				// from the decoder's integer, and has no mipmaps.
				Texture2D texture2D = Texture2D.CreateExternalTexture(width, height, (TextureFormat)format, mipmap: false, linear: false, ptrImage);
				Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.one * 0.5f, 100f);
				resourceObject.Asset = sprite;
			}
		}
		else if (assetType == typeof(Texture) || assetType == typeof(Texture2D))
		{
			string filePath2 = resourceObject.FileLocation + "/" + resourceObject.Key + ".png" + ".webp";
			int width2, height2, format2, numMipmaps2;
			var ptrImage2 = TextureServices.CreateOpenGLTextureFromWEBP(filePath2, 4, out width2, out height2, out numMipmaps2, out format2);
			if (ptrImage2 != System.IntPtr.Zero)
			{
				Texture2D texture2D2 = Texture2D.CreateExternalTexture(width2, height2, (TextureFormat)format2, mipmap: false, linear: false, ptrImage2);
				resourceObject.Asset = texture2D2;
			}
		}
		else
		{
			DAS.Warn(this + ".HandleLoadRequest", "Failed to load asset of type: " + assetType.ToString() + " because loading of that type is not supported in Unity.");
		}
		return resourceObject.Asset;
	}

	public override void HandleUnloadRequest(ResourceCacheManifestScriptableObject.ResourceObject resourceObject)
	{
		if (resourceObject.Asset != null)
		{
			if (resourceObject.Asset.GetType() == typeof(Texture) || resourceObject.Asset.GetType() == typeof(Texture2D))
			{
				Object.Destroy(resourceObject.Asset);
			}
			else
			{
				// Any asset other than a plain Texture or Texture2D is cast to Sprite here, so an
				// asset of another type would throw.
				Object.Destroy(((Sprite)resourceObject.Asset).texture);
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

	private System.Collections.IEnumerator LoadAsync(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, System.Guid requestID, System.Type assetType, ResourceCache.LoadResourceObjectResponseEventHandler responseCallback)
	{
		// The decode runs before the first yield, so it and the callback both complete inside
		// StartCoroutine, in the same frame as the request.
		HandleLoadRequest(resourceObject, assetType);
		responseCallback(resourceObject, requestID);
		yield break;
	}
}
