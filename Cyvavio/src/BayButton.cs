/*
 * Drives one on-screen item bay: a main button that starts and stops use of the current item, and
 * an optional next-item button that asks to switch items. Pointer events and next-item clicks
 * become BayAction values, which go to the single callback set through AddAction until EndActions
 * is called. Setup takes the item list, index, item and bay states and cooldown data from outside
 * and picks the current item and its interaction style. SetBayButtonState then applies images,
 * colours and interactability. While not paused, Update advances the cooldown, overheat or charge
 * fill each frame from the rate held in CooldownData.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;


/// <summary>
/// Implements the pointer down and up handlers so the event system calls OnPointerDown and
/// OnPointerUp when this bay's graphic is pressed and released.
/// </summary>
public class BayButton : Cyvavio.BaseBehaviour, IPointerUpHandler, IPointerDownHandler {

    //Input Processing
    private Action<BayAction> _Action;


    //UI
    [HideInInspector]
    public PressedState _PressedState;
    /// <summary>
    /// Only OnPointerDown sets Currently_Pressed, and only when the main button is interactable;
    /// OnPointerUp sets Not_Pressed again. While pressed, item switching and ResetSprite are
    /// skipped, and the charge glow may show.
    /// </summary>
    public enum PressedState
    {
        Currently_Pressed,
        Not_Pressed
    }

    /// <summary>
    /// Alpha values written to the canvas groups by SetBayVisibility and PerformFadeout.
    /// </summary>
    private static readonly float VISIBLE = 1f;
    private static readonly float INVISIBLE = 0f;

    [SerializeField]
    public Cyvavio.UI.OverdriveButton _BayButton;

    [SerializeField]
    private OverdriveImage _ButtonSprite;

    [SerializeField]
    private Button _NextItemButton;

    [SerializeField]
    private RectTransform _NextButtonContents;
    
    [SerializeField]
    private EventTrigger _NextButtonTrigger;

    [SerializeField]
    private OverdriveImage _ItemImage;

    [SerializeField]
    private CanvasGroup _ItemCg;

    [SerializeField]
    private CanvasGroup _BayCg;

    [SerializeField]
    private Material _DesaturatedMaterial;

    /// <summary>
    /// Scale given to the next-item button contents while that button is pressed; 1.0 leaves them
    /// unchanged.
    /// </summary>
    public float ShrinkScale = 1.0f;

    [SerializeField]
    private RectTransform _ShrinkContainer;

    [SerializeField]
    private GameObject _ChargeGlowObj;
    
    [SerializeField]
    private Animator _LockedStateAnimator;

    [SerializeField]
    private OverdriveImage _CooldownImage;

    [SerializeField]
    private OverdriveImage _OverheatImage;

    [SerializeField]
    private OverdriveImage _ChargeImage;

    /// <summary>
    /// True after SetBayEnabled(false). SetBayState and SetBayButtonState then keep the bay greyed
    /// out and non-interactive, whatever state they are given.
    /// </summary>
    private bool _BayDisabled;

    public Color DisabledColor = Color.grey;

    //Internal Data
    private ItemActionState _LastItemActionState;
    private GameItem _CurrentGameItem;
    private int _CurrentGameItemIndex;
    private List<GameItem> _GameItems;
    /// <summary>
    /// Item state from the last Setup. Update and SelectNextItem read it to tell whether a cooldown
    /// is running; SetBayButtonState does not change it.
    /// </summary>
    private ItemActionState _ItemState;
    /// <summary>
    /// Its rate drives every per-frame fill in Update. Setup replaces it with the caller's data,
    /// and SetBayState zeroes both value and rate when the bay is disabled, which stops all fills
    /// from moving.
    /// </summary>
    private CooldownData _CooldownData;
    /// <summary>
    /// Colour restored by SetVisualeState when the bay is enabled.
    /// </summary>
    private Color _OriginalColor;

    private bool _IsInitialized;
    /// <summary>
    /// Set only at the end of OnLoad, and only when a next-item button exists; until then
    /// SetBayButtonLockState does nothing.
    /// </summary>
    private bool _IsInitialSetupComplete;
    /// <summary>
    /// Lets Setup fire the Unlock trigger only when the bay was locked before.
    /// </summary>
    private bool _WasPreviouslyLocked;
    private bool _IsCurrentItemFullAuto;
    private bool _IsCurrentItemCharge;
    private bool _IsShrunk;
    private bool _IsPaused;

    /// <summary>
    /// While true, Update stops advancing every fill, so each one freezes at its current value.
    /// </summary>
    public bool IsPaused {
        get {
            return _IsPaused;
        }

        set {
            _IsPaused = value;
        }
    }

    private bool _GameEnded;

    /// <summary>
    /// Prepares the fill images, then runs Setup with whatever _GameItems holds. With no items yet,
    /// that path locks, hides and disables the bay. The lock animation is skipped there because
    /// _IsInitialSetupComplete is still false at that point.
    /// </summary>
    protected override void OnLoad() {
        this._CooldownData = new CooldownData();
        this._IsInitialized = true;
        this._CooldownImage.gameObject.SetActive(false);
        // The cooldown fill starts full. SetBayButtonState refills it to 1 whenever a cooldown
        // ends.
        this._CooldownImage.fillAmount = 1.0f;
        this._OverheatImage.fillAmount = 0f;
        this._ChargeImage.fillAmount = 0f;
        // Must be captured before Setup runs, because Setup's empty-list path reaches
        // SetVisualeState(false), which turns the sprite to DisabledColor.
        this._OriginalColor = _ButtonSprite.color;

        if (this._ItemCg != null) {
            _ItemCg.alpha = (INVISIBLE);
        }

        this.Setup(this._GameItems, 0, ItemActionState.ItemActionStateReady, 
                                BayActionState.BayActionStateReady, new CooldownData());

        _PressedState = PressedState.Not_Pressed;
        if (this._NextItemButton != null) {

            // button event (in this case we click).
            this._NextItemButton.onClick.AddListener(() => {
                this.SelectNextItem();
            });

            // press event on the event trigger
            EventTrigger.Entry pressEvent = new EventTrigger.Entry();
            // The press and release entries only shrink and restore the next button's contents.
            // The item switch itself comes from onClick above.
            pressEvent.eventID = EventTriggerType.PointerDown;
            pressEvent.callback.AddListener((eventData) => {this.OnNextItemButtonPress();});
            this._NextButtonTrigger.triggers.Add(pressEvent);

            // release event on the event trigger
            EventTrigger.Entry releaseEvent = new EventTrigger.Entry();
            releaseEvent.eventID = EventTriggerType.PointerUp;
            releaseEvent.callback.AddListener((eventData) => {this.OnNextItemButtonRelease();});
            this._NextButtonTrigger.triggers.Add(releaseEvent);

            // Set only here, so a bay without a next-item button never plays lock or unlock
            // animations.
            this._IsInitialSetupComplete = true;
        }
    }

    /// <summary>
    /// Each fill grows by CooldownRate per second. For example, a rate of 0.5 fills from 0 to 1 in
    /// two seconds, adding about 0.008 per frame at 60 frames per second. Full-auto items use the
    /// overheat image instead of the cooldown image, and charge items use the charge image.
    /// </summary>
    void Update()
    {
        if (this._ItemState == ItemActionState.ItemActionStateCoolingDown && 
            !_IsCurrentItemFullAuto && !IsPaused) {
            this._CooldownImage.fillAmount += _CooldownData.CooldownRate * Time.deltaTime;
            Mathf.Clamp(this._CooldownImage.fillAmount, 0, 1);
        }
        if (this._IsCurrentItemFullAuto && !IsPaused) {
            SetFullAutoWeaponState();
        }
        if (this._IsCurrentItemCharge  && !IsPaused) {
            SetChargeWeaponState();
        }
    }

    /// <summary>
    /// After this, ExecuteAction drops every action; nothing in this class sets the flag back.
    /// </summary>
    public void EndActions() {
        _GameEnded = true;
    }

    /// <summary>
    /// A null or empty list locks the bay, hides the next button, disables the bay and returns
    /// early, leaving the previous item and images in place. Otherwise the bay is unlocked if
    /// needed, shown and enabled, and the current item, interaction style and state are applied.
    /// </summary>
    public void Setup(List<GameItem> items, int currentItemIndex, ItemActionState state, 
                                            BayActionState bayState, CooldownData cooldownData)
    {
        DAS.Debug("GamePadBayButton", "Setup called");
        this._GameItems = items;
        this._CooldownData = cooldownData;

        if (items == null || items.Count == 0)
        {
            DAS.Debug("GamePadBayButton", "item list is NULL or EMPTY");
            SetBayButtonLockState(true);
            this._NextItemButton.gameObject.SetActive(false);
            SetBayEnabled(false);
            return;
        }

        if (this._WasPreviouslyLocked)
        {
            SetBayButtonLockState(false);
        }

        // The next-item button is shown and usable only when there are at least two items to cycle
        // through.
        if (items.Count <= 1)
        {
           
            this._NextItemButton.gameObject.SetActive(false);
            SetNextItemButtonInteractable(false);

        } else  {

            this._NextItemButton.gameObject.SetActive(true);
            SetNextItemButtonInteractable(true);
        }
        // SetBayEnabled(true) first replays the previous state through SetBayButtonState. The
        // state passed in here is applied at the end of Setup and then wins.
        SetBayEnabled(true);
        SetBayVisibility(true);

        // Only indices past the end are pulled back to the last item; for example, index 5 with 3
        // items becomes 2.
        if (currentItemIndex >= _GameItems.Count) {
            currentItemIndex = _GameItems.Count - 1;
        }

        this._CurrentGameItem = this._GameItems[currentItemIndex];

        this._ItemState = state;

        DAS.Debug("GamePadBayButton", string.Format("{0} CurrentItemIndex:{1} \nItem state:{2} \nBay state:{3} \nCurrentItemName:{4} \nItemCount:{5}\nDisabled:{6}", 
            gameObject.name, currentItemIndex, state, bayState, this._CurrentGameItem.ItemName, this._GameItems.Count, _BayDisabled));
        DAS.Debug("GamePadBayButton", string.Format("CurrentItemImageName: {0}", _CurrentGameItem.ImageName));

        // Fades the item image in over half a second. OnLoad left it at alpha 0.
        if (_ItemCg != null && _ItemCg.alpha != 1.0f) {
            _ItemCg.DOFade (1.0f, 0.5f);
        }

        // A hold-style item counts as full-auto: the overheat image starts at CooldownValue, and
        // Update keeps raising it at CooldownRate.
        if (_CurrentGameItem.InteractionStyle == Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle.hold) {
            _OverheatImage.fillAmount = cooldownData.CooldownValue;
            _IsCurrentItemFullAuto = true;
            _OverheatImage.gameObject.SetActive(true);
        } else {
            _IsCurrentItemFullAuto = false;
            _OverheatImage.gameObject.SetActive(false);
        }

        // A charge-style item starts its charge fill at CooldownValue, and Update raises it at the
        // same rate.
        if (_CurrentGameItem.InteractionStyle == Cyvavio.DriveEngine.ExternalInterface.MetaGame.InteractionStyle.charge) {
            _ChargeImage.fillAmount = cooldownData.CooldownValue;
            _IsCurrentItemCharge = true;
            _ChargeImage.gameObject.SetActive(true);
        } else {
            _IsCurrentItemCharge = false;
            _ChargeImage.gameObject.SetActive(false);
        }

        // _IsInitialized is set in OnLoad before its own Setup call. An earlier Setup stores the
        // data but does not load the item image or apply the state.
        if (this._IsInitialized && items != null)
        {

            this._ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(this._CurrentGameItem, ItemImageSize.Medium));

            this.SetBayButtonState(state, bayState);
        }
    }

    private void SetNextItemButtonInteractable(bool isInteractable) {
        if (this._NextItemButton != null)
        {
            this._NextItemButton.interactable = isInteractable;
        }
    }

    /// <summary>
    /// A disabled bay state, or a bay turned off by SetBayEnabled, greys everything out and zeroes
    /// the cooldown so no fill keeps moving. Any other bay state resets both item and bay to Ready,
    /// whatever the item was doing before.
    /// </summary>
    public void SetBayState(BayActionState bayState)
    {
        if (bayState == BayActionState.BayActionStateDisabled || _BayDisabled)
        {
            this._CooldownImage.gameObject.SetActive(false);
            SetVisualeState(false);
            this._BayButton.interactable = false;
            SetNextItemButtonInteractable(false);
            _ChargeImage.gameObject.SetActive (false);

            _CooldownData.CooldownValue = 0f;
            _CooldownData.CooldownRate = 0f;

        } else {

            SetBayButtonState(ItemActionState.ItemActionStateReady, BayActionState.BayActionStateReady);
        }
    }


    /// <summary>
    /// Leaving a cooldown first restores the sprite and hides and refills the cooldown image,
    /// whatever the new state is. The new state is recorded even when the bay ends up disabled, so
    /// SetBayEnabled(true) can replay it later.
    /// </summary>
    private void SetBayButtonState(ItemActionState state, BayActionState bayState)
    {

        DAS.Debug("GamePadBayButton", string.Format("{0} - ItemActionState: {1} \nBayState: {2}", 
                                         gameObject.name, state, bayState  ) );

        if (this._LastItemActionState == ItemActionState.ItemActionStateCoolingDown) {
            ResetSprite();
            this._CooldownImage.gameObject.SetActive (false);
            this._CooldownImage.fillAmount = 1;


        }
        this._LastItemActionState = state;

        if (bayState == BayActionState.BayActionStateDisabled || _BayDisabled)
        {
            this._CooldownImage.gameObject.SetActive(false);
            SetVisualeState(false);
            this._BayButton.interactable = false;
            SetNextItemButtonInteractable(false);
            _ChargeImage.gameObject.SetActive (false);

			return;
        }

        switch (state)
        {

            // In-use changes nothing, so whatever was shown before stays on screen.
            case ItemActionState.ItemActionStateInUse:

                break;
            case ItemActionState.ItemActionStateCharging:

                _ChargeImage.gameObject.SetActive (true);
                break;
            // The bay keeps its enabled colours but takes no input. The cooldown fill starts at
            // CooldownValue and Update raises it; full-auto items skip it because their overheat
            // image shows the cooldown instead.
            case ItemActionState.ItemActionStateCoolingDown:

                if (!this._IsCurrentItemFullAuto)
                {
                    this._CooldownImage.fillAmount = _CooldownData.CooldownValue;
                    this._CooldownImage.gameObject.SetActive(true);
                }
                SetVisualeState(true);
                this._BayButton.interactable = false;
                SetNextItemButtonInteractable(false);
                _ChargeImage.gameObject.SetActive (false);
                break;

            // Greyed out, yet the main button stays interactable, so presses still send ItemStart
            // and ItemStop to the listener.
            case ItemActionState.ItemActionStateNotUsable:
                this._CooldownImage.gameObject.SetActive(false);
                SetVisualeState(false);
                _BayButton.interactable = true;
                SetNextItemButtonInteractable(false);
                _ChargeImage.gameObject.SetActive (false);

                break;
            case ItemActionState.ItemActionStateReady:
                ResetSprite();
                this._CooldownImage.gameObject.SetActive(false);
                SetVisualeState(true);
                this._BayButton.interactable = true;
                SetNextItemButtonInteractable(true);
                _ChargeImage.gameObject.SetActive (false);
                break;
        }
    }

    /// <summary>
    /// The next button's canvas group is looked up on each call and changes together with the bay's
    /// own group.
    /// </summary>
    public void SetBayVisibility(bool visible)
    {

        DAS.Debug("GamePadBayButton", string.Format("SetBayVisibility({0})", visible));
        CanvasGroup nextBCgCanvasGroup = null;
        if (this._NextItemButton != null) {
            nextBCgCanvasGroup = this._NextItemButton.gameObject.GetComponent<CanvasGroup>();
        }

        if (visible) {
            this._BayCg.alpha = VISIBLE;
            this._BayCg.interactable = true;

            this._ItemCg.alpha = VISIBLE;

            if (this._NextItemButton != null) {
                nextBCgCanvasGroup.alpha = VISIBLE;
                nextBCgCanvasGroup.interactable = true;
            }
        }
        else
        {
            this._BayCg.alpha = INVISIBLE;
            this._BayCg.interactable = false;

            this._ItemCg.alpha = INVISIBLE;

            if (this._NextItemButton != null) {
                nextBCgCanvasGroup.alpha = INVISIBLE;
                nextBCgCanvasGroup.interactable = false;
            }
        }
    }

    /// <summary>
    /// With no items, a request to enable is forced to false.
    /// </summary>
    public void SetBayEnabled(bool isEnabled)
    {
        DAS.Debug("GamePadBayButton", string.Format("{0} - SetBayEnabled({1})", gameObject.name, isEnabled));
        if (this._GameItems == null || this._GameItems.Count == 0)
        {
            isEnabled = false;
            DAS.Debug("GamePadBayButton", string.Format("{0} - AUTO SetBayEnabled(false) because items are NULL", gameObject.name));
        }

        this._BayDisabled = !isEnabled;
        this._BayButton.interactable = isEnabled;
        SetVisualeState(isEnabled);
        SetNextItemButtonInteractable(isEnabled);

        //force an update
        if (isEnabled) {
            // Replays the last item state with a ready bay, so cooldown or not-usable visuals
            // override the plain enabled look applied just above.
            SetBayButtonState(this._LastItemActionState, BayActionState.BayActionStateReady);
        }
    }

    /// <summary>
    /// Fires the Lock or Unlock trigger on the animator and records the result for Setup. It is
    /// ignored before OnLoad has wired the next button.
    /// </summary>
    public void SetBayButtonLockState(bool isLocked)
    {
        if (!this._IsInitialSetupComplete)
        {
            return;
        }

        DAS.Debug("GamePadBayButton", "Setting baybutton lock state to " + isLocked);

        if (isLocked)
        {
            this._LockedStateAnimator.SetTrigger("Lock");
            this._WasPreviouslyLocked = true;
        }
        else
        {
            this._LockedStateAnimator.SetTrigger("Unlock");
            this._WasPreviouslyLocked = false;
        }
    }

	/// <summary>
	/// Returns the fills to their OnLoad values: cooldown full, overheat and charge empty. The
	/// cooldown and overheat images are hidden, but the charge image's visibility is left alone.
	/// </summary>
	public void ResetCooldownVisualization()
    {
        _CooldownImage.gameObject.SetActive(false);
        _OverheatImage.gameObject.SetActive(false);
        _CooldownImage.fillAmount = 1;
        _OverheatImage.fillAmount = 0;
        _ChargeImage.fillAmount = 0;
    }

    /// <summary>
    /// Ignored while the main button is held, with fewer than two items, or during a cooldown.
    /// Otherwise it clears the fills and sends SwitchItemRight. The current item here changes only
    /// through a later Setup call.
    /// </summary>
    private void SelectNextItem()
    {

        DAS.Debug("GamePadBayButton", "User tapped Select Next Item button");

        if(_PressedState == PressedState.Currently_Pressed) {
            return;
        }

        if (_GameItems.Count <= 1 || this._ItemState == ItemActionState.ItemActionStateCoolingDown)
        {
            return;
        }

        ResetCooldownVisualization();

        ExecuteAction(BayAction.BayActionSwitchItemRight);

    }

    /// <summary>
    /// The contents shrink only while the button accepts input.
    /// </summary>
    private void OnNextItemButtonPress() {
        DAS.Debug("GamePadBayButton", "User pressed Select Next Item button");
        if (_NextItemButton.interactable) {
            SetScale (ShrinkScale, _NextButtonContents);
        }
    }

    private void OnNextItemButtonRelease() {
        DAS.Debug("GamePadBayButton", "User released Select Next Item button");
        if (_NextItemButton.interactable) {
            SetScale (1.0f, _NextButtonContents);
        }
    }

    /// <summary>
    /// ButtonDown is sent on every press. ItemStart and the pressed state follow only when the main
    /// button is interactable, so the listener sees ButtonDown and then ItemStart.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {

        ExecuteAction(BayAction.BayActionButtonDown);

        if (this._BayButton.interactable)
        {
            ShrinkButton(true);
            DAS.Debug("GamePadBayButton", "Bay Button Down");
            ExecuteAction(BayAction.BayActionItemStart);
            _PressedState = PressedState.Currently_Pressed;
        }
    }

    /// <summary>
    /// ButtonUp and ItemStop are sent on every release, even when the press did not send ItemStart.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {

        ExecuteAction(BayAction.BayActionButtonUp);
        ShrinkButton(false);
        _PressedState = PressedState.Not_Pressed;
        DAS.Debug("GamePadBayButton", "Bay Button Up");
        ExecuteAction(BayAction.BayActionItemStop);
    }

    /// <summary>
    /// Deselects the main button so it drops its selected look. This is skipped while it is held so
    /// the pressed look stays.
    /// </summary>
    private void ResetSprite()
    {
        if(_PressedState == PressedState.Currently_Pressed) {
            return;
        }

        _BayButton.OnDeselect(new BaseEventData(EventSystem.current));
    }


    /// <summary>
    /// Replaces any earlier callback; only the last one passed receives actions.
    /// </summary>
    public void AddAction(Action<BayAction> action)
    {
        this._Action = action;
    }

    /// <summary>
    /// Sends ItemStop but leaves _PressedState set, so the later pointer-up sends ItemStop again.
    /// </summary>
    public void StopItemUseIfPressed() {
        if (_PressedState == PressedState.Currently_Pressed)
        {
            ExecuteAction(BayAction.BayActionItemStop);
        }
    }

    //call this method if in full-auto mode
    private void SetFullAutoWeaponState() {
        // Nothing here lowers the overheat fill, except a negative rate. Setup and
        // ResetCooldownVisualization are what set it back.
        this._OverheatImage.fillAmount += _CooldownData.CooldownRate * Time.deltaTime;
        Mathf.Clamp(this._OverheatImage.fillAmount, 0, 1);
    }

    private void SetChargeWeaponState() {
        this._ChargeImage.fillAmount += _CooldownData.CooldownRate * Time.deltaTime;
        Mathf.Clamp(this._ChargeImage.fillAmount, 0, 1);
        // The glow shows only while the charge fill equals 1 and the main button is held.
        // Releasing the button hides it on the next unpaused frame.
        if (this._ChargeImage.fillAmount == 1 && _PressedState == PressedState.Currently_Pressed) {
            _ChargeGlowObj.SetActive(true);
        } else {
            _ChargeGlowObj.SetActive(false);
        }
    }

    /// <summary>
    /// Enabled restores the captured colour and the item's default material; disabled uses
    /// DisabledColor and the desaturated material.
    /// </summary>
    private void SetVisualeState(bool isEnabled) {
        if (isEnabled) {
            _ButtonSprite.color = _OriginalColor;
            _ItemImage.material = _ItemImage.defaultMaterial;
            ShrinkButton(false);

        } else {
            _ButtonSprite.color = DisabledColor;
            _ItemImage.material = _DesaturatedMaterial;
            ShrinkButton(true);
        }
    }

    /// <summary>
    /// _IsShrunk records the shrink state, so a shrink request while already shrunk changes
    /// nothing.
    /// </summary>
    private void ShrinkButton(bool shrink) {
        if (shrink && !_IsShrunk) {
            SetScale (1.0f, _ShrinkContainer);
            _IsShrunk = true;
        } else if (!shrink) {
            SetScale (1.0f, _ShrinkContainer);
            _IsShrunk = false;
        }
    }

    private void SetScale(float scale, RectTransform rect) {
        // The two-argument Vector3 constructor leaves z at 0.
        rect.localScale = new Vector3 (scale, scale);
    }

    /// <summary>
    /// Runs as a coroutine on this component.
    /// </summary>
    public void FadeOutBayButton(float fadeOutDelay, float fadeDuration) {
        StartCoroutine (PerformFadeout (fadeOutDelay, fadeDuration));
    }

    private IEnumerator PerformFadeout(float fadeOutDelay, float fadeDuration) {

        CanvasGroup nextBCgCanvasGroup = null;
        if (this._NextItemButton != null) {
            nextBCgCanvasGroup = this._NextItemButton.gameObject.GetComponent<CanvasGroup>();
        }

        // Input is blocked and the item image is hidden at once. The bay group then fades out over
        // a fixed 2 seconds after fadeOutDelay.
        _BayCg.interactable = false;
        nextBCgCanvasGroup.interactable = false;
        _ItemCg.alpha = INVISIBLE;

        yield return new WaitForSeconds (fadeOutDelay);
        this._BayCg.DOFade (INVISIBLE, 2.0f);
    }

    /// <summary>
    /// Every outgoing action passes through here. It is dropped when no callback is set or after
    /// EndActions.
    /// </summary>
    public void ExecuteAction(BayAction action)
    {
        if (this._Action != null && !this._GameEnded)
        {
            this._Action(action);
        }
    }
}
