/*
 * Runs a series of games without manual driving. The sliders set the game count and length, and
 * the start button begins the run. Each frame, Update polls the lobby state, moves a local phase,
 * adds to the phase timers and redraws the labels. As host the view launches each game and sends a
 * rematch when one is done; as client it returns to the lobby and sends start game when flagged.
 * During play, four coroutines feed randomised throttle, steering and bay actions into the local
 * gamepad. Time limits and abnormal end or pause events stop the whole run through ForceToEndGame.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.GameService;
using System.Collections;

/// <summary>
/// ViewDidLoad wires the buttons and sliders once. After that, Update is the only driver: it reads
/// lobby state and the run flags every frame, and no separate state machine object is involved.
/// </summary>
public class RHTestModeView : ViewController {
	[SerializeField] private Text TitleLabel;
	[SerializeField] private Button CloseButton;
	[SerializeField] private Button StartButton;
	[SerializeField] private Text ConnectionStatus;
	[SerializeField] private Text StartButtonLabel;

	[SerializeField] private GameObject RHTestModeSettingField;
	/// <summary>
	/// The count slider's value is cast to uint as TotalGameNum. The length slider holds an index
	/// (1 to 4) that TranslateGameLengthSliderValue turns into minutes.
	/// </summary>
	[SerializeField] private Slider RHTestModeGameCountSlider;
	[SerializeField] private Text RHTestModeGameCountNum;
	[SerializeField] private Slider RHTestModeGameLengthSlider;
	[SerializeField] private Text RHTestModeGameLengthNum;

	[SerializeField] private GameObject RHTestModeStatusField;
	[SerializeField] private Text RHTestModeGameCounterNum;
	/// <summary>
	/// Both progress images take a fillAmount ratio, where 1 means full.
	/// UpdateRHTestModeStatusField keeps them full whenever no run is active.
	/// </summary>
	[SerializeField] private OverdriveImage RHTestModeGameTimerProgress;
	[SerializeField] private Text RHTestModeGameTimerNum;
	[SerializeField] private OverdriveImage RHTestModeTotalTimerProgress;
	[SerializeField] private Text RHTestModeTotalTimerNum;
	[SerializeField] private Text RHTestModeGamePhaseInfo;

// - Reference
	public OverDevBehaviour OverDev;
	/// <summary>
	/// Used to check whether a host game may start and to start it. ForceToEndGame also uses it to
	/// destroy and recreate the host game.
	/// </summary>
	public Lobby Lobby;
	/// <summary>
	/// Read at load and read again just before each game's callbacks are registered. Autoplay sends
	/// and event subscriptions all go through this reference.
	/// </summary>
	private Gamepad LocalGamePad;

// - Data    
	private bool IsTesting;
	/// <summary>
	/// Set when the next game of the run may be launched. The CollectingData branches clear it as
	/// soon as a start is sent, so each flag raise launches at most one game.
	/// </summary>
	private bool IsReadyToStart;
	/// <summary>
	/// Set by StopRHTest while a game is running. The host then ends the run at the next Done or
	/// CollectingData instead of starting another game.
	/// </summary>
	private bool IsStopping;
	private bool IsClientToRematch;

// - Timer
	public enum GamePhase {Idle, InGame, PreGame, PostGame }
	/// <summary>
	/// Mirrors the lobby state only while a run is active. A change of value is what triggers the
	/// one-time actions: counting a game, starting or stopping autoplay, and sending a rematch.
	/// </summary>
	private GamePhase CurrentGamePhase;
	/// <summary>
	/// Total in-game seconds across the run. It advances only in InGame, so pre- and post-game
	/// waits are excluded from the total timer label.
	/// </summary>
	private float Timer;
	/// <summary>
	/// The three phase timers are zeroed at CollectingData before each game, so every game's limits
	/// are measured from its own start.
	/// </summary>
	private float TimerPreGame;
	private float TimerInGame;
	private float TimerPostGame;
	/// <summary>
	/// Host-only limits, in seconds: 120 for pre-game and 60 for post-game. Exceeding either calls
	/// ForceToEndGame.
	/// </summary>
	private const float GameTimePreGame = 2 * 60f;
	private const float GameTimePostGame = 1 * 60f;
	
	/// <summary>
	/// Incremented on entering PreGame, so it counts games started, including the one in progress.
	/// Example: during the second game it reads 2.
	/// </summary>
	uint CurrentGameNum;
	uint TotalGameNum;
	/// <summary>
	/// Length of one game in seconds. It is also the host's in-game time limit: a 3-minute setting
	/// gives 180.
	/// </summary>
	float GameTime;
	float TotalTime;
    /// <summary>
    /// Timing colours the timer labels during InGame. Paused colours them in pre- and post-game,
    /// and also colours the phase label after a forced end.
    /// </summary>
    public Color TextColorTiming;
    public Color TextColorPaused;

// - Game Phase Label    
    private string GamePhaseTimeString;
    private string GamePhaseInfoString;
    /// <summary>
    /// Set only by ForceToEndGame. Nothing here resets it, so the last forced-end reason stays on
    /// the label.
    /// </summary>
    private string GamePhaseErrorString;

// - Connection Status   
    private string connectionIdentity;

// - Throttle/Steer/Item Optimization
    private IEnumerator AutoThrottle;
    private IEnumerator AutoSteering;
    private IEnumerator AutoShooting;
    private IEnumerator AutoSupporting;

// - Cache Variables
    public void SetRHTestModeViewData(float count, float length) {
        RHTestModeGameCountSlider.value = count;
        RHTestModeGameLengthSlider.value = length;
    }

    /// <summary>
    /// Maps the slider index to minutes: 1 gives 2, 2 gives 3, 3 gives 5 and 4 gives 10. The value
    /// is truncated first, so 2.7 is read as 2 (3 minutes), and any index outside 1 to 4 yields 0.
    /// </summary>
    private float TranslateGameLengthSliderValue(float value) {
        float returnValue = 0;
        switch((int) value) {
            case 1:
                returnValue = 2f;
                break;
            case 2:
                returnValue = 3f;
                break;
            case 3: 
                returnValue = 5f;
                break;
            case 4: 
                returnValue = 10f;
                break;
        }
        return returnValue;
    }

// - ViewController
    protected override void ViewDidLoad() {
        base.ViewDidLoad();
        // Fetched here so CloseButtonBehaviour has a gamepad to unsubscribe from even if no game
        // was started.
        LocalGamePad = ApplicationServices.GameService.LocalGamepad;

        // Initialize data
        IsTesting = false;
        IsReadyToStart = false;
        IsClientToRematch = false;
        IsStopping = false;
        CurrentGamePhase = GamePhase.Idle;
        Timer = 0f;
        TimerPreGame = 0f;
        TimerInGame = 0f;
        TimerPostGame = 0f;
        CurrentGameNum = 0;
        TotalGameNum = 0;
        GameTime = 0f;
        TotalTime = 0f;

        // Click on Button Event
        CloseButton.onClick.AddListener(CloseButtonBehaviour);
        StartButton.onClick.AddListener(StartRHTest);

        // Game Slider
        RHTestModeGameLengthSlider.onValueChanged.AddListener(GameLengthSliderValueUpdate);
        RHTestModeGameCountSlider.onValueChanged.AddListener(GameCountSliderValueUpdate);

 
        // Update active UI
        UpdateRHTestModeSettingField();
        UpdateRHTestModeStatusField();
    }

    public void Start()
    {
        DAS.Debug("RHTestModeView", "Start");
    }

    private void Update() {
        // Phase comes before the timers so time accrues to the phase entered this frame.
        // UpdateUIInteractable then locks the sliders and close button for the whole run.
        UpdateGamePhase();
        UpdateTimer();

        // Status/Slider
        UpdateRHTestModeStatusField();
        UpdateUIInteractable(!IsTesting);

        // States
        UpdateStartButton();

        // Labels
        UpdateGamePhaseInfo();
        UpdateConnectionInfo();
    }

    // - UI Update
    private void UpdateStartButton() {
        if(ApplicationServices.GameService.CurrentLobbyData != null) {
            /* Host */
            if(ApplicationServices.GameService.CurrentLobbyData.IsLocalGame) {
                StartButton.interactable = (!IsTesting && ApplicationServices.GameService.CurrentLobbyData.IsGameReadyToStart()) ||
                                            (IsTesting && ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.Running);

                if(IsTesting) {
                    if(IsStopping) {
                        StartButtonLabel.text = "STOPPING";
                    } else {
                        StartButtonLabel.text = "STOP";
                    }
                } else if(CurrentGamePhase == GamePhase.Idle) {
                    StartButtonLabel.text = "START";
                }
            }
            else { // Client    
                StartButton.interactable = !IsTesting;
                StartButtonLabel.text = "READY";
            }
        } else {
            StartButton.interactable = false;
        }
    }

    private void UpdateRHTestModeSettingField() {
        RHTestModeGameLengthNum.text = TranslateGameLengthSliderValue(RHTestModeGameLengthSlider.value) + " min";
        RHTestModeGameCountNum.text = RHTestModeGameCountSlider.value.ToString();
    }

    private void UpdateGamePhase() {
        // This default remains when there is no lobby data. Otherwise every state branch below
        // overwrites it.
        GamePhaseInfoString = "no lobby data";
        GameLobbyData lobbyData= ApplicationServices.GameService.CurrentLobbyData;
        if(lobbyData != null) {
            /* Host */
            if(lobbyData.IsLocalGame) {
                switch(lobbyData.State) {
                    case GameLobbyState.Done: 
                        GamePhaseInfoString = "GameLobbyState.Done";
                        
                        // Done persists for several frames. The phase guard makes the rematch go
                        // out only once per finished game.
                        if(CurrentGamePhase != GamePhase.Idle) {
                            CurrentGamePhase = GamePhase.Idle;

                            DAS.Debug("RHTestModeView.UpdateGamePhase", "SendRematch");
                            ApplicationServices.GameService.SendRematch();
                        }

                        if(IsTesting) {
                            // Decides whether the run continues. With TotalGameNum 3, finishing
                            // game 3 makes CurrentGameNum 3, which ends the run; after games 1 and
                            // 2 the ready flag is raised for the next game.
                            if(CurrentGameNum >= TotalGameNum || IsStopping) {
                                IsTesting = false;
                                IsStopping = false;
                                IsReadyToStart = false;
                            }
                            else {
                                IsReadyToStart = true;
                            }
                        }
                        break; 
                        
                    case GameLobbyState.CollectingData: 
                        GamePhaseInfoString = "GameLobbyState.CollectingData";
                        if(CurrentGamePhase != GamePhase.Idle) {
                            CurrentGamePhase = GamePhase.Idle;
                        }

                        // The first game is launched here too, because StartRHTest raises
                        // IsReadyToStart. While the flag stays down, the timers are simply zeroed
                        // each frame until it is raised.
                        if(lobbyData.IsGameReadyToStart() && IsTesting) {
                            if(IsStopping) {
                                IsTesting = false;
                                IsStopping = false;
                                IsReadyToStart = false;
                            }
                            else {
                                TimerPreGame = 0f;
                                TimerInGame = 0f;
                                TimerPostGame = 0f;

                                if (IsReadyToStart == true)
                                {
                                    StartRHTestGame();
                                    IsReadyToStart = false;
                                }
                            }
                        }

                        break;
                        
                    case GameLobbyState.Initializing: 
                        GamePhaseInfoString = "GameLobbyState.Initializing";
                        if (IsTesting) {
                            // Entering PreGame counts a new game and starts the pre-game timer in
                            // UpdateTimer.
                            if(CurrentGamePhase != GamePhase.PreGame) {
                                CurrentGameNum++;
                                CurrentGamePhase = GamePhase.PreGame;
                            }
                            if(TimerPreGame > GameTimePreGame) ForceToEndGame("TIME LIMIT EXCEEDED");
                        }
                        break;
                        
                    case GameLobbyState.Running: 
                        GamePhaseInfoString = "GameLobbyState.Running";
                        if(IsTesting) {
                            if(CurrentGamePhase != GamePhase.InGame) {
                                CurrentGamePhase = GamePhase.InGame;
                                // Runs once per game, when the phase first becomes InGame.
                                StartAutoplay();
                            }
                            // Example: with a 5-minute setting, GameTime is 300, so the run is
                            // forced to end once 300 in-game seconds pass.
                            if(TimerInGame > GameTime) ForceToEndGame("TIME LIMIT EXCEEDED");
                        }
                        break;

                    case GameLobbyState.ReadyForDone:
                        GamePhaseInfoString = "GameLobbyState.ReadyForDone";
                        if(IsTesting) {
                            if(CurrentGamePhase != GamePhase.PostGame) {
                                CurrentGamePhase = GamePhase.PostGame;
                                // Leaving play stops every coroutine and releases both bays before
                                // the results phase.
                                StopAutoplay();
                            }
                            if(TimerPostGame > GameTimePostGame) ForceToEndGame("TIME LIMIT EXCEEDED");
                        }
                        break;
                        
                    case GameLobbyState.Failed:
                        GamePhaseInfoString = "GameLobbyState.Failed";
                        break; 
                        
                    case GameLobbyState.Results: 
                        GamePhaseInfoString = "GameLobbyState.Results";
                        break;
                        
                    case GameLobbyState.Initial: 
                        GamePhaseInfoString = "GameLobbyState.Initial";
                        break;
                        
                    default:
                        GamePhaseInfoString = "OTHER STATE";
                        break;
                }
            }
            /* Client */
            else {
                // The client mirrors the host's phase changes but has no time limits and does not
                // read IsStopping.
                switch(lobbyData.State) {
                    case GameLobbyState.Done: 
                        GamePhaseInfoString = "GameLobbyState.Done";
                        
                        if(CurrentGamePhase != GamePhase.Idle) {
                            CurrentGamePhase = GamePhase.Idle;

                            // On the client, IsReadyToStart is raised first and then cleared when
                            // the run is complete. The next CollectingData therefore starts
                            // another game only while games remain.
                            ApplicationServices.GameService.SendRematch();
                            ApplicationServices.GameService.SetClientState(ClientLobbyState.InLobby);

                            IsReadyToStart = true;

                            if(IsTesting && CurrentGameNum >= TotalGameNum) {
                                IsTesting = false;
                                IsReadyToStart = false;
                            }
                        }
                        break; 

                    case GameLobbyState.CollectingData: 
                        GamePhaseInfoString = "GameLobbyState.CollectingData";
                        if(CurrentGamePhase != GamePhase.Idle) {
                            CurrentGamePhase = GamePhase.Idle;
                        }

                        // Unlike the host, the client does not check lobby readiness. It registers
                        // callbacks and sends start game as soon as it is flagged.
                        if(IsTesting && IsReadyToStart) {
                            // Reset Timer
                            TimerPreGame = 0f;
                            TimerInGame = 0f;
                            TimerPostGame = 0f;

                            // Start & Register Events
                            LocalGamePad = ApplicationServices.GameService.LocalGamepad;
                            RegisterEventCallbacks();
                            ApplicationServices.GameService.SendStartGame();

                            IsReadyToStart = false;
                        }
                        break;
                        
                    case GameLobbyState.Initializing:    
                        GamePhaseInfoString = "GameLobbyState.Initializing";
                        if(IsTesting) {
                            if(CurrentGamePhase != GamePhase.PreGame) {
                                CurrentGameNum++;
                                CurrentGamePhase = GamePhase.PreGame;
                            }
                        }
                        break;
                        
                    case GameLobbyState.Running:
                        GamePhaseInfoString = "GameLobbyState.Running";
                        if(IsTesting) {
                            if(CurrentGamePhase != GamePhase.InGame) {
                                CurrentGamePhase = GamePhase.InGame;
                                StartAutoplay();
                            }
                        }
                        break;

                    case GameLobbyState.ReadyForDone:
                        GamePhaseInfoString = "GameLobbyState.ReadyForDone";
                        if(IsTesting) {
                            if(CurrentGamePhase != GamePhase.PostGame) {
                                CurrentGamePhase = GamePhase.PostGame;
                                StopAutoplay();
                            }
                        }
                        break;
                        
                    case GameLobbyState.Failed:
                        GamePhaseInfoString = "GameLobbyState.Failed";
                        break; 
                        
                    case GameLobbyState.Results:
                        GamePhaseInfoString = "GameLobbyState.Results";
                        break;         
                        
                    case GameLobbyState.Initial: 
                        GamePhaseInfoString = "GameLobbyState.Initial";
                        break;

                    default:
                        GamePhaseInfoString = "OTHER STATE";
                        break;
                }
           }
        }
    }

    private void UpdateRHTestModeStatusField() {
        RHTestModeGameCounterNum.text = string.Format("{0} / {1}", CurrentGameNum, TotalGameNum);

        if(IsTesting) {
            // Example: 90 of 180 seconds gives 0.5. In the total bar, game 2 of 4 halfway gives (1
            // + 0.5) / 4 = 0.375.
            float gameProgress = TimerInGame/GameTime;
            RHTestModeGameTimerProgress.fillAmount = gameProgress;
            RHTestModeGameTimerNum.text = string.Format("{0}", System.TimeSpan.FromSeconds((int) TimerInGame));

            RHTestModeTotalTimerProgress.fillAmount = ((CurrentGameNum-1) + gameProgress)/TotalGameNum;
            // TimeSpan formatting shows whole seconds as hh:mm:ss, so 95 seconds displays as
            // 00:01:35.
            RHTestModeTotalTimerNum.text = string.Format("{0}", System.TimeSpan.FromSeconds((int) Timer));
        } else {
            RHTestModeGameTimerProgress.fillAmount = 1f;
            RHTestModeTotalTimerProgress.fillAmount = 1f;
        }
    }

    private void UpdateTimer() {
        // Cleared each frame, so the "[07s]"-style prefix only appears in pre- and post-game
        // phases. The Idle phase adds no time.
        GamePhaseTimeString = string.Empty;
        switch(CurrentGamePhase) {
            case GamePhase.PreGame: 
                TimerPreGame += Time.deltaTime;
				GamePhaseTimeString = string.Format("[{0:00}s]", (int) TimerPreGame);

                // Update text color
                RHTestModeGameTimerNum.color = TextColorPaused;
                RHTestModeTotalTimerNum.color = TextColorPaused;
                break;
			case GamePhase.InGame: 
                // Update text color
                RHTestModeGameTimerNum.color = TextColorTiming;
                RHTestModeTotalTimerNum.color = TextColorTiming;

                TimerInGame += Time.deltaTime;
				Timer += Time.deltaTime;
				break;
            case GamePhase.PostGame:
                TimerPostGame += Time.deltaTime;
				GamePhaseTimeString = string.Format("[{0:00}s]", (int) TimerPostGame);

                // Update text color
                RHTestModeGameTimerNum.color = TextColorPaused;
                RHTestModeTotalTimerNum.color = TextColorPaused;
                break;
		}
    }

