/*
 * Declares what a gamepad screen uses to read lobby and gamepad state and to listen for game
 * events, without knowing how those events are raised. A few queries come first: the current
 * lobby, the gamepads in a byte-keyed dictionary, and the local gamepad with a check for whether
 * one exists. After them comes one Add method per event, then a Remove method for each Add with
 * the same delegate type. A subscriber keeps the delegate it added and passes that same delegate
 * to the matching Remove.
 */
using System;
using System.Collections.Generic;
using BaseStation;
using Cyvavio.DriveEngine;

/// <summary>
/// What a gamepad screen asks of the game: the lobby, the gamepads, and subscribing to the local
/// gamepad's and the game service's events. GamePadServiceV1 answers through ApplicationServices.
/// </summary>
public interface GamePadServiceAdapter
{
  GameLobbyData GetCurrentLobbyData();
  Dictionary<byte, Gamepad> GetGamepads();
  Gamepad GetLocalGamepad();
  bool HasLocalGamepad();
  void RemoveAllLobbies();
  /// <summary>
  /// Removal can only find a handler if it is given a delegate equal to the one added: a method
  /// group on the same object matches, but a second lambda written the same way is a different
  /// delegate. Keep a reference, or use a method.
  /// </summary>
  void AddLobbyFailedEvent(Action action);
  void AddEnergyUpdateEvent(Action action);
  void AddDisabledEvent(Action action);
  void AddItemUpdateEvent(Action<GamepadBay> action);
  void AddItemSwitchEvent(Action action);
  void AddItemListEvent(Action action);
  void AddBayUpdateEvent(Action action);
  void AddGamePadUpdateEvent(Action action);
  void AddThrottleEnabledEvent(Action action);
  void AddThrottleUpdateEvent(Action action);
  void AddSetUIThrottleEvent(Action<float> action);
  void AddResultsEvent(Action action);
  void AddDelocalizedEvent(Action action);
  void AddLowBatteryEvent(Action<byte, bool> action);
  void AddGamePauseEvent(Action action);
  void AddGameResumeEvent(Action action);
  void AddGameEndEvent(Action action);
  void AddCountdownRequested(Action<byte> action);
  void AddPlayersReadyForCountdownEvent(Action<byte[]> action);
  void AddStartCountdownSequenceEvent(Action action);
  void AddTimeTrialIntermission(Action<byte> action);
  void AddCutsceneBeginEvent(Action<CutsceneEvent> action);
  void AddCutsceneEndEvent(Action<CutsceneEvent> action);
  void AddRumbleEvent(Action action);
  void AddRageModeMeterUpdate(Action action);
  void AddRageModeKillCountUpdate(Action action);
  void AddRageModeItemControlUpdate(Action action);
  void AddScoreUpdate(Action action);
  void AddRankUpdate(Action action);
  void AddTakeoverInitiated(Action<byte, byte, float> action);
  void AddTakeoverInterstitialCompleted(Action action);
  void RemoveLobbyFailedEvent(Action action);
  void RemoveEnergyUpdateEvent(Action action);
  void RemoveDisabledEvent(Action action);
  void RemoveItemUpdateEvent(Action<GamepadBay> action);
  void RemoveItemSwitchEvent(Action action);
  void RemoveItemListEvent(Action action);
  void RemoveBayUpdateEvent(Action action);
  void RemoveGamePadUpdateEvent(Action action);
  void RemoveThrottleEnabledEvent(Action action);
  void RemoveThrottleUpdateEvent(Action action);
  void RemoveSetUIThrottleEvent(Action<float> action);
  void RemoveResultsEvent(Action action);
  void RemoveDelocalizedEvent(Action action);
  void RemoveLowBatteryEvent(Action<byte, bool> action);
  void RemoveGamePauseEvent(Action action);
  void RemoveGameResumeEvent(Action action);
  void RemoveGameEndEvent(Action action);
  void RemoveCountdownRequested(Action<byte> action);
  void RemoveTimeTrialIntermission(Action<byte> action);
  void RemoveCutsceneBeginEvent(Action<CutsceneEvent> action);
  void RemoveCutsceneEndEvent(Action<CutsceneEvent> action);
  void RemoveRumbleEvent(Action action);
  void RemoveRageModeMeterUpdate(Action action);
  void RemoveRageModeKillCountUpdate(Action action);
  void RemoveRageModeItemControlUpdate(Action action);
  void RemoveScoreUpdate(Action action);
  void RemoveRankUpdate(Action action);
  void RemoveTakeoverInitiated(Action<byte, byte, float> action);
  void RemoveTakeoverInterstitialCompleted(Action action);
  /// <summary>
  /// The Remove methods for PlayersReadyForCountdown and StartCountdownSequence sit here at the
  /// end, apart from their Add methods. A screen that adds either one still needs to remove it.
  /// </summary>
  void RemovePlayersReadyForCountdownEvent(Action<byte[]> action);
  void RemoveStartCountdownSequenceEvent(Action action);
}
