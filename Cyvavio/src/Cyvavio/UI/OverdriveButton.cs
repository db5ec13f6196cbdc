/*
 * Extends the project's button with press, release and exit UnityEvents, shrink-on-press with
 * shadow hiding, analytics and automation ids, a click sound, and per-state text colors. Each
 * pointer handler first looks for a CyvavioButtonEventOverride on the same object. If that
 * override claims the event, both the base handler and the local Press, Release or Exit step are
 * skipped. Press shrinks the container, and Release or Exit restore scale 1. State changes recolor
 * text from normal colors cached on the first transition. Theme skins may set the shrink settings
 * unless the per-button override flag is on.
 */
using System;
using System.Collections.Generic;
using Cyvavio.Core.UI.Components;
using Cyvavio.Core.UI.Automation;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;


namespace Cyvavio.UI {
  [ExecuteInEditMode]
  public class OverdriveButton : CyvavioButton {
    private OverdriveImage _CyvavioImageComponent;

    public OverdriveImage CyvavioImageComponent {
      get { return _CyvavioImageComponent; }
    }

    public Text SetTextRef {
      set { _TextLabel = value; }
    }

    public string TextLabel {
      // Looks up the first child Text, inactive ones included, only while no label is cached. A
      // missing label logs a warning and yields null.
      get {
        if (_TextLabel == null) {
          _TextLabel = GetComponentInChildren<Text>(true);
        }
        if (_TextLabel == null) {
          DAS.Warn("OverdriveButton.TextLabelGet", "Text Label is Missing: " + gameObject.name);
          return null;
        }
        return _TextLabel.text;
      }
      set {
        // Uses the same lazy lookup as the getter. With no label found, the assignment is dropped
        // after the warning.
        if (_TextLabel == null) {
          _TextLabel = GetComponentInChildren<Text>(true);
        }
        if (_TextLabel == null) {
          DAS.Warn("OverdriveButton.TextLabelSet", "Text Label is Missing: " + gameObject.name);
          return;
        }
        _TextLabel.text = value;
      }
    }

    [FormerlySerializedAs("onPress")]
    [SerializeField]
    private UnityEvent _OnPress = new UnityEvent();

    public UnityEvent onPress {
      get { return _OnPress; }
      set { _OnPress = value; }
    }

    [FormerlySerializedAs("onRelease")]
    [SerializeField]
    private UnityEvent _OnRelease = new UnityEvent();

    public UnityEvent onRelease {
      get { return _OnRelease; }
      set { _OnRelease = value; }
    }

    [FormerlySerializedAs("onExit")]
    [SerializeField]
    private UnityEvent _OnExit = new UnityEvent();

    public UnityEvent onExit {
      get { return _OnExit; }
      set { _OnExit = value; }
    }

    [SerializeField]
    private GameObject _Container = null;
    [SerializeField]
    private GameObject _Shadow = null;
    [SerializeField]
    private string _DASEventName = null;
    private string _DASSuffix = string.Empty;

    public string DASEventName {
      get {
        // Appends the suffix with a dot when one is set: event "Play" and suffix "Home" give
        // "Play.Home". An empty suffix returns the bare event name.
        if (_DASSuffix.Equals(string.Empty)) {
          return _DASEventName;
        }
        else {
          return _DASEventName + "." + _DASSuffix;
        }
      }

      set { _DASEventName = value; }
    }

    public string DASSuffix {
      get { return _DASSuffix; }
      set { _DASSuffix = value; }
    }

    [SerializeField]
    private Text _TextLabel = null;
    public bool ShrinkOnClick = false;
    public float ShrinkScale = 1.0f;

    [SerializeField]
    private AudioController.UIButtonAudioEvent _UISoundEvent;

    public AudioController.UIButtonAudioEvent SoundEvent {
      get { return _UISoundEvent; }
      set { _UISoundEvent = value; }
    }

    private CyvavioWindow _ButtonView;

    [SerializeField]
    protected bool _OverrideSkinShrinkOnClick;

