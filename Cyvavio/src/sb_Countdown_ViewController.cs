/*
 * Runs the pre-game countdown screen. On entry it turns every light off, reads the current lobby
 * to show the game goal or name, and adds one cell per active mutator. OnPlayersReady then swaps
 * the waiting message for the get-ready one, and the caller invokes OnCountdownTick once per
 * second until it returns true. The number of lit lights is kept in _LightsOn, which
 * WillTransitionIn resets to zero so the screen can be shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

// View Controller for game countdown 
public class sb_Countdown_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
  #region VARS
  [SerializeField] private Text CountDownText;
  [SerializeField] private Text _GameInfoText;
  [SerializeField] private GameObject _BackgroundPanel;
  [SerializeField] private GameObject _MutatorContainer;
  [SerializeField] private GameObject _MutatorCell;

  /// <summary>
  /// Counts up from 0 on each tick and never passes NumLights.
  /// </summary>
  private int _LightsOn = 0; // count of the number of lights turned on X of 5

  [SerializeField]
    private List<OverdriveImage> _CountdownLightsOff = new List<OverdriveImage>();
  [SerializeField]
    private List<OverdriveImage> _CountdownLightsOn = new List<OverdriveImage>();

  private GameType _GameType;
  public Lobby lobby;
  #endregion

  #region PROPERTIES
  // How many lights are in the countdown UI
  public int NumLights
  {
    // The tick limit comes from the off-light list, while the displayed number uses the on-light
    // list, so both lists are expected to have the same length.
    get { return _CountdownLightsOff.Count; }
  }
  #endregion

  #region VIEW INTERACTION
  // POST Instantiate
  protected override void WillTransitionIn()
  {
    CountDownText.text = Localization.Get("countdownScreen.waitingForPlayers");

    MutatorsJSONData mutatorData = new MutatorsJSONData();

    _LightsOn = 0;
    // Indexes both lists by the off-light count, so the on-light list needs at least that many
    // entries.
    for (int i = 0; i < _CountdownLightsOff.Count; i++)
    {
      _CountdownLightsOff[i].gameObject.SetActive(true);
      _CountdownLightsOn[i].gameObject.SetActive(false);
    }

    List<MG.MutatorData> mutators = new List<MG.MutatorData>();
    uint pointsRequired = 0;

    lobby = SceneDirector.Instance.Context.Lobby;

    _GameType = lobby.GetGameType();

    mutators.AddRange(lobby.LobbyData.ActiveMutators);

    pointsRequired = lobby.LobbyData.ValueToReach;

    // Practice, truck practice and crash course show only their localized name, and every other
    // type shows its goal text. If the game type is null, the info text is left as it was.
    if (_GameType != null && 
        _GameType.GameTypeId != GameType.GAME_DEFINITION_ID_TRUCK_PRACTICE &&
        _GameType.GameTypeId != GameType.GAME_DEFINITION_ID_CRASHCOURSE &&
        _GameType.GameTypeId != GameType.GAME_DEFINITION_ID_PRACTICE_MODE)
    {
      _GameInfoText.text = TextHelper.GameGoalString(_GameType, pointsRequired, true).ToUpper();
    }
    else if (_GameType != null)
    {
      _GameInfoText.text = Localization.Get(_GameType.Name);
    }

    foreach (MG.MutatorData md in mutators)
    {
      MG.MutatorData mutator = md;
      // Each active mutator's type must have an entry in MutatorDataDict.
      MutatorUIData mud = mutatorData.MutatorDataDict[mutator.mutatorType];
      GameObject mc = GameObject.Instantiate(_MutatorCell) as GameObject;
      mc.transform.SetParent(_MutatorContainer.transform);
      // Copies the container's scale so the new cell renders at the same size as its siblings.
      mc.transform.localScale = _MutatorContainer.transform.localScale;

      MutatorCountdownCell cell = mc.GetComponent<MutatorCountdownCell>();

      cell.SetupCell(mud);
    }

  }

  public void OnPlayersReady()
  {
   CountDownText.text = Localization.Get("countdownScreen.getReady");
  }

  /// <summary>
  /// Called at the beginning of each second in the countdown.
  /// </summary>
  ///  <returns>If animation is complete</returns>
  public bool OnCountdownTick()
  {
    // Check for end of countdown
    if (_LightsOn >= NumLights)
    {
      // Returns true only on the call after the last light came on. With 5 lights, the sixth call
      // ends the countdown.
      return true;
    }

    // Handle progression
    _LightsOn++;
    for (int i = 0; i < _CountdownLightsOn.Count; i++)
    {
      // Lights are turned on left to right: every index below _LightsOn is lit and the rest stay
      // dark.
      _CountdownLightsOn[i].gameObject.SetActive(i < _LightsOn);
    }

    // With 5 lights, ticks one to four show 4, 3, 2 and 1. The fifth tick gives 0, which is
    // replaced by the go text.
    int countDown = _CountdownLightsOn.Count - _LightsOn;

    CountDownText.text = countDown.ToString();
    if (countDown == 0)
    {
      CountDownText.text = Localization.Get("countdownScreen.go");
    }

    return false;
  }
  #endregion
}
