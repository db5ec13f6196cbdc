/*
 * Runs the game-mode list screen. On transition in, it disables profile buttons, player removal,
 * scale-on-select and empty slots in the player list, and uses split view when team play is on. It
 * then subscribes to the cell binding's selection event and turns off every active lobby mutator.
 * OnUnload removes the same handler. A locked selection is logged and shows a locked modal. An
 * unlocked one clears mutators again and presents a detail modal, but only while no detail popup
 * is stored.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class GameModeSelect_ViewController : ViewController
{
  [SerializeField]
  private ListView          _GameTypeList;

  [SerializeField]
  private GameObject        detailPrefab;

  [SerializeField]
  private GameObject        _lockedModalViewPrefab;

  private GameObject        detailPopup;

  #region implemented abstract members of ViewController

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    var playerList = SceneDirector.Instance.PlayerListController;
    playerList.SetInteractableProfileButtons(false);
    playerList.SetCanRemovePlayers(false);
    playerList.SetScaleCellsOnSelect( false );
    playerList.showEmptySlots = false;
    playerList.isSplitListView = Context.Lobby.IsTeamPlayEnabled;

    // The cast requires the list's CellBinding to be a GameMode_CellBinding, or it throws
    // InvalidCastException.
    if (_GameTypeList != null && _GameTypeList.CellBinding != null)
    {
      ((GameMode_CellBinding)_GameTypeList.CellBinding).DidSelectGameType  += RecevedDidSelectGameType;
    }

    ClearMutators();
  }

  protected override void OnUnload()
  {
    if (_GameTypeList != null && _GameTypeList.CellBinding != null)
    {
      ((GameMode_CellBinding)_GameTypeList.CellBinding).DidSelectGameType  -= RecevedDidSelectGameType;
    }
  }

  #endregion

  private void RecevedDidSelectGameType(GameType gameMode, bool isLocked)
  {
    if (isLocked)
    {
      DAS.Info("GameModeSelect_ViewController.RecevedDidSelectGameType.GameModeIsLocked", Localization.Get(gameMode.Name));
      var locked = Instantiate(_lockedModalViewPrefab).GetComponent<OpenPlayLockedGameModeModalView>();
      locked.SetGameType(gameMode);
      PresentModalViewController(locked);
    }
    else if (detailPopup == null)
    {
      ClearMutators();

      var dvc = Instantiate(detailPrefab).GetComponent<GameModeDetailVC>();
      dvc.SetGameType(gameMode);
      PresentModalViewController(dvc);
      detailPopup = dvc.gameObject;
    }
  }

  private void ClearMutators()
  {
    var lobby = SceneDirector.Instance.Context.Lobby.LobbyData;
    // Sends an off state for each mutator name that is currently active in the lobby data.
    foreach (var featureFlagName in lobby.ActiveMutators)
    {
      Cyvavio.ApplicationServices.GameService.SendSetMutatorState(featureFlagName, false);
    }
  }
}
