using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine;
using NetworkService = Cyvavio.DriveEngine.NetworkService;

/// <summary>
/// Binds a player from the player service into a list cell, showing name, connection state, icon,
/// and an Add button for unconnected players.
/// </summary>
public class MultiPlayerAvailablePlayer_CellBinding : ListViewCellBinding
{
  public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
  {
    MultiPlayerListCell castCell = (MultiPlayerListCell)cell;
    PlayerData info = (PlayerData)_DataSource.ObjectAtIndexPath(indexPath);
    // Returns early if the cell is left with whatever title, icon and button state it had before.
    if (null == info)
    {
      return;
    }

    String ConnectionStateString = info.ConnectionState.ToString();
    // Drops any qualifying prefix before the last '.' so only the state part shows.
    ConnectionStateString = ConnectionStateString.Substring(ConnectionStateString.LastIndexOf('.') + 1);

    castCell.Title = info.PlayerName + "\n" + ConnectionStateString;

    //Set the appropriate icon based on the connection for the player.
    switch (info.PlayerType)
    {
      // Host and unknown types leave the icon unchanged, so a reused cell can keep an icon from an
      // earlier player.
      case GamePlayerType.Host:
      {
        //do nothing at this point
        break;
      }
      case GamePlayerType.Remote:
      {
        // ConnectionFlags is treated as a bit set in a byte. Both bits set shows the combined
        // icon; if neither is set, the icon is not changed.
        bool hasBLE = (((byte) info.ConnectionFlags & (byte) Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags.BLE) != 0);
        bool hasWifi = (((byte) info.ConnectionFlags & (byte) Cyvavio.DriveEngine.ExternalInterface.PlayerService.ConnectionFlags.Wifi) != 0);

        if (hasWifi && hasBLE)
        {
          castCell.IconType = MultiPlayerListCell.MultiPlayerIconType.BLEWifi;
        }
        else if (hasWifi)
        {
          castCell.IconType = MultiPlayerListCell.MultiPlayerIconType.WiFi;
        }
        else if (hasBLE)
        {
          castCell.IconType = MultiPlayerListCell.MultiPlayerIconType.BLE;
        }
      }
        break;
      case GamePlayerType.Ai:
      {
        castCell.IconType = MultiPlayerListCell.MultiPlayerIconType.AI;
        break;
      }
      default:
      {
        break;
      }
    }

    // In no connection state, create a button to connect to it.
    if (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Disconnected == info.ConnectionState)
    {
      //turn on button
      castCell.CellButton.gameObject.SetActive(true);

      //set button text to add
      Text ButtonText = castCell.CellButton.gameObject.GetComponentInChildren<Text>();
      if (null != ButtonText)
      {
        ButtonText.text = "Add";
      }
        
      //assign button on press action

      GamePlayerType connectionType = info.PlayerType; 

      // The id and type are copied into locals so the click handler captures these values rather
      // than the data object.
      byte GamePlayerId = info.GamePlayerId;

      // Listeners add up on each bind. OnUnbind clears them, so bind and unbind have to be paired.
      castCell.CellButton.onClick.AddListener(() =>
      {
        switch (connectionType)
        {
          case GamePlayerType.Host:
          {
            //do nothing at this point
            break;
          }
          case GamePlayerType.Remote:
          {
            // Only remote players get a connect request. Host and AI clicks do nothing.
            Cyvavio.ApplicationServices.PlayerService.SendRequestConnect(GamePlayerId,NetworkService.ConnectionType.NoConnection);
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
    // Clears every listener on the button, not only the one added in bind.
    castCell.CellButton.onClick.RemoveAllListeners();
  }
}
