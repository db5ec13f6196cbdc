/*
 * Drives a pause overlay that has three panels: main, item info and power-zone details. Each
 * transition in resets the overlay to the main panel, wires the close and info buttons, and offers
 * the power-zone button only for matching tracks. UpdatePauseInfoModules fills the two item
 * modules from the gamepad's current attack and support bay items and spawns each item's
 * animation. SetPauseViewState is the single place that chooses which panel container is active.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio;
using Cyvavio.Core.Utilities;

public class sb_Gamepad_Pause_View : View {
  [Header("Pause Main Content")]
  [SerializeField]
  OverdriveText _TitleText;
  [SerializeField]
  OverdriveText _DescriptionText;
  [SerializeField]
  OverdriveButton _InfoButton;
  [SerializeField]
  OverdriveButton _FFPZButton;
  public OverdriveButton ResumeButton;
  public OverdriveButton QuitButton;


  [Space(20f)]
  [Header("Pause Info Content")]
  [SerializeField]
  PauseViewItemModule _TopViewItemModule;
  [SerializeField]
  PauseViewItemModule _BottomViewItemModule;
  [SerializeField]
  GameObject _RageInfoContainer;
  [SerializeField]
  OverdriveButton _CloseButton;


  [Space(20f)]
  [Header("Powezone Content")]
  [SerializeField]
  GameObject _PowerZonePrefab;

  /// <summary>
  /// Set after the first power-zone prefab is spawned, so later transitions reuse that instance
  /// instead of adding another copy.
  /// </summary>
  bool _HasSetupPZPrefab;


  [Header("Container Refs")]
  [SerializeField]
  GameObject _PrimaryPauseContainer;
  [SerializeField]
  GameObject _PauseInfoContainer;
  [SerializeField]
  GameObject _PausePZInfoContainer;

  /// <summary>
  /// Each value maps to exactly one active container in SetPauseViewState.
  /// </summary>
  enum GamepadPauseViewState {
    Default,
    PauseInfo,
    PowerZoneInfo
  }

  /// <summary>
  /// Runs on every transition in, so the overlay always reopens on the main panel.
  /// </summary>
  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    Initialize();
  }

  void Initialize() {
    ResetView();
    _CloseButton.onClick.AddListener(() => {
      CloseOverlay();
    });
    _InfoButton.onClick.AddListener(() => {
      SetPauseViewState(GamepadPauseViewState.PauseInfo);
    });

    SetupPowerZoneButtonArray();
  }

  void SetupPowerZoneButtonArray() {
    //if this quick match contains an z, then is a power zone. otherwise will need to support other tracks.
    string trackId = ApplicationServices.GameService.PreviousTrackString.ToUpper();
    if(trackId.Contains("Z") || trackId.Contains("W")) {
      _FFPZButton.gameObject.SetActive(true);
      if(!_HasSetupPZPrefab) {
        // Zero-to-one anchors with a zero sizeDelta stretch the details prefab to fill its
        // container.
        GameObject p = Instantiate<GameObject>(_PowerZonePrefab, _PausePZInfoContainer.transform);
        RectTransform rt = p.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.sizeDelta = Vector2.zero;
        ZFXDetails_ViewController z = p.GetComponent<ZFXDetails_ViewController>();
        // The details prefab's own close button returns the overlay to the main panel.
        z._CloseButton.onClick.AddListener(() => {
          SetPauseViewState(GamepadPauseViewState.Default);
        });
        _HasSetupPZPrefab = true;
      }
      _FFPZButton.onClick.AddListener(() => {
        SetPauseViewState(GamepadPauseViewState.PowerZoneInfo);
      });
    } else {
      // On other tracks the button is hidden and gets no listener.
      _FFPZButton.gameObject.SetActive(false);
      return;
    }
  }

  /// <summary>
  /// Sets the PausePanel text and details.
  /// </summary>
	public void SetText(string titleText, string descriptionText) {
    // Only the title is upper-cased; the description is shown as given.
    _TitleText.text = titleText.ToUpper();
    _DescriptionText.text = descriptionText;
	}

  public void ResetView() {
    SetPauseViewState(GamepadPauseViewState.Default);
    // Quit and resume both start hidden after a reset.
    QuitButton.gameObject.SetActive(false);
    ResumeButton.gameObject.SetActive(false);
  }

  void SetItemModule(PauseViewItemModule module, GameItem item) {
    // A null item hides the whole module, so an empty bay shows nothing. The class label comes
    // from the localization key "itemClass." plus the item's AddOnStyle.
    if(item != null) {
      module.gameObject.SetActive(true);
      module.ItemNameText.text = item.ItemName.ToUpper();
      InstantiateTrackAnimationObject(item, module.ItemAnimationContainer);
      module.ItemClassText.text = Localization.Get("itemClass." + item.AddOnStyle).ToUpper();
    } else {
      module.gameObject.SetActive(false);
    }
  }

  public void UpdatePauseInfoModules(Gamepad localGamepad, bool isTruck) {
    GameItem topItem = null;
    GameItem bottomItem = null;
    // A bay's current index is used only when its list is non-null and non-empty. Otherwise the
    // item stays null and its module is hidden.
    if(localGamepad.AttackBay.Items != null && localGamepad.AttackBay.Items.Count > 0) {
      topItem = localGamepad.AttackBay.Items[localGamepad.AttackBay.CurrentItemIndex];
    }
    if(localGamepad.SupportBay.Items != null && localGamepad.SupportBay.Items.Count > 0) {
      bottomItem = localGamepad.SupportBay.Items[localGamepad.SupportBay.CurrentItemIndex];
    }
    SetItemModule(_TopViewItemModule, topItem);
    SetItemModule(_BottomViewItemModule, bottomItem);

    // Rage info follows isTruck, the same way as ShowTruckElements.
    _RageInfoContainer.gameObject.SetActive(isTruck);
  }

  void InstantiateTrackAnimationObject(GameItem item, Transform parentT) {
    // The animation prefab is looked up by the item's icon name under ItemDetailAnimations/.
    GameObject prefab = ResourceCache.sInstance.LoadAsset<GameObject>("ItemDetailAnimations/" + item.IconName, false);
    GameObject iPrefab = Object.Instantiate(prefab);
    //Get rid of all previous prefabs
    for(int i = parentT.childCount - 1; i >= 0; --i) {
      Object.Destroy(parentT.GetChild(i).gameObject);
    }
    iPrefab.transform.SetParent(parentT);
    iPrefab.transform.localScale = Vector3.one;
    iPrefab.transform.localPosition = Vector3.one;

    // Stretches the animation to fill the module's container.
    RectTransform trans = iPrefab.GetComponent<RectTransform>();
    trans.anchorMin = Vector2.zero;
    trans.anchorMax = Vector2.one;
    trans.sizeDelta = Vector2.zero;
    //activate after instantiated
    iPrefab.SetActive(true);
  }

  void SetPauseViewState(GamepadPauseViewState state) {
    // Every case activates exactly one container and hides the other two.
    switch(state) {
      case GamepadPauseViewState.Default: {
        _PrimaryPauseContainer.SetActive(true);
        _PauseInfoContainer.SetActive(false);
        _PausePZInfoContainer.SetActive(false);
      } break;

      case GamepadPauseViewState.PauseInfo: {
        _PrimaryPauseContainer.SetActive(false);
        _PauseInfoContainer.SetActive(true);
        _PausePZInfoContainer.SetActive(false);
      } break;

      case GamepadPauseViewState.PowerZoneInfo: {
        _PrimaryPauseContainer.SetActive(false);
        _PauseInfoContainer.SetActive(false);
        _PausePZInfoContainer.SetActive(true);
      } break;
    }
  }

  public void ShowTruckElements(bool showTruckElements) {
    // Toggles only the rage info and leaves the active panel unchanged.
    _RageInfoContainer.SetActive(showTruckElements);
  }

  void CloseOverlay() {
    // Closing the info panel simply returns to the main panel.
    SetPauseViewState(GamepadPauseViewState.Default);
  }
}
