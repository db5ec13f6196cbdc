/*
 * Shows one of two onboarding slide sets, picked by the local player's vehicle model, and closes
 * when the practice button is pressed. OnLoad first disables both slide controllers and hides both
 * slide objects. It then enables the controller and object that match the model id: Skull for the
 * skull id, and Groundshock for the groundshock id or any other id. Pressing the practice button
 * raises OnCloseEvent with this controller and then dismisses it.
 */
using System;
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class CrashCourseSlideSelector_VC_OD: global::Cyvavio.Core.UI.Navigation.ViewController
{
	  /// <summary>
	  /// The handler gets the controller that raised the close, so one handler can serve several
	  /// instances.
	  /// </summary>
	  public delegate void OnCloseOverlayEvent(CrashCourseSlideSelector_VC_OD vc);

    public event OnCloseOverlayEvent OnCloseEvent;

    [global::UnityEngine.SerializeField]
    private NextPrevViewController _GroundShockSlidesController;

    [global::UnityEngine.SerializeField]
    private NextPrevViewController _SkullSlidesController;


		[global::UnityEngine.SerializeField]
    private global::UnityEngine.GameObject _GroundShockSlidesObject;
   
		[global::UnityEngine.SerializeField]
    private global::UnityEngine.GameObject _SkullSlidesObject;

    [global::UnityEngine.SerializeField]
    private global::Cyvavio.UI.OverdriveButton _PracticeButton;


    protected override void OnLoad()
    {
        base.OnLoad();
        // Initialize Controllers.
        if (_SkullSlidesController != null)
        {
            _SkullSlidesController.enabled = false;
						if (_PracticeButton != null) _PracticeButton.gameObject.SetActive( false );
        }

        if (_GroundShockSlidesController != null)
        {
            _GroundShockSlidesController.enabled = false;
						if (_PracticeButton != null) _PracticeButton.gameObject.SetActive( false );
        }
        // Hide controllers initially.
        _GroundShockSlidesObject.SetActive( false );
        _SkullSlidesObject.SetActive( false );

        if (_PracticeButton != null)
        {
            _PracticeButton.onClick.AddListener(new global::UnityEngine.Events.UnityAction(OnPracticeButtonPressed));
        }


        // A model id other than skull or groundshock falls through to default, which shows the
        // groundshock slides, so any vehicle still gets a slide set.
        switch (Context.Lobby.LobbyData.LocalPlayer.Vehicle.ModelId)
        {
        case Cyvavio.Models.VehiclePool.MODEL_ID_SKULL:
        {
            // Show Skull Slides Object.
            if (_SkullSlidesController != null)
            {
                _SkullSlidesController.enabled = true;
            }
            _GroundShockSlidesObject.SetActive( false );
            _SkullSlidesObject.SetActive( true );
        }
            break;
        case Cyvavio.Models.VehiclePool.MODEL_ID_GROUNDSHOCK:
        {
            // Show Groundshock Slides Object.
            if (_GroundShockSlidesController != null)
            {
                _GroundShockSlidesController.enabled = true;
            }
            _GroundShockSlidesObject.SetActive( true );
            _SkullSlidesObject.SetActive( false );
        }
            break;

            default:
        {
            // Show Groundshock Slides Object.
            if (_GroundShockSlidesController != null)
            {
                _GroundShockSlidesController.enabled = true;
            }
            _GroundShockSlidesObject.SetActive( true );
            _SkullSlidesObject.SetActive( false );
        }
            break;
        }
        // The onboarding popup sound is posted only after the slide set has been chosen.
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Onboarding_Popup);
    }
	
    /// <summary>
    /// OnCloseEvent is called directly with no null check, so a handler must be attached before
    /// this button is pressed. Subscribers are notified before DismissViewController is called.
    /// </summary>
    private void OnPracticeButtonPressed()
    {
        DAS.Debug("CrashCourseSlideSelector_VC_OD", "Try Now Button Pressed");
        OnCloseEvent(this);
        DismissViewController();
    }
}
