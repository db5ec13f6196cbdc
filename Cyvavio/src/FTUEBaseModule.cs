/*
 * Abstract view whose panel changes look with its FTUEModuleState and reports progress through
 * events. SetModuleState records the new CurrentState and applies it. Init and Inactive collapse
 * and desaturate the panel, and Begin expands it and restores its materials. Complete shows the
 * check mark, raises OnFTUEStateAdvancedEvent and collapses the panel, while InUse changes
 * nothing. Subclasses drive it through the protected event raisers and the modal helpers.
 */
using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public abstract class FTUEBaseModule : View {
  public delegate void OnSendStatusText(string statusText);
  public delegate void OnModuleButtonPressed();
  public delegate void OnFTUEStateAdvanced();
  public delegate void RequestFTUERestart();

  public event OnSendStatusText OnSendStatusEvent;
  public event OnModuleButtonPressed OnModuleButtonPressedEvent;
  public event OnFTUEStateAdvanced OnFTUEStateAdvancedEvent;
  public event RequestFTUERestart OnRequestFTUERestartEvent;

  /// <summary>
  /// Every image here swaps material on desaturate and restore. The list must be assigned, because
  /// neither loop checks for null.
  /// </summary>
  public List<OverdriveImage> ModuleImagesForDesaturation;

  /// <summary>
  /// Optional: each use checks it for null. _CheckMarkObj and _ModuleIndicatorText are used
  /// unchecked and must be assigned.
  /// </summary>
  [SerializeField]
  protected OverdriveButton _ModuleButton;
  [SerializeField]
  protected OverdriveText _ModuleButtonText;
  [SerializeField]
  protected GameObject _CheckMarkObj;
  [SerializeField]
  protected OverdriveText _ModuleIndicatorText;
  [SerializeField]
  protected LayoutElement _ModuleLayoutElement;
  [SerializeField]
  protected RectTransform _ContentContainerRect;
  [SerializeField]
  protected Material _DesaturationMaterial;
  [SerializeField]
  protected byte ModuleNumber;

  /// <summary>
  /// Both default to Vector3.one, so expanding and collapsing change only the layout width unless
  /// they are set in the inspector.
  /// </summary>
  public Vector3 CollapsedScale = Vector3.one;
  public Vector3 ExpandedScale = Vector3.one;
  
  public bool IsModuleComplete = false;
  public FTUEModuleState CurrentState = FTUEModuleState.Inactive;

  /// <summary>
  /// Same steps as the base SetModuleInactive but not overridable, so Init always gets this reset.
  /// </summary>
  protected void SetModuleInit() {
    if (_ModuleButton != null) {
      _ModuleButton.gameObject.SetActive(false);
    }

    _CheckMarkObj.SetActive(false);
    _ModuleIndicatorText.gameObject.SetActive(true);
    IsModuleComplete = false;
  }

  protected virtual void SetModuleActive() {
    if (_ModuleButton != null) {
      _ModuleButton.gameObject.SetActive(true);
    }
  }

  protected virtual void SetModuleInactive() {
    if (_ModuleButton != null) {
      _ModuleButton.gameObject.SetActive(false);
    }

    _CheckMarkObj.SetActive(false);
    _ModuleIndicatorText.gameObject.SetActive(true);
    IsModuleComplete = false;
  }

  protected virtual void SetModuleComplete() {
    _CheckMarkObj.SetActive(true);
    _ModuleIndicatorText.gameObject.SetActive(false);

    if (_ModuleButton != null) {
      _ModuleButton.gameObject.SetActive(false);
    }

    // The event fires before IsModuleComplete is set, so listeners still read false.
    UpdateFTUEState();

    IsModuleComplete = true;
  }

  /// <summary>
  /// CurrentState is stored before the switch, so state handlers and event listeners already see
  /// the new value.
  /// </summary>
  public void SetModuleState(FTUEModuleState state) {
    CurrentState = state;
    switch (CurrentState) {
      case FTUEModuleState.Init:
        SetModuleInit();
        CollapseModule();
        DesaturateModal();
        break;
      case FTUEModuleState.Inactive:
        SetModuleInactive();
        CollapseModule();
        DesaturateModal();
        break;
      case FTUEModuleState.Begin:
        SetModuleActive();
        ExpandModule();
        RemoveDesaturation();
        break;
      case FTUEModuleState.InUse:
        //do nothing here
        break;
      case FTUEModuleState.Complete:
        SetModuleComplete();
        CollapseModule();
        break;
      default:
        break;
    }
  }

  protected void SendStatusText(string statusText) {
    if (OnSendStatusEvent != null) {
      OnSendStatusEvent(statusText);
    }
  }

  protected virtual void ShowModal(FTUEModalData data) {
    // The presented modal must be an sb_FTUE_Modal; otherwise the as cast gives null and the next
    // line cannot run.
    var modal = NavigationController.PresentModal("ftue_modal") as sb_FTUE_Modal;
    modal.InitializeWithData(data);
    // CloseModal removes this handler, so each presented modal is handled once.
    modal.OnDismissFTUEModalEvent += CloseModal;
  }

  protected virtual void CloseModal(sb_FTUE_Modal modal) {
    modal.OnDismissFTUEModalEvent -= CloseModal;
  }

  protected virtual void ModuleButtonPressed() {
    if (OnModuleButtonPressedEvent != null)
      OnModuleButtonPressedEvent();
  }

  protected virtual void UpdateFTUEState() {
    if (OnFTUEStateAdvancedEvent != null)
      OnFTUEStateAdvancedEvent();
  }

  /// <summary>
  /// Clears only the flag and check mark; the indicator text and button keep their state.
  /// </summary>
  protected virtual void ResetModule() {
    IsModuleComplete = false;
    _CheckMarkObj.SetActive(false);
  }

  protected virtual void RestartFTUE() {
    if (OnRequestFTUERestartEvent != null)
      OnRequestFTUERestartEvent();
  }

  protected virtual void ExpandModule() {
    // Width while expanded; CollapseModule restores 513.
    _ModuleLayoutElement.minWidth = 813;
    _ContentContainerRect.localScale = ExpandedScale;
  }

  protected virtual void CollapseModule() {
    _ModuleLayoutElement.minWidth = 513;
    _ContentContainerRect.localScale = CollapsedScale;
  }

  protected virtual void DesaturateModal() {
    foreach (OverdriveImage image in ModuleImagesForDesaturation) {
      image.material = _DesaturationMaterial;
    }
  }

  protected virtual void RemoveDesaturation() {
    foreach (OverdriveImage image in ModuleImagesForDesaturation) {
      image.material = image.defaultMaterial;
    }
  }
}
