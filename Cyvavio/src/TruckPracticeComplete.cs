/*
 * Practice-complete screen with a quit button and an optional continue button. Each press raises
 * its own event with this controller and then dismisses it.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;

public class TruckPracticeComplete: global::Cyvavio.Core.UI.Navigation.ViewController
{
	  public delegate void OnQuitEventHandler(TruckPracticeComplete vc);

    public event OnQuitEventHandler OnQuitEvent;

	  public delegate void OnContinueEventHandler(TruckPracticeComplete vc);

    public event OnContinueEventHandler OnContinueEvent;

    [global::UnityEngine.SerializeField]
    private global::Cyvavio.UI.OverdriveButton _QuitPracticeButton;

    [global::UnityEngine.SerializeField]
    private global::Cyvavio.UI.OverdriveButton _ContinuePracticeButton;


    protected override void OnLoad()
    {
        base.OnLoad();

        _QuitPracticeButton.onClick.AddListener(new global::UnityEngine.Events.UnityAction(OnQuitButtonPressed));
				// The continue button is optional; without it, only quit is wired.
				if( _ContinuePracticeButton != null )
				{
 	     		_ContinuePracticeButton.onClick.AddListener(new global::UnityEngine.Events.UnityAction(OnContinueButtonPressed));
				}
    }

    /// <summary>
    /// OnQuitEvent and OnContinueEvent are called directly, so each needs a handler before its
    /// button is pressed.
    /// </summary>
    private void OnQuitButtonPressed()
    {
		OnQuitEvent(this);
		DismissViewController();
    }

    private void OnContinueButtonPressed()
    {
		OnContinueEvent(this);
		DismissViewController();
    }
}
