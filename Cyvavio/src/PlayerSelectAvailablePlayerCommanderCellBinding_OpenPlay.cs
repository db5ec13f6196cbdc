/*
 * Binds discovered players and AI commanders to list cells for the lobby's selection lists. Each
 * bind fills the avatar, lock and alert state from the data source object, toggles the connecting
 * spinner, dims the cell when the lobby is full and attaches a click listener that raises
 * DidSelectAvailablePlayerCell. Unbinding strips every listener from the cell button.
 */
using System;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using IndexPath = Cyvavio.UI.IndexPath;
using Cyvavio.Audio;

public class PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay : ListViewCellBinding
{
    public event System.Action<DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject, IndexPath> DidSelectAvailablePlayerCell;
    
    public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
        DAS.Debug("PlayerSelectAvailablePlayerCommanderCellBinding_OpenPlay", "Layout Cell for IP: " + indexPath.ToString());
        PlayerSelectAvailablePlayerListViewCell newCell = (PlayerSelectAvailablePlayerListViewCell)cell;
        DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject data = (DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject)this._DataSource.ObjectAtIndexPath(indexPath);
        if(data.Type == DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject.DataSourceType.Player)
        {
            newCell.SetPlayerData(data.Player);
            newCell.SetPlayerLocked(false);
            newCell.SetPlayerAlert(!Cyvavio.ApplicationServices.PlayerService.IsPlayerVersionCompatible(data.Player));       
        }
        else if(data.Type == DiscoverPlayersAndCommandersDataSource.PlayerCommanderDataSourceObject.DataSourceType.Commander)
        {
            newCell.SetPlayerData(data.Commander);
            newCell.SetPlayerLocked(data.IsLocked);
            newCell.SetPlayerAlert(false);
        }
        // The spinner shows only for a non-null Player whose state is Connecting, for either row
        // type.
        if(data.Player != null && data.Player.ConnectionState == Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState.Connecting)
        {
            newCell._ConnectingSpinner.SetActive(true);
        }
        else
        {
            newCell._ConnectingSpinner.SetActive(false);
        }
        // Copied so the click closure below keeps this index path.
        IndexPath indexPathRef = indexPath;
        newCell.Selected_ = false;
        // A new listener is added on every bind and OnUnbindListViewCell clears them all, so binds
        // must be paired with unbinds or a single click fires several times.
        newCell.CellButton.onClick.AddListener(() => {
            if(newCell.Selected_)
            {
                // Do nothing
                return;
            }
            // Selected_ is raised while the event and sound run and is reset right after, so it
            // only blocks a click raised while the handler is still running.
            newCell.Selected_ = true;
            DidSelectAvailablePlayerCell?.Invoke(data, indexPathRef);
            GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
            newCell.Selected_ = false;
        });
        // This is the same four-seat cap the view controller uses: for example, 3 slotted plus 1
        // connecting gives 4, so the cell is dimmed.
        if(Context.Lobby.SlotPlayers.Count + Cyvavio.ApplicationServices.PlayerService.getNumConnectingPlayers() < 4)
        {
            newCell.SetDesaturated(false);
        }
        else
        {
            newCell.SetDesaturated(true);
        }
    }

    public void SetDesaturation(bool desaturated)
    {
        PlayerSelectAvailablePlayerListViewCell[] cells = base.transform.GetComponentsInChildren<PlayerSelectAvailablePlayerListViewCell>();
        foreach(PlayerSelectAvailablePlayerListViewCell cell in cells)
        {
            cell.SetDesaturated(desaturated);
        }
    }

    public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
    {
        PlayerSelectAvailablePlayerListViewCell newCell = cell as PlayerSelectAvailablePlayerListViewCell;
        newCell.CellButton.onClick.RemoveAllListeners();
    }
}