// - Game
    private void StartRHTest() {
        if(ApplicationServices.GameService.CurrentLobbyData.IsLocalGame) {
            if(!IsTesting) {
                OverDev.StopDiscoveringVehicles();
                GameTime = TranslateGameLengthSliderValue(RHTestModeGameLengthSlider.value) * 60f;
                TotalGameNum = (uint) RHTestModeGameCountSlider.value;
                TotalTime = TotalGameNum * GameTime;
                Timer = 0f;
                CurrentGameNum = 0;

                IsTesting = true;
                IsReadyToStart = true;
            } else {
                StopRHTest();
            }   
        }
        else {
             // For the client, a press only starts a run. Presses during a run do nothing, and the
             // button is disabled then anyway.
             if(!IsTesting) {
                GameTime = TranslateGameLengthSliderValue(RHTestModeGameLengthSlider.value) * 60f;
                TotalGameNum = (uint) RHTestModeGameCountSlider.value;
                TotalTime = TotalGameNum * GameTime;
                Timer = 0f;
                CurrentGameNum = 0;

                IsTesting = true;
                IsReadyToStart = true;
                IsClientToRematch = false;

                ApplicationServices.GameService.SetClientState(ClientLobbyState.InLobby);
            }
        }
    }

    /// <summary>
    /// Ends the whole run, not just the current game. It detaches gamepad handlers, halts autoplay
    /// and releases the bays, rebuilds the host game through Lobby, clears every run flag and
    /// records the reason for the phase label.
    /// </summary>
    private void ForceToEndGame(string endGameInfo) {
        UnregisterEventCallbacks();
        StopAutoplay();
        Lobby.DestroyGame();
        Lobby.CreateHostGame();

        IsTesting = false;
        IsStopping = false;
        IsReadyToStart = false;
        CurrentGamePhase = GamePhase.Idle;

        GamePhaseErrorString = string.Format("[{0}]", endGameInfo);
        RHTestModeGamePhaseInfo.color = TextColorPaused;
    }

