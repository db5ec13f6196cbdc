/*
 * Lists the players from the player service that are not remote and not connected, for a scanning
 * view. The list loads on Start and reloads at once on every player-service update, then notifies
 * the views.
 */
using System.Collections.Generic;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using PlayerConnectionState = Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionState;

public class LobbyScanningAvailablePlayerDataSource_PrototypeCampaign : DataSource
{
  private List<PlayerData> _SortedPlayerList = new List<PlayerData>();

  protected void Start()
  {
    LoadData();
    DataDidUpdate();
  }

  protected override void RegisterCallbacks()
  {
    base.RegisterCallbacks();

    PlayerService.OnPlayerServiceUpdated += PlayerServiceUpdate;
  }

  protected override void UnregisterCallbacks()
  {
    base.UnregisterCallbacks();

    PlayerService.OnPlayerServiceUpdated -= PlayerServiceUpdate;
  }

  public override uint NumberOfItems(uint section)
  {
    return (uint)_SortedPlayerList.Count;
  }
  
  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    return _SortedPlayerList[(int)(indexPath.Item)];
  }
  
  /// <summary>
  /// Each update reloads straight away, with no delay or merging of events.
  /// </summary>
  private void PlayerServiceUpdate()
  {
	  DAS.Debug("LobbyScanningAvailablePlayer_PrototypeCampaign", "PlayerServiceUpdate");
	  LoadData();
	  DataDidUpdate();
  }
  
  /// <summary>
  /// LoadData does not notify the views; callers must follow it with DataDidUpdate.
  /// </summary>
  public void LoadData()
	{
		DAS.Debug("LobbyScanningAvailablePlayer_PrototypeCampaign", "ReloadData");
		
		_SortedPlayerList.Clear();


		foreach (KeyValuePair<byte, PlayerData> iter in PlayerService.GetPlayerDataDict())
		{
			DAS.Debug("LobbyScanningAvailablePlayer_PrototypeCampaign", "Create Sorted List key: " + iter.Key + "  value: " + iter.Value);
			PlayerData playerData = iter.Value;
			// Keeps non-remote players in any state other than Connected, so those Connecting and
			// those Disconnected both appear.
			if (playerData.PlayerType != Cyvavio.DriveEngine.GamePlayerType.Remote && playerData.ConnectionState != PlayerConnectionState.Connected)
			{
				_SortedPlayerList.Add(playerData);
			}
		}
	}

}
