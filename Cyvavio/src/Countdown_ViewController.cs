/*
 * Runs the pre-race countdown screen. OnLoad reads the lobby's game type, goal value and active
 * mutators, writes the goal or the game name, creates one mutator cell per active mutator and
 * blanks every light. OnPlayersReady switches the text to a get-ready message. After that, each
 * OnCountdownTick call lights the next light in the wait colour and shows how many remain, and the
 * last light turns to the go colour. A tick returns true only when every light was already lit
 * before it.
 */
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.Core.Utilities;

public class Countdown_ViewController : ViewController {
  GameType _GameType;
  public Lobby lobby;

  [SerializeField]
  List<OverdriveImage> _CountdownLights;
  /// <summary>
  /// Count of lights lit so far, which is also the index of the next light to turn on; OnLoad
  /// resets it to 0 and OnCountdownTick advances it.
  /// </summary>
  int _LightsOn;
  [SerializeField]
  Text CountDownText;
  [SerializeField]
  Text _GameInfoText;
  [SerializeField]
  GameObject _BackgroundPanel;
  [SerializeField]
  GameObject _MutatorContainer;
  [SerializeField]
  GameObject _MutatorCell;

  [SerializeField]
  Color _WaitColor = Color.yellow;
  [SerializeField]
  Color _GoColor = Color.green;

  public int NumLights
  {
    get
    {
      return _CountdownLights.Count;
    }
  }

  protected override void OnLoad () {
    base.OnLoad ();
    CountDownText.text = Localization.Get("countdownScreen.waitingForPlayers");
    
    MutatorsJSONData mutatorData = new MutatorsJSONData();

    //Turn start lights OFF
    _LightsOn = 0;
    for (int i = 0; i < _CountdownLights.Count; i++)
    {
      _CountdownLights[i].color = Color.clear;
    }

    //Instantiate and setup mutator cells
    List<MG.MutatorData> activeMutators = new List<MG.MutatorData>();
    uint goalValue = 0;
    lobby = Context.Lobby;
    _GameType = lobby.GetGameType();
    activeMutators.AddRange(lobby.LobbyData.ActiveMutators);
    goalValue = lobby.LobbyData.ValueToReach;

    // The three practice-style game types show only the localized game name; every other type
    // shows the upper-cased goal string. A null game type leaves the text unchanged.
    if (_GameType != null && _GameType.GameTypeId != GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE &&
        _GameType.GameTypeId != GameType.GAME_DEFINITION_ID_CRASHCOURSE &&
        _GameType.GameTypeId != GameType.GAME_DEFINITION_ID_PRACTICE_MODE) {
      _GameInfoText.text = TextHelper.GameGoalString(_GameType, goalValue, true).ToUpper();
    } else if (_GameType != null) {
      _GameInfoText.text = Localization.Get(_GameType.Name);
    }

    foreach (MG.MutatorData mutatorInst in activeMutators)
    {
      MG.MutatorData persistentMutInst = mutatorInst;
      MutatorUIData mutUIData = mutatorData.MutatorDataDict[persistentMutInst.mutatorType];

      GameObject mutatorCellGO = GameObject.Instantiate(_MutatorCell) as GameObject;
      mutatorCellGO.transform.SetParent(_MutatorContainer.transform);
      // SetParent with one argument keeps the world transform, so the cell's local scale is then
      // overwritten with the container's own local scale.
      mutatorCellGO.transform.localScale = _MutatorContainer.transform.localScale;
      MutatorCountdownCell countdownCell = mutatorCellGO.GetComponent<MutatorCountdownCell>();
      countdownCell.SetupCell(mutUIData);
    }
  }

  public void OnPlayersReady()
  {
    CountDownText.text = Localization.Get("countdownScreen.getReady");
  }

  public bool OnCountdownTick()
  {
    // Completion is reported on the tick after the go tick, so callers need one extra tick. With
    // zero lights the first tick already returns true.
    if(_LightsOn >= _CountdownLights.Count)
    {
      return true;
    }

    _CountdownLights[_LightsOn].color = _WaitColor;
    _LightsOn++;
    // With 3 lights the ticks show 2, then 1, then the go text with the third light in the go
    // colour; a fourth tick returns true.
    int countdown = _CountdownLights.Count - _LightsOn;
    CountDownText.text = countdown.ToString();

    if(countdown == 0)
    {
      CountDownText.text = Localization.Get("countdownScreen.go");
      // _LightsOn was just incremented, so _LightsOn-1 is the light lit on this tick.
      _CountdownLights[_LightsOn-1].color = _GoColor;
    }

    return false;
  }
}