// - Host   
	private void StartRHTestGame() {
		if(Lobby.IsGameReadyToStart()) {
			Lobby.ReadyForStart();
			if (ApplicationServices.PlayerService.isLocalPlayerHost()){
				// This bit tells engine to stop trying to talk to guests.
				// we cant register new users during the game
				ApplicationServices.PlayerService.SendStopScaningForGuests();
			}
		
			DAS.Debug("CallOverDevStartButtonPressed", "StartGame!");

            // Start & Register Events
			LocalGamePad = ApplicationServices.GameService.LocalGamepad;
			RegisterEventCallbacks();
			ApplicationServices.GameService.SendStartGame();
		}
	}

    /// <summary>
    /// Has an effect only while the lobby is Running. Otherwise the press changes nothing and the
    /// run continues.
    /// </summary>
    private void StopRHTest() {
        if(ApplicationServices.GameService.CurrentLobbyData != null && ApplicationServices.GameService.CurrentLobbyData.State == GameLobbyState.Running) {
            IsStopping = true;
            // IsStopping is set first, so that once this normal end reaches Done or
            // CollectingData, the host finishes the run instead of starting the next game.
            ApplicationServices.GameService.RequestNormalGameEnd();
        }
    }

// - Setting UI   
    private void UpdateUIInteractable(bool interactable) {
        RHTestModeGameCountSlider.interactable = interactable;
        RHTestModeGameLengthSlider.interactable = interactable;
        CloseButton.interactable = interactable;
    }

