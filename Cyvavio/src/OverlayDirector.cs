/*
 * Runs narrative overlay scenes: each scene is an ordered list of overlays loaded from JSON into
 * Overlay_Data, and the director shows them one at a time. StartNewScene or EnqueueNewScene picks
 * a scene. CreateOverlayFromScene builds the view for the current index and can start a caster
 * voice line. SetNextOverlay advances that index, and it runs when a list view cell is selected or
 * when a matching voice line ends. When a scene runs out, the next queued scene starts; if none is
 * queued, the end events fire. Overlay_Data.ParseJson must fill the scene dictionary before any
 * scene lookup.
 */
using UnityEngine;
using Cyvavio.Core.Utilities;
using System;
using System.Collections.Generic;
using Cyvavio.UI;
using BaseStation;
using ExternalInterface = Cyvavio.DriveEngine.ExternalInterface;

// Stores all data for display and timing of narratives in a scene.

public class OverlayDirector : Cyvavio.BaseBehaviour
{

	/// <summary>
	/// Handlers receive the scene name; OnSceneEnd gets it by reverse lookup in Overlay_Data.
	/// </summary>
	public delegate void SceneEvent(string name);
	public SceneEvent OnSceneStart;
	public SceneEvent OnSceneEnd;

	/// <summary>
	/// Raised with OnSceneEnd only when a scene finishes and no queued scene follows, not when
	/// KillCurrentScene stops one.
	/// </summary>
	public event Action SceneEnded;

	/// <summary>
	/// Raised with the voice key built in CreateOverlayFromScene, the audio id followed by the
	/// overlay index.
	/// </summary>
	public event Action<string> voEnded;

	/// <summary>
	/// Position within the current scene's OverlayList, not an index of scenes; reset to 0 whenever
	/// a scene starts, ends or is dequeued.
	/// </summary>
	private int _currentSceneIndex;
	private Overlay_Data.OverlayScene? _CurrentScene = null;
	private Overlay_ViewController _CurrentOverlay = null;
	/// <summary>
	/// Scenes waiting behind the current one, consumed from the front by SetNextOverlay and emptied
	/// by StartNewScene and KillCurrentScene.
	/// </summary>
	private List<Overlay_Data.OverlayScene> _SceneQueue = new List<Overlay_Data.OverlayScene>();

	public Overlay_Data.OverlayScene? CurrentScene
	{
		get { return _CurrentScene; }
	}

	public Overlay_ViewController CurrentOverlay
	{
		get { return _CurrentOverlay; }
		set { _CurrentOverlay = value; }
	}
	/// <summary>
	/// Values are cast straight from the JSON "type" number, so the order here matters: 0 is
	/// FullScreen, 1 PartialTop, and so on up to 5 for AnnouncerBottom.
	/// </summary>
	public enum OverlayType
	{
		FullScreen,
		PartialTop,
		PartialBottom,
		GamePadTop,
		GamePadBottom,
		AnnouncerBottom,
	}

	protected override void OnLoad()
	{
		base.OnLoad();
		_CurrentOverlay = null;
		// Voice completions go out through EventManager, and EventManager's VO end and cell
		// selection events come back into VO_Ending and LVC_Selected, which advance the scene.
		voEnded += EventManager.Instance.Overlay_VO_Event_End;
		EventManager.Instance.Overlay_VO_Ended += VO_Ending;
		EventManager.Instance.ListViewCell_IsSelected += LVC_Selected;
	}

	/// <summary>
	/// Replaces whatever is running, and drops any queued scenes as well.
	/// </summary>
	public void StartNewScene(string sceneName)
	{
		Overlay_Data.OverlayScene? scene = Overlay_Data.GetScene(sceneName);

		if (!scene.HasValue)
		{
			DAS.Info("OverlayDirector.InvalidScene.not_found", "Invalid Scene not found in JSON : " + sceneName);
			return;
		}

		// Listeners hear the start even when the scene turns out to have no overlays.
		if (OnSceneStart != null)
		{
			OnSceneStart(sceneName);
		}
		DAS.Info("OverlayDirector.StartNewScene", sceneName);

		if (_CurrentScene.HasValue)
		{
			DAS.Info("OverlayDirector", "Current Scene Dismissed");
			_CurrentScene = null;
		}
		_SceneQueue.Clear();
		_CurrentScene = scene;
		_currentSceneIndex = 0;
		
		if (scene.HasValue && scene.Value.OverlayList.Count > 0)
		{
			// The previous scene's overlay is not dismissed here directly; CreateOverlay and
			// CreateSpecificOverlay dismiss it when they replace it.
			_CurrentOverlay = CreateOverlayFromScene(_CurrentScene.Value, _currentSceneIndex);
		}
		else
		{
			DAS.Warn("OverlayDirector.InvalidScene", "Invalid or Empty Scene Called : " + sceneName);
		}
	}

