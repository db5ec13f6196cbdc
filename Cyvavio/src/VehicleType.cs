/*
 * Declares a vehicle type class that holds no state; its constructor sets nothing.
 */
using UnityEngine;

using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
public class VehicleType
{
	#region Members
	
	#endregion
	
	#region Propertiess
	
	#endregion
	
	#region Public Methods

	public VehicleType ()
	{
	}
	#endregion
}
