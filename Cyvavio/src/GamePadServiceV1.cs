/*
 * Puts the game service and the local player's gamepad behind one adapter. Commands such as
 * throttle, steering, bay actions, pause, resume and quit go to the current local gamepad. Game
 * start, lobby data, the gamepad table and lobby removal go straight to GameService. The Add and
 * Remove methods attach or detach caller handlers on GameService events or on the local gamepad's
 * events, with no bookkeeping in between. Each gamepad-bound call looks up
 * GameService.LocalGamepad again, so it acts on whichever gamepad is local at that moment, and it
 * throws if there is none.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using BaseStation;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;


/// <summary>
/// Game pad service v1.
/// </summary>
public class GamePadServiceV1 : GamePadServiceAdapter
{

    public GamePadServiceV1()
    {

    }

    /// <summary>
    /// This goes through GameService rather than the local gamepad, so unlike the Send methods
    /// below it works when no local gamepad exists.
    /// </summary>
    public void StartGame()
    {
        GameService.SendStartGame();
    }

    /// <summary>
    /// Sends the quit request
    /// </summary>
    public void SendQuit()
    {
        GetLocalGamepad().SendQuit();
    }

    /// <summary>
    /// Like the other Send methods, this dereferences the local gamepad directly. With no local
    /// gamepad it throws NullReferenceException, so callers check HasLocalGamepad first.
    /// </summary>
    public void SendPause()
    {
        GetLocalGamepad().SendPause();
    }

    public void SendResume()
    {
        GetLocalGamepad().SendResume();
    }

    /// <summary>
    /// The value is forwarded unchanged, with no clamping or range check here, so any range rule
    /// must come from the gamepad side.
    /// </summary>
    public void SendThrottle(float value)
    {
        GetLocalGamepad().SendThrottle(value);
    }

    public void SendSteering(float value)
    {
        GetLocalGamepad().SendSteering(value);
    }

    /// <summary>
    /// Both the bay type and the action are passed through as given; this class does not validate
    /// bayType.
    /// </summary>
    public void SendBayAction(uint bayType, BayAction action)
    {
        GetLocalGamepad().SendBayAction(bayType, action);
    }

    /// <summary>
    /// Gets the current lobby data from the game service.
    /// </summary>
    public GameLobbyData GetCurrentLobbyData()
    {
        return GameService.CurrentLobbyData;
    }

    /// <summary>
    /// Returns whatever GameService.Gamepads holds at call time, keyed by a byte id; nothing is
    /// cached in this class.
    /// </summary>
    public Dictionary<byte, Gamepad> GetGamepads()
    {
        return GameService.Gamepads;
    }

    /// <summary>
    /// This is read from GameService on every call, so every forwarding method follows a change of
    /// local gamepad. The result can be null, which is what HasLocalGamepad tests for.
    /// </summary>
    public Gamepad GetLocalGamepad()
    {
        return GameService.LocalGamepad;
    }

    public bool HasLocalGamepad()
    {
        // This is the guard to use before any gamepad Send, Add or Remove call, because it
        // compares with null instead of dereferencing.
        return GetLocalGamepad() != null;
    }

    public void RemoveAllLobbies()
    {
        GameService.RemoveAllLobbies();
    }

    #region GameService Actions
    /// <summary>
    /// Lobby events live on GameService, so these two subscriptions work even before a local
    /// gamepad exists.
    /// </summary>
    public void AddGameLobbyDataUpdated(Action action)
    {
        GameService.OnGameLobbyDataUpdated += action;
    }

    public void AddLobbyFailedEvent(Action action)
    {
        GameService.OnLobbyFailedEvent += action;
    }
    #endregion GameService Actions

    #region Gamepad Actions
    /// <summary>
    /// Each gamepad subscription attaches the handler to the gamepad object that is local right
    /// now. If GameService later reports another local gamepad, the handler stays on the old
    /// object, and the matching Remove call targets the new one. Adding the same delegate twice
    /// makes it run twice per event.
    /// </summary>
    public void AddEnergyUpdateEvent(Action action)
    {
        GetLocalGamepad().OnEnergyUpdateEvent += action;
    }

    public void AddDisabledEvent(Action action)
    {
        GetLocalGamepad().OnDisabledEvent += action;
    }

    public void AddItemUpdateEvent(Action<GamepadBay> action)
    {
        GetLocalGamepad().OnItemUpdateEvent += action;
    }

    public void AddItemSwitchEvent(Action action)
    {
        GetLocalGamepad().OnItemSwitchEvent += action;
    }

    public void AddItemListEvent(Action action)
    {
        GetLocalGamepad().OnItemListEvent += action;
    }

    public void AddBayUpdateEvent(Action action)
    {
        GetLocalGamepad().OnBayUpdateEvent += action;
    }

    public void AddGamePadUpdateEvent(Action action)
    {
        GetLocalGamepad().OnGamePadUpdateEvent += action;
    }

    public void AddThrottleEnabledEvent(Action action)
    {
        GetLocalGamepad().OnThrottleEnabledEvent += action;
    }

    public void AddThrottleUpdateEvent(Action action)
    {
        GetLocalGamepad().OnThrottleUpdateEvent += action;
    }

    public void AddSetUIThrottleEvent(Action<float> action)
    {
        GetLocalGamepad().OnSetUIThrottleEvent += action;
    }

    public void AddResultsEvent(Action action)
    {
        GetLocalGamepad().OnResultsEvent += action;
    }

    public void AddDelocalizedEvent(Action action)
    {
        GetLocalGamepad().OnDelocalizedEvent += action;
    }

    public void AddLowBatteryEvent(Action<byte, bool> action)
    {
        GetLocalGamepad().OnLowBatteryEvent += action;
    }

    public void AddGamePauseEvent(Action action)
    {
        GetLocalGamepad().OnGamePauseEvent += action;
    }

    public void AddGameResumeEvent(Action action)
    {
        GetLocalGamepad().OnGameResumeEvent += action;
    }

    public void AddGameEndEvent(Action action)
    {
        GetLocalGamepad().OnGameEndEvent += action;
    }

    public void AddCountdownRequested(Action<byte> action)
    {
        GetLocalGamepad().OnCountdownRequested += action;
    }

    public void AddPlayersReadyForCountdownEvent(Action<byte[]> action)
    {
        GetLocalGamepad().OnPlayersReadyForCountdownEvent += action;
    }

    public void AddStartCountdownSequenceEvent(Action action)
    {
        GetLocalGamepad().OnStartCountdownSequenceEvent += action;
    }

    public void AddTimeTrialIntermission(Action<byte> action)
    {
        GetLocalGamepad().OnTimeTrialIntermission += action;
    }

    public void AddCutsceneBeginEvent(Action<CutsceneEvent> action)
    {
        GetLocalGamepad().OnCutsceneBeginEvent += action;
    }

    public void AddCutsceneEndEvent(Action<CutsceneEvent> action)
    {
        GetLocalGamepad().OnCutsceneEndEvent += action;
    }

    public void AddCrashCoursePhaseSuccessEvent(Action<bool> action)
    {
        GetLocalGamepad().OnCrashCoursePhaseSuccessEvent += action;
    }

    public void AddCrashCourseReminderEvent(Action action)
    {
        GetLocalGamepad().OnCrashCourseReminderEvent += action;
    }

    public void AddRumbleEvent(Action action)
    {
        GetLocalGamepad().OnRumbleEvent += action;
    }

	public void AddTimeLeftUpdated(Action<int, bool> action)
	{
		GetLocalGamepad().OnTimeLeftUpdated += action;
	}

    public void AddRageModeMeterUpdate(Action action)
    {
        GetLocalGamepad().OnRageModeMeterUpdate += action;
    }

    public void AddRageModeKillCountUpdate(Action action)
    {
        GetLocalGamepad().OnRageModeKillCountUpdate += action;
    }

    public void AddRageModeItemControlUpdate(Action action)
    {
        GetLocalGamepad().OnRageModeItemControlUpdate += action;
    }

    public void AddScoreUpdate(Action action)
    {
        GetLocalGamepad().OnScoreUpdateEvent += action;
    }

    public void AddRankUpdate(Action action)
    {
        GetLocalGamepad().OnRankUpdateEvent += action;
    }

    /// <summary>
    /// The takeover handler receives two bytes and a float, and it is hooked to the gamepad's
    /// OnPlayerTakeover event.
    /// </summary>
    public void AddTakeoverInitiated(Action<byte, byte, float> action)
    {
        GetLocalGamepad().OnPlayerTakeover += action;
    }

    /// <summary>
    /// This subscribes to the gamepad's OnTakeoverSlowdownDone event. The method name and the event
    /// name differ, so search by the event name when tracing who raises it.
    /// </summary>
    public void AddTakeoverInterstitialCompleted(Action action)
    {
        GetLocalGamepad().OnTakeoverSlowdownDone += action;
    }
    #endregion Gamepad Actions

    #region RemoveEventHandlers

    private Action _OnGameLobbyDataUpdated;

    private Action _OnLobbyFailedEvent;

    private Action OnPlayerTakeover;
    /// <summary>
    /// Removal uses C# delegate equality, so pass the same delegate instance that was added; a
    /// newly written lambda never matches. Removing a handler that was never added leaves the event
    /// unchanged. If a delegate was added twice, one removal takes off only its last occurrence.
    /// </summary>
    public void RemoveGameLobbyDataUpdated(Action action)
    {
        GameService.OnGameLobbyDataUpdated -= action;
    }

    public void RemoveLobbyFailedEvent(Action action)
    {
        GameService.OnLobbyFailedEvent -= action;
    }

    /// <summary>
    /// Gamepad removals must reach the same gamepad object that was local when the handler was
    /// added. They throw NullReferenceException if no local gamepad exists.
    /// </summary>
    public void RemoveEnergyUpdateEvent(Action action)
    {
        GetLocalGamepad().OnEnergyUpdateEvent -= action;
    }

    public void RemoveDisabledEvent(Action action)
    {
        GetLocalGamepad().OnDisabledEvent -= action;
    }

    public void RemoveItemUpdateEvent(Action<GamepadBay> action)
    {
        GetLocalGamepad().OnItemUpdateEvent -= action;
    }

    public void RemoveItemSwitchEvent(Action action)
    {
        GetLocalGamepad().OnItemSwitchEvent -= action;
    }

    public void RemoveItemListEvent(Action action)
    {
        GetLocalGamepad().OnItemListEvent -= action;
    }

    public void RemoveBayUpdateEvent(Action action)
    {
        GetLocalGamepad().OnBayUpdateEvent -= action;
    }

    public void RemoveGamePadUpdateEvent(Action action)
    {
        GetLocalGamepad().OnGamePadUpdateEvent -= action;
    }

    public void RemoveThrottleEnabledEvent(Action action)
    {
        GetLocalGamepad().OnThrottleEnabledEvent -= action;
    }

    public void RemoveThrottleUpdateEvent(Action action)
    {
        GetLocalGamepad().OnThrottleUpdateEvent -= action;
    }

    public void RemoveSetUIThrottleEvent(Action<float> action)
    {
        GetLocalGamepad().OnSetUIThrottleEvent -= action;
    }

    public void RemoveResultsEvent(Action action)
    {
        GetLocalGamepad().OnResultsEvent -= action;
    }

    public void RemoveDelocalizedEvent(Action action)
    {
        GetLocalGamepad().OnDelocalizedEvent -= action;
    }

    public void RemoveLowBatteryEvent(Action<byte, bool> action)
    {
        GetLocalGamepad().OnLowBatteryEvent -= action;
    }

    public void RemoveGamePauseEvent(Action action)
    {
        GetLocalGamepad().OnGamePauseEvent -= action;
    }

    public void RemoveGameResumeEvent(Action action)
    {
        GetLocalGamepad().OnGameResumeEvent -= action;
    }

    public void RemoveGameEndEvent(Action action)
    {
        GetLocalGamepad().OnGameEndEvent -= action;
    }

    public void RemoveCountdownRequested(Action<byte> action)
    {
        GetLocalGamepad().OnCountdownRequested -= action;
    }

    public void RemoveTimeTrialIntermission(Action<byte> action)
    {
        GetLocalGamepad().OnTimeTrialIntermission -= action;
    }

    public void RemoveCutsceneBeginEvent(Action<CutsceneEvent> action)
    {
        GetLocalGamepad().OnCutsceneBeginEvent -= action;
    }

    public void RemoveCutsceneEndEvent(Action<CutsceneEvent> action)
    {
        GetLocalGamepad().OnCutsceneEndEvent -= action;
    }

    public void RemoveCrashCoursePhaseSuccessEvent(Action<bool> action)
    {
        GetLocalGamepad().OnCrashCoursePhaseSuccessEvent -= action;
    }

    public void RemoveCrashCourseReminderEvent(Action action)
    {
        GetLocalGamepad().OnCrashCourseReminderEvent -= action;
    }

    public void RemoveRumbleEvent(Action action)
    {
        GetLocalGamepad().OnRumbleEvent -= action;
    }

	public void RemoveTimeLeftUpdated(Action<int, bool> action)
	{
		GetLocalGamepad().OnTimeLeftUpdated -= action;
	}

    public void RemoveRageModeMeterUpdate(Action action)
    {
        GetLocalGamepad().OnRageModeMeterUpdate -= action;
    }

    public void RemoveRageModeKillCountUpdate(Action action)
    {
        GetLocalGamepad().OnRageModeKillCountUpdate -= action;
    }

    public void RemoveRageModeItemControlUpdate(Action action)
    {
        GetLocalGamepad().OnRageModeItemControlUpdate -= action;
    }

    public void RemoveScoreUpdate(Action action)
    {
        GetLocalGamepad().OnScoreUpdateEvent -= action;
    }

    public void RemoveRankUpdate(Action action)
    {
        GetLocalGamepad().OnRankUpdateEvent -= action;
    }

    /// <summary>
    /// This pairs with AddTakeoverInitiated and unsubscribes from OnPlayerTakeover, not from an
    /// event named after the method.
    /// </summary>
    public void RemoveTakeoverInitiated(Action<byte, byte, float> action)
    {
        GetLocalGamepad().OnPlayerTakeover -= action;
    }

    public void RemoveTakeoverInterstitialCompleted(Action action)
    {
        GetLocalGamepad().OnTakeoverSlowdownDone -= action;
    }

    /// <summary>
    /// These two countdown removals sit at the end of the region but pair with
    /// AddPlayersReadyForCountdownEvent and AddStartCountdownSequenceEvent.
    /// </summary>
    public void RemovePlayersReadyForCountdownEvent(Action<byte[]> action)
    {
        GetLocalGamepad().OnPlayersReadyForCountdownEvent -= action;
    }

    public void RemoveStartCountdownSequenceEvent(Action action)
    {
        GetLocalGamepad().OnStartCountdownSequenceEvent -= action;
    }
    #endregion RemoveEventHandlers
}
