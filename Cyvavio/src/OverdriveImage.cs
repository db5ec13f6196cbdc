using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Components;



/// <summary>
/// This is a scaleable, square, image container
/// </summary>
public class OverdriveImage : CyvavioImage
{
    /// <summary>
    /// When true and the atlas child is active, Update builds outline objects for the parent
    /// bounds, max atlas size, child bounds and parent pivot; when false they are destroyed every
    /// frame.
    /// </summary>
    public static bool sShowDebugView = false; //Shows an outline around merged images and red outline for the merge image.
    /// <summary>
    /// Reads and writes go to the child Image while it is active, because in the pivot case this
    /// image only shows a transparent sprite and the child draws the real one.
    /// </summary>
    public override Material material
    {//This override is too keep the CyvavioImage clone's colors and alpha updated even as it's being set to the main image
        get
        {
            if (_ChildContainer != null && _ChildContainer.activeInHierarchy)
            {
                return _ChildContainer.GetComponent<Image>().material;
            }

            return base.material;
        }
        set
        {
            if (_ChildContainer != null && _ChildContainer.activeInHierarchy)
            {
                _ChildContainer.GetComponent<Image>().material = value;
            }
            else
            {
                base.material = value;
            }
        }
    }

    /// <summary>
    /// Identifies the newest async request; AssetRequestResponse drops any response whose id
    /// differs, so a slow earlier load cannot overwrite a newer one.
    /// </summary>
    private Guid _CurrentRequestID = Guid.Empty;
    private string _CurrentResourceCacheKey = null;
    private string _CurrentPlaceholderCacheKey = null;
    /// <summary>
    /// Update releases the cache reference when the sprite goes null, but only once this is true,
    /// so the loading period, when no sprite is set yet, does not drop the reference early.
    /// </summary>
    private bool _SpriteHasBeenSet = false; //We lock ref count removal until we've set the sprite once.
    private GameObject _ChildContainer = null; //This is used as a child of this parent element for the atlas case
    private GameObject _ParentOutline = null;
    private GameObject _MaxSizeOutline = null;
    private GameObject _ChildOutline = null;
    private GameObject _ParentPivot = null;
    private bool _ShowingPlaceholder = false;
    private bool _LastRequestFromWeb = false;
    [SerializeField]
    private GameObject _LoadingOverrideRootObj; //This may be a child spinner or the like to be show inplace of the loading sprite.
    public bool Static = false; //This is used to lock the sprite to the editor value in case it is changed in code (mainly because of a bug in unity where the sprite will not get updated properly to replace the one from the atlas).
    public bool SpriteHasBeenChangedInEditor = false; //This tells us we've got a viable sprite and that we don't need to wait for the load to complete to use in one of our functions
    public new Sprite sprite {
        get { return base.sprite; }
        set { base.sprite = value; }
    }
    public new Sprite overrideSprite {
        get { return base.overrideSprite; }
        set { base.sprite = value; Debug.Log("CyvavioImage.overrideSprite is deprecated, use CyvavioImage.SetSpriteFromKey instead!"); }
    }
    /// <summary>
    /// Holds the key requested while inactive, or the key released in OnDisable, so OnEnable can
    /// repeat the request.
    /// </summary>
    public string CachedKeyForDisabled = null; //Used when something is disabled when it's trying to set the sprite from key
    public string CachedPlaceholderKeyForDisabled = null;
    public bool PivotLocked = false;

    /// <summary>
    /// Shows the loading sprite (or the override object) at once and finishes in
    /// AssetRequestResponse. A repeat of the current key does nothing; while inactive the key is
    /// only cached for OnEnable.
    /// </summary>
    public void SetSpriteFromKeyAsync(string resourceKey, string loadingIconResourceKey = "common/loading")
    {
        _LastRequestFromWeb = false;
        if (this.gameObject.activeInHierarchy)
        {
            if (resourceKey != _CurrentResourceCacheKey)
            {
                // Set the mask to the loading sprite until the requested sprite is loaded
                if(_LoadingOverrideRootObj == null)
                    SetSprite(ResourceCache.sInstance.LoadAsset<Sprite>(loadingIconResourceKey), loadingIconResourceKey);
                else
                    UpdateLoadingImageOverrideVisibility(true);

                // The old key's reference is released before the new key replaces it, so each key
                // holds at most one reference from this image.
                if (!string.IsNullOrEmpty(_CurrentResourceCacheKey))
                {
                    ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
                }

                // A fresh id is made before the request so responses for the replaced key are
                // ignored.
                _CurrentRequestID = Guid.NewGuid();
                _CurrentResourceCacheKey = resourceKey;
                ResourceCache.sInstance.LoadAssetAsync<Sprite>(resourceKey, AssetRequestResponse, _CurrentRequestID);
                DAS.Debug(this.ToString() + ".SetSpriteAsync", "Made an asset request for key: " + resourceKey + " and id: " + _CurrentRequestID);
            }
        }
        else
        {
            CachedKeyForDisabled = resourceKey;
        }
    }

