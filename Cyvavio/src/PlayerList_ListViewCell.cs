/*
 * Player list cell whose SetPlayerData overloads forward player, game player or commander data to
 * its avatar cell.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class PlayerList_ListViewCell : ListViewCell, IPlayerListViewCell {
  public Cyvavio.UI.GamePlayerAvatarCell Avatar {
    get;
    set;
  }

  public Button CellButton;
  [SerializeField]
  private Text _PlayerName;
  [SerializeField]
  private GameObject _SelectionIndicator;

  public void isSelected(bool selected) {
    if (_SelectionIndicator != null) {
      _SelectionIndicator.SetActive(selected);
    }
  }

  /// <summary>
  /// Avatar must be assigned before any SetPlayerData call, or these overloads throw a
  /// NullReferenceException.
  /// </summary>
  public void SetPlayerData(GamePlayerData data) {
    Avatar.GamePlayerData = data;
  }

  public void SetPlayerData(PlayerData data) {
    Avatar.PlayerData = data;
  }

  public void SetPlayerData(CommanderType data) {
    Avatar.CommanderId = data.CommanderId;
  }
}
