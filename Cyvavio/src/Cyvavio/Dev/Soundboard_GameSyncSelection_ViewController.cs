/*
 * Lists every audio game-sync group with its current state and lets the user change one. Start
 * loads the sync JSON and shares the loader with the list's data source. A cell press opens a
 * modal state picker whose choice is written back to the data source, and GenerateSituationList
 * turns the current choices into audio switch-state emotion situations.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.DriveEngine;

namespace Cyvavio.Dev
{
  public class Soundboard_GameSyncSelection_ViewController : ViewController
  {
    [SerializeField]
    private ListView _GameSyncList;

    [SerializeField]
    private Soundboard_GameSyncStateSelect_ViewController _StateSelectVC;

    public EmotionSituation[] GenerateSituationList()
    {
      if (_Loader != null && _GameSyncList != null)
      {
        int numGroups = _Loader.GameSyncGroupStates.Count;
        EmotionSituation[] outSituations = new EmotionSituation[numGroups];
        Soundboard_GameSyncGroup_DataSource dataSource = _GameSyncList.DataSource as Soundboard_GameSyncGroup_DataSource;
        int idx = 0;
        // Builds one situation per group, in the loader dictionary's order; for a group whose
        // states are "A","B" with stored index 1, the situation carries state "B".
        foreach (var dataKVP in _Loader.GameSyncGroupStates)
        {
          string groupName = dataKVP.Key;
          int currState = dataSource.GetStateIdxForGameSyncGroup(groupName);
          string stateName = dataKVP.Value[currState];
          var situation = new EmotionSituation(EmotionSituationType.AudioSwitchState, groupName, stateName);

          outSituations[idx++] = situation;
        }
        return outSituations;
      }
      else
      {
        DAS.Warn("Soundboard_GameSyncSelection_ViewController", "Failed to GenerateSituation List");
        return new EmotionSituation[0];
      }
    }

    /// <summary>
    /// Created with the object but filled only by Start, so GenerateSituationList needs Start to
    /// have run first.
    /// </summary>
    private AudioGameSyncDataLoader _Loader = new AudioGameSyncDataLoader();

    private void Start () {
      _Loader.LoadJsonData();
      if (_GameSyncList != null) {
        Soundboard_GameSyncGroup_DataSource dataSource = _GameSyncList.DataSource as Soundboard_GameSyncGroup_DataSource;
        // The loader is already loaded here, so the data source's setter skips its own load and
        // starts every group at state 0.
        dataSource.Loader = _Loader;
        Soundboard_GameSyncGroup_CellBinding cellBinding = _GameSyncList.CellBinding as Soundboard_GameSyncGroup_CellBinding;
        cellBinding.DidPressCellAction = (string groupName, int stateIdx) =>
        {
          Debug.LogWarning("Select " + groupName + " " + stateIdx);

          // Create Game Sync Group State Select
          Soundboard_GameSyncStateSelect_ViewController stateSelectVC = Instantiate(_StateSelectVC);
          stateSelectVC.DidUpdateStateIndex = (int idx) => {
            // A false return means the group is unknown or the index is past its state count, and
            // the stored state stays unchanged.
            if (!dataSource.SetStateIdxForGameSyncGroup(groupName, idx)) {
              DAS.Warn("Soundboard_GameSyncSelection_ViewController", "Failed to update GameGroup: " + groupName + " StateIdx: " + idx);
            }
          };
          PresentModalViewController(stateSelectVC);
          stateSelectVC.GameSyncStateIndex = stateIdx;
          stateSelectVC.GameSyncGroupName = groupName;
          stateSelectVC.Loader = _Loader;
        };
      }
    }
  }
}