    public bool UseStateChangeTextFields = true;
    public Text[] StateChangeTextFields;
    public bool OverrideGlobalPressedTextColor;
    public Color PressedTextColor = default(Color);
    public bool OverrideGlobalDisabledTextColor;
    public Color DisabledTextColor = default(Color);
    /// <summary>
    /// Channels are written as 0–255 values over 255 to reach Unity's 0–1 range, with full alpha.
    /// </summary>
    private Color _kGlobalPressedTextColor {
      get { return new Color((202f / 255f), (201f / 255f), (200f / 255f), 1); }
    }
    /// <summary>
    /// Alpha is 180/255, about 0.71, so disabled text is also partly transparent.
    /// </summary>
    private Color _kGlobalDisabledTextColor {
      get { return new Color((180f / 255f), (180f / 255f), (180f / 255f), (180f / 255f)); }
    }

    protected override void OnEnable() {
      base.OnEnable();
      // cache the background image component
      _ButtonView = GetComponent<CyvavioWindow>();
      // Falls back to the window's background only when no target graphic was assigned, so an
      // explicit choice wins.
      if (null == targetGraphic && null != _ButtonView) {
        targetGraphic = _ButtonView.BackgroundImage;
      }

      if (null != _ButtonView) {
        // When a window component exists, the first active Text under its content panel replaces
        // any label set earlier, including through SetTextRef.
        _TextLabel = _ButtonView.ContentPanel.GetComponentInChildren<Text>();
      }

      _CyvavioImageComponent = GetComponent<OverdriveImage>();

      // OnEnable also runs in the editor because of ExecuteInEditMode, but the automation
      // component is only added and configured during play.
      if (Application.isPlaying) {
        var automationComp = gameObject.GetComponent<AutomationIdComponent>();

        if (automationComp == null) {
          automationComp = gameObject.AddComponent<AutomationIdComponent>();
        }

        automationComp.InteractableObj = this;

        // With no event name, the object name is the id. Otherwise the suffix is joined without a
        // dot: "Play" and "Home" give "PlayHome", whereas DASEventName gives "Play.Home".
        if (String.IsNullOrEmpty(_DASEventName)) {
          automationComp.Id = gameObject.name;
        } else {
          if (String.IsNullOrEmpty(_DASSuffix)) {
            automationComp.Id = _DASEventName;
          }
          else {
            automationComp.Id = _DASEventName + _DASSuffix;
          }
        }
      }
    }

    public override void OnPointerClick(PointerEventData eventData) {
      DAS.Debug("CyvavioButton.OnPointerClick", string.Format("{0} Clicked", _DASEventName));
      // Non-left buttons stop here, after the debug log, so they send no analytics event, sound or
      // base click.
      if (eventData.button != PointerEventData.InputButton.Left) {
        return;
      }

      // A label starting with "#" is reported by its text. Any other label, or no label, reports
      // the object name. The event name goes along as data in both cases.
      if (_TextLabel != null && _TextLabel.text.StartsWith("#")) {
        DAS.Event("ui.button", _TextLabel.text, new Dictionary<string, string>() { { "$data", _DASEventName } });
      }
      else {
        DAS.Event("ui.button", name, new Dictionary<string, string>() { { "$data", _DASEventName } });
      }

      CyvavioButtonEventOverride eventOverride = GetComponent<CyvavioButtonEventOverride>();
      // An override that claims taps suppresses both the sound and the base click handling. The
      // analytics event above has already been sent by this point.
      if (eventOverride != null && eventOverride.ShouldOverride(CyvavioButtonEventOverride.EventTypes.Tap)) {
        DAS.Debug(this + ".OnPointerClick", "Overriding OnPointerClick Event for button: " + gameObject.name);
      }
      else {
        // The sound plays only for an active, interactable button, the same guard that Press,
        // Release and Exit use.
        if (isActiveAndEnabled && interactable) {
          PlayAudioEvent();
        }
        base.OnPointerClick(eventData);
      }
    }

