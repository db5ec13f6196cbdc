/*
 * Builds a horizontally scrolling home-screen carousel of promo cells and drives auto-scroll and
 * drag snapping. It also sends analytics events for cell position, views, selections and swipes.
 * Cells come from local carousel config, from quest-service rules, or both. With quest rules on,
 * cells are built only after the quest service raises OnRulesChanged in response to the request
 * sent in RegisterCallbacks. With quest rules off, OnEnable builds them directly. _RotatorList
 * holds every cell object in display order, including logo cells, and is what indexes, widths and
 * view counts use. Disabling reports view counts, destroys the cells and frees sprites loaded from
 * disk. A reload requested through SetNeedsReload waits in Update until the first cell is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class HomeCarouselView : View {

  [SerializeField]
  private GameObject _CarouselContainer;
  [SerializeField]
  private List<HomeCarouselViewCell> _ContentCells;

  private List<GameObject> _RotatorList;
  /// <summary>
  /// Seconds each cell stays before auto-scroll advances; the 5 is replaced by the config value in
  /// LoadCarouselData.
  /// </summary>
  private float _ScrollInterval = 5f;

  public delegate void OnCarouselCellClicked(string link);
  public event OnCarouselCellClicked OnCellClicked;
  public bool AutoScrollEnabled;
  public bool Interactable;

  private List<float> _cellXPositions;
  private bool _PlayerHasScrolled;
  private float _scrollingContentWidth;
  private float _scrollDelta;
  private float _tweenTargetX;
  /// <summary>
  /// Index into _RotatorList of the cell in view; auto-scroll, drag snapping and the deferred
  /// reload in Update all read it.
  /// </summary>
  private int _currentIndex = 0;

  private CarouselData _CarouselData;
  private bool _QuestRulesEnabled;
  private bool _LocalRulesEnabled;

  private List<QuestRule> _CarouselRules = new List<QuestRule>();
  private bool _NeedsReload;
  /// <summary>
  /// Lowercased country string, matched against each local rule's locales and used to pick an image
  /// folder.
  /// </summary>
  private string _Locale;

  /// <summary>
  /// Sprites built at runtime by LoadSpriteFromFile, kept here so ClearSpritesFromMemory can
  /// destroy them on disable.
  /// </summary>
  private List<Sprite> _LoadedSpritesToBeDestroyed = new List<Sprite>();

  protected override void OnLoad()
  {
    base.OnLoad();
    LoadCarouselData();
  }

  private void LoadCarouselData()
  {
    _CarouselData = new CarouselData();
    _QuestRulesEnabled = _CarouselData.CurrentConfig.ShowCdpRules;
    _LocalRulesEnabled = _CarouselData.CurrentConfig.ShowLocalRules;
    _ScrollInterval = _CarouselData.CurrentConfig.ScrollInterval;
    RegionInfo region = ApplicationServices.GetCurrentLocale();
    // Lowercasing keeps comparisons with rule locale lists and the switch in
    // ProcessImgStringByLocale in one case.
    _Locale = region.CountryString.ToLower();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    // Fresh lists are needed because ClearCarousel on the previous disable destroyed the objects
    // the old lists pointed at.
    _ContentCells = new List<HomeCarouselViewCell>();
    _RotatorList = new List<GameObject>();
    _CarouselContainer.transform.AsRectTransform().anchoredPosition = Vector2.zero;
    // The logo goes in first, so it is always entry 0 of _RotatorList and the first thing shown.
    SetupLogo();

    CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
    if (canvasGroup != null)
    {
      canvasGroup.interactable = Interactable;
      canvasGroup.blocksRaycasts = Interactable;
    }

    if (!_QuestRulesEnabled)
    {
      InitCarousel();
    }
  }

  protected override void RegisterCallbacks()
  {
    base.RegisterCallbacks();
    if (_QuestRulesEnabled)
    {
      ApplicationServices.QuestService.OnRulesChanged += HandleRulesChanged;
      // Rules arrive later through HandleRulesChanged, which is the only place quest-rule cells
      // get built.
      ApplicationServices.QuestService.SendRequestQuestRules(true);
    }
  }


  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();
    if (_QuestRulesEnabled)
    {
      ApplicationServices.QuestService.OnRulesChanged -= HandleRulesChanged;
    }
  }

  private void SetupLogo()
  {
    GameObject logoGameObject = PrefabLoader.Instance.InstantiatePrefab("HomeNoticeLogoView");
    HomeCarouselViewCell logoView = logoGameObject.GetComponent<HomeCarouselViewCell>();
    // The "logo" id keeps logo cells out of the view-count report in ProcessDASViewCount.
    logoView.RuleId = "logo";
    logoView.IconImage.SetSpriteFromKey("Icons/ui_title");
    logoView.transform.SetParent(_CarouselContainer.transform, false);
    _RotatorList.Add(logoGameObject);
  }

  private void InitCarousel()
  {
    DAS.Event("ui.home.carousel.init_carousel", string.Empty);

    if (_QuestRulesEnabled)
    {
      // Only rules with a cellType are kept, because that string names the prefab to instantiate.
      _CarouselRules = ApplicationServices.QuestService.AvailableRules.Where(e => !string.IsNullOrEmpty(e.cellType)).ToList();
      ProcessQuestCarouselRules();
    }

    if (_LocalRulesEnabled)
    {
      ProcessLocalCarouselData();
    }

    // With no cells, the carousel holds just the first logo and neither interaction nor
    // auto-scroll is turned on.
    if (_ContentCells.Count > 0)
    {
      DAS.Debug("HomeCarouselView.InitCarousel", "Carousel Rule Count > 0");
      Interactable = true;
      AutoScrollEnabled = true;
      LoadCarousel();
      // A second logo is appended after the content, giving logo, cells, logo. When auto-scroll
      // wraps from the last entry to position 0 without animation, the jump goes from one logo to
      // the other.
      SetupLogo();
    }
    DAS.Info("Home.InitCarousel", "Carousel Count: " + _ContentCells.Count);
  }

  public void SetNeedsReload(bool shouldReload)
  {
    _NeedsReload = shouldReload;
  }

  public void LoadCarousel()
  {
    DAS.Event("ui.home.carousel.interactable", (Interactable ? "true" : "false"));
    DAS.Event("ui.home.carousel.auto_scroll", (AutoScrollEnabled ? "true" : "false"));

    _CarouselContainer.transform.AsRectTransform().anchoredPosition = Vector2.zero;
    CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
    if (canvasGroup != null)
    {
      canvasGroup.interactable = Interactable;
      canvasGroup.blocksRaycasts = Interactable;
    }

    _cellXPositions = new List<float>();
    for (int i = 0; i < _ContentCells.Count; i++)
    {
      if (string.IsNullOrEmpty(_ContentCells [i].RuleId))
      {
        DAS.Warn("Home.LoadCarousel", "Cell RuleId was null"); 
      }
      // The position sent is the index within _ContentCells, which is one less than the index in
      // _RotatorList because of the leading logo.
      DAS.Event("app.homescreen.position", _ContentCells [i].RuleId, new Dictionary<string, string> { { "$data", i.ToString() } });
      // Re-parenting appends each cell after the existing children in list order, which sets its
      // place in the scrolling row.
      _ContentCells [i].transform.SetParent(_CarouselContainer.transform, false);
      _cellXPositions.Add(_ContentCells [i].transform.localPosition.x);
    }

    _scrollingContentWidth = _CarouselContainer.GetComponent<RectTransform>().rect.width;

    if (_ContentCells.Count > 0 && AutoScrollEnabled)
    {
      // Only one auto-scroll chain should run, since each chain advances _currentIndex on its own
      // timer.
      StartCoroutine(autoScrollCoroutine(_ScrollInterval));
    }
  }

  private void HandleRulesChanged()
  {
    DAS.Debug("Home.HandleRulesChanged", "Rules Changed");
    // The rebuild repeats the OnEnable sequence on fresh lists, so rules delivered more than once
    // never stack cells.
    ClearCarousel();
    _ContentCells = new List<HomeCarouselViewCell>();
    _RotatorList = new List<GameObject>();
    SetupLogo();
    InitCarousel();
  }

  private void ProcessLocalCarouselData()
  {
    for (int i = 0; i < _CarouselData.CarouselDataList.Count; i++)
    {
      DAS.Debug("HomeCarouselView.ProcessLocalCarouselData", "rule: " + _CarouselData.CarouselDataList[i].ruleId +
                ", title: " + _CarouselData.CarouselDataList [i].titleKey +
                ", description: " + _CarouselData.CarouselDataList [i].descriptionKey +
                ", icon: " + _CarouselData.CarouselDataList [i].iconImage);

      // Validate cellType
      if (string.IsNullOrEmpty(_CarouselData.CarouselDataList [i].cellType))
      {
        DAS.Warn("HomeCarouselView.ProcessLocalCarouselData", "ignoring rule " + _CarouselData.CarouselDataList [i].ruleId + "; no cellType");
        continue;
      }

      var locales = _CarouselData.CarouselDataList [i].locales;
      var compatible = locales.Contains(_Locale);

      if (!compatible)
      {
        DAS.Debug("HomeCarouselView.ProcessLocalCarouselData", string.Format("ignoring rule {0}, not specified for this locale", _CarouselData.CarouselDataList[i].ruleId));
        continue;
      }

      // Random.value lies in 0 to 1, so a rule with probability 0.3 passes about 30% of the time,
      // and probability 1 always passes.
      var selected = UnityEngine.Random.value;

      if (_CarouselData.CarouselDataList[i].probability < selected)
      {
        DAS.Debug("HomeCarouselView.ProcessLocalCarouselData", string.Format("ignoring rule {0}, failed probability check. Probability: {1}, Value: {2}",
                                      _CarouselData.CarouselDataList[i].ruleId, _CarouselData.CarouselDataList[i].probability, selected));
        continue;
      }

      Sprite icon = null;

      // get path to specific image
      if (!string.IsNullOrEmpty(_CarouselData.CarouselDataList[i].iconImage))
      {
        var imageKey = ProcessImgStringByLocale(_CarouselData.CarouselDataList[i].iconImage);
        string iconFilePath = ApplicationServices.GetPathForRAMSAsset("od-homepagepromo", "homepromo/" + imageKey);
        
        icon = LoadSpriteFromFile(iconFilePath);
      }

      // A local rule is dropped when its icon is missing or does not decode, so local cells never
      // show without an image.
      if (icon == null)
      {
        continue;
      }

      GameObject newCellGameObject = PrefabLoader.Instance.InstantiatePrefab(_CarouselData.CarouselDataList[i].cellType);
      HomeCarouselViewCell cell = newCellGameObject.GetComponent<HomeCarouselViewCell>();

      // If either key is set, both texts are assigned, including the one whose key is empty.
      if (!string.IsNullOrEmpty(_CarouselData.CarouselDataList [i].titleKey) ||
          !string.IsNullOrEmpty(_CarouselData.CarouselDataList [i].descriptionKey))
      {
        cell.TitleText.text = Localization.Get(_CarouselData.CarouselDataList[i].titleKey);
        cell.DescriptionText.text = Localization.Get(_CarouselData.CarouselDataList[i].descriptionKey);
      }
      cell.IconImage.sprite = icon;

      // Copied into locals so each click handler keeps this cell's own link and id.
      string link = _CarouselData.CarouselDataList[i].link;
      string ruleId = _CarouselData.CarouselDataList[i].ruleId;
      cell.RuleId = ruleId;

      cell.CellButton.onClick.AddListener(() =>  
      { 
        GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);
        DAS.Event("app.homescreen.select", ruleId, new Dictionary<string, string> { { "$data", cell.ViewCount.ToString() } });
        // Links starting with "http" open in the browser; any other link is passed to
        // OnCellClicked subscribers.
        if (link.StartsWith("http"))  
          Application.OpenURL(link);
        else
          OnCellClicked(link);
      });

      _ContentCells.Add(cell);
      _RotatorList.Add(newCellGameObject);
    }
  }

  private void ProcessQuestCarouselRules()
  {
    for (int i = 0; i < _CarouselRules.Count; i++)
    {
      DAS.Info("HomeCarouselView.ProcessQuestCarouselRules", "rule: " + _CarouselRules[i].ruleId +
      ", title: " + _CarouselRules [i].titleKey +
      ", description: " + _CarouselRules [i].descriptionKey +
      ", icon: " + _CarouselRules [i].iconImage);

      if (string.IsNullOrEmpty(_CarouselRules [i].cellType))
      {
        DAS.Error("HomeCarouselView.ProcessQuestCarouselRules", "ignoring rule " + _CarouselRules[i].ruleId + "; no cellType");
        continue;
      }
        
      // Unlike local rules, quest rules skip the locale and probability checks and are shown even
      // without an icon.
      GameObject newCellGameObject = PrefabLoader.Instance.InstantiatePrefab(_CarouselRules[i].cellType);
      HomeCarouselViewCell cell = newCellGameObject.GetComponent<HomeCarouselViewCell>();

      if (!string.IsNullOrEmpty(_CarouselRules [i].titleKey) ||
          !string.IsNullOrEmpty(_CarouselRules [i].descriptionKey))
      {
        cell.TitleText.text = Localization.Get(_CarouselRules[i].titleKey);
        cell.DescriptionText.text = Localization.Get(_CarouselRules[i].descriptionKey);
      }

      if (!string.IsNullOrEmpty(_CarouselRules[i].iconImage))
      {
        var imageKey = ProcessImgStringByLocale(_CarouselRules[i].iconImage);
        string iconFilePath = ApplicationServices.GetPathForRAMSAsset("od-homepagepromo", "homepromo/" + imageKey);
        Sprite iconSprite = LoadSpriteFromFile(iconFilePath);
        // A failed load assigns a null sprite here instead of dropping the cell.
        cell.IconImage.sprite = iconSprite;
      }

      string link = _CarouselRules[i].link;
      string ruleId = _CarouselRules[i].ruleId;
      cell.RuleId = ruleId;

      cell.CellButton.onClick.AddListener(() =>  
      { 
        GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectsmall);
        DAS.Event("app.homescreen.select", ruleId, new Dictionary<string, string> { { "$data", cell.ViewCount.ToString() } });
        if (link.StartsWith("http"))  
          Application.OpenURL(link);
        else
          OnCellClicked(link);
      });

      // Quest cells are added to _RotatorList too, so auto-scroll, snapping and view events count
      // every cell shown.
      _ContentCells.Add(cell);
      _RotatorList.Add(newCellGameObject);
    }
  }

  /// <summary>
  /// For locale "gb" and "banner.png" this returns "gb/banner.png"; any locale other than us, gb or
  /// de falls back to "us/".
  /// </summary>
  private string ProcessImgStringByLocale(string imgString)
  {
    string pathName;
    switch (_Locale)
    {
    case "us":
      pathName = "us/";
      break;
    case "gb":
      pathName = "gb/";
      break;
    case "de":
      pathName = "de/";
      break;
    default:
      pathName = "us/";
      break;
    }
    
    return (pathName + imgString);
  }

  private void ProcessDASViewCount()
  {
    DAS.Debug("HomeCarouselView.ProcessDASViewCount", "Sending DAS events for viewcount of each carousel cell");
    foreach (GameObject obj in _RotatorList)
    {
      if (obj == null)
      {
        DAS.Debug("HomeCarouselView.ProcessDASViewCount", "obj in _RotatorList was null");
        continue;
      }

      HomeCarouselViewCell cell = obj.GetComponent<HomeCarouselViewCell>();
      if (cell != null)
      {
        // Each cell with a rule id, apart from both logo cells, reports how many auto-scroll turns
        // it was shown for.
        if (!string.IsNullOrEmpty(cell.RuleId) && !cell.RuleId.Equals("logo"))
        {
          DAS.Event("app.homescreen.views", cell.RuleId, new Dictionary<string, string> { { "$data", cell.ViewCount.ToString() } });
        }
      }
      else
      {
        DAS.Debug("HomeCarouselView.ProcessDASViewCount", "cell Component was null");
      }
    }
  }

  public void ClearCarousel()
  {
    DAS.Debug("HomeCarouselView.ClearCarousel", "Deleting all child elements in the carousel");
    // Coroutines are stopped first so no snap or auto-scroll step touches the objects destroyed
    // below.
    StopAllCoroutines();
    if (_CarouselContainer != null)
    {
      Transform rotatorTransform = _CarouselContainer.transform;
      if (rotatorTransform.childCount > 0)
      {
        int count = rotatorTransform.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
          Destroy(rotatorTransform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are detached at once.
        // That keeps the dying cells out of the next build's child list.
        rotatorTransform.DetachChildren();
        RectTransform rect = _CarouselContainer.GetComponent<RectTransform>();
        if (rect != null)
        {
          // The position, index and flags are reset only when the container had children and a
          // RectTransform.
          rect.localPosition = Vector3.zero;
          _currentIndex = 0;
          Interactable = false;
          AutoScrollEnabled = false;
        }
        else
        {
          DAS.Debug("HomeCarouselView.ClearCarousel", "rect Component was null");
        }
      }
    }
    else
    {
      DAS.Debug("HomeCarouselView.ClearCarousel", "_CarouselContainer was null");
    }
  }

  private void Reload()
  {
    StopAllCoroutines();
    // Views are reported before ClearCarousel destroys the cells that hold the counts.
    ProcessDASViewCount();
    ClearCarousel();
    // Config is read again so changed probabilities, locales or scroll interval apply to the
    // rebuilt carousel.
    LoadCarouselData();
    _ContentCells = new List<HomeCarouselViewCell>();
    _RotatorList = new List<GameObject>();
    SetupLogo();

    CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
    if (canvasGroup != null)
    {
      canvasGroup.interactable = Interactable;
      canvasGroup.blocksRaycasts = Interactable;
    }

    if (!_QuestRulesEnabled)
    {
      InitCarousel();
    }
  }

  private void Update()
  {
    // The reload waits until the carousel is on entry 0, so it never replaces the carousel while
    // another cell is in view.
    if (_NeedsReload && _currentIndex == 0)
    {
      _NeedsReload = false;
      Reload();
    }
  }

  public void OnBeginDrag()
  {
    // StopAllCoroutines also ends the auto-scroll chain. OnEndDrag starts only a snap, so
    // auto-scroll stays off until LoadCarousel runs again.
    if(Interactable)
      StopAllCoroutines();
  }

  public void OnEndDrag()
  {
    if (Interactable)
    {
      float localXPosition = _CarouselContainer.transform.localPosition.x;
      float cellWidth = _RotatorList [0].GetComponent<RectTransform>().rect.width;
      // With cells 400 wide and the container at x = -620, this gives 1.55. That rounds to index
      // 2, so the snap target is -800.
      float endPos = (localXPosition * -1.0f) / ((cellWidth));
      // The index is clamped to _RotatorList, so a drag past either end snaps to the first or
      // last cell.
      _currentIndex = Mathf.Clamp((int)Math.Round(endPos), 0, _RotatorList.Count - 1);
      float roundedEndPos = _currentIndex * cellWidth * -1;
      StartCoroutine(snapScrollbar(roundedEndPos, .25f));
    }
  }

  private IEnumerator snapScrollbar(float endPos, float duration)
  {
    float t = 0.0f;
    float startX = _CarouselContainer.transform.localPosition.x;

    // calculate change required to move between positions
    float changeInValues = endPos - startX;

    while (t < duration)
    {
      float newXvalue = easeInOutCubic(t, startX, changeInValues, duration); 

      _CarouselContainer.transform.localPosition = new Vector2(newXvalue, 0);
      t += Time.deltaTime;
      yield return null;
    }

    HomeCarouselViewCell cell = _RotatorList[_currentIndex].GetComponent<HomeCarouselViewCell>();

    // A positive change means the content moved right and is logged as a right swipe for the cell
    // snapped to.
    if (changeInValues > 0 && !string.IsNullOrEmpty(cell.RuleId))
    {
      DAS.Event("app.homescreen.manual_scroll", cell.RuleId, new Dictionary<string, string> { { "$data", "Right Swipe" } });
    }

    if (changeInValues < 0 && !string.IsNullOrEmpty(cell.RuleId))
    {
      DAS.Event("app.homescreen.manual_scroll", cell.RuleId, new Dictionary<string, string> { { "$data", "Left Swipe" } });
    }
  }

  private IEnumerator autoScrollCoroutine(float delay)
  {
    // The cell in view gains one view for each interval it is shown.
    if (_currentIndex < _RotatorList.Count)
    {
      HomeCarouselViewCell cell = _RotatorList[_currentIndex].GetComponent<HomeCarouselViewCell>();
      cell.ViewCount++;
    }

    yield return new WaitForSeconds(delay);

    float cellWidth = _RotatorList[0].GetComponent<RectTransform>().rect.width;
    _currentIndex++;
    // With 3 entries, index 2 becomes 3, which wraps to 0 with an instant jump instead of a snap.
    if (_currentIndex > _RotatorList.Count - 1)
    {
        _currentIndex = 0;
        _CarouselContainer.transform.localPosition = new Vector2(0, 0);
    }
    else
    {
        float endPos = cellWidth * (_currentIndex) * -1;
        StartCoroutine(snapScrollbar(endPos, 1f));
    }

    // Each step starts the next coroutine, so the chain runs until StopAllCoroutines ends it.
    StartCoroutine(autoScrollCoroutine(delay));
  }

  /// <summary>
  /// t is elapsed time, b the start, c the change and d the duration. The first half accelerates
  /// and the second decelerates. At t = d/2 the result is b + c/2, and at t = d it is b + c.
  /// </summary>
  private float easeInOutCubic(float t, float b, float c, float d)
  {
    t /= d/2f;
    if (t < 1) return c/2*t*t*t + b;
    t -= 2;
    return c/2*(t*t*t + 2) + b;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    // The order matters: counts are sent before cells are destroyed, and sprites are freed only
    // after no cell shows them.
    ProcessDASViewCount();
    ClearCarousel();
    ClearSpritesFromMemory();
  }

  private Sprite LoadSpriteFromFile(string filePath)
  {
    Texture2D texture = null;
    Sprite sprite = null;

    if (!System.IO.File.Exists(filePath))
    {
      DAS.Warn("HomeCarouselView.LoadSpriteFromFile.InvalidPath", string.Format("File does not exist: {0}", filePath));
      // A missing file gives null, which drops a local rule's cell or leaves a quest cell without
      // an icon.
      return null;
    }

    var fileData = System.IO.File.ReadAllBytes(filePath);
    // The 2x2 size is only a placeholder; LoadImage replaces it with the image's own size.
    texture = new Texture2D(2, 2, TextureFormat.ARGB4444, false);

    // Particular format (JPEG, PNG) will be derived from first few bytes of the data stream

    // Load_Image will replace the width and height of the texture. 
    // Decompressed image data is automatically uploaded to the texture
    var loadTextureResult = texture.LoadImage(fileData);

    if (!loadTextureResult)
    {
      DAS.Warn("HomeCarouselView.LoadSpriteFromFile.InvalidData", string.Format("Image file is not PNG or JPEG: {0}", filePath));
      return null;
    }

    // The sprite covers the whole texture, with its pivot at the center and 100 pixels per unit.
    sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);

    _LoadedSpritesToBeDestroyed.Add(sprite);
    return sprite;
  }

  private void ClearSpritesFromMemory()
  {
    for (int i = 0; i < _LoadedSpritesToBeDestroyed.Count; i++)
    {
      Destroy(_LoadedSpritesToBeDestroyed [i]);
    }
    _LoadedSpritesToBeDestroyed.Clear();
    // Unloading unused assets lets the textures behind the destroyed sprites be released.
    Resources.UnloadUnusedAssets();
  }
}
