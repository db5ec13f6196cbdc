/*
 * Runs the in-game gamepad screen, which turns touch, slider and accelerometer input into commands
 * on the local gamepad and shows the state that the gamepad reports back. OnEnable captures the
 * current lobby data, the pause and disabled views and the local gamepad, subscribes to gamepad
 * and game service events, and then either builds the UI and starts the lobby game or, in time
 * trial mode, waits for a countdown event. While throttle or steering is enabled, named coroutines
 * send the slider value and the accelerometer tilt every 50 ms, and Update animates the energy,
 * throttle and rage meters each frame. The _GamePadObjectEnabled flags record what must come back
 * after a pause, so temporary disables pass GamepadObjectOption.None to leave them alone.
 * SegueToNext and SegueToHome share _TransitionState, so only the first of the results or home
 * exits runs; each one unsubscribes events and then calls CompletionHandler or performs a
 * navigation segue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.Audio;
using DG.Tweening;
using Cyvavio.Models;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;
using Cyvavio.AudioMetaData.GameEvent;

public class GamepadInputVC_OD_Dev : ViewController
{
    // Local Variables

    #region Local Variables
    private enum GamepadTransitionState
    {
        None,
        Results,
        Home
    }

    private int _CurrentTick = 0;
    private bool _isPlaybackMode;

    /// <summary>
    /// Records which exit has begun. It stays None until SegueToNext sets Results or SegueToHome
    /// sets Home, and both return at once unless it is None, so at most one exit runs per enable;
    /// OnEnable sets it back to None.
    /// </summary>
    private GamepadTransitionState _TransitionState = GamepadTransitionState.None;

    /// <summary>
    /// When true, OnEnable keeps the existing Context.prevProfData instead of replacing it with a
    /// fresh PreResultsProfileValues.
    /// </summary>
    public bool IsPlaybackMode
    {
        get { return _isPlaybackMode; }
        set { _isPlaybackMode = value; }
    }

    [SerializeField]
    private Slider ThrottleSlider;

    [SerializeField]
    private TruckThrottleButton_Dev TruckThrottle;

    [SerializeField]
    private Toggle TruckThrottleToggle;

    [SerializeField]
    private OverdriveImage ThrottleFill;

    [SerializeField]
    private OverdriveImage RadialEnergyBar;

    [SerializeField]
    private Slider LaneSlider;

    [SerializeField]
    private Text ChangeLaneSpeedValue;

    [SerializeField]
    private Button PauseButton;

    [SerializeField]
    private ScoreButton_Dev ScoreButton;

    [SerializeField]
    private OverdriveImage DamageFlash;

    [SerializeField]
    private GamePadBayButton_Dev topBayBtn;

    [SerializeField]
    private GamePadBayButton_Dev bottomBayBtn;

    [SerializeField]
    private GameObject DisabledViewPrefab;

    [SerializeField]
    private GameObject PauseViewPrefab;

    [SerializeField]
    private ListView ScoreboardViewDev;

    [SerializeField]
    private ScoreboardDataSource_Dev ScoreboardDataSource_Dev;

    [SerializeField]
    private OverdriveImage _AIDelocImage;

    [SerializeField]
    private OverdriveImage _PlayerDelocImage;

    [SerializeField]
    private OverdriveImage _LowBatteryImage;

    [SerializeField]
    private GameObject _PlayerDelocalizedContainer;

	[SerializeField]
	private CanvasGroup _ScoreButtonCg;

	[SerializeField]
    private GameObject _ScoreDisplayContainer;

	[SerializeField]
	private OverdriveImage _EnergyCoreImage;

	[SerializeField]
	private Button DevButton;

	[SerializeField]
	private ViewController DevViewController;

	[SerializeField]
	private Text LapsText;

	[SerializeField]
	private Text RankText;

	[SerializeField]
	private Toggle ManualLanechangeActivated;

	[SerializeField]
	private Button RageModeButton;

	[SerializeField]
	private Text RageModeBtnText;

	[SerializeField]
	private OverdriveImage RageModeFill;

    /// <summary>
    /// Indexed by the GamepadObjects values. The first six entries (the bays, throttle, steering
    /// and lane slider) start true and the three overlays start false. SetupUI and
    /// ReceiveGameResumeEvent read the Throttle and Steering entries to decide what to switch back
    /// on, and only calls made with GamepadObjectOption.Save write here.
    /// </summary>
    private bool[] _GamePadObjectEnabled = new bool[(int)GamepadObjects.NumObjects] { true, true, true, true, true, true, false, false, false };

    /// <summary>
    /// Visibility per GamepadObjects entry, written by SetThrottleVisibility and
    /// SetGamepadObjectVisibility only when they are called with the Save option.
    /// </summary>
    private bool[] _GamePadObjectVisible = new bool[(int)GamepadObjects.NumObjects] { true, true, true, true, true, true, false, false, false };

    /// <summary>
    /// Every entry starts false. SetThrottleHighlight writes the Throttle slot when called with
    /// Save.
    /// </summary>
    private bool[] _GamePadObjectHighlighted  = new bool[(int)GamepadObjects.NumObjects];

    /// <summary>
    /// Intervals are in milliseconds and are divided by 1000 before WaitForSeconds, so 50 ms
    /// becomes a 0.05 s wait, which gives about 20 throttle and 20 steering packets per second.
    /// </summary>
    private static readonly float GAMEPAD_THROTTLE_SEND_INTERVAL_MILLISECONDS = 50.0f;
    private static readonly float GAMEPAD_STEERING_SEND_INTERVAL_MILLISECONDS = 50.0f;

    public static readonly float GAME_START_DELAY_SECONDS = 4.0f;
    public static readonly float COUNTDOWN_INTERVAL = 1.5f;
    public static readonly int COUNTDOWN_NUM_TICKS = 4;
    public static readonly float GAME_COUNTDOWN_DELAY_SECONDS = 0.5f;
    public static readonly float INTERMISSION_DELAY_SECONDS = 1.5f;

    /// <summary>
    /// Each value is an index into the three flag arrays, and NumObjects sets their length. The
    /// enabled and visible arrays list exactly nine initial values, and C# requires that count to
    /// match the given size, so a new member must go before NumObjects and needs an extra value in
    /// both initializers.
    /// </summary>
    public enum GamepadObjects
    {
        TopBayButton = 0,
        BottomBayButton = 1,
        BothBayButtons = 2,
        Throttle = 3,
        Steering = 4,
        LaneSlider = 5,
        FullScreenOverlay = 6,
        ThrottleOverlay = 7,
        TrottleWeaponOverlay = 8,
        NumObjects = 9
    }

    /// <summary>
    /// Save records the new state in the flag arrays as well as applying it. None only changes the
    /// live UI, which pause and disable use so the recorded state can be restored later.
    /// </summary>
    public enum GamepadObjectOption
    {
        None = 0,
        Save = 1,
    }

    /// <summary>
    /// ReceiveLobbyUpdateEvent invokes it when the lobby reaches Done. SegueToNext and SegueToHome
    /// invoke it once and then clear it, and only when it is null do they fall back to a navigation
    /// segue.
    /// </summary>
    public System.Action CompletionHandler { get; set; }

    private EventTrigger PauseButtonEvents;
    private Energy _CurrentEnergy;
    private float _Pitch = 0;
    /// <summary>
    /// Lerp factor per second used by UpdateThrottleFill. At 60 fps deltaTime is about 0.0167, so t
    /// is about 0.025 and the fill closes 2.5% of its gap to the slider value each frame.
    /// </summary>
    private static readonly float THROTTLE_ADJUSTMENT_MODIFIER = 1.5f;
    /// <summary>
    /// Set true inside SendThrottleInput on each pass and cleared only where that coroutine is
    /// stopped by name. SetThrottleEnabled and UpdateThrottleEnabled both check it, so a second
    /// sender loop is not started.
    /// </summary>
    private bool _ThrottleCoroutineActive = false;
    private PauseView_PrototypeCampaign_Dev _PauseView;
    private Gamepad _LocalGamePad;
    private GameLobbyData _CurrLobbyData;
    private Lobby _Lobby;
    /// <summary>
    /// Remembers whether the user opened the scoreboard with the score button, so UpdateScores can
    /// hide the list again after reloading it unless it was opened on purpose.
    /// </summary>
    private bool _IsShowingScoreBoard;
    private ViewController _timeTrialOverlay;
    /// <summary>
    /// Makes SetupUI run its listener wiring once per enable. OnEnable clears it, and
    /// ReceiveCountdownRequestedEvent reads it to decide whether a time trial guest still needs
    /// SetupUI.
    /// </summary>
    private bool _InitializedUI;
    /// <summary>
    /// Makes AddScoreboardToDisabledView run once, however many disabled events arrive; OnEnable
    /// does not reset it.
    /// </summary>
    private bool _ScoreAddedToDisabledView;
    #endregion

    /// <summary>
    /// Filled by SetupScoreDisplay from the game type. It stays null for types with no score
    /// module, such as Sandbox, and UpdateScores, UpdateRank and ResetScoreData all return early in
    /// that case.
    /// </summary>
    private ScoreButtonDisplay _CurrentScoreDisplay;

    [SerializeField]
    private GameObject _FullOverlay;

    [SerializeField]
    private GameObject _ThrottleOverlay;

    [SerializeField]
    private GameObject _ThrottleWeaponOverlay;

    // MARK: - Setup UI

    private void SetupUI()
    {
        // SetupUI adds listeners, so running it twice in one enable would stack duplicate handlers
        // and send StartGame twice.
        if (_InitializedUI)
        {
            return;
        }

        _InitializedUI = true;

        DAS.Info("GamepadInputVC_OD_Dev", "SetupUI");

        // Each bay button reports a BayAction. The top button is forwarded as bay 1 (attack) and
        // the bottom button as bay 2 (support).
        topBayBtn.AddAction(AttackBayAction);
        bottomBayBtn.AddAction(SupportBayAction);

        // SetupScoreDisplay must run first, because UpdateScores and UpdateRank do nothing while
        // _CurrentScoreDisplay is still null.
        SetupScoreDisplay();
        UpdateScores();
        UpdateRank();

        LaneSlider.onValueChanged.AddListener(OnLaneSliderChangeValue);
        // The label shows the raw slider value. OnLaneSliderChangeValue keeps the label current
        // after each change.
        ChangeLaneSpeedValue.text = LaneSlider.value.ToString();

        // Switching to the truck throttle hides the slider and stops the slider sender, and
        // switching back restores both. Both paths use Save, so a later resume respects the
        // choice.
        TruckThrottleToggle.onValueChanged.AddListener((bool isToggled)=> 
        {
            this.OnTruckThrottleToggle(isToggled);
        });

        // Manual lane change shows the lane slider. SendSteeringInput skips accelerometer steering
        // while this toggle is on, so only one steering source is active at a time.
        ManualLanechangeActivated.onValueChanged.AddListener((bool val) =>
        {
            LaneSlider.gameObject.SetActive(val);
        });

        PauseButton.onClick.AddListener(() => OnPauseButtonPressed());
        // _PauseView is assigned in OnEnable, so SetupUI must run after it. OnDisable removes
        // these listeners, and the next SetupUI adds them again.
        _PauseView.ResumeButton.onClick.AddListener(() =>
            {
                GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Select_Secondary);
                OnResumeButtonPressed();
            });

        // Besides sending the quit, this sets _RequestedQuit so that the failure-type game end
        // which follows goes straight home without an alert.
        _PauseView.QuitButton.onClick.AddListener(() =>
        {
            GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Select_Secondary);
            _LocalGamePad.SendQuit();
            _RequestedQuit = true;
        });

        // The callback argument decides whether the list is shown, while the flag is simply
        // flipped each time. UpdateScores uses that flag to decide whether to hide the list after
        // a reload.
        ScoreButton.SetAction((showScoreboard) =>
        {
            ScoreboardViewDev.gameObject.SetActive(showScoreboard);
            _IsShowingScoreBoard = !_IsShowingScoreBoard;
        });

        // The developer button appears only when dev features are enabled. Its modal forwards its
        // autoplay button to OnAutoplayButtonPressed.
        DevButton.gameObject.SetActive(DriveEngineContext.sInstance.AreDevFeaturesEnabled());

        DevButton.onClick.AddListener(() =>
        {
            ViewController vc = Instantiate(DevViewController);
            InGame_DevViewController_Prototype_Dev devVc = vc as InGame_DevViewController_Prototype_Dev;
            devVc.OnAutoplayButtonPressed += OnAutoplayButtonPressed;
            this.PresentModalViewController(vc);
        });

        // The rage button starts unusable. UpdateRageModeMeterFill enables it each frame only
        // while the meter is exactly full, and pressing it sends the activation and disables it at
        // once.
        RageModeButton.interactable = false;
        RageModeFill.fillAmount = 0;

        RageModeButton.onClick.AddListener(() =>
        {
            _LocalGamePad.SendRageModeActivated();
            RageModeButton.interactable = false;
        });

        PauseViewPrefab.SetActive(false);
        DisabledViewPrefab.SetActive(false);

        ThrottleSlider.interactable = true;
        // The slider starts at the midpoint, so the first throttle packets send 0.5 until the
        // player moves it; the fill starts empty and catches up through UpdateThrottleFill.
        ThrottleSlider.value = 0.5f;
        ThrottleFill.fillAmount = 0;

        _CurrentEnergy = new Energy();
        _CurrentEnergy = _LocalGamePad.Energy;
        // The energy bar starts full. UpdateEnergyUI then moves it each frame by the reported
        // rate, and each energy event snaps it to the reported percentage.
        RadialEnergyBar.fillAmount = 1;

        DAS.Info("GamepadInputVC_OD_Dev", "Send Start Game");
        ApplicationServices.GameService.SendStartGame();
        // Sandbox games have no score target, so the score button is hidden there.
        ScoreButton.gameObject.SetActive(_CurrLobbyData.GameDefinitionId != (int)GameType.Types.Sandbox);

        // Turn things on at create time based on serialized values
        if (_GamePadObjectEnabled[(int)GamepadObjects.Throttle])
        {
            SetThrottleEnabled(true, GamepadObjectOption.None);
        }
        if (_GamePadObjectEnabled[(int)GamepadObjects.Steering])
        {
            // Both calls use None, so the recorded flags they were read from stay unchanged.
            SetGamepadSteering(true, GamepadObjectOption.None);
        }

		// Set vehicle color theme at create time
		_EnergyCoreImage.color = Cyvavio.UI.ColorHelper.PlayerColor(_LocalGamePad.Player);

        // Subscribed here rather than in RegisterEventCallbacks. It is removed by SegueToNext and
        // by the branch of SegueToHome that has no completion handler.
        ApplicationServices.GameService.OnLobbyFailedEvent += ReceiveLobbyFailedEvent;
    }

    // MARK: - UnityEngine

    protected override void OnEnable()
    {
        base.OnEnable();

        DAS.Info("GamepadInputVC_OD_Dev", "OnEnable");

        _TransitionState = GamepadTransitionState.None;

        // A snapshot of the lobby data. SetupScoreDisplay, UpdateScores and UpdateRank all read
        // it, and ReceiveResultsEvent refreshes it.
        _CurrLobbyData = ApplicationServices.GameService.CurrentLobbyData;

        _PauseView = PauseViewPrefab.GetComponent<PauseView_PrototypeCampaign_Dev>();
        var disabledView = DisabledViewPrefab.GetComponent<DisabledView_PrototypeCampaign_Dev>();
        // Clears the circle left over from a previous disabled period before the view can be shown
        // again.
        disabledView.AnimatedCircleImage.fillAmount = 0;
        _Lobby = Context.Lobby;
        if (!IsPlaybackMode)
        {
            Context.prevProfData = new PreResultsProfileValues();
        }
        _LocalGamePad = ApplicationServices.GameService.LocalGamepad;
        // Clearing these lets SetupUI run again after a re-enable and makes a new session start
        // without a pending quit request.
        _InitializedUI = false;
        _RequestedQuit = false;
        
        // Only the host stops scanning for guests once the game screen is up.
        if(ApplicationServices.PlayerService.isLocalPlayerHost())
        {
            ApplicationServices.PlayerService.SendStopScaningForGuests();   
        }

        // RegisterEventCallbacks dereferences _LocalGamePad, so it must follow that assignment,
        // and subscribing before RunInitialBehavior puts the handlers in place before the game is
        // started.
        RegisterEventCallbacks();
        RunInitialBehavior();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        DAS.Info("GamepadInputVC_OD_Dev", "OnDisable");

        // The senders are stopped with None so the saved enabled flags survive the disable.
        // StopAllCoroutines also ends any autoplay loops and a running damage flash.
        SetThrottleEnabled(false, GamepadObjectOption.None);
        SetGamepadSteering(false, GamepadObjectOption.None);
        StopAllCoroutines();

        UnRegisterEventCallbacks();

        // Removes the pause button listeners that SetupUI added, so the next enable does not stack
        // a second set.
        _PauseView.ResumeButton.onClick.RemoveAllListeners();
        _PauseView.QuitButton.onClick.RemoveAllListeners();

        DispatchMain(() =>
        {
            // _LocalGamePad == null makes sure we never have a null pointer exception from some thread accessing it in Update() after it is destroyed.
            _LocalGamePad = null;
        });
    }

    void Update()
    {
        // Runs every frame and dereferences _LocalGamePad in all three helpers.
        UpdateEnergyUI();
        UpdateThrottleFill();
        UpdateRageModeMeterFill();
    }

    private void OnTruckThrottleToggle(bool isToggled)
    {
        if(isToggled)
        {
            ThrottleSlider.gameObject.SetActive(false);
            SetThrottleEnabled(false, GamepadObjectOption.Save);
            TruckThrottle.gameObject.SetActive(true);
        }
        else
        {
            ThrottleSlider.gameObject.SetActive(true);
            SetThrottleEnabled(true, GamepadObjectOption.Save);
            TruckThrottle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both segue identifiers must exist on the navigation setup. ViewPop leads home and ViewPush
    /// leads to results.
    /// </summary>
    private void ViewPop()
    {
        PerformSegueWithIdentifier("Exit_Home_Pop");
    }

    private void ViewPush()
    {
        PerformSegueWithIdentifier("Push");
    }

    // Sends Throttle input, respects request throttle delay window
    IEnumerator SendThrottleInput()
    {
        // The flag is set inside the loop rather than by the caller, so it is true from the first
        // pass until a caller stops the coroutine by name and clears it.
        while(true)
        {
            _ThrottleCoroutineActive = true;
            _LocalGamePad.SendThrottle(ThrottleSlider.value);
            yield return new WaitForSeconds(GAMEPAD_THROTTLE_SEND_INTERVAL_MILLISECONDS / 1000);
        }
    }

    // Sends steering input, respects request steering delay window
    IEnumerator SendSteeringInput()
    {
        while (true)
        {
            // Tilt steering is skipped while manual lane change is on, but the loop keeps waiting
            // so it can resume as soon as the toggle is turned off.
            if (!ManualLanechangeActivated.isOn)
            {
                // The tilt in radians is atan(x / sqrt(y² + z²)), in the range -π/2 to π/2. For
                // example, x = 0.5, y = 0, z = -0.866 gives atan(0.5 / 0.866) = atan(0.577), about
                // 0.524 rad (30°), and a device lying flat (x = 0) gives 0.
                _Pitch = (float)System.Math.Atan(Input.acceleration.x / System.Math.Sqrt(System.Math.Pow(Input.acceleration.y, 2) + System.Math.Pow(Input.acceleration.z, 2)));

                // The result is NaN when all three acceleration components are zero, because 0 / 0
                // is NaN, and such samples are dropped. When only x is nonzero the division gives
                // ±infinity, and atan returns ±π/2, which is sent.
                if (_SteeringEnabled && !Single.IsNaN(_Pitch))
                {
                    _LocalGamePad.SendSteering(_Pitch);
                }
            }

            yield return new WaitForSeconds(GAMEPAD_STEERING_SEND_INTERVAL_MILLISECONDS / 1000);
        }
    }

    void UpdateThrottleFill()
    {
        // The fill follows the slider only while the gamepad reports throttle enabled. For
        // example, with fill 0, slider 1 and deltaTime 0.02, t = 0.03 and the fill becomes 0.03.
        if (_LocalGamePad.ThrottleEnabled)
        {
            float lastFill = ThrottleFill.fillAmount;
            ThrottleFill.fillAmount = Mathf.Lerp(lastFill, ThrottleSlider.value, (Time.deltaTime * THROTTLE_ADJUSTMENT_MODIFIER));
        }
    }

    /// <summary>
    /// Handles for the autoplay loops. A non-null AutoThrottle means autoplay is running, and
    /// OnAutoplayButtonPressed uses these handles to stop the same instances it started.
    /// </summary>
    private IEnumerator AutoThrottle = null;
    private IEnumerator AutoSteering = null;
    private IEnumerator AutoShooting = null;
    private IEnumerator AutoSupporting = null;

    /// <summary>
    /// Autoplay moves the slider itself, so SendThrottleInput delivers the value only while it is
    /// running. With min 0.3, max 0.9 and step 0.05 the value goes 0.35, 0.40, and so on up to
    /// 0.95, then the step flips and there is a 1 s pause before it walks back down below 0.3. The
    /// written value can pass a bound by one step.
    /// </summary>
    IEnumerator autoThrottle()
    {
        float throttleMax = UnityEngine.Random.Range(0.8f, 1.0f);
        float throttleMin = UnityEngine.Random.Range(0.2f, 0.5f);
        float throttleStep = UnityEngine.Random.Range(0.04f, 0.08f);

        float currentThrottle = throttleMin;

        while (true)
        {
            currentThrottle += throttleStep;
            
            ThrottleSlider.value = currentThrottle;

            float sleepTime = .039f;
            if (currentThrottle > throttleMax || currentThrottle < throttleMin)
            {
                throttleStep = -1 * throttleStep;
                sleepTime = 1;
            }

            yield return new WaitForSeconds(sleepTime);
        }
    }

    /// <summary>
    /// Steering is sent straight to the gamepad, bypassing the accelerometer and _SteeringEnabled.
    /// With step 0.15 and max 0.7 the values go 0.15, 0.30, 0.45, 0.60, 0.75, then the step
    /// reverses after a 1 s pause.
    /// </summary>
    IEnumerator autoSteering()
    {
        float steeringMax = UnityEngine.Random.Range(0.6f, 0.8f);
        float steeringMin = UnityEngine.Random.Range(-1 * 0.8f, -1 * 0.6f);
        float steeringStep = UnityEngine.Random.Range(0.13f, 0.19f);

        float currentSteering = 0.0f;

        while (true)
        {
            float sleepTime = .049f;

            currentSteering += steeringStep;
            _LocalGamePad.SendSteering(currentSteering);

            if (currentSteering > steeringMax || currentSteering < steeringMin)
            {
                steeringStep = -1 * steeringStep;
                sleepTime = 1;
            }            
            
            yield return new WaitForSeconds(sleepTime);
        }
    }

    float currentSteeringSpeed = 0;

    /// <summary>
    /// currentSteeringSpeed moves by 0.2 per callback toward 0.2 × the slider value, whatever the
    /// size of the jump. For example, a slider change from 0 to 1 gives 0/0.2 = 0 &lt; 1, so the
    /// speed becomes 0.2; then 2 gives 1 &lt; 2 and 0.4; back to 1 gives 2 &gt; 1 and 0.2.
    /// </summary>
    private void OnLaneSliderChangeValue(float newSliderValue)
    {
        var base_steering_increment = 0.2f;
        var adjust_amount = 0.2f;

        if (newSliderValue > (currentSteeringSpeed / base_steering_increment))
        {
            currentSteeringSpeed += adjust_amount;
        }
        else if (newSliderValue < (currentSteeringSpeed / base_steering_increment))
        {
            currentSteeringSpeed -= adjust_amount;
        }

        DAS.Debug("OnLaneSliderChangeValue", "currentSteeringSpeed = " + currentSteeringSpeed);

        // When the slider sits exactly at 0 nothing is sent, even though currentSteeringSpeed has
        // just been adjusted.
        if (newSliderValue != 0)
        {
            _LocalGamePad.SendSteering(currentSteeringSpeed);
        }

        ChangeLaneSpeedValue.text = newSliderValue.ToString();
    }

    IEnumerator autoShoot()
    {
        BayAction bayAction = BayAction.BayActionItemStop;

        while (true)
        {
            float sleepTime = UnityEngine.Random.Range(0.6f, 1.0f);

            if (bayAction == BayAction.BayActionItemStop)
            {
                bayAction = BayAction.BayActionItemStop;
            }
            else
            {
                bayAction = BayAction.BayActionItemStart;
                sleepTime = .5f;
            }

            // Bay 1 is the attack bay, the same index AttackBayAction uses.
            _LocalGamePad.SendBayAction(1, bayAction);            
            yield return new WaitForSeconds(sleepTime);
        }
    }

    IEnumerator autoSupport()
    {
        BayAction bayAction = BayAction.BayActionItemStop;
        
        while (true)
        {
            float sleepTime = UnityEngine.Random.Range(0.6f, 1.0f);

            if (bayAction == BayAction.BayActionItemStop)
            {
                bayAction = BayAction.BayActionItemStop;
            }
            else
            {
                bayAction = BayAction.BayActionItemStart;
                sleepTime = .5f;
            }

            // Bay 2 is the support bay, the same index SupportBayAction uses.
            _LocalGamePad.SendBayAction(2, bayAction);
            yield return new WaitForSeconds(sleepTime);
        }
    }

    /// <summary>
    /// Tints the overlay red at 75% alpha for 0.15 s, vibrates, then clears it to transparent.
    /// ReceiveEnergyEvent starts one per damage report, and an earlier flash that ends later simply
    /// clears the color again.
    /// </summary>
    IEnumerator ShowDamageFlash()
    {
        DamageFlash.color = new Color(1.0f, 0.0f, 0.0f, 0.75f);

        VibrationHelper.Vibrate();

        yield return new WaitForSeconds(0.15f);
        DamageFlash.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

    // MARK: - UI Update Events

    void UpdateEnergyUI()
    {       
        // Between energy events the bar is extrapolated: each frame adds the reported rate times
        // deltaTime. For example, at 0.5 fill with a rate of -0.1 per second, 0.5 s later the bar
        // reads 0.45. The bar turns red at or below a quarter.
        _CurrentEnergy = _LocalGamePad.Energy;
        RadialEnergyBar.fillAmount += Time.deltaTime * _CurrentEnergy.VelocityRatePercentPerSeconds;

        if(RadialEnergyBar.fillAmount <= 0.25f)
        {
            RadialEnergyBar.color = Color.red;
        }
        else
        {
            RadialEnergyBar.color = Color.white;
        }
    }

    void UpdateRageModeMeterFill()
    {
        // Before the rage item is started or stopped, the meter rises or falls at
        // RageModeMeterRateOfChange per second. Afterwards it drains each frame, with
        // RageModeItemUseDuration used as the per-second rate.
        if (!_LocalGamePad.RageModeItemHasBeenStartedOrStopped)
        {
            if (_LocalGamePad.RageMeterIncreasingMode)
            {
                RageModeFill.fillAmount += Time.deltaTime * _LocalGamePad.RageModeMeterRateOfChange;
            }
            else
            {
                RageModeFill.fillAmount -= Time.deltaTime * _LocalGamePad.RageModeMeterRateOfChange;
            }
        }
        else
        {
            RageModeFill.fillAmount -= Time.deltaTime * _LocalGamePad.RageModeItemUseDuration;
        }

        // Exact equality means the button is usable only when the fill reaches exactly 1. Any
        // other value, including one just below full, disables it again on the next frame.
        if (RageModeFill.fillAmount == 1)
        {
            RageModeButton.interactable = true;
        }
        else
        {
            RageModeButton.interactable = false;
        }
    }

	// MARK: - Gamepad Actions

    private void AttackBayAction(BayAction action)
    {
        _LocalGamePad.SendBayAction(1, action);
    }

    private void SupportBayAction(BayAction action)
    {
        _LocalGamePad.SendBayAction(2, action);
    }

	/// <summary>
	/// Picks a score module prefab from the game type: race types share one, the battle types
	/// another, the hill and possession types a third, and tutorial and time trial have their own.
	/// Types with no case leave _CurrentScoreDisplay null, and the later casts in UpdateScores and
	/// UpdateRank rely on this mapping.
	/// </summary>
	private void SetupScoreDisplay()
	{
        GameObject scoreButtonPrefab = null;
        switch (_CurrLobbyData.GameDefinitionId)
        {
            case (int)GameType.Types.Tutorial:
                scoreButtonPrefab = PrefabLoader.Instance.InstantiatePrefab("TutorialScoreModule");
                _CurrentScoreDisplay = scoreButtonPrefab.GetComponent<TutorialScoreButtonDisplay>();
                break;                
            case (int)GameType.Types.Relay:
            case (int)GameType.Types.Laps:
                scoreButtonPrefab = PrefabLoader.Instance.InstantiatePrefab("RaceScoreModule");
                _CurrentScoreDisplay = scoreButtonPrefab.GetComponent<RaceScoreButtonDisplay>();
                break;
            case (int)GameType.Types.FreeForAll:
            case (int)GameType.Types.Team:
            case (int)GameType.Types.Elimination:
            case (int)GameType.Types.Juggernaut:
            case (int)GameType.Types.Coins:
            case (int)GameType.Types.TeamCoins:
                scoreButtonPrefab = PrefabLoader.Instance.InstantiatePrefab("BattleScoreModule");
                _CurrentScoreDisplay = scoreButtonPrefab.GetComponent<BattleScoreButtonDisplay>();
                break;
            case (int)GameType.Types.TagHill:
            case (int)GameType.Types.Possession:
            case (int)GameType.Types.TeamPossession:
                scoreButtonPrefab = PrefabLoader.Instance.InstantiatePrefab("KOTHScoreModule");
                _CurrentScoreDisplay = scoreButtonPrefab.GetComponent<KothScoreButtonDisplay>();
                break;
            case (int)GameType.Types.TimeTrial:
                scoreButtonPrefab = PrefabLoader.Instance.InstantiatePrefab("TimeTrialScoreModule");
                _CurrentScoreDisplay = scoreButtonPrefab.GetComponent<TimeTrialScoreButtonDisplay>();
                break;
            default:
                break;
        }

        // Parenting with worldPositionStays false keeps the local layout values, and anchors 0 to
        // 1 with a zero sizeDelta make the module exactly fill the container.
        if (scoreButtonPrefab != null)
        {
            RectTransform rectTransform = scoreButtonPrefab.GetComponent<RectTransform>();
            scoreButtonPrefab.transform.SetParent(_ScoreDisplayContainer.transform, false);
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.sizeDelta = Vector2.zero;
        }
    }

	private void UpdateScores()
	{
		if(null == _CurrentScoreDisplay)
		{
			return;
		}

        // The unit label is pluralised when ValueToReach is not 1 and then upper-cased. For
        // example, score 3 and ValueToReach 5 give the text nameValue + ": 3 / 5".
        GameType type = GameType.GetGameType(_CurrLobbyData.GameDefinitionId);

        uint score = _LocalGamePad.ScoreData.score;

        string nameValue = TextHelper.ScoreUnitString(type, _CurrLobbyData.ValueToReach != 1).ToUpper();

        // For time trials the displayed score is the lap count instead of ScoreData.score, and the
        // total time is shown with tenths. The cast relies on SetupScoreDisplay having created the
        // time trial module for this game type.
        if(_LocalGamePad.ScoreData is TimeTrialScoreData)
        {
            float _time = ((TimeTrialScoreData)_LocalGamePad.ScoreData).totalTime;
            String timeString = TextHelper.TimeStringWithTenths(_time);
            ((TimeTrialScoreButtonDisplay)_CurrentScoreDisplay).UpdateTimeDisplay(timeString);
            score = ((TimeTrialScoreData)_LocalGamePad.ScoreData).numLaps;
        }

        // For tag-type scores the player counts as king whenever scorePerSecond is positive; zero
        // or negative means not king.
        if (_LocalGamePad.ScoreData is TagScoreData)
        {
            float scorePerSecond = ((TagScoreData)_LocalGamePad.ScoreData).scorePerSecond;

            bool isKing = false;
            if(scorePerSecond > 0)
            {
                isKing = true;
            }

            ((KothScoreButtonDisplay)_CurrentScoreDisplay).UpdateIsKingDisplay(isKing);
        }


        string secondaryText;
        secondaryText = string.Format("{0} / {1}", score, _CurrLobbyData.ValueToReach);

        LapsText.text = nameValue + ": " + secondaryText;

        _CurrentScoreDisplay.UpdateScoreDisplay(secondaryText, " ", nameValue);

		// Update the scoreboard
        var gamepads = ApplicationServices.GameService.Gamepads;
        var gps      = gamepads.Select(elem => elem.Value);
        var scoreDatas = gps.Select(gp => gp.ScoreData);

        var scoreboardData = scoreDatas.OrderByDescending(sd => sd.score).ToList();

        var listview = ScoreboardViewDev.GetComponent<ListView>();
        if (listview != null)
        {
            ScoreboardDataSource_Dev = (ScoreboardDataSource_Dev)listview.DataSource;

	        if (ScoreboardDataSource_Dev != null && scoreboardData != null)
	        {
	            ScoreboardDataSource_Dev.GameLobbyData = this._CurrLobbyData;
	            ScoreboardDataSource_Dev.Scores = scoreboardData;
	            ScoreboardDataSource_Dev.ScoreName = nameValue;
	            listview.ReloadData();

                // After each reload the list is hidden again unless the user opened it through the
                // score button.
                if(!_IsShowingScoreBoard)
                {
                    ScoreboardViewDev.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Blanks all three text fields of the score module; it does nothing when no module exists for
    /// the game type.
    /// </summary>
    private void ResetScoreData()
    {
        if (null == _CurrentScoreDisplay)
        {
            return;
        }

        _CurrentScoreDisplay.UpdateScoreDisplay(string.Empty, string.Empty, string.Empty);
    }

    void ShowResults()
    {
        DAS.Info("GamepadInputVC", "ShowResults");

        // The push happens only when this controller is the visible one, so a modal on top, such
        // as a time trial overlay, would block it.
        if (this.NavigationController != null)
        {
            if (this.NavigationController.VisibleViewController() == this)
            {
                ViewPush();
            }
        }
    }

    private void UpdateRank()
    {
        if (null == _CurrentScoreDisplay)
        {
            return;
        }

        // The gamepad rank is zero-based, so Rank 0 is shown as "Rank: 1".
        uint rank = _LocalGamePad.Rank + 1;

        // Only race and the listed battle types show a rank. Juggernaut, the hill and possession
        // types, tutorial and time trial leave both the module and RankText unchanged.
        switch (_CurrLobbyData.GameDefinitionId)
        {
            case (int)GameType.Types.Relay:
            case (int)GameType.Types.Laps:
                ((RaceScoreButtonDisplay)_CurrentScoreDisplay).UpdateRankDisplay(rank);
                RankText.text = "Rank: " + rank;
                break;
            case (int)GameType.Types.Elimination:
            case (int)GameType.Types.FreeForAll:
            case (int)GameType.Types.Team:
            case (int)GameType.Types.Coins:
            case (int)GameType.Types.TeamCoins:
                ((BattleScoreButtonDisplay)_CurrentScoreDisplay).UpdateRankDisplay(rank);
                RankText.text = "Rank: " + rank;
                break;
            case (int)GameType.Types.Sandbox:
            default:
                break;
        }
    }

    // MARK: - User Input Events

    private bool _IsSteeringEnabled;
    /// <summary>
    /// The sender coroutine is started or stopped only when the value actually changes, so setting
    /// the same value twice never starts a second loop. It is started by its string name, which
    /// Unity's string overload of StopCoroutine requires in order to stop it.
    /// </summary>
    bool _SteeringEnabled
    {
        get
        {
            return _IsSteeringEnabled;
        }

        set
        {
            if (!value && _IsSteeringEnabled)
            {
                StopCoroutine("SendSteeringInput");
            }
            else if (value && !_IsSteeringEnabled)
            {
                StartCoroutine("SendSteeringInput");
            }

            _IsSteeringEnabled = value;
        }
    }

    private void OnPauseButtonPressed()
    {
        _LocalGamePad.SendPause();
    }

    private void OnResumeButtonPressed()
    {
        _LocalGamePad.SendResume();
    }

    /// <summary>
    /// Acts as a toggle. The first press starts four loops and stores their handles, and the next
    /// press stops those exact instances and clears the handles so a later press starts fresh ones.
    /// </summary>
    public void OnAutoplayButtonPressed()
    {
        if (AutoThrottle == null)
        {
            AutoThrottle = autoThrottle();
            StartCoroutine(AutoThrottle);

            AutoSteering = autoSteering();
            StartCoroutine(AutoSteering);

            AutoShooting = autoShoot();
            StartCoroutine(AutoShooting);

            AutoSupporting = autoSupport();
            StartCoroutine(AutoSupporting);
        }
        else
        {
            StopCoroutine(AutoThrottle);
            StopCoroutine(AutoSteering);
            StopCoroutine(AutoShooting);
            StopCoroutine(AutoSupporting);

            AutoThrottle = null;
            AutoSteering = null;
            AutoShooting = null;
            AutoSupporting = null;
        }
    }

    private void ToggleScoreboard()
    {
        ScoreboardViewDev.gameObject.SetActive(!ScoreboardViewDev.gameObject.activeSelf);
    }

    // MARK: - Event Handlers

    private void ReceiveLobbyUpdateEvent()
	{
        // Fires the completion handler on every lobby data update that finds the lobby Done,
        // independently of the SegueToNext and SegueToHome guards.
        if (_Lobby.State == GameLobbyState.Done)
        {
            if (CompletionHandler != null)
            {
                CompletionHandler();
            }
        }
	}

    /// <summary>
    /// Local gamepad events drive most of the UI. Score, rank and delocalization are also
    /// subscribed on every gamepad in the service, so another player's score change refreshes the
    /// scoreboard and an AI vehicle's delocalization updates the warning.
    /// </summary>
    private void RegisterEventCallbacks()
    {
        ApplicationServices.GameService.OnGameLobbyDataUpdated += ReceiveLobbyUpdateEvent;

        _LocalGamePad.OnEnergyUpdateEvent += ReceiveEnergyEvent;
        _LocalGamePad.OnDisabledEvent += ReceiveDisabledEvent;
        _LocalGamePad.OnItemUpdateEvent += ReceiveItemUpdateEvent;
        _LocalGamePad.OnItemSwitchEvent += ReceiveItemSwitchEvent;

        //Attack Bay and Support Bay callbacks
        _LocalGamePad.OnBayUpdateEvent += ReceiveBayUpdateEvent;

        _LocalGamePad.OnItemListEvent += ReceiveItemListEvent;
        _LocalGamePad.OnGamePadUpdateEvent += ReceiveGamePadUpdateEvent;
        _LocalGamePad.OnThrottleEnabledEvent += ReceiveThrottleEnabledEvent;
        _LocalGamePad.OnThrottleUpdateEvent += ReceiveThrottleEvent;
        _LocalGamePad.OnResultsEvent += ReceiveResultsEvent;
        _LocalGamePad.OnDelocalizedEvent += ReceiveDelocalizedEvent;
        _LocalGamePad.OnLowBatteryEvent += ReceiveLowBatteryEvent;
        _LocalGamePad.OnGamePauseEvent += ReceiveGamePauseEvent;
        _LocalGamePad.OnGameResumeEvent += ReceiveGameResumeEvent;
        _LocalGamePad.OnGameEndEvent += ReceiveGameEndEvent;
        _LocalGamePad.OnCountdownRequested += ReceiveCountdownRequestedEvent;
        _LocalGamePad.OnTimeTrialIntermission += ReceiveTimeTrialIntermissionEvent;
        _LocalGamePad.OnCutsceneBeginEvent += ReceiveTutorialPhaseStartEvent;
        _LocalGamePad.OnCutsceneEndEvent += ReceiveTutorialPhaseEndEvent;
        _LocalGamePad.OnRumbleEvent += ReceiveRumbleEvent;

        var gamepads = ApplicationServices.GameService.Gamepads;
        foreach (var gamepad in gamepads.Values)
        {
            gamepad.OnScoreUpdateEvent += ReceiveScoreUpdateEvent;
            gamepad.OnRankUpdateEvent += ReceiveRankUpdateEvent;
            gamepad.OnDelocalizedEvent += ReceiveDelocalizedEvent;
        }
    }

    /// <summary>
    /// This runs from OnDisable, OnUnload and both exits, so it can run more than once; removing a
    /// handler that is not subscribed does nothing in C#. The null check covers the gamepad having
    /// been cleared by the deferred DispatchMain call in OnDisable.
    /// </summary>
    private void UnRegisterEventCallbacks()
    {
        ApplicationServices.GameService.OnGameLobbyDataUpdated -= ReceiveLobbyUpdateEvent;

        if (_LocalGamePad != null)
        {
            _LocalGamePad.OnEnergyUpdateEvent -= ReceiveEnergyEvent;
            _LocalGamePad.OnDisabledEvent -= ReceiveDisabledEvent;
            _LocalGamePad.OnItemUpdateEvent -= ReceiveItemUpdateEvent;
            _LocalGamePad.OnItemSwitchEvent -= ReceiveItemSwitchEvent;
            _LocalGamePad.OnBayUpdateEvent -= ReceiveBayUpdateEvent;
            _LocalGamePad.OnItemListEvent -= ReceiveItemListEvent;
            _LocalGamePad.OnGamePadUpdateEvent -= ReceiveGamePadUpdateEvent;
            _LocalGamePad.OnThrottleEnabledEvent -= ReceiveThrottleEnabledEvent;
            _LocalGamePad.OnThrottleUpdateEvent -= ReceiveThrottleEvent;
            _LocalGamePad.OnResultsEvent -= ReceiveResultsEvent;
            _LocalGamePad.OnDelocalizedEvent -= ReceiveDelocalizedEvent;
            _LocalGamePad.OnLowBatteryEvent -= ReceiveLowBatteryEvent;
            _LocalGamePad.OnGamePauseEvent -= ReceiveGamePauseEvent;
            _LocalGamePad.OnGameResumeEvent -= ReceiveGameResumeEvent;
            _LocalGamePad.OnGameEndEvent -= ReceiveGameEndEvent;
            _LocalGamePad.OnCountdownRequested -= ReceiveCountdownRequestedEvent;
            _LocalGamePad.OnTimeTrialIntermission -= ReceiveTimeTrialIntermissionEvent;
            _LocalGamePad.OnCutsceneBeginEvent -= ReceiveTutorialPhaseStartEvent;
            _LocalGamePad.OnCutsceneEndEvent -= ReceiveTutorialPhaseEndEvent;
            _LocalGamePad.OnRumbleEvent -= ReceiveRumbleEvent;
        }

        var gamepads = ApplicationServices.GameService.Gamepads;
        foreach (var gamepad in gamepads.Values)
        {
            gamepad.OnScoreUpdateEvent -= ReceiveScoreUpdateEvent;
            gamepad.OnRankUpdateEvent -= ReceiveRankUpdateEvent;
            gamepad.OnDelocalizedEvent -= ReceiveDelocalizedEvent;
        }
    }

    /// <summary>
    /// Only tweens stored through AddTween, that is the low-battery blink, are killed here. The
    /// other tweens are addressed by their string ids elsewhere.
    /// </summary>
    override protected void OnUnload()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "OnDestroy called");
        UnRegisterEventCallbacks();
        foreach (var t in _Tweens)
        {
            t.Kill();
        }
    }

    private void RunInitialBehavior()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "RunInitialBehavior");
        // In a time trial the host starts the game right away. A guest that has already received a
        // countdown replays it from CountdownData, and a guest that has not waits for
        // ReceiveCountdownRequestedEvent, which also runs SetupUI when needed.
        if (_CurrLobbyData.GameDefinitionId == (uint)GameType.Types.TimeTrial)
        {
            if (_LocalGamePad.Player.IsHost())
            {
                _Lobby.StartGame();
            }
            else if(_LocalGamePad.CountdownData.RequestedCount > 0)
            {
                ReceiveCountdownRequestedEvent(_LocalGamePad.CountdownData.LastPlayerId);
            }
        }
        else
        {
            // Every other mode clears any leftover time trial overlay, then builds the UI and
            // starts the lobby game.
            DestroyTimeTrialOverlay();
            if (_CurrLobbyData.GameDefinitionId != (uint)GameType.Types.TimeTrial)
            {
                SetupUI();
                _Lobby.StartGame();
            }
        }
    }

    /// <summary>
    /// Shows a modal that waits while another player takes a turn. Keeping it in _timeTrialOverlay
    /// lets DestroyTimeTrialOverlay dismiss it and lets the delocalization handlers hide their
    /// warnings meanwhile.
    /// </summary>
    private void DisplayTimeTrialTurn(byte playerId)
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Displaying time trial turn");
        var overlayObj = PrefabLoader.Instance.InstantiatePrefab("TimeTrial_WaitForPlayer_VC_OD");
        var overlay = overlayObj.GetComponent<TimeTrialWaitForPlayer_ViewController>();
        overlay.InitForPlayer(playerId);

        _timeTrialOverlay = overlay;
        this.PresentModalViewController(_timeTrialOverlay);
    }

    private bool TimeTrialDisplayActive()
    {
        return _timeTrialOverlay != null;
    }

    /// <summary>
    /// Can be called when nothing is shown; either way _timeTrialOverlay ends up null, so
    /// TimeTrialDisplayActive reports false afterwards.
    /// </summary>
    private void DestroyTimeTrialOverlay()
    {
        if (TimeTrialDisplayActive())
        {
            _timeTrialOverlay.DismissViewController();
        }
        _timeTrialOverlay = null;
    }

	private void HandleDisable()
	{
		// A disabled event that arrives after the lobby already has an end state is ignored.
		if(_CurrLobbyData.GameEndState != GameEndState.GameEndStateNone)
		{
			return;
		}

        DAS.Info(this, "Initializing the Disabled View");
        var disabledView = DisabledViewPrefab.GetComponent<DisabledView_PrototypeCampaign_Dev>();

        // The scoreboard is added to the disabled view only the first time; later disabled periods
        // reuse it.
        if(!_ScoreAddedToDisabledView)
        {
            disabledView.AddScoreboardToDisabledView();
            _ScoreAddedToDisabledView = true;
        }

        disabledView.AnimatedCircleImage.fillAmount = 0;
		DisabledViewPrefab.SetActive(true);

        ScoreboardViewDev.gameObject.SetActive(true);
        // The scoreboard is forced visible while the player is disabled, and the flag is synced so
        // UpdateScores does not hide it during that time.
        _IsShowingScoreBoard = ScoreboardViewDev.gameObject.activeSelf;

        GamePlayerData opponentPlayerId;
        // The opponent id is narrowed to a byte for the lookup. If no player matches, an error is
        // logged and the view is shown without opponent details.
        var found = _Lobby.TryGetPlayer((byte)_LocalGamePad.Disabled.opponentId, out opponentPlayerId);
        if (!found)
        {
            DAS.Error("HandleDisable.OpponentNotFound", "opponentId = " + _LocalGamePad.Disabled.opponentId + " not found in LobbyData!");
        }

        GameType type = GameType.GetGameType(_CurrLobbyData.GameDefinitionId);

        disabledView.UpdateScoreDisplay();

        if (found)
        {
            disabledView.SetGamePlayerData(opponentPlayerId, type, _LocalGamePad.Disabled.itemTypeId);
        }

		// Time it until we now actually can reset stuff
		disabledView.AnimatedCircleImage
						.DOFillAmount(1, _LocalGamePad.Disabled.duration)
						.OnComplete(ResetDisabledView).SetId("disabledFill");
	}

	private void ResetDisabledView()
	{
        var disabledView = DisabledViewPrefab.GetComponent<DisabledView_PrototypeCampaign_Dev>();

        DAS.Info("GamepadInputVC_OD_Dev", "Dismissing the Disabled View");
        // Hides the scoreboard and the view, then syncs the flag so UpdateScores sees the
        // scoreboard as closed.
        ScoreboardViewDev.gameObject.SetActive(false);
        DisabledViewPrefab.SetActive(false);
        _IsShowingScoreBoard = ScoreboardViewDev.gameObject.activeSelf;
        disabledView.ResetDisabledView();
    }

	/// <summary>
	/// Rebuilds both bay buttons from the gamepad's attack and support bays: item list, current
	/// index, item state and bay state. It serves the item list, bay update and gamepad update
	/// events, and ItemSwitchHandler does the same work for item switches.
	/// </summary>
	private void ItemUpdateHandler()
	{
        DAS.Info("GamepadInputVC_OD_Dev", String.Format("Number of weapons found: {0}", _LocalGamePad.AttackBay.Items.Count));

        topBayBtn.Setup(_LocalGamePad.AttackBay.Items,
                        _LocalGamePad.AttackBay.CurrentItemIndex,
                        _LocalGamePad.AttackBay.mItemState,
                        _LocalGamePad.AttackBay.mBayState);

        bottomBayBtn.Setup(_LocalGamePad.SupportBay.Items,
                        _LocalGamePad.SupportBay.CurrentItemIndex,
                        _LocalGamePad.SupportBay.mItemState,
                        _LocalGamePad.SupportBay.mBayState);
	}

    private void ItemSwitchHandler()
    {
        DAS.Info("GamepadInputVC_OD_Dev", String.Format("Number of weapons found: {0}", _LocalGamePad.AttackBay.Items.Count));

        topBayBtn.Setup(_LocalGamePad.AttackBay.Items,
                        _LocalGamePad.AttackBay.CurrentItemIndex,
                        _LocalGamePad.AttackBay.mItemState,
                        _LocalGamePad.AttackBay.mBayState);

        bottomBayBtn.Setup(_LocalGamePad.SupportBay.Items,
                        _LocalGamePad.SupportBay.CurrentItemIndex,
                        _LocalGamePad.SupportBay.mItemState,
                        _LocalGamePad.SupportBay.mBayState);
    }

    /// <summary>
    /// Set by PauseHandler for vehicle disconnects and for AI disconnects that cannot resume.
    /// ShowAlertAndSegueToHome keeps them when the local player originated the pause and recomputes
    /// them otherwise.
    /// </summary>
    private string _LastErrorTitle;
	private string _LastErrorMessage;

    /// <summary>
    /// Set by the pause view's quit button. ReceiveGameEndEvent reads it to skip the alert, and
    /// OnEnable clears it.
    /// </summary>
    private bool _RequestedQuit;

    private void PauseHandler()
	{
        // If we should show resume
        var canResume = _LocalGamePad.PauseData.canResume;

        // If local player or disconnected vehicle has paused
        // Within GameController.cs, this can be 0xff from the packet into the game, and then a different value (playerID) from GameService.cs
        var IsOwner = ApplicationServices.PlayerService.MyPlayerId == _LocalGamePad.PauseData.ownerId;

        //If Local player is orginating pause
        var IsDisconnectedVehicleOwner = ApplicationServices.PlayerService.MyPlayerId == _LocalGamePad.PauseData.originatorId;

        // Dump pause data info
        DamageFlash.color = new Color32(0, 0, 0, 0);
        // Before the switch the input senders are stopped with None, so resume can restore them
        // from the saved flags. The pause view is then shown with both buttons hidden, and each
        // state decides which buttons to reveal.
        DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", _LocalGamePad.PauseData.ToString());

        // Hide the disable information
        if(DOTween.IsTweening("disabledFill"))
        {
            // The disabled countdown is paused so it does not run out while the game is paused.
            DOTween.Pause("disabledFill");
        }

        SetThrottleEnabled(false, GamepadObjectOption.None);
        SetGamepadSteering(false, GamepadObjectOption.None);

        var resumeBtn = _PauseView.ResumeButton;
        var quitBtn = _PauseView.QuitButton;

        PauseViewPrefab.SetActive(true);
        resumeBtn.gameObject.SetActive(false);
        quitBtn.gameObject.SetActive(false);

        switch (_LocalGamePad.PauseData.pauseState)
        {
            // No pause state means there is nothing to show, so the view opened above is hidden
            // again.
            case GamePauseState.GamePauseStateNone:
                PauseViewPrefab.SetActive(false);
                break;

            case GamePauseState.GamePauseStateUserRequested:
                // The pause owner gets the quit button and the resume button when canResume allows
                // it; other players see only the text naming the originator.
                if(IsOwner)
                {
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Local player paused the game");
					_PauseView.SetText(Localization.Get("gamepad.alertTitle.pause"), Localization.Get("gamepad.alertMessage.pauseHost"));

                    resumeBtn.gameObject.SetActive(canResume);
                    quitBtn.gameObject.SetActive(true);
                }
                else
                {
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Remote player paused the game");
					_PauseView.SetText(Localization.Get("gamepad.alertTitle.pause"), string.Format(Localization.Get("gamepad.alertMessage.pauseRemote"), ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId)));
				}
                break;

            case GamePauseState.GamePauseStateUserDisconnected:
                // When the disconnected user is the local player the pause view is hidden, and the
                // game end flow is left to show the alert instead.
                if(IsDisconnectedVehicleOwner)
                {
                    // Hide the pause screen because the user is the one that is disconnected
                    // which results in a alert view being shown indication why the local was quit
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Local player disconnected");
                    PauseViewPrefab.SetActive(false);
                    break;
                }

				_PauseView.SetText(Localization.Get("gamepad.alertTitle.playerDisconnected"), string.Format(Localization.Get("gamepad.alertMessage.playerDisconnected"), ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId)));

                if(IsOwner)
                {
                    // show both buttons if the local player is the host
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Local player is owner, show both buttons");
                    resumeBtn.gameObject.SetActive(canResume);
                    quitBtn.gameObject.SetActive(true);
                }
                break;

            case GamePauseState.GamePauseStateVehicleDisconnected:

                _LastErrorTitle = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
                _LastErrorMessage = Localization.Get("gamepad.alertMessage.vehicleDisconnected");

                // The player whose own vehicle dropped can only quit. Other players get buttons
                // only if they own the pause.
                if(IsDisconnectedVehicleOwner)
                {
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Local player vehicle disconnected");

                    // If local player is owner, can never resume
                    resumeBtn.gameObject.SetActive(false);
                    quitBtn.gameObject.SetActive(true);
                }
                else
                {
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Remote player vehicle disconnected");

                    // This code is to handle legacy games
                    // that don't pass in the originatorId
                    // could be remved in the future
                    if(IsOwner)
                    {
                        // if local player is the host, ownerId is set and they get the resume/quit options that they expect
                        resumeBtn.gameObject.SetActive(canResume);
                        quitBtn.gameObject.SetActive(true);
                    }

                }

                _PauseView.SetText(_LastErrorTitle, _LastErrorMessage);
                break;

            case GamePauseState.GamePauseStateAIVehicleDisconnected:

                // This code is to handle legacy games
                // that don't pass in the originatorId
                // could be remved in the future
                if(IsOwner)
                {
                    // if local player is the host, ownerId is set and they get the resume/quit options that they expect
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "AI vehicle disconnected, Local player is host");
                    // Without resume, the AI disconnect text is stored in _LastErrorTitle and
                    // _LastErrorMessage so a later ShowAlertAndSegueToHome can reuse it.
                    if(canResume)
                    {
                        _PauseView.SetText(Localization.Get("gamepad.alertTitle.aiDisconnected"), Localization.Get("gamepad.alertMessage.aiDisconnectedResume"));
                    }
                    else
                    {
						_LastErrorTitle = Localization.Get("gamepad.alertTitle.aiDisconnected");
						_LastErrorMessage = Localization.Get("gamepad.alertMessage.aiDisconnectedNoResume");
                        _PauseView.SetText(_LastErrorTitle, _LastErrorMessage);
                    }

                    resumeBtn.gameObject.SetActive(canResume);
                    quitBtn.gameObject.SetActive(true);
                }
                else
                {
                    DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "AI vehicle disconnected, Local player is not host");
					_PauseView.SetText(Localization.Get("gamepad.alertTitle.aiDisconnected"), string.Format(Localization.Get("gamepad.alertMessage.aiDisconnectedWaiting"), ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId)));
                }
                break;
            case GamePauseState.GamePauseStateUnrecognizedTrack:
                DAS.Info("GamepadInputVC_OD_Dev.PauseHandler", "Game Paused, Unrecognizable track");
                _PauseView.SetText(Localization.Get("gamepad.alertTitle.invalidTrack"), Localization.Get("gamepad.alertMessage.invalidTrack"));

                resumeBtn.gameObject.SetActive(false);
                quitBtn.gameObject.SetActive(true);
                break;
        }

        // This can happen if a alert OR pause is already showing and we get an update
        // about opponent's deaths. In this case hide the pause (or whatvever we were doing)
        // and just continue showing the alert.
        if(_DeathAlert != null)
        {
            // When the death alert already exists, the pause view is hidden whatever state was
            // just handled, so the alert stays the only prompt.
            PauseViewPrefab.SetActive(false);
        }
    }

    /// <summary>
    /// Holds the alert made by ShowAlertAndSegueToHome. While it exists, that method returns early
    /// and PauseHandler hides the pause view; the alert's quit button clears it.
    /// </summary>
    private GameObject _DeathAlert;

    private void LowBatteryHandler()
    {
        // The "lowBatt" id keeps a single blink: the image cycles white to red every 0.5 s in an
        // endless yoyo, and later low battery events are ignored while it runs.
        if(!DOTween.IsTweening("lowBatt"))
        {
            _LowBatteryImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            var tween = _LowBatteryImage
                .DOColor(Color.red, 0.5f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.InOutSine)
                .SetId("lowBatt");
            this.AddTween(tween);
        }
    }

    // The view's own tweens (the low-battery blink), killed when it unloads.
    private List<Tween> _Tweens = new List<Tween>();

    private void AddTween(Tween tween)
    {
        _Tweens.Add(tween);
    }


	// Dev/Local player only deloc handler
	private void LocalPlayerDelocalizationHandler(bool isDeloc)
	{
	    // While a time trial overlay is shown the local warning is treated as off, so it never
	    // shows on top of that overlay.
	    if (TimeTrialDisplayActive())
	    {
	        isDeloc = false;
	    }
	    // The yoyo fade on the local warning runs under the "localDeloc" id, and both bays are
	    // disabled for as long as it runs.
	    if (isDeloc && !DOTween.IsTweening("localDeloc"))
	    {
	        _PlayerDelocalizedContainer.SetActive(isDeloc);
	        _PlayerDelocImage
	            .DOFade(0.5f, 0.5f)
	            .SetLoops(-1, LoopType.Yoyo)
	            .SetEase(Ease.InOutSine)
	            .SetId("localDeloc");

	        this.SetBayButtonsEnabled(GamepadObjects.BothBayButtons, false);
	    }
	    else
	    {
	        // Both the local and the AI warning tweens are killed here.
	        DOTween.Kill("localDeloc", false);
	        DOTween.Kill("aiDeloc", false);
	        _PlayerDelocalizedContainer.SetActive(isDeloc);

	        // Re-enable Bay controls
	        if (_GamePadObjectEnabled[(int) GamepadObjects.TopBayButton])
	        {
	            this.SetBayButtonsEnabled(GamepadObjects.TopBayButton, true);
	        }

	        if (_GamePadObjectEnabled[(int) GamepadObjects.BottomBayButton])
	        {
	            this.SetBayButtonsEnabled(GamepadObjects.BottomBayButton, true);
	        }
	    }
	}

    /// <summary>
    /// Counts gamepads whose player is a commander and that are currently delocalized; zero means
    /// no AI warning is needed.
    /// </summary>
    private uint GetNumAIDelocalized()
    {
        uint count = 0;
        foreach (var gp in ApplicationServices.GameService.Gamepads.Values)
        {
            var gpCurr = gp;
            if (gpCurr.Player.IsCommander() && gpCurr.IsDelocalized)
            {
                count++;
            }
        }
        return count;
    }

    private void AIDelocalizationHandler(bool shouldShowDeloc)
    {
        if (TimeTrialDisplayActive())
        {
            shouldShowDeloc = false;
        }
        // The "aiDeloc" id keeps a single pulse from white to red every 0.75 s. Turning it off
        // kills the tween and makes the image fully transparent.
        if (shouldShowDeloc)
        {
            if (!DOTween.IsTweening("aiDeloc"))
            {
                _AIDelocImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                _AIDelocImage
                    .DOColor(Color.red, 0.75f)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetId("aiDeloc");
            }
        }
        else
        {
            DOTween.Kill("aiDeloc", false);
            _AIDelocImage.color = new Color(1.0f, 1.0f, 1.0f, 0);
        }
    }

    private void ReceiveScoreUpdateEvent()
    {
        DAS.Debug("GamepadInputVC_OD_Dev", "Received score update event");
        UpdateScores();
    }

    private void ReceiveRankUpdateEvent()
    {
        DAS.Debug("GamepadInputVC_OD_Dev", "Received rank update event");
        UpdateRank();
    }

    private void ReceiveEnergyEvent()
	{
        DAS.Debug("GamepadInputVC_OD_Dev", String.Format("Received energy event: {0}", _LocalGamePad.Energy));
        _CurrentEnergy = _LocalGamePad.Energy;
        // Snaps the bar to the reported percentage; between events UpdateEnergyUI extrapolates
        // from VelocityRatePercentPerSeconds.
        RadialEnergyBar.fillAmount = _CurrentEnergy.Percent;

        if(_LocalGamePad.Energy.IsReceivingDamage)
        {
            StartCoroutine(ShowDamageFlash());
        }
    }

    private void ReceiveDisabledEvent()
	{
		DAS.Debug("GamepadInputVC_OD_Dev", "Received disabled event");
		HandleDisable();
	}

    private void ReceiveItemUpdateEvent(GamepadBay bay)
	{
        DAS.Debug("GamepadInputVC_OD_Dev", "Received item update event");

        // The bay type of the event decides which button to rebuild, and a bay that matches
        // neither the attack nor the support bay is ignored.
        if (bay.mBayType == _LocalGamePad.AttackBay.mBayType)
        {
            topBayBtn.Setup(_LocalGamePad.AttackBay.Items,
                            _LocalGamePad.AttackBay.CurrentItemIndex,
                            _LocalGamePad.AttackBay.mItemState,
                            _LocalGamePad.AttackBay.mBayState);
        }
        else if (bay.mBayType == _LocalGamePad.SupportBay.mBayType)
        {
            bottomBayBtn.Setup(_LocalGamePad.SupportBay.Items,
                            _LocalGamePad.SupportBay.CurrentItemIndex,
                            _LocalGamePad.SupportBay.mItemState,
                            _LocalGamePad.SupportBay.mBayState);
        }
    }


    private void ReceiveItemSwitchEvent()
    {
        DAS.Info("ItemShuffle.GamepadInputVC_OD_Dev", "Received item switch event");
        ItemSwitchHandler();
    }

	private void ReceiveItemListEvent()
	{
        DAS.Debug("GamepadInputVC_OD_Dev", "Received item list event");
		ItemUpdateHandler();
	}

    private void ReceiveBayUpdateEvent()
    {
        DAS.Debug("GamepadInputVC_OD_Dev", "Received bay update event");
        ItemUpdateHandler();
    }

    private void ReceiveGamePadUpdateEvent()
    {
        DAS.Debug("GamepadInputVC_OD_Dev", "Received gamepad update event");
        ItemUpdateHandler();
    }

    private void ReceiveThrottleEnabledEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received throttle enabled event");

        // The sender is started or stopped first, then the fill is tinted cyan when enabled or red
        // when disabled, both at 40% alpha, and the truck throttle follows the same state.
        UpdateThrottleEnabled();

        if (_LocalGamePad.ThrottleEnabled)
        {
            ThrottleFill.color = new Color(0.0f, 1.0f, 1.0f, 0.4f);
            TruckThrottle.IsEnabled = true;
        }
        else
        {
            ThrottleFill.color = new Color(1.0f, 0.0f, 0.0f, 0.4f);
            TruckThrottle.IsEnabled = false;
        }
    }

    private void ReceiveThrottleEvent()
    {
        DAS.Info(this, "Received throttle event");
        UpdateThrottleEnabled();
        // Tweens the fill toward the gamepad's throttle over 0.2 s. While throttle is enabled,
        // UpdateThrottleFill also pulls the fill toward the slider each frame.
        ThrottleFill.DOFillAmount(_LocalGamePad.Throttle, 0.2f);
    }

    private void ReceiveResultsEvent()
    {
        DAS.Debug("GamepadInputVC_OD_Dev", "Received results event");
        // SegueToNext goes on only after every slot player has a result and the game end has been
        // received, so results and end events may arrive in either order.
        _CurrLobbyData = ApplicationServices.GameService.CurrentLobbyData;
        SegueToNext();
    }

    private void ReceiveDelocalizedEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received Deloc event");
        var aiDelocalizedCount = GetNumAIDelocalized();
        // The local warning follows the local gamepad, and the AI warning shows while any
        // commander gamepad is delocalized.
        LocalPlayerDelocalizationHandler(_LocalGamePad.IsDelocalized);
        AIDelocalizationHandler(aiDelocalizedCount > 0);
    }

    private void ReceiveLowBatteryEvent(byte playerId, bool batteryLow)
    {
        DAS.Debug("GamepadInputVC_OD_Dev", "Received battery event");
        LowBatteryHandler();
    }

    private void ReceiveGamePauseEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received game pause event: " + _LocalGamePad.PauseData);

        //Make sure the player stops using an item before a pause occurs
        topBayBtn.StopItemUseIfPressed();
        // Items are released before the pause view appears, so no use continues while the game is
        // paused.
        bottomBayBtn.StopItemUseIfPressed();

        PauseHandler();
    }

    private void ReceiveGameResumeEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received game resume event");
        PauseViewPrefab.SetActive(false);

        // Throttle sending follows the gamepad's state first; after that only the objects whose
        // saved enabled flags are set are switched back on.
        UpdateThrottleEnabled();

        if (_GamePadObjectEnabled[(int)GamepadObjects.Throttle])
        {
            SetThrottleEnabled(true, GamepadObjectOption.None);
        }

        if (_GamePadObjectEnabled[(int)GamepadObjects.Steering])
        {
            SetGamepadSteering(true, GamepadObjectOption.None);
        }
    }


    private void ReceiveGameEndEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received game end event " + _LocalGamePad.GameEndState);

        // These end states count as failures. They show an alert, unless the player asked to quit,
        // in which case the screen goes home directly.
        if  (
                _LocalGamePad.GameEndState == GameEndState.GameEndStateCrashed || 
                _LocalGamePad.GameEndState == GameEndState.GameEndStateServerVehicleDisconnected || 
                _LocalGamePad.GameEndState == GameEndState.GameEndStateServerDeviceDisconnected || 
                _LocalGamePad.GameEndState == GameEndState.GameEndStateUserVehicleDisconnected ||
                _LocalGamePad.GameEndState == GameEndState.GameEndStateUserDeviceDisconnected
            )
        {
            if(!_RequestedQuit)
            {
                ShowAlertAndSegueToHome();
            }
            else
            {
                SegueToHome();
            }
        }
        else
        {
            // A normal end is recorded before SegueToNext, because ReadyToProceedToResults needs
            // both this flag and every player's result.
            _GameEndReceived = true;
            SegueToNext();
        }
    }

    private void ReceiveLobbyFailedEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev.ReceiveLobbyFailedEvent", "Received Lobby Failed Event");
        ShowAlertAndSegueToHome();
    }

    private void ReceiveCountdownRequestedEvent(byte playerId)
    {
        // Each countdown counts as a new time trial round, so the first one makes _TimeTrialRound
        // 1, which _TimeTrialRoundSituation maps to "First". For another player's turn the UI is
        // built if needed and the waiting overlay is shown; for the local player's turn only the
        // overlay is cleared.
        DestroyTimeTrialOverlay();
        bool neededSetupUI = !_InitializedUI;

        _TimeTrialRound++;

        DAS.Info("GamepadInputVC_OD_Dev.ReceiveCountdownRequestedEvent", "Player " + playerId);
        if (playerId != _LocalGamePad.Player.GamePlayerId)
        {
            if (neededSetupUI)
            {
                SetupUI();
            }
            DisplayTimeTrialTurn(playerId);
        }
    }

    /// <summary>
    /// Counts time trial countdowns received during this controller's life. It is not reset in
    /// OnEnable, and being a byte it would wrap after 255.
    /// </summary>
    byte _TimeTrialRound;

    private void ReceiveTimeTrialIntermissionEvent(byte nextPlayerId)
    {
        // The round complete announcement carries the round situation when the round number is 1
        // to 4, and no situations otherwise.
        var roundSituation = _TimeTrialRoundSituation();

        EmotionSituation[] roundComplete = null;
        if(roundSituation != null)
        {
            roundComplete = new EmotionSituation[1];
            roundComplete[0] = roundSituation;
        }

        ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TimeTrialRoundComplete, true, roundComplete);

        bool nextIsLocal = (nextPlayerId == _LocalGamePad.Player.GamePlayerId);
        // Short-circuit evaluation skips the lookup for the local player, so only a remote next
        // player is looked up in Gamepads.
        bool isCommander = !nextIsLocal && ApplicationServices.GameService.Gamepads[nextPlayerId].Player.IsCommander();
        DAS.Info("GamepadInputVC_OD_Dev", "Received intermission for player " + nextPlayerId + ", we do" + ((nextIsLocal || isCommander) ? "" : "n't") + " care");
        // The line-up overlay is shown when the next car is the local player's or an AI
        // commander's, and the next vehicle's audio sync state is announced when it has one.
        // Otherwise the waiting overlay appears, unless one is already shown.
        if (nextIsLocal || isCommander)
        {
            DestroyTimeTrialOverlay();
            var overlayObj = PrefabLoader.Instance.InstantiatePrefab("TimeTrial_LineUpCar_VC_OD");
            var overlay = overlayObj.GetComponent<TimeTrialLineUpCar_ViewController>();
            overlay.InitializeForPlayer(nextPlayerId, ApplicationServices.GameService.Gamepads[nextPlayerId]);

            _timeTrialOverlay = overlay;
            this.PresentModalViewController(_timeTrialOverlay);

            var nextVehicle = ApplicationServices.GameService.Gamepads[nextPlayerId].Player.Vehicle;
            var gps = nextVehicle.GameSyncState;
            EmotionSituation[] readyNext = null;
            if(gps != null)
            {
                readyNext = new EmotionSituation[1];
                readyNext[0] = new EmotionSituation(EmotionSituationType.AudioSwitchState, nextVehicle.GameSyncGroup, gps);
            }

            ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.TimeTrialRoundReadyVehicle, false, readyNext);
        }
        else if (!TimeTrialDisplayActive())
        {
            DisplayTimeTrialTurn(_LocalGamePad.Player.GamePlayerId);
        }
    }

    private void ReceiveTutorialPhaseStartEvent(BaseStation.CutsceneEvent tutorialEvent)
    {
        EventManager.Instance.GP_OnTutorialPhaseStart(tutorialEvent);
    }

    private void ReceiveTutorialPhaseEndEvent(BaseStation.CutsceneEvent tutorialEvent)
    {
        EventManager.Instance.GP_OnTutorialPhaseEnd(tutorialEvent);
    }

    private void ReceiveGameQuitEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received game quit (GameExited) event " + _LocalGamePad.GameEndState);
        SegueToHome();
    }

    private void ReceiveRumbleEvent()
    {
        DAS.Info("GamepadInputVC_OD_Dev", "Received Rumble Event");
        VibrationHelper.Vibrate();
    }

	/// <summary>
	/// Returns false as soon as any slot player has no result yet. With no slot players the answer
	/// depends only on _GameEndReceived.
	/// </summary>
	private bool ReadyToProceedToResults()
	{
		var players = ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Values;

		var result = true;
		foreach(var _player in players)
		{
            var player = _player;
			if(player.Result == null)
			{
				result = false;
				break;
			}
		}
		return result && _GameEndReceived;
	}

    private bool _GameEndReceived;
    private void SegueToNext()
    {
        // The shared transition guard, the active check and the readiness check must all pass. The
        // state is set before unsubscribing, so a later SegueToHome call does nothing.
        if(_TransitionState != GamepadTransitionState.None)
        {
            return;
        }

        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        if(!ReadyToProceedToResults())
        {
            return;
        }

        DestroyTimeTrialOverlay();
        _TransitionState = GamepadTransitionState.Results;

        UnRegisterEventCallbacks();
        ApplicationServices.GameService.OnLobbyFailedEvent -= ReceiveLobbyFailedEvent;

        DAS.Debug("GamepadInputVC_OD_Dev", "Ready for SegueToNext");
        if (CompletionHandler != null)
        {
            DAS.Debug("GamepadInputVC_OD_Dev", "Executing Completion Handler");
            CompletionHandler();
            CompletionHandler = null;
        }
        else if (this.NavigationController != null)
        {
            if (this.NavigationController.VisibleViewController() == this)
            {
                ShowResults();
            }
        }
    }

    private void ShowAlertAndSegueToHome()
    {
        // A guest that still has a lobby destroys the game locally, and any time trial overlay is
        // cleared before anything is shown.
        if(_Lobby.DoesLobbyExist && !_Lobby.LocalPlayer.IsHost())
        {
            _Lobby.DestroyGame();
        }

        if(TimeTrialDisplayActive())
        {
            DestroyTimeTrialOverlay();
        }

        if(_DeathAlert != null)
        {
            return;
        }

        // When the pause view is already up it is reused as the alert. Resume is hidden, and quit
        // is shown and rewired so it only calls SegueToHome, dropping the SendQuit listener from
        // SetupUI.
        if(PauseViewPrefab.activeSelf)
        {
            _PauseView.ResumeButton.gameObject.SetActive(false);

            if(!_PauseView.QuitButton.gameObject.activeSelf)
            {
                _PauseView.QuitButton.gameObject.SetActive(true);
            }

            _PauseView.QuitButton.onClick.RemoveAllListeners();
            _PauseView.QuitButton.onClick.AddListener(SegueToHome);
            return;
        }

        PauseViewPrefab.SetActive(false);

        var requestedPause = false;

        // When the local player originated an active pause, the title and message stored by
        // PauseHandler are kept when present. Otherwise both are chosen from the lobby's failed
        // reason, with the generic error text as the fallback.
        if(_LocalGamePad.PauseData.pauseState != GamePauseState.GamePauseStateNone &&
           _LocalGamePad.PauseData.originatorId == _LocalGamePad.Player.GamePlayerId)
        {
            requestedPause = true;
        }

        if (!requestedPause ||  String.IsNullOrEmpty(_LastErrorMessage))
        {
            if (_Lobby.GetFailedReason() == GameLobbyFailedReason.HostDisconnected)
            {
                _LastErrorMessage = Localization.Get("gamepad.alertMessage.hostQuit");

            }
            else if(_Lobby.GetFailedReason() == GameLobbyFailedReason.VehicleDisconnected)
            {
                _LastErrorMessage = Localization.Get("gamepad.alertMessage.vehicleDisconnected");
            }
            else
            {
                _LastErrorMessage = Localization.Get("gamepad.alertMessage.genericError");
            }
        }

        if( !requestedPause || String.IsNullOrEmpty(_LastErrorTitle))
        {
            if (_Lobby.GetFailedReason() == GameLobbyFailedReason.HostDisconnected)
            {
                _LastErrorTitle = Localization.Get("gamepad.alertTitle.playerDisconnected");

            }
            else if(_Lobby.GetFailedReason() == GameLobbyFailedReason.VehicleDisconnected)
            {
                _LastErrorTitle = Localization.Get("gamepad.alertTitle.vehicleDisconnected");
            }
            else
            {
                _LastErrorTitle = Localization.Get("gamepad.alertTitle.genericError");
            }
        }

        // The alert is stored in _DeathAlert so repeated failures do not create a second one. Its
        // quit button clears the field, dismisses the alert and goes home.
        var view = AlertView.CreateInstance(_LastErrorTitle, _LastErrorMessage);
        _DeathAlert = view.gameObject;

        view.SetButtonOne(Localization.Get("cyvavioButton.quit"), delegate()
        {
            _DeathAlert = null;
            view.DismissAlertView();
            SegueToHome();
        });

        view.ShowAlertView(gameObject);
    }

    private void SegueToHome()
    {
        // Shares the guard with SegueToNext, so only the first exit in a session takes effect.
        if(_TransitionState != GamepadTransitionState.None)
        {
            return;
        }

        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        DestroyTimeTrialOverlay();

        _TransitionState = GamepadTransitionState.Home;

        UnRegisterEventCallbacks();

        DAS.Info("GamepadInputVC_OD_Dev", "Received quit game event");

        if (CompletionHandler != null)
        {
            DAS.Debug("GamepadInputVC_OD_Dev", "Executing Completion Handler");
            CompletionHandler();
            CompletionHandler = null;
        }
        else
        {
            ApplicationServices.GameService.OnLobbyFailedEvent -= ReceiveLobbyFailedEvent;
            ApplicationServices.GameService.RemoveAllLobbies();

            if(NavigationController.VisibleViewController() == this)
            {
                DAS.Debug("GamepadInputVC", "Transitioning to Home");

                if (this.NavigationController != null)
                {
                    if (this.NavigationController.VisibleViewController() == this)
                    {
                        ViewPop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches SetThrottleEnabled, but it is driven by the gamepad's own ThrottleEnabled and never
    /// changes the saved flags.
    /// </summary>
    private void UpdateThrottleEnabled()
    {
        DAS.Debug("GamepadInputVC.UpdateThrottleEnabled", String.Format("Resolving throttle should be set to {0}, and ThrottleCoroutineActive is set to {1}", _LocalGamePad.ThrottleEnabled, _ThrottleCoroutineActive));
        if (_LocalGamePad.ThrottleEnabled && !_ThrottleCoroutineActive)
        {
            StartCoroutine("SendThrottleInput");
        }

        if (!_LocalGamePad.ThrottleEnabled && _ThrottleCoroutineActive)
        {
            StopCoroutine("SendThrottleInput");
            _ThrottleCoroutineActive = false;
        }
    }

    private void _PlayCountdownBeginVO(System.Action callback = null)
    {
        DAS.Debug("GamepadInputVC._PostPaCountDownVO", "Announcing Game Name: " + _Lobby.GetGameType().Name + " TypeId : " + _Lobby.GetGameType().GameTypeId);

        string gameType;
        EmotionSituation timeTrialRound = null;
        byte sitCount = 1;
        // Maps the game type to the mode name for the announcement, and any unlisted type falls
        // back to "General". A time trial with a known round adds a second situation: round 2, for
        // example, gives the situations "TimeTrial" and "Second".
        switch(_Lobby.GetGameType().GameTypeId)
        {
            case (byte)GameType.Types.Elimination:
            case (byte)GameType.Types.FreeForAll:
            case (byte)GameType.Types.Team:
            case (byte)GameType.Types.Coins:
            case (byte)GameType.Types.TeamCoins:
                gameType = "Battle";
            break;

            case (byte)GameType.Types.Relay:
            case (byte)GameType.Types.Laps:
                gameType = "Race";
            break;
            
            case (byte)GameType.Types.TagHill:
            case (byte)GameType.Types.Possession:
            case (byte)GameType.Types.TeamPossession:
                gameType = "KingOfTheHill";
            break;
            
            case (byte)GameType.Types.TimeTrial:
                gameType = "TimeTrial";
                timeTrialRound = this._TimeTrialRoundSituation();
                if(timeTrialRound != null)
                {
                    sitCount++;
                }
            break;

            case (byte)GameType.Types.TakeOver:
                gameType = "TakeOver";
            break;

            default:
                gameType = "General";
                break;

        }

        if(gameType != null)
        {
            var gameSituations = new EmotionSituation[sitCount];

            var situation = new EmotionSituation(EmotionSituationType.AudioSwitchState, "Game_Mode", gameType);
            gameSituations[0] = situation;

            if(timeTrialRound != null)
            {
                gameSituations[1] = timeTrialRound;
            }

            ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.ChallengeBeginsIn, true, gameSituations, callback);
        } else
        {
            DAS.Error("Countdown_ViewController.PostPAGameType", "Game Type is Unknown");
        }


    }

    /// <summary>
    /// Posts the countdown announcement with no situations or callback.
    /// </summary>
    private void _PlayCountdown_3_2_1()
    {
        ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(PublicAddressEmotionEvent.ChallengeBeginsCountdown);
    }

    private EmotionSituation _TimeTrialRoundSituation()
    {
        string roundOrd = null;
        // Only rounds 1 to 4 have ordinals. Any other value, including 0 before the first
        // countdown, logs an error and returns null, and callers then leave the situation out.
        switch(_TimeTrialRound)
        {
            case 1:
                roundOrd = "First";
                break;
            case 2:
                roundOrd = "Second";
                break;
            case 3:
                roundOrd = "Third";
                break;
            case 4:
                roundOrd = "Fourth";
                break;
            default:
                DAS.Error("GamepadInputVC._TimeTrialRoundState", "Invalid Time Trial Round");
                break;
        }

        if(roundOrd != null)
        {
            return new EmotionSituation(EmotionSituationType.AudioSwitchState, "Multiplayer_Slot", roundOrd);
        }

        return null;
    }

    /// <summary>
    /// Hides the slider through its CanvasGroup alpha and interactable flag only. Throttle sending
    /// is controlled separately by SetThrottleEnabled, so a hidden slider can still be sending.
    /// </summary>
    public void SetThrottleVisibility(bool visible, GamepadObjectOption rememberValue = GamepadObjectOption.Save)
    {
        DAS.Debug("GamepadInputVC_OD_Dev.SetThrottleVisiblity", String.Format("Throttle visibility set to {0}", visible));

        CanvasGroup cg = this.ThrottleSlider.gameObject.GetComponent<CanvasGroup>();
        
        if(rememberValue == GamepadObjectOption.Save)
        {
            _GamePadObjectVisible[(int)GamepadObjects.Throttle] = visible;
        }

        if(visible)
        {
            cg.alpha = 1;
            ThrottleSlider.interactable = true;
        }
        else
        {
            cg.alpha = 0;
            ThrottleSlider.interactable = false;
        }
    }

    public void SetThrottleHighlight(bool visible, GamepadObjectOption rememberValue = GamepadObjectOption.Save)
    {
        DAS.Debug(this, String.Format("Throttle highlight set to {0}", visible));
        
        if(rememberValue == GamepadObjectOption.Save)
        {
            _GamePadObjectHighlighted[(int)GamepadObjects.Throttle] = visible;
        }
        
        // The old pulse is killed first so repeated calls never stack two. Killing without
        // completing leaves the image at whatever color it had reached.
        if(visible)
        {
            DOTween.Kill("throttle-highlight", false);
            ThrottleSlider.image
                          .DOColor(Color.green, 0.75f)
                          .SetLoops(-1, LoopType.Yoyo)
                          .SetEase(Ease.InOutBounce)
                          .SetId("throttle-highlight");
        }
        else
        {
            DOTween.Kill("throttle-highlight", false);
        }
    }

    /// <summary>
    /// Starts or stops the named throttle sender only on a real change, judged by
    /// _ThrottleCoroutineActive, so repeated calls never start a duplicate. With Save the Throttle
    /// flag is also recorded for resume.
    /// </summary>
    public void SetThrottleEnabled(bool isEnabled, GamepadObjectOption rememberValue = GamepadObjectOption.Save)
    {
        DAS.Info("GamepadInputVC_OD_Dev.SetThrottleEnabled", String.Format("Throttle enabled set to {0}", isEnabled));

        if(rememberValue == GamepadObjectOption.Save)
        {
            _GamePadObjectEnabled[(int)GamepadObjects.Throttle] = isEnabled;
        }

        if(isEnabled && !_ThrottleCoroutineActive)
        {
            StartCoroutine("SendThrottleInput");
        }

        if(!isEnabled && _ThrottleCoroutineActive)
        {
            StopCoroutine("SendThrottleInput");
            _ThrottleCoroutineActive = false;
        }
    }

    public void SetGamepadObjectVisibility(GamepadObjects obj, bool visible, GamepadObjectOption rememberValue = GamepadObjectOption.Save)
    {
        DAS.Debug("GamepadInputVC_OD_Dev.SetGamepadObjectVisibility", String.Format("{0} visibility set to {1}", obj, visible));

        if(rememberValue == GamepadObjectOption.Save)
        {
            this._GamePadObjectVisible[(int)obj] = visible;
        }

        // Steering and LaneSlider have no case here, so for them only the saved flag changes.
        switch(obj)
        {
            case GamepadObjects.TopBayButton:
                topBayBtn.SetBayVisibility(visible);	
                break;

            case GamepadObjects.BottomBayButton:
                bottomBayBtn.SetBayVisibility(visible);	
                break;

            case GamepadObjects.BothBayButtons:

                // For both bays the individual top and bottom flags are recorded as well, so
                // resume and relocalization logic, which check the individual entries, see the
                // same state.
                if(rememberValue == GamepadObjectOption.Save)
                {
                    _GamePadObjectVisible[(int)GamepadObjects.TopBayButton] = visible;
                    _GamePadObjectVisible[(int)GamepadObjects.BottomBayButton] = visible;
                }

                bottomBayBtn.SetBayVisibility(visible);
                topBayBtn.SetBayVisibility(visible);	
                break;

            case GamepadObjects.Throttle:
                SetThrottleVisibility(visible);	
                break;

            case GamepadObjects.FullScreenOverlay:
                if(_FullOverlay != null)
                {
                    _FullOverlay.SetActive(visible);
                }
                else
                {
                    DAS.Warn("GamepadInputVC_OD_Dev.SetGamepadObjectVisibility", "Unable to activate FullScreenOverlay, null object");
                }
                break;

            case GamepadObjects.ThrottleOverlay:
                if(_ThrottleOverlay != null)
                {
                    _ThrottleOverlay.SetActive(visible);
                }
                else
                {
                    DAS.Warn("GamepadInputVC_OD_Dev.SetGamepadObjectVisibility", "Unable to activate ThrottleOverlay, null object");
                }
                break;

            case GamepadObjects.TrottleWeaponOverlay:
                if(_ThrottleWeaponOverlay != null)
                {
                    _ThrottleWeaponOverlay.SetActive(visible);
                }
                else
                {
                    DAS.Warn("GamepadInputVC_OD_Dev.SetGamepadObjectVisibility", "Unable to activate ThrottleWeaponOverlay, null object");
                }
                break;
        }
    }

    public void SetBayButtonsEnabled(GamepadObjects obj, bool isEnabled, GamepadObjectOption rememberValue = GamepadObjectOption.Save)
    {
        DAS.Debug("GamepadInputVC_OD_Dev.SetBayButtonsEnabled", String.Format("{0} enabled is set to {1}", obj, isEnabled));

        if(rememberValue == GamepadObjectOption.Save)
        {
                _GamePadObjectEnabled[(int)obj] = isEnabled;
        }

        // Only the bay entries do anything; any other object logs a warning.
        switch(obj)
        {
            case GamepadObjects.TopBayButton:
                topBayBtn.SetBayEnabled(isEnabled);
                break;
            case GamepadObjects.BottomBayButton:
                bottomBayBtn.SetBayEnabled(isEnabled);
                break;
            case GamepadObjects.BothBayButtons:

                if(rememberValue == GamepadObjectOption.Save)
                {
                    _GamePadObjectEnabled[(int)GamepadObjects.TopBayButton] = isEnabled;
                    _GamePadObjectEnabled[(int)GamepadObjects.BottomBayButton] = isEnabled;
                }

                topBayBtn.SetBayEnabled(isEnabled);
                bottomBayBtn.SetBayEnabled(isEnabled);
                break;

            default:
                DAS.Warn("GamepadInputVC_OD_Dev.SetBayButtonsEnabled", "Improper Object set for method!");
                break;
        }
    }

    public void SetMainScoreboardVisibility(bool isVisible)
    {
        _ScoreButtonCg.alpha = 0f;
        this.ScoreButton.isEnabled = false;
    }

    /// <summary>
    /// Relies on the tutorial score module, which SetupScoreDisplay creates only for the Tutorial
    /// game type.
    /// </summary>
    public void SetCrashBotPoints(byte points)
    {
        ((TutorialScoreButtonDisplay)_CurrentScoreDisplay).UpdateTutorialDisplay(string.Format(Localization.Get("gamepad.scoreCircle.crashbotPoints"), points));
    }

    /// <summary>
    /// The _SteeringEnabled setter starts or stops the accelerometer sender, and with Save the
    /// Steering flag is also recorded so resume can restore it.
    /// </summary>
    public void SetGamepadSteering(bool steeringEnabled, GamepadObjectOption rememberValue = GamepadObjectOption.Save)
    {
        DAS.Debug("GamepadInputVC_OD_Dev.SetGamepadSteering", "Steering set to " + steeringEnabled);

        if(rememberValue == GamepadObjectOption.Save)
        {
            _GamePadObjectEnabled[(int)GamepadObjects.Steering] = steeringEnabled;
        }

        _SteeringEnabled = steeringEnabled;
    }
}
