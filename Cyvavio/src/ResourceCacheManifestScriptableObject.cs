/*
 * Describes each resource the cache can serve: where it is found (Key, Variants, request type,
 * file location) and its runtime state (loaded bundle, asset and reference count), which the
 * resource workers read and write.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceCacheManifestScriptableObject : ScriptableObject
{
	[System.Serializable]
	public class ResourceObject
	{
		public string Key = string.Empty;

		public List<string> Variants = new List<string>();

		public ResourceRequestHandler.RequestType Type;

		public string FileLocation = string.Empty;

		public AssetBundle AssetBundle;

		public Object Asset;

		public int RefCount;

		public string UserData;

		public string RamsProjectName;

		public bool Precache;

		public int PrefabCount;

		/// <summary>
		/// A new entry starts with no bundle or asset loaded, a zero reference count and Precache
		/// off.
		/// </summary>
		public ResourceObject(string key, List<string> variants, ResourceRequestHandler.RequestType type, string fileLocation, string userData, string ramsProjectName, int prefabCount)
		{
			Key = key;
			Variants = variants;
			Type = type;
			FileLocation = fileLocation;
			AssetBundle = null;
			Asset = null;
			RefCount = 0;
			UserData = userData;
			RamsProjectName = ramsProjectName;
			Precache = false;
			PrefabCount = prefabCount;
		}
	}

	public List<ResourceObject> Assets = new List<ResourceObject>();
}
