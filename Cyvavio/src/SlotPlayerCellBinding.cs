/*
 * Fills a reused SlotPlayerCell from a PlayerAssignment. Remote human players get a paper-doll
 * avatar and a name from the player service, while AI commanders get a torso sprite, name, tier
 * badge and content pack dependency. The select button raises DidSelectPlayer only for assignments
 * whose state was Available when the cell was bound. Unbinding strips the listeners and hides
 * every part so the next binding starts clean.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface.PlayerService;
using static Cyvavio.ApplicationServices;
using DG.Tweening;
using System.Linq;
using Cyvavio.DriveEngine.Core;

public class SlotPlayerCellBinding : ListViewCellBinding {	
	public event Action<SlotPlayerCellDataSource.PlayerAssignment> DidSelectPlayer;

	protected override void OnBindCell( ListViewCell listCell, int index, object dataForCell ) {
		// Get the current object of the Listview that handles this data.
		object objectAtIndex = dataForCell;
		if( objectAtIndex == null ) {
			DAS.Warn( "SlotPlayerCellBinding.OnBindListViewCell", "Failed to get vehicle item at index.  Object is null." );
			return;
		}

		var cell = listCell as SlotPlayerCell;
		// Set the data depending on the button. Image and name.
		var availability = (SlotPlayerCellDataSource.PlayerAssignment)objectAtIndex;
		// Show the plain image, hide the rig and pass a null key to the download override on every
		// bind, because cells are recycled and the branches below only turn on what their player
		// type needs.
		cell.PlayerAvatarImage.gameObject.SetActive( true );
		cell.AvatarRig.gameObject.SetActive( false );
		cell.SetRamsProjectDependency( null );
		if( availability.PlayerType == PlayerType.RC ) {
			// Human rows are matched to player data by comparing GamePlayerId with the
			// assignment's ClientId. If none matches, the plain image stays visible and the name
			// becomes a placeholder.
			var playerData = PlayerService.GetPlayerDataDict().Values.FirstOrDefault( c => c.GamePlayerId == availability.ClientId );
			if( playerData != null ) {
				cell.AvatarRig.gameObject.SetActive( true );
				cell.PlayerAvatarImage.gameObject.SetActive( false );
				cell.PlayerNameText.text = playerData.PlayerName;
				cell.AvatarRig.ConfigureAvatar( playerData.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.Torso );
				cell.AvatarRig.Flip();
				DAS.Debug( "SlotPlayerCellBinding", "name: " + playerData.PlayerName + " avatar: " + playerData.avatarPaperDoll.ToString() + " state: " + availability.State );
				cell.DASSuffix( "Human." + index.ToString() );
			} else {
				cell.PlayerNameText.text = "PLAYERNAME";
				DAS.Info( "SlotPlayerCellBinding", string.Format( "player details not available for {0:X}", availability.ClientId ) );
			}
			cell.TierImage.SetActive( false );

			cell.SpinContainer.SetActive( availability.Connecting );
		}
		else if( availability.PlayerType == PlayerType.AI ) {
			var commander = CommanderType.GetCommanderType( availability.CommanderId );
			cell.PlayerAvatarImage.SetSpriteFromKey( commander.TorsoLargeImageResourceKey, commander.TorsoLargePlaceholderResourceKey );
			cell.PlayerNameText.text = commander.Name;
			cell.TierImage.SetActive( true );
			// Tier picks one of three sprite keys: Min(tier, 3) - 1 maps tier 1 to key 0 and tier
			// 3 to key 2, and any higher tier, such as 5, also maps to key 2.
			cell.TierImage.GetComponent<OverdriveImage>().SetSpriteFromKey( cell.TierSpritesKeys[Math.Min( (int)commander.Tier, 3 ) - 1], null );
			cell.DASSuffix( "AI." + index.ToString() );

			cell.SetRamsProjectDependency( commander.TorsoLargeImageResourceKey );
		}

		// If locked show the lock
		if( availability.Locked ) {
			cell.LockedImage.SetActive( true );
		} else {
			cell.LockedImage.SetActive( false );
		}

		// The closure refers to the current availability object. This will be what our data row is.
		cell.SelectButton.onClick.RemoveAllListeners();
		cell.SelectButton.onClick.AddListener( () => {
			// If our info says this player is available, do the listener for if this row is selected
			if ( availability.State == PlayerConnectionState.Available ) {
				if(DidSelectPlayer != null){
					DidSelectPlayer(availability);
				}
			}
			else {
				DAS.Info( "SlotPlayerCellBinding", string.Format( "Selected unavailable player {0:X} state: {1}", availability.ClientId, availability.State ) );
			}
		} );
	}

	protected override void OnUnbindCell( ListViewCell listCell, int index, object dataForCell ) {
		var cell = listCell as SlotPlayerCell;
		cell.SelectButton.onClick.RemoveAllListeners();
		cell.PlayerNameText.text = string.Empty;
		cell.AvatarRig.gameObject.SetActive( false );
		cell.PlayerAvatarImage.gameObject.SetActive( false );

		cell.LockedImage.SetActive( false );
		cell.TierImage.SetActive( false );
		cell.SpinContainer.SetActive( false );
	}
}
