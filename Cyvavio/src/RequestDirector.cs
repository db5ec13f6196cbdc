using static Cyvavio.RequestService.Request;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Gives each screen a fresh request session, ending the previous one whenever a transition to another screen starts.
/// </summary>
public class RequestDirector : IGameDirector
{
	public RequestSession Session { get { return _Session; } }
	RequestSession _Session;

	public RequestDirector()
	{
	}

	public void Initialize()
	{
		_Session = new RequestSession();
		GameManager.NavigationController.OnTransitionStarted += HandleTransitionStarted;
	}

	public void HandleTransitionStarted(ViewController src, ViewController dest, NavigationDirection dir)
	{
		// A pushed storyboard's first screen starts its own transition (and sends its requests) before the push's
		// start, to the same screen: its session stays.
		if (dest == _Session.ViewController) return;
		// The old session is ended before it is replaced, so requests from the screen being left
		// are not carried into the next one.
		_Session.EndSession();
		_Session = new RequestSession(dest);
	}
}