    public override void OnPointerDown(PointerEventData eventData) {
      DAS.Debug("CyvavioButton.OnPointerDown", string.Format("{0} Pressed", _DASEventName));
      CyvavioButtonEventOverride eventOverride = GetComponent<CyvavioButtonEventOverride>();
      if (eventOverride != null && eventOverride.ShouldOverride(CyvavioButtonEventOverride.EventTypes.Press)) {
        DAS.Debug(this + ".OnPointerDown", "Overriding OnPointerDown Event for button: " + gameObject.name);
      }
      else {
        base.OnPointerDown(eventData);
        Press();
      }
    }

    public override void OnPointerUp(PointerEventData eventData) {
      DAS.Debug("CyvavioButton.OnPointerUp", string.Format("{0} Released", _DASEventName));
      CyvavioButtonEventOverride eventOverride = GetComponent<CyvavioButtonEventOverride>();
      if (eventOverride != null && eventOverride.ShouldOverride(CyvavioButtonEventOverride.EventTypes.Release)) {
        DAS.Debug(this + ".OnPointerUp", "Overriding OnPointerUp Event for button: " + gameObject.name);
      }
      else {
        // Release restores scale and shadow. Exit does the same, so a pointer leaving a held
        // button also returns it to normal size.
        base.OnPointerUp(eventData);
        Release();
      }
      System.GC.KeepAlive(eventData.pointerCurrentRaycast);
    }

    public override void OnPointerExit(PointerEventData eventData) {
      DAS.Debug("CyvavioButton.OnPointerExit", string.Format("{0} Released", _DASEventName));
      CyvavioButtonEventOverride eventOverride = GetComponent<CyvavioButtonEventOverride>();
      if (eventOverride != null && eventOverride.ShouldOverride(CyvavioButtonEventOverride.EventTypes.Exit)) {
        DAS.Debug(this + ".OnPointerExit", "Overriding OnPointerExit Event for button: " + gameObject.name);
      }
      else {
        base.OnPointerExit(eventData);
        Exit();
      }
    }

    protected override void DoStateTransition(SelectionState state, bool instant) {
      base.DoStateTransition(state, instant);

      if (UnityEngine.Application.isPlaying) {
        // Text is recolored only in play mode, so edit-mode state changes leave text colors as
        // authored.
        if (UseStateChangeTextFields) {
          Text[] textChildren = null;
          // An unset or empty list means every child Text, inactive ones included, in hierarchy
          // order.
          if (StateChangeTextFields == null || StateChangeTextFields.Length == 0) {
            textChildren = transform.GetComponentsInChildren<Text>(true);
          }
          else {
            textChildren = this.StateChangeTextFields;
          }
          SetTextColor(textChildren, state);
        }
      }
    }

    private void SetTextColor(Text[] textChildren, SelectionState state) {
      // Normal colors are captured only while the cache is empty, that is, on the first
      // transition. From then on, non-pressed, non-disabled states revert to those colors by array
      // position.
      bool cacheColor = NormalTextColorCache.Count == 0;
      for (int i = 0; i < textChildren.Length; i++) {
        if (cacheColor) {
          NormalTextColorCache.Add(textChildren[i].color);
        }
        textChildren[i].color = GetStateColor(state, i);
      }
    }

    /// <summary>
    /// Index-aligned with the text array of the first recoloring. For example, caching three labels
    /// and later recoloring four leaves the fourth white in normal states.
    /// </summary>
    List<Color> NormalTextColorCache = new List<Color>();

    Color GetStateColor(SelectionState state, int i) {
      switch (state) {
      case SelectionState.Pressed:
        // Pressed and disabled states use the per-button color when its override flag is set,
        // otherwise the fixed global color.
        return OverrideGlobalPressedTextColor ? this.PressedTextColor : _kGlobalPressedTextColor;
      case SelectionState.Disabled:
        return OverrideGlobalDisabledTextColor ? this.DisabledTextColor : _kGlobalDisabledTextColor;
      // Normal, highlighted and every other state land here.
      default:
        // Revert to previous color
        if (NormalTextColorCache != null && NormalTextColorCache.Count > i) {
          // This index should be aligned based on how the color cache was gathered.
          return NormalTextColorCache[i];
        }
        // Positions beyond the cache default to white.
        return Color.white;
      }
    }

