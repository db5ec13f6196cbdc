/*
 * Once Initialize subscribes it to the navigation controller, it frees cached assets that are no
 * longer used after each screen transition ends.
 */
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;

public class ResourceDirector : IGameDirector
{
	public void Initialize()
	{
		GameManager.NavigationController.OnTransitionEnded += HandleTransitionEnded;
	}

	public void HandleTransitionEnded( ViewController src, ViewController dest, NavigationDirection dir )
	{
		ResourceCache.sInstance.UnloadUnusedAssets();
	}
}
