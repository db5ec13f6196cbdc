/*
 * A player cell holding an avatar, buttons, a highlight glow and a connection spinner. Selection
 * scales the cell and shows the glow only when scaling is enabled. The team-swap button is shown
 * only under the lobby's team rules. The SetPlayerData overloads forward to the avatar.
 */
using UnityEngine;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/**
 * General class for a selectable cell that displays information about a set player.
 */ 
public class JoinedPlayerListViewCell : ListViewCell, IPlayerListViewCell {

  public OverdriveButton CellButton;
  /// <summary>
  /// Hides the base member. The binding sets it from RemovablePlayers, and when true it keeps the
  /// team-swap button hidden.
  /// </summary>
  new public bool ShouldRemoveOnSelect;
  GameObject _AvatarCellObject;
  public GamePlayerAvatarCell Avatar { get; set; }
  public bool ShouldScaleOnSelect { get; set; }
  public OverdriveButton TeamSwapButton;
  public OverdriveImage HighlightGlow;
  public GameObject ConnectionSpinner;

  public static float SELECTED_SCALE = 1.2f;
  public static float DEFAULT_SCALE = 1f;
  /// <summary>
  /// The two-argument Vector3 constructor leaves z at 0, so this scales x and y by 1.2.
  /// </summary>
  public Vector3 SelectedScale = new Vector3(SELECTED_SCALE, SELECTED_SCALE);
  public Vector3 BaseScale = new Vector3(DEFAULT_SCALE, DEFAULT_SCALE);

  public override void SetIsSelected(bool selected) {
    base.SetIsSelected(selected);
    // The glow is turned off first so only the scaled-selected branch turns it back on.
    HighlightGlow.gameObject.SetActive(false);
    if (selected && ShouldScaleOnSelect) {
      transform.localScale = SelectedScale;
      HighlightGlow.gameObject.SetActive(true);
    }
    else {
      transform.localScale = BaseScale;
    }
    // In tournament games or with team play off, the button stays hidden. Otherwise it needs a
    // selected, non-removable cell with an interactable button, so disabled cells never show it.
    if (Context.Lobby.IsTournamentGame || !Context.Lobby.IsTeamPlayEnabled) {
      TeamSwapButton.gameObject.SetActive(false);
    }

    else {
      TeamSwapButton.gameObject.SetActive(selected && !ShouldRemoveOnSelect
        && CellButton.interactable);
    }
  }

  public void SetPlayerData(GamePlayerData data) {
    Avatar.GamePlayerData = data;
  }

  public void SetPlayerData(PlayerData data) {
    Avatar.PlayerData = data;
  }

  public void SetPlayerData(CommanderType data) {
    Avatar.CommanderType = data;
  }
}