	/// <summary>
	/// With nothing playing, the scene starts at once; otherwise it is added to the back of the
	/// queue and plays when the current one runs out.
	/// </summary>
	public void EnqueueNewScene(string sceneName)
	{
		if (!_CurrentScene.HasValue)
		{
			StartNewScene(sceneName);
			return;
		}

		Overlay_Data.OverlayScene? scene = Overlay_Data.GetScene(sceneName);

		if (!scene.HasValue)
		{
			DAS.Warn("OverlayDirector.InvalidScene.not_found", "Invalid Scene not found in JSON : " + sceneName);
			return;
		}

		DAS.Info("OverlayDirector.EnqueueScene", sceneName);
		_SceneQueue.Add(scene.Value);
		return;

	}

	/// <summary>
	/// Stops a scene quietly: it dismisses the overlay and silences the caster, but raises no end
	/// events and sends no cutscene message. It does nothing when no scene is active.
	/// </summary>
	public void KillCurrentScene()
	{
		DAS.Debug("OverlayDirector.KillCurrentScene", string.Empty);
		if (_CurrentScene.HasValue)
		{
			if (_CurrentOverlay != null)
			{
				_CurrentOverlay.DismissSelf();
			}
			_SceneQueue.Clear();
			_CurrentScene = null;
			_currentSceneIndex = 0;

			Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(Cyvavio.DriveEngine.EmotionService.CharacterEmotionType.Caster, 0);
		}
	}


	/// <summary>
	/// Called by VO_Ending and LVC_Selected. Example: a scene of 3 overlays at index 2 moves to 3,
	/// which equals the count, so the scene ends.
	/// </summary>
	public void SetNextOverlay()
	{
		_currentSceneIndex++;
		// Any caster line still playing is cut before the next overlay or the scene end.
		Cyvavio.ApplicationServices.EmotionService.PostSilenceCharacterEvent(Cyvavio.DriveEngine.EmotionService.CharacterEmotionType.Caster, 0);
		if (!_CurrentScene.HasValue || !_CurrentScene.HasValue || (_CurrentScene.Value.OverlayList.Count <= _currentSceneIndex))
		{
			DAS.Info("OverlayDirector", "Scene ended");

			// Send a message that a cutscene has ended
			Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
			Cyvavio.DriveEngine.ExternalInterface.CutsceneEventFinished m_message = new Cyvavio.DriveEngine.ExternalInterface.CutsceneEventFinished(BaseStation.CutsceneResponseType.CutseneEventEnded, 0);
			message.cutsceneEventFinished = m_message;
			ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

			// A dequeued scene starts at index 0 and falls through to the display code below;
			// OnSceneEnd and SceneEnded are held back until the queue is empty.
			if (_SceneQueue.Count > 0)
			{
				_CurrentScene = _SceneQueue[0];
				_SceneQueue.RemoveAt(0);
				_currentSceneIndex = 0;
				DAS.Info("OverlayDirector", "Dequeuing next scene : " + _CurrentOverlay.name);
			}
			else
			{
				// The finished scene is kept so that its name can be looked up for OnSceneEnd
				// after the fields are cleared.
				Overlay_Data.OverlayScene? scene = _CurrentScene;
				_CurrentScene = null;
				_currentSceneIndex = 0;
				
				if (_CurrentOverlay != null)
				{
					DAS.Info("OverlayDirector", "Current Overlay Dismissed : " + _CurrentOverlay.name);
					_CurrentOverlay.DismissSelf();
				}

				if (OnSceneEnd != null)
				{
					OnSceneEnd(Overlay_Data.GetSceneNameFromOverlayScene(scene));
				}

				if (SceneEnded != null)
				{
					SceneEnded();
				}
				return;
			}
		}

		// The skippable flag of the outgoing overlay is copied to the new one, so a scene made
		// skippable by SetSkippable stays skippable across its overlays.
		bool isSkippable = false;
		if (_CurrentOverlay != null)
		{
			isSkippable = _CurrentOverlay.SkippableScene;
		}

		DAS.Info("OverlayDirector", "Displaying Overlay " + _CurrentOverlay.name + " [" + _currentSceneIndex + "]");
		_CurrentOverlay = CreateOverlayFromScene(_CurrentScene.Value, _currentSceneIndex);
		_CurrentOverlay.SkippableScene = isSkippable;
		
	}