// - Game Listener
    private void RegisterEventCallbacks() {
        // Registration happens once per game. Removing first keeps the handlers from stacking, and
        // removing a delegate that is not subscribed has no effect in C#.
        UnregisterEventCallbacks();

        // general game status events
        LocalGamePad.OnUserPromptGameStartEvent += HandlePromptUserStartGameEvent;
        LocalGamePad.OnResultsEvent += HandleResultsEvent;
        LocalGamePad.OnGamePauseEvent += HandleGamePauseEvent;
        LocalGamePad.OnGameEndEvent += HandleGameEndEvent;
    }
    
    private void UnregisterEventCallbacks() {
        LocalGamePad.OnUserPromptGameStartEvent -= HandlePromptUserStartGameEvent;
        LocalGamePad.OnResultsEvent -= HandleResultsEvent;
        LocalGamePad.OnGamePauseEvent -= HandleGamePauseEvent;
        LocalGamePad.OnGameEndEvent -= HandleGameEndEvent;
    }

// - Game Listener - Callbacks (Same as Lobby View)
    private void HandlePromptUserStartGameEvent() {
        if(Lobby.State == GameLobbyState.Initializing) {
            DAS.Debug("RHTestModeView.HandlePromptUserStartGameEvent", "Pressed (A)");
            ApplicationServices.GameService.UserRespondedOK();
        }
    }
    
    private void HandleResultsEvent() {
        DAS.Debug("RHTestModeView.HandleResultsEvent", "Received Results!");
    }
    
    private void HandleGameEndEvent() {
        DAS.Debug("RHTestModeView.HandleGameEndEvent", string.Empty);
        // Only these abnormal end states stop the run. Any other end state leaves the lobby states
        // above to carry the run on.
        switch(LocalGamePad.GameEndState) {
            case GameEndState.GameEndStateCrashed: 
                ForceToEndGame("CRASHED"); 
                break;
            case GameEndState.GameEndStateServerVehicleDisconnected: 
                ForceToEndGame("SERVER VEHICLE DISCONNECTED"); 
                break;
            case GameEndState.GameEndStateServerDeviceDisconnected: 
                ForceToEndGame("SERVER DEVICE DISCONNECTED"); 
                break;
            case GameEndState.GameEndStateUserVehicleDisconnected: 
                ForceToEndGame("CLIENT VEHICLE DISCONNECTED"); 
                break;
            case GameEndState.GameEndStateUserDeviceDisconnected: 
                ForceToEndGame("CLIENT DEVICE DISCONNECTED"); 
                break;
        }
    }
    
    private void HandleGamePauseEvent() {
        // A pause owned by the local player is treated as its own disconnect. Pauses from others
        // end the run by pause state, and unlisted states are only logged.
        if (LocalGamePad.PauseData.ownerId == LocalGamePad.Player.GamePlayerId) {
            ForceToEndGame("DISCONNECTED");
        } else {
            DAS.Debug("RHTestModeView.HandleGamePauseEvent", string.Empty);
            switch(LocalGamePad.PauseData.pauseState) {
                case GamePauseState.GamePauseStateAIVehicleDisconnected: 
                    ForceToEndGame("AI VEHICLE DISCONNECTED"); 
                    break;
                case GamePauseState.GamePauseStateUserRequested: 
                    ForceToEndGame("USER " + LocalGamePad.PauseData.originatorId + " REQUESTED"); 
                    break;
                case GamePauseState.GamePauseStateUserDisconnected: 
                    ForceToEndGame("USER " + LocalGamePad.PauseData.originatorId + " DISCONNECTED"); 
                    break;
                case GamePauseState.GamePauseStateVehicleDisconnected: 
                    ForceToEndGame("VEHICLE OF USER " + LocalGamePad.PauseData.originatorId + " DISCONNECTED"); 
                    break;
                case GamePauseState.GamePauseStateUnrecognizedTrack: 
                    ForceToEndGame("UNRECOGNIZED TRACK"); 
                    break;
            }
        }
    }

