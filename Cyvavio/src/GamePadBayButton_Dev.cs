/*
 * Drives one item bay on the dev gamepad. Setup shows the selected item's name and class and
 * decides which buttons are usable from the item and bay states. Presses and the next-item button
 * become BayAction requests sent through the single callback stored by AddAction, which must be
 * called before any press or tap because the callback is invoked directly. _PressedState follows
 * pointer down and up so that StopItemUseIfPressed can end an item use that is still held.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.Core;
using Cyvavio.Core.Utilities;

public class GamePadBayButton_Dev : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

  private System.Action<BayAction> _Action;
  [SerializeField]
  private Button BayButton;
  [SerializeField]
  private Button NextItemButton;

  [SerializeField]
  private Text TopBtnText;
  [SerializeField]
  private Text BottomBtnText;

  private GameItem _CurrentGameItem;
  private int _CurrentGameItemIndex;
  private List<GameItem> _GameItems;
  private ItemActionState _ItemState;
  private bool _ResetCoroutineActive = false;

  // NOTE: This logic is DEPRECATED for SimpleGamePad
  // We are manually tracking whether the bayButton is pressed on gamepad settings changes
  // This will need to be changed if we bring back bay buttons in the game view.
  // We also store/load gamepad settings for the user and we need to know what button is pressed
  // on app pause so we can reapply it when the app resumes.
  public PressedState _PressedState;

  /// <summary>
  /// Start runs Setup with whatever list is already stored. If Setup was not called earlier, that
  /// list is null, so the bay starts hidden.
  /// </summary>
  private void Start() {
    Setup(_GameItems, 0, ItemActionState.ItemActionStateReady, BayActionState.BayActionStateReady);
    _PressedState = PressedState.Not_Pressed;
    NextItemButton.onClick.AddListener(() => SelectNextItem());
  }


  /// <summary>
  /// A null or empty list hides the bay and returns before any field is changed, so the previous
  /// item and state remain.
  /// </summary>
  public void Setup(List<GameItem> items, int currentItemIndex, ItemActionState state, BayActionState bayState) {
    DAS.Debug("GamePadBayButton_Dev", "Setup called");
    if (items == null || items.Count == 0) {
      if (items == null) {
        DAS.Warn("GamePadBayButton_Dev", "item list is NULL");
      } else if (items.Count == 0) {
        DAS.Warn("GamePadBayButton_Dev", "item list is EMPTY");
      }
      SetBayVisibility(false);
      return;
    }
    SetBayVisibility(true);
    _GameItems = items;
    // An index past the end is pulled back to the last item, so index 5 with 3 items selects item
    // 2.
    if (currentItemIndex >= _GameItems.Count) {
      currentItemIndex = _GameItems.Count - 1;
    }
    _CurrentGameItem = _GameItems[currentItemIndex];
    _ItemState = state;
    DAS.Debug("GamePadBayButton_Dev", string.Format("CurrentItemIndex: {0} \nItem state: {1} \nBay state: {2} \nCurrentItemName: {3} \nItemCount: {4}",
      currentItemIndex, state, bayState, _CurrentGameItem.ItemName, _GameItems.Count));

    // Switching only makes sense with at least two items.
    if (_GameItems != null && _GameItems.Count > 1) {
      NextItemButton.interactable = true;
    } else {
      NextItemButton.interactable = false;
    }

    if (items != null) {
      // The class label comes from the localization key itemClass.<AddOnStyle>.
      BottomBtnText.text = Localization.Get("itemClass." + _CurrentGameItem.AddOnStyle).ToUpper();
      TopBtnText.text = _CurrentGameItem.ItemName.ToUpper();
      SetBayButtonState(state, bayState);
    }
  }

  private void SetBayButtonState(ItemActionState state, BayActionState bayState) {
    // A disabled bay wins over any item state. Otherwise, cooling down and not usable lock the
    // button, and every other state unlocks it.
    if (bayState == BayActionState.BayActionStateDisabled) {
      BayButton.interactable = false;
    } else {
      switch (state) {
      case ItemActionState.ItemActionStateCoolingDown:
        BayButton.interactable = false;
        break;
      case ItemActionState.ItemActionStateNotUsable:
        BayButton.interactable = false;
        break;
      default:
        BayButton.interactable = true;
        break;
      }
    }
  }

  public void SetBayVisibility(bool visible, bool setByGamepad = false) {
    var canvasGroup = NextItemButton.gameObject.GetComponent<CanvasGroup>();
    // Hiding makes both texts fully transparent and dims the next-item group to 0.75 with no
    // input, but leaves BayButton's own interactable setting alone.
    if (visible) {
      TopBtnText.color = new Color(1f, 1f, 1f, 1f);
      BottomBtnText.color = new Color(1f, 1f, 1f, 1f);
      canvasGroup.alpha = 1f;
      canvasGroup.interactable = true;
    } else {
      TopBtnText.color = new Color(1f, 1f, 1f, 0f);
      BottomBtnText.color = new Color(1f, 1f, 1f, 0f);
      canvasGroup.alpha = 0.75f;
      canvasGroup.interactable = false;
    }
  }

  public void SetBayEnabled(bool isEnabled) {
    BayButton.interactable = isEnabled;
  }

  private void SelectNextItem() {
    DAS.Debug("GamePadBayButton_Dev", "User tapped Select Next Item button");
    // Requests are ignored with fewer than two items or during cooldown. Only the switch-right
    // action is sent; the current item is not changed here.
    if (_GameItems.Count <= 1 || _ItemState == ItemActionState.ItemActionStateCoolingDown) {
      return;
    }
    _Action(BayAction.BayActionSwitchItemRight);
  }

  // For pointer down and pointer up events, we need to check the interactable setting
  // in order for color transition to be turned off and on appropriately.
  public void OnPointerDown(PointerEventData eventData) {
    // Because of the interactable check, a locked bay sends no start action and does not mark
    // itself pressed.
    if (BayButton.interactable) {
      DAS.Debug("GamePadBayButton_Dev", "Bay Button Down");
      _Action(BayAction.BayActionItemStart);
      _PressedState = PressedState.Currently_Pressed;
    }
  }

  public void OnPointerUp(PointerEventData eventData) {
    if (BayButton.interactable) {
      DAS.Debug("GamePadBayButton_Dev", "Bay Button Up");
      if (_ResetCoroutineActive) {
        StopCoroutine(ResetPointerUp(eventData));
      }
      _Action(BayAction.BayActionItemStop);
      _PressedState = PressedState.Not_Pressed;
    }
  }

  /// <summary>
  /// Waits 0.15 seconds, then sends a pointer-up through the event system to this object, which
  /// reaches OnPointerUp just as a real release would.
  /// </summary>
  private System.Collections.IEnumerator ResetPointerUp(PointerEventData data) {
    yield return new WaitForSeconds(0.15f);
    ExecuteEvents.Execute(gameObject, data, ExecuteEvents.pointerUpHandler);
    _ResetCoroutineActive = false;
  }

  public void AddAction(System.Action<BayAction> action) {
    _Action = action;
  }

  public void StopItemUseIfPressed() {
    if (_PressedState == PressedState.Currently_Pressed) {
      _Action(BayAction.BayActionItemStop);
    }
  }

  public enum PressedState {
    Currently_Pressed,
    Not_Pressed
  }
}
