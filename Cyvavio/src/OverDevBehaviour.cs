using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.GameService;
using static Cyvavio.ApplicationServices;

/// <summary>
/// Over dev user interface.
///
/// This class builds a ui that allows developers to set up and start a game
/// </summary>
public class OverDevBehaviour : ViewController {
    // overlay variables
	/// <summary>
	/// The selection overlay.
	/// </summary>
	[SerializeField]
	private GameObject SelectionOverlay;

    // associated button
	/// <summary>
	/// UI Button that triggers the track select overlay
	/// </summary>
	[SerializeField]
	private Button TrackSelectButton;
	/// <summary>
	/// Text label for the track selected
	/// </summary>
	[SerializeField]
	private Text TrackSelectText;

	/// <summary>
	/// UI Button that triggers the game mode select overlay
	/// </summary>
	[SerializeField]
	private Button GameModeButton;
	/// <summary>
	/// Text label for the game mode selected
	/// </summary>
	[SerializeField]
	private Text GameModeButtonStatus;

	// labels
	/// <summary>
	/// Text label displaying the lobby type
	/// </summary>
	[SerializeField]
	private Text GameLobbyTypeText;

    // player slots
    /// <summary>
    /// Player slot 1
    /// </summary>
    [SerializeField]
	private OverDevPlayerSlot Player1Slot;
    /// <summary>
    /// Player slot 2
    /// </summary>
    [SerializeField]
	private OverDevPlayerSlot Player2Slot;
    /// <summary>
    /// Player slot 3
    /// </summary>
    [SerializeField]
	private OverDevPlayerSlot Player3Slot;
    /// <summary>
    /// Player slot 4
    /// </summary>
    [SerializeField]
	private OverDevPlayerSlot Player4Slot;
    
    // game menu buttons
    /// <summary>
    /// Multiplayer button that triggers the multiplayer view
    /// </summary>
	[SerializeField]
	private Button MultiPlayerButton;
    /// <summary>
    /// Scenario button, triggers the scenario view
    /// </summary>
	[SerializeField]
	private Button ScenarioButton;
    /// <summary>
    /// UI Button that returns the user to the home scene
    /// </summary>
	[SerializeField]
	private Button HomeButton;
    /// <summary>
    ///  Home button that sends the user to the default scenario
    /// </summary>
	[SerializeField]
	private Button DefaultScenarioButton;
    /// <summary>
    ///  Button that triggers the scenario view
    /// </summary>
	[SerializeField]
	private Button ScenariosButton;
    
    // MultiPlayer View
    /// <summary>
    /// Multiplayer view that is loaded and displays all available hosts available on the network for multiplayer game play
    /// </summary>
	[SerializeField]
	private GameObject MultiPlayerConnectionView;
    /// <summary>
    /// The game identifier label
    /// </summary>
    [SerializeField]
	private Text GameIdLabel;
    /// <summary>
    /// Start game label
    /// </summary>
    [SerializeField]
	private Text StartGameLabel;
    /// <summary>
    /// Start status label
    /// </summary>
    [SerializeField]
	private Text StartStatusLabel;
    // Scenario View
    /// <summary>
    /// View that is loaded and displays all available scenario
    /// </summary>
	[SerializeField]
	private ViewController ScenarioView;
    /// <summary>
    /// Button that presents the RHT Mode View
    /// </summary>
	[SerializeField]
	private Button RHTestModeButton;
    /// <summary>
    /// View that is loaded to start data capture for RHT Test Mode
    /// </summary>
	[SerializeField]
	private ViewController RHTestModeView;
    /// <summary>
    /// Start button
    /// </summary>
    [SerializeField]
	private Button StartButton;
    /// <summary>
    /// Playback button
    /// </summary>
    [SerializeField]
    private Button PlaybackButton;
    /// <summary>
    /// View that is loaded to start data playback
    /// </summary>
    [SerializeField]
    private ViewController PlaybackView;
    /// <summary>
    /// The game pad view controller
    /// </summary>
    [SerializeField]
    private GamepadInputVC_OD_Dev _GamePadVC = null;
    /// <summary>
    /// The _game pad container
    /// </summary>
    [SerializeField]
    private GameObject _GamePadContainer = null;
    
    /// <summary>
    /// The vehicle pool
    /// </summary>
    private VehiclePool _VehiclePool = null;

	/// <summary>
	/// Data object for the overlays
	/// </summary>
	private OverDevListData OverlayData;

    /// <summary>
    /// Set of player slots
    /// </summary>
    private List<OverDevPlayerSlot> PlayerSlots;
	/// <summary>
	/// The current player slot - this is used by the overlay
	/// </summary>
	private OverDevPlayerSlot CurrentPlayerSlot;

	/// <summary>
	/// Map file List
	/// </summary>
	private List<string> MapFiles = new List<string>();
    /// <summary>
    /// List of discovered vehicles
    /// </summary>
    private List<Vehicle> DiscoveredVehicles = new List<Vehicle>();
    /// <summary>
    /// Set of game types
    /// </summary>
    private Dictionary<uint, GameType> GameTypes;
    /// <summary>
    /// The current game lobby
    /// </summary>
    private Lobby Lobby;
	/// <summary>
	/// List of overlay items
	/// </summary>
	private List<GameObject> OverlayList = new List<GameObject>();
	/// <summary>
	/// Data passed from RHT Mode View
	/// </summary>
	private float RHTestModeViewGameLength, RHTestModeViewGameCount;
	/// <summary>
	/// Which list is currently being displayed
	/// </summary>
	private enum OverlayListType
	{
		GameType,
		Player,
		Vehicle,
		Track
	}
	private OverlayListType currentListType;
    /// <summary>
    /// Checks for playback mode
    /// </summary>
    private bool isPlaybackMode;
    
