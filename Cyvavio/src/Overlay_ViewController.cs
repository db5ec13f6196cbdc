/*
 * Overlay view controller that shows a line of text and a speaker image, and advances the overlay
 * director when dismissed. Dismissal can come from the Next button, a tap anywhere on the overlay,
 * or a timed delay. Each of these calls SceneDirector.Instance.OverlayDirector.SetNextOverlay.
 * DismissSelf clears the director's current overlay and destroys this object.
 */
using UnityEngine;
using System.Collections;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.UI;

public class Overlay_ViewController : ViewController {

  [SerializeField]
  private Text _OverLayText;

  [SerializeField]
  private CanvasGroup _OverLayCanvasGroup;

  [SerializeField]
  private OverdriveImage _SpeakerImage;

  [SerializeField]
  private Button _DevSkip;

  [SerializeField]
  private Button _TapAnywhereButton;

  [SerializeField]
  private bool _TapAnywhereToDismiss;

  public string audioID = string.Empty;

  public OverdriveButton NextButton;

  public bool DismissByCell;

  public bool DismissByVO;

  private bool _skippableScene;

  /// <summary>
  /// Reads and writes go through the text component. With no component, reads return null and
  /// writes are dropped.
  /// </summary>
  public string OverlayText {
    get {
      if (_OverLayText == null) {
        return null;
      }
      return _OverLayText.text;
    }
    set {
      if (_OverLayText != null) {
        _OverLayText.text = value;
      }
    }
  }

  /// <summary>
  /// Setting true while a NextButton exists rewires the button to advance the overlay. Setting
  /// false only stores the flag and leaves any existing listeners.
  /// </summary>
  public bool SkippableScene {
    get {
      return _skippableScene;
    }
    set {
      if (NextButton != null) {
        if (value) {
          NextButton.onClick.RemoveAllListeners();
          ButtonDismissal();
        }
      }
      _skippableScene = value;
    }
  }


  protected override void OnLoad() {
    base.OnLoad();

    // When tap-anywhere is on and no button is assigned, a Button is added to the canvas group's
    // object so any tap on it advances. This needs _OverLayCanvasGroup to be set.
    if (_TapAnywhereToDismiss) {
      if (_TapAnywhereButton == null) {
        _TapAnywhereButton = _OverLayCanvasGroup.gameObject.AddComponent<Button>();

      }
      _TapAnywhereButton.onClick.AddListener(() => {
        SceneDirector.Instance.OverlayDirector.SetNextOverlay();
      });
    }

    // The dev skip button, when assigned, is hidden on every load.
    if (_DevSkip != null) {
      _DevSkip.gameObject.SetActive(false);
    }
  }

  public void OverlaySetup(string text, string characterSpriteKey, string characterPlaceholderKey) {
    if (_OverLayText != null) {
      _OverLayText.text = text;
    }
    // A null sprite key leaves the speaker image as it is. The text is replaced only when the
    // label exists.
    if (_SpeakerImage != null && characterSpriteKey != null) {
      _SpeakerImage.SetSpriteFromKey(characterSpriteKey, characterPlaceholderKey);
    }
  }

  public void ButtonDismissal() {
    if (NextButton != null) {
      // Clears existing listeners first, so repeated calls leave exactly one advance handler on
      // the button.
      NextButton.onClick.RemoveAllListeners();
      NextButton.gameObject.SetActive(true);
      NextButton.onClick.AddListener(() => {
        DAS.Debug("Overlay_ViewController", "Dismiss by NextButton " + name);
        SceneDirector.Instance.OverlayDirector.SetNextOverlay();
      });
    }
  }

  /// <summary>
  /// Runs as a coroutine on this component, so the timer stops if the object is destroyed or
  /// deactivated first.
  /// </summary>
  public void TimedDismissal(float duration) {
    StartCoroutine(DismissAfterDelay(duration));
  }

  private IEnumerator DismissAfterDelay(float duration) {
    yield return new WaitForSeconds(duration);
    DAS.Debug("OverlayDirector.DismissAfterDelay", "Overlay Timed Dismissal Called :" + name);
    SceneDirector.Instance.OverlayDirector.SetNextOverlay();
  }

  public virtual void DismissSelf() {
    DAS.Debug("Overlay_ViewController", "Overlay Dismissal Called :" + name);
    if (NextButton != null) {
      NextButton.onClick.RemoveAllListeners();
    }
    // Clears the director's current overlay whenever one is set, whether or not it is this
    // overlay.
    if (SceneDirector.Instance.OverlayDirector.CurrentOverlay != null) {
      SceneDirector.Instance.OverlayDirector.CurrentOverlay = null;
    }
    Destroy(gameObject);
  }
}
