/*
 * Runs the home screen promo carousel. It filters carousel cells by SKU, locale, a random
 * probability roll and whether a locale-specific image loads. It then cycles a logo slide followed
 * by each kept cell as fading subviews on a timer. Transitioning in reloads the data and starts
 * the cycling coroutine. Transitioning out stops the coroutine, destroys loaded sprites and
 * flushes per-slide view counts to analytics. A click opens an http link with confirmation,
 * follows a dash-separated deep link, or requests an item unlock.
 */
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.RequestService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Animation = Cyvavio.Core.UI.Navigation.Animation;

public class HomePromoView : View {
  /// <summary>
  /// Cells that passed filtering in ReloadView. Cell n is shown when _CurrentIndex is n + 1.
  /// </summary>
  private List<CarouselData.CarouselCellData> _CarouselDataList = new List<CarouselData.CarouselCellData>();
  /// <summary>
  /// One sprite per ruleId. It is filled in ReloadView and destroyed, along with its texture, in
  /// ClearSpritesFromMemory.
  /// </summary>
  private Dictionary<string, Sprite> _SpriteMap = new Dictionary<string, Sprite>();
  /// <summary>
  /// View counts per id since the last SendDASInfo flush.
  /// </summary>
  private Dictionary<string, uint> _ViewCountMap = new Dictionary<string, uint>();

  private CarouselData _CarouselData;
  private Coroutine _FadingCoroutine;
  /// <summary>
  /// 0 is the logo slot. Values 1 through the list count map to cells.
  /// </summary>
  private int _CurrentIndex = 0;
  /// <summary>
  /// Honored only when the coroutine reaches the logo slot.
  /// </summary>
  private bool _NeedsReload;

  /// <summary>
  /// Requires _CarouselData, which ReloadView creates.
  /// </summary>
  private float _SlideInterval {
    get {
      return _CarouselData.CurrentConfig.ScrollInterval;
    }
  }

  /// <summary>
  /// Recomputed on every access, so ReloadView queries the locale once per cell.
  /// </summary>
  private string _Locale {
    get {
      RegionInfo locale = ApplicationServices.GetCurrentLocale();
      return locale.CountryString.ToLower();
    }
  }

  /// <summary>
  /// Reloading first lets the coroutine start with the filtered list. The null check prevents a
  /// second coroutine.
  /// </summary>
  protected override void DidTransitionIn() {
    ReloadView();

    if (_FadingCoroutine == null) {
      _FadingCoroutine = StartCoroutine(FadeCoroutine());
    }
  }

  protected override void DidTransitionOut() {
    if (_FadingCoroutine != null) {
      StopCoroutine(_FadingCoroutine);
      _FadingCoroutine = null;
    }

    ClearSpritesFromMemory();
    SendDASInfo();
  }

  public void SetNeedsReload() {
    _NeedsReload = true;
  }

  /// <summary>
  /// Counts are flushed before the rebuild. _SpriteMap is not cleared here; its entries are
  /// overwritten per ruleId.
  /// </summary>
  public void ReloadView() {
    SendDASInfo();

    _CarouselData = new CarouselData();
    _CarouselDataList.Clear();

    for (int i = 0; i < _CarouselData.CarouselDataList.Count; i++) {
      CarouselData.CarouselCellData cell = _CarouselData.CarouselDataList[i];

      // Skip cells restricted to other skus
      bool doesNotContainCurrentSku = cell.skus != null && !cell.skus.Contains(BaseKitService.CurrentSku);
      if (doesNotContainCurrentSku) {
        continue;
      }

      // locales has no null check, so every cell must provide it.
      bool invalidLocale = !cell.locales.Contains(_Locale);
      if (invalidLocale) {
        continue;
      }

      // Check the probability
      bool isProbablyNotCorrect = cell.probability < UnityEngine.Random.value || cell.probability <= float.Epsilon;
      if (isProbablyNotCorrect) {
        continue;
      }

      // A missing or undecodable image file drops the cell.
      Sprite spriteFromKey = GetSpriteFromRamsKey(cell.iconImage);
      bool fileDoesNotExist = spriteFromKey == null;
      if (fileDoesNotExist) {
        continue;
      }

      // A later cell with the same ruleId replaces the sprite, and both cells then show that
      // sprite.
      _SpriteMap[cell.ruleId] = spriteFromKey;
      _CarouselDataList.Add(cell);
    }
  }