	/// <summary>
	/// Starts the overlay's voice line if it has one, then builds the view, either through a named
	/// prefab or through a stock layout chosen by type.
	/// </summary>
	public Overlay_ViewController CreateOverlayFromScene(Overlay_Data.OverlayScene scene, int overlayIndex)
	{
		Overlay_Data.Overlay overlayData = scene.OverlayList[overlayIndex];
		DAS.Info("OverlayDirector", "Creating Overlay from Scene");
		
		if (overlayData.audioId != string.Empty)
		{
			Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent overlay = Cyvavio.ApplicationServices.EmotionService.GetOverlayEmotionEvent(overlayData.audioId);
			// Ids with no known emotion event only log a warning, and the overlay is still shown
			// without sound.
			if (Cyvavio.DriveEngine.EmotionService.CasterEmotionEvent.InvalidEvent != overlay)
			{
				Cyvavio.DriveEngine.EmotionService.EmotionSituation[] situationTags = null;

				// Each group and state pair from the scene's "situation" object becomes an audio
				// switch tag sent with the event; with no pairs, null is passed.
				int count = scene.EmotionSituationList.Count;
				if (0 < count)
				{
					situationTags = new Cyvavio.DriveEngine.EmotionService.EmotionSituation[count];					
					for (int i = 0; i < count; i++)
					{
						Overlay_Data.OverlayEmotionSituation situation = scene.EmotionSituationList[i];
						Cyvavio.DriveEngine.EmotionService.EmotionSituation tag = new Cyvavio.DriveEngine.EmotionService.EmotionSituation(Cyvavio.DriveEngine.EmotionService.EmotionSituationType.AudioSwitchState, situation.GroupName, situation.StateName);
						situationTags[i] = tag;
					}
				}
				
				// The key uses the director's current index, so the same audio id at two positions
				// gives different keys, for example id "X" at index 2 gives "X2". VO_Ending
				// rebuilds this key to check that a finished line belongs to the overlay on
				// screen.
				string audioKey = overlayData.audioId + _currentSceneIndex.ToString();
				Cyvavio.ApplicationServices.EmotionService.PostCasterEmotionEvent(overlay, true, situationTags, () =>
				{
					DAS.Debug("OverlayDirector.VOEventEnded", "Overlay : " + overlayData.name + " VO ID: " + audioKey);
					if (voEnded != null)
					{
						voEnded(audioKey);
					}
				});
			}
			else
			{
				DAS.Warn("OverlayDirector.CreateOverlayFromScene.InvalidVOEvent", "Invalid VO Event : " + overlayData.audioId);
			}
		}
		
		// Named prefabs skip the stock layout and the commander portrait lookup.
		if (overlayData.specificPrefab)
		{
			return CreateSpecificOverlay(overlayData);
		}
		
		string overlayText = Localization.Get(overlayData.text);
		Overlay_ViewController currentOverlay = CreateOverlay(overlayText, CommanderType.GetCommanderTypeFromCommanderString(overlayData.characterSprite).TorsoLargeImageResourceKey, CommanderType.GetCommanderTypeFromCommanderString(overlayData.characterSprite).TorsoLargePlaceholderResourceKey, overlayData.type);
		currentOverlay.name = overlayData.name;
		// A duration of 0 or less means no timer, so the overlay stays up until a button, cell or
		// voice line dismisses it.
		if (overlayData.duration > 0)
		{
			currentOverlay.TimedDismissal(overlayData.duration);
		}
		if (overlayData.nextButton)
		{
			currentOverlay.ButtonDismissal();
		}
		else
		{
			currentOverlay.NextButton.gameObject.SetActive(false);
		}

		// These flags are read by LVC_Selected and VO_Ending to decide whether that event may
		// advance the scene.
		currentOverlay.DismissByCell = overlayData.dismissByCell;
		currentOverlay.DismissByVO = overlayData.dismissByVO;
		currentOverlay.audioID = overlayData.audioId;

		return currentOverlay;
	}