// - UI Update    
    private void UpdateGamePhaseInfo() {
        // Example output: "[07s]GameLobbyState.Initializing[TIME LIMIT EXCEEDED]".
        RHTestModeGamePhaseInfo.text = string.Format("{0}{1}{2}", GamePhaseTimeString, GamePhaseInfoString, GamePhaseErrorString);
    }

    private void UpdateConnectionInfo() {
        connectionIdentity = "UNKNOWN";
        if(ApplicationServices.GameService.CurrentLobbyData != null) {
            // IsLocalGame is the same test that picks the host branches elsewhere in this view.
            connectionIdentity = (ApplicationServices.GameService.CurrentLobbyData.IsLocalGame) ? "HOST" : "CLIENT";
        }

        ConnectionStatus.text = string.Format("[{0}]", connectionIdentity);
    }

// - Autoplay functions
    private void StartAutoplay() {
        // Start Throttle
        if(AutoThrottle == null) {
            AutoThrottle = autoThrottle();
            StartCoroutine(AutoThrottle);
        } 

        // Start Steering
        if(AutoSteering == null) {
            AutoSteering = autoSteering();
            StartCoroutine(AutoSteering);
        } 

        // Start Shooting
        if(AutoShooting == null) {
            AutoShooting = autoShoot();
            StartCoroutine(AutoShooting);
        }

        // Start Supporting
        if(AutoSupporting == null) {
            AutoSupporting = autoSupport();
            StartCoroutine(AutoSupporting);
        }
    }

    /// <summary>
    /// Each coroutine is stopped through the same IEnumerator that started it, and its handle is
    /// nulled so StartAutoplay can create a fresh one. Both bays are released even when nothing was
    /// running.
    /// </summary>
    private void StopAutoplay() {
        // Stop Throttle
        if(AutoThrottle != null) {
            StopCoroutine(AutoThrottle);
            AutoThrottle = null;
        } 

        // Stop Steering
        if(AutoSteering != null) {
            StopCoroutine(AutoSteering);
            AutoSteering = null;
        } 

        // Stop Shooting
        if(AutoShooting != null) {
            StopCoroutine(AutoShooting);
            AutoShooting = null;
        }

        // Stop Supporting
        if(AutoSupporting != null) {
            StopCoroutine(AutoSupporting);
            AutoSupporting = null;
        }

        StopBayItemAction();
    }

    /// <summary>
    /// Random walk: throttle starts at a minimum of 0.3 to 0.5 and rises by 0.04 to 0.08 every
    /// 0.039 seconds. Once it leaves the bounds, new bounds are drawn, the step reverses with a new
    /// size, and the last value is held for 1 to 2 seconds. The out-of-bounds value is sent before
    /// the reversal, so sent values can pass a bound by up to one step.
    /// </summary>
    private IEnumerator autoThrottle() {
        float throttleMax = Random.Range(0.9f, 1f);
        float throttleMin = Random.Range(0.3f, 0.5f);
        float throttleStep = Random.Range(0.04f, 0.08f);
        float currentThrottle = throttleMin;
        while(true)
        {
            float sleepTime = 0.039f;

            currentThrottle += throttleStep;
            LocalGamePad.SendThrottle(currentThrottle);

            if(currentThrottle > throttleMax || currentThrottle < throttleMin) {
                throttleMax = Random.Range(0.9f, 1f);
                throttleMin = Random.Range(0.4f, 0.6f);
                throttleStep = (throttleStep > 0 ? -1 : 1) * Random.Range(0.04f, 0.1f);

                // Randomly change direction
                sleepTime = Random.Range(1f, 2f);
            }

            yield return new WaitForSeconds(sleepTime);
        }
    }

    /// <summary>
    /// Same walk as autoThrottle, centred on zero. Bounds lie between ±0.6 and ±0.8, steps are 0.13
    /// to 0.3, and a turn direction is held for 1 to 2 seconds at each reversal.
    /// </summary>
    private IEnumerator autoSteering() {
        float steeringMax = Random.Range(0.6f, 0.8f);
        float steeringMin = Random.Range(-0.8f, -0.6f);
        float steeringStep = Random.Range(0.13f, 0.3f);
        float currentSteering = 0f;
        while(true)
        {
            float sleepTime = 0.039f;

            currentSteering += steeringStep;
            LocalGamePad.SendSteering(currentSteering);

            if(currentSteering > steeringMax || currentSteering < steeringMin) {
                steeringMax = Random.Range(0.6f, 0.8f);
                steeringMin = Random.Range(-0.8f, -0.6f);
                steeringStep = (steeringStep > 0 ? -1 : 1) * Random.Range(0.13f, 0.3f);

                // Randomly change direction
                sleepTime = Random.Range(1f, 2f);
            }
            yield return new WaitForSeconds(sleepTime);
        }
    }

    /// <summary>
    /// Alternates bay 1, starting with Start. The item is held for 0.8 to 1.2 seconds, then stopped
    /// for 0.1 to 0.3 seconds.
    /// </summary>
    private IEnumerator autoShoot() {
        BayAction bayAction = BayAction.BayActionItemStop;
        while(true)
        {
            float sleepTime = Random.Range(0.1f, 0.3f);

            if(bayAction == BayAction.BayActionItemStart) {
                bayAction = BayAction.BayActionItemStop;
            } else {
                bayAction = BayAction.BayActionItemStart;
                sleepTime = Random.Range(0.8f, 1.2f);
            }

            LocalGamePad.SendBayAction(1, bayAction);
            yield return new WaitForSeconds(sleepTime);
        }
    }

    /// <summary>
    /// The same start/stop cycle as autoShoot, applied to bay 2.
    /// </summary>
    private IEnumerator autoSupport() {
        BayAction bayAction = BayAction.BayActionItemStop;
        while(true)
        {
            float sleepTime = Random.Range(0.1f, 0.3f);

            if(bayAction == BayAction.BayActionItemStart) {
                bayAction = BayAction.BayActionItemStop;
            } else {
                bayAction = BayAction.BayActionItemStart;
                sleepTime = Random.Range(0.8f, 1.2f);
            }

            LocalGamePad.SendBayAction(2, bayAction);
            yield return new WaitForSeconds(sleepTime);
        }
    }

    /// <summary>
    /// Sent after the coroutines stop, so neither bay is left mid-action.
    /// </summary>
    private void StopBayItemAction() {
        LocalGamePad.SendBayAction(1, BayAction.BayActionItemStop);
        LocalGamePad.SendBayAction(2, BayAction.BayActionItemStop);
    }

// - Behavioural Event Handling
    private void CloseButtonBehaviour() {
        OverDev.RHTestModeViewCacheData(RHTestModeGameCountSlider.value, RHTestModeGameLengthSlider.value);
        // UnregisterEventCallbacks dereferences the gamepad, hence the check.
        if(LocalGamePad != null) {
            UnregisterEventCallbacks();
        }
        DismissViewController();
    }

    private void GameLengthSliderValueUpdate(float value) {
        // Uses the same index-to-minutes mapping as StartRHTest, so the label matches the length a
        // run will use.
        RHTestModeGameLengthNum.text = TranslateGameLengthSliderValue(value) + " min";
    }

    private void GameCountSliderValueUpdate(float value) {
        RHTestModeGameCountNum.text = value.ToString();
    }
}
