/*
 * Button cell for one vehicle. Initialize shows the vehicle's small image and makes a click report
 * the vehicle's uuid through OnVehicleSelectedEvent.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.Bridge;
using System;

public class sb_VehicleCell : MonoBehaviour
{
	[SerializeField]
	OverdriveImage _VehicleImage;

	[SerializeField]
	Button _VehicleButton;

	public Action<ulong> OnVehicleSelectedEvent;

	public void Initialize( ulong uuid )
	{
		var vehicle = Cyvavio.Models.Vehicle.VehicleForUuId( uuid );

		var vehicleImageKey = MetaGameServices.GetVehicleImageResourceKey( vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Small );
		_VehicleImage.SetSpriteFromKey( vehicleImageKey );

		// Old listeners are cleared first, so a reinitialized cell fires only one callback,
		// carrying the new uuid.
		_VehicleButton.onClick.RemoveAllListeners();
		_VehicleButton.onClick.AddListener( () => 
		{
			if( OnVehicleSelectedEvent != null )
			{
				OnVehicleSelectedEvent( uuid );
			}
		} );
	}
}