	//CreateOverlay creates the overlay instance and begins display and timing functions.
	//===================================================================================================================
	public Overlay_ViewController CreateOverlay(string overlayText, string characterImageKey, string characterPlaceholderKey, OverlayType overlayType)
	{
        // Only one overlay is kept at a time, so any overlay already showing is dismissed before
        // the new one is made.
        if (_CurrentOverlay != null)
        {
            DAS.Debug("OnboardingDirector.CreateOverlay", "Overlay text = \"" + overlayText + "\" replacing _CurrentOverlay = " + _CurrentOverlay.name);
			_CurrentOverlay.DismissSelf();
        }

        GameObject newGameObj;
		switch (overlayType)
		{
			case OverlayType.FullScreen:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("FullScreenOverlay_VC_OD");
				break;
			case OverlayType.PartialBottom:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("PartialBottomOverlay_VC_OD");
				break;
			case OverlayType.PartialTop:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("PartialTopOverlay_VC_OD");
				break;
			case OverlayType.AnnouncerBottom:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("AnnouncerBottomOverlay_VC_OD");
				break;
			case OverlayType.GamePadTop:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("GamepadTopOverlay_VC_OD");
				break;
			case OverlayType.GamePadBottom:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("GamepadBottomOverlay_VC_OD");
				break;
			// Values outside the enum, for example a JSON type of 9, fall back to the full screen
			// prefab.
			default:
				newGameObj = PrefabLoader.Instance.InstantiatePrefab("FullScreenOverlay_VC_OD");
				break;
		}

        var newOverlayViewController = newGameObj.GetComponent<Overlay_ViewController>();
		newOverlayViewController.OverlaySetup(overlayText, characterImageKey, characterPlaceholderKey);
		// The new view becomes the scene director's overlay layer before it is activated.
		SceneDirector.Instance.OverlayViewLayer = newOverlayViewController.View;
		_CurrentOverlay = newOverlayViewController;
		_CurrentOverlay.gameObject.SetActive(true);

		return newOverlayViewController;
	}

	public Overlay_ViewController CreateSpecificOverlay(Overlay_Data.Overlay data)
	{
		// For named prefabs, the overlay's name doubles as the prefab resource to load.
		string prefab = data.name;

		// Overlays with no localization key get null text rather than looking up an empty key.
		string overlayText = null;
		if (data.text != string.Empty)
		{
			overlayText = Localization.Get(data.text);
		}

        if (_CurrentOverlay != null)
        {
            DAS.Warn("OnboardingDirector.CreateSpecificOverlay", "Overlay " + data.name + " issue: _CurrentOverlay is currrently occupied by," + _CurrentOverlay.name);
			_CurrentOverlay.DismissSelf();
        }

		GameObject newGameObj = PrefabLoader.Instance.InstantiatePrefab(prefab);
		var overlayController = newGameObj.GetComponent<Overlay_ViewController>();

		// A prefab without the controller is destroyed and null is returned; by this point any
		// earlier overlay has already been dismissed.
		if (overlayController == null)
		{
			DAS.Warn("OverlayDirector", "Specified prefab has no Overlay_ViewController, Don't do this.");
			GameObject.Destroy(newGameObj);
			return null;
		}
		
		// Without a sprite string, null image keys are passed instead of looking up a commander.
		if (data.characterSprite != string.Empty)
		{
			overlayController.OverlaySetup(overlayText, CommanderType.GetCommanderTypeFromCommanderString(data.characterSprite).TorsoLargeImageResourceKey, CommanderType.GetCommanderTypeFromCommanderString(data.characterSprite).TorsoLargePlaceholderResourceKey);
		}
		else
		{
			overlayController.OverlaySetup(overlayText, null, null);
		}
				
		if (data.nextButton)
		{
			overlayController.ButtonDismissal();
		}
		else
		{
			overlayController.NextButton.gameObject.SetActive(false);
		}

		if (data.duration > 0)
		{
			overlayController.TimedDismissal(data.duration);
		}
		overlayController.audioID = data.audioId;
		overlayController.DismissByCell = data.dismissByCell;
		overlayController.DismissByVO = data.dismissByVO;
		overlayController.name = prefab;

		SceneDirector.Instance.OverlayViewLayer = overlayController.View;
		_CurrentOverlay = overlayController;
		_CurrentOverlay.gameObject.SetActive(true);
		return overlayController;
	}

