/*
 * Screen with a single quit button: pressing it raises OnQuitEvent with this controller and then
 * dismisses it.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;

public class OnboardingComplete_VC: Cyvavio.Core.UI.Navigation.ViewController
{
	  public delegate void OnQuitEventHandler(OnboardingComplete_VC vc);

    public event OnQuitEventHandler OnQuitEvent;

    [global::UnityEngine.SerializeField]
    private global::Cyvavio.UI.OverdriveButton _QuitPracticeButton;


    protected override void OnLoad()
    {
        base.OnLoad();

        _QuitPracticeButton.onClick.AddListener(new global::UnityEngine.Events.UnityAction(OnQuitButtonPressed));
    }

    /// <summary>
    /// OnQuitEvent is called directly, so a handler must be attached before the button is pressed.
    /// </summary>
    private void OnQuitButtonPressed()
    {
		OnQuitEvent(this);
		DismissViewController();
    }
}
