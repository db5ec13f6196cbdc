/// <summary>
/// This subclass adds nothing to Cyvavio.UI.NavigationController. It only gives the root navigation a
/// type of its own.
/// </summary>
public class Root_NavigationController : Cyvavio.Core.UI.Navigation.NavigationController
{
	public Root_NavigationController()
		: base()
	{
	}
}