	/// <summary>
	/// Ignored unless the current overlay is set to be dismissed by voice. Example: a "done" event
	/// for key "X1" advances the scene only while the overlay with audio id "X" is at index 1.
	/// </summary>
	private void VO_Ending(string source)
	{
		if (_CurrentOverlay == null || !(_CurrentOverlay.DismissByVO))
		{
			return;
		}

		if (!(_CurrentOverlay.audioID + _currentSceneIndex.ToString()).Equals(source))
		{
			DAS.Debug("OverlayDirector", "VO Event :" + source + " is not related to : " + _CurrentOverlay.audioID + _currentSceneIndex.ToString());
			return;
		}

		DAS.Debug("OverlayDirector.VO_Ending", "Dismiss By VO Event " + _CurrentOverlay.audioID + _currentSceneIndex.ToString() + " for : " + _CurrentOverlay.name);
		
		SetNextOverlay();
	}



	/// <summary>
	/// The cell name is not checked, so any cell selection advances an overlay that is set to be
	/// dismissed by a cell.
	/// </summary>
	private void LVC_Selected(string listViewCellName)
	{
		if (_CurrentOverlay == null || !(_CurrentOverlay.DismissByCell))
		{
			return;
		}

		DAS.Debug("OverlayDirector.LVC_Selected", "Dismiss by List View Cell Overlay : " + _CurrentOverlay.name);
		SetNextOverlay();
	}
	//============ data access


	public string NextCommanderUnlockScene()
	{
		if (CampaignData.CurrentCampaign == null || Cyvavio.ApplicationServices.ProfileService.GetLocalProfile() == null)
		{
			return string.Empty;
		}

		int nextMissionIndex = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
		MissionData nextMission = CampaignData.CurrentCampaign.GetMissionWithIndex(nextMissionIndex);
		return nextMission.cutsceneId;

	}
	/// <summary>
	/// Same lookup as NextCommanderUnlockScene, but returns that mission's commander name.
	/// </summary>
	public string Situation_Commander_Next()
	{
		if (CampaignData.CurrentCampaign == null || Cyvavio.ApplicationServices.ProfileService.GetLocalProfile() == null)
		{
			return string.Empty;
		}

		int nextMissionIndex = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
		MissionData nextMission = CampaignData.CurrentCampaign.GetMissionWithIndex(nextMissionIndex);
		return nextMission.Commander.Name;
	}

	public string Situation_MissionId_Next()
	{
		if (CampaignData.CurrentCampaign == null || Cyvavio.ApplicationServices.ProfileService.GetLocalProfile() == null)
		{
			return string.Empty;
		}

		int nextMissionIndex = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionIndex;
		MissionData nextMission = CampaignData.CurrentCampaign.GetMissionWithIndex(nextMissionIndex);
		return nextMission.MissionId;
	}

	/// <summary>
	/// Reads from the current lobby; returns empty when the lobby, its mission or the commander is
	/// missing.
	/// </summary>
	public string Situation_Commander_Current()
	{
		if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData == null || Cyvavio.ApplicationServices.GameService.CurrentLobbyData.CurrentMission == null || Cyvavio.ApplicationServices.GameService.CurrentLobbyData.CurrentMission.Commander == null)
		{
			return string.Empty;
		}

