/*
 * Lets the player pick one of two cars for the first-run flow. The other car is assigned to the
 * AI. On entry it shows both base kit models and wires the car and confirm buttons. Pressing a car
 * highlights it, records the player and AI UUIDs and enables the confirm button. Confirming sends
 * one grouped request that assigns both slots; success completes the module and failure offers the
 * choice again.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;
using System.Collections.Generic;
using Cyvavio.Audio;
using Cyvavio.Bridge;
using Cyvavio;
using Cyvavio.RequestService;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_FTUE_VehicleSelect_View : FTUEBaseModule 
{
	[SerializeField]
	private OverdriveButton _BasekitVehicle1Button;
	[SerializeField]
	private OverdriveImage _Vehicle1Image;
	[SerializeField]
	private OverdriveImage _Vehicle1Logo;
	[SerializeField]
	private OverdriveImage _Vehicle1Frame;

	[SerializeField]
	private OverdriveButton _BasekitVehicle2Button;
	[SerializeField]
	private OverdriveImage _Vehicle2Image;
	[SerializeField]
	private OverdriveImage _Vehicle2Logo;
	[SerializeField]
	private OverdriveImage _Vehicle2Frame;

	/// <summary>
	/// Used only to pick the images and logos. The UUIDs sent come from SelectedBasekitCar1 and
	/// SelectedBasekitCar2.
	/// </summary>
	private byte _BasekitModel1;
	private byte _BasekitModel2;
	private byte _SelectedModelId;

	/// <summary>
	/// Set together by a car press: the pressed car goes to the player and the other car to the AI.
	/// </summary>
	private ulong _PlayerVehicleUuid;
	private ulong _AIVehicleUuid;

	/// <summary>
	/// Assigned by the flow controller before this module begins. The car buttons read them, so
	/// they must be set before either button is pressed.
	/// </summary>
	public Vehicle SelectedBasekitCar1;
	public Vehicle SelectedBasekitCar2;

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();

		SetButtonsInteractable(false);
		_ModuleButtonText.text = Localization.Get("ftue.peelFilm.continueButton");
		_Vehicle1Frame.gameObject.SetActive(false);
		_Vehicle2Frame.gameObject.SetActive(false);

		_BasekitModel1 = BaseKitService.BasekitVehicles[0];
		_BasekitModel2 = BaseKitService.BasekitVehicles[1];

		// Car 1 uses the right-facing image and car 2 the left-facing one.
		_Vehicle1Image.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(_BasekitModel1, VehicleImageType.Right, VehicleImageSize.Small));
		_Vehicle2Image.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(_BasekitModel2, VehicleImageType.Left, VehicleImageSize.Small));
		_Vehicle1Logo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(_BasekitModel1));
		_Vehicle2Logo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(_BasekitModel2));
		_BasekitVehicle1Button.onClick.AddListener(OnVehicle1ButtonPressed);
		_BasekitVehicle2Button.onClick.AddListener(OnVehicle2ButtonPressed);
		_ModuleButton.onClick.AddListener(OnConfirmationButtonPressed);
	}

	protected override void SetModuleActive()
	{
		base.SetModuleActive();
		InitializeVehicleSelect();
	}

	protected override void SetModuleInactive()
	{
		SetButtonsInteractable(false);
		_ModuleButtonText.text = Localization.Get("ftue.peelFilm.continueButton");
		_Vehicle1Frame.gameObject.SetActive(false);
		_Vehicle2Frame.gameObject.SetActive(false);
		base.SetModuleInactive();
	}

	protected void OnVehicle1ButtonPressed()
	{
		DAS.Event("ui.ftue.vehicle_select." + SelectedBasekitCar1.Model, string.Empty);
		_Vehicle1Frame.gameObject.SetActive(true);
		_Vehicle2Frame.gameObject.SetActive(false);
		_PlayerVehicleUuid = SelectedBasekitCar1.UuId;
		_AIVehicleUuid = SelectedBasekitCar2.UuId;
		ShowConfirmationButton();
	}

	protected void OnVehicle2ButtonPressed()
	{
		DAS.Event("ui.ftue.vehicle_select." + SelectedBasekitCar2.Model, string.Empty);
		_Vehicle2Frame.gameObject.SetActive(true);
		_Vehicle1Frame.gameObject.SetActive(false);
		_PlayerVehicleUuid = SelectedBasekitCar2.UuId;
		_AIVehicleUuid = SelectedBasekitCar1.UuId;
		ShowConfirmationButton();
	}

	private void ConnectVehicles()
	{
		// Slot 0 is the player and slot 1 is the AI. Grouping both requests means one callback
		// decides the outcome for the pair.
		SelectVehicleRequest selectLocalvehicle = new SelectVehicleRequest(0, _PlayerVehicleUuid, null);
		SelectVehicleRequest selectAIVehicle = new SelectVehicleRequest(1, _AIVehicleUuid, null);

		GroupRequest request = new GroupRequest(new List<Request>() { selectLocalvehicle, selectAIVehicle }, (Cyvavio.RequestService.Response res, bool success) =>
			{
				if (success)
				{
					SetModuleState(FTUEModuleState.Complete);
				}
				else
				{
					// On failure the prompt, the status text and the car buttons return, and the
					// confirm button stays off until a car is pressed again.
					InitializeVehicleSelect();
				}
			});
		GameManager.RequestSession.SendRequest(request);
	}

	private void ShowConfirmationButton()
	{
		_ModuleButton.interactable = true;
	}

	private void InitializeVehicleSelect()
	{
		GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Vo__Pa_Ftue_Tap_Supercar_Drive);
		SendStatusText(Localization.Get("ftue.new.phaseThree.choose"));
		SetButtonsInteractable(true);
	}

	private void SetButtonsInteractable(bool interactable)
	{
		_BasekitVehicle1Button.interactable = interactable;
		_BasekitVehicle2Button.interactable = interactable;
		// The confirm button is disabled whatever the argument, so it only becomes usable through
		// ShowConfirmationButton after a car is picked.
		_ModuleButton.interactable = false;
	}

	private void OnConfirmationButtonPressed()
	{
		DAS.Event("ui.button.ftue.vehicle_select.confirmation", string.Empty);
		// Disabling all buttons first stops another press from sending a second request while this
		// one is pending.
		SetButtonsInteractable(false);
		ConnectVehicles();
	}

	protected override void SetModuleComplete()
	{
		DAS.Event("ui.button.ftue.vehicle_select.complete", string.Empty);
		// Clears this module's status line before the base completion runs.
		SendStatusText(string.Empty);
		base.SetModuleComplete();
	}
}