    // private ReadOnly info
    // get the commander types
    private Dictionary<UInt32, CommanderType> CommanderTypes{
        get {
            return CommanderType.GetCommanderTypes();
        }
    }
    

	/// <summary>
	/// RHTs the test mode view cache data.
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="length">Length.</param>
	public void RHTestModeViewCacheData(float count, float length)
	{
		RHTestModeViewGameCount = count;
		RHTestModeViewGameLength = length;
	}
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake ()
	{
        // Creating the pool clears out vehicles left behind from an earlier visit, such as a
        // return from benchmark, playback or a game. The pool must exist before OnEnable
        // subscribes to its ContentsChangedEvent.
        base.Awake();
        
        // build local vehicle pool stuff for later use;
        // we need to kill previous vehicles in case they try to get back into dev app from benchmark/playback or from game!
        _VehiclePool = VehiclePool.CreateVehiclePool(); // Singleton creation
        DiscoveredVehicles = _VehiclePool.VehicleList(); // local
        MapData.RefreshMapFileList();

        // Marking onboarding as complete keeps this view from starting game setup when the
        // renderer-initialized scene event arrives.
        SceneDirector.Instance.OnboardingDirector.CurrentPhase = OnboardingDirector.OnboardingPhase.Complete;//hack to stop this view from trying to start game stuff when it gets a SceneMachine RMP_RENDERER_INITIALIZED event
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		DAS.Debug ("OverDevBehavior", "Start");
        MapData.RefreshMapFileList();

		// set up the data from the game list
		GameTypes = GameType.GetGameTypes ();

		// set up the list on the main screen, current 4
		SetupPlayerSlots ();

        // get the current lobby
        this.Lobby = Context.Lobby;
        if (this.Lobby.DoesLobbyExist)
        {
            // A lobby can already exist when the scene is re-entered, so it is torn down first and
            // PrepareLobby then builds a fresh host game.
            Lobby.DestroyGame(); // in case we restart...
        }

		// OnEnable runs before Start, when Lobby is still null, so this is the first call that
		// actually creates the game and sets its type.
		PrepareLobby ();

        

		// these are the elements of our overlay list
		OverlayData = SelectionOverlay.GetComponent<OverDevListData> ();
		// regisster the clear button to the delegate
		OverlayData.ClearButton.onClick.AddListener (delegate {
			OnSlotClearButtonClicked ();
		});
		OverlayData.CloseButton.onClick.AddListener (delegate {
			OverlayData.ResetList ();
			OverlayData.gameObject.SetActive (false);
			StopDiscoveringVehicles();
		});


		// register the track select button
		TrackSelectButton.onClick.AddListener (delegate {
			OnTrackSelectButtonPressed ();
		});

		// register the game mode button
		GameModeButton.onClick.AddListener (delegate {
			GameModeButtonClicked ();
		});

		// register the full scenario button
		ScenariosButton.onClick.AddListener (delegate {
			ScenariosButtonClicked ();
		});

        //  register the default scenario button
        DefaultScenarioButton.onClick.AddListener(delegate {
            OnDefaultScenarioClicked();
        });

        // register the start game button
        StartButton.onClick.AddListener (delegate {
			OnStartButtonPressed ();
		});

		// register the home button
		HomeButton.onClick.AddListener (delegate {
			OnHomeButtonPressed ();
		});

		// register the multiplayer button
		MultiPlayerButton.onClick.AddListener (delegate {
			OnMultiPlayerButtonPressed ();
		});

		// register the RHT test mode button
		RHTestModeButton.onClick.AddListener (delegate {
			OnRHTestModeButtonPressed();
		});

        // register the playback button
        PlaybackButton.onClick.AddListener(delegate {
            OnPlaybackButtonPressed();
        });

        // the local host cannot change the player of the first slot
        if (PlayerService.isLocalPlayerHost())
        {
            // The local host always occupies slot 0, so its player button stays locked.
            // UpdatePlayerSlots and UpdateGameSetupButtonsState can change this flag again on a
            // later refresh.
            PlayerSlots[0].PlayerButton.interactable = false;
        }

		UpdateUI ();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnHomeButtonPressed();
        }
    }

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable() 
	{
		base.OnEnable ();
		DAS.Debug ("OverDevBehavior", "OnEnable");

		RegisterEventCallbacks ();

		// On the first enable Lobby is not yet assigned and this does nothing. On later enables it
		// recreates the host game if it has been destroyed.
		PrepareLobby ();
        
        if (Lobby != null)
        {
            // UpdateUI reads Lobby without a null check, so it only runs once Start has assigned
            // the lobby.
            UpdateUI();
        }
    }

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	protected override void OnDisable() 
	{
		base.OnDisable ();
		DAS.Debug ("OverDevBehavior", "OnDisable");

		// Discovery is stopped before unsubscribing, so pool changes stop arriving while the view
		// is hidden.
		StopDiscoveringVehicles ();

		UnRegisterEventCallbacks ();
	}

	/// <summary>
	/// Raises the disable unload event.
	/// </summary>
	protected override void OnUnload()
	{
		DAS.Debug ("OverDevBehavior.OnDestroy", string.Empty);
		// Leaving this view always ends the game it hosted.
		Lobby.DestroyGame ();
	}

	/// <summary>
	/// Prepares the lobby.
	/// </summary>
	private void PrepareLobby()
	{
		if (Lobby != null)
		{	// make sure there is a game
			if (!Lobby.DoesLobbyExist)
			{
				Lobby.CreateHostGame ();
			}

			// This resets the game type every time the view is enabled, which overrides any game
			// mode chosen earlier.
			Lobby.SetGameType (GameType.GAME_DEFINITION_ID_RACE, 5); // quick play
		}
	}

	/// <summary>
	/// Starts the discovering vehicles.
	/// </summary>
	private void StartDiscoveringVehicles()
	{
		DAS.Debug ("OverDevBehaviour.StartDiscoveringVehicles", string.Empty);

        // The list is cleared so the next pool change rebuilds the overlay from scratch instead of
        // skipping vehicles it already knows.
        DiscoveredVehicles.Clear();

		_VehiclePool.StartDiscoveringVehicles ();

	}

	/// <summary>
	/// Stops the discovering vehicles.
	/// </summary>
	public void StopDiscoveringVehicles()
	{
		DAS.Debug ("OverDevBehaviour.StopDiscoveringVehicles", string.Empty);

        _VehiclePool.StopDiscoveringVehicles();
		// After this, a later UpdateVehicleList treats every vehicle as new again.
		DiscoveredVehicles.Clear();

	}

	/// <summary>
	/// Setups the player slots.
	/// </summary>
	private void SetupPlayerSlots()
	{
		PlayerSlots = new List<OverDevPlayerSlot>();
		PlayerSlots.Add (Player1Slot);
		PlayerSlots.Add (Player2Slot);
		PlayerSlots.Add (Player3Slot);
		PlayerSlots.Add (Player4Slot);

		// build an array of slots
		byte index = 0;
		foreach (OverDevPlayerSlot slot in PlayerSlots) {
			// SlotId follows list order, giving 0 to 3. UpdatePlayerSlots matches lobby players to
			// slots by this id, so the order must match the lobby's slot numbering.
			slot.SlotId = index ++;
		}

		// add the buttons for the player slots to the manager
		for(int i = 0; i < PlayerSlots.Count; ++i)
		{
			OverDevPlayerSlot slot = PlayerSlots [i];
			Button playerButton = slot.PlayerButton;
			Button vehicleButton = slot.VehicleButton;

			// The slot is captured from a fresh local on each pass, so every listener refers to
			// its own slot and not the last one.
			playerButton.onClick.AddListener (delegate {
				PlayerButtonPressed (slot);
			});
			vehicleButton.onClick.AddListener (delegate {
				VehicleButtonPressed (slot);
			});
		}
	}



	/// <summary>
	/// Updates the UI.
	/// </summary>
	private void UpdateUI()
    {
        DAS.Debug("OverDevBehaviour", "Updated UI");
        // UpdateUIForLobbyType runs after UpdateGameStatus, and it resets the player buttons that
        // UpdatePlayerSlots then restricts for slot 0. This order decides the final interactable
        // state.
        UpdateGameStatus();
        UpdateUIForLobbyType();
        UpdateTrackSelectButton();
        UpdateGameModeButton();
        UpdatePlayerSlots();
    }

	/// <summary>
	/// Updates the state of the game.
	/// </summary>
	private void UpdateGameStatus()
    {
		string readyStatusString = string.Empty;

		// Start and the test-capture button are only enabled while the game reports it is ready.
		// In a client lobby the HostState switch below overrides this.
		if (Lobby.DoesLobbyExist && Lobby.IsGameReadyToStart ()) {
			StartButton.interactable = true;
			RHTestModeButton.interactable = true;
			readyStatusString = "READY: ";
		} else {
			StartButton.interactable = false;
			RHTestModeButton.interactable = false;
			string reasonString = "Unknown";
			if (Lobby.DoesLobbyExist) {
				// The failure description can only be read while a lobby exists. Otherwise the
				// reason shows as "Unknown".
				reasonString = Lobby.LobbyData.IsGameReadyToStartDescription ();
			}
			readyStatusString = "NOT READY: " + reasonString;
		}
			
		// add extra game debugging text
		GameIdLabel.text = string.Format ("GAME ID: 0x{0:X}\n[{1}, {2}]", 
            Lobby.GameId, readyStatusString, Lobby.State);

		//add extra status text
		string stateText = string.Format ("{0}", Lobby.State);
		StartStatusLabel.text = string.Format ("[{0}, {1}]", 
			readyStatusString, stateText);

		if (Lobby.DoesLobbyExist) {
			if (Lobby.LobbyData.IsLocalGame) {
				switch (Lobby.State) {
					case GameLobbyState.CollectingData:
						StartGameLabel.text = "START";
						if (Lobby.IsGameReadyToStart ()) {
							StartGameLabel.text = "GO!";
						}
					break;
					case GameLobbyState.Failed:
						StartGameLabel.text = "RESET";
					break;
					case GameLobbyState.Initializing:
					break;
					case GameLobbyState.Running:
						StartGameLabel.text = "STOP";
					break;
					case GameLobbyState.ReadyForDone:
						StartGameLabel.text = "STOP";
					break;
					case GameLobbyState.Done:
						StartGameLabel.text = "REMATCH";
					break;
					default:
						StartGameLabel.text = "DEFAULT";
					break;
				}
			} else {
				// The label reads "READY" for every client. Whether the button can be pressed
				// depends only on the host's pre-game state.
				StartGameLabel.text = "READY";
				switch (Lobby.LobbyData.HostState)
				{
					case HostPreGameLobbyState.Initial:
						StartStatusLabel.text += " - Waiting For Host";
						StartButton.interactable = false;
						RHTestModeButton.interactable = false;
						break;
					case HostPreGameLobbyState.PlayerSelection:
						StartStatusLabel.text += " - Connected to Host";
						StartButton.interactable = false;
						RHTestModeButton.interactable = false;
						break;
					case HostPreGameLobbyState.GameSelection:
						StartStatusLabel.text += " - Host Selecting Game";
						StartButton.interactable = false;
						RHTestModeButton.interactable = false;
						break;
					case HostPreGameLobbyState.InLobby:
						// InLobby is the only host state in which a client may press Start and
						// signal that it is ready.
						StartStatusLabel.text += " - Push Game Controller!!!";
						StartButton.interactable = true;
						RHTestModeButton.interactable = true;
						break;
					case HostPreGameLobbyState.WaitReady:
						StartStatusLabel.text += " - Wait Ready";
						StartButton.interactable = false;
						RHTestModeButton.interactable = false;
						break;
					case HostPreGameLobbyState.GameReady:
						StartStatusLabel.text += " - Game Ready";
						StartButton.interactable = false;
						RHTestModeButton.interactable = false;
						break;
				}
			}
		} else {
			StartGameLabel.text = "LOADING..";
			StartButton.interactable = false;
			RHTestModeButton.interactable = false;
		}
	}

	/// <summary>
	/// Updates the track select button.
	/// </summary>
	private void UpdateTrackSelectButton()
    {
		if (!Lobby.DoesLobbyExist)
			return; // BAIL!

		// get the map file from the game
		if (Lobby.LobbyData.RoadMapFileName != string.Empty) {
			TrackSelectText.text = Lobby.LobbyData.RoadMapFileName;
		} else {
			TrackSelectText.text = "(NEEDS TRACK)";
		}

	}

	/// <summary>
	/// Clears the overlay list.
	/// </summary>
	private void ClearOverlayList()
    {
		for (int i = 0; i < OverlayList.Count; i++) {
			GameObject displayObject = OverlayList [i];
			// Only the GameObjects are destroyed. The list keeps its stale references, so
			// OverlayList keeps growing with each overlay that is opened.
			Destroy (displayObject);
		}
	}

	/// <summary>
	/// Updates the state of the game mode button.
	/// </summary>
	private void UpdateGameModeButton()
    {
		if (!Lobby.DoesLobbyExist)
			return; // BAIL!

		// get the game type from the game
		string goalString;
		GameLobbyData LobbyData = Lobby.LobbyData;
		GameType gameType = GameType.GetGameType (LobbyData.GameDefinitionId);
		// check for null in case this is a newly minted game
		if (gameType == null)
			return;
		// Types with no score values have no goal to show, so only their name is displayed.
		if (gameType.ScoreValues.Length == 0) {
			goalString = gameType.Name;
		} else {
			goalString = TextHelper.GameGoalString (gameType, LobbyData.ValueToReach, true);
		}
		GameModeButtonStatus.text = goalString;
    }

    /// <summary>
    /// Updates the state of the player slots.
    /// </summary>
    private void UpdatePlayerSlots()
    {
        //based off the general character lobby code
        List<OverDevPlayerSlot> cachedPlayerSlots = new List<OverDevPlayerSlot>(PlayerSlots);
        foreach (KeyValuePair<uint, GamePlayerData> kvp in Lobby.SlotPlayers) {
            GamePlayerData player = kvp.Value;
            // This assumes every lobby player's SlotId matches one of the four slots. A miss would
            // give a null slot and throw on the next line.
            OverDevPlayerSlot slot = cachedPlayerSlots.Find((OverDevPlayerSlot iterSlot) => { return iterSlot.SlotId == player.SlotId; });
            cachedPlayerSlots.Remove(slot);

            // The AND only ever turns the flag off, so slot 0 is disabled here even in a host
            // lobby.
            slot.PlayerButton.interactable &= (slot.SlotId != 0);

            slot.gamePlayerID = player.GamePlayerId;
            if (slot.gamePlayerID != GamePlayerData.NO_PLAYER_ID)
            {
                slot.PlayerNameText.text = (player.IsCommander() ?
                    PlayerService.getCommanderName(player.GamePlayerId) : PlayerService.GetPlayerName(player.GamePlayerId));
            }
            else
            {
                slot.PlayerNameText.text = OverDevPlayerSlot.ADD_PLAYER_TEXT;
            }
            
            if (player.Vehicle != null) {
                slot.VehicleNameText.text = player.Vehicle.Model;
            } else {
                slot.VehicleNameText.text = OverDevPlayerSlot.ADD_VEHICLE_TEXT;
            }
			
        }

		// these slots are empty
		foreach (OverDevPlayerSlot slot in cachedPlayerSlots) {
			// Slots with no lobby player go back to their empty placeholder state.
			slot.ResetSlot ();
		}
	}

	/// <summary>
	/// Updates the state of the user interface for lobby.
	/// </summary>
	private void UpdateUIForLobbyType()
    {
		if (Lobby.DoesLobbyExist) {
			if (Lobby.LobbyData.IsLocalGame) {
				GameLobbyTypeText.text = "Host Lobby";
				UpdateGameSetupButtonsState (true);
			} else {
				GameLobbyTypeText.text = "Client Lobby";
				UpdateGameSetupButtonsState (false);
			}
		} else {
			// With no lobby the setup buttons are not touched and keep whatever state they had
			// before.
			GameLobbyTypeText.text = "NO LOBBY";
		}
	}

	/// <summary>
	/// Updates the state of the game setup buttons.
	/// </summary>
	private void UpdateGameSetupButtonsState(bool interactable)
    {
		for (int i = 0; i < PlayerSlots.Count; ++i) {
			OverDevPlayerSlot slot = PlayerSlots [i];
			// This turns slot 0's player button back on in a host lobby. UpdatePlayerSlots turns
			// it off again afterwards.
			slot.PlayerButton.interactable = interactable;
			slot.VehicleButton.interactable = interactable;
		}
		ScenariosButton.interactable = interactable;
		DefaultScenarioButton.interactable = interactable;
		TrackSelectButton.interactable = interactable;
		GameModeButton.interactable = interactable;
	}

	/// <summary>
	/// Setups the player list.
	/// </summary>
	private void SetupPlayerList()
	{
		OverlayData.TitleText.text = "Select a Player/Commander";
		ClearOverlayList ();
		currentListType = OverlayListType.Player;

		foreach (var type in CommanderTypes.Values)
		{
			// Each commander is copied to a local so the listener below refers to its own entry.
			CommanderType shared = type;

			//instantiate the item
			GameObject displayObject = GameObject.Instantiate<GameObject> (OverlayData.ListObject);
			displayObject.transform.SetParent (OverlayData.ListContainer.transform);
			OverlayList.Add (displayObject);
			OverDevListObjectData slot = displayObject.GetComponent<OverDevListObjectData> ();
			RectTransform rect = displayObject.GetComponent<RectTransform> ();
			// New items take the container's scale, so they match the scaled UI.
			rect.localScale = OverlayData.ListContainer.GetComponent<RectTransform>().localScale; // make sure items are being created at the right scale
			LayoutRebuilder.MarkLayoutForRebuild (rect);

			// set up the item
			slot.Setup(shared.Name);
			slot.commanderID = shared.CommanderId;
			slot.ListObjectButton.onClick.AddListener (delegate {
				// The id is read from the item when the item is clicked.
				PlayerSlotButtonClicked (slot.commanderID);
			});
		}

    }

    /// <summary>
    /// Update the display of the vehicle list.
    /// </summary>
    /// <param name="vehicles">The list of vehicles to display</param>
    private void UpdateVehicleList( List<Vehicle> vehicles )
    {
		DAS.Debug ("OverDevBehaviour.UpdateVehicleList", "DiscoveredVehicles.Count: " + DiscoveredVehicles.Count + " vehicles.Count: " + vehicles.Count);

        for ( int i = 0; i < vehicles.Count; i++ ) {
            //for each vehicle discovered
            Vehicle carType = vehicles[i];
            // Vehicles already listed are skipped, so repeated pool events add only vehicles that
            // are new.
            if (DiscoveredVehicles.Contains(carType)) {
                continue;
            }//only update if not already in list

            //add to list if available
            if (carType.ConnectionState == Cyvavio.ConnectionState.Disconnected) {
                DiscoveredVehicles.Add(carType);

                //instantiate the item
                GameObject displayObject = GameObject.Instantiate<GameObject>( OverlayData.ListObject );
                displayObject.transform.SetParent( OverlayData.ListContainer.transform );
                OverlayList.Add( displayObject );
                OverDevListObjectData slot = displayObject.GetComponent<OverDevListObjectData>();
                RectTransform rect = displayObject.GetComponent<RectTransform>();
                rect.localScale = OverlayData.ListContainer.GetComponent<RectTransform>().localScale; // make sure items are being created at the right scale
                LayoutRebuilder.MarkLayoutForRebuild( rect );

                string vehicleName = string.Format( "{0} - {1}", carType.Name, carType.Model );
                // set up the item
                slot.Setup( vehicleName );
                slot.vehicleID = carType.UuId;
                slot.vehicleType = carType.Model;
                slot.ListObjectButton.onClick.AddListener( delegate {
                    VehicleSlotButtonClicked( slot.vehicleID, slot.vehicleType );
                } );
            }
            else {
				DAS.Debug ("OverDevBehaviour.UpdateVehicleList", "Vehicle not available: " + carType.Name + " => " + carType.ConnectionState );
            }
        }
    }

    /// <summary>
    /// Setups the vehicle list.
    /// </summary>
    void SetupVehiclesList()
    {
        OverlayData.TitleText.text = "Select Vehicle";
        ClearOverlayList();
        // The list is emptied so that every vehicle currently in the pool gets a fresh overlay
        // item.
        DiscoveredVehicles.Clear();
        currentListType = OverlayListType.Vehicle;

        //use pool to build list
        UpdateVehicleList( _VehiclePool.VehicleList() );
    }

    /// <summary>
    /// Waits for sec.
    /// </summary>
    /// <returns>The for sec.</returns>
    /// <param name="sec">Sec.</param>
    private IEnumerator WaitForSec(float sec)
	{
		yield return new WaitForSeconds(sec);
	}

	/// <summary>
	/// Setups the track list.
	/// </summary>
	private void SetupTrackList()
	{
		OverlayData.TitleText.text = "Select Track";
		ClearOverlayList ();
		currentListType = OverlayListType.Track;

		// MapFiles is only filled by OnMapFileListUpdated, so the track list stays empty until the
		// map list update event has arrived.
		for (int i = 0; i < MapFiles.Count; i++) {
			string mapFileName = MapFiles [i];

			// instantiate the item
			GameObject displayObject = GameObject.Instantiate<GameObject> (OverlayData.ListObject);
			displayObject.transform.SetParent (OverlayData.ListContainer.transform);
			OverlayList.Add (displayObject);
			OverDevListObjectData slot = displayObject.GetComponent<OverDevListObjectData> ();
			RectTransform rect = displayObject.GetComponent<RectTransform> ();
			rect.localScale = OverlayData.ListContainer.GetComponent<RectTransform>().localScale; // make sure items are being created at the right scale
			LayoutRebuilder.MarkLayoutForRebuild (rect);
			slot.Setup (mapFileName);
			// The vehicleType field carries the track file name here, and the click handler reads
			// it back.
			slot.vehicleType = mapFileName;
			slot.ListObjectButton.onClick.AddListener (delegate {
				TrackListSlotButtonClicked (slot.vehicleType);
			});
		}
	}

	/// <summary>
	/// Setups the game type list.
	/// </summary>
	private void SetupGameTypeList()
	{
		OverlayData.TitleText.text = "Select Game Mode";
		ClearOverlayList ();
		currentListType = OverlayListType.GameType;

		// now just go through the types and load the slots
		foreach (GameType type in GameTypes.Values) {
			GameType gameType = type;
			// add the game type as a main category if it doesnt have scores listed - potential issue if category has values
            if (gameType.ScoreValues.Length == 0 && gameType.GameTypeId != GameType.GAME_DEFINITION_ID_TUTORIAL)
            {
                // instantiate the item
				GameObject displayObject = GameObject.Instantiate<GameObject> (OverlayData.ListObject);
				displayObject.transform.SetParent (OverlayData.ListContainer.transform);
				OverlayList.Add (displayObject);
				OverDevListObjectData slot = displayObject.GetComponent<OverDevListObjectData> ();
				RectTransform rect = displayObject.GetComponent<RectTransform> ();
				rect.localScale = OverlayData.ListContainer.GetComponent<RectTransform>().localScale; // make sure items are being created at the right scale
				LayoutRebuilder.MarkLayoutForRebuild (rect);
				string displayString = gameType.Name;
				slot.Setup (displayString);
				slot.storedType = gameType;
				// we just didnt see a score type, so we use 1
				slot.gameTypeScore = 1;
				slot.ListObjectButton.onClick.AddListener (delegate {
					GameModeSlotButtonClicked (slot.storedType, slot.gameTypeScore);
				});	
			}
			
			// now list all of the subtypes
			for (int i = 0; i < gameType.ScoreValues.Length; i++) {
				int poitnsToWin = gameType.ScoreValues [i];

				// instantiate the item
				GameObject displayObject = GameObject.Instantiate<GameObject> (OverlayData.ListObject);
				displayObject.transform.SetParent (OverlayData.ListContainer.transform);
				OverlayList.Add (displayObject);
				OverDevListObjectData slot = displayObject.GetComponent<OverDevListObjectData> ();
				RectTransform rect = displayObject.GetComponent<RectTransform> ();
				rect.localScale = OverlayData.ListContainer.GetComponent<RectTransform>().localScale; // make sure items are being created at the right scale
				LayoutRebuilder.MarkLayoutForRebuild (rect);
				string displayString = TextHelper.GameGoalString (gameType, (uint)poitnsToWin, true);
				slot.Setup (displayString);
				slot.storedType = gameType;
				slot.gameTypeScore = (uint)poitnsToWin;
				slot.ListObjectButton.onClick.AddListener (delegate {
					GameModeSlotButtonClicked (slot.storedType, slot.gameTypeScore);
				});

			}
		}

	}

	/// <summary>
	/// Starts the game.
	/// </summary>
	private void PresentGamePadView()
	{
		// need to pass down the prefab
		GameObject gamePadObj = GameObject.Instantiate<GameObject> (_GamePadVC.gameObject);
		// The gamepad view is built from a copy of the serialized prefab instance. The assigned
		// _GamePadVC itself is never shown.
		GamepadInputVC_OD_Dev gamePadVC = gamePadObj.GetComponent<GamepadInputVC_OD_Dev>();

		// NOTE: This is used to determine whether we are in playback mode.
		if (isPlaybackMode) {
			// isPlaybackMode is never reset, so once playback has been opened every later gamepad
			// view also runs in playback mode.
			gamePadVC.IsPlaybackMode = isPlaybackMode;

		}
        // The view is parented and stretched to fill the container by zeroing its anchors and
        // offsets at unit scale.
        gamePadObj.transform.SetParent (_GamePadContainer.transform);
        RectTransform rt = gamePadObj.transform as RectTransform;
        rt.localPosition = Vector3.zero;
        rt.localScale = new Vector3(1,1,1);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

		// set up the controller handler to destroy this object on pass, fail, done and activities done
		gamePadVC.CompletionHandler = () => {
			// The completion handler only destroys the gamepad view. The lobby is left as it is.
			Destroy(gamePadObj); // close out the game view
		};

		// just start the game and handle game handoff
		Lobby.StartGame ();
	}

	/// <summary>
	/// Raises the start button pressed event.
	/// </summary>
	private void OnStartButtonPressed()
	{
		if (Lobby == null)
			return;

		if (Lobby.LobbyData.IsLocalGame)
        {
			switch (Lobby.State) {
				case GameLobbyState.CollectingData:
					if (Lobby.IsGameReadyToStart ()) {
						// Discovery stops first so the pool does not change while the vehicles are
						// being handed off. ReadyForStart comes before the game start inside
						// PresentGamePadView.
						StopDiscoveringVehicles ();
						Lobby.ReadyForStart ();
						PresentGamePadView();
					}
					break;
				case GameLobbyState.Failed:
					// A failed game can only recover by being rebuilt from scratch as a new host
					// game.
					Lobby.DestroyGame ();
					Lobby.CreateHostGame ();
					break;
				case GameLobbyState.Initializing:
					break;
				case GameLobbyState.Running:
					// Pressing the button while the game runs asks for a normal game end, which is
					// what the "STOP" label refers to.
					GameService.RequestNormalGameEnd ();
					break;
				case GameLobbyState.ReadyForDone:
					// no rematches in the debug lobby
					break;
				case GameLobbyState.Done:
					GameService.SendRematch ();
					break;
			}
        }
        else
        {
            // one of our clients can signal it is READY!
            if (Lobby.LobbyData.HostState == HostPreGameLobbyState.InLobby)
            {
                // Only a remote client reports its InLobby state back. A local player goes
                // straight to the gamepad view.
                if (PlayerService.isLocalPlayerRemote())
                {
                    GameService.SetClientState(ClientLobbyState.InLobby);
                }

                PresentGamePadView();
            }
        }
	}

	/// <summary>
	/// Raises the track select button pressed event.
	/// </summary>
	private void OnTrackSelectButtonPressed()
	{
		SetupTrackList ();
		SelectionOverlay.SetActive (true);
	}

	/// <summary>
	/// Raises the game mode button clicked event.
	/// </summary>
	private void GameModeButtonClicked()
	{
		Debug.Log (GameTypes.Values.Count);
		SetupGameTypeList ();
		SelectionOverlay.SetActive (true);
	}

	/// <summary>
	/// Raises the multi player button pressed event.
	/// </summary>
	private void OnMultiPlayerButtonPressed()
	{
		GameObject multiPlayerObject = GameObject.Instantiate<GameObject> (MultiPlayerConnectionView);
		MultiPlayerConnectionView multiPlayerView = multiPlayerObject.GetComponent<MultiPlayerConnectionView> ();
		PresentModalViewController (multiPlayerView);
		multiPlayerView.ExitButton.onClick.AddListener (delegate {
			multiPlayerView.DismissViewController();
		});
	}

	/// <summary>
	/// Raises the on home buton pressed event.
	/// </summary>
	private void OnHomeButtonPressed()
	{
		// Escape in Update also routes here and leaves this scene. OnUnload then ends the hosted
		// game.
		SceneManager.LoadScene ("OverDevHome");
	}

	/// <summary>
	/// Scenarios the button clicked.
	/// </summary>
	private void ScenariosButtonClicked()
	{
		DAS.Debug ("OverDevBehavior", "ScenariosButtonClicked");
		ViewController scenarioView = GameObject.Instantiate<ViewController>(ScenarioView);
		PresentModalViewController (scenarioView);
	}

	/// <summary>
	/// Raises the RHT Test Mode button pressed event.
	/// </summary>
	private void OnRHTestModeButtonPressed()
	{
		if (RHTestModeView != null) {
			DAS.Debug ("OverDevBehavior", "OnRHTestModeButtonPressed");
			// The cast assumes the serialized view is a RHTestModeView. It gets this screen and
			// the lobby so it can report back through RHTestModeViewCacheData.
			RHTestModeView rHTestModeView = (RHTestModeView)GameObject.Instantiate<ViewController> (RHTestModeView);
			rHTestModeView.OverDev = this;
			rHTestModeView.Lobby = Lobby;
			// The count and length from the last run of the test view are passed back in, so its
			// settings carry over between openings.
			rHTestModeView.SetRHTestModeViewData(RHTestModeViewGameCount, RHTestModeViewGameLength);
			PresentModalViewController (rHTestModeView);
		}
	}

	/// <summary>
	/// Raises the default scenario clicked event.
	/// </summary>
	private void OnDefaultScenarioClicked()
	{
		Lobby.LoadDebugScenario ();
	}
	
    #region User Event Callbacks

	/// <summary>
	/// Players the button pressed.
	/// </summary>
	/// <param name="playerSlot">Player slot.</param>
	private void PlayerButtonPressed (OverDevPlayerSlot playerSlot)
	{
		DAS.Debug ("OverDevBehaviour", "Player Button Pressed");

		// find out who called us
		var currentlySelectEvent = EventSystem.current.currentSelectedGameObject;
		// The slot is found from the currently selected UI object and not from the parameter, so
		// it relies on the clicked button sitting inside its slot.
		CurrentPlayerSlot = currentlySelectEvent.GetComponentInParent<OverDevPlayerSlot> ();

		// for debug pursposes we are only adding available players per game slots
		SetupPlayerList();
		SelectionOverlay.SetActive (true);
	}

	/// <summary>
	/// Vehicles the button pressed.
	/// </summary>
	/// <param name="playerSlot">Player slot.</param>
	private void VehicleButtonPressed (OverDevPlayerSlot playerSlot)
	{
		DAS.Debug ("OverDevBehaviour", "Vehicle Button Pressed");

		// The overlay is shown before discovery starts, so the list container exists while pool
		// events are coming in.
		SelectionOverlay.SetActive (true);
		// find out who called us
		var currentlySelectEvent = EventSystem.current.currentSelectedGameObject;
		CurrentPlayerSlot = currentlySelectEvent.GetComponentInParent<OverDevPlayerSlot> ();

		// Discovery clears DiscoveredVehicles, and SetupVehiclesList then rebuilds the list from
		// the current pool.
		StartDiscoveringVehicles ();
		SetupVehiclesList ();
	}

	/// <summary>
	/// Tracks the list slot button clicked.
	/// </summary>
	/// <param name="mapFile">Map file.</param>
	private void TrackListSlotButtonClicked(string mapFile)
	{
		SelectionOverlay.SetActive (false);

		Lobby.SetMapFile (mapFile);
		Debug.Log (string.Format("Track List Slot option selected: {0}", mapFile));

	}

	/// <summary>
	/// Games the mode slot button clicked.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="value">Value.</param>
	private void GameModeSlotButtonClicked(GameType type, uint value)
	{	
		SelectionOverlay.SetActive (false);
		Lobby.SetGameType (type.GameTypeId, (int)value);
		Debug.Log (string.Format("Game Type Slot option selected: {0}", type.Name));
	}

	/// <summary>
	/// Vehicles the slot button clicked.
	/// </summary>
	/// <param name="uuId">Uu identifier.</param>
	/// <param name="type">Type.</param>
	private void VehicleSlotButtonClicked(ulong uuId, string type)
	{
		// Discovery stops once a vehicle is chosen. The slot that gets the vehicle is the one
		// recorded when the overlay was opened.
		StopDiscoveringVehicles ();
		Lobby.ConnectSlotToVehicle (CurrentPlayerSlot.SlotId, uuId);
		SelectionOverlay.SetActive (false);
	}

	/// <summary>
	/// Players the slot button clicked.
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void PlayerSlotButtonClicked(uint id)
	{
		// The autopilot commander joins as a drone. Every other commander joins as AI.
		GamePlayerType type = CommanderType.COMMANDER_ID_AUTOPILOT == id ? GamePlayerType.Drone : GamePlayerType.Ai;

		Lobby.SetCommander (id, CurrentPlayerSlot.SlotId, type);
		SelectionOverlay.SetActive (false);
	}

	/// <summary>
	/// Raises the slot clear button clicked event.
	/// </summary>
	private void OnSlotClearButtonClicked()
	{
		DAS.Debug ("OverDevBehaviour", "List overlay clear button pressed");
		// grab the type from the overlay and clear it
		switch (currentListType) {
		
			case OverlayListType.GameType:
				// N/A - this is handled elsewhere since we build on the same list for both game type and key
				break;
			case OverlayListType.Player:
				DAS.Debug ("OverDevBehaviour", "Removing commander");
				Lobby.RemoveCommander (CurrentPlayerSlot.SlotId);
				break;
			case OverlayListType.Vehicle:
				DAS.Debug ("OverDevBehaviour", "Removing vehicle");
				Lobby.RemoveVehicle (CurrentPlayerSlot.SlotId);
				break;
			case OverlayListType.Track:
				// N/A - cant clear a track, we have default for that
				break;
		}
		// Discovery is stopped for every list type, which covers the case where the overlay was
		// opened for vehicles.
		StopDiscoveringVehicles ();
		SelectionOverlay.SetActive (false);
	}
	
    #endregion

    #region Event Handlers

	/// <summary>
	/// Raises the map file list updated event.
	/// </summary>
	private void OnMapFileListUpdated()
	{
		MapFiles.Clear ();
		foreach (var mapFile in MapData.MapFileList) {
			MapFiles.Add (mapFile);
		}
		UpdateUI ();
	}

	/// <summary>
	/// Registers the event callbacks.
	/// </summary>
	private void RegisterEventCallbacks()
	{
        GameService.OnGameLobbyDataUpdated += ReceiveLobbyUpdateEvent;
        PlayerService.OnPlayerServiceUpdated += ReceivePlayerUpdateEvent;
        GameService.OnGameLobbyEventReceived += ReceiveLobbyEvent;
        GameService.OnLobbyFailedEvent += ReceiveLobbyFailedEvent;
        _VehiclePool.ContentsChangedEvent += ReceivedVehiclePoolContentsChangedEvent;
        MapData.MapFilesUpdated += OnMapFileListUpdated;
    }

	/// <summary>
	/// Uns the register event callbacks.
	/// </summary>
	private void UnRegisterEventCallbacks()
	{
		// unregister for all events
		GameService.OnGameLobbyDataUpdated -= ReceiveLobbyUpdateEvent;
		PlayerService.OnPlayerServiceUpdated -= ReceivePlayerUpdateEvent;
		GameService.OnGameLobbyEventReceived -=ReceiveLobbyEvent;
		GameService.OnLobbyFailedEvent -= ReceiveLobbyFailedEvent;
		_VehiclePool.ContentsChangedEvent -= ReceivedVehiclePoolContentsChangedEvent;
		MapData.MapFilesUpdated -= OnMapFileListUpdated;
	}

	/// <summary>
	/// Recieves the lobby update events.
	/// </summary>
	private void ReceiveLobbyUpdateEvent()
	{
        DAS.Debug("OverDevBehaviour", "Received Lobby Update Event");
        // A UI refresh happens when the lobby exists or when there is no failure reason. Failures
        // are left to ReceiveLobbyFailedEvent.
        if ( Lobby.DoesLobbyExist || Lobby.LobbyData.FailedReason == 0)
            UpdateUI();
	}

	/// <summary>
	/// Recieves the lobby events.
	/// </summary>
	/// <param name="gameId">Game identifier.</param>
	/// <param name="eventType">Event type.</param>
	private void ReceiveLobbyEvent(ulong gameId, GameServiceEventType eventType)
	{
		DAS.Debug ("OverDevBehaviour", "Received Lobby Event");		
		//refresh UI
		UpdateUI();
	}

	/// <summary>
	/// Recieves the player update events.
	/// </summary>
	void ReceivePlayerUpdateEvent()
	{
		DAS.Debug ("OverDevBehaviour", "Received Player Update Event");
		UpdateUI();
	}

	/// <summary>
	/// Recieves the lobby failed event.
	/// </summary>
	private void ReceiveLobbyFailedEvent()
    {
		DAS.Debug ("OverDevBehaviour", "Received Lobby Failed Event");		
		
        // When there is no lobby to ask, the failure is treated as a game failure.
        GameLobbyFailedReason reason = GameLobbyFailedReason.GameFailed;
        if (Lobby.DoesLobbyExist)
        {
            reason = Lobby.LobbyData.FailedReason;
        }
		// A reason of zero means there is no failure, so the game is kept.
		if (reason == 0)
		{
			return;
		}

		// The view unsubscribes while the game is rebuilt, then subscribes again and refreshes
		// the screen.
		UnRegisterEventCallbacks();
		Lobby.DestroyGame ();
		Lobby.CreateHostGame();
		RegisterEventCallbacks();
		UpdateUI();
	}

	/// <summary>
	/// Receive vehicle manager contents changed events.
	/// </summary>
	private void ReceivedVehiclePoolContentsChangedEvent (Cyvavio.UpdateType changeType, Vehicle vehicle) 
    {
		DAS.Debug ("OverDevBehaviour", "Received Vehicle Pool Contents Changed Event");
		List<Cyvavio.Models.Vehicle> discoveredVehicles = _VehiclePool.VehicleList();
		// The overlay is only changed while the vehicle list is the one being shown. Otherwise the
		// new pool contents are ignored.
		if (currentListType == OverlayListType.Vehicle)
        {
			UpdateVehicleList (discoveredVehicles);
		}
	}

    /// <summary>
    /// Raises the playback button pressed event.
    /// </summary>
    private void OnPlaybackButtonPressed()
    {
        DAS.Debug("OverDevBehavior", "OnPlaybackButtonPressed");

        // This flag stays set for the rest of the view's life and is applied to every gamepad view
        // presented afterwards.
        isPlaybackMode = true;
        ViewController playbackView = GameObject.Instantiate<ViewController>(PlaybackView);
        PresentModalViewController(playbackView);
    }

    #endregion
}