		return Cyvavio.ApplicationServices.GameService.CurrentLobbyData.CurrentMission.Commander.Name;
	}

	public string Situation_Vehicle()
	{
		// Returns empty when the lobby, the local player or the vehicle is missing.
		if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData == null || Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LocalPlayer == null || Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.Vehicle == null)
		{
			return string.Empty;
		}

		return Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.Vehicle.Name;
	}

	public string Situation_GameMode()
	{
		if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData == null || Cyvavio.ApplicationServices.GameService.CurrentLobbyData.CurrentMission == null)
		{
			return string.Empty;
		}
		
		return Cyvavio.ApplicationServices.GameService.CurrentLobbyData.CurrentMission.GameType.Name;
	}

	public string Situation_Results()
	{
		if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData == null || Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LocalPlayer == null)
		{
			return string.Empty;
		}

		// Rank 0 counts as a win, and every other rank counts as a loss.
		if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LocalPlayer.Result.Rank == 0)
		{
			return "Player_Win";
		}
		return "Player_Lose";
	}

	public void SaveSeenScene(string SceneName)
	{
		CampaignData.CutscenesDisplayed.Add(SceneName);
	}

	public bool SceneSeenBefore(string SceneName)
	{
		return CampaignData.CutscenesDisplayed.Contains(SceneName);
	}

	/// <summary>
	/// Only affects the overlay on screen; SetNextOverlay then carries the flag to the scene's
	/// later overlays.
	/// </summary>
	public void SetSkippable()
	{
		if (_CurrentOverlay != null)
		{
			_CurrentOverlay.SkippableScene = true;
		}
	}
}

public static class Overlay_Data
{
	/// <summary>
	/// One audio switch group and state pair, taken from a scene's "situation" object.
	/// </summary>
	public struct OverlayEmotionSituation
	{
		public readonly string GroupName;
		public readonly string StateName;

		public OverlayEmotionSituation( string groupName, string stateName)
		{
			GroupName = groupName;
			StateName = stateName;
		}

	}
	//Overlay is the struct to hold onto the data required for the overlay vo and text
	//------------------------------------------------------------------------------
	public struct Overlay
	{
		public readonly bool specificPrefab;
		public readonly string name;
		public readonly string text;
		public readonly string characterSprite;
		public readonly OverlayDirector.OverlayType type;
		public readonly float duration;
		public readonly bool nextButton;
		public readonly string audioId;
		public readonly bool dismissByCell;
		public readonly bool dismissByVO;

		public Overlay(bool prefab, string n, string txt, string sprt, OverlayDirector.OverlayType oType, float dur, bool nxtButton, string voId, bool cellDiss, bool voDiss)
		{
			specificPrefab = prefab;
			name = n;
			text = txt;
			characterSprite = sprt;
			type = oType;
			duration = dur;
			nextButton = nxtButton;
			audioId = voId;
			dismissByCell = cellDiss;
			dismissByVO = voDiss;
		}

	}
	//OverlayList is an overlay list handler that holds a list of overlays
	//------------------------------------------------------------
	public struct OverlayScene
	{
		public readonly List<OverlayEmotionSituation> EmotionSituationList;
		public readonly List<Overlay> OverlayList;

		public OverlayScene(List<OverlayEmotionSituation> emotionSituationList, List<Overlay> overlayList)
		{
			EmotionSituationList = emotionSituationList;
			OverlayList = overlayList;
		}
	}

	/// <summary>
	/// Filled and replaced only by ParseJson; lookups before that call have no dictionary to
	/// search.
	/// </summary>
	public static Dictionary<string, OverlayScene> scenes;

	//GetScene sets up an entire overlay scene from the json data loaded previously 
	//------------------------------------------------------------------------
	public static OverlayScene? GetScene(string sceneName)
	{
		DAS.Info("Overlay_Data", "Getting Scene : " + sceneName);
		OverlayScene s;

		if (scenes.TryGetValue(sceneName, out s))
		{
			return s;
		}
		DAS.Info("Overlay_Data", sceneName + " could not be found in Scene IDs.");

		return null;
	}

	/// <summary>
	/// The struct's default equality compares its list fields by reference, so only the scene built
	/// by ParseJson, or a copy of it, matches. Returns empty for null or for a scene that is not
	/// found.
	/// </summary>
	public static string GetSceneNameFromOverlayScene(OverlayScene? scene)
	{
		if (scene.HasValue)
		{
			foreach (KeyValuePair<string, OverlayScene> pair in scenes)
			{
				if (pair.Value.Equals(scene.Value))
				{
					return pair.Key;
				}
			}
		}
		return string.Empty;
	}

