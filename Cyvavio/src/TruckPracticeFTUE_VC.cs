/*
 * Shows one of two practice slide sets, picked by the local player's vehicle model, and closes
 * when the practice button is pressed. OnLoad disables both slide controllers and hides both slide
 * objects. It then enables the Freewheel controller and object for the METER model, and the X52
 * ones for XVR, XL or any other model. The practice button raises OnCloseEvent when a handler is
 * attached, then dismisses the controller.
 */
using System;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class TruckPracticeFTUE_VC: global::Cyvavio.Core.UI.Navigation.ViewController
{
	  public delegate void OnCloseOverlayEvent(TruckPracticeFTUE_VC vc);

    public event OnCloseOverlayEvent OnCloseEvent;

    [global::UnityEngine.SerializeField]
    private NextPrevViewController _X52SlidesController;

    [global::UnityEngine.SerializeField]
    private NextPrevViewController _FreewheelSlidesController;


	[global::UnityEngine.SerializeField]
    private global::UnityEngine.GameObject _X52SlidesObject;
   
	[global::UnityEngine.SerializeField]
    private global::UnityEngine.GameObject _FreewheelSlidesObject;

    [global::UnityEngine.SerializeField]
    private global::Cyvavio.UI.OverdriveButton _PracticeButton;


    protected override void OnLoad()
    {
        base.OnLoad();
        // Initialize Controllers.
        if (_FreewheelSlidesController != null)
        {
            _FreewheelSlidesController.enabled = false;
        }

        if (_X52SlidesController != null)
        {
            _X52SlidesController.enabled = false;
        }
        // Hide controllers initially.
        _X52SlidesObject.SetActive( false );
        _FreewheelSlidesObject.SetActive( false );

        if (_PracticeButton != null) {
            _PracticeButton.onClick.AddListener(new global::UnityEngine.Events.UnityAction(OnPracticeButtonPressed));
        }

        // The model id and the VehicleModels values are both cast to ushort for comparison. An id
        // that matches no case falls to default, which shows the X52 slides just like XVR and XL.
        switch ( (ushort)SceneDirector.Instance.Context.Lobby.LobbyData.LocalPlayer.Vehicle.ModelId )
        {
            // Meter Slide Show.
            case (ushort)Cyvavio.DriveEngine.ExternalInterface.VehicleModels.METER:
            {
                // Show Meter Slides Object.
                if (_FreewheelSlidesController != null)
                {
                    _FreewheelSlidesController.enabled = true;
                }
                _X52SlidesObject.SetActive( false );
                _FreewheelSlidesObject.SetActive( true );
                break;

            }
            // X52 Slide Shows.
            case (ushort)Cyvavio.DriveEngine.ExternalInterface.VehicleModels.XVR:
            case (ushort)Cyvavio.DriveEngine.ExternalInterface.VehicleModels.XL: 
            {
                // Show X52 Slides Object.
                if (_X52SlidesController != null)
                {
                    _X52SlidesController.enabled = true;
                }
                _X52SlidesObject.SetActive( true );
                _FreewheelSlidesObject.SetActive( false );
                break;
            }
            default:
            {
                // Show X52 Slides Object.
                if (_X52SlidesController != null)
                {
                    _X52SlidesController.enabled = true;
                }
                _X52SlidesObject.SetActive( true );
                _FreewheelSlidesObject.SetActive( false );
                break;
            }

        }
        // The popup sound is posted after the slide set has been chosen.
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Onboarding_Popup);
    }
	
    private void OnPracticeButtonPressed()
    {
        DAS.Debug("TruckPracticeFTUE_VC", "Try Now Button Pressed");
        // The null check lets the button dismiss the screen even when no handler is attached to
        // OnCloseEvent.
        if (OnCloseEvent != null) 
        {
            OnCloseEvent(this);
        }
        DismissViewController();
    }
}