  /// <summary>
  /// With two kept cells, _CurrentIndex runs 0 (logo), 1, 2, then back to 0, waiting one slide
  /// interval per step.
  /// </summary>
  private IEnumerator FadeCoroutine() {
    _CurrentIndex = 0;
    View currentSubview = null;

    while (true) {
      // Resets the index if the list shrank below it.
      if (_CurrentIndex > _CarouselDataList.Count) {
        _CurrentIndex = 0;
      }

      bool hasSlides = _CarouselDataList.Count > 0;

      // With no slides, the logo is added only when no subview exists yet, so it stays on screen
      // instead of fading out and back in every tick.
      bool showTitle = hasSlides || currentSubview == null;
      if (showTitle) {
        RemoveSubview(currentSubview, Animation.FadeOut);
      }

      if (_CurrentIndex == 0) {
        if (showTitle) {
          currentSubview = ShowLogoView();
        }

        // Reloading only at the logo slot keeps the list from changing mid-cycle.
        if (_NeedsReload) {
          ReloadView();
          _NeedsReload = false;
        }

        // Rechecked after a possible reload. When the list is empty, the loop waits and stays on
        // the logo slot.
        hasSlides = _CarouselDataList.Count > 0;
        if (!hasSlides) {
          yield return new WaitForSeconds(_SlideInterval);
          continue;
        }
      }
      else {
        int dataIndex = _CurrentIndex - 1;
        currentSubview = ShowView(_CarouselDataList[dataIndex]);
      }

      if (++_CurrentIndex > _CarouselDataList.Count) {
        _CurrentIndex = 0;
      }

      yield return new WaitForSeconds(_SlideInterval);
    }
  }

  // Init the key, if it does not exist
  private void IncrementViewCount(string id) {
    // The first call stores 0 and each later call adds 1, so an id shown three times holds 2.
    if (!_ViewCountMap.ContainsKey(id)) {
      _ViewCountMap[id] = 0;
    }
    else {
      _ViewCountMap[id] += 1;
    }
  }

  /// <summary>
  /// The logo slide has no link and a disabled button.
  /// </summary>
  private View ShowLogoView() {
    HomePromoSubView subview = AddSubview("home-promo-title-subview", Animation.FadeIn, false) as HomePromoSubView;
    subview.SetId("logo");
    subview.SetLink(string.Empty);
    subview.SetButtonEnabled(false);

    IncrementViewCount("logo");

    return subview;
  }

  /// <summary>
  /// The _SpriteMap lookup succeeds because ReloadView stores a sprite for every kept cell.
  /// </summary>
  private View ShowView(CarouselData.CarouselCellData data) {
    string subview = "home-promo-subview";

    HomePromoSubView homePromoSubview = AddSubview(subview, Animation.FadeIn, false) as HomePromoSubView;
    homePromoSubview.SetId(data.ruleId);
    homePromoSubview.SetImageFromSprite(_SpriteMap[data.ruleId]);

    homePromoSubview.SetLink(data.link);
    homePromoSubview.SetTitle(data.titleKey);
    homePromoSubview.SetDescription(data.descriptionKey);

    IncrementViewCount(data.ruleId);

    // In the unlock branch, the listener from the earlier SetLink stays next to the unlock
    // listener. In the else branch, SetLink clears first, so exactly one link listener remains.
    if (data.HasItemUnlock) {
      homePromoSubview.SetItemUnlock(data.itemId);
      homePromoSubview.OnItemUnlockClicked += HandleItemUnlock;
    }
    else {
      homePromoSubview.SetLink(data.link);
      homePromoSubview.OnPromoButtonClicked += HandleSlideClicked;
    }

    return homePromoSubview;
  }

  private void HandleItemUnlock(uint id) {
    DAS.Event("app.homescreen.itemunlock", id.ToString());
    UserFeedbackAndNotificationService.AttemptWeaponUnlock(id);
  }

  /// <summary>
  /// _ViewCountMap must hold id; ShowView counts every slide it shows.
  /// </summary>
  private void HandleSlideClicked(string id, string link) {
    DAS.Event("app.homescreen.select", id, new Dictionary<string, string>() { { "$data", _ViewCountMap[id].ToString() } });

    if (link == null) {
      DAS.Warn("app.homescreen.select", "link string is null");
      return;
    }

    // Any link starting with "http", including https, is treated as a web URL.
    if (link.StartsWith("http")) {
      (this.NavigationController as OverdriveNavigationController).OpenURLWithConfirmation(link, "");
    }
    else {
      HandleDeepLinkURL(link);
    }
  }

