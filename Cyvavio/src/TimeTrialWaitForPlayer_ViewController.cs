/*
 * Shows a waiting player's time-trial progress: laps done, the running time, and the best total
 * time among other players who have finished. OnLoad caches the lobby, Start subscribes
 * OnScoreUpdate to every gamepad's score event, and OnUnload removes those handlers. InitForPlayer
 * sets _player, which OnScoreUpdate reads, so it needs to run before any score update arrives.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Cyvavio.Core.Utilities;

public class TimeTrialWaitForPlayer_ViewController : ViewController {
  [SerializeField]
  VersusPlayerSlot _VersusPlayerSlot;
  [SerializeField]
  Text _LapLabel;
  [SerializeField]
  Text _CurrentTimeLabel;
  [SerializeField]
  Text _BestLabel;
  [SerializeField]
  Text _TitleLabel;
  [SerializeField]
  GameObject _BackgroundPanel;
  Lobby _lobby;
  GamePlayerData _player;
  float _bestTime;
  float _currentTime;
  uint _currentLaps;

  protected override void OnLoad()
  {
    base.OnLoad();
    _lobby = Context.Lobby;
  }

  public void InitForPlayer(byte playerId) {
    int doneCount = 0;
    int nameOffset = 1;
    string playerName = null;
    GamePlayerData player = null;

    // A missing player is only logged; the method carries on with whatever value TryGetPlayer
    // wrote to _player.
    if (!_lobby.TryGetPlayer(playerId, out _player)) {
      DAS.Error("TimeTrialWaitForPlayer", "Couldn't find player id " + playerId + "!");
    }

    // Counts every gamepad whose laps have reached the lobby target, this player's included. The
    // as-cast is dereferenced, so each gamepad has to hold TimeTrialScoreData.
    foreach (Gamepad gp in ApplicationServices.GameService.Gamepads.Values) {
      TimeTrialScoreData timeTrialScore = gp.ScoreData as TimeTrialScoreData;

      if (timeTrialScore.numLaps >= _lobby.LobbyData.ValueToReach) {
        doneCount++;
      }
    }

    // The round number is the finished count plus 1, or plus 0 for the local player. With 2
    // players finished, another player sees round 3 and the local player sees round 2.
    if (playerId == _lobby.LobbyData.LocalPlayer.GamePlayerId) {
      nameOffset = 0;
    }

    playerName = ApplicationServices.PlayerService.GetPlayerName(playerId);
    player = _player;
    _VersusPlayerSlot.SetGamePlayerData(player, true);
    _TitleLabel.text = string.Format(Localization.Get("timetrial.round_label"), doneCount + nameOffset, playerName);
    
    OnScoreUpdate();
    UpdateScoreText();
  }

  void Start() {
    foreach (KeyValuePair<byte, Gamepad> item in ApplicationServices.GameService.Gamepads) {
      item.Value.OnScoreUpdateEvent += OnScoreUpdate;
    }
  }

  protected override void OnUnload() {
    foreach (KeyValuePair<byte, Gamepad> item in ApplicationServices.GameService.Gamepads) {
      item.Value.OnScoreUpdateEvent -= OnScoreUpdate;
    }
  }

  void OnScoreUpdate() {
    DAS.Info("TimeTrialWaitForPlayer", "score update");
    Gamepad gamepad = null;
    bool hasBest = false;
    // Starting at float.MaxValue lets the first finished rival's time replace it. If no rival has
    // finished, hasBest stays false.
    float otherTime = float.MaxValue;

    gamepad = ApplicationServices.GameService.Gamepads[_player.GamePlayerId];

    foreach (Gamepad gp in ApplicationServices.GameService.Gamepads.Values) {
      if (gp != gamepad) {
        TimeTrialScoreData timeTrialScore = gp.ScoreData as TimeTrialScoreData;

        if (timeTrialScore.numLaps >= _lobby.LobbyData.ValueToReach) {
          if (timeTrialScore.totalTime < otherTime) {
            otherTime = timeTrialScore.totalTime;
            hasBest = true;
          }
        }
      }
    }

    TimeTrialScoreData score = gamepad.ScoreData as TimeTrialScoreData;
    
    _currentLaps = score.numLaps;
    _currentTime = score.totalTime;

    // _bestTime starts at 0 and is replaced only when a finished rival exists; it is never reset
    // here.
    if (hasBest) {
      _bestTime = otherTime;
    }

    UpdateScoreText();
  }

  void UpdateScoreText() {
    int maxLaps = 0;
    maxLaps = (int)(_lobby.LobbyData.ValueToReach);
    _LapLabel.text = string.Format(Localization.Get("timetrial.laps"), _currentLaps, maxLaps);
    _CurrentTimeLabel.text = string.Format(Localization.Get("timetrial.current"), TextHelper.TimeStringWithTenths(_currentTime));
    // A _bestTime of 0 means no rival has finished, and the not-applicable text is shown instead.
    _BestLabel.text = string.Format(Localization.Get("timetrial.best"), ((_bestTime > 0) ? TextHelper.TimeStringWithTenths(_bestTime) : Localization.Get("not_applicable")));
  }
}