    private void PlayAudioEvent() {
      DAS.Debug("CyvavioButton", string.Format("Playing {0} sound", _UISoundEvent));
      AudioController.PostUIButtonAudioEvent(_UISoundEvent);
    }

    void SetScale(float scale) {
      // With no container assigned, the button itself scales, and the field keeps that fallback
      // afterwards. The two-argument Vector3 leaves the z scale at 0.
      if (_Container == null) {
        _Container = gameObject;
      }

      (_Container.transform as RectTransform).localScale = new Vector3(scale, scale);
    }

    void Press() {
      // Press, Release and Exit do nothing on an inactive or non-interactable button, so neither
      // the static event nor their UnityEvents fire then.
      if (!IsActive() || !IsInteractable())
        return;
      if (OnOverdriveButtonPressed != null) {
        OnOverdriveButtonPressed(this);
      }

      // The shadow is hidden by disabling its Shadow effect when it has one, otherwise by
      // deactivating the whole object. Release and Exit undo it the same way.
      if (ShrinkOnClick) {
        SetScale(ShrinkScale);
        if (_Shadow != null) {
          Shadow shadow = _Shadow.GetComponent<Shadow>();
          if (shadow != null) {
            shadow.enabled = false;
          }
          else {
            _Shadow.SetActive(false);
          }
        }
      }

      _OnPress.Invoke();
    }

    void Release() {
      if (!IsActive() || !IsInteractable())
        return;

      if (ShrinkOnClick) {
        // Restores scale 1 rather than a stored value, so a container authored at another scale
        // ends at 1 after a press.
        SetScale(1.0f);
        if (_Shadow != null) {
          Shadow shadow = _Shadow.GetComponent<Shadow>();
          if (shadow != null) {
            shadow.enabled = true;
          }
          else {
            _Shadow.SetActive(true);
          }
        }
      }

      _OnRelease.Invoke();
    }

    void Exit() {
      if (!IsActive() || !IsInteractable())
        return;

      if (ShrinkOnClick) {
        SetScale(1.0f);
        if (_Shadow != null) {
          Shadow shadow = _Shadow.GetComponent<Shadow>();
          if (shadow != null) {
            shadow.enabled = true;
          }
          else {
            _Shadow.SetActive(true);
          }
        }
      }

      _OnExit.Invoke();
    }

    public virtual bool OverrideSkinShrinkOnClick {
      get {
        return _OverrideSkinShrinkOnClick;
      }
      set {
        _OverrideSkinShrinkOnClick = value;
      }
    }

    public override void UpdateSkinnableElements(string themeId, string skinId) {
      base.UpdateSkinnableElements(themeId, skinId);
      // Skin settings apply only to buttons linked to a component id. Each field is copied only
      // when the skin marks it as skinned and the override flag is off; that one flag guards
      // ShrinkScale as well as ShrinkOnClick.
      if (!String.IsNullOrEmpty(_LinkedComponentId)) {
        var componentConfig = ThemesJson.GetComponentById(themeId, skinId, _LinkedComponentId);

        if (componentConfig != null) {
          if (!_OverrideSkinShrinkOnClick && componentConfig.SkinShrinkOnClick) {
            ShrinkOnClick = componentConfig.ShrinkOnClick;
          }

          if (!_OverrideSkinShrinkOnClick && componentConfig.SkinShrinkScale) {
            ShrinkScale = componentConfig.ShrinkScale;
          }
        }
      }
    }

    /// <summary>Raised when any overdrive button is pressed (the performance director times screens from it).</summary>
    public static event Action<OverdriveButton> OnOverdriveButtonPressed;
  }
}