  /// <summary>
  /// The first dash-separated part picks the destination, ignoring case. For STORE, an optional
  /// second part picks the category, so "store-tracks" opens the tracks tab. An unmatched first
  /// part does nothing.
  /// </summary>
  private void HandleDeepLinkURL(string destination) {
    DAS.Event("ui.deep_link", destination);

    List<string> destinationComponents = destination.Split('-').ToList();

    // This default stays for VEHICLES, for an unmatched category or when there is no second part.
    var openStoreAndScrollToCategory = StoreCategory.StoreCategoryExpansionCars;

    switch (destinationComponents[0].ToUpper()) {
    case "GARAGE":
      NavigationController.Push("garage_storyboard");
      break;
    case "PROFILE":
      NavigationController.Push("profile_storyboard");
      break;
    case "OPENPLAY":
      if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Content_Unlock)) {
        // Navigation happens only if the lobby request succeeds; a failure does nothing.
        CreateLobbyRequest request = new CreateLobbyRequest(true, (Response res, bool success) => {
          if (success) {
            NavigationController.Goto("[root]:home/imf_playmode/[imf_openplay_storyboard]:imf_openplay");
          }
        });

        GameManager.RequestSession.SendRequest(request);
      } else {
        NavigationController.Goto("[root]:home/playmode/[openplay_storyboard]:gamemodeselect");
      }
      break;
    case "TOURNAMENT":
      { 
        CreateLobbyRequest request = new CreateLobbyRequest(false, (Response res, bool success) => {
          if (success) {
            // The campaign game is set from the current campaign before navigating.
            ApplicationServices.CampaignService.SetCampaignGame(Cyvavio.ApplicationServices.CampaignService.CurrentCampaign.Identifier);
            NavigationController.Goto("[root]:home/imf_playmode/[campaign_storyboard]:campaign");
          }
        });

        GameManager.RequestSession.SendRequest(request);
      }
      break;
    case "STORE":
      {
        RegionInfo locale = ApplicationServices.GetCurrentLocale();
        DAS.EventWithFunnelIdAsGroup("app.store.enter", "HomeScreenPromo");
        DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", locale.Locale);

        if (destinationComponents.Count > 1) {
          string storeComponent = destinationComponents[1];
          switch (storeComponent.ToUpper()) {
          case "TRACKS":
            openStoreAndScrollToCategory = StoreCategory.StoreCategoryTracks;
            break;
          case "ACCESSORIES":
            openStoreAndScrollToCategory = StoreCategory.StoreCategoryAccessories;
            break;
          case "STARTERKIT":
          case "BUNDLES":
            openStoreAndScrollToCategory = StoreCategory.StoreCategoryBundles;
            break;
          case "COZMO":
            openStoreAndScrollToCategory = StoreCategory.StoreCategoryCozmo;
            break;
          case "VEHICLES":
            break;
          }
        }
        Cyvavio.ApplicationServices.StoreService.VisitStore();
        Cyvavio.ApplicationServices.StoreService.ShowSpecificTab = true;
        Cyvavio.ApplicationServices.StoreService.StartingStoreCategory = openStoreAndScrollToCategory;
        NavigationController.Push("store_storyboard");
      }
      break;
    }
  }

  /// <summary>
  /// Only "us", "gb" and "de" have their own image folders; any other locale uses "us". For
  /// example, "fr" with "promo.png" gives "us/promo.png".
  /// </summary>
  private string ProcessImageStringByLocale(string imageString, string locale) {
    string exceptionalLocale;

    HashSet<string> westernLanguage = new HashSet<string>();
    westernLanguage.Add("us");
    westernLanguage.Add("gb");
    westernLanguage.Add("de");

    if (westernLanguage.Contains(locale)) {
      exceptionalLocale = locale;
    }
    else {
      exceptionalLocale = "us";
    }

    return exceptionalLocale + "/" + imageString;
  }

  private Sprite GetSpriteFromRamsKey(string key) {
    string imgKey = ProcessImageStringByLocale(key, _Locale);

    string path = ApplicationServices.GetPathForRAMSAsset("od-homepagepromo", "homepromo/" + imgKey);
    return LoadSpriteFromFile(path);
  }

  private Sprite LoadSpriteFromFile(string filePath) {
    Texture2D texture = null;
    Sprite sprite = null;

    if (!File.Exists(filePath)) {
      DAS.Warn("HomePromoView.LoadSpriteFromFile.InvalidPath", "File does not exist: " + filePath);
      return null;
    }

    byte[] bytes = File.ReadAllBytes(filePath);
    // LoadImage resizes the texture to the decoded image, so the 2x2 size is only a placeholder.
    texture = new Texture2D(2, 2, TextureFormat.ARGB4444, false);

    // We do this to check if it is PNG or JPEG
    bool isCorrectFormat = texture.LoadImage(bytes);
    if (!isCorrectFormat) {
      DAS.Warn("HomePromoView.LoadSpriteFromFile.InvalidData", "Image file is not PNG or JPEG: " + filePath);
      return null;
    }

    // The pivot is the center, at 100 pixels per unit, and the whole rect is the mesh.
    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
    return sprite;
  }

  /// <summary>
  /// Because the map is cleared, the next ReloadView loads every image from disk again.
  /// </summary>
  private void ClearSpritesFromMemory() {
    foreach (KeyValuePair<string, Sprite> kvp in _SpriteMap) {
      // Each sprite owns its texture, so both are destroyed here.
      Destroy(kvp.Value.texture);
      Destroy(kvp.Value);
    }

    _SpriteMap.Clear();
  }

  /// <summary>
  /// Runs on each reload and on transition out, so each report covers only the time since the
  /// previous flush. Logo entries and zero counts are skipped.
  /// </summary>
  private void SendDASInfo() {
    foreach (KeyValuePair<string, uint> kvp in _ViewCountMap) {
      if (!string.IsNullOrEmpty(kvp.Key) && !kvp.Key.Equals("logo") && kvp.Value > 0) {
        DAS.Event("app.homescreen.views", kvp.Key, new Dictionary<string, string>() { { "$data", kvp.Value.ToString() } });
      }
    }
    _ViewCountMap.Clear();
  }
}
