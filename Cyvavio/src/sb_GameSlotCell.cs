/*
 * One cell in the lobby slot list. SetSlot shows the slot's team color as the background and a
 * small right-facing image of its vehicle when it has one. For AI players it also shows the
 * commander's torso image.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.MatchService;

public class sb_GameSlotCell : MonoBehaviour
{
	[SerializeField]
	OverdriveImage _SlotBackground;

	[SerializeField]
	OverdriveImage _VehicleImage;

	[SerializeField]
	OverdriveImage _CommanderImage;

	public void SetSlot( Slot slot )
	{
		if( slot.HasVehicle )
		{
			var vehicle = Cyvavio.Models.Vehicle.VehicleForUuId( slot.VehicleUUID );
			string vehicleImageKey = Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey( vehicle.ModelId, Cyvavio.Bridge.VehicleImageType.Right, Cyvavio.Bridge.VehicleImageSize.Small );
			_VehicleImage.SetSpriteFromKey( vehicleImageKey );
			_VehicleImage.gameObject.SetActive( true );
		}
		else
		{
			// Hiding the image for an empty slot keeps a previous vehicle from showing.
			_VehicleImage.gameObject.SetActive( false );
		}

		_SlotBackground.color = slot.TeamColor;

		// For slots that are not AI, the commander image is left as it was.
		if( slot.PlayerType == Cyvavio.DriveEngine.Core.PlayerType.AI )
		{
			var commander = CommanderType.GetCommanderType( slot.CommanderID );
			_CommanderImage.SetSpriteFromKey( commander.TorsoLargeImageResourceKey );
		}
	}

}
