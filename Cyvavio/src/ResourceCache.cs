/*
 * Loads Unity assets by string key from a manifest, choosing among entries that share a key by the
 * current theme and skin, and keeps a reference count on each entry so unused assets can be
 * unloaded later. Awake publishes the static instance and starts the Initialize coroutine, which
 * reads the manifest from an asset bundle and fills the case-insensitive key dictionary; until
 * that happens every lookup misses, and loads fall back to the not-found placeholder. LoadAsset
 * and LoadAssetAsync raise RefCount and pass the actual loading to ResourceRequestHandler.
 * ReleaseReferenceForAsset lowers the count, and UnloadUnusedAssets or the low-memory handler
 * later unloads entries whose count has reached zero.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ResourceCache : MonoBehaviour {
  public readonly static string kAssetBundleModeEditorKey = "asset_bundle_mode";

public enum AssetBundleEditorModes { 
    Simulation,
    Local,
    Network
  }

/// <summary>
/// Climbs up from the Assets folder: GetParent gives the project folder, then two more Parent steps
/// follow; for a dataPath of /a/b/c/Assets the result is /a/build/asset-bundles.
/// </summary>
public static string kEditorAssetBundlePath { get {
      return Directory.GetParent(Application.dataPath).Parent.Parent.FullName + "/build/asset-bundles"; 
    } 
  }

  /// <summary>
  /// Uses the same three-level climb as kEditorAssetBundlePath, ending at
  /// build/commander-chapter-map.txt.
  /// </summary>
  public static string kEditorCommanderChapterPath { get {
     return Directory.GetParent(Application.dataPath).Parent.Parent.FullName + "/build/commander-chapter-map.txt"; 
   } }

  public static string kRelativeCachePath { get { return "Assets/ResourceCache"; } }
  /// <summary>
  /// String.Replace swaps the Assets segment for Assets/ResourceCache, so /proj/Assets becomes
  /// /proj/Assets/ResourceCache.
  /// </summary>
  public static string kAbsoluteCachePath { get { return Application.dataPath.Replace("Assets", kRelativeCachePath); } }
  public static string kResourceManifestName { get { return "ResourceCacheManifest"; }}

  public static string kLoadingIconName { get { return "common/loading"; } }
  public static string kFileNotFoundInManifestPath { get { return "common/FileNotFoundInCacheManifest"; } }
  public static string kFileNotFoundOnDiskPath { get { return "common/FileNotFoundOnDisk"; } }
  /// <summary>
  /// These are the tag pairs GetArgsFromUserData looks for in an entry's UserData; each tagged
  /// section holds two numbers separated by '|'.
  /// </summary>
  public static string kSpritePivotStartKey { get { return "<pivot>"; } }
  public static string kSpritePivotEndKey { get { return "</pivot>"; } }
  public static string kSpriteNativeSizeStartKey { get { return "<native-size>"; } }
  public static string kSpriteNativeSizeEndKey { get { return "</native-size>"; } }
  public static string kSpriteMaxSizeStartKey { get { return "<max-size>"; } }
  public static string kSpriteMaxSizeEndKey { get { return "</max-size>"; } }

  public delegate void ForceLoadBundleResponseEventHandler(bool success, Guid requestID);
  public delegate void ForceUnloadBundleResponseEventHandler(bool success, Guid requestID);
  public delegate void LoadAssetResponseEventHandler(UnityEngine.Object asset, Guid requestID);
  public delegate void LoadResourceObjectResponseEventHandler(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, Guid requestID);
  public delegate void UnloadAssetResponseEventHandler(bool success, Guid requestID);

  public delegate void FailedToLoadAssetEventHandler(string fileLocation, string resourceKey, ResourceRequestHandler.RequestType requestType);
  /// <summary>
  /// Raised with the entry's location, key and type when a load ends with a null asset, either from
  /// LoadAsset or from HandleResponse for asynchronous loads; nothing is raised when the key itself
  /// is missing.
  /// </summary>
  public event FailedToLoadAssetEventHandler FailedToLoadAssetEvent;
  
  private static ResourceCache _sInstance;
  
  private bool _IsInitialized;

  /// <summary>
  /// Holds callbacks of asynchronous loads still in flight, keyed by request ID; HandleResponse
  /// calls and removes an entry, and RemoveCallbackRequest drops one so that its response is
  /// ignored.
  /// </summary>
  private Dictionary<Guid, LoadAssetResponseEventHandler> _IDToCallbackDictionary = new Dictionary<Guid, LoadAssetResponseEventHandler>();
  private ResourceRequestHandler _ResourceRequestHandler;
  private ResourceCacheManifestScriptableObject _ResourceCacheManifest;
  /// <summary>
  /// Case-insensitive map from a key to every manifest entry sharing it; each list is created
  /// together with its first entry, so Value[0] always exists.
  /// </summary>
  private Dictionary<string, List<ResourceCacheManifestScriptableObject.ResourceObject>> _ResourceToKeyDictionary = new Dictionary<string, List<ResourceCacheManifestScriptableObject.ResourceObject>>(StringComparer.OrdinalIgnoreCase);
  /// <summary>
  /// Entries that have been loaded and can still be unloaded; only UnloadUnusedAssets and
  /// ForceUnloadAsset take entries out.
  /// </summary>
  private List<ResourceCacheManifestScriptableObject.ResourceObject> _LoadedObjectsList = new List<ResourceCacheManifestScriptableObject.ResourceObject>();
  /// <summary>
  /// Keys whose first entry has a PrefabCount of zero or more, sorted from highest to lowest count,
  /// rebuilt at the end of Initialize.
  /// </summary>
  private List<string> _ObjectKeysOrderedByPrefabCount = new List<string>();

  /// <summary>
  /// Set by every load and cleared by the first low-memory pass, so a second warning with no load
  /// in between escalates to releasing precached entries as well.
  /// </summary>
  private bool _HasLoadedAssetSinceLastUnload = false;

  public bool IsInitialized {
    get { return _IsInitialized; }
  }

  public static ResourceCache sInstance {
    get { return _sInstance; }
  }

  public ResourceCache.AssetBundleEditorModes sAssetBundleMode {
    get { return ResourceCache.AssetBundleEditorModes.Network; }
  }

  /// <summary>
  /// Sorts in descending order by the PrefabCount of each list's first entry, because y is compared
  /// to x: counts 3 and 7 end up ordered 7, 3.
  /// </summary>
  public class ResourceObjectComparer : IComparer<KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>>> {

    public int Compare(KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>> x, KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>> y) {
      return y.Value[0].PrefabCount.CompareTo(x.Value[0].PrefabCount);
    } 
  }

  //Initialize static instance reference
  void Awake() {      
    // The instance is published before the coroutine starts so other scripts can reach it at once,
    // but IsInitialized stays false until the manifest has been read; DontDestroyOnLoad keeps the
    // cache alive across scene loads.
    _sInstance = this;
    StartCoroutine(Initialize());
    DontDestroyOnLoad(this);
  }

  /// <summary>
  /// Synchronous load: resolves the key to the best-matching entry, counts a reference, and returns
  /// either the cached asset or one loaded by the worker for the entry's RequestType. A missing key
  /// returns the not-found placeholder from Resources and changes no count.
  /// </summary>
  public AssetType LoadAsset<AssetType>(string key, bool precache = false) where AssetType : UnityEngine.Object {
    ResourceCacheManifestScriptableObject.ResourceObject resourceObject = GetMatchingResourceObjectByKey(key);
    if (resourceObject == null) {
      if(!string.IsNullOrEmpty(key)) {
        DAS.Warn("ResourceCache.LoadAsset", "Failed to find a matching asset for this resource cache key: " + key);
      }
      else {
        DAS.Info("ResourceCache.LoadAsset", "Failed to find a matching asset for this resource cache key. Key is Null");
      }
      return Resources.Load<AssetType>(kFileNotFoundInManifestPath);
    }

    // The count goes up even if the load below fails, so every call needs a matching
    // ReleaseReferenceForAsset.
    resourceObject.RefCount++;
    
    // Listing the entry here makes it a candidate for UnloadUnusedAssets once its count falls to
    // zero or below.
    if (!_LoadedObjectsList.Contains(resourceObject)) {
      _LoadedObjectsList.Add(resourceObject);
    }

    if (resourceObject.Type == ResourceRequestHandler.RequestType.AssetBundleRAMS || resourceObject.Type == ResourceRequestHandler.RequestType.AssetBundleWWW) {
      if (sAssetBundleMode == AssetBundleEditorModes.Simulation) {
        resourceObject.Type = ResourceRequestHandler.RequestType.AssetBundleSimulation;
      }  
    }

    AssetType rtnAsset = null;

    if (resourceObject.Asset == null) {
      // The as cast yields null when the loaded object is not an AssetType, and that null is then
      // reported as a failed load.
      rtnAsset = _ResourceRequestHandler.MakeLoadRequest<AssetType>(resourceObject) as AssetType;
    }
    else {
      rtnAsset = resourceObject.Asset as AssetType;
    }

    if (rtnAsset == null && FailedToLoadAssetEvent != null) {
      FailedToLoadAssetEvent(resourceObject.FileLocation, resourceObject.Key, resourceObject.Type);
    }

    // Precache is only ever set to true here and is cleared by ReleasePrecachedAssets; a precached
    // entry survives UnloadUnusedAssets even with zero references.
    if (precache && resourceObject != null) {
      resourceObject.Precache = precache;
    }

    _HasLoadedAssetSinceLastUnload = true;

    return rtnAsset;
  }

  /// <summary>
  /// Asynchronous load: the callback runs at once when the key is missing or the asset is already
  /// loaded; otherwise it is stored under the request ID and called later from HandleResponse. The
  /// returned ID lets the caller cancel delivery through RemoveCallbackRequest.
  /// </summary>
  public Guid LoadAssetAsync<AssetType>(string key, LoadAssetResponseEventHandler responseCallback, Guid requestID = default(Guid)) where AssetType : UnityEngine.Object {
    // Guid.Empty is the default value, so callers that pass no ID get a fresh one, which is
    // returned so they can still cancel.
    if (requestID == Guid.Empty) {
      //No ID assigned create ID
      requestID = Guid.NewGuid();
      DAS.Debug(ToString() + ".LoadAsset", "Failed to assign request ID, ID: " + requestID + " is now assigned.");
    }

    ResourceCacheManifestScriptableObject.ResourceObject resourceObject = GetMatchingResourceObjectByKey(key);
    if (resourceObject == null) {
      DAS.Warn(ToString() + ".LoadAsset", "Failed to find a matching asset for this resource cache key: " + key);
      responseCallback(Resources.Load<AssetType>(kFileNotFoundInManifestPath), requestID);
      return requestID;
    }

    if (resourceObject.Type == ResourceRequestHandler.RequestType.AssetBundleRAMS || resourceObject.Type == ResourceRequestHandler.RequestType.AssetBundleWWW) {
      if (sAssetBundleMode == AssetBundleEditorModes.Simulation) {
        resourceObject.Type = ResourceRequestHandler.RequestType.AssetBundleSimulation;
      }  
    }

    if (resourceObject.Asset == null) {
      // Dictionary.Add throws if this request ID is already waiting, so each ID must be unique
      // among in-flight requests; the entry joins _LoadedObjectsList only when HandleResponse
      // runs.
      _IDToCallbackDictionary.Add(requestID, responseCallback);
      _ResourceRequestHandler.MakeLoadRequestAsync<AssetType>(resourceObject, requestID, HandleResponse);
    }
    else {
      responseCallback(resourceObject.Asset, requestID);
    }

    // The reference is counted even when the callback has already run or is later cancelled, so
    // each call still needs a release.
    resourceObject.RefCount++;

    _HasLoadedAssetSinceLastUnload = true;

    return requestID;
  }

  /// <summary>
  /// Only lowers the count, without clamping it; nothing is unloaded until UnloadUnusedAssets runs,
  /// and any entry at zero or below qualifies there.
  /// </summary>
  public void ReleaseReferenceForAsset(string key) {
    ResourceCacheManifestScriptableObject.ResourceObject resourceObject = GetMatchingResourceObjectByKey(key);

    if (resourceObject != null) {
      resourceObject.RefCount--;
    }  
  }

  public void UnloadUnusedAssets() {
    if (sAssetBundleMode == AssetBundleEditorModes.Simulation)
    {
      DAS.Debug(ToString() + ".UnloadUnusedAssets", "You are attempting to Unload assets while running in Simulation Mode. To use this feature you must turn off simulation mode.");
      return;
    }
  
    List<ResourceCacheManifestScriptableObject.ResourceObject> resourcesToKeep = new List<ResourceCacheManifestScriptableObject.ResourceObject>();

    // Unreferenced entries that are not precached are unloaded through the worker for their
    // RequestType. The rest are copied into a new list that replaces the old one, so no index
    // shifts during the loop.
    for (int i = 0; i < _LoadedObjectsList.Count; i++) {
      if (_LoadedObjectsList[i].RefCount <= 0 && !_LoadedObjectsList[i].Precache) {
        _ResourceRequestHandler.MakeUnloadRequest(_LoadedObjectsList[i]);
      }
      else {
        resourcesToKeep.Add(_LoadedObjectsList[i]);
      }
    }

    _LoadedObjectsList = resourcesToKeep;
  }

  /// <summary>
  /// Unloads whatever the reference count or Precache flag says: the count is reset to zero, and
  /// the entry leaves _LoadedObjectsList so a later UnloadUnusedAssets does not unload it again.
  /// </summary>
  public void ForceUnloadAsset(string key) {
    if (sAssetBundleMode == AssetBundleEditorModes.Simulation) {
      DAS.Debug(ToString() + ".ForceUnloadAsset", "You are attempting to Unload an asset while running in Simulation Mode. To use this feature you must turn off simulation mode.");
      return;
    }

    ResourceCacheManifestScriptableObject.ResourceObject resourceObject = GetMatchingResourceObjectByKey(key);
    if (resourceObject != null) {
      resourceObject.RefCount = 0;
      _LoadedObjectsList.Remove(resourceObject);
      _ResourceRequestHandler.MakeUnloadRequest(resourceObject);
    }
  }

  public void ForceLoadBundle(string assetBundleName, ForceLoadBundleResponseEventHandler responseCallback) {
    if (sAssetBundleMode == AssetBundleEditorModes.Simulation) {
      DAS.Debug(ToString() + ".ForceLoadBundle", "You are attempting to Force Load a bundle while running in Simulation Mode. To use this feature you must turn off simulation mode.");
      return;
    }

    // A fresh request ID is made for each call and passed to the AssetBundleRAMS worker together
    // with the callback.
    _ResourceRequestHandler.ForceLoadBundle(assetBundleName, Guid.NewGuid(), responseCallback);
  }

  public void ForceUnloadBundle(string assetBundleName) {
    if (sAssetBundleMode == AssetBundleEditorModes.Simulation) {
      DAS.Debug(ToString() + ".ForceUnloadBundle", "You are attempting to Force Unload a bundle while running in Simulation Mode. To use this feature you must turn off simulation mode.");
      return;
    }

    _ResourceRequestHandler.ForceUnloadBundle(assetBundleName, Guid.NewGuid());
  }

  public bool DoesResourceObjectExist(string resourceCacheKey) {
    return _ResourceToKeyDictionary.ContainsKey(resourceCacheKey);
  }

  public bool DoesResourceObjectExistsInCache(string resourceCacheKey) {
    // The key is checked first, so the lookup cannot return null here; the result is true only
    // when the chosen entry already holds its loaded asset.
    return _ResourceToKeyDictionary.ContainsKey(resourceCacheKey) && GetMatchingResourceObjectByKey(resourceCacheKey).Asset != null;
  }

  public bool DoesResourceObjectExistsOnDisk(string resourceCacheKey) {
    if (_ResourceToKeyDictionary.ContainsKey(resourceCacheKey)) {
      // The first path segment is taken as the project name, so key Hub/icons/star becomes
      // asset-bundles/hub; the asset counts as on disk when ApplicationServices resolves a
      // non-empty path for that bundle.
      string[] splitKey = resourceCacheKey.Split('/');
      string projectName = splitKey[0];
      string ramsKey = "asset-bundles/" + projectName.ToLower();

      string relativeDiskLocation = Cyvavio.ApplicationServices.GetPathForRAMSAsset(ramsKey);
      return !string.IsNullOrEmpty(relativeDiskLocation);
    }
    return false;
  }

  /// <summary>
  /// Dictionary.Add throws if the key already exists, so this can only introduce new keys. Keys
  /// match whatever their case.
  /// </summary>
  public void AddResourceObjectToManifest(ResourceCacheManifestScriptableObject.ResourceObject resourceObj) {
    // Appended to the manifest's asset list first and then given a one-entry list, so
    // GetMatchingResourceObjectByKey returns it directly without variant matching.
    _ResourceCacheManifest.Assets.Add(resourceObj);
    List<ResourceCacheManifestScriptableObject.ResourceObject> resourceList = new List<ResourceCacheManifestScriptableObject.ResourceObject>();
    resourceList.Add(resourceObj);
    _ResourceToKeyDictionary.Add(resourceObj.Key, resourceList);
  }

  /// <summary>
  /// After this call, HandleResponse finds no callback for the ID and only logs the response.
  /// </summary>
  public void RemoveCallbackRequest(Guid requestID) {
    _IDToCallbackDictionary.Remove(requestID);
  }

  /// <summary>
  /// Reads the pivot as two floats from the UserData of the best-matching entry. It returns null
  /// when the key is null or unknown, UserData is null, the tag is missing, or either value fails
  /// to parse. GetSpriteNativeSize and GetSpriteMaxNativeSize follow the same steps with their own
  /// tags.
  /// </summary>
  public Vector2? GetSpritePivot(string resourceCacheKey) {
    if (resourceCacheKey != null && _ResourceToKeyDictionary.ContainsKey(resourceCacheKey)) {
      if (GetMatchingResourceObjectByKey(resourceCacheKey).UserData != null) {
        string[] args = GetArgsFromUserData(GetMatchingResourceObjectByKey(resourceCacheKey).UserData, kSpritePivotStartKey, kSpritePivotEndKey);

        // Exactly two parts are required: a missing tag yields one empty string, and extra '|'
        // separators yield more than two parts.
        if (args != null && args.Length == 2) {
          float x = 0;
          float y = 0;

          if (float.TryParse(args[0], out x)
           && float.TryParse(args[1], out y)) {
            return new Vector2(x, y);
          }
        }
      }
    }
    return null;
  }

  public Vector2? GetSpriteNativeSize(string resourceCacheKey) {
    if (resourceCacheKey != null && _ResourceToKeyDictionary.ContainsKey(resourceCacheKey)) {
      if (GetMatchingResourceObjectByKey(resourceCacheKey).UserData != null) {
        string[] args = GetArgsFromUserData(GetMatchingResourceObjectByKey(resourceCacheKey).UserData, kSpriteNativeSizeStartKey, kSpriteNativeSizeEndKey);

        if (args != null && args.Length == 2) {
          float x = 0;
          float y = 0;

          if (float.TryParse(args[0], out x)
           && float.TryParse(args[1], out y)) {
            return new Vector2(x, y);
          }
        }
      }
    }
    return null;
  }

  public Vector2? GetSpriteMaxNativeSize(string resourceCacheKey) {
    if (resourceCacheKey != null && _ResourceToKeyDictionary.ContainsKey(resourceCacheKey)) {
      if (GetMatchingResourceObjectByKey(resourceCacheKey).UserData != null) {
        string[] args = GetArgsFromUserData(GetMatchingResourceObjectByKey(resourceCacheKey).UserData, kSpriteMaxSizeStartKey, kSpriteMaxSizeEndKey);

        if (args != null && args.Length == 2) {
          float x = 0;
          float y = 0;

          if (float.TryParse(args[0], out x)
           && float.TryParse(args[1], out y)) {
            return new Vector2(x, y);
          }
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Returns the RamsProjectName of the best-matching entry, or null for a null or unknown key.
  /// </summary>
  public string GetRamsProjectDependancyFromKey(string resourceCacheKey) {
    if (resourceCacheKey != null && _ResourceToKeyDictionary.ContainsKey(resourceCacheKey)) {
      return GetMatchingResourceObjectByKey(resourceCacheKey).RamsProjectName;
    }
    return null;
  }

  public bool IsResourceKeyProjectDependancyDownloaded(string resourceCacheKey) {
    string projectName = GetRamsProjectDependancyFromKey(resourceCacheKey);
    return Cyvavio.ApplicationServices.AssetService.IsPojectReadyToUse(projectName);
  }

  /// <summary>
  /// Workers call this when an asynchronous load ends. The caller's callback receives whatever
  /// Asset the worker left on the entry, even null, and its dictionary entry is removed afterwards.
  /// </summary>
  private void HandleResponse(ResourceCacheManifestScriptableObject.ResourceObject resourceObject, Guid requestID) {
    if (_IDToCallbackDictionary.ContainsKey(requestID)) {
      _IDToCallbackDictionary[requestID](resourceObject.Asset, requestID);
      _IDToCallbackDictionary.Remove(requestID);

      // The entry is added only once, even when several requests for it complete, so
      // UnloadUnusedAssets never unloads it twice.
      if (!_LoadedObjectsList.Contains(resourceObject)) {
        _LoadedObjectsList.Add(resourceObject);
      }

      if (resourceObject.Asset == null && FailedToLoadAssetEvent != null) {
        FailedToLoadAssetEvent(resourceObject.FileLocation, resourceObject.Key, resourceObject.Type);
      }
    }
    else {
      DAS.Info(ToString() + ".HandleResponse", "RequestID: " + requestID + " ignored due to requesting object being destroyed!");
    }
  }

  /// <summary>
  /// Builds the variant names for the current look: the lowercased theme ID, plus the skin ID
  /// unless its lowercase form is "default".
  /// </summary>
  private List<string> GetVariants() {
    List<string> variants = new List<string>();

    variants.Add(Cyvavio.Core.UI.Components.ThemesJson.GetCurrentTheme().Id.ToLower());

    if (Cyvavio.Core.UI.Components.ThemesJson.GetCurrentThemeSkin().Id.ToLower() != "default") {
      variants.Add(Cyvavio.Core.UI.Components.ThemesJson.GetCurrentThemeSkin().Id);
    }

    return variants;
  }

  /// <summary>
  /// Coroutine started by Awake. It hooks the low-memory callback, creates the request handler,
  /// loads the manifest asset bundle, groups the manifest's entries by key, and ranks keys by
  /// PrefabCount. Yielding on the WWW spreads this over frames, so callers should check
  /// IsInitialized before relying on lookups.
  /// </summary>
  private IEnumerator Initialize() {
    Application.lowMemory += OnLowMemory;
    
    _ResourceRequestHandler = new ResourceRequestHandler();

    //Do not load resource cache when in simulation mode.
    if (sAssetBundleMode != AssetBundleEditorModes.Simulation) {
      // The bundle name is the manifest name in lower case; ApplicationServices resolves it to a
      // path, which is opened as a local file URL.
      WWW www = new WWW("file://" + Cyvavio.ApplicationServices.GetPathForRAMSAsset("asset-bundles/" + kResourceManifestName.ToLower()));
      yield return www;

      if (www != null && www.assetBundle != null) {
        _ResourceCacheManifest = www.assetBundle.LoadAsset(kResourceManifestName) as ResourceCacheManifestScriptableObject;
      }
    }

    // If the bundle was not found the manifest stays null and the dictionary stays empty, so every
    // later key lookup fails.
    if (_ResourceCacheManifest != null) {
      //Create dictionary
      for (int i = 0; i <_ResourceCacheManifest.Assets.Count; i++) {
        // Entries sharing a key are collected in one list as variants; because the dictionary
        // ignores case, keys that differ only in case land in the same list.
        if(_ResourceToKeyDictionary.ContainsKey(_ResourceCacheManifest.Assets[i].Key)) {
          _ResourceToKeyDictionary[_ResourceCacheManifest.Assets[i].Key].Add(_ResourceCacheManifest.Assets[i]);
        }
        else {
          _ResourceToKeyDictionary.Add(_ResourceCacheManifest.Assets[i].Key, new List<ResourceCacheManifestScriptableObject.ResourceObject>());
          _ResourceToKeyDictionary[_ResourceCacheManifest.Assets[i].Key].Add(_ResourceCacheManifest.Assets[i]);
        }
      }
      // Set only when the manifest has loaded; the PrefabCount ranking below runs either way and
      // is empty without a manifest.
      _IsInitialized = true;
    }
    else {
      DAS.Warn(this + ".Initialize", "ResourceCacheManifest AssetBundle could not be found in RAMS manifest");
    }

    //Create PrefabCount Asset Keys to ignore when precaching
    int invalidCount = -1;
    int firstElement = 0;
    List<KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>>> onlyImageKeys = new List<KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>>>();

    foreach (KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>> resourceObj in _ResourceToKeyDictionary) {
      // A PrefabCount of -1 leaves a key out, and only the first entry of each list decides. For
      // counts -1, 2 and 5, the ranking ends up as the keys with 5, then 2.
      if (resourceObj.Value[firstElement].PrefabCount > invalidCount) {
        onlyImageKeys.Add(resourceObj);
      }
    }
    
    onlyImageKeys.Sort(new ResourceObjectComparer());

    _ObjectKeysOrderedByPrefabCount.Clear();
    foreach (KeyValuePair<string, List<ResourceCacheManifestScriptableObject.ResourceObject>> resourceObj in onlyImageKeys) {
      _ObjectKeysOrderedByPrefabCount.Add(resourceObj.Key);
    }  

    DAS.Info("SystemInfo.systemMemorySize: ", SystemInfo.systemMemorySize.ToString());
    yield return null;
  }

  /// <summary>
  /// Returns null for a null or unknown key. A key with a single entry returns it directly;
  /// otherwise the entry sharing the most names with GetVariants wins, and on ties the earliest one
  /// wins.
  /// </summary>
  private ResourceCacheManifestScriptableObject.ResourceObject GetMatchingResourceObjectByKey(string key) {
    if (key == null) {
      return null;
    }

    key = key.ToLower();

    List<string> variants = GetVariants();

    if (_ResourceToKeyDictionary.ContainsKey(key)) {
      List<ResourceCacheManifestScriptableObject.ResourceObject> resourceObjectList = _ResourceToKeyDictionary[key];
      int highestMatchingVariations = -1;
      ResourceCacheManifestScriptableObject.ResourceObject matchedResourceObject = null;

      if (resourceObjectList.Count == 1) {
        return resourceObjectList[0];
      }

      // Starting at -1 means the first entry always matches, since an intersection count is at
      // least 0. With variants [dark], entries [], [dark] and [dark] score 0, 1 and 1, so the
      // second entry is chosen.
      for (int i = 0; i < resourceObjectList.Count; i++) {
        if (resourceObjectList[i].Variants.Intersect(variants).Count() > highestMatchingVariations) {
          matchedResourceObject = resourceObjectList[i];
          highestMatchingVariations = resourceObjectList[i].Variants.Intersect(variants).Count();
        }
      }

      return matchedResourceObject;
    }

    DAS.Debug(this + ".GetMatchingResourceObjectByKey", "Failed to find key: " + key);
    return null;
  }

  /// <summary>
  /// Returns the '|'-separated parts between a startKey and the next endKey. For
  /// &lt;pivot&gt;0.5|1&lt;/pivot&gt; with the pivot tags, splitting on &lt;pivot&gt; leaves
  /// 0.5|1&lt;/pivot&gt;, splitting on &lt;/pivot&gt; leaves 0.5|1, and the result is [0.5, 1].
  /// </summary>
  public static string[] GetArgsFromUserData(string combinedArgs, string startKey, string endKey) {
      string[] splitArgs = combinedArgs.Split(new string[] { startKey }, StringSplitOptions.RemoveEmptyEntries);

      string userStr = string.Empty;
      for (int i = 0; i < splitArgs.Length; i++) {
        if (splitArgs[i].Contains(endKey)) {
          userStr = splitArgs[i].Split(new string[] { endKey }, StringSplitOptions.RemoveEmptyEntries)[0];
          break;
        }
      }
      // With no matching section userStr stays empty, so the result is a single empty string,
      // which the pivot and size getters reject.
      splitArgs = userStr.Split("|".ToCharArray());
    return splitArgs;
  }

  /// <summary>
  /// Clears the flag only on entries in _LoadedObjectsList, which makes them eligible for the next
  /// UnloadUnusedAssets.
  /// </summary>
  private void ReleasePrecachedAssets() {
    for (int i = 0; i < _LoadedObjectsList.Count; i++) {
      _LoadedObjectsList[i].Precache = false;
    }
  }

  /// <summary>
  /// Registered in Initialize. The first warning after a load runs a normal unload and clears the
  /// load flag. A second warning with no load in between also strips the Precache flags before
  /// unloading, and the log labels that case Agressive.
  /// </summary>
  private void OnLowMemory() {
    DAS.Warn("ResourceCache.OnLowMemory: ResourceCache has recieved low memory warning attmepting to free memory.", !_HasLoadedAssetSinceLastUnload ? "Agressive" : "Normal");
    
    if (_HasLoadedAssetSinceLastUnload) {
      //If we havnt unloaded assets since last load.

      //1. Attempt to release any unused resources
      UnloadUnusedAssets();
      _HasLoadedAssetSinceLastUnload = false;
    }
    else {
      //2. Release all precached resources and free those
      ReleasePrecachedAssets();
      UnloadUnusedAssets();
    }
  }
}
