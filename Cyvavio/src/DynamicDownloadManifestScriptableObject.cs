/*
 * Holds an ordered list of project entries, each a project name with an optional chapter index,
 * and serves one shared copy loaded from an asset bundle. The Instance getter loads that bundle
 * only when a ResourceCache exists and its bundle mode is not Local, then renames each entry for
 * the current SKU. The two lookups scan the list and return the first matching position, or -1
 * when nothing matches.
 */
using System.Collections.Generic;
using Cyvavio;
using UnityEngine;

public class DynamicDownloadManifestScriptableObject : ScriptableObject
{
	[System.Serializable]
	public class ManifestObject
	{
		public string ProjectName;

		/// <summary>
		/// -1 marks an entry tied to no chapter.
		/// </summary>
		public int AssociatedChapterIndex = -1;
	}

	private static DynamicDownloadManifestScriptableObject _Instance;

	public List<ManifestObject> ProjectsToDisplayAndOrder = new List<ManifestObject>();

	public static string kDynamicDownloadManifestName => "DynamicDownloadManifest";

	public static DynamicDownloadManifestScriptableObject Instance
	{
		get
		{
			// While _Instance stays null, each access tries the load again; once it is set, the
			// renaming below never runs again.
			if (_Instance == null && ResourceCache.sInstance != null)
			{
				if (ResourceCache.sInstance.sAssetBundleMode != ResourceCache.AssetBundleEditorModes.Local)
				{
					AssetBundle dynamicDataManifestAB = AssetBundle.LoadFromFile(ApplicationServices.GetPathForRAMSAsset(ApplicationServices.Sku, "asset-bundles/" + kDynamicDownloadManifestName.ToLower()));
					if (dynamicDataManifestAB != null)
					{
						_Instance = (DynamicDownloadManifestScriptableObject)dynamicDataManifestAB.LoadAsset(kDynamicDownloadManifestName);
					}
				}
				string prefix = ApplicationServices.SkuAbbrev + "-chapter-";
				for (int i = 0; _Instance != null && i < _Instance.ProjectsToDisplayAndOrder.Count; i++)
				{
					// For example, with a SkuAbbrev of xy, od-chapter-2 becomes xy-chapter-2.
					string tmpProjName = _Instance.ProjectsToDisplayAndOrder[i].ProjectName.Replace("od-chapter-", prefix);
					_Instance.ProjectsToDisplayAndOrder[i].ProjectName = tmpProjName;
				}
			}
			return _Instance;
		}
	}

	public int GetProjectIndexFromProjectName(string projectName)
	{
		for (int i = 0; i < ProjectsToDisplayAndOrder.Count; i++)
		{
			if (ProjectsToDisplayAndOrder[i].ProjectName == projectName)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetProjectIndexFromChapterIndex(int index)
	{
		for (int i = 0; i < ProjectsToDisplayAndOrder.Count; i++)
		{
			if (ProjectsToDisplayAndOrder[i].AssociatedChapterIndex == index)
			{
				return i;
			}
		}
		return -1;
	}
}
