/*
 * Shows the current item of a gamepad item bay and reports presses through one callback. Setup
 * stores the item list, disables and hides the bay when the list is empty, and otherwise clamps
 * the index, fades the item data in, and fills text, image and button state. SetBayButtonState
 * turns item and bay states into alphas and interactability, while SetBayEnabled and
 * SetBayVisibility toggle the bay apart from the item state. Pointer down and up and the next-item
 * button send BayActions to the callback given by AddAction, so AddAction must run before any
 * press or tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using DG.Tweening;
using Cyvavio.Core.Utilities;

public class GamePadBayButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

  [SerializeField]
  private Button BayButton;

  [SerializeField]
  private OverdriveImage ButtonSprite;

  [SerializeField]
  private Text ButtonText;

  [SerializeField]
  private Text FancyName;

  [SerializeField]
  private Button NextItemButton;

  [SerializeField]
  private OverdriveImage ItemImage;

  [SerializeField]
  private OverdriveImage ItemGlow;

  [SerializeField]
  private CanvasGroup _ItemDataCg;

  public enum PressedState { Currently_Pressed, Not_Pressed }

  /// <summary>
  /// Set through SetBayEnabled and checked by SetBayButtonState, so a disabled bay stays dimmed
  /// whatever item state arrives.
  /// </summary>
  private bool _BayDisabled = false;
  /// <summary>
  /// Kept so SetBayEnabled(true) can reapply the last item state.
  /// </summary>
  private ItemActionState _LastItemActionState;
  private Action<BayAction> _Action;

  private GameItem _CurrentGameItem;
  private int _CurrentGameItemIndex;
  private List<GameItem> _GameItems;
  private ItemActionState _ItemState;
  private bool _ResetCoroutineActive = false;
  private bool _IsInitialized = false;
  /// <summary>
  /// Holds the setByGamepad flag from the latest SetBayVisibility call; while true, Setup does not
  /// force the bay visible and enabled.
  /// </summary>
  private bool _BaySetInvisibleByGamepad = false; // did a Cargo Bay Visibility message come in to hide it?
  /// <summary>
  /// Read by StopItemUseIfPressed to tell whether a stop action is still owed.
  /// </summary>
  public PressedState _PressedState;

  // Use this for initialization
  private void Start() {
    // Set before Setup so that this call also writes the UI fields, which an earlier Setup call
    // made before Start skips.
    _IsInitialized = true;

    if (_ItemDataCg != null) {
      _ItemDataCg.alpha = 0;
    }
    
    // Status state is usually updated quite soon after Start and this will be overwritten (even before we've faded in)
    Setup(_GameItems, 0, ItemActionState.ItemActionStateReady, BayActionState.BayActionStateReady);

    _PressedState = PressedState.Not_Pressed;

    // Add button listeners
    if (NextItemButton != null) {
      NextItemButton.onClick.AddListener(() => {
        SelectNextItem();
      });
    }
  }

  public void Setup(List<GameItem> items, int currentItemIndex, ItemActionState state, BayActionState bayState) {
    DAS.Debug("GamePadBayButton", "Setup called");

    // Stored even when empty so SetBayEnabled and SetNextItemButtonInteractable see the same list.
    _GameItems = items;

    // if we had no items, disable the bay and bail out
    if (items == null || items.Count == 0) {
      if (items == null) {
        DAS.Warn("GamePadBayButton", "item list is NULL");
      }
      else if (items.Count == 0) {
        DAS.Debug("GamePadBayButton", "item list is EMPTY");
      }
      SetBayEnabled(false);
      SetBayVisibility(false);
      return;
    }

    if (!_BaySetInvisibleByGamepad) {
      SetBayEnabled(true);
      SetBayVisibility(true);
    }

    // Only the upper end is clamped: index 5 with three items becomes 2.
    if (currentItemIndex >= _GameItems.Count) {
      currentItemIndex = _GameItems.Count - 1;
    }

    // The shown item changes only here, so switching items takes a later Setup call.
    _CurrentGameItem = _GameItems[currentItemIndex];
    _ItemState = state;

    DAS.Debug("GamePadBayButton", string.Format("{0} CurrentItemIndex:{1} \nItem state:{2} \nBay state:{3} \nCurrentItemName:{4} \nItemCount:{5}\nDisabled:{6}", gameObject.name, currentItemIndex, state, bayState, _CurrentGameItem.ItemName, _GameItems.Count, _BayDisabled));
    DAS.Debug("GamePadBayButton", string.Format("CurrentItemImageName: {0}", _CurrentGameItem.ImageName));

    if (_ItemDataCg != null) {
      _ItemDataCg.DOFade(1, 0.5f);
    }

    SetNextItemButtonInteractable(true);

    // Before Start the list and state are stored but no text, image or button state is written.
    if (_IsInitialized && items != null) {
      // Update UI With Item Data
      ButtonText.text = Localization.Get("itemClass." + _CurrentGameItem.AddOnStyle).ToUpper();
      FancyName.text = _CurrentGameItem.ItemName.ToUpper();
      ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(_CurrentGameItem, ItemImageSize.Medium));
      SetBayButtonState(state, bayState);
    }
  }

  private void SetNextItemButtonInteractable(bool desiredValue) {
    if (NextItemButton != null) {
      // The next-item button is live only when there is more than one item to cycle to.
      if (desiredValue && _GameItems != null && _GameItems.Count > 1) {
        NextItemButton.interactable = true;
      }else{
        NextItemButton.interactable = false;
      }
    }
  }

  private void SetBayButtonState(ItemActionState state, BayActionState bayState) {
    DAS.Debug("GamePadBayButton", string.Format("{0} - ItemActionState: {1} \nBayState: {2}", gameObject.name, state, bayState));

    _LastItemActionState = state;

    // A disabled bay overrides every item state.
    if (bayState == BayActionState.BayActionStateDisabled || _BayDisabled) {
      ButtonSprite.canvasRenderer.SetAlpha(0.5f);
      BayButton.interactable = false;
      SetNextItemButtonInteractable(false);
      ItemGlow.canvasRenderer.SetAlpha(0.5f);
    }
    else {
      switch (state) {
      case ItemActionState.ItemActionStateInUse:
      // These states dim the bay and block switching but leave BayButton.interactable as it was.
      case ItemActionState.ItemActionStateCharging:
        ButtonSprite.canvasRenderer.SetAlpha(0.5f);
        ItemGlow.canvasRenderer.SetAlpha(0.5f);
        SetNextItemButtonInteractable(false);
        break;
      case ItemActionState.ItemActionStateCoolingDown:
        // No way of testing this yet in game menus, can only see if user is forced into Fueling Controls view
        ButtonSprite.canvasRenderer.SetAlpha(0.5f);
        BayButton.interactable = false;
        SetNextItemButtonInteractable(false);
        ItemGlow.canvasRenderer.SetAlpha(0.5f);
        break;
      // Pressable at full sprite alpha, but the glow is at 0.75 and switching is blocked.
      case ItemActionState.ItemActionStateNotUsable:
        ButtonSprite.canvasRenderer.SetAlpha(1f);
        BayButton.interactable = true;
        SetNextItemButtonInteractable(false);
        ItemGlow.canvasRenderer.SetAlpha(0.75f);
        break;
      default:
        ButtonSprite.canvasRenderer.SetAlpha(1f);
        BayButton.interactable = true;
        SetNextItemButtonInteractable(true);
        ItemGlow.canvasRenderer.SetAlpha(1f);
        break;
      }
    }
  }

  public void SetBayVisibility(bool visible, bool setByGamepad = false) {
    DAS.Debug("GamePadBayButton", string.Format("SetBayVisibility({0}, {1})", visible, setByGamepad));
    // Expects a CanvasGroup on the same GameObject.
    var cg = GetComponent<CanvasGroup>();

    CanvasGroup cgNextButton = null;
    if (NextItemButton != null) {
      cgNextButton = NextItemButton.gameObject.GetComponent<CanvasGroup>();
    }

    // Any call resets this flag, so a later call without setByGamepad lets Setup show the bay
    // again.
    _BaySetInvisibleByGamepad = setByGamepad;
    if (visible) {
      cg.alpha = 1f;
      ItemImage.color = new Color(1f, 1f, 1f, 1f);
      ButtonText.color = new Color(1f, 1f, 1f, 1f);
      cg.interactable = true;

      if (NextItemButton != null) {
        cgNextButton.alpha = 1f;
        cgNextButton.interactable = true;
      }
    }
    else {
      // Hidden keeps the bay frame at 0.75 alpha but makes item image and text fully transparent
      // and blocks input.
      cg.alpha = 0.75f;
      ItemImage.color = new Color(1f, 1f, 1f, 0f);
      ButtonText.color = new Color(1f, 1f, 1f, 0f);
      cg.interactable = false;

      if (NextItemButton != null) {
        cgNextButton.alpha = 0.75f;
        cgNextButton.interactable = false;
      }
    }
  }

  public void SetBayHightlight(bool visible) {
    if (visible) {
      // 40 yoyo loops of 0.75 s pulse green for 30 seconds.
      ButtonSprite.DOColor(Color.green, 0.75f).SetId("highlight").SetLoops(40, LoopType.Yoyo).SetEase(Ease.InOutCirc);
    }
    else {
      // Kill by id stops every tween with the "highlight" id, not only this button's.
      DOTween.Kill("highlight");
    }
  }

  public void SetBayEnabled(bool isEnabled) {
    DAS.Debug("GamePadBayButton", string.Format("{0} - SetBayEnabled({1})", gameObject.name, isEnabled));

    // With no items the bay cannot be enabled, whatever the caller asks.
    if (_GameItems == null || _GameItems.Count == 0) {
      isEnabled = false;
      DAS.Debug("GamePadBayButton", string.Format("{0} - AUTO SetBayEnabled(false) because items are NULL", gameObject.name));
    }
    _BayDisabled = !isEnabled;
    BayButton.interactable = isEnabled;
    SetNextItemButtonInteractable(isEnabled);
    if (isEnabled) {
      // Enabling reapplies the last item state with a ready bay, undoing the dimming of a disabled
      // bay.
      SetBayButtonState(_LastItemActionState, BayActionState.BayActionStateReady);
    }
  }

  private void SelectNextItem() {
    DAS.Debug("GamePadBayButton", "User tapped Select Next Item button");

    // Taps are ignored with one item or fewer, or while cooling down.
    if (_GameItems.Count <= 1 || _ItemState == ItemActionState.ItemActionStateCoolingDown) {
      return;
    }

    // Only asks the callback to switch right; the shown item changes when Setup is called again.
    _Action(BayAction.BayActionSwitchItemRight);
  }

  public void OnPointerDown(PointerEventData eventData) {
    if (BayButton.interactable) {
      DAS.Debug("GamePadBayButton", "Bay Button Down");
      _Action(BayAction.BayActionItemStart);
      // Recorded so StopItemUseIfPressed can send the matching stop.
      _PressedState = PressedState.Currently_Pressed;
    }
  }

  public void OnPointerUp(PointerEventData eventData) {
    if (BayButton.interactable) {
      DAS.Debug("GamePadBayButton", "Bay Button Up");

      if (_ResetCoroutineActive) {
        StopCoroutine(ResetPointerUp(eventData));
      }
      // Sends stop only if the button is still interactable at release.
      _Action(BayAction.BayActionItemStop);
      _PressedState = PressedState.Not_Pressed;
    }
  }

  private IEnumerator ResetPointerUp(PointerEventData data) {
    yield return new WaitForSeconds(0.15F);
    ExecuteEvents.Execute(gameObject, data, ExecuteEvents.pointerUpHandler);
    _ResetCoroutineActive = false;
  }

  public void AddAction(Action<BayAction> action) {
    _Action = action;
  }

  public void StopItemUseIfPressed() {
    if (_PressedState == PressedState.Currently_Pressed) {
      // Leaves _PressedState unchanged, so it reads pressed until the next pointer-up.
      _Action(BayAction.BayActionItemStop);
    }
  }
}
