/*
 * Decides which onboarding step the local player is on and plays overlay scenes on screen
 * transitions to guide them. On load, SetOnboardingPhase derives the phase from the saved
 * profile's rank and next mission index, the lobby host state and the Training_Module feature
 * gate, then stores it in _CurrentPhase. While enabled and the saved preference allows it, four
 * handlers listen to ViewController_DidTransitionIn and use CurrentPhase, the BatteryCheck flag
 * and _seenSceneSet to pick scenes. The phase also drives the carpool vehicle restrictions and the
 * garage data block read by other screens.
 */
using Cyvavio;
using Cyvavio.DriveEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnboardingDirector : BaseBehaviour
{
	public event Action<OnboardingPhase> OnPhaseChanged;

	public const int FINAL_ONBOARDING_MISSION = 4;
	public const int FINAL_ONBOARDING_RANK = 5;

	/// <summary>
	/// Outside a tournament game, or in a lobby where the local player is missing or not host, this
	/// reads as Complete whatever is stored, so the handlers that test for Complete do nothing
	/// then. The setter always writes the stored value and raises OnPhaseChanged only when that
	/// value changes.
	/// </summary>
	public OnboardingPhase CurrentPhase
	{
		get
		{
			bool notTournamentGame = !Context.Lobby.IsTournamentGame;
			bool notLobbyHost = Context.Lobby.DoesLobbyExist && (Context.Lobby.LocalPlayer == null || !Context.Lobby.LocalPlayer.IsHost());
			if (notLobbyHost || notTournamentGame)
			{
				return OnboardingPhase.Complete;
			}
			
			return _CurrentPhase;
		}

		set
		{
			if (value != _CurrentPhase)
			{
				_CurrentPhase = value;
				if (this.OnPhaseChanged != null)
				{
					this.OnPhaseChanged(value);
				}
			}
		}
	}

	public bool GarageDataBlock
	{
		get
		{
			if (IsPastFinalRankOrFinalMission())
			{
				return false;
			}
			return _garageDataBlock;
		}
		set
		{
			_garageDataBlock = value;
		}
	}

	public bool IsRestrictedVechicleSelectCarpool
	{
		get
		{
			// True only for the stored phases strictly between 10 and 40, that is DrivingTutorial,
			// ShootingTutorial, SupportTutorial and TutorialComplete; Garage_Intro (45) falls
			// outside.
			return base.isActiveAndEnabled && CurrentPhase > OnboardingPhase.ProfileCreation && CurrentPhase < OnboardingPhase.FirstBoss;
		}
	}

	public bool IsRestrictedGarageVehicleCarpool
	{
		get
		{
			return base.isActiveAndEnabled && SceneDirector.Instance.OverlayDirector.CurrentScene != null && SceneDirector.Instance.OverlayDirector.CurrentScene.Equals(Overlay_Data.GetScene("onboardingScene_GarageVisit_CrashBot_Player_Win"));
		}
	}

	/// <summary>
	/// Uses &gt;= against FINAL_ONBOARDING_RANK (5) and FINAL_ONBOARDING_MISSION (4), so rank 5 or
	/// mission 4 already counts as past.
	/// </summary>
	public bool IsPastFinalRankOrFinalMission()
	{
		ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
		return localProfile.GetRank() >= FINAL_ONBOARDING_RANK || localProfile.GetCurrentMission() >= FINAL_ONBOARDING_MISSION;
	}

	public HashSet<byte> RestrictedCarpool
	{
		get
		{
			// A new set is built on each read, and it is empty whenever the restriction does not
			// apply.
			HashSet<byte> vehicleTypeIds = new HashSet<byte>();
			if (IsRestrictedVechicleSelectCarpool)
			{
				vehicleTypeIds.Add(Cyvavio.Models.VehiclePool.MODEL_ID_SKULL);
				vehicleTypeIds.Add(Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK);
			}
			return vehicleTypeIds;
		}
	}

	/// <summary>
	/// One-shot flag: Onboarding_BatteryCheck clears it when it shows the charge prompt, so the
	/// prompt appears once for each time it is set to true.
	/// </summary>
	public bool BatteryCheck;

	public bool OpenPlayVisited;
	public enum OnboardingPhase
	{
		FTUE = 0,
		ProfileCreation = 10,
		DrivingTutorial = 20,
		ShootingTutorial = 21,
		SupportTutorial = 22,
		TutorialComplete = 30,
		FirstBoss = 40,
		Complete = 50,
		// The garage's introduction after the first boss: garage data stays blocked before it (ResultVersus).
		Garage_Intro = 45
	}

	private OnboardingPhase _CurrentPhase;

	private bool _garageDataBlock;

	private bool _HaveBeatCrashbotInTournament;
	public bool SkippedDiagnosticSequence;

	/// <summary>
	/// Scene names already started by this instance, so each guarded scene plays at most once while
	/// the object lives; nothing here saves the set.
	/// </summary>
	private HashSet<string> _seenSceneSet = new HashSet<string>();

	public void SetOnboardingEnabled(bool enabled)
	{
		// Setting base.enabled makes Unity run OnEnable or OnDisable, which subscribes or
		// unsubscribes the handlers.
		CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OnboardingEnabled, enabled ? 1 : 0);
		base.enabled = enabled;
		CyvavioPrefs.Save();
	}

	public static bool IsOnboardingEnabled()
	{
		// A missing preference defaults to 1, so onboarding counts as on until it is turned off.
		return CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OnboardingEnabled, 1) != 0;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (OnboardingDirector.IsOnboardingEnabled())
		{
			EnableOnboardingEventHandling();
		}
		else
		{
			// Disabling here makes Unity call OnDisable, which is harmless because the unsubscribe
			// step is guarded by _OnboardingEventHandlingEnabled.
			base.enabled = false;
		}
	}

	protected override void OnDisable()
	{
		DisableOnboardingEventHandling();
		base.OnDisable();
	}

	protected override void OnLoad()
	{
		Initialize();
	}

	private void Initialize()
	{
		base.OnLoad();
		uint vehicleConfigID = 14u;
		// Any stars earned for vehicle config 14 mark the boss as already beaten, which keeps the
		// results handler from replaying its scene.
		_HaveBeatCrashbotInTournament = (ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(vehicleConfigID) != 0u);
		SetOnboardingPhase();
		DAS.Info("OnboardingDirector.OnLoad", "Onboarding CURRENT PHASE : " + CurrentPhase.ToString());
	}

	private bool _OnboardingEventHandlingEnabled;

	protected void EnableOnboardingEventHandling()
	{
		// The flag stops a second subscription, which would make each handler run twice per
		// transition. The matching -= calls work because delegates built from the same method on
		// the same instance compare equal.
		if (!_OnboardingEventHandlingEnabled)
		{
			_OnboardingEventHandlingEnabled = true;
			DAS.Info("OnboardingDirector.Enable", string.Empty);
			EventManager.Instance.ViewController_DidTransitionIn += new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_EnterResultView);
			EventManager.Instance.ViewController_DidTransitionIn += new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_EnterVehicleSelect);
			EventManager.Instance.ViewController_DidTransitionIn += new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_EnterPlacePlusPush);
			EventManager.Instance.ViewController_DidTransitionIn += new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_BatteryCheck);
		}
	}

	protected void DisableOnboardingEventHandling()
	{
		if (_OnboardingEventHandlingEnabled)
		{
			_OnboardingEventHandlingEnabled = false;
			DAS.Info("OnboardingDirector.Disable", string.Empty);
			EventManager.Instance.ViewController_DidTransitionIn -= new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_EnterResultView);
			EventManager.Instance.ViewController_DidTransitionIn -= new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_EnterVehicleSelect);
			EventManager.Instance.ViewController_DidTransitionIn -= new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_EnterPlacePlusPush);
			EventManager.Instance.ViewController_DidTransitionIn -= new Action<Cyvavio.Core.UI.Navigation.ViewController>(Onboarding_BatteryCheck);
		}
	}

	public void SetOnboardingPhase()
	{
		// Resetting to FTUE first can raise OnPhaseChanged twice in one call, once for FTUE and
		// once for the final phase.
		CurrentPhase = OnboardingPhase.FTUE;
		GarageDataBlock = false;

		bool notLobbyHost = Context.Lobby.DoesLobbyExist && (Context.Lobby.LocalPlayer == null || !Context.Lobby.LocalPlayer.IsHost());
		uint rank = ApplicationServices.ProfileService.GetLocalProfile().GetRank();
		// Uses > rather than >=, so rank 5 still gets a mission-based phase while rank 6 ends
		// onboarding here.
		if (rank > FINAL_ONBOARDING_RANK || notLobbyHost)
		{
			CurrentPhase = OnboardingPhase.Complete;
			base.enabled = false;
			DAS.Info("OnboardingDirector", "Onboarding Complete, Over Rank 5");
			return;
		}
		int currentMission = 0;
		currentMission = ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
		DAS.Info("OnboardingDirector.SetOnboardingPhase", "Onboarding CURRENT MISSION : " + currentMission.ToString());
		// True when the Training_Module feature is off. Missions 0 to 2 then map to their own
		// tutorial phase; with the feature on they all map to TutorialComplete. For example, rank
		// 3 and mission 1 with the feature off give ShootingTutorial.
		bool drivingMissionComplete = (!ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Training_Module));
		switch (currentMission)
		{
		case 0:
			if (drivingMissionComplete)
			{
				CurrentPhase = OnboardingPhase.DrivingTutorial;
			}
			else
			{
				CurrentPhase = OnboardingPhase.TutorialComplete;
			}
			break;
		case 1:
			if (drivingMissionComplete)
			{
				CurrentPhase = OnboardingPhase.ShootingTutorial;
			}
			else
			{
				CurrentPhase = OnboardingPhase.TutorialComplete;
			}
			break;
		case 2:
			if (drivingMissionComplete)
			{
				CurrentPhase = OnboardingPhase.SupportTutorial;
			}
			else
			{
				CurrentPhase = OnboardingPhase.TutorialComplete;
			}
			break;
		case 3:
			CurrentPhase = OnboardingPhase.FirstBoss;
			break;
		// Any index other than 0 to 3, including 4 and above, ends onboarding and disables the
		// component.
		default:
			CurrentPhase = OnboardingPhase.Complete;
			base.enabled = false;
			break;
		}
		DAS.Info("OnboardingDirector.SetOnboardingPhase", "Onboarding CURRENT PHASE : " + CurrentPhase.ToString());
	}

	private void Onboarding_EnterVehicleSelect(Cyvavio.Core.UI.Navigation.ViewController vc)
	{
		if (!(vc is VehicleSelect_ViewController) || CurrentPhase == OnboardingPhase.Complete)
		{
			return;
		}
		// The scene name carries the commander situation, so "CrashBot" gives
		// "onboardingScene_VehicleSelect_CrashBot" and each situation plays its own scene once.
		string sceneName = "onboardingScene_VehicleSelect";
		string commanderSituation = SceneDirector.Instance.OverlayDirector.Situation_Commander_Current();
		sceneName = sceneName + "_" + commanderSituation;
		if (!_seenSceneSet.Contains(sceneName))
		{
			SceneDirector.Instance.OverlayDirector.StartNewScene(sceneName);
			_seenSceneSet.Add(sceneName);
		}
	}

	private void Onboarding_EnterPlacePlusPush(Cyvavio.Core.UI.Navigation.ViewController vc)
	{
		if (!(vc is PlacePlusPush_ViewController))
		{
			return;
		}
		// Only DrivingTutorial starts a scene on this screen; the other listed phases and any
		// unlisted ones do nothing.
		switch (CurrentPhase)
		{
		case OnboardingPhase.DrivingTutorial:
			SceneDirector.Instance.OverlayDirector.StartNewScene("onboardingScene_SetupCapsulePrompt");
			break;
		case OnboardingPhase.ShootingTutorial:
			break;
		case OnboardingPhase.SupportTutorial:
			break;
		case OnboardingPhase.FirstBoss:
			break;
		}
	}

	private void Onboarding_BatteryCheck(Cyvavio.Core.UI.Navigation.ViewController vc)
	{
		// Runs on either the chapter select screen or the chapter mission select screen.
		if (!(vc is ChapterSelectVC) && !(vc is ChapterMissionSelectVC))
		{
			return;
		}

		if (CurrentPhase != OnboardingPhase.Complete && BatteryCheck == true)
		{
			DAS.Event("onboarding.charge_prompt", CurrentPhase.ToString());
			BatteryCheck = false;
			SceneDirector.Instance.OverlayDirector.StartNewScene("onboardingScene_ChargeAccountPrompt");
		}
	}

	private void Onboarding_EnterResultView(Cyvavio.Core.UI.Navigation.ViewController vc)
	{
		// Acts only on the results screen of a tournament game while the Training_Module feature
		// is off.
		if (!(vc is Results_ViewController) || (!Context.Lobby.IsTournamentGame || ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Training_Module)))
		{
			return;
		}
		bool restrictedCarpoolVehicle = ApplicationServices.GameConfig.Match.LocalSlot.VehicleTypeID == Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK || ApplicationServices.GameConfig.Match.LocalSlot.VehicleTypeID == Cyvavio.Models.VehiclePool.MODEL_ID_SKULL;
		GamePlayerResultData result = ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.Result;
		// The event is logged whenever a restricted carpool vehicle finishes with result rank 0,
		// even when the commander check below skips the scene.
		if (restrictedCarpoolVehicle && result.Rank == 0)
		{
			DAS.Event("onboarding.results", "onboardingScene_GarageVisit_CrashBot_Player_Win");
			string commanderSituation = SceneDirector.Instance.OverlayDirector.Situation_Commander_Current();
			if (commanderSituation == "CrashBot" && !_HaveBeatCrashbotInTournament)
			{
				_HaveBeatCrashbotInTournament = true;
				string sceneName = "onboardingScene_GarageVisit_CrashBot_Player_Win";
				if (!_seenSceneSet.Contains(sceneName))
				{
					SceneDirector.Instance.OverlayDirector.StartNewScene(sceneName);
					_seenSceneSet.Add(sceneName);
				}
			}
		}
	}
}
