/*
 * Builds and drives the car version of the gamepad UI. InitVehicleView instantiates the
 * "CarGamepadView" prefab under a parent, stretches it to fill that parent, caches the view and
 * the gamepad, then shows it. Every other method works through those two cached references, so
 * InitVehicleView has to run first. Throttle, highlight, per-frame energy and bay button calls are
 * forwarded to the cached view. GetTruckGamepadView returns null for this strategy.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Cyvavio.AudioMetaData;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class CarGamepadInput : IVehicleGamepadInputStrategy {

  // Cached vehicle gamepad view reference - Because of the random way the
  // Gamepad.CarView value gets destroyed and recreated depending on what is
  // going on with the app, we need to maintain our own cached copy to ensure
  // we're always working with a View and not just nothing.
  CarGamepadView _CarGamepadView = null;
  /// <summary>
  /// Source of the energy rate read each frame, and passed on whenever the throttle is toggled.
  /// </summary>
  private Cyvavio.DriveEngine.Gamepad _LocalGamepad;

  // - Constructor
  public CarGamepadInput() {
  }

  public void InitVehicleView(Cyvavio.DriveEngine.Gamepad localGamepad, GameObject parentObj) {
    // Build out the car gamepad view
    GameObject vehicleObj = PrefabLoader.Instance.InstantiatePrefab("CarGamepadView");

    // Passing false keeps the prefab's local layout values instead of preserving its world
    // position under the new parent.
    vehicleObj.transform.SetParent(parentObj.transform, false);

    RectTransform vehicleTransform = vehicleObj.GetComponent<RectTransform>();
    // Anchors from 0,0 to 1,1 with a zero sizeDelta make the rect exactly cover the parent's rect.
    vehicleTransform.anchorMin = Vector2.zero;
    vehicleTransform.anchorMax = Vector2.one;
    vehicleTransform.sizeDelta = Vector2.zero;

    _CarGamepadView = vehicleObj.GetComponent<CarGamepadView>();

    _LocalGamepad = localGamepad;
    _CarGamepadView.LocalGamepad = localGamepad;

    var vehicleType = _LocalGamepad.Player.Vehicle.ModelId;
    ShowVehicleView();
  }

  public void ShowVehicleView() {
    // Enable the car view object
    _CarGamepadView.gameObject.SetActive(true);
    // move it to the first position in the parent hierarchy
    _CarGamepadView.transform.SetAsFirstSibling();

  }

  public void HideVehicleView() {
    _CarGamepadView.gameObject.SetActive(false);
  }

  public BaseGamepadView GetGamepadView() {
    return _CarGamepadView;
  }

  public CarGamepadView GetCarGamepadView() {
    return _CarGamepadView;
  }

  public TruckGamepadView GetTruckGamepadView() {
    return null;
  }

  public void EnableThrottle() {
    _CarGamepadView.SetThrottleEnabled(true, _LocalGamepad);
  }

  public void DisableThrottle() {
    _CarGamepadView.SetThrottleEnabled(false, _LocalGamepad);
  }

  public void SetThrottleVisibility(bool isVisible) {
    // Expects a CanvasGroup on the slider object. Alpha 0 hides the slider, interactable false
    // blocks input, and the brake object is deactivated outright.
    var canvasgrp = _CarGamepadView.ThrottleSlider.gameObject.GetComponent<CanvasGroup>();
    canvasgrp.alpha = (isVisible ? 1 : 0);
    _CarGamepadView.ThrottleSlider.interactable = isVisible;
    _CarGamepadView.BrakeComponent.gameObject.SetActive(isVisible);
  }

  public void SetThrottleHighlight(bool isVisible) {
    if(isVisible) {
      // Killing by id first keeps repeated calls from stacking tweens on one image. The pulse runs
      // 20 yoyo loops of 0.75 s, which is 15 s in total.
      DOTween.Kill("throttle-highlight");
      _CarGamepadView.ThrottleSlider.image.DOColor(Color.green, 0.75f).SetId("throttle-highlight").SetLoops(20, LoopType.Yoyo).SetEase(Ease.Linear);
    }
    else {     
      // Kill stops the pulse without completing it, so the image keeps whatever color the tween
      // had reached.
      DOTween.Kill("throttle-highlight");
    }
  }

  public void UpdateEnergyUI() {
    // Integrates the rate every frame. For example, a rate of 0.1 per second at 60 fps adds about
    // 0.0017 per frame.
    _CarGamepadView.EnergyFill.fillAmount += Time.deltaTime * _LocalGamepad.Energy.VelocityRatePercentPerSeconds;

    // Needs at least three entries, with index 2 as the lowest band. With thresholds [2]=0.25 and
    // [1]=0.5, a fill of 0.2 takes color [2], 0.4 takes [1] and 0.7 takes [0].
    if(_CarGamepadView.EnergyFill.fillAmount <= _CarGamepadView.HealthThresholds[2].Threshold) {
      _CarGamepadView.EnergyFill.color = _CarGamepadView.HealthThresholds[2].Color;
    }
    else if (_CarGamepadView.EnergyFill.fillAmount >= _CarGamepadView.HealthThresholds[2].Threshold && _CarGamepadView.EnergyFill.fillAmount <= _CarGamepadView.HealthThresholds[1].Threshold) {
      _CarGamepadView.EnergyFill.color = _CarGamepadView.HealthThresholds[1].Color;
    }
    else {
      _CarGamepadView.EnergyFill.color = _CarGamepadView.HealthThresholds[0].Color;
    }
  }

  /// <summary>
  /// Bay data is passed to the view's button unchanged.
  /// </summary>
  public void SetupTopBayButton(List<GameItem> items, int currentItemIndex, ItemActionState state, global::Cyvavio.DriveEngine.ExternalInterface.BayActionState bayState, CooldownData cooldownData) {
    _CarGamepadView.TopBayButton.Setup(items, currentItemIndex, state, bayState, cooldownData);
  }
  public void SetupBottomBayButton(List<GameItem> items, int currentItemIndex, ItemActionState state, global::Cyvavio.DriveEngine.ExternalInterface.BayActionState bayState, CooldownData cooldownData) {
    _CarGamepadView.BottomBayButton.Setup(items, currentItemIndex, state, bayState, cooldownData);
  }
}
