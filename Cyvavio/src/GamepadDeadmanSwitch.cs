/*
 * Drives the on-screen throttle pedal and streams its value to the local gamepad. While the pedal
 * is touched, the pointer handlers set an accelerating flag that stops Update from easing the
 * slider back toward zero; once released, the value decays each frame. Once enabled, a coroutine
 * sends the slider value and that flag to the gamepad every 0.05 seconds until the component is
 * removed. Slider changes swap the pedal and mask sprites by threshold band. They also switch the
 * fill to the danger sprite above a curve threshold taken from the gamepad's speed curve data.
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Cyvavio.UI;
using Cyvavio.DriveEngine;

/// <summary>
/// Gamepad component Deadman switch. Simulates a throttle pedal: the slider is raised while held down
/// and decreases when released.
/// </summary>
public class GamepadDeadmanSwitch : GamepadComponent, IPointerDownHandler, IPointerUpHandler
{
    [Header("Public Variables")]
    public Slider DeadManSwitchSlider;
    public OverdriveImage FillImage;
    /// <summary>
    /// This is the per-second rate for the Lerp toward zero. At 60 fps one step is 1.5 × 0.0167 ≈
    /// 0.025, so a value of 1.0 falls to 0.975 in one frame. Mathf.Lerp clamps t to 1, so if
    /// DecelRate × deltaTime reaches 1 the slider drops straight to 0.
    /// </summary>
    public float DecelRate = 1.5f;

    //Sprite Keys for the pedal position changes
    private const string _PedalStringBase = "GamePadUI/ui_gamepad_pedalState_";
    private const string _MaskStringBase = "GamePadUI/ui_gamepad_pedalMask_";
    private const string _FillNormalKey = "GamePadUI/ui_gamepad_pedalFill_green_on";
    private const string _FillDangerKey = "GamePadUI/ui_gamepad_pedalFill_orange_on";

    private Coroutine _ThrottleCoroutine;
    private bool _IsComponentEnabled;
    private bool _IsAccelerating;
    [SerializeField]
    private OverdriveImage _FillMask;
    [SerializeField]
    private OverdriveImage _BGMask;
    [SerializeField]
    private OverdriveImage _PedalImage;
    [SerializeField]
    private OverdriveImage _BGFill;


    /// <summary>
    /// These are the upper bounds of the five pedal sprite bands, tested in ascending order by
    /// OnDeadmanSwitchValueChanged. A value above _Threshold5 matches no band and leaves the pedal
    /// sprites as they were.
    /// </summary>
    [Space(20)]
    [Header("Pedal Swap Thresholds")]
    [SerializeField]
    private float _Threshold1;
    [SerializeField]
    private float _Threshold2;
    [SerializeField]
    private float _Threshold3;
    [SerializeField]
    private float _Threshold4;
    [SerializeField]
    private float _Threshold5;
    [SerializeField]
    private RectTransform _ThresholdRect;

    /// <summary>
    /// Slider values above this switch the fill to the danger sprite; the value is set in
    /// UpdateUIForCurveInfo.
    /// </summary>
    private float _CurveThreshold;

    private void Update()
    {
        if (_IsComponentEnabled && !_IsAccelerating)
        {
            DeadManSwitchSlider.value = Mathf.Lerp(DeadManSwitchSlider.value, 0.0f, DecelRate * Time.deltaTime);
        }
    }

    public override void OnComponentAdded()
    {
        // The base call must come first, because UpdateUIForCurveInfo reads SpeedCurveData through
        // the gamepad reference that the base call sets.
        base.OnComponentAdded();
        UpdateUIForCurveInfo();
        SetCarThrottleEnabled(true);
        DeadManSwitchSlider.onValueChanged.AddListener(OnDeadmanSwitchValueChanged);
    }

    public override void OnComponentRemoved()
    {
        SetCarThrottleEnabled(false);
        base.OnComponentRemoved();
    }

    private void SetCarThrottleEnabled(bool isSetEnabled)
    {
        DAS.Debug("CarGamepadView", string.Format("Setting Car Throttle to {0}", isSetEnabled));
        if (isSetEnabled)
        {
            if (_ThrottleCoroutine == null)
            {
                // The flag is set before StartCoroutine because the loop checks it at once and
                // would end immediately while it is still false. It also gates the decay in
                // Update.
                _IsComponentEnabled = true;
                _ThrottleCoroutine = StartCoroutine(SendThrottleInput());
                DeadManSwitchSlider.interactable = true;
            }
        }
        else
        {
            if (_ThrottleCoroutine != null)
            {
                StopCoroutine(_ThrottleCoroutine);
                _ThrottleCoroutine = null;
                _IsComponentEnabled = false;
                DeadManSwitchSlider.interactable = false;
            }
        }
    }
    private System.Collections.IEnumerator SendThrottleInput()
    {
        while (_IsComponentEnabled)
        {
            if (_LocalGamepad != null)
            {
                _LocalGamepad.SendSpeedChange(DeadManSwitchSlider.value, _IsAccelerating);
            }
            // A 0.05 s wait gives about 20 speed updates per second. Each update sends the current
            // slider value, whether or not it changed.
            yield return new WaitForSeconds(0.05f);
        }
    }

    #region IPointer Interface Implementation
    public void OnPointerDown(PointerEventData data)
    {
        DAS.Event("ui.button.gamepad.throttle_touched", string.Empty);
        _IsAccelerating = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        DAS.Event("ui.button.gamepad.throttle_released", string.Empty);
        _IsAccelerating = false;
    }
    #endregion

    /// <summary>
    /// This is public so other components can push the pedal art to a value directly, as the brake
    /// component does with 0. With thresholds of 0.2, 0.4, 0.6, 0.8 and 1.0, a value of 0.5 lands
    /// in the third band and selects key suffix 3 for both masks and the pedal.
    /// </summary>
    public void OnDeadmanSwitchValueChanged(float value)
    {
        if (value >= 0.0f && value <= _Threshold1)
        {
            _FillMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 1));
            _BGMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 1));
            _PedalImage.SetSpriteFromKey(string.Concat(_PedalStringBase, 1));
        }
        else if (value > _Threshold1 && value <= _Threshold2)
        {
            _FillMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 2));
            _BGMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 2));
            _PedalImage.SetSpriteFromKey(string.Concat(_PedalStringBase, 2));
        }
        else if (value > _Threshold2 && value <= _Threshold3)
        {
            _FillMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 3));
            _BGMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 3));
            _PedalImage.SetSpriteFromKey(string.Concat(_PedalStringBase, 3));
        }
        else if (value > _Threshold3 && value <= _Threshold4)
        {
            _FillMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 4));
            _BGMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 4));
            _PedalImage.SetSpriteFromKey(string.Concat(_PedalStringBase, 4));
        }
        else if (value > _Threshold4 && value <= _Threshold5)
        {
            _FillMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 5));
            _BGMask.SetSpriteFromKey(string.Concat(_MaskStringBase, 5));
            _PedalImage.SetSpriteFromKey(string.Concat(_PedalStringBase, 5));
        }
        // This check runs independently of the bands, so the fill sprite still updates when no
        // band matched.
        if (value > _CurveThreshold)
        {
            FillImage.SetSpriteFromKey(_FillDangerKey);
        }
        else
        {
            FillImage.SetSpriteFromKey(_FillNormalKey);
        }
    }

    //tell the UI where the danger speed curve is
    private void UpdateUIForCurveInfo()
    {
        // A dangerThrottle of 1 or more falls back to 0.7. For example, 0.85 is used as is and
        // puts the marker at 85% of the height, while 1.0 gives 0.7.
        if (_LocalGamepad.SpeedCurveData.dangerThrottle < 1)
        {
            _CurveThreshold = _LocalGamepad.SpeedCurveData.dangerThrottle;
        }
        else
        {
            _CurveThreshold = 0.7f;
        }
        // Giving the min and max anchors the same y pins the marker at that fraction of the
        // parent's height. The background fill's top anchor is moved to the same fraction.
        _ThresholdRect.anchorMin = new Vector2(0.0f, _CurveThreshold);
        _ThresholdRect.anchorMax = new Vector2(1.0f, _CurveThreshold);

        _BGFill.rectTransform.anchorMax = new Vector2(1.0f, _CurveThreshold);
    }
}