    /// <summary>
    /// Synchronous load: shows the sprite now, or the placeholder (or the file-not-found sprite) if
    /// it is not yet available; Update later swaps in the real sprite once it has downloaded.
    /// </summary>
    public void SetSpriteFromKey(string resourceKey, string placeholderResourceKey = null)
    {
        _LastRequestFromWeb = false;
        if (this.gameObject.activeInHierarchy)
        {
            if (resourceKey != _CurrentResourceCacheKey)
            {
                if (!string.IsNullOrEmpty(_CurrentResourceCacheKey))
                {
                    ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
                }

                _CurrentRequestID = Guid.NewGuid();
                _CurrentResourceCacheKey = resourceKey;
                MakeLoadRequest(resourceKey, placeholderResourceKey);
            }
        }
        else
        {
            CachedKeyForDisabled = resourceKey;
            CachedPlaceholderKeyForDisabled = placeholderResourceKey;
        }

        Static = false; //Always unlock the sprite when used from code
    }
    /// <summary>
    /// Unlike the key and disk paths, this runs even while inactive, and the url itself is the
    /// cache key. Empty urls are ignored and leave the current sprite.
    /// </summary>
    public void SetSpriteFromWeb(string url, string loadingIconResourceKey = "common/loading")
    {
        //Ignore sets from empty url
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        _LastRequestFromWeb = true;
        string resourceKey = url;//really we should consider storing a small guid version of the resource here
        if (resourceKey != _CurrentResourceCacheKey)
        {
            // Set the mask to the loading sprite until the requested sprite is loaded
            if(_LoadingOverrideRootObj == null)
                SetSprite(ResourceCache.sInstance.LoadAsset<Sprite>(loadingIconResourceKey), loadingIconResourceKey);
            else
                UpdateLoadingImageOverrideVisibility(true);

            if (!string.IsNullOrEmpty(_CurrentResourceCacheKey))
            {
                ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
            }

            _CurrentRequestID = Guid.NewGuid();
            _CurrentResourceCacheKey = resourceKey;

            //Make sure there is any entry for this url in resource cache
            if (!ResourceCache.sInstance.DoesResourceObjectExist(resourceKey))
            {
                string networkDependantCacheLocation = Cyvavio.DriveEngine.Platform.GetCachesPathForResource(FileUtil.IMAGE_CACHE_DIRECTORY + "/" + FileUtil.GetLastSegmentOfUrl(url));
                var resourceObject = new ResourceCacheManifestScriptableObject.ResourceObject(resourceKey, null, ResourceRequestHandler.RequestType.RawWWW, networkDependantCacheLocation, null, null, 0);
                ResourceCache.sInstance.AddResourceObjectToManifest(resourceObject);
            }

            ResourceCache.sInstance.LoadAssetAsync<Sprite>(resourceKey, AssetRequestResponse, _CurrentRequestID);
            DAS.Debug(this.ToString() + ".SetSpriteFromWeb", "Made an asset request for key: " + resourceKey + " and id: " + _CurrentRequestID);
        }
    }
    /// <summary>
    /// The manifest entry is added even while inactive, so the later request from OnEnable finds
    /// it.
    /// </summary>
    public void SetSpriteFromDisk(string path, string placeholderResourceKey = null)
    {
        string resourceKey = path;

        //Make sure there is any entry for this path in resource cache
        if (!ResourceCache.sInstance.DoesResourceObjectExist(resourceKey))
        {
            string networkDependantCacheLocation = path;
            var resourceObject = new ResourceCacheManifestScriptableObject.ResourceObject(resourceKey, null, ResourceRequestHandler.RequestType.RawWWW, networkDependantCacheLocation, null, null, 0);
            ResourceCache.sInstance.AddResourceObjectToManifest(resourceObject);
        }


        if (this.gameObject.activeInHierarchy)
        {
            if (resourceKey != _CurrentResourceCacheKey)
            {
                if (!string.IsNullOrEmpty(_CurrentResourceCacheKey))
                {
                    ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
                }

                _CurrentRequestID = Guid.NewGuid();
                _CurrentResourceCacheKey = resourceKey;

                MakeLoadRequest(resourceKey, placeholderResourceKey);
            }
        }
        else
        {
            CachedKeyForDisabled = resourceKey;
            CachedPlaceholderKeyForDisabled = placeholderResourceKey;
        }

        Static = false; //Always unlock the sprite when used from code
    }

