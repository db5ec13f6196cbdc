using static Cyvavio.RequestService.Request;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Gives each screen a fresh request session, ending the previous one whenever a transition starts.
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
		// The old session is ended before it is replaced, so requests from the screen being left
		// are not carried into the next one.
		_Session.EndSession();
		_Session = new RequestSession();
	}
}
