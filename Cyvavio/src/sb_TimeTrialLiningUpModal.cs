/*
 * Shows the car of the player about to run a time trial round. The title switches between a
 * place-car message and a lining-up message depending on whether that gamepad is delocalized. It
 * follows the gamepad's delocalized event from InitializeForPlayer until WillTransitionOut.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;
using Cyvavio.DriveEngine;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

/// <summary>
/// Time trial lining up modal.
/// </summary>
public class sb_TimeTrialLiningUpModal : ViewController
{

	#region Interface
	#region Interface Inspecter Variables
	[SerializeField] private OverdriveImage _CarImage;

	[SerializeField] private Text _TitleText;
	#endregion

	#region Public Functions
	#endregion
	#endregion

	#region Local Variables
	private Gamepad _gamepad;
	#endregion

	#region Local Functions

	public void InitializeForPlayer(byte playerId, Gamepad gamepad)
	{
		byte carModelId = 0;
		// The car model is read from the service gamepad for playerId, not from the gamepad
		// argument.
		carModelId = ApplicationServices.GameService.Gamepads[playerId].Player.Vehicle.ModelId;

		_CarImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(carModelId,
												VehicleImageType.Left,
												VehicleImageSize.Large));

		_gamepad = gamepad;
		// With a null gamepad there is no subscription, and SetTitleText returns early, leaving
		// the title unchanged.
		if (gamepad != null)
		{
			_gamepad.OnDelocalizedEvent += ReceiveDelocalizeEvent;
		}

		SetTitleText();
	}

	private void SetTitleText() {
		if (_gamepad == null) {
			return;
		}

		// Delocalized shows the place-car message; otherwise the lining-up message. Both are
		// upper-cased.
		if (_gamepad.IsDelocalized) {
			_TitleText.text = Localization.Get("timetrial.place_car_message").ToUpper();
		}
		else {
			_TitleText.text = Localization.Get("timetrial.lining_up_message").ToUpper();
		}
	}

	protected override void WillTransitionOut()
	{
		if (_gamepad != null)
		{
			// Detaches the handler added in InitializeForPlayer so the gamepad no longer calls
			// into this modal.
			_gamepad.OnDelocalizedEvent -= ReceiveDelocalizeEvent;
		}
	}

	private void ReceiveDelocalizeEvent() {
		SetTitleText();
	}

	#endregion
}