    /// <summary>
    /// base.Start runs from OnEnable instead, so it repeats on every enable during play.
    /// </summary>
    protected override void Start()
    {
        //Overridden to skip loading of the default sprite
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Application.isPlaying)
        {
            base.Start();

            // Cached keys are replayed only when no theme component linked by LinkedComponentId
            // supplies the skin image; otherwise the theme's image wins and the cached key stays.
            if(string.IsNullOrEmpty(LinkedComponentId) ||
                ThemesJson.GetComponentById(ThemeSystemUtils.sInstance.GetCurrentThemeId(), ThemeSystemUtils.sInstance.GetCurrentSkinId(), LinkedComponentId) == null ||
                !ThemesJson.GetComponentById(ThemeSystemUtils.sInstance.GetCurrentThemeId(), ThemeSystemUtils.sInstance.GetCurrentSkinId(), LinkedComponentId).SkinImage)
            {
                if (!string.IsNullOrEmpty(CachedKeyForDisabled))
                {
                    if (!string.IsNullOrEmpty(CachedPlaceholderKeyForDisabled))
                    {
                        // Both branches repeat the last request type; a web request always gets
                        // the default loading icon, since the placeholder is not used for web
                        // loads.
                        if(_LastRequestFromWeb)
                        {
                            SetSpriteFromWeb(CachedKeyForDisabled, "common/loading");
                        }
                        else
                        {
                            SetSpriteFromKey(CachedKeyForDisabled, CachedPlaceholderKeyForDisabled);
                        }
                        
                    }
                    else
                    {
                        if (_LastRequestFromWeb)
                        {
                            SetSpriteFromWeb(CachedKeyForDisabled, "common/loading");
                        }
                        else
                        {
                            SetSpriteFromKey(CachedKeyForDisabled, null);
                        }
                    }

                    // Cleared after the replay so a later enable does not request the same key
                    // again.
                    CachedKeyForDisabled = null;
                    CachedPlaceholderKeyForDisabled = null;
                }
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (Application.isPlaying)
        {
            // Releasing on disable and clearing the current key makes the next request after
            // enable count as a new key, so its reference is taken again.
            if (!string.IsNullOrEmpty(_CurrentResourceCacheKey) && ResourceCache.sInstance != null)
            {
                ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
                CachedKeyForDisabled = _CurrentResourceCacheKey;
                CachedPlaceholderKeyForDisabled = _CurrentPlaceholderCacheKey;
                _CurrentResourceCacheKey = null;
                _CurrentPlaceholderCacheKey = null;
            }

            CleanupDebugObjs();
        }
    }

    private void Update()
    {
        // The sprite was cleared from outside after being set, so the reference is given back and
        // the key forgotten.
        if (sprite == null && !string.IsNullOrEmpty(_CurrentResourceCacheKey) && _SpriteHasBeenSet && ResourceCache.sInstance != null)
        {
            ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
            _SpriteHasBeenSet = false;
            _CurrentResourceCacheKey = null;
        }

        //Show debug info
        if (sShowDebugView && _ChildContainer != null && _ChildContainer.activeInHierarchy)
        {
            GameObject clonePrefab = null;
            if (_ParentOutline == null)
            {//Bounds of parent
                if (clonePrefab == null)
                {
                    clonePrefab = ResourceCache.sInstance.LoadAsset<GameObject>("CyvavioImage/ChildContainer");
                }

                _ParentOutline = Instantiate(clonePrefab);

                _ParentOutline.name = "ParentOutline_" + _ChildContainer.GetComponent<Image>().sprite.name;
                _ParentOutline.transform.SetParent(this.transform, false);
                _ParentOutline.transform.SetAsLastSibling();

                CopyRectTransfromData(this.gameObject, _ParentOutline);

                _ParentOutline.GetComponent<OverdriveImage>().color = Color.blue;
                _ParentOutline.GetComponent<OverdriveImage>().sprite = ResourceCache.sInstance.LoadAsset<Sprite>("CyvavioImage/OutlineSprite");
            }

            if (_MaxSizeOutline == null)
            {//Bounds of max size avialable
                if (clonePrefab == null)
                {
                    clonePrefab = ResourceCache.sInstance.LoadAsset<GameObject>("CyvavioImage/ChildContainer");
                }

                _MaxSizeOutline = Instantiate(clonePrefab);

                _MaxSizeOutline.name = "_MaxSizeOutline_" + _ChildContainer.GetComponent<Image>().sprite.name;
                _MaxSizeOutline.transform.SetParent(this.transform, false);
                _MaxSizeOutline.transform.SetAsLastSibling();

                CopyRectTransfromData(this.gameObject, _MaxSizeOutline);

                var maxSize = ResourceCache.sInstance.GetSpriteMaxNativeSize(_CurrentResourceCacheKey);

                if (maxSize != null)
                {
                    // Height-to-width ratio of the largest sprite in the atlas.
                    var heightToWidth = maxSize.Value.y / maxSize.Value.x;

                    _MaxSizeOutline.GetComponent<RectTransform>().sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, maxSize.Value.y * heightToWidth);
                }

                _MaxSizeOutline.GetComponent<OverdriveImage>().color = Color.magenta;
                _MaxSizeOutline.GetComponent<OverdriveImage>().sprite = ResourceCache.sInstance.LoadAsset<Sprite>("CyvavioImage/OutlineSprite");
            }

            if (_ChildOutline == null)
            {//Bounds of child
                if (clonePrefab == null)
                {
                    clonePrefab = ResourceCache.sInstance.LoadAsset<GameObject>("CyvavioImage/ChildContainer");
                }

                _ChildOutline = Instantiate(clonePrefab);

                _ChildOutline.name = "ChildOutline_" + _ChildContainer.GetComponent<Image>().sprite.name;
                _ChildOutline.transform.SetParent(_ChildContainer.transform, false);
                _ChildOutline.transform.SetAsLastSibling();

                CopyRectTransfromData(_ChildContainer, _ChildOutline);

                _ChildOutline.GetComponent<OverdriveImage>().color = Color.red;
                _ChildOutline.GetComponent<OverdriveImage>().sprite = ResourceCache.sInstance.LoadAsset<Sprite>("CyvavioImage/OutlineSprite");
            }

            if (_ParentPivot == null)
            {//Pivot of parent
                if (clonePrefab == null)
                {
                    clonePrefab = ResourceCache.sInstance.LoadAsset<GameObject>("CyvavioImage/ChildContainer");
                }

                _ParentPivot = Instantiate(clonePrefab);

                _ParentPivot.name = "ParentPivot_" + _ChildContainer.GetComponent<Image>().sprite.name;
                _ParentPivot.transform.SetParent(_ChildContainer.transform, false);
                _ParentPivot.transform.SetAsLastSibling();

                CopyRectTransfromData(this.gameObject, _ParentPivot);
                _ParentPivot.GetComponent<RectTransform>().sizeDelta = new Vector2(25f, 25f);

                _ParentPivot.GetComponent<OverdriveImage>().color = Color.green;
            }

        }
        else
        {
            CleanupDebugObjs();
        }

        //See if we need to swap in better resolution of our spirte now that that we're hopefully done downloading it
        if (_ShowingPlaceholder && ResourceCache.sInstance.IsResourceKeyProjectDependancyDownloaded(_CurrentResourceCacheKey))
        {
            ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
            MakeLoadRequest(_CurrentResourceCacheKey, null);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The cache may already be gone during shutdown, so nothing is released then.
        if (Application.isPlaying && ResourceCache.sInstance != null)
        {
            if (!string.IsNullOrEmpty(_CurrentResourceCacheKey))
            {
                ResourceCache.sInstance.ReleaseReferenceForAsset(_CurrentResourceCacheKey);
            }

            // Removes the pending callback so a late response is not delivered to a destroyed
            // object.
            ResourceCache.sInstance.RemoveCallbackRequest(_CurrentRequestID);
        }
    }

    private void MakeLoadRequest(string resourceKey, string placeholderResourceKey)
    {
        Sprite spriteToSet = ResourceCache.sInstance.LoadAsset<Sprite>(resourceKey);
        //We are instantly going to need the placeholder because something happend and we can't find the resourceKey...
        if (spriteToSet == null)
        {
            _ShowingPlaceholder = true;
            if (string.IsNullOrEmpty(placeholderResourceKey))
            {
                // Without a placeholder the file-not-found sprite is used, and
                // _CurrentPlaceholderCacheKey keeps its previous value.
                placeholderResourceKey = ResourceCache.kFileNotFoundOnDiskPath;
            }
            else
            {
                _CurrentPlaceholderCacheKey = placeholderResourceKey;
            }
            SetSprite(ResourceCache.sInstance.LoadAsset<Sprite>(placeholderResourceKey), placeholderResourceKey);
        }
        else
        {
            _ShowingPlaceholder = false;
            SetSprite(spriteToSet, resourceKey);
        }
        _SpriteHasBeenSet = true;
        DAS.Debug(this.ToString() + ".SetSpriteAsync", "Made an asset request for key: " + resourceKey + " and id: " + _CurrentRequestID);
    }
    //Call this to turn on and off the loading icon override.
    //Useful for loading in missing content.
    private void UpdateLoadingImageOverrideVisibility(bool visible)
    {
        if(visible)
        {//Set our base sprite as clear so it can be seen beneath the visible spinner
            sprite = ResourceCache.sInstance.LoadAsset<Sprite>("CyvavioImage/TransparentSprite");
            _LoadingOverrideRootObj.SetActive(true);
        }
        else
        {
            _LoadingOverrideRootObj.SetActive(false);
        }
    }
    /// <summary>
    /// With a pivot known for the key and the pivot not locked, the sprite is drawn by a child
    /// sized and pivoted to it while this image shows a transparent sprite; otherwise the child is
    /// hidden and this image draws the sprite.
    /// </summary>
    private void SetSprite(Sprite spriteToSet, string resourceCacheKey)
    {
        var spritePivot = ResourceCache.sInstance.GetSpritePivot(resourceCacheKey);
        if (spritePivot != null && !PivotLocked)
        {
            sprite = ResourceCache.sInstance.LoadAsset<Sprite>("CyvavioImage/TransparentSprite");
            if (_ChildContainer == null)
            {
                var clonePrefab = ResourceCache.sInstance.LoadAsset<GameObject>("CyvavioImage/ChildContainer");
                _ChildContainer = Instantiate(clonePrefab);
                _ChildContainer.transform.SetParent(this.transform, false);
            }
            var childRect = _ChildContainer.GetComponent<RectTransform>();
            
            // Compute size of the image we're showing
            var nativeSize = ResourceCache.sInstance.GetSpriteNativeSize(resourceCacheKey);
            var nativeMaxSize = ResourceCache.sInstance.GetSpriteMaxNativeSize(resourceCacheKey);
            if (nativeSize != null && nativeMaxSize != null)
            {
                // First we're going to compute the ratio of this individual
                // sprite to the other sprites (assumed side by side) in the atlas;
                // this tells us how much we need to expand the root container box for
                // it to appropriately contain this sprite.
                // 
                //        max size (w)
                //    |<--------------->|
                //  ___________________  _
                // |  _     ~     _    |  ^
                // | / \  -----  / \   |  |
                // |!   !  ~~~  !A  !  |  |size
                // | \_/        !_!   |  (h)
                // |                  |  |
                // |  __    __    _   |  v
                // | /  \_--  \_ / \  |  _
                // |!   ~~   ~ B   ! |
                // | \__/     \_!_/  |
                // |__________________|
                //
                // The ratio r between image A and the max area is: w_A/size_A or h_A/height_A
                // 
                // size_A = max_size*r
                // 
                // We assume the atlas box pitch matches the child container box pitch, so that
                // neighboring images still expand into their own boxes after this /*super hacky*/
                // adjustment--so we also don't need to change position.
                var spriteRatioW = nativeSize.Value.x / nativeMaxSize.Value.x;
                // Height-to-width ratio of this sprite, so the child keeps its aspect. Example:
                // native 50x100 in an atlas of max width 200 under a 400-wide parent gives ratio
                // 0.25, child width 100, height 200.
                var spriteRatioH = nativeSize.Value.y / nativeSize.Value.x;
                var childSizeDelta = childRect.sizeDelta;
                var parentSizeDelta = this.rectTransform.sizeDelta;
                childSizeDelta.x = parentSizeDelta.x * spriteRatioW;
                childSizeDelta.y = childSizeDelta.x * spriteRatioH;
                childRect.sizeDelta = childSizeDelta;
            }
            else
            {
                // If we don't have size information for whatever reason,
                // fall back to original behavior: use max size for child bounds.
                childRect.sizeDelta = this.rectTransform.sizeDelta;
            }

            childRect.pivot = spritePivot.Value;
            _ChildContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
            _ChildContainer.transform.localRotation = Quaternion.identity;
            _ChildContainer.transform.localScale = new Vector3(1f, 1f, 1f);
            childRect.anchoredPosition = new Vector2(0f, 0f);
            var childImage = _ChildContainer.GetComponent<Image>();
            childImage.sprite = spriteToSet;
            childImage.preserveAspect = false;
            // Only copied when the sprite is set; later tints reach the child only through the
            // material override.
            childImage.color = this.color;
            
            var but = this.GetComponent<Button>();
            if (but != null)
            {
                // A button targeting this image is moved to the child so its tint transitions
                // affect the visible sprite.
                if (but.targetGraphic == this)
                {
                    but.targetGraphic = childImage;
                }
            }
            _ChildContainer.SetActive(true);
        }
        else
        {
            if (_ChildContainer != null)
            {
                // The child sprite is cleared so a hidden child does not keep the previous atlas
                // sprite.
                _ChildContainer.GetComponent<Image>().sprite = null;
                _ChildContainer.SetActive(false);
            }

            sprite = spriteToSet;

        }
    }

    private void CleanupDebugObjs()
    {
        if (_ParentOutline != null)
        {
            Destroy(_ParentOutline);
            _ParentOutline = null;
        }

        if (_ChildOutline != null)
        {
            Destroy(_ChildOutline);
            _ChildOutline = null;
        }

        if (_ParentPivot != null)
        {
            Destroy(_ParentPivot);
            _ParentPivot = null;
        }

        if (_MaxSizeOutline != null)
        {
            Destroy(_MaxSizeOutline);
            _MaxSizeOutline = null;
        }
    }

    private void CopyRectTransfromData(GameObject origObj, GameObject newObj)
    {
        var newTransform = newObj.GetComponent<RectTransform>();
        var origTransform = origObj.GetComponent<RectTransform>();

        // Debug overlays are centred on the source with its size, whatever the source's own pivot.
        newTransform.pivot = new Vector2(0.5f, 0.5f);
        newTransform.transform.localPosition = new Vector3(0f, 0f, 0f);
        newTransform.transform.localRotation = Quaternion.identity;
        newTransform.transform.localScale = new Vector3(1f, 1f, 1f);
        newTransform.anchoredPosition = new Vector2(0f, 0f);
        newTransform.sizeDelta = origTransform.sizeDelta;
    }

    private void AssetRequestResponse(UnityEngine.Object asset, Guid requestID)
    {
        if (_CurrentRequestID == requestID)
        {
            // Routed through SetSprite so atlas sprites with a pivot get the child container.
            SetSprite((Sprite)asset, _CurrentResourceCacheKey);//This is nessesary in case the atlas version of the sprite is loaded
            _SpriteHasBeenSet = true;
            DAS.Debug(this.ToString() + ".AssetRequestResponse", "Setting sprite to: " + asset.name + " from request id: " + requestID);

            //If we have an alternative way to show the laoding support I would put this before the set and update the sprite the base image is showing
            if (_LoadingOverrideRootObj != null)
            {
                UpdateLoadingImageOverrideVisibility(false);
            }
        }
    }
}
