/*
 * Drives the in-game gamepad screen. On enable it caches the lobby data, pause view and local
 * Gamepad from GameService, subscribes to gamepad events, builds the UI and sends the start-game
 * request. While the screen is active, two named coroutines send the throttle slider value and an
 * accelerometer pitch every 50 ms. A dev-only autoplay mode replaces the player with random ramps
 * on throttle, steering and both bays. Incoming events update energy, bays, scores, rank, pause
 * overlays and status, and end or quit events lead to SegueToNext or SegueToHome. Those segues
 * call CompletionHandler once if it is set and otherwise navigate, and OnDisable undoes the
 * subscriptions, coroutines and button listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using static Cyvavio.ApplicationServices;
using ApplicationServices = Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine.ExternalInterface;

public class NewGamePadBehaviour : ViewController 
{
  /// <summary>
  /// Both intervals are in milliseconds and are divided by 1000 at each yield, so 50 becomes a 0.05
  /// s wait, about twenty sends per second.
  /// </summary>
  private static readonly float GAMEPAD_THROTTLE_SEND_INTERVAL_MILLISECONDS = 50;
  private static readonly float GAMEPAD_STEERING_SEND_INTERVAL_MILLISECONDS = 50;

  /// <summary>
  /// Seconds that CountDownToStart shows "about to start" before it tells the game service the user
  /// responded OK.
  /// </summary>
  private static readonly float GAME_START_DELAY_SECONDS = 2.0f;

  [SerializeField]
  private Slider ThrottleSlider;
  [SerializeField]
  private Slider Energybar;
  [SerializeField]
  private Text ScoreText;
  [SerializeField]
  private Button ScoreButton;
  [SerializeField]
  private Text PlaceText;
  [SerializeField]
  private Button PauseButton;
  [SerializeField]
  private Text StatusText;
  [SerializeField]
  private OverdriveImage DamageFlash;
  [SerializeField]
  private GamePadBayButton topBay;
  [SerializeField]
  private GamePadBayButton bottomBay;
  [SerializeField]
  private GameObject DisabledViewPrefab;
  [SerializeField]
  private GameObject PauseViewPrefab;
  [SerializeField]
  private GameObject VehicleAccesoryPanel;
  [SerializeField]
  private GameObject ScoreboardView;
  [SerializeField]
  private ScoreboardListDataSource ScoreboardDataSource;
  [SerializeField]
  private Button DevButton;
  [SerializeField]
  private ViewController DevViewController;
    
  /// <summary>
  /// Cleared in SetupUI and set only by ReceiveGameEndEvent for end states that are not crashes or
  /// disconnects. ReadyToProceedToResults requires it, so a results event alone can never leave
  /// this screen.
  /// </summary>
  private bool _GameEndReceived;
  private Energy _CurrentEnergy;
  /// <summary>
  /// Last accelerometer pitch in radians. It stays NaN on devices without usable accelerometer
  /// data, and then no steering is sent.
  /// </summary>
  private float _Pitch;
  private PauseView_PrototypeCampaign _PauseView;
  /// <summary>
  /// Set in OnEnable before anything else runs. The senders, the autoplay coroutines and every
  /// event handler dereference it, and OnDisable hands its clearing to DispatchMain.
  /// </summary>
  private Gamepad _LocalGamePad;
  private GameLobbyData _CurrLobbyData;
  private Lobby _Lobby;
  /// <summary>
  /// Scores ordered by rank. UpdateScores replaces the list with a new one, so it must be handed to
  /// ScoreboardDataSource again each time.
  /// </summary>
  private List<ScoreData> _Scores = new List<ScoreData>();

  /// <summary>
  /// Handles for the four autoplay coroutines. They are set together and cleared together, and
  /// AutoThrottle being null is the only test for whether autoplay is running.
  /// </summary>
  private IEnumerator AutoThrottle;
  private IEnumerator AutoSteering;
  private IEnumerator AutoShooting;
  private IEnumerator AutoSupporting;

  /// <summary>
  /// If set, the first segue (results or home) invokes it once and clears it instead of navigating.
  /// </summary>
  public Action CompletionHandler { get; set; }

  /// <summary>
  /// Needs _LocalGamePad, _PauseView and _CurrLobbyData, so OnEnable must call it after caching
  /// them. The button listeners added here are removed with RemoveAllListeners in OnDisable, so a
  /// later enable does not stack them.
  /// </summary>
  private void SetupUI()
  {
    DAS.Debug("NewGamePadBehvaiour", "SetupUI");
    _GameEndReceived = false;
    ScoreboardDataSource.Scores = _Scores;
    // Bay buttons forward their BayAction to bay 1 (attack, top) and bay 2 (support, bottom), the
    // same numbers the autoplay coroutines use.
    topBay.AddAction(AttackBayAction);
    bottomBay.AddAction(SupportBayAction);

    // update on the item state.
    ItemUpdateHandler();

    StatusText.enabled = true;

    UpdateScores();
    UpdateRank();

    PauseButton.onClick.AddListener(() => {
      OnPauseButtonPressed();
    });

    _PauseView.ResumeButton.onClick.AddListener(() => {
      OnResumeButtonPressed();
    });

    _PauseView.QuitButton.onClick.AddListener(() => {
      _LocalGamePad.SendQuit();
    });

    ScoreButton.onClick.AddListener(() => {
        ToggleScoreboard();
      });

    DevButton.onClick.AddListener(() => {
      // Each press creates a new dev view whose autoplay button toggles OnAutoplayButtonPressed on
      // this controller.
      var controller = Instantiate(DevViewController);
      var devController = controller as InGame_DevViewController_Prototype;
      devController.OnAutoplayButtonPressed += OnAutoplayButtonPressed;
      PresentModalViewController(controller);
    });

    // Both overlays start hidden. PauseHandler and HandleDisable show them later.
    PauseViewPrefab.SetActive(false);
    DisabledViewPrefab.SetActive(false);
   
    ThrottleSlider.interactable = true;
    // The slider starts at its midpoint, and SendThrottleInput sends 0.5 from its first tick.
    ThrottleSlider.value = 0.5f;

    _CurrentEnergy = new Energy();
    _CurrentEnergy = _LocalGamePad.Energy;
    Energybar.value = 1.0f;

    StatusText.text = "Status: INTIALIZING";
    StatusText.color = Color.black;

    // The start request goes out before the input senders start. The countdown follows only when
    // the gamepad raises its prompt-start event.
    ApplicationServices.GameService.SendStartGame();

    // The scoreboard button is hidden in practice mode.
    ScoreButton.gameObject.SetActive(_CurrLobbyData.GameDefinitionId != GameType.GAME_DEFINITION_ID_PRACTICE_MODE);
    // Started by name so that StopCoroutine with the same string can stop them in PauseHandler and
    // OnDisable. Renaming either method means changing every one of these strings.
    StartCoroutine("SendThrottleInput");
    StartCoroutine("SendSteeringInput");
  }

  protected override void OnEnable()
  {
    base.OnEnable();

    DAS.Debug("NewGamePadBehvaiour", "OnEnable");
    // References are cached first because RegisterEventCallbacks and SetupUI both use them.
    _CurrLobbyData = ApplicationServices.GameService.CurrentLobbyData;
    _PauseView = PauseViewPrefab.GetComponent<PauseView_PrototypeCampaign>();
    _Lobby = Context.Lobby;
    _LocalGamePad = ApplicationServices.GameService.LocalGamepad;

    // A host stops looking for guests once the game screen opens.
    if (ApplicationServices.PlayerService.isLocalPlayerHost())
    {
      ApplicationServices.PlayerService.SendStopScaningForGuests();
    }

    RegisterEventCallbacks();
    SetupUI();
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    DAS.Debug("NewGamePadBehvaiour", "OnDisable");
    UnRegisterEventCallbacks();

    StopCoroutine("SendThrottleInput");
    StopCoroutine("SendSteeringInput");

    // Autoplay is stopped explicitly and both bays are sent a stop before StopAllCoroutines runs.
    // Without this, the vehicle could be left holding a bay action.
    if (AutoThrottle != null) {
      StopCoroutine(AutoThrottle);
      StopCoroutine(AutoSteering);
      StopCoroutine(AutoShooting);
      StopCoroutine(AutoSupporting);

      AutoThrottle = null;
      AutoSteering = null;
      AutoShooting = null;
      AutoSupporting = null;

      StopBayItemAction();
    }

    // This also ends any damage flash, disabled countdown or start countdown still in progress.
    StopAllCoroutines();

    PauseButton.onClick.RemoveAllListeners();
    ScoreButton.onClick.RemoveAllListeners();
    DevButton.onClick.RemoveAllListeners();
    _PauseView.ResumeButton.onClick.RemoveAllListeners();
    _PauseView.QuitButton.onClick.RemoveAllListeners();
    // Clearing the gamepad reference is handed to DispatchMain rather than done inline.
    DispatchMain(() => {
        _LocalGamePad = null;
      });
  }

  void Update()
  {
    // Runs every frame to extrapolate the energy bar between energy events.
    UpdateEnergyUI();
  }

  private IEnumerator SendThrottleInput()
  {
    while (true)
    {
      // Sends whatever the slider holds, whether it was set by the player, by ReceiveThrottleEvent
      // or by autoThrottle.
      _LocalGamePad.SendThrottle(ThrottleSlider.value);
      yield return new WaitForSeconds(GAMEPAD_THROTTLE_SEND_INTERVAL_MILLISECONDS / 1000);
    }
  }

  private IEnumerator SendSteeringInput()
  {
    while (true)
    {
      // The pitch is atan(x / sqrt(y² + z²)), a tilt in radians between -π/2 and π/2. Example:
      // x=0.5, y=0, z=-0.866 gives atan(0.5/0.866) = atan(0.577) ≈ 0.524 rad, about 30°. All-zero
      // readings give 0/0, which is NaN.
      _Pitch = (float)Math.Atan(Input.acceleration.x / (Math.Sqrt(Math.Pow(Input.acceleration.y, 2) + Math.Pow(Input.acceleration.z, 2))));

      // Some devices don't have an accelerometer and will return NaN for pitch.
      // If this happens, skip sending a value to steer the car.
      if (!float.IsNaN(_Pitch))
      {
        _LocalGamePad.SendSteering(_Pitch);
      }

      yield return new WaitForSeconds(GAMEPAD_STEERING_SEND_INTERVAL_MILLISECONDS / 1000);
    }
  }

  /// <summary>
  /// Moves the throttle slider rather than the gamepad, so the value only reaches the vehicle
  /// through SendThrottleInput. While that sender is stopped by a pause, nothing is sent.
  /// </summary>
  private IEnumerator autoThrottle() {
    float throttleMax = UnityEngine.Random.Range(0.9f, 1.0f);
    float throttleMin = UnityEngine.Random.Range(0.3f, 0.5f);
    float throttleStep = UnityEngine.Random.Range(0.04f, 0.08f);
    float currentThrottle = throttleMin;

    while (true) {
      float sleepTime = 0.039f;
      // Outside the Running lobby state it only waits 0.039 s and changes nothing.
      if (ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.Running) { 
        // Example: min 0.4, step 0.05 and max 0.95 climb through 0.45, 0.50 and so on until the
        // value passes 0.95. Then the step flips to a random -0.04 to -0.1 and the loop waits 1–2
        // s before ramping down.
        currentThrottle = currentThrottle + throttleStep;

        // Push this data to the sliders and have them update themselves 
        ThrottleSlider.value = currentThrottle;

        // Check for a large jerk
        if (currentThrottle > throttleMax || currentThrottle < throttleMin) {
          // Pick a new max or min and reverse the direction of the step
          throttleMax = UnityEngine.Random.Range(0.9f, 1.0f);
          // The minimum is redrawn from 0.4–0.6, narrower than the initial 0.3–0.5. The step's
          // sign is always flipped, and its magnitude is redrawn from 0.04–0.1.
          throttleMin = UnityEngine.Random.Range(0.4f, 0.6f);
          throttleStep = (throttleStep > 0 ? -1.0f : 1.0f) * UnityEngine.Random.Range(0.04f, 0.1f);
          // Pause for a bit
          sleepTime = UnityEngine.Random.Range(1.0f, 2.0f); 
        }
      }

      yield return new WaitForSeconds(sleepTime);
    }
  }

  /// <summary>
  /// Sends steering straight to the gamepad every 0.049 s while the lobby is Running.
  /// SendSteeringInput keeps sending the accelerometer pitch at the same time if it is running.
  /// </summary>
  private IEnumerator autoSteering() {
    float steeringMax = UnityEngine.Random.Range(0.6f, 0.8f);
    float steeringMin = UnityEngine.Random.Range(-0.8f, -0.6f);
    float steeringStep = UnityEngine.Random.Range(0.13f, 0.3f);
    float currentSteering = 0.0f;
    
    while (true) {
      float sleepTime = 0.049f;
      if (ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.Running) { 
        currentSteering = currentSteering + steeringStep;

        // Push this data to the device
        _LocalGamePad.SendSteering(currentSteering);

        // Check for a large jerk
        if (currentSteering > steeringMax || currentSteering < steeringMin) {
          // Pick a new max or min and reverse the direction of the step
          steeringMax = UnityEngine.Random.Range(0.6f, 0.8f);
          steeringMin = UnityEngine.Random.Range(-0.8f, -0.6f); 
          // The step sign is reversed and its size redrawn from 0.13–0.3. The bounds stay within
          // ±0.6–0.8.
          steeringStep = (steeringStep > 0 ? -1.0f : 1.0f) * UnityEngine.Random.Range(0.13f, 0.3f);
          // Pause for a bit
          sleepTime = UnityEngine.Random.Range(1.0f, 2.0f); 
        }
      }

      yield return new WaitForSeconds(sleepTime);
    }
  }

  /// <summary>
  /// Toggles bay 1 between start and stop while the lobby is Running. Starts are held for 0.8–1.2 s
  /// and stops for 0.1–0.3 s. Outside Running it sends nothing and polls every 0.5 s.
  /// </summary>
  private IEnumerator autoShoot() {
    BayAction action = BayAction.BayActionItemStop;

    while (true) {
      float sleepTime = 0.5f; 
      if (ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.Running) { 
        sleepTime = UnityEngine.Random.Range(0.1f, 0.3f);
        // Trace: on the first running tick the action goes from Stop to Start and the loop sleeps
        // about 1 s. On the next tick it goes from Start to Stop and sleeps 0.1–0.3 s.
        if (action == BayAction.BayActionItemStart) {
          action = BayAction.BayActionItemStop;
        } else {
          action = BayAction.BayActionItemStart;
          sleepTime = UnityEngine.Random.Range(0.8f, 1.2f); 
        }
        _LocalGamePad.SendBayAction(1, action);
      }
      yield return new WaitForSeconds(sleepTime);
    }
  }

  /// <summary>
  /// Same start/stop rhythm as autoShoot, but on bay 2.
  /// </summary>
  private IEnumerator autoSupport() {
    BayAction action = BayAction.BayActionItemStop;

    while (true) {
      float sleepTime = 0.5f;
      if (ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.Running) { 
        sleepTime = UnityEngine.Random.Range(0.1f, 0.3f);
        if (action == BayAction.BayActionItemStart) {
          action = BayAction.BayActionItemStop;
        } else {
          action = BayAction.BayActionItemStart;
          sleepTime = UnityEngine.Random.Range(0.8f, 1.2f); 
        }
        _LocalGamePad.SendBayAction(2, action);
      }
      yield return new WaitForSeconds(sleepTime);
    }
  }

  /// <summary>
  /// Releases both bays. It is used whenever autoplay ends, so no start action is left pending.
  /// </summary>
  private void StopBayItemAction() {
    _LocalGamePad.SendBayAction(1, BayAction.BayActionItemStop);
    _LocalGamePad.SendBayAction(2, BayAction.BayActionItemStop);
  }

  /// <summary>
  /// Red at 75% alpha for 0.15 s, then fully transparent. Overlapping flashes each end by clearing
  /// the colour.
  /// </summary>
  private IEnumerator ShowDamageFlash() {
    DamageFlash.color = new Color (1, 0, 0, 0.75f);
    yield return new WaitForSeconds(0.15f);
    DamageFlash.color = new Color (0, 0, 0, 0);
  }

  /// <summary>
  /// Energy events snap the bar to Percent. In between, each frame adds deltaTime times the rate,
  /// e.g. a rate of 0.1 at 60 fps adds about 0.0017 per frame.
  /// </summary>
  private void UpdateEnergyUI()
  {
    _CurrentEnergy = _LocalGamePad.Energy;
    DAS.Debug("NewGamePadBehvaiour", string.Format("Energy Percent is {0}", _CurrentEnergy.Percent));
    Energybar.value += Time.deltaTime * _CurrentEnergy.VelocityRatePercentPerSeconds;
  }

  void AttackBayAction(BayAction action)
  {
    // Bay 1 is the attack (top) bay.
    _LocalGamePad.SendBayAction(1, action);
  }

  void SupportBayAction(BayAction action)
  {
    // Bay 2 is the support (bottom) bay.
    _LocalGamePad.SendBayAction(2, action);
  }

  private void UpdateScores() 
  { 
    GameType gameType = GameType.GetGameType(_CurrLobbyData.GameDefinitionId); 
    // Produces text such as "12 / 50 \n" followed by the game type's score name: the local score
    // over the lobby's target value.
    ScoreText.text = string.Format("{0} / {1} \n{2}", 
          _LocalGamePad.ScoreData.score, 
          _CurrLobbyData.ValueToReach, 
          gameType.ScoreName);
      // Takes every gamepad's ScoreData in ascending Rank order.
      _Scores = ApplicationServices.GameService.Gamepads
      .Select(elem => elem.Value) //Select the Gamepads in gamepads
      .OrderBy(gp => gp.Rank) //Order them by rank
      .Select(gp => gp.ScoreData) //Select their ScoreData
      .ToList(); //And aggregate them ToList 
    ListView listView = ScoreboardView.GetComponent<ListView>();
    ScoreboardDataSource.Scores = _Scores;
    listView.ReloadData();
  }

  private void ResetScoreData() 
  { 
    ScoreText.text = string.Empty;
  }

  private void UpdateRank() 
  { 
    // Rank is zero-based, so the shown place is Rank + 1. Places 1–3 get ST, ND and RD, and every
    // other value keeps TH, e.g. Rank 3 gives "Place: 4TH".
    uint rankPlus1 = _LocalGamePad.Rank + 1; 
    string suffix = "TH";
    
    switch (rankPlus1)
    { 
      case 1:
       suffix = "ST";
       break;
      case 2:
       suffix = "ND";
       break;
      case 3:
       suffix = "RD";
       break;
    }
    PlaceText.text = string.Format("Place: {0}{1}", rankPlus1, suffix);
  }

  /// <summary>
  /// Only the request is sent. The pause overlay appears when the gamepad raises its pause event.
  /// </summary>
  private void OnPauseButtonPressed()
  {
      _LocalGamePad.SendPause();
  }
  
  /// <summary>
  /// Only the request is sent. The overlay closes and the senders restart in
  /// ReceiveGameResumeEvent.
  /// </summary>
  private void OnResumeButtonPressed()
  {
      _LocalGamePad.SendResume();
  }
  
  public void OnAutoplayButtonPressed() {
    // Simple toggle
    if (AutoThrottle == null) {
      // Each start creates fresh enumerators, so every autoplay session picks new random bounds.
      AutoThrottle = autoThrottle();
      StartCoroutine(AutoThrottle);
      AutoSteering = autoSteering();
      StartCoroutine(AutoSteering);
      AutoShooting = autoShoot();
      StartCoroutine(AutoShooting);
      AutoSupporting = autoSupport();
      StartCoroutine(AutoSupporting);
    } else {
      StopCoroutine(AutoThrottle);
      StopCoroutine(AutoSteering);
      StopCoroutine(AutoShooting);
      StopCoroutine(AutoSupporting);

      AutoThrottle = null;
      AutoSteering = null;
      AutoShooting = null;
      AutoSupporting = null;

      StopBayItemAction();
    }
  }

  void ToggleScoreboard() {
    // Flips the scoreboard's active state on each press.
    ScoreboardView.gameObject.SetActive(!ScoreboardView.gameObject.activeSelf);
  }

  private void ReceiveLobbyUpdateEvent()
  { 
    DAS.Debug("NewGamePadBehaviour", "ReceiveLobbyUpdateEvent - state: " + _Lobby.State);

  }

  private void RegisterEventCallbacks()
  {
    // Only the gamepads in the dictionary at this moment get score and rank handlers. All other
    // subscriptions go to the local gamepad.
    ApplicationServices.GameService.OnGameLobbyDataUpdated += ReceiveLobbyUpdateEvent;
    _LocalGamePad.OnEnergyUpdateEvent += ReceiveEnergyEvent;
    _LocalGamePad.OnDisabledEvent += ReceiveDisabledEvent;
    _LocalGamePad.OnItemUpdateEvent += ReceiveItemUpdateEvent;
    _LocalGamePad.OnItemListEvent += ReceiveItemListEvent;
    _LocalGamePad.OnBayUpdateEvent += ReceiveBayUpdateEvent;
    _LocalGamePad.OnGamePadUpdateEvent += ReceiveGamePadUpdateEvent;
    _LocalGamePad.OnThrottleEnabledEvent += ReceiveThrottleEnabledEvent;
    _LocalGamePad.OnThrottleUpdateEvent += ReceiveThrottleEvent;
    _LocalGamePad.OnResultsEvent += ReceiveResultsEvent;
    _LocalGamePad.OnDelocalizedEvent += ReceiveDelocalizedEvent;
    _LocalGamePad.OnLowBatteryEvent += ReceiveLowBatteryEvent;
    _LocalGamePad.OnGamePauseEvent += ReceiveGamePauseEvent;
    _LocalGamePad.OnGameResumeEvent += ReceiveGameResumeEvent;
    _LocalGamePad.OnGoalReachedUpdateEvent += ReceiveGoalReachedUpdateEvent;
    _LocalGamePad.OnUserPromptGameStartEvent += ReceivePromptUserStartGameEvent;
    _LocalGamePad.OnGameEndEvent += ReceiveGameEndEvent;
    _LocalGamePad.OnGameQuitEvent += ReceiveGameQuitEvent;
    Dictionary<byte, Gamepad> gamepads = ApplicationServices.GameService.Gamepads;

    foreach (Gamepad gamepad in gamepads.Values)
    {
      gamepad.OnScoreUpdateEvent += ReceiveScoreUpdateEvent;
      gamepad.OnRankUpdateEvent += ReceiveRankUpdateEvent;
    }
  }

  /// <summary>
  /// Mirrors RegisterEventCallbacks. It runs from OnDisable, OnUnload and SegueToHome, so it may
  /// run more than once, and removing an absent handler from a C# event does nothing.
  /// </summary>
  private void UnRegisterEventCallbacks()
  {
    ApplicationServices.GameService.OnGameLobbyDataUpdated -= ReceiveLobbyUpdateEvent;
    _LocalGamePad.OnEnergyUpdateEvent -= ReceiveEnergyEvent;
    _LocalGamePad.OnDisabledEvent -= ReceiveDisabledEvent;
    _LocalGamePad.OnItemUpdateEvent -= ReceiveItemUpdateEvent;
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
    _LocalGamePad.OnGoalReachedUpdateEvent -= ReceiveGoalReachedUpdateEvent;
    _LocalGamePad.OnUserPromptGameStartEvent -= ReceivePromptUserStartGameEvent;
    _LocalGamePad.OnGameEndEvent -= ReceiveGameEndEvent;
    _LocalGamePad.OnGameQuitEvent -= ReceiveGameQuitEvent;
    Dictionary<byte, Gamepad> gamepads = ApplicationServices.GameService.Gamepads;

    foreach (Gamepad gamepad in gamepads.Values)
    {
      gamepad.OnScoreUpdateEvent -= ReceiveScoreUpdateEvent;
      gamepad.OnRankUpdateEvent -= ReceiveRankUpdateEvent;
    }
  }

  protected override void OnUnload() {
    DAS.Debug("NewGamePadBehaviour", "OnDestroy called");
    UnRegisterEventCallbacks();
  }

  private IEnumerator CountDownToStart()
  {
    // Started only from ReceivePromptUserStartGameEvent when this view is visible.
    StatusText.text = "Status: GAME ABOUT TO START";

    yield return new WaitForSeconds(GAME_START_DELAY_SECONDS);

    StatusText.text = "Status: GAME STARTED";
    StatusText.color = Color.black;

    DAS.Debug("NewGamePadBehaviour", "User Responded Ok sent");
    // The start is confirmed to the game service only after the delay.
    ApplicationServices.GameService.UserRespondedOK();
  }

  /// <summary>
  /// Shows the disabled overlay and drains its circle from full to empty over Disabled.duration
  /// seconds, one step per frame. Example: with a duration of 4, after 1 s the fill is
  /// Lerp(1,0,0.25) = 0.75. A duration of zero or less skips the loop and hides the overlay at
  /// once.
  /// </summary>
  private IEnumerator HandleDisable()
  {
    DAS.Debug("NewGamePadBehaviour", "Initializing the Disabled View");
    DisabledView_PrototypeCampaign m_DisabledData = DisabledViewPrefab.GetComponent<DisabledView_PrototypeCampaign>();

    DisabledViewPrefab.SetActive(true);

    float timer = 0;
    while (timer < _LocalGamePad.Disabled.duration)
    {
      m_DisabledData.AnimatedCircleImage.fillAmount = Mathf.Lerp(1, 0, timer / _LocalGamePad.Disabled.duration);
      timer += Time.deltaTime;
      yield return null;
    }

    m_DisabledData.ResetDisabledView();

    DAS.Debug("NewGamePadBehaviour", "Dismissing the Disabled View");
    DisabledViewPrefab.SetActive(false);
  }

  private void ItemUpdateHandler()
  {
    DAS.Debug("NewGamePadBehaviour", string.Format("Number of weapons found: {0}", _LocalGamePad.AttackBay.Items.Count));
    // Rebuilds both bay buttons from the gamepad's current items, selected index and item and bay
    // states.
    topBay.Setup(_LocalGamePad.AttackBay.Items, _LocalGamePad.AttackBay.CurrentItemIndex, _LocalGamePad.AttackBay.mItemState, _LocalGamePad.AttackBay.mBayState);
    bottomBay.Setup(_LocalGamePad.SupportBay.Items, _LocalGamePad.SupportBay.CurrentItemIndex, _LocalGamePad.SupportBay.mItemState, _LocalGamePad.SupportBay.mBayState);
  }

  /// <summary>
  /// Senders stop first so no throttle or steering goes out while paused. Both buttons default to
  /// visible, the switch then adjusts them per pause reason, and the owner check at the end can
  /// hide both.
  /// </summary>
  private void PauseHandler()
  {
    bool canResume = _LocalGamePad.PauseData.canResume;

    // This stops the throttle and steering senders. They are restarted in ReceiveGameResumeEvent.
    StopCoroutine("SendThrottleInput");
    StopCoroutine("SendSteeringInput");
    _PauseView.ResumeButton.gameObject.SetActive(true);
    _PauseView.QuitButton.gameObject.SetActive(true);

    switch (_LocalGamePad.PauseData.pauseState)
    {
      // With no pause reason the panel still opens, but with neither button.
      case GamePauseState.GamePauseStateNone:
        _PauseView.ResumeButton.gameObject.SetActive(false);
        _PauseView.QuitButton.gameObject.SetActive(false);
        break;
      case GamePauseState.GamePauseStateUserRequested:
        _PauseView.SetText(Localization.Get("gamepad.alertTitle.pause"), Localization.Get("gamepad.alertMessage.pauseHost"));
        _PauseView.ResumeButton.gameObject.SetActive(canResume);
        _PauseView.QuitButton.gameObject.SetActive(true);

        break;
      case GamePauseState.GamePauseStateUserDisconnected:
        _PauseView.SetText(Localization.Get("gamepad.alertMessage.playerDisconnected"), 
            ApplicationServices.PlayerService.GetPlayerName((byte)_LocalGamePad.PauseData.originatorId));
        // When a player has disconnected, Resume is shown whether or not canResume is set.
        _PauseView.ResumeButton.gameObject.SetActive(true);
        _PauseView.QuitButton.gameObject.SetActive(true);
        break;
      case GamePauseState.GamePauseStateVehicleDisconnected:
        _PauseView.SetText(Localization.Get("gamepad.alertTitle.vehicleDisconnected"), Localization.Get("gamepad.alertMessage.hostVehicleDisconnected"));
        _PauseView.ResumeButton.gameObject.SetActive(canResume);
        _PauseView.QuitButton.gameObject.SetActive(true);
        break;
      case GamePauseState.GamePauseStateAIVehicleDisconnected:
        _PauseView.SetText(Localization.Get("gamepad.alertTitle.vehicleDisconnected"), Localization.Get("gamepad.alertMessage.hostVehicleDisconnected"));
        _PauseView.ResumeButton.gameObject.SetActive(canResume);
        _PauseView.QuitButton.gameObject.SetActive(true);
        break;
      case GamePauseState.GamePauseStateUnrecognizedTrack:
        _PauseView.SetText(Localization.Get("gamepad.alertTitle.invalidTrack"), Localization.Get("gamepad.alertMessage.invalidTrack"));
        // An unrecognised track never offers Resume, only Quit.
        _PauseView.ResumeButton.gameObject.SetActive(false);
        _PauseView.QuitButton.gameObject.SetActive(true);
        break;
    }

    PauseViewPrefab.SetActive(true);
    
    // Only the player who owns the pause gets buttons. This overrides every case above.
    if (_LocalGamePad.PauseData.ownerId != _LocalGamePad.Player.GamePlayerId)
    {
      _PauseView.ResumeButton.gameObject.SetActive(false);
      _PauseView.QuitButton.gameObject.SetActive(false);
    }
  }

  private void LowBatteryHandler(GamePlayerType playerType)
  {
    VehcileAccesoryPanel_PrototypeCampaign vehicleAccesoryPanel = VehicleAccesoryPanel.GetComponent<VehcileAccesoryPanel_PrototypeCampaign>();
    // The panel is shown only if it carries the expected component.
    if (null != vehicleAccesoryPanel)
    {
      VehicleAccesoryPanel.SetActive(true);
      vehicleAccesoryPanel.ShowLowBattery(playerType);
    }
  }

  private void DelocalizationHandler(GamePlayerType playerType)
  {
    VehcileAccesoryPanel_PrototypeCampaign vehicleAccesoryPanel = VehicleAccesoryPanel.GetComponent<VehcileAccesoryPanel_PrototypeCampaign>();
    // Unlike LowBatteryHandler, this does not check the component for null before using it.
    VehicleAccesoryPanel.SetActive(true);
    vehicleAccesoryPanel.ShowDelocalized(playerType);
  }

  private void ReceiveScoreUpdateEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received score update event");
    UpdateScores();
  }

  private void ReceiveRankUpdateEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received rank update event");
    UpdateRank();
  }

  private void ReceiveEnergyEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received energy event: " + _LocalGamePad.Energy.ToString());
    _CurrentEnergy = _LocalGamePad.Energy;
    // The bar snaps to the reported percent, which corrects the per-frame extrapolation in
    // UpdateEnergyUI.
    Energybar.value = _CurrentEnergy.Percent;

    if (_LocalGamePad.Energy.IsReceivingDamage)
    {
      StartCoroutine(ShowDamageFlash());
    }
  }

  private void ReceiveDisabledEvent()
  {       
    DAS.Debug("NewGamePadBehaviour", "Received disabled event");
    StartCoroutine(HandleDisable());
  }

  private void ReceiveItemUpdateEvent(GamepadBay bay)
  {
    DAS.Debug("NewGamePadBehaviour", "Received item update event");
    // The bay is matched by type against the local gamepad's attack and support bays. Any other
    // bay type is ignored.
    if (bay.mBayType == _LocalGamePad.AttackBay.mBayType)
    {
      topBay.Setup(_LocalGamePad.AttackBay.Items, _LocalGamePad.AttackBay.CurrentItemIndex, _LocalGamePad.AttackBay.mItemState, _LocalGamePad.AttackBay.mBayState);
    }
    else if (bay.mBayType == _LocalGamePad.SupportBay.mBayType)
    {
      bottomBay.Setup(_LocalGamePad.SupportBay.Items, _LocalGamePad.SupportBay.CurrentItemIndex, _LocalGamePad.SupportBay.mItemState, _LocalGamePad.SupportBay.mBayState);
    }
  }

  private void ReceiveItemListEvent()
  {       
    DAS.Debug("NewGamePadBehaviour", "Received item list event");
    ItemUpdateHandler();
  }

  private void ReceiveBayUpdateEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received bay update event");
    ItemUpdateHandler();
  }

  private void ReceiveGamePadUpdateEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received gamepad update event");
    ItemUpdateHandler();
  }

  private void ReceiveThrottleEnabledEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received throttle enabled event");
    // Only the slider's interactivity follows this flag. SendThrottleInput keeps sending the
    // slider value either way.
    ThrottleSlider.interactable = _LocalGamePad.ThrottleEnabled;
  }

  private void ReceiveThrottleEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received throttle event");
    ThrottleSlider.value = _LocalGamePad.Throttle;
  }

  private void ReceiveResultsEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received results event");
    // Refreshes the cached lobby data first. Only a normal end tries the segue, which still waits
    // for the game-end flag and every player's result.
    _CurrLobbyData = ApplicationServices.GameService.CurrentLobbyData;
    if (_LocalGamePad.GameEndState == GameEndState.GameEndStateNormal)
    {
      SegueToNext();
    }
  }

  private void ReceiveDelocalizedEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received Deloc event");
    // The local gamepad's own flag selects Host, and everything else is shown as Ai.
    if(_LocalGamePad.IsDelocalized)
    {
      DelocalizationHandler(GamePlayerType.Host);
    }
    else
    {
      DelocalizationHandler(GamePlayerType.Ai);
    }
  }

  private void ReceiveLowBatteryEvent(byte playerId, bool batteryLow)
  {
    DAS.Debug("NewGamePadBehaviour", "Received battery event");
    // The choice comes from _LocalGamePad.IsBatteryLow, not from the event's player id or flag.
    if(_LocalGamePad.IsBatteryLow)
    {
      LowBatteryHandler(GamePlayerType.Host);
    }
    else
    {
      LowBatteryHandler(GamePlayerType.Ai);
    }
  }

  private void ReceiveGamePauseEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received game pause event: " + _LocalGamePad.PauseData.ToString());
    PauseHandler();
  }

  private void ReceiveGameResumeEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received game resume event");
    PauseViewPrefab.SetActive(false);
    
    // Hitting Resume button does not restart coroutines for some reason.
    if(gameObject.activeInHierarchy)
    {
        StartCoroutine("SendThrottleInput");
        StartCoroutine("SendSteeringInput");
    }
  }

  private void ReceiveGoalReachedUpdateEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received race goal reached event");
    // Only the race game type reports a goal. Other types leave the status unchanged.
    if (_CurrLobbyData.GameDefinitionId == GameType.GAME_DEFINITION_ID_RACE)
    {
      StatusText.text = "Status: GOAL REACHED!";
    }
  }

  private void ReceiveGameEndEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received game end event " + _LocalGamePad.GameEndState);

    // Crashes and every server or user vehicle or device disconnect go straight home. Any other
    // end state marks the game ended and tries the results segue.
    if (_LocalGamePad.GameEndState == GameEndState.GameEndStateCrashed ||
        _LocalGamePad.GameEndState == GameEndState.GameEndStateServerVehicleDisconnected ||
        _LocalGamePad.GameEndState == GameEndState.GameEndStateServerDeviceDisconnected ||
        _LocalGamePad.GameEndState == GameEndState.GameEndStateUserVehicleDisconnected ||
        _LocalGamePad.GameEndState == GameEndState.GameEndStateUserDeviceDisconnected)
    {
      SegueToHome();
    }
    else 
    {
      _GameEndReceived = true;
      SegueToNext();
    }
  }

  private void ReceiveGameQuitEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received game quit (GameExited) event " + _LocalGamePad.GameEndState);
    // A quit always goes home, whatever the end state.
    SegueToHome();
  }

  /// <summary>
  /// True only when every slot player has a non-null Result and the game-end event has been seen.
  /// With no slot players, only the flag decides.
  /// </summary>
  bool ReadyToProceedToResults() {
    bool res = true;

    foreach (GamePlayerData playerdata in ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Values) { 
      GamePlayerData pd = playerdata;
      if (pd.Result == null) {
        res = false;
        break;
      }
    }

    return res && _GameEndReceived;
  }

  /// <summary>
  /// Called from both the results and the game-end handlers, so whichever of the two arrives second
  /// gets through the readiness gate.
  /// </summary>
  private void SegueToNext()
  {
    if (!this.gameObject.activeInHierarchy)
    {
      return;
    }

    if (!ReadyToProceedToResults()) {
      return;
    }

    if (CompletionHandler != null) {
      CompletionHandler();
      CompletionHandler = null;
    } else if (NavigationController != null && NavigationController.NavigationController != null) {
      // Without a completion handler it replaces the visible controller with the prefab at
      // stack-list index 8, using a 0.3 s fade.
      ViewController resultsViewController = NavigationController.NavigationController.PrefabInstanceAtStackPrefabListIndex(8);
      NavigationController.NavigationController.ReplaceVisibleViewController(resultsViewController, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade, 0.3f, null);
    }
  }
  
  private void SegueToHome()
  {
    if (!this.gameObject.activeInHierarchy)
    {
      return;
    }
    // Callbacks are dropped before navigating so that events arriving during the transition do not
    // re-enter these handlers.
    UnRegisterEventCallbacks();
    DAS.Debug("NewGamePadInputBehaviour", "Received quit game event");
    
    if (CompletionHandler != null) {
      CompletionHandler();
      CompletionHandler = null;
    } else {
      // All lobbies are removed, but the pop to root happens only if this controller is still the
      // visible one.
      ApplicationServices.GameService.RemoveAllLobbies();
      if (NavigationController.VisibleViewController() == this)
      {
        NavigationController.NavigationController.PopToRootViewController(Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade);
      }
    }
  }

  private void ReceivePromptUserStartGameEvent()
  {
    DAS.Debug("NewGamePadBehaviour", "Received prompt user start game event");

    // The countdown starts only when this view is visible, so a prompt that arrives while a modal
    // such as the dev view is on top is ignored.
    if (NavigationController != null && NavigationController.VisibleViewController() == this)
    {
      StartCoroutine("CountDownToStart");
    }
  }
}
