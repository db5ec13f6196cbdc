/*
 * Truck counterpart of the car input strategy. InitVehicleView instantiates "TruckGamepadView",
 * stretches it over the parent, caches the view and the gamepad, zeroes both rage fills and shows
 * the view. Throttle calls set the button's interactable flag and toggle the view's press and
 * release handlers. The energy fill is capped at the gamepad's RelativeMaxFillAmount and colored
 * red, yellow or default by the energy slices. GetCarGamepadView returns null here.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Cyvavio.AudioMetaData;

public class TruckGamepadInput : IVehicleGamepadInputStrategy {

  // Cached vehicle gamepad view reference - Because of the random way the
  // Gamepad.CarView value gets destroyed and recreated depending on what is
  // going on with the app, we need to maintain our own cached copy to ensure
  // we're always working with a View and not just nothing.
  public TruckGamepadView _TruckGamepadView = null;
  public TruckThrottleButton _ThrottleButton = null;
  System.Action<bool> ThrottleAction;
  private Cyvavio.DriveEngine.Gamepad _LocalGamepad;
  private bool _isThrottleEnabled;

  // - Constructor
  public TruckGamepadInput()
  {
  }

  public void InitVehicleView(Cyvavio.DriveEngine.Gamepad localGamepad, GameObject parentObj) {

    // Build out the truck gamepad view
    GameObject vehicleObj = PrefabLoader.Instance.InstantiatePrefab("TruckGamepadView");
    _TruckGamepadView = vehicleObj.GetComponent<TruckGamepadView>();

    vehicleObj.transform.SetParent(parentObj.transform, false);
    // Anchors from 0,0 to 1,1 with a zero sizeDelta stretch the view to the parent's rect.
    RectTransform vehicleTransform = vehicleObj.GetComponent<RectTransform>();
    vehicleTransform.anchorMin = Vector2.zero;
    vehicleTransform.anchorMax = Vector2.one;
    vehicleTransform.sizeDelta = Vector2.zero;

    // Setup specifics for truck view
    _LocalGamepad = localGamepad;
    _TruckGamepadView.LocalGamepad = localGamepad;
    // Both rage fills start empty for a new view.
    _TruckGamepadView.RageMeterFill.fillAmount = 0;
    _TruckGamepadView.RageModeFill.fillAmount = 0;

    var vehicleType = _LocalGamepad.Player.Vehicle.ModelId;
    ShowVehicleView();

  }

  public void ShowVehicleView() {
    // Showing the view also hides the rage overlay, which resets the rage meter fill to 0.
    this._TruckGamepadView.HideRageModeOverlay();
    // Enable the truck view object
    this._TruckGamepadView.gameObject.SetActive(true);
    // move it to the first position in the parent hierarchy
    this._TruckGamepadView.transform.SetAsFirstSibling();
  }

  public void HideVehicleView() {
    _TruckGamepadView.gameObject.SetActive(false);
  }

  public BaseGamepadView GetGamepadView() {
    return _TruckGamepadView;
  }

  public CarGamepadView GetCarGamepadView() {
    return null;
  }

  public TruckGamepadView GetTruckGamepadView() {
    return _TruckGamepadView;
  }

  public void EnableThrottle() {
    // The view's press and release handlers check interactable, so this flag also gates them.
    _TruckGamepadView.TruckThrottleButton.interactable = true;
    _TruckGamepadView.SetThrottleEnabled(true, _LocalGamepad);
  }

  public void DisableThrottle() {
    _TruckGamepadView.TruckThrottleButton.interactable = false;
    _TruckGamepadView.SetThrottleEnabled(false, _LocalGamepad);
  }

  public void SetThrottleVisibility(bool isVisible) {
    // Expects a CanvasGroup on the throttle button object.
    var canvasgrp = _TruckGamepadView.TruckThrottleButton.gameObject.GetComponent<CanvasGroup>();
    if (isVisible) {
      canvasgrp.alpha = 1;
      _TruckGamepadView.TruckThrottleButton.interactable = isVisible;
    }
    else {
      canvasgrp.alpha = 1;
      _TruckGamepadView.TruckThrottleButton.interactable = isVisible;
    }
  }

  public void SetThrottleHighlight(bool isVisible){
    if (isVisible) {
      DOTween.Kill("throttle-highlight");
      // Uses the same tween id as the car strategy: 20 yoyo loops of 0.75 s.
      _TruckGamepadView.TruckThrottleButton.image.DOColor(Color.green, 0.75f).SetId("throttle-highlight").SetLoops(20, LoopType.Yoyo).SetEase(Ease.Linear);
    }
    else {
      DOTween.Kill("throttle-highlight");
    }
  }

  public void UpdateEnergyUI(){
    // Caps the fill. With a cap of 0.8, a fill of 0.79, a rate of 0.9 per second and a deltaTime
    // of 0.02, the sum 0.808 reaches the cap, so the fill is set to 0.8.
    if (_TruckGamepadView.EnergyFill.fillAmount + Time.deltaTime * _LocalGamepad.Energy.VelocityRatePercentPerSeconds >= _LocalGamepad.Energy.RelativeMaxFillAmount) {
      _TruckGamepadView.EnergyFill.fillAmount = _LocalGamepad.Energy.RelativeMaxFillAmount;
    }
    else {
      _TruckGamepadView.EnergyFill.fillAmount += Time.deltaTime * _LocalGamepad.Energy.VelocityRatePercentPerSeconds;
    }

    // With slices of 0.33 and 0.66, a fill of 0.3 is red, 0.5 is yellow and 0.7 is the default
    // color.
    if (_TruckGamepadView.EnergyFill.fillAmount <= _LocalGamepad.Energy.MaxFirstSlice)
    {
      _TruckGamepadView.EnergyFill.color = Color.red;
    }
    else if (_TruckGamepadView.EnergyFill.fillAmount <= _LocalGamepad.Energy.MaxSecondSlice)
    {
      _TruckGamepadView.EnergyFill.color = Color.yellow;
    }
    else
    {
      _TruckGamepadView.EnergyFill.color = BaseGamepadView.DEFAULT_ENERGY_COLOR;
    }
	}

  /// <summary>
  /// Bay data is passed to the view's button unchanged.
  /// </summary>
  public void SetupTopBayButton(List<GameItem> items, int currentItemIndex, Cyvavio.DriveEngine.ExternalInterface.ItemActionState state, Cyvavio.DriveEngine.ExternalInterface.BayActionState bayState, CooldownData cooldownData) {
    _TruckGamepadView.TopBayButton.Setup(items, currentItemIndex, state, bayState, cooldownData);
  }

  public void SetupBottomBayButton(List<GameItem> items, int currentItemIndex, Cyvavio.DriveEngine.ExternalInterface.ItemActionState state, Cyvavio.DriveEngine.ExternalInterface.BayActionState bayState, CooldownData cooldownData) {
    _TruckGamepadView.BottomBayButton.Setup(items, currentItemIndex, state, bayState, cooldownData);
  }
}
