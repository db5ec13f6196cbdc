/*
 * Panel holding the player list and the game mode panel; the list reloads whenever the game
 * service reports new lobby data.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class PlayerList_ForegroundPanel : View {

  public enum PanelState {
    HIDDEN,
    SHOWN,
    EXPANDED
  }

  public ListView PlayerList;
  public GameMode_Panel GamePanel;

  public void ShowPanel(bool show) {
    // Only the game mode panel is toggled; the player list stays as it is.
    GamePanel.gameObject.SetActive(show);
  }

  protected override void RegisterCallbacks() {
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += ReceivedGameLobbyDataUpdated;
  }

  protected override void UnregisterCallbacks() {
    Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= ReceivedGameLobbyDataUpdated;
  }

  private void ReceivedGameLobbyDataUpdated() {
    DAS.Debug("PlayerList_ForegroundPanel", "ReceivedGameLobbyDataUpdated");
    if (PlayerList != null) {
      PlayerList.ReloadData();
    }
  }
}
