/*
 * Runs a first-run setup flow as a chain of modules. On arrival it caches the lobby. It resets all
 * three module views, subscribes to their events and starts the firmware module. Each module's
 * advance event moves the flow on, from firmware to vehicle selection, then track scan, then the
 * gamepad screen. Before vehicle selection begins, a lobby is created and configured for the
 * campaign's first mission, and the vehicle and lobby pools are built. A help modal reached from
 * the skip button can open support or store pages, or abandon the flow and return home.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.Audio;
using Cyvavio.Models;
using Cyvavio;
using Cyvavio.RequestService;

/// <summary>
/// Instantiates ftue.
/// </summary>
public class sb_FTUE_VC : ViewController
{
	/// <summary>
	/// The order of these values is not the run order. The flow goes Init, FirmwareUpdate,
	/// VehicleSelect, TrackScan, ReadyToAdvance, and each step is started by the previous module's
	/// advance event.
	/// </summary>
	enum FTUEState
	{
		Init,
		FirmwareUpdate,
		TrackScan,
		VehicleSelect,
		ReadyToAdvance
	}

	[SerializeField]
	private sb_FTUE_Firmware_View _FirmwareView;
	[SerializeField]
	private sb_FTUE_TrackScan_View _TrackScanView;
	[SerializeField]
	private sb_FTUE_VehicleSelect_View _VehicleSelectView;
	[SerializeField]
	private sb_FTUE_Status_View _StatusView;
	/// <summary>
	/// Set each time the help modal is presented. CloseModal only removes handlers, so calling it
	/// again on the same modal has no further effect.
	/// </summary>
	private sb_FTUE_Modal _HelpModal;

	/// <summary>
	/// Both pools are created only inside the ConfigureLobby success callback, so they stay null
	/// until then; the teardown paths check for null.
	/// </summary>
	private LobbyVehiclePool _LobbyPool;
	private VehiclePool _VehiclePool;
	private Lobby _Lobby;
	private FTUEState _CurrentFTUEState;

	[DevButton]
	private void SetVirtualVehicles()
	{
		// Needs at least two discovered vehicles, because index 1 is read directly.
		_VehicleSelectView.SelectedBasekitCar1 = _VehiclePool.Vehicles[_VehiclePool.DiscoveredVehicleIds[0]];
		_VehicleSelectView.SelectedBasekitCar2 = _VehiclePool.Vehicles[_VehiclePool.DiscoveredVehicleIds[1]];
	}

	[DevButton]
	private void ShowMismatchModal(string sku, byte car1, byte car2)
	{
		_FirmwareView.ShowMismatchModal(sku, car1, car2);
	}

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();
		DAS.Event("ui.ftue.start", string.Empty);

		// Cached on entry because SkipFTUE and the lobby pool constructor use it, while
		// AdvanceToNextView reads the lobby from the scene context again.
		_Lobby = SceneDirector.Instance.Context.Lobby;
	}

	protected override void DidTransitionIn()
	{
		base.DidTransitionIn();
		SetFTUEState(FTUEState.Init);
	}

	protected override void WillTransitionOut()
	{
		DAS.Event("ui.ftue.end", string.Empty);
		// Mirrors every subscription made in InitializeViews, so the module views hold no handlers
		// into this controller after it leaves.
		_FirmwareView.OnSendStatusEvent -= SetStatusText;
		_FirmwareView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateFirmware;
		_FirmwareView.OnRequestFTUERestartEvent -= RestartFTUE;
		_FirmwareView.OnRequestToggleHelpButton -= SetIsHelpButtonEnabled;
		_VehicleSelectView.OnSendStatusEvent -= SetStatusText;
		_VehicleSelectView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateVehicleSelect;
		_VehicleSelectView.OnRequestFTUERestartEvent -= RestartFTUE;
		_TrackScanView.OnSendStatusEvent -= SetStatusText;
		_TrackScanView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateTrackScan;
		_TrackScanView.OnRequestFTUERestartEvent -= RestartFTUE;

		// The pools exist only if lobby configuration succeeded.
		if (_LobbyPool != null)
		{
			_LobbyPool.StopDiscoveringVehicles();
		}

		if (_VehiclePool != null)
		{
			_VehiclePool.StopDiscoveringVehicles();
			_VehiclePool.Clear();
		}

		base.WillTransitionOut();
	}

	private void SetFTUEState(FTUEState state)
	{
		_StatusView.ResetText();
		_CurrentFTUEState = state;

		// Init resets the modules, subscribes to them and calls back into this method with
		// FirmwareUpdate. When the outer call returns, _CurrentFTUEState is therefore
		// FirmwareUpdate, not Init.
		switch (_CurrentFTUEState)
		{
			case FTUEState.Init:
				ResetFTUE();
				InitializeFTUE();
				break;
			case FTUEState.FirmwareUpdate:
				_FirmwareView.SetModuleState(FTUEModuleState.Begin);
				break;
			case FTUEState.VehicleSelect:
				// The cars chosen during the firmware step are handed to the vehicle select view.
				// That module only begins after both the lobby request and ConfigureLobby succeed.
				_VehicleSelectView.SelectedBasekitCar1 = _FirmwareView.SelectedBasekitCar1;
				_VehicleSelectView.SelectedBasekitCar2 = _FirmwareView.SelectedBasekitCar2;
				SetupGame();
				break;
			case FTUEState.TrackScan:
				_TrackScanView.SetModuleState(FTUEModuleState.Begin);
				break;
			case FTUEState.ReadyToAdvance:
				AdvanceToNextView();
				break;
			default:
				ResetFTUE();
				break;
		}
	}

	private void InitializeFTUE()
	{
		InitializeViews();
		_StatusView.SkipButton.onClick.AddListener(OnSkipButtonPressed);
		SetFTUEState(FTUEState.FirmwareUpdate);
	}

	private void InitializeViews()
	{
		// avoid double subscription
		_FirmwareView.OnSendStatusEvent -= SetStatusText;
		_FirmwareView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateFirmware;
		_FirmwareView.OnRequestFTUERestartEvent -= RestartFTUE;
		_FirmwareView.OnRequestToggleHelpButton -= SetIsHelpButtonEnabled;
		_VehicleSelectView.OnSendStatusEvent -= SetStatusText;
		_VehicleSelectView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateVehicleSelect;
		_VehicleSelectView.OnRequestFTUERestartEvent -= RestartFTUE;
		_TrackScanView.OnSendStatusEvent -= SetStatusText;
		_TrackScanView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateTrackScan;
		_TrackScanView.OnRequestFTUERestartEvent -= RestartFTUE;

		// subscribe to status events from modules
		_FirmwareView.OnSendStatusEvent += SetStatusText;
		_FirmwareView.OnFTUEStateAdvancedEvent += UpdateFTUEStateFirmware;
		_FirmwareView.OnRequestFTUERestartEvent += RestartFTUE;
		_FirmwareView.OnRequestToggleHelpButton += SetIsHelpButtonEnabled;
		_VehicleSelectView.OnSendStatusEvent += SetStatusText;
		_VehicleSelectView.OnFTUEStateAdvancedEvent += UpdateFTUEStateVehicleSelect;
		_VehicleSelectView.OnRequestFTUERestartEvent += RestartFTUE;
		_TrackScanView.OnSendStatusEvent += SetStatusText;
		_TrackScanView.OnFTUEStateAdvancedEvent += UpdateFTUEStateTrackScan;
		_TrackScanView.OnRequestFTUERestartEvent += RestartFTUE;
	}

	private void SetStatusText(string text)
	{
		_StatusView.SetStatusText(text);
	}

	private void UpdateFTUEStateFirmware()
	{
		// Each advance handler unsubscribes itself, so a repeated advance event from the same
		// module cannot push the flow forward twice. InitializeViews adds it back when Init runs.
		_FirmwareView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateFirmware;
		SetFTUEState(FTUEState.VehicleSelect);
	}

	private void UpdateFTUEStateVehicleSelect()
	{
		_VehicleSelectView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateVehicleSelect;
		SetFTUEState(FTUEState.TrackScan);
	}

	private void UpdateFTUEStateTrackScan()
	{
		_TrackScanView.OnFTUEStateAdvancedEvent -= UpdateFTUEStateTrackScan;
		SetFTUEState(FTUEState.ReadyToAdvance);
	}

	private void RestartFTUE()
	{
		NavigationController.Goto("[ftue_flow_storyboard]:ftue_one_screen");
	}

	#region Game and Lobby Setup

	private void SetupGame()
	{
		// Only a successful response continues the setup. On failure nothing further runs, and the
		// vehicle select module is never started.
		CreateLobbyRequest request = new CreateLobbyRequest(true, (Cyvavio.RequestService.Response res, bool success) =>
			{
				if (success)
				{
					SetupGameConfigForMission();
				}
			});
		GameManager.RequestSession.SendRequest(request);
	}

	private void SetupGameConfigForMission()
	{
		// Always takes the first mission of the first chapter of the current campaign.
		ApplicationServices.CampaignService.SetCampaignGame(ApplicationServices.CampaignService.CurrentCampaign.Identifier);
		CampaignMission mission = ApplicationServices.CampaignService.CurrentCampaign.Chapters[0].Missions[0];
		ApplicationServices.GameConfig = GameConfig.GetGameConfigForMission(mission);
		ApplicationServices.GameConfig.Session = GameManager.RequestSession;
		// On success the mission and the tournament lobby type are recorded, the pools are created
		// and discovery starts, and then vehicle selection begins. IsFTUE is set only when the
		// config is a CampaignConfig.
		ApplicationServices.GameConfig.ConfigureLobby((bool success) =>
			{
				if (success)
				{
					ApplicationServices.CampaignService.SetCampaignMission(mission);
					ApplicationServices.GameService.SetGameLobbyType(Cyvavio.DriveEngine.GameService.GameLobbyType.Tournament);
					_VehiclePool = VehiclePool.CreateVehiclePool();
					_LobbyPool = new LobbyVehiclePool(_VehiclePool, _Lobby);
					_LobbyPool.StartDiscoveringVehicles();
					_VehicleSelectView.SetModuleState(FTUEModuleState.Begin);

					if (ApplicationServices.GameConfig is CampaignConfig)
					{
						(ApplicationServices.GameConfig as CampaignConfig).IsFTUE = true;
					}
				}
			});
	}

	#endregion

	private void AdvanceToNextView()
	{
		DAS.Event("ui.ftue.transition_to.gamepad", string.Empty);

		_LobbyPool.StopDiscoveringVehicles();
		SceneDirector.Instance.Context.Lobby.ReadyForStart();

		if (SceneDirector.Instance.Context.Lobby.LobbyData.IsLocalGame)
		{
			ApplicationServices.PlayerService.SendStopScaningForGuests();

			// Raises the host state to GameReady only when the current state compares lower, so a
			// state already past GameReady is left as it is.
			if (SceneDirector.Instance.Context.Lobby.LobbyData.HostState < Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady)
			{
				ApplicationServices.GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.GameReady);
			}
		}

		NavigationController.Goto("[root]:home/imf_playmode/[campaign_storyboard]:campaign/[gameconfig_storyboard]:matchsetup/trackscan/[game_storyboard]:gamepad");
	}

	private void SkipFTUE()
	{
		// The skip is flagged on the onboarding director before the pools are stopped and the game
		// is destroyed.
		SceneDirector.Instance.OnboardingDirector.SkippedDiagnosticSequence = true;

		if (_LobbyPool != null)
		{
			_LobbyPool.StopDiscoveringVehicles();
		}

		if (_VehiclePool != null)
		{
			_VehiclePool.StopDiscoveringVehicles();
			_VehiclePool.Clear();
		}

		_Lobby.DestroyGame();

		NavigationController.DismissModal();
		NavigationController.Goto("[root]:home");
	}

	private void ResetFTUE()
	{
		// Returns all three modules to Init and clears the status. Used by Init and as the
		// fallback for any unmatched state.
		_FirmwareView.SetModuleState(FTUEModuleState.Init);
		_TrackScanView.SetModuleState(FTUEModuleState.Init);
		_VehicleSelectView.SetModuleState(FTUEModuleState.Init);

		_CurrentFTUEState = FTUEState.Init;
		_StatusView.ResetText();
	}

	private void CloseModal(sb_FTUE_Modal modal)
	{
		// Also registered as the modal's dismiss handler, so dismissing the modal detaches all
		// four handlers. In C#, removing a handler that is not attached has no effect.
		modal.OnButtonOnePressedEvent -= BrowseToHelp;
		modal.OnButtonTwoPressedEvent -= SkipFTUE;
		modal.OnBannerPressedEvent -= BrowseToWebStore;
		modal.OnDismissFTUEModalEvent -= CloseModal;
	}

	private void SetIsHelpButtonEnabled(bool isEnabled)
	{
		// Only the firmware view raises this event here. Disabling also dismisses any open modal
		// and detaches the help modal's handlers.
		_StatusView.SkipButton.gameObject.SetActive(isEnabled);

		if (!isEnabled)
		{
			NavigationController.DismissModal();

			if (_HelpModal != null)
			{
				CloseModal(_HelpModal);
			}
		}
	}

	#region FTUE Help Modal

	private void BrowseToHelp() 
	{
		DAS.Event("ui.button.ftue.help.browse_to_support", string.Empty);
		Application.OpenURL("https://support.vendor.example/hc/en-us/categories/201090138");
	}

	private void BrowseToWebStore() 
	{
		// Chooses the store page by the current base kit SKU: the overdrive SKU gets one page and
		// any other SKU gets the other.
		if(BaseKitService.CurrentSku == BaseKitService.overdriveSku)
		{
			DAS.Event("ui.button.ftue.help.overdrive.browse_to_store", string.Empty);
			Application.OpenURL("https://www.vendor.example/en-us/overdrive");
		}
		else
		{
			DAS.Event("ui.button.ftue.help.foxtrot.browse_to_store", string.Empty);
			Application.OpenURL("https://www.vendor.example/en-us/fast-and-furious");
		}
	}

	private void OnSkipButtonPressed()
	{
		DAS.Event("ui.button.ftue.help_button", string.Empty);

		FTUEModalData helpModalData = new FTUEModalData();
		helpModalData.State = FTUEModalState.TwoButtonBanner;
		helpModalData.Title = "ftue.new.modalHelp.title";
		helpModalData.Description = string.Empty;
		helpModalData.ButtonOneText = string.Empty;
		helpModalData.ButtonTwoText = string.Empty;

		// Button one opens the support page, button two abandons the flow through SkipFTUE, and
		// the banner opens a store page chosen by SKU.
		_HelpModal = NavigationController.PresentModal("ftue_modal") as sb_FTUE_Modal;

		_HelpModal.OnButtonOnePressedEvent += BrowseToHelp;
		_HelpModal.OnButtonTwoPressedEvent += SkipFTUE;
		_HelpModal.OnBannerPressedEvent += BrowseToWebStore;
		_HelpModal.OnDismissFTUEModalEvent += CloseModal;
	}

	#endregion
}
