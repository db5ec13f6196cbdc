using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine;
using NetworkService = Cyvavio.DriveEngine.NetworkService;

/// <summary>
/// Binds a lobby slot to its player service record, with a Leave button that only the host of a
/// local game sees for other players.
/// </summary>
public class MultiPlayerLobby_CellBinding : ListViewCellBinding
{
  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    MultiPlayerListCell castCell = (MultiPlayerListCell)cell;
    GamePlayerData lobbyInfo = (GamePlayerData)_DataSource.ObjectAtIndexPath(indexPath);

    // A null lobbyInfo throws here before the player lookup.
    PlayerData info = Cyvavio.ApplicationServices.PlayerService.GetPlayer(lobbyInfo.GamePlayerId);

    if (info == null)
    {
      return;
    }

    // parse the info into the table
    String ConnectionStateString = info.ConnectionState.ToString();
    // Same 21-character prefix strip as the available list, with the same failure on short names.
    ConnectionStateString = ConnectionStateString.Substring(21);

    castCell.Title = info.PlayerName + "\n" + ConnectionStateString;

    //Set icon for connection type
    switch (lobbyInfo.ConnectionType)
    {
      // Other connection types leave the previous icon in place.
      case NetworkService.ConnectionType.Wifi:
      {
        castCell.IconType = MultiPlayerListCell.MultiPlayerIconType.WiFi;
        break;
      }
      case NetworkService.ConnectionType.BLE:
      {
        castCell.IconType = MultiPlayerListCell.MultiPlayerIconType.BLE;
        break;
      }
    }

    // Only the host of a local game can remove players, and never itself.
    if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData != null &&
        Cyvavio.ApplicationServices.GameService.CurrentLobbyData.IsLocalGame &&
        ! Cyvavio.ApplicationServices.PlayerService.isHost(info.GamePlayerId))
    {
      //turn on button
      castCell.CellButton.gameObject.SetActive(true);
      //set button text to leave
      Text ButtonText = castCell.CellButton.gameObject.GetComponentInChildren<Text>();
      if (null != ButtonText)
      {
        ButtonText.text = "Leave";
      }
      //assign button on press action
      GamePlayerType connectionType = info.PlayerType; 
      byte GamePlayerId = info.GamePlayerId;

      // The host row's button is hidden but still gets a listener, which does nothing for Host
      // anyway.
      if (connectionType == GamePlayerType.Host)
      {
        //don't currently support disconnecting the host, so don't show that option
        castCell.CellButton.gameObject.SetActive(false);
      }


      castCell.CellButton.onClick.AddListener(() =>
      {
        // If the Game is Local, we are always the Host
        switch ( info.PlayerType )
        {
          case GamePlayerType.Host:
          {
            break;
          }
          case GamePlayerType.Remote:
          {
            // Only remote players are sent a disconnect request.
            Cyvavio.ApplicationServices.PlayerService.SendRequestDisconnect( GamePlayerId );
            break;
          }
          case GamePlayerType.Ai:
          {
            break;
          }
          default:
          {
            break;
          }
        }
      });
    }
    //in all other cases we don't need a button to expose. Default is disconnected, but I don't want to assume, we may need to send these to the menu.
    else
    {
      //turn off the button
      castCell.CellButton.gameObject.SetActive(false);
    }
  }

  public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    //need to remove delegate registered on this button to make sure we don't keep getting callbacks from it
    MultiPlayerListCell castCell = cell as MultiPlayerListCell;
    // Pairs with the AddListener in bind; without it, a reused cell fires for earlier players.
    castCell.CellButton.onClick.RemoveAllListeners();
  }
}