	//ParseJson loads the json data into the Overlay_Data Dictionary
	//----------------------
	public static Dictionary<string, OverlayScene> ParseJson(JSONObject json)
	{

		// Each call throws away previously loaded scenes; input that is not an array leaves the
		// dictionary empty.
		scenes = new Dictionary<string, OverlayScene>();
		if (json.IsArray)
		{
			foreach (JSONObject jsonObj in json.list)
			{
				List<Overlay> loadedList = new List<Overlay>();
				JSONObject jsonOverlays = jsonObj.GetField("overlays");
				// When "overlays" is not an array, the scene is stored with an empty list, and
				// StartNewScene then warns that it is empty.
				if (jsonOverlays.IsArray)
				{
					DAS.Info("Overlay_Data", "Loading Overlay from scene " + jsonObj.GetField("id"));
					foreach (JSONObject overlayObj in jsonOverlays.list)
					{
						//extract a bool that tells whether or not to use a unique prefab
						bool prfb = false;
						if (overlayObj.HasField("prefab"))
						{
							prfb = overlayObj.GetField("prefab").b;
						}

						//make the overlayName if the overlay needs a custom background from the overlay_viewcontroller
						string oName = string.Empty;
						if (overlayObj.HasField("name"))
						{
							oName = overlayObj.GetField("name").str;
						}

						//extract the overlay text
						string txt = string.Empty;
						if (overlayObj.HasField("text_localized"))
						{
							txt = overlayObj.GetField("text_localized").str;
						}

						//extract the character sprite location
						string sprt = string.Empty;
						if (overlayObj.HasField("sprite"))
						{
							sprt = overlayObj.GetField("sprite").str;
						}

						//extract the overlay's type
						OverlayDirector.OverlayType type = OverlayDirector.OverlayType.FullScreen;
						if (overlayObj.HasField("type"))
						{
							// JSON numbers are truncated to an int before the cast, so 2.7 becomes
							// 2, PartialBottom.
							type = (OverlayDirector.OverlayType)(int)overlayObj.GetField("type").n;
						}

						//extract the duration of the overlay, as to how long it will be on screen
						float dur = 0.0f;
						if (overlayObj.HasField("duration"))
						{
							dur = overlayObj.GetField("duration").n;
						}

						//extract the bool that signifies that a next button should show up for the overlay
						bool nb = false;
						if (overlayObj.HasField("nextButton"))
						{
							nb = overlayObj.GetField("nextButton").b;
						}
						bool cellDismiss = false;
						if (overlayObj.HasField("cellDiss"))
						{
							cellDismiss = overlayObj.GetField("cellDiss").b;
						}
						bool votDismiss = false;
						if (overlayObj.HasField("voDiss"))
						{
							votDismiss = overlayObj.GetField("voDiss").b;
						}

						//extract the audio id
						string aid = string.Empty;
						if (overlayObj.HasField("vo_event"))
						{
							aid = overlayObj.GetField("vo_event").str;
						}

						//use the extracts to make the new overlay and then add it to the list to be added to the scene
						Overlay ov = new Overlay(prfb, oName, txt, sprt, type, dur, nb, aid, cellDismiss, votDismiss);
						loadedList.Add(ov);

					}
				}

				List<OverlayEmotionSituation> situationList = new List<OverlayEmotionSituation>();

				if (jsonObj.HasField("situation"))
				{
					JSONObject situationJson = jsonObj.GetField("situation");

					// Each key and value of the object becomes one group and state pair, in the
					// order the dictionary enumerates them.
					Dictionary<string, string> situationDictionary = situationJson.ToDictionary();

					foreach (KeyValuePair<string, string> keyValuePair in situationDictionary)
					{
						OverlayEmotionSituation situation = new OverlayEmotionSituation(keyValuePair.Key, keyValuePair.Value);
						situationList.Add(situation);
					}
				}

				//get the scene id and add the overlay list at the end line to the dictionary
				if (jsonObj.HasField("id"))
				{
					OverlayScene scene = new OverlayScene(situationList, loadedList);
					scenes.Add(jsonObj.GetField("id").str, scene);
				}
			}
		}
		return scenes;
	}
}
